/*
 * Starts the UI thread in STA mode with visual styles and runs frmSales as the main form.
 */
using System;
using System.Windows.Forms;

/// <summary>
/// プログラムの開始
/// </summary>
internal static class Program
{
    [STAThread]
    private static void Main()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        Application.Run(new frmSales());
    }
}
