/*
 * Tests how text becomes check-list rows, how saving drops flagged rows and reads the list back,
 * how a missing list file reads, and how the context menu checks, unchecks and enables its items.
 * The file tests go through WithoutCheckListFile, which keeps the real list file's bytes and
 * afterwards restores it or deletes whatever a test left behind.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// チェックリスト (CheckListStore) と全選択メニュー (ListViewContextMenu) の規則
/// 列は 0: フラグ, 1: パス, 2: 存在 (列名は隠し文字列なので番号で見る)
/// </summary>
public class CheckListTests
{
    // あるパスとないパス
    private static readonly string existing = typeof(CheckListTests).Assembly.Location;
    /// <summary>
    /// A fresh GUID name in the temp folder, so the path is not expected to exist and its existence
    /// column reads false.
    /// </summary>
    private static readonly string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".none");

    // チェックリストファイルのパス
    private static string CheckListFile()
    {
        return AppHelper.Get_ProgramFolder() + AppResources.check_list_file_name + AppResources.check_list_file_extension;
    }

    /// <summary>
    /// チェックリストファイルをどけて処理を行い、後で元に戻す (なかった時は消す)
    /// </summary>
    private static void WithoutCheckListFile(Action action)
    {
        string file = CheckListFile();
        // Null rather than an empty array records that no file existed, so finally deletes instead
        // of restoring.
        byte[] saved = File.Exists(file) ? File.ReadAllBytes(file) : null;
        // Each test starts with no list file; File.Delete does not throw when the file is already
        // absent.
        File.Delete(file);
        try
        {
            action();
        }
        finally
        {
            if (saved != null)
            {
                File.WriteAllBytes(file, saved);
            }
            else
            {
                File.Delete(file);
            }
        }
    }

    [Fact]
    public void ParseText_SkipsBlankLinesAndChecksExistence()
    {
        // Leading, doubled and whitespace-only lines give no rows, and the spaces around the
        // second path are trimmed, so exactly two rows remain in input order.
        DataTable dt = CheckListStore.ParseText("\r\n" + existing + "\r\n\r\n   \n " + missing + " \r\n");

        Assert.Equal(2, dt.Rows.Count);
        Assert.Equal(existing, dt.Rows[0][1]);
        Assert.Equal(true, dt.Rows[0][2]);
        Assert.Equal(missing, dt.Rows[1][1]);
        Assert.Equal(false, dt.Rows[1][2]);
        Assert.Equal(false, dt.Rows[0][0]);
        Assert.Equal(false, dt.Rows[1][0]);
    }

    [Fact]
    public void SaveAndReload_DropsFlaggedRowsAndResetsFlags()
    {
        WithoutCheckListFile(() =>
        {
            DataTable dt = CheckListStore.ParseText(missing + "\n" + existing);
            // Flags the missing path, which the save must leave out of the file.
            dt.Rows[0][0] = true;

            DataTable reloaded = CheckListStore.SaveAndReload(dt);

            // The file holds only the unflagged path, with no line break after it.
            Assert.Equal(existing, File.ReadAllText(CheckListFile()));
            Assert.Equal(1, reloaded.Rows.Count);
            Assert.Equal(false, reloaded.Rows[0][0]);
            Assert.Equal(existing, reloaded.Rows[0][1]);
            Assert.Equal(true, reloaded.Rows[0][2]);

            // A file that cannot be written is reported, not read back as an empty list.
            File.Delete(CheckListFile());
            Directory.CreateDirectory(CheckListFile());
            try
            {
                Assert.Throws<UnauthorizedAccessException>(() => CheckListStore.SaveAndReload(reloaded));
            }
            finally
            {
                // Removed in finally so that WithoutCheckListFile can restore or delete the real
                // file afterwards.
                Directory.Delete(CheckListFile());
            }
        });
    }

    [Fact]
    public void LoadText_MissingFile_ReadsAsEmpty()
    {
        WithoutCheckListFile(() =>
        {
            // With no file LoadText gives an empty string, which ParseText turns into a table with
            // no rows.
            Assert.Equal(string.Empty, CheckListStore.LoadText());
            Assert.Equal(0, CheckListStore.ParseText(CheckListStore.LoadText()).Rows.Count);
        });
    }

    [Fact]
    public void Menu_ItemsCheckAndUncheckEveryItem()
    {
        using (ListView list = new ListView())
        using (ListViewContextMenu menu = new ListViewContextMenu())
        {
            list.CheckBoxes = true;
            list.Items.Add("a");
            list.Items.Add("b").Checked = true;
            menu.TargetList(list);

            // Item 0 checks every item whatever its state, including the one already checked; item
            // 1 then clears them all.
            menu.Items[0].PerformClick();
            Assert.True(list.Items[0].Checked && list.Items[1].Checked);

            menu.Items[1].PerformClick();
            Assert.False(list.Items[0].Checked || list.Items[1].Checked);
        }
    }

    [Fact]
    public void Menu_Opening_DisablesItemsOnEmptyList()
    {
        using (ListView list = new ListView())
        using (ListViewContextMenu menu = new ListViewContextMenu())
        {
            list.CheckBoxes = true;
            menu.TargetList(list);
            // Opening を起こす (ToolStripDropDown.OnOpening は protected)
            MethodInfo onOpening = typeof(ToolStripDropDown).GetMethod("OnOpening", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(CancelEventArgs) }, null);

            // Invoked directly so the Opening handler runs without the menu being shown; with no
            // list items both entries are disabled.
            onOpening.Invoke(menu, new object[] { new CancelEventArgs() });
            Assert.False(menu.Items[0].Enabled || menu.Items[1].Enabled);

            list.Items.Add("a");
            // After one item is added the same handler enables both entries again.
            onOpening.Invoke(menu, new object[] { new CancelEventArgs() });
            Assert.True(menu.Items[0].Enabled && menu.Items[1].Enabled);
        }
    }
}
