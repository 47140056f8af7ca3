/*
 * Combines the application's base directory with the help file name, then has Windows Forms open
 * that file at the numeric topic, with the parent control as owner.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace JaldeMex.GatewayServiceConsole.Model
{
    /// <summary>
    /// Opens the console's help file at a topic.
    /// </summary>
    public static class OnlineHelp
    {
        private const string HelpFileName = "JaldeMexGatewayServiceConsole.chm";

        public static void ShowHelp(Control parent, int topicId)
        {
            // HelpNavigator.TopicId takes the topic number as a decimal string.
            Help.ShowHelp(parent, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, HelpFileName), HelpNavigator.TopicId, topicId.ToString());
        }
    }
}
