using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

/// <summary>
/// Dialog for a name, two numbers and two check boxes. Each getter re-reads its control, so the
/// fields only mirror the last get or set.
/// </summary>
public sealed class NumericInputForm : DialogBase {

    // パラメータ保存用

    private string name;
    private decimal? firstValue;
    private decimal? secondValue;
    private bool secondChecked;
    private bool firstChecked;
    private IContainer components;
    private TextBox tbxUse;
    private Label lblUses;
    private Label lblDaysLong;
    private NumericBox txtNumMin;
    private Label lblNumMin;
    private Label lblWithin;
    private NumericBox txtNumMax;
    private Label lblBetween;
    private CheckBox chkUserLong;
    private CheckBox chkUserRemove;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NumericInputForm() {
        InitializeComponent();
        this.Text = StringTable.cdr(-1902544802);
    }

    /// <summary>
    /// 名前プロパティ
    /// </summary>
    internal new string Name() {
        // Hides the inherited Name property, which is why InitializeComponent sets base.Name for
        // the form itself.
        this.name = this.tbxUse.Text;
        return this.name;
    }

    /// <summary>
    /// 名前プロパティ
    /// </summary>
    /// <param name="value"></param>
    internal new void Name(string value) {
        this.name = value;
        this.tbxUse.Text = this.name;
    }

    /// <summary>
    /// 1つ目の値プロパティ
    /// </summary>
    internal decimal? FirstValue() {
        this.firstValue = this.txtNumMin.eeb();
        return this.firstValue;
    }

    /// <summary>
    /// 1つ目の値プロパティ
    /// </summary>
    /// <param name="value"></param>
    internal void FirstValue(decimal? value) {
        this.firstValue = value;
        this.txtNumMin.cym(this.firstValue);
    }

    /// <summary>
    /// 2つ目の値プロパティ
    /// </summary>
    internal decimal? SecondValue() {
        this.secondValue = this.txtNumMax.eeb();
        return this.secondValue;
    }

    /// <summary>
    /// 2つ目の値プロパティ
    /// </summary>
    /// <param name="value"></param>
    internal void SecondValue(decimal? value) {
        this.secondValue = value;
        this.txtNumMax.cym(this.secondValue);
    }

    /// <summary>
    /// 2つ目のチェックプロパティ
    /// </summary>
    internal bool SecondChecked() {
        this.secondChecked = this.chkUserRemove.Checked;
        return this.secondChecked;
    }

    /// <summary>
    /// 2つ目のチェックプロパティ
    /// </summary>
    /// <param name="value"></param>
    internal void SecondChecked(bool value) {
        this.secondChecked = value;
        this.chkUserRemove.Checked = this.secondChecked;
    }

    /// <summary>
    /// 1つ目のチェックプロパティ
    /// </summary>
    internal bool FirstChecked() {
        this.firstChecked = this.chkUserLong.Checked;
        return this.firstChecked;
    }

    /// <summary>
    /// 1つ目のチェックプロパティ
    /// </summary>
    /// <param name="value"></param>
    internal void FirstChecked(bool value) {
        this.firstChecked = value;
        this.chkUserLong.Checked = this.firstChecked;
    }

    /// <summary>
    /// 入力チェック
    /// </summary>
    /// <returns>
    ///  true:正常
    ///  false:異常(フォーカスセット)
    /// </returns>
    protected override bool Validate() {

        // *名前未入力チェック
        if (this.tbxUse.Text.Length == 0) {
            // Checks run in order: name, first value, second value. The first failure shows a
            // message, focuses that field and stops. A name of only spaces passes, and the two
            // values are never compared with each other.
            AppHelper.bja(this, StringTable.cdr(-1902544821));
            this.tbxUse.Focus();             // フォーカスセット
            return false;
        }

        // *1つ目の値未入力チェック
        decimal? tmpmi = this.txtNumMin.eeb();
        if (!tmpmi.HasValue) {
            AppHelper.bja(this, StringTable.cdr(-1902544726));
            this.txtNumMin.Focus();                   // フォーカスセット
            return false;
        }

        // *2つ目の値未入力チェック
        if (!this.txtNumMax.eeb().HasValue) {
            AppHelper.bja(this, StringTable.cdr(-1902544761));
            this.txtNumMax.Focus();                 // フォーカスセット
            return false;
        }

        return true;
    }

