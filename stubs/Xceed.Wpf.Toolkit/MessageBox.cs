// Stand-in for the Extended WPF Toolkit (Xceed.Wpf.Toolkit), which the NuGet registry here does
// not serve. It holds only the member SmartTools calls and hands it on to WPF's own message box.
namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Shows a message to the user.
    /// </summary>
    public static class MessageBox
    {
        /// <summary>
        /// Shows the text in WPF's own message box with an OK button.
        /// </summary>
        public static System.Windows.MessageBoxResult Show(string messageText)
        {
            return System.Windows.MessageBox.Show(messageText);
        }
    }
}
