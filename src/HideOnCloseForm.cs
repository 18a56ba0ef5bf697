/*
 * Makes a form hide instead of closing when the user closes it, unless closing has been allowed
 * through SetAllowClose; closes for any other reason go ahead. The form also stays out of the
 * taskbar.
 */
using System.Windows.Forms;
public class HideOnCloseForm : StatusBarForm
{
    private System.ComponentModel.IContainer components;
    private bool m_skipFormClosingEvent;

    public HideOnCloseForm()
    {

        // add the event handler FormClosing event to hide instead of close
        this.components = new System.ComponentModel.Container();
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Text = MyProject.Application.Info.Title;
        this.ShowInTaskbar = false;
        this.FormClosing += form_FormClosing;

        m_skipFormClosingEvent = false;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (this.components != null)
            {
                this.components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    private void form_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
    {

        // While the flag is true the close is left alone, so callers set it before the form must
        // really close.
        if (m_skipFormClosingEvent)
        {
            return;
        }
        // Only user closes become Hide; closes for other reasons, such as application exit or
        // shutdown, proceed normally.
        if (e.CloseReason == CloseReason.UserClosing)
        {
            e.Cancel = true;
            this.Hide();
        }
    }

    public bool GetAllowClose()
    {
        return m_skipFormClosingEvent;
    }

    public void SetAllowClose(bool value)
    {
        m_skipFormClosingEvent = value;
    }
}
