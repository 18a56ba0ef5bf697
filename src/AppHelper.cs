using System;
using System.Data;
using System.Text;
using System.Windows.Forms;

/// <summary>
/// メッセージ表示、一覧の書き出し、表の値の採番など画面共通の処理
/// </summary>
internal static class AppHelper
{
    /// <summary>
    /// 例外のメッセージを表示する
    /// </summary>
    internal static void Show_ExceptionMessageBox(IWin32Window owner, Exception ex)
    {
        // The caption is the assembly title, read through the shared MyProject.Application
        // instance.
        MessageBox.Show(owner, ex.Message, MyProject.Application.Info.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    /// <summary>
    /// お知らせを表示する
    /// </summary>
    internal static void Show_InformationMessageBox(IWin32Window owner, string text)
    {
        MessageBox.Show(owner, text, MyProject.Application.Info.Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// エラーを表示する
    /// </summary>
    internal static void Show_ErrorMessageBox(IWin32Window owner, string text)
    {
        MessageBox.Show(owner, text, MyProject.Application.Info.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    /// <summary>
    /// 入力チェックの警告を表示する
    /// </summary>
    internal static void Show_WarningMessageBox(IWin32Window owner, string text)
    {
        MessageBox.Show(owner, text, MyProject.Application.Info.Title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
    }

    /// <summary>
    /// OK・キャンセルを問う
    /// </summary>
    internal static DialogResult Show_OkCancelMessageBox(IWin32Window owner, string text)
    {
        return MessageBox.Show(owner, text, MyProject.Application.Info.Title, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
    }

    /// <summary>
    /// はい・いいえ・キャンセルを問う
    /// </summary>
    internal static DialogResult promptYesNoCancel(IWin32Window owner, string text)
    {
        return MessageBox.Show(owner, text, MyProject.Application.Info.Title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
    }

    /// <summary>
    /// 一覧をタブ区切りの文字列にする
    /// </summary>
    /// <param name="lv">一覧</param>
    /// <param name="header">見出しの行を先頭に付けるかどうか</param>
    /// <param name="checkedOnly">チェックした項目だけにするかどうか</param>
    internal static string listViewToString(ListView lv, bool header, bool checkedOnly)
    {
        StringBuilder text = new StringBuilder();
        DataTable dt = listViewToDataTable(lv, header, checkedOnly);
        if (header)
        {
            string[] names = new string[dt.Columns.Count];
            for (int c = 0; c < names.Length; c++)
            {
                names[c] = dt.Columns[c].ColumnName;
            }
            // Every line, the last included, ends in CR LF; cells are joined with tabs as they
            // are, with no quoting.
            text.Append(string.Join("\t", names)).Append("\r\n");
        }
        foreach (DataRow row in dt.Rows)
        {
            // Cells left unset hold DBNull, which Convert.ToString writes as an empty string.
            text.Append(string.Join("\t", Array.ConvertAll(row.ItemArray, Convert.ToString))).Append("\r\n");
        }
        return text.ToString();
    }

    /// <summary>
    /// 一覧の全項目を、見出しを列名にした文字列の表にする
    /// </summary>
    internal static DataTable listViewToDataTable(ListView lv)
    {
        return listViewToDataTable(lv, true, false);
    }

    /// <summary>
    /// 一覧を文字列の表にする (一覧の列ごとに1列)
    /// </summary>
    /// <param name="lv">一覧</param>
    /// <param name="header">列名を一覧の見出しにするかどうか</param>
    /// <param name="checkedOnly">チェックした項目だけにするかどうか</param>
    internal static DataTable listViewToDataTable(ListView lv, bool header, bool checkedOnly)
    {
        DataTable dt = new DataTable();
        foreach (ColumnHeader column in lv.Columns)
        {
            // An empty name makes DataTable assign Column1, Column2 and so on. With header true,
            // two list columns with the same header text make Add throw DuplicateNameException.
            dt.Columns.Add(header ? column.Text : string.Empty, typeof(string));
        }
        foreach (ListViewItem item in lv.Items)
        {
            if (checkedOnly && !item.Checked)
            {
                continue;
            }
            DataRow row = dt.NewRow();
            // An item with fewer subitems than columns leaves the remaining cells DBNull; subitems
            // past the last column are dropped.
            for (int c = 0; c < dt.Columns.Count && c < item.SubItems.Count; c++)
            {
                row[c] = item.SubItems[c].Text;
            }
            dt.Rows.Add(row);
        }
        return dt;
    }

    /// <summary>
    /// 列にまだない文字列のキーを返す
    /// </summary>
    internal static string Get_ColumnValue_String(DataTable dt, string column)
    {
        // Tries "1", "2" and so on, and returns the first not in the column: "3" when it holds
        // "1", "2" and "4". Text is compared exactly, so "01" does not take "1". Each row blocks
        // at most one key, so the loop ends by Rows.Count + 1.
        for (int n = 1; ; n++)
        {
            string key = n.ToString();
            bool used = false;
            foreach (DataRow row in dt.Rows)
            {
                if (key == Convert.ToString(row[column]))
                {
                    used = true;
                    break;
                }
            }
            if (!used)
            {
                return key;
            }
        }
    }

    /// <summary>
    /// 列の最大値の次の整数を返す (行がない時は 0)
    /// </summary>
    internal static int Get_ColumnValue_NextInt(DataTable dt, string column)
    {
        int next = 0;
        foreach (DataRow row in dt.Rows)
        {
            // Starting at 0 makes an empty table or all-negative values give 0; values 3 and 7
            // give 8. A DBNull cell makes Convert.ToInt32 throw.
            next = Math.Max(next, Convert.ToInt32(row[column]) + 1);
        }
        return next;
    }

    /// <summary>
    /// プログラムがファイルを置くフォルダ (区切り文字で終わる)
    /// </summary>
    internal static string Get_ProgramFolder()
    {
        // This is the application base, not the current directory, so the path does not depend on
        // where the program was started from.
        return AppDomain.CurrentDomain.BaseDirectory;
    }
}
