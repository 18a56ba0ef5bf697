using System.Globalization;

/// <summary>
/// Stand-in for the program's hidden string table. The real table's text is not part of this code,
/// so each key gives back its own number as text (invariant culture): equal keys give equal texts,
/// and nothing is decoded.
/// </summary>
internal static class StringTable {

    /// <summary>
    /// キーに対応する文字列
    /// </summary>
    internal static string cdr(int key) {
        return key.ToString(CultureInfo.InvariantCulture);
    }
}
