/*
 * Drives the service's gateway operations directly and checks the results through the
 * service-control layer rather than through WCF. All tests share one GatewayService and one
 * installed service name, so each test starts by switching to a known gateway and many finish by
 * switching back to Gateway A. Later tests rely on that state. Polling through WaitFor covers the
 * delay between a request and the service reaching its new state. Reflection reaches the private
 * timer to check the recheck schedule.
 */
using System;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using JaldeMex.GatewayService;
using JaldeMex.GatewayService.ServiceControl;
using Xunit;

namespace GatewaySuite.Tests
{
    /// <summary>The service's gateway jobs, called as WCF would call them, on the service-manager stand-in.</summary>
    [Collection("gateway service")]
    public class GatewayServiceTests
    {
        /// <summary>
        /// This is static because xUnit creates a new class instance per test; one service object
        /// then carries its timer and state across the collection's serial tests.
        /// </summary>
        private static GatewayService service;
        private readonly GatewayFixture fixture;

        public GatewayServiceTests(GatewayFixture fixture)
        {
            this.fixture = fixture;
            if (service == null)
            {
                service = new GatewayService();
            }
        }

        private static string InstalledPath
        {
            get { return ServiceMonitor.QueryServiceConfig(GatewayFixture.ServiceName); }
        }

        private static ServiceControllerStatus Status
        {
            get { return ServiceMonitor.QueryServiceStatus(GatewayFixture.ServiceName); }
        }

