using System.Windows.Forms;

namespace ZALBEREN.Infrastructure.Common.MessageBoxEx
{
    public static class MessageBoxEx
    {
        /// <summary>
        /// Shows the message in a modal box with the error icon and an OK button.
        /// </summary>
        public static void ShowErrorMessage(string message, string title)
        {
            MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
