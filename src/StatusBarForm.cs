/*
 * Base form with a bottom status strip holding a progress bar and a spring-sized label that fills
 * the remaining width. The progress bar starts hidden; subclasses show and drive it through
 * GetProgressBar, as ListExportForm does while loading rows. SetStatusText keeps the text in a
 * field and copies it to the label at once.
 */
using System.Windows.Forms;
using System.Drawing;
public class StatusBarForm : Form
{
    private System.ComponentModel.IContainer components;

    protected StatusStrip statusStrip;
    protected ToolStripProgressBar progressBar;
    protected ToolStripStatusLabel statusLabel;

    private string m_statusText;

    public StatusBarForm()
    {
        InitializeComponent();
        statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        progressBar.Visible = false;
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

    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
        this.statusStrip = new System.Windows.Forms.StatusStrip();
        this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
        this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
        this.statusStrip.SuspendLayout();
        this.SuspendLayout();
        //
        //statusStrip
        //
        this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.progressBar,
			this.statusLabel
		});
        this.statusStrip.Location = new System.Drawing.Point(0, 244);
        this.statusStrip.Name = "statusBar";
        this.statusStrip.Size = new System.Drawing.Size(292, 22);
        this.statusStrip.TabIndex = 4;
        this.statusStrip.Text = "statusBar";
        //
        //progressBar
        //
        this.progressBar.Name = "progressBar";
        this.progressBar.Size = new System.Drawing.Size(100, 16);
        //
        //statusLabel
        //
        this.statusLabel.AutoSize = false;
        this.statusLabel.Name = "statusLabel";
        this.statusLabel.Size = new System.Drawing.Size(175, 17);
        this.statusLabel.Spring = true;
        //
        //Form1
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 12.0f);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(292, 266);
        this.Controls.Add(this.statusStrip);
        this.Name = "Form1";
        this.Text = "Form1";
        this.statusStrip.ResumeLayout(false);
        this.statusStrip.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    internal string GetStatusText()
    {
        return m_statusText;
    }

    internal void SetStatusText(string value)
    {
        m_statusText = value;
        statusLabel.Text = m_statusText;
    }

    internal ToolStripStatusLabel GetStatusLabel()
    {
        return statusLabel;
    }

    internal ToolStripProgressBar GetProgressBar()
    {
        return progressBar;
    }
}