        private static int Pid
        {
            // The pid file sits under the directory the fixture set in GATEWAY_SCM_DIR.
            get { return int.Parse(File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("GATEWAY_SCM_DIR"), "services", GatewayFixture.ServiceName + ".pid"))); }
        }

        /// <summary>
        /// The condition is polled up to 150 times with 100 ms pauses, about 15 s at most, then
        /// checked once more so the caller gets the final state.
        /// </summary>
        internal static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 150 && !condition(); i++)
            {
                Thread.Sleep(100);
            }
            return condition();
        }

        private void SwitchTo(string gateway)
        {
            service.SwitchGateway(fixture.GatewayPath(gateway));
            // The registered program path must be the gateway's full executable path before
            // waiting for Running.
            Assert.Equal(fixture.GatewayPath(gateway), InstalledPath);
            Assert.True(WaitFor(() => Status == ServiceControllerStatus.Running));
        }

        [Fact]
        public void SwitchGateway_ReinstallsWithTheOtherProgramAndSavesIt()
        {
            SwitchTo("GatewayA");
            SwitchTo("GatewayB");

            Assert.Equal(fixture.GatewayPath("GatewayB"), Configuration.ServiceSettings.LastActiveGateway);
            // The switch is persisted, not just held in memory.
            Assert.Contains("<LastActiveGateway>" + fixture.GatewayPath("GatewayB") + "</LastActiveGateway>", GatewayFixture.ConfigFileText);
        }

        [Fact]
        public void StartStopRestart_ActOnTheGatewayProcess()
        {
            SwitchTo("GatewayA");

            service.StopGateway();
            Assert.Equal(ServiceControllerStatus.Stopped, Status);
            service.StartGateway();
            Assert.True(WaitFor(() => Status == ServiceControllerStatus.Running));
            int pid = Pid;
            service.RestartGateway();
            Assert.True(WaitFor(() => Status == ServiceControllerStatus.Running));
            // A different pid shows that restart replaced the process rather than leaving it
            // running.
            Assert.NotEqual(pid, Pid);
        }

        [Fact]
        public void Watch_ReportsRunningAndStoppedToCurrentGateway()
        {
            SwitchTo("GatewayA");
            int changes = 0;
            var monitor = new ServiceMonitorManaged(GatewayFixture.ServiceName);
            monitor.Changed += (sender, e) => Interlocked.Increment(ref changes);
            monitor.Start();
            // At least one event arrives soon after Start, before any status change is triggered.
            Assert.True(WaitFor(() => changes >= 1));

            service.StopGateway();
            Assert.True(WaitFor(() => changes >= 2));
            Assert.True(WaitFor(() => GatewayCollection.CurrentGateway.Status == "Stopped"));
            Assert.Equal("Gateway A", GatewayCollection.CurrentGateway.Name);
            // This reads Gateway A's own Gateway.ini, which only the tests' Gateway B edits
            // change.
            Assert.Equal(1, GatewayCollection.CurrentGateway.GatewayConfiguration.ComponentRouter.EnableParallelRouting);

            service.StartGateway();
            Assert.True(WaitFor(() => GatewayCollection.CurrentGateway.Status == "Running"));

            // stopped and started again while waiting: one thread reports each change
            monitor.Stop();
            int beforeRestart = changes;
            monitor.Start();
            Assert.True(WaitFor(() => changes > beforeRestart));
            service.StopGateway();
            Thread.Sleep(1500);
            int afterFirst = changes;
            service.StartGateway();
            Thread.Sleep(1500);
            monitor.Stop();
            // Exactly one stop and one start produced exactly two events. A second watcher left
            // alive by the Stop and Start would push the count higher.
            Assert.Equal(afterFirst + 2, changes);

            // a service that is not installed: a failed poll every 2 s until stopped
            int polls = 0;
            var missing = new ServiceMonitorManaged("JaldeMexNoSuchService");
            missing.Changed += (sender, e) => Interlocked.Increment(ref polls);
            missing.Start();
            Assert.True(WaitFor(() => polls >= 1));
            missing.Stop();
            Thread.Sleep(2500);
            int afterStop = polls;
            Thread.Sleep(4500);
            // The 4.5 s window spans two 2 s poll periods after the 2.5 s grace, so any surviving
            // poll would have raised the count.
            Assert.Equal(afterStop, polls);
        }

        private static System.Timers.Timer TimerOf(GatewayService gatewayService)
        {
            // This reads the private field "timer" by name, so renaming that field breaks these
            // tests.
            return (System.Timers.Timer)typeof(GatewayService).GetField("timer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gatewayService);
        }

        [Fact]
        public void ChangeRecheckOptions_SavesAndRearmsTheTimer()
        {
            var timer = TimerOf(service);
            try
            {
                service.ChangeRecheckOptions(true, 3);

                Assert.Contains("<EnableRecheck>true</EnableRecheck>", GatewayFixture.ConfigFileText);
                Assert.Contains("<RecheckTimeSpan>3</RecheckTimeSpan>", GatewayFixture.ConfigFileText);
                Assert.True(timer.Enabled);
                // The span is in minutes: 3 gives 3 * 60000 = 180000 ms.
                Assert.Equal(3 * 60000, timer.Interval);

                // a switch whose start fails leaves the recheck running
                service.SwitchGateway(Path.Combine(fixture.Root, "none", "GatewayStandIn.exe"));
                Assert.True(timer.Enabled);

                // a stored span of 0 minutes at start leaves the timer off
                Configuration.ServiceSettings.RecheckTimeSpan = 0;
                var started = new GatewayService();
                // A fresh GatewayService reads the shared settings at construction.
                Assert.False(TimerOf(started).Enabled);
            }
            finally
            {
                // This restores the fixture's recheck settings and Gateway A so later tests start
                // from the collection's usual state.
                service.ChangeRecheckOptions(false, 5);
                SwitchTo("GatewayA");
            }
            Assert.False(timer.Enabled);
        }

        [Fact]
        public void Recheck_ReinstallsSwitchesBackOrRecords()
        {
            SwitchTo("GatewayA");

            // the gateway's service was deleted: the last active gateway is reinstalled and started
            ServiceMonitorManaged.UninstallService(GatewayFixture.ServiceName);
            // An uninstalled service reports an empty path.
            Assert.Equal(string.Empty, InstalledPath);
            // The handler is internal-callable and ignores its sender and arguments, so the test
            // drives one recheck synchronously.
            service.timer_Elapsed(null, null);
            Assert.Equal(fixture.GatewayPath("GatewayA"), InstalledPath);
            Assert.True(WaitFor(() => Status == ServiceControllerStatus.Running));

            // another program was installed under the name: switched back
            ServiceMonitorManaged.SwitchService(GatewayFixture.ServiceName, fixture.GatewayPath("GatewayB"));
            Configuration.ServiceSettings.LastActiveGateway = fixture.GatewayPath("GatewayA");
            service.timer_Elapsed(null, null);
            Assert.Equal(fixture.GatewayPath("GatewayA"), InstalledPath);
            Assert.True(WaitFor(() => Status == ServiceControllerStatus.Running));

            // no last active gateway: the current one is recorded
            Configuration.ServiceSettings.LastActiveGateway = null;
            service.timer_Elapsed(null, null);
            Assert.Equal(fixture.GatewayPath("GatewayA"), Configuration.ServiceSettings.LastActiveGateway);
        }

        [Fact]
        public void UnregisteredProgram_BecomesUnknownServiceInTheSettingsFile()
        {
            string folder = Path.Combine(fixture.Root, "GatewayX");
            Directory.CreateDirectory(folder);
            File.Copy(fixture.GatewayPath("GatewayA"), Path.Combine(folder, "GatewayStandIn.exe"), true);
            try
            {
                ServiceMonitorManaged.SwitchService(GatewayFixture.ServiceName, Path.Combine(folder, "GatewayStandIn.exe"));
                // Clearing CurrentGateway makes the next read resolve it again from the installed
                // path.
                GatewayCollection.CurrentGateway = null;

                Assert.Equal("Unknown Service", GatewayCollection.CurrentGateway.Name);
                Assert.Null(GatewayCollection.CurrentGateway.GatewayConfiguration);
                // The unmatched program's folder is saved to the settings file as a new entry.
                Assert.Contains("<Folder>" + folder + "</Folder>", GatewayFixture.ConfigFileText);
            }
            finally
            {
                SwitchTo("GatewayA");
            }
        }

        [Fact]
        public void ChangedProgram_IsMatchedWithoutCaseOrRecordedAsUnknown()
        {
            string folder = Path.Combine(fixture.Root, "GatewayY");
            Directory.CreateDirectory(folder);
            File.Copy(fixture.GatewayPath("GatewayA"), Path.Combine(folder, "GatewayStandIn.exe"), true);
            try
            {
                SwitchTo("GatewayA");
                // After an explicit recheck, a program that a source names resolves to that
                // source.
                GatewayCollection.CheckCurrentGateway();
                Assert.Equal("Gateway A", GatewayCollection.CurrentGateway.Name);
                service.StopGateway();

                // the watch's recheck finds a program that no source names
                ServiceMonitorManaged.SwitchService(GatewayFixture.ServiceName, Path.Combine(folder, "GatewayStandIn.exe"));
                GatewayCollection.CheckCurrentGateway();
                Assert.Equal("Unknown Service", GatewayCollection.CurrentGateway.Name);
                Assert.Equal(Path.Combine(folder, "GatewayStandIn.exe"), GatewayCollection.CurrentGateway.Path);

                // a registered path that differs from a source's in case only is that source
                string otherCase = Path.Combine(fixture.Root, "GatewayB", "GATEWAYSTANDIN.EXE");
                ServiceMonitorManaged.SwitchService(GatewayFixture.ServiceName, otherCase);
                GatewayCollection.CurrentGateway = null;
                Assert.Equal("Gateway B", GatewayCollection.CurrentGateway.Name);
                // A case-only match adds no new entry with the other spelling.
                Assert.DoesNotContain("<Executable>GATEWAYSTANDIN.EXE</Executable>", GatewayFixture.ConfigFileText);
            }
            finally
            {
                SwitchTo("GatewayA");
            }
        }

        [Fact]
        public void GatewayConfiguration_IsReadAndWrittenInTheCurrentGatewaysFolder()
        {
            SwitchTo("GatewayB");
            GatewayCollection.CheckCurrentGateway();
            Assert.Equal("Gateway B", GatewayCollection.CurrentGateway.Name);

            GatewayConfiguration configuration = service.GetGatewayConfiguration();
            // Gateway B's file is edited so Gateway A's routing value, which the watch test
            // checks, stays 1.
            configuration.ComponentRouter.EnableParallelRouting = 2;
            service.SetGatewayConfiguration(configuration);

            Assert.Contains("0.EnableParallelRouting=2", File.ReadAllText(Path.Combine(fixture.Root, "GatewayB", "Gateway.ini")));
            Assert.Throws<ArgumentNullException>(() => service.SetGatewayConfiguration(null));

            ServiceMonitorManaged.UninstallService(GatewayFixture.ServiceName);
            GatewayCollection.CurrentGateway = null;
            // With no service installed and CurrentGateway cleared, both calls throw
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => service.GetGatewayConfiguration());
            Assert.Throws<InvalidOperationException>(() => service.SetGatewayConfiguration(configuration));
            SwitchTo("GatewayA");
        }
    }
}
