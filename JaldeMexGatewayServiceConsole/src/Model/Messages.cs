using System.Windows.Forms;

namespace JaldeMex.GatewayServiceConsole.Model
{
    /// <summary>
    /// Messages shown to the user.
    /// </summary>
    public static class Messages
    {
        public static void ShowError(string message)
        {
            MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
