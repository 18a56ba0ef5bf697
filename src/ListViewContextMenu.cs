/*
 * A context menu with two items that set every item of an attached ListView to checked or
 * unchecked. The target list is attached after construction through TargetList. Each time the menu
 * opens, both items are enabled only when a list is attached and holds at least one item. Both
 * clicks go to SetAllChecked, which does nothing unless the list shows checkboxes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System;
using System.Drawing;

public sealed class ListViewContextMenu : ContextMenuStrip {
    private ToolStripMenuItem checkAllItem;
    private ToolStripMenuItem uncheckAllItem;
    private ListView listView;
    private IContainer components;
    private ImageList imageList;

    public ListViewContextMenu() {
        // Must run first: it creates imageList and loads its images from the class resources, and
        // the image lookups below index that list by key.
        InitializeComponent();

        this.checkAllItem = new ToolStripMenuItem();
        this.uncheckAllItem = new ToolStripMenuItem();
        this.Items.AddRange(new ToolStripItem[] { this.checkAllItem, this.uncheckAllItem });
        this.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;

        this.checkAllItem.Name = StringTable.cdr(-1902544418);
        this.checkAllItem.Text = StringTable.cdr(-1902544445);
        this.uncheckAllItem.Name = StringTable.cdr(-1902544854);
        this.uncheckAllItem.Text = StringTable.cdr(-1902544867);

        this.checkAllItem.Image = this.imageList.Images[StringTable.cdr(-1902544892)];
        this.uncheckAllItem.Image = this.imageList.Images[StringTable.cdr(-1902544778)];
        
        // Opening fires before the menu is shown, so the enabled state follows the list's current
        // item count on every open.
        this.Opening += new CancelEventHandler(OnOpening);
        this.checkAllItem.Click += new System.EventHandler(OnCheckAllClick);
        this.uncheckAllItem.Click += new System.EventHandler(OnUncheckAllClick);
    }

    /// <summary>
    /// リストビュープロパティ
    /// </summary>
    /// <returns>リストビュー</returns>
    internal ListView TargetList() {
        return this.listView;
    }

    /// <summary>
    /// リストビュープロパティ
    /// </summary>
    /// <param name="listView">リストビュー</param>
    internal void TargetList(ListView listView) {
        // May be null. OnOpening then disables both items, and SetAllChecked returns without
        // effect.
        this.listView = listView;
    }

    /// <summary>
    /// コンテキストメニューオープン
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnOpening(Object sender, CancelEventArgs e) {
        // *リストビュー未指定
        if (this.listView == null) {
            this.checkAllItem.Enabled = false;
            this.uncheckAllItem.Enabled = false;
            return;
        }

        // *アイテムなし
        if (this.listView.Items.Count == 0) {
            this.checkAllItem.Enabled = false;
            this.uncheckAllItem.Enabled = false;
            return;
        }

        // Both items are enabled even when the list has no checkboxes, in which case a click
        // changes nothing.
        this.checkAllItem.Enabled = true;
        this.uncheckAllItem.Enabled = true;
    }

    /// <summary>
    /// 「全て選択」メニュークリック
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnCheckAllClick(Object sender, EventArgs e) {
        this.SetAllChecked(true);
    }

    /// <summary>
    /// 「全て選択解除」メニュークリック
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnUncheckAllClick(Object sender, EventArgs e) {
        this.SetAllChecked(false);
    }
    /// <summary>
    /// リストビューのアイテムに対しチェックを行うかどうか処理する
    /// </summary>
    /// <param name="_checked">チェック状態</param>
    internal void SetAllChecked(bool _checked) {
        // *リストビュー未指定
        if (this.listView == null) { return; }
        // *チェックボックス未設置
        if (!this.listView.CheckBoxes) { return; }

        // *アイテム数ループ
        for (int helpi = 0; helpi < this.listView.Items.Count; helpi++) {
            // アイテムのチェックを設定
            this.listView.Items[helpi].Checked = _checked;
        }
    }

    /// <summary>
    /// Disposing the container also disposes the ImageList created with it in InitializeComponent.
    /// </summary>
    protected override void Dispose(bool disposing) {
        if (disposing && (components != null)) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent() {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ListViewContextMenu));
        this.imageList = new System.Windows.Forms.ImageList(this.components);
        this.SuspendLayout();
        // 
        // imageList
        // 
        this.imageList.ImageStream = (System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringTable.cdr(-1902559975)));
        this.imageList.TransparentColor = System.Drawing.Color.Transparent;
        this.imageList.Images.SetKeyName(0, StringTable.cdr(-1902544892));
        this.imageList.Images.SetKeyName(1, StringTable.cdr(-1902544778));
        // 
        // ListViewContextMenu
        //
        this.ResumeLayout(false);

    }
}
