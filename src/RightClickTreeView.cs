/*
 * A tree view whose node labels can be edited in place and where a right click selects the node
 * under the pointer, so SelectedNode names the clicked node afterwards. Lines are hidden and the
 * selection stays visible when focus moves.
 */
using System.Windows.Forms;

public sealed class RightClickTreeView : TreeView
{
    private System.ComponentModel.IContainer components;

    public RightClickTreeView()
    {
        InitializeComponent();
        ShowLines = false;
        ShowRootLines = false;
        HideSelection = false;
        this.LabelEdit = true;
        this.MouseDown += RightClickTreeView_MouseDown;
    }

    private void RightClickTreeView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        if (MouseButtons.Right != e.Button)
        {
            return;
        }
        TreeNode node = this.GetNodeAt(e.Location);
        // A click on empty space leaves the selection unchanged.
        if (node is object)
        {
            this.SelectedNode = node;
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components is object)
            {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
    }
}
