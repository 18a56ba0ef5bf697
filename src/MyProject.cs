using Microsoft.VisualBasic.ApplicationServices;

/// <summary>
/// アプリケーションの情報 (タイトルはアセンブリのタイトル)
/// </summary>
internal static class MyProject
{
    /// <summary>
    /// Used for Info.Title, the assembly title shown in captions.
    /// </summary>
    private static readonly MyApplication m_application = new MyApplication();

    internal static MyApplication Application
    {
        get { return m_application; }
    }

    internal sealed class MyApplication : WindowsFormsApplicationBase
    {
    }
}
