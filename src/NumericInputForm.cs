/*
 * A dialog that edits a name, two decimal values and two check boxes. Each getter reads the
 * control's current value into its field before returning it. Each setter stores the value and
 * then pushes it into the control, so the fields only mirror the controls as of the last call.
 * Validate overrides DialogBase and requires a non-empty name and both values. On the first check
 * that fails, it shows a warning and moves focus to that field.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

public sealed class NumericInputForm : DialogBase {

    // パラメータ保存用

    private string name;
    private decimal? firstValue;
    private decimal? secondValue;
    private bool secondChecked;
    private bool firstChecked;
    private IContainer components;
    private TextBox tbxName;
    private Label lblName;
    private Label lblFirstValue;
    private NumericBox txtFirstValue;
    private Label lblFirstValuePrefix;
    private Label lblSecondValueUnit;
    private NumericBox txtSecondValue;
    private Label lblSecondValue;
    private CheckBox chkFirst;
    private CheckBox chkSecond;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NumericInputForm() {
        InitializeComponent();
        // This caption replaces the one InitializeComponent assigned just before.
        this.Text = StringTable.cdr(-1902544802);
    }

    /// <summary>
    /// 名前プロパティ
    /// </summary>
    internal new string Name() {
        // This method hides the inherited Name member with new. InitializeComponent still sets the
        // form's control name through base.Name.
        this.name = this.tbxName.Text;
        return this.name;
    }

    /// <summary>
    /// 名前プロパティ
    /// </summary>
    /// <param name="value"></param>
    internal new void Name(string value) {
        this.name = value;
        this.tbxName.Text = this.name;
    }

    /// <summary>
    /// 1つ目の値プロパティ
    /// </summary>
    internal decimal? FirstValue() {
        // The result is nullable, and Validate treats a value without HasValue as missing.
        this.firstValue = this.txtFirstValue.GetValue();
        return this.firstValue;
    }

    /// <summary>
    /// 1つ目の値プロパティ
    /// </summary>
    /// <param name="value"></param>
    internal void FirstValue(decimal? value) {
        this.firstValue = value;
        // Passing null clears the box. That is allowed because SetAllowEmpty(true) is set on both
        // numeric boxes.
        this.txtFirstValue.SetValue(this.firstValue);
    }

    /// <summary>
    /// 2つ目の値プロパティ
    /// </summary>
    internal decimal? SecondValue() {
        this.secondValue = this.txtSecondValue.GetValue();
        return this.secondValue;
    }

    /// <summary>
    /// 2つ目の値プロパティ
    /// </summary>
    /// <param name="value"></param>
    internal void SecondValue(decimal? value) {
        this.secondValue = value;
        this.txtSecondValue.SetValue(this.secondValue);
    }

    /// <summary>
    /// 2つ目のチェックプロパティ
    /// </summary>
    internal bool SecondChecked() {
        // Reading the check box here is the only way the field gets updated from user input.
        this.secondChecked = this.chkSecond.Checked;
        return this.secondChecked;
    }

    /// <summary>
    /// 2つ目のチェックプロパティ
    /// </summary>
    /// <param name="value"></param>
    internal void SecondChecked(bool value) {
        this.secondChecked = value;
        this.chkSecond.Checked = this.secondChecked;
    }

    /// <summary>
    /// 1つ目のチェックプロパティ
    /// </summary>
    internal bool FirstChecked() {
        this.firstChecked = this.chkFirst.Checked;
        return this.firstChecked;
    }

    /// <summary>
    /// 1つ目のチェックプロパティ
    /// </summary>
    /// <param name="value"></param>
    internal void FirstChecked(bool value) {
        this.firstChecked = value;
        this.chkFirst.Checked = this.firstChecked;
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
        if (this.tbxName.Text.Length == 0) {
            // Checks run in the order name, first value, second value, so only the first failure
            // is reported and focused.
            AppHelper.Show_WarningMessageBox(this, StringTable.cdr(-1902544821));
            this.tbxName.Focus();             // フォーカスセット
            return false;
        }

        // *1つ目の値未入力チェック
        if (!this.txtFirstValue.GetValue().HasValue) {
            AppHelper.Show_WarningMessageBox(this, StringTable.cdr(-1902544726));
            this.txtFirstValue.Focus();                   // フォーカスセット
            return false;
        }

        // *2つ目の値未入力チェック
        if (!this.txtSecondValue.GetValue().HasValue) {
            AppHelper.Show_WarningMessageBox(this, StringTable.cdr(-1902544761));
            this.txtSecondValue.Focus();                 // フォーカスセット
            return false;
        }

        // The check boxes are not validated, so either state is accepted.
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
    /// The first value box keeps two decimal places and is reformatted on leave. The second value
    /// box is limited to the range 0 to 999. Both accept an empty entry.
    /// </summary>
    private void InitializeComponent() {
        this.tbxName = new System.Windows.Forms.TextBox();
        this.lblName = new System.Windows.Forms.Label();
        this.lblFirstValue = new System.Windows.Forms.Label();
        this.txtFirstValue = new NumericBox();
        this.lblFirstValuePrefix = new System.Windows.Forms.Label();
        this.lblSecondValueUnit = new System.Windows.Forms.Label();
        this.txtSecondValue = new NumericBox();
        this.lblSecondValue = new System.Windows.Forms.Label();
        this.chkFirst = new System.Windows.Forms.CheckBox();
        this.chkSecond = new System.Windows.Forms.CheckBox();
        this.SuspendLayout();
        // 
        // btnOk
        // 
        this.btnOk.Location = new System.Drawing.Point(246, 184);
        this.btnOk.TabIndex = 12;
        // 
        // btnCancel
        // 
        this.btnCancel.Location = new System.Drawing.Point(8, 184);
        this.btnCancel.TabIndex = 11;
        // 
        // lblLine
        // 
        this.lblLine.Location = new System.Drawing.Point(4, 176);
        this.lblLine.Size = new System.Drawing.Size(326, 2);
        this.lblLine.TabIndex = 10;
        // 
        // tbxName
        // 
        this.tbxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        this.tbxName.Location = new System.Drawing.Point(12, 28);
        this.tbxName.Name = StringTable.cdr(-1902562957);
        this.tbxName.Size = new System.Drawing.Size(312, 19);
        this.tbxName.TabIndex = 1;
        // 
        // lblName
        // 
        this.lblName.Location = new System.Drawing.Point(12, 8);
        this.lblName.Name = StringTable.cdr(-1902574483);
        this.lblName.Size = new System.Drawing.Size(144, 20);
        this.lblName.TabIndex = 0;
        this.lblName.Text = StringTable.cdr(-1902544680);
        this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // lblFirstValue
        // 
        this.lblFirstValue.Location = new System.Drawing.Point(12, 56);
        this.lblFirstValue.Name = StringTable.cdr(-1902560563);
        this.lblFirstValue.Size = new System.Drawing.Size(144, 20);
        this.lblFirstValue.TabIndex = 2;
        this.lblFirstValue.Text = StringTable.cdr(-1902544703);
        this.lblFirstValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // txtFirstValue
        // 
        this.txtFirstValue.SetDecimalPlaces(2);
        this.txtFirstValue.SetFormatOnLeave(true);
        this.txtFirstValue.ImeMode = System.Windows.Forms.ImeMode.Disable;
        this.txtFirstValue.Location = new System.Drawing.Point(44, 76);
        this.txtFirstValue.SetMaximum(new decimal(new int[] {
        99999,
        0,
        0,
        131072}));
        this.txtFirstValue.SetMinimum(new decimal(new int[] {
        101,
        0,
        0,
        131072}));
        this.txtFirstValue.Name = StringTable.cdr(-1902544096);
        this.txtFirstValue.Size = new System.Drawing.Size(60, 19);
        this.txtFirstValue.TabIndex = 3;
        this.txtFirstValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.txtFirstValue.SetAllowEmpty(true);
        // 
        // lblFirstValuePrefix
        // 
        this.lblFirstValuePrefix.Location = new System.Drawing.Point(12, 76);
        this.lblFirstValuePrefix.Name = StringTable.cdr(-1902573165);
        this.lblFirstValuePrefix.Size = new System.Drawing.Size(32, 19);
        this.lblFirstValuePrefix.TabIndex = 4;
        this.lblFirstValuePrefix.Text = StringTable.cdr(-1902544117);
        this.lblFirstValuePrefix.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // lblSecondValueUnit
        // 
        this.lblSecondValueUnit.Location = new System.Drawing.Point(76, 124);
        this.lblSecondValueUnit.Name = StringTable.cdr(-1902573102);
        this.lblSecondValueUnit.Size = new System.Drawing.Size(32, 19);
        this.lblSecondValueUnit.TabIndex = 7;
        this.lblSecondValueUnit.Text = StringTable.cdr(-1902544128);
        this.lblSecondValueUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // txtSecondValue
        // 
        this.txtSecondValue.ImeMode = System.Windows.Forms.ImeMode.Disable;
        this.txtSecondValue.Location = new System.Drawing.Point(12, 124);
        this.txtSecondValue.SetMaximum(new decimal(new int[] {
        999,
        0,
        0,
        0}));
        this.txtSecondValue.SetMinimum(new decimal(new int[] {
        0,
        0,
        0,
        0}));
        this.txtSecondValue.Name = StringTable.cdr(-1902544001);
        this.txtSecondValue.Size = new System.Drawing.Size(60, 19);
        this.txtSecondValue.TabIndex = 6;
        this.txtSecondValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.txtSecondValue.SetAllowEmpty(true);
        // 
        // lblSecondValue
        // 
        this.lblSecondValue.Location = new System.Drawing.Point(12, 104);
        this.lblSecondValue.Name = StringTable.cdr(-1902574391);
        this.lblSecondValue.Size = new System.Drawing.Size(144, 20);
        this.lblSecondValue.TabIndex = 5;
        this.lblSecondValue.Text = StringTable.cdr(-1902544029);
        this.lblSecondValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // chkFirst
        // 
        this.chkFirst.Location = new System.Drawing.Point(268, 152);
        this.chkFirst.Name = StringTable.cdr(-1902544050);
        this.chkFirst.Size = new System.Drawing.Size(56, 20);
        this.chkFirst.TabIndex = 9;
        this.chkFirst.Text = StringTable.cdr(-1902543939);
        this.chkFirst.UseVisualStyleBackColor = true;
        // 
        // chkSecond
        // 
        this.chkSecond.Location = new System.Drawing.Point(12, 152);
        this.chkSecond.Name = StringTable.cdr(-1902543958);
        this.chkSecond.Size = new System.Drawing.Size(248, 20);
        this.chkSecond.TabIndex = 8;
        this.chkSecond.Text = StringTable.cdr(-1902543984);
        this.chkSecond.UseVisualStyleBackColor = true;
        // 
        // NumericInputForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(334, 220);
        this.Controls.Add(this.chkSecond);
        this.Controls.Add(this.chkFirst);
        this.Controls.Add(this.lblSecondValueUnit);
        this.Controls.Add(this.txtSecondValue);
        this.Controls.Add(this.lblSecondValue);
        this.Controls.Add(this.lblFirstValuePrefix);
        this.Controls.Add(this.txtFirstValue);
        this.Controls.Add(this.lblFirstValue);
        this.Controls.Add(this.tbxName);
        this.Controls.Add(this.lblName);
        HelpInfo.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TableOfContents);
        base.Name = StringTable.cdr(-1902543887);
        HelpInfo.SetShowHelp(this, true);
        this.Text = StringTable.cdr(-1902543887);
        this.Controls.SetChildIndex(this.btnCancel, 0);
        this.Controls.SetChildIndex(this.btnOk, 0);
        this.Controls.SetChildIndex(this.lblLine, 0);
        this.Controls.SetChildIndex(this.lblName, 0);
        this.Controls.SetChildIndex(this.tbxName, 0);
        this.Controls.SetChildIndex(this.lblFirstValue, 0);
        this.Controls.SetChildIndex(this.txtFirstValue, 0);
        this.Controls.SetChildIndex(this.lblFirstValuePrefix, 0);
        this.Controls.SetChildIndex(this.lblSecondValue, 0);
        this.Controls.SetChildIndex(this.txtSecondValue, 0);
        this.Controls.SetChildIndex(this.lblSecondValueUnit, 0);
        this.Controls.SetChildIndex(this.chkFirst, 0);
        this.Controls.SetChildIndex(this.chkSecond, 0);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