    /// <summary>
    /// Dispose
    /// </summary>
    protected override void Dispose(bool disposing) {
        if (disposing && (components != null)) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// In each new decimal(int[]) the words are lo, mid, hi and flags. A flags word of 131072 sets
    /// scale 2, so 99999 and 101 become 999.99 and 1.01.
    /// </summary>
    private void InitializeComponent() {
        this.tbxUse = new System.Windows.Forms.TextBox();
        this.lblUses = new System.Windows.Forms.Label();
        this.lblDaysLong = new System.Windows.Forms.Label();
        this.txtNumMin = new NumericBox();
        this.lblNumMin = new System.Windows.Forms.Label();
        this.lblWithin = new System.Windows.Forms.Label();
        this.txtNumMax = new NumericBox();
        this.lblBetween = new System.Windows.Forms.Label();
        this.chkUserLong = new System.Windows.Forms.CheckBox();
        this.chkUserRemove = new System.Windows.Forms.CheckBox();
        this.SuspendLayout();
        // 
        // qi
        // 
        this.qi.Location = new System.Drawing.Point(246, 184);
        this.qi.TabIndex = 12;
        // 
        // qj
        // 
        this.qj.Location = new System.Drawing.Point(8, 184);
        this.qj.TabIndex = 11;
        // 
        // qk
        // 
        this.qk.Location = new System.Drawing.Point(4, 176);
        this.qk.Size = new System.Drawing.Size(326, 2);
        this.qk.TabIndex = 10;
        // 
        // tbxUse
        // 
        this.tbxUse.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        this.tbxUse.Location = new System.Drawing.Point(12, 28);
        this.tbxUse.Name = StringTable.cdr(-1902562957);
        this.tbxUse.Size = new System.Drawing.Size(312, 19);
        this.tbxUse.TabIndex = 1;
        // 
        // lblUses
        // 
        this.lblUses.Location = new System.Drawing.Point(12, 8);
        this.lblUses.Name = StringTable.cdr(-1902574483);
        this.lblUses.Size = new System.Drawing.Size(144, 20);
        this.lblUses.TabIndex = 0;
        this.lblUses.Text = StringTable.cdr(-1902544680);
        this.lblUses.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // lblDaysLong
        // 
        this.lblDaysLong.Location = new System.Drawing.Point(12, 56);
        this.lblDaysLong.Name = StringTable.cdr(-1902560563);
        this.lblDaysLong.Size = new System.Drawing.Size(144, 20);
        this.lblDaysLong.TabIndex = 2;
        this.lblDaysLong.Text = StringTable.cdr(-1902544703);
        this.lblDaysLong.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // txtNumMin
        // 
        this.txtNumMin.cym(2);
        this.txtNumMin.cyo(true);
        this.txtNumMin.ImeMode = System.Windows.Forms.ImeMode.Disable;
        this.txtNumMin.Location = new System.Drawing.Point(44, 76);
        this.txtNumMin.cym(new decimal(new int[] {
        99999,
        0,
        0,
        131072}));
        this.txtNumMin.cyn(new decimal(new int[] {
        101,
        0,
        0,
        131072}));
        this.txtNumMin.Name = StringTable.cdr(-1902544096);
        this.txtNumMin.Size = new System.Drawing.Size(60, 19);
        this.txtNumMin.TabIndex = 3;
        this.txtNumMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.txtNumMin.cyn(true);
        // 
        // lblNumMin
        // 
        this.lblNumMin.Location = new System.Drawing.Point(12, 76);
        this.lblNumMin.Name = StringTable.cdr(-1902573165);
        this.lblNumMin.Size = new System.Drawing.Size(32, 19);
        this.lblNumMin.TabIndex = 4;
        this.lblNumMin.Text = StringTable.cdr(-1902544117);
        this.lblNumMin.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // lblWithin
        // 
        this.lblWithin.Location = new System.Drawing.Point(76, 124);
        this.lblWithin.Name = StringTable.cdr(-1902573102);
        this.lblWithin.Size = new System.Drawing.Size(32, 19);
        this.lblWithin.TabIndex = 7;
        this.lblWithin.Text = StringTable.cdr(-1902544128);
        this.lblWithin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // txtNumMax
        // 
        this.txtNumMax.ImeMode = System.Windows.Forms.ImeMode.Disable;
        this.txtNumMax.Location = new System.Drawing.Point(12, 124);
        this.txtNumMax.cym(new decimal(new int[] {
        999,
        0,
        0,
        0}));
        this.txtNumMax.cyn(new decimal(new int[] {
        0,
        0,
        0,
        0}));
        this.txtNumMax.Name = StringTable.cdr(-1902544001);
        this.txtNumMax.Size = new System.Drawing.Size(60, 19);
        this.txtNumMax.TabIndex = 6;
        this.txtNumMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.txtNumMax.cyn(true);
        // 
        // lblBetween
        // 
        this.lblBetween.Location = new System.Drawing.Point(12, 104);
        this.lblBetween.Name = StringTable.cdr(-1902574391);
        this.lblBetween.Size = new System.Drawing.Size(144, 20);
        this.lblBetween.TabIndex = 5;
        this.lblBetween.Text = StringTable.cdr(-1902544029);
        this.lblBetween.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // chkUserLong
        // 
        this.chkUserLong.Location = new System.Drawing.Point(268, 152);
        this.chkUserLong.Name = StringTable.cdr(-1902544050);
        this.chkUserLong.Size = new System.Drawing.Size(56, 20);
        this.chkUserLong.TabIndex = 9;
        this.chkUserLong.Text = StringTable.cdr(-1902543939);
        this.chkUserLong.UseVisualStyleBackColor = true;
        // 
        // chkUserRemove
        // 
        this.chkUserRemove.Location = new System.Drawing.Point(12, 152);
        this.chkUserRemove.Name = StringTable.cdr(-1902543958);
        this.chkUserRemove.Size = new System.Drawing.Size(248, 20);
        this.chkUserRemove.TabIndex = 8;
        this.chkUserRemove.Text = StringTable.cdr(-1902543984);
        this.chkUserRemove.UseVisualStyleBackColor = true;
        // 
        // NumericInputForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(334, 220);
        this.Controls.Add(this.chkUserRemove);
        this.Controls.Add(this.chkUserLong);
        this.Controls.Add(this.lblWithin);
        this.Controls.Add(this.txtNumMax);
        this.Controls.Add(this.lblBetween);
        this.Controls.Add(this.lblNumMin);
        this.Controls.Add(this.txtNumMin);
        this.Controls.Add(this.lblDaysLong);
        this.Controls.Add(this.tbxUse);
        this.Controls.Add(this.lblUses);
        HelpInfo.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TableOfContents);
        base.Name = StringTable.cdr(-1902543887);
        HelpInfo.SetShowHelp(this, true);
        this.Text = StringTable.cdr(-1902543887);
        this.Controls.SetChildIndex(this.qj, 0);
        this.Controls.SetChildIndex(this.qi, 0);
        this.Controls.SetChildIndex(this.qk, 0);
        this.Controls.SetChildIndex(this.lblUses, 0);
        this.Controls.SetChildIndex(this.tbxUse, 0);
        this.Controls.SetChildIndex(this.lblDaysLong, 0);
        this.Controls.SetChildIndex(this.txtNumMin, 0);
        this.Controls.SetChildIndex(this.lblNumMin, 0);
        this.Controls.SetChildIndex(this.lblBetween, 0);
        this.Controls.SetChildIndex(this.txtNumMax, 0);
        this.Controls.SetChildIndex(this.lblWithin, 0);
        this.Controls.SetChildIndex(this.chkUserLong, 0);
        this.Controls.SetChildIndex(this.chkUserRemove, 0);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
