/*
 * Tests the gateway tray application against one tray form that a class fixture creates once on
 * the shared UI thread. Each test either calls a Callback's CurrentGateway or
 * GatewaySourceCollection methods, or invokes a private click handler through reflection. It then
 * polls the form's private fields on the UI thread until the expected icon, text, menu state or
 * dialog appears. Every test uses the same form, so the gateway state one test leaves behind is
 * what the next test starts from. The about box and the single-instance mutex are tested directly.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using JaldeMex.GatewayService;
using JaldeMex.GatewayServiceTrayApplication;
using JaldeMex.GatewayServiceTrayApplication.GUI;
using JaldeMex.GatewayServiceTrayApplication.GUI.AboutBox;
using Xunit;

namespace GatewaySuite.Tests
{
    public sealed class TrayProgram : IDisposable
    {
        /// <summary>
        /// xUnit builds this fixture once for all TrayTests, so every test shares this one form
        /// until Dispose closes it on the UI thread.
        /// </summary>
        public readonly UiThread<GatewayTrayApplication> Ui = new UiThread<GatewayTrayApplication>(() => new GatewayTrayApplication());

        public void Dispose()
        {
            Ui.Dispose();
        }
    }

    /// <summary>
    /// Classes with the same collection name are run one after another by xUnit, never in parallel
    /// with each other.
    /// </summary>
    [Collection("gateway service")]
    public class TrayTests : IClassFixture<TrayProgram>
    {
        private readonly UiThread<GatewayTrayApplication> ui;
        /// <summary>
        /// xUnit constructs the test class anew for each test, so each test gets a new Callback but
        /// still shares the fixture's form.
        /// </summary>
        private readonly Callback callback = new Callback();

        public TrayTests(TrayProgram tray)
        {
            ui = tray.Ui;
        }

        private NotifyIcon NotifyIcon
        {
            // The reflection read runs on the calling thread, so each test reads NotifyIcon's
            // properties inside Invoke or WaitFor.
            get { return ui.Field<NotifyIcon>("notifyIcon"); }
        }

        [Fact]
        public void CurrentGatewayCallbacks_SetIconTextAndMenu()
        {
            callback.CurrentGateway(new CurrentGateway { Name = "Gateway A", Path = "/a.exe", Status = "Running" });
            // The callback's effect is awaited by polling, not read at once; the icon is compared
            // by reference with the form's own runningIcon field.
            Assert.True(ui.WaitFor(() => NotifyIcon.Icon == ui.Field<Icon>("runningIcon")));
            Assert.Equal(Resource.NotifyIconText + ": Gateway A (Running)", ui.Invoke(() => NotifyIcon.Text));
            Assert.True(ui.Invoke(() => ui.Field<ToolStripMenuItem>("menuStopGateway").Enabled));

            callback.CurrentGateway(new CurrentGateway { Name = "Gateway A", Path = "/a.exe", Status = "Stopped" });
            Assert.True(ui.WaitFor(() => NotifyIcon.Icon == ui.Field<Icon>("notRunningIcon")));
            Assert.True(ui.Invoke(() => ui.Field<ToolStripMenuItem>("menuStartGateway").Enabled));
            Assert.False(ui.Invoke(() => ui.Field<ToolStripMenuItem>("menuRestartGateway").Enabled));

            // With no current gateway, the text falls back to the plain NotifyIconText and Start
            // is disabled.
            callback.CurrentGateway(null);
            Assert.True(ui.WaitFor(() => NotifyIcon.Text == Resource.NotifyIconText));
            Assert.False(ui.Invoke(() => ui.Field<ToolStripMenuItem>("menuStartGateway").Enabled));
        }

        [Fact]
        public void GatewayCollection_GivesASwitchEntryPerInstalledGateway()
        {
            callback.CurrentGateway(new CurrentGateway { Name = "Gateway B", Path = "/b.exe", Status = "Running" });
            callback.GatewaySourceCollection(new System.Collections.ObjectModel.ObservableCollection<GatewaySource>
            {
                new FileSystem { Name = "Gateway A", Path = "/a.exe", Installed = true },
                new FileSystem { Name = "Gateway B", Path = "/b.exe", Installed = true },
                new FileSystem { Name = "Gateway C", Path = "/c.exe", Installed = false }
            });

            var menu = ui.Field<ToolStripMenuItem>("menuSwitchGateway");
            // Of the three sources, C has Installed false, so only two entries are expected.
            Assert.True(ui.WaitFor(() => menu.DropDownItems.Count == 2));
            Assert.Equal("Gateway B", ui.Invoke(() => menu.DropDownItems.Cast<ToolStripMenuItem>().Single(i => i.Checked).Text));

            // A switch sends no new list: the check mark follows the current gateway.
            callback.CurrentGateway(new CurrentGateway { Name = "Gateway A", Path = "/A.EXE", Status = "Running" });
            // This path differs in case from the listed "/a.exe", yet Gateway A is still expected
            // to carry the check.
            Assert.True(ui.WaitFor(() => menu.DropDownItems.Cast<ToolStripMenuItem>().Single(i => i.Checked).Text == "Gateway A"));
        }

        [Fact]
        public void OpenConsole_WithoutTheConsoleBesideIt_SaysSo()
        {
            string console = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JaldeMexGatewayServiceConsole.exe");
            // Renaming the executable beside the test binaries hides it from the handler; the
            // finally block puts it back even when an assertion fails.
            File.Move(console, console + ".away");
            try
            {
                MethodInfo click = typeof(GatewayTrayApplication).GetMethod("menuOpenConsole_Click", BindingFlags.NonPublic | BindingFlags.Instance);
                // BeginInvoke is used because the handler shows a modal message box that would
                // block a synchronous Invoke until it closed; the box is closed later by a call
                // that runs inside its modal loop.
                ui.Form.BeginInvoke((Action)(() => click.Invoke(ui.Form, new object[] { null, EventArgs.Empty })));

                // The message box is found as any open form other than the tray form whose title
                // is the program name.
                Func<Form> messageBox = () => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != ui.Form && f.Text == Resource.ProgramName);
                Assert.True(ui.WaitFor(() => messageBox() != null));
                Assert.Contains("MessageBox", ui.Invoke(() => messageBox().GetType().FullName));
                ui.Invoke(() => { messageBox().Close(); return 0; });
            }
            finally
            {
                File.Move(console + ".away", console);
            }
        }

        [Fact]
        public void AboutBox_ShowsToolDataTermsAndAssemblies()
        {
            // Nulls for the last two InitData arguments must throw before any form is shown.
            Assert.Throws<ArgumentNullException>(() => new AboutForm().InitData("Tool", new Version(1, 0), new Version(1, 0), null, null));

            var about = ui.Invoke(() =>
            {
                Form form = new AboutFormManager().CreateAboutBoxForm(Resource.ProgramName, AboutFormManager.GetApplicationIcon(), Resource.JaldeMex.ToBitmap());
                form.Show();
                return form;
            });
            try
            {
                Func<string, object> field = name => typeof(AboutForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(about);
                // The assemblies list may fill after Show, so it is polled rather than read once.
                Assert.True(ui.WaitFor(() => ((ListView)field("lstAssemblies")).Items.Count > 0));
                Assert.Equal(Resource.ProgramName + " V1.0", ui.Invoke(() => ((Label)field("lblToolNameVersion")).Text));
                Assert.Equal(7, ui.Invoke(() => ((ComboBox)field("cbGeneralTerms")).Items.Count));
                Assert.Equal(3, ui.Invoke(() => ((ComboBox)field("cbCountrySpecificTerms")).Items.Count));
                // After the last of the seven general-terms entries is selected, three tab pages
                // are still expected.
                ui.Invoke(() => ((ComboBox)field("cbGeneralTerms")).SelectedIndex = 6);
                Assert.Equal(3, ui.Invoke(() => ((TabControl)field("tbAboutTab")).TabPages.Count));
                Assert.Equal(Resource.ProgramName, ui.Invoke(() => about.Text));
            }
            finally
            {
                // Closing on the UI thread in finally keeps a failed assertion from leaving the
                // about form open on the shared thread.
                ui.Invoke(() => { about.Close(); return 0; });
            }
        }

        [Fact]
        public void SecondInstanceMutex_SeesTheFirst()
        {
            // Both mutexes live in one process: the first finds no other instance, and the second
            // sees the first.
            using (var first = new SingleInstanceMutex())
            using (var second = new SingleInstanceMutex())
            {
                Assert.False(first.IsOtherInstanceRunning);
                Assert.True(second.IsOtherInstanceRunning);
            }
        }
    }
}
