using System.Windows.Forms;

/// <summary>
/// OK・キャンセルボタンを持つダイアログの基底。OK は Validate() が true の時だけ閉じる。
/// </summary>
public class DialogBase : Form
{
    // OK ボタン
    protected Button qi;

    // キャンセルボタン
    protected Button qj;

    // ボタンの上の線
    protected Label qk;

    // ヘルプ
    protected HelpProvider HelpInfo;

    public DialogBase()
    {
        this.qi = new Button();
        this.qj = new Button();
        this.qk = new Label();
        this.HelpInfo = new HelpProvider();
        this.SuspendLayout();
        this.qi.Name = "qi";
        this.qi.Size = new System.Drawing.Size(80, 24);
        this.qi.Text = "OK";
        this.qi.Click += qi_Click;
        this.qj.Name = "qj";
        this.qj.Size = new System.Drawing.Size(80, 24);
        this.qj.Text = "キャンセル";
        this.qj.DialogResult = DialogResult.Cancel;
        this.qk.Name = "qk";
        this.qk.BorderStyle = BorderStyle.Fixed3D;
        this.Controls.Add(this.qi);
        this.Controls.Add(this.qj);
        this.Controls.Add(this.qk);
        this.AcceptButton = this.qi;
        this.CancelButton = this.qj;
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

    private void qi_Click(object sender, System.EventArgs e)
    {
        if (!this.Validate())
        {
            return;
        }
        this.DialogResult = DialogResult.OK;
        this.Close();
    }
}
