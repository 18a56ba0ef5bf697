using System.Windows.Forms;

/// <summary>
/// OK・キャンセルボタンを持つダイアログの基底。OK は Validate() が true の時だけ閉じる。
/// </summary>
public class DialogBase : Form
{
    // OK ボタン
    protected Button btnOk;

    // キャンセルボタン
    protected Button btnCancel;

    // ボタンの上の線
    protected Label lblLine;

    // ヘルプ
    protected HelpProvider HelpInfo;

    public DialogBase()
    {
        this.btnOk = new Button();
        this.btnCancel = new Button();
        this.lblLine = new Label();
        this.HelpInfo = new HelpProvider();
        this.SuspendLayout();
        this.btnOk.Name = "btnOk";
        this.btnOk.Size = new System.Drawing.Size(80, 24);
        this.btnOk.Text = "OK";
        this.btnOk.Click += btnOk_Click;
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.Size = new System.Drawing.Size(80, 24);
        this.btnCancel.Text = "キャンセル";
        // Its DialogResult alone closes a modal dialog. OK has none, so closing is left to
        // btnOk_Click after Validate.
        this.btnCancel.DialogResult = DialogResult.Cancel;
        this.lblLine.Name = "lblLine";
        this.lblLine.BorderStyle = BorderStyle.Fixed3D;
        this.Controls.Add(this.btnOk);
        this.Controls.Add(this.btnCancel);
        this.Controls.Add(this.lblLine);
        // Enter presses OK and so runs Validate; Escape presses Cancel.
        this.AcceptButton = this.btnOk;
        this.CancelButton = this.btnCancel;
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterParent;
        this.ResumeLayout(false);
    }

    /// <summary>
    /// 入力チェック。派生クラスで上書きする。
    /// </summary>
    /// <returns>true:正常</returns>
    protected virtual new bool Validate()
    {
        return true;
    }

    private void btnOk_Click(object sender, System.EventArgs e)
    {
        // This calls the virtual Validate that hides Form.Validate, so derived overrides run. A
        // call through a Form reference would reach Form.Validate instead. Returning leaves
        // DialogResult unset and the dialog open.
        if (!this.Validate())
        {
            return;
        }
        this.DialogResult = DialogResult.OK;
        this.Close();
    }
}
