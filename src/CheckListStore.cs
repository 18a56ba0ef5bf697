using System;
using System.IO;
using System.Data;
using System.Text;

/// <summary>
/// Keeps a list of file paths in one text file. The table form has three columns: a flag, the path,
/// and whether the file existed.
/// </summary>
internal sealed class CheckListStore {

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CheckListStore() {
    }

    /// <summary>
    /// テキスト読み込み処理
    /// </summary>
    /// <returns>ファイルの内容</returns>
    internal static string LoadText() {

        // 返却用
        string rtninf = string.Empty;

        // 処理開始
        try {
            // ファイルパス
            string wkfile = AppHelper.Get_ProgramFolder() + AppResources.check_list_file_name + AppResources.check_list_file_extension;

            // *ファイル在時
            if (File.Exists(wkfile)) {
                // ファイル読み込み
                rtninf = File.ReadAllText(wkfile);
            }

        } catch {
            // 読めないファイルを空のリストとして扱わない
            throw;
        }

        // 戻り値
        return rtninf;
    }

    /// <summary>
    /// 保存処理
    /// </summary>
    /// <param name="table">更新データ</param>
    internal static DataTable SaveAndReload(DataTable table) {

        // Writes the text and then rebuilds the table from that same text, so the result holds
        // only what ToText kept. Flagged rows are dropped, every flag comes back false, and
        // existence is checked again. A failure is thrown to the caller, whose table stays as it
        // was.
        try {
            // ファイルへ保存する文字列
            string text = ToText(table);

            // ファイルパス
            string wkfile = AppHelper.Get_ProgramFolder() + AppResources.check_list_file_name + AppResources.check_list_file_extension;

            // ファイル出力
            File.WriteAllText(wkfile, text);

            // テーブル作成
            DataTable results = ParseText(text);

            // 戻り値
            return results;

        }
        // エラー時
        catch {
            // 呼び出し元へ伝える (入力のテーブルはそのまま)
            throw;
        }
    }

    /// <summary>
    /// 項目追加処理
    /// </summary>
    /// <param name="table">データテーブル</param>
    /// <param name="path">追加する項目</param>
    /// <returns>データテーブル</returns>
    internal static DataTable WithItemAdded(DataTable table, string path) {

        // 変数
        DataTable rtn = table.Copy();

        // *対象ファイル名未指定
        if (path == null) { return rtn; }
        // *ファイル名長さ(文字列長さ)が0の時
        if (path.Trim().Length == 0) { return rtn; }

        // 条件式
        string where = StringTable.cdr(-1902560731) + path.Replace("'", "''") + StringTable.cdr(-1902560748);

        // 対象行取得
        DataRow[] hitrows = table.Select(where);

        // *対象データなし時
        if (hitrows.Length < 1) {
            // 追加行
            DataRow wkrw = rtn.NewRow();
            // フラグ
            wkrw[StringTable.cdr(-1902560303)] = false;
            // ファイル名
            wkrw[StringTable.cdr(-1902560308)] = path;
            // 存在確認
            wkrw[StringTable.cdr(-1902560707)] = true;

            // テーブルへ行追加
            rtn.Rows.Add(wkrw);
        }

        // 戻り値
        return rtn;
    }

    /// <summary>
    /// テキスト解析処理
    /// </summary>
    /// <returns>テーブル</returns>
    internal static DataTable ParseText(string text) {

        // 戻り値データテーブル
        DataTable rtn = new DataTable(AppResources.check_list_table_name);

        // カラム作成
        rtn.Columns.Add(StringTable.cdr(-1902560303), typeof(bool));
        // These column names must match the ones used in WithItemAdded and ToText.
        rtn.Columns.Add(StringTable.cdr(-1902560308), typeof(string));
        // Taken from File.Exists at parse time. WithItemAdded sets it to true without checking.
        rtn.Columns.Add(StringTable.cdr(-1902560707), typeof(bool));

        // 空白を取る
        string wkinf = text.Trim();

        // 区切り文字列を置き換える
        wkinf = wkinf.Replace(StringTable.cdr(-1902570235), StringTable.cdr(-1902544794));
        // ￥rを改行記号(\n)へ変換する。
        wkinf = wkinf.Replace('\r', '\n');

        // 文字列を改行記号(\n)で区切って配列へ
        string[] splDatas = wkinf.Split(new char[] { '\n' });
        // 文字列変数
        string wkstr;
        // ファイル存在確認
        bool chkFlg;
        // データテーブル行用
        DataRow wkrow;

        // *文字列ループ（テーブルへ行を登録）
        foreach (string wkinf2 in splDatas) {
            // 変数退避
            wkstr = wkinf2;

            // 空白を取る
            wkstr = wkstr.Trim();

            // *文字長0の場合
            if (wkstr.Length == 0) {
                // 次のデータ
                continue;
            }
            // *ファイルがあるかどうか確認
            chkFlg = File.Exists(wkstr);
            
            // 一行取得
            wkrow = rtn.NewRow();
            // 各列をセット
            // フラグ
            wkrow[StringTable.cdr(-1902560303)] = false;
            // ファイル名
            wkrow[StringTable.cdr(-1902560308)] = wkstr;
            // ファイル存在確認
            wkrow[StringTable.cdr(-1902560707)] = chkFlg;
            // テーブルへ行追加
            rtn.Rows.Add(wkrow);
        }

        // 戻り値
        return rtn;
    }

    /// <summary>
    /// テキスト変換処理
    /// </summary>
    /// <param name="table">データテーブル</param>
    /// <returns>保存用の文字列</returns>
    internal static string ToText(DataTable table) {

        // 文字列(区切り文字列で連結)
        StringBuilder text = new StringBuilder();

        // 内部変数

        int i;
        // Only rows with the flag off are written. The separator is left off after the last row of
        // the table, not after the last row written, so a trailing separator can remain; ParseText
        // skips the empty piece this leaves.
        DataRow wkrow;
        bool wkverflg;
        string wkdir, separator;

        // *全行処理
        for (i = 0; i < table.Rows.Count; i++) {
            // 行
            wkrow = table.Rows[i];
            // フラグチェック
            wkverflg = Convert.ToBoolean(wkrow[StringTable.cdr(-1902560303)]);
            // *フラグがオフの時
            if (wkverflg != true) {
                // ファイル名
                wkdir = wkrow[StringTable.cdr(-1902560308)].ToString();
                // 区切り
                separator = StringTable.cdr(-1902570235);
                // *最終行の時区切りを削除
                if ((table.Rows.Count - 1) == i) {
                    // 空白にする
                    separator = string.Empty;
                }
                // 追加
                text.Append(wkdir + separator);
            }
        }

        // 戻り値
        return text.ToString();
    }
}
