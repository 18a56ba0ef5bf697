using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// Test classes must not run side by side: two threads drawing through Mono's libgdiplus/Pango at
// once corrupt its heap ("double free or corruption", the test host crashes).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the modal windows that an action opens. Each step waits until the newest visible window
/// of this thread (opened after the action started) is of its kind, then runs posted to that
/// window, so that a step may itself open another modal window. Under Mono a message box is a
/// Form in Application.OpenForms (MessageBox+MessageBoxForm, text in msgbox_text) and setting a
/// modal form's DialogResult closes it. Steps left unused, a failing step or 10 s without progress
/// fail the test; the open dialogs are then cancelled so that the action returns.
/// </summary>
internal static class Modal
{
    internal sealed class Step
    {
        internal Type Kind;
        internal Action<Form> Act;
    }

    internal static readonly Type MessageBoxForm = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic);

    /// <summary>Mono's window of a common dialog (SaveFileDialog, FontDialog); its field owner is the dialog.</summary>
    internal static readonly Type CommonDialogForm = typeof(CommonDialog).GetNestedType("DialogForm", BindingFlags.NonPublic);

    internal static Step On<T>(Action<T> act) where T : Form
    {
        return new Step { Kind = typeof(T), Act = f => act((T)f) };
    }

    internal static Step On(Type kind, Action<Form> act)
    {
        return new Step { Kind = kind, Act = act };
    }

    /// <summary>A message box (with the buttons given, when given): its text goes to texts, then it is answered.</summary>
    internal static Step Box(DialogResult answer, List<string> texts, MessageBoxButtons? buttons = null)
    {
        return On(MessageBoxForm, f =>
        {
            if (buttons.HasValue) Assert.Equal(buttons.Value, Field<MessageBoxButtons>(f, "msgbox_buttons"));
            texts.Add(Field<string>(f, "msgbox_text"));
            f.DialogResult = answer;
        });
    }

    /// <summary>A window that is looked at, then closed.</summary>
    internal static Step Closing<T>(Action<T> look) where T : Form
    {
        return On<T>(f => { try { look(f); } finally { f.Close(); } });
    }

    internal static void Run(Action action, params Step[] steps)
    {
        HashSet<Form> before = new HashSet<Form>();
        foreach (Form f in Application.OpenForms) before.Add(f);
        int next = 0;
        bool pending = false;
        Exception failure = null;
        Stopwatch idle = Stopwatch.StartNew();
        Timer timer = new Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            Form top = null;
            foreach (Form f in Application.OpenForms)
            {
                if (!before.Contains(f) && f.Visible && !f.IsDisposed && !f.InvokeRequired) top = f;
            }
            if (top == null) return;
            if (failure != null || idle.Elapsed.TotalSeconds > 10)
            {
                failure = failure ?? new TimeoutException("no step for " + top.GetType().Name + " after step " + next);
                top.DialogResult = DialogResult.Cancel;
                return;
            }
            if (pending || next >= steps.Length || !steps[next].Kind.IsInstanceOfType(top)) return;
            Step step = steps[next++];
            pending = true;
            idle.Restart();
            top.BeginInvoke((Action)(() =>
            {
                pending = false;
                try { step.Act(top); }
                catch (Exception ex) { failure = failure ?? ex; }
            }));
        };
        timer.Start();
        try { action(); }
        finally { timer.Stop(); timer.Dispose(); }
        if (failure != null) throw new Exception("modal step failed", failure);
        Assert.True(next == steps.Length, "modal steps taken: " + next + " of " + steps.Length);
    }

    /// <summary>Mono's save dialog: the path typed as the file name, then Save.</summary>
    internal static Step SaveAs(string path)
    {
        return On(CommonDialogForm, f =>
        {
            Button save = null;
            foreach (Control c in f.Controls)
            {
                if (c.GetType() == typeof(ComboBox) && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown) c.Text = path;
                if (c is Button && c.Text == "Save") save = (Button)c;
            }
            save.PerformClick();
        });
    }

    /// <summary>Mono's font dialog (FontColorDialog): a font of that size and a colour chosen, then OK.</summary>
    internal static Step FontAndColour(float size, Color color)
    {
        return On(CommonDialogForm, f =>
        {
            FontDialog dialog = Field<FontDialog>(f, "owner");
            dialog.Font = new Font(FontFamily.GenericSansSerif, size);
            dialog.Color = color;
            f.DialogResult = DialogResult.OK;
        });
    }

    /// <summary>A print preview's font and text colour, then it is closed.</summary>
    internal static Step PreviewFont(List<string> seen)
    {
        return Closing<PrintPreviewForm>(p => seen.Add(Field<Font>(p, "_font").Size + " " + Field<Color>(p, "_fore_color").Name));
    }

    /// <summary>Clicks a dialog's OK button (DialogBase.btnOk).</summary>
    internal static void Ok(DialogBase dialog)
    {
        Field<Button>(dialog, "btnOk").PerformClick();
    }

    /// <summary>Fills the dataset dialog: name, rate, target count, highlight, pin.</summary>
    internal static void Fill(NumericInputForm f, string name, decimal? rate, decimal? target, bool highlight, bool pin)
    {
        f.Name(name);
        f.FirstValue(rate);
        f.SecondValue(target);
        f.SecondChecked(highlight);
        f.FirstChecked(pin);
    }

    /// <summary>A private or protected field, looked up through the base types.</summary>
    internal static T Field<T>(object o, string name)
    {
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo fi = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (fi != null) return (T)fi.GetValue(o);
        }
        throw new MissingFieldException(o.GetType().Name, name);
    }

    /// <summary>Calls a private or protected method.</summary>
    internal static object Call(object o, Type declaring, string name, params object[] args)
    {
        return declaring.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
    }

    // --- the main window, as Program.Main makes it ---

    internal static frmSales Main()
    {
        frmSales main = new frmSales();
        main.Show();
        return main;
    }

    internal static ScheduleBrowser Browser(frmSales main)
    {
        return Field<ScheduleBrowser>(main, "browser");
    }

    internal static TreeView Tree(frmSales main)
    {
        return Field<TreeView>(Browser(main), "_MainTreeView");
    }

    /// <summary>Adds a dataset as a user does: the tree's menu, Add, the dialog filled, OK.</summary>
    internal static void Add(frmSales main, string name, decimal rate, decimal target, bool highlight, bool pin)
    {
        ToolStripMenuItem add = Field<ToolStripMenuItem>(Browser(main), "_CMN_ADD");
        Run(add.PerformClick, On<NumericInputForm>(f => { Fill(f, name, rate, target, highlight, pin); Ok(f); }));
    }
}
