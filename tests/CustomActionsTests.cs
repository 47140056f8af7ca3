/*
 * Calls the installer custom actions in CAControlProcesses directly with Session objects, as an
 * immediate session with the action's data in the CA_IMMEDIATEDATA property or as a deferred one
 * with CustomActionData. Each action's log lines are collected in Session.Messages, and the tests
 * assert on them along with the processes or files the action affects. xUnit makes a new instance
 * for every test, so each test gets its own temporary directory, which Dispose deletes.
 * Process-based tests compile a small native program with gcc under a unique name, so the process
 * lookups by name find only the processes the test started.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using CAControlProcesses;
using Microsoft.Deployment.WindowsInstaller;
using Xunit;

namespace GatewaySuite.Tests
{
    public class CustomActionsTests : IDisposable
    {
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ca-" + Guid.NewGuid().ToString("N"))).FullName;

        private static Session Immediate(string data)
        {
            // An immediate session gets its KEY=value data from a property, and a deferred one
            // from CustomActionData. The tests use both to check that the actions read either
            // form.
            return new Session(new Dictionary<string, string> { { "CA_IMMEDIATEDATA", data } });
        }

        private static Session Deferred(string data)
        {
            return new Session(new CustomActionData(data));
        }

        // A native program that waits until it is ended, under a name of this test's own: Mono names a
        // process after its executable, so a managed program would be "mono-sgen".
        private string ProgramCopy(string name)
        {
            string path = Path.Combine(dir, name);
            // gcc reads the C source from standard input ("-") and writes the executable to the
            // given path. The program does nothing but pause until a signal ends it.
            var gcc = Process.Start(new ProcessStartInfo("gcc", "-x c -o " + path + " -") { UseShellExecute = false, RedirectStandardInput = true });
            gcc.StandardInput.Write("#include <unistd.h>\nint main(void) { for (;;) pause(); }\n");
            gcc.StandardInput.Close();
            gcc.WaitForExit();
            return path;
        }

        private static bool WaitFor(Func<bool> condition)
        {
            // Polls up to 100 times, 100 ms apart, so about ten seconds at most. The condition is
            // checked once more at the end, so a change right at the deadline still counts.
            for (int i = 0; i < 100 && !condition(); i++)
            {
                Thread.Sleep(100);
            }
            return condition();
        }

        [Fact]
        public void StartExeIfNotRunnig_StartsOnceThenOnlyLogs()
        {
            // A six-character slice of a new GUID makes the process name unique, so no leftover
            // process can match.
            string name = "CaStart" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string path = ProgramCopy(name);
            try
            {
                // A missing program is reported, though a file of its bare name lies in the working directory.
                File.WriteAllText(name, string.Empty);
                var missing = Immediate("FILENAME=/nonexistent/" + name + ".exe");
                Assert.Equal(ActionResult.Success, CustomActions.StartExeIfNotRunnig(missing));
                Assert.Contains(name + " not installed/deselected by user!", missing.Messages.Single());

                // The quoted FILENAME is expected to reach the same program as the unquoted one
                // used below.
                var first = Immediate("FILENAME=\"" + path + "\"");
                Assert.Equal(ActionResult.Success, CustomActions.StartExeIfNotRunnig(first));
                Assert.Contains("Success" + name, first.Messages.Single());
                Assert.True(WaitFor(() => Process.GetProcessesByName(name).Length == 1));

                var second = Deferred("FILENAME=" + path);
                Assert.Equal(ActionResult.Success, CustomActions.StartExeIfNotRunnig(second));
                Assert.Contains(name + " already started", second.Messages.Single());
                // The second call only logs "already started", so exactly one process of that name
                // still exists.
                Assert.Single(Process.GetProcessesByName(name));
            }
            finally
            {
                foreach (var p in Process.GetProcessesByName(name)) p.Kill();
                // The file is deleted by its relative name, from the working directory it was
                // created in.
                File.Delete(name);
            }
        }

        [Fact]
        public void KillExe_EndsEveryProcessOfThatName()
        {
            string name = "CaKill" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string path = ProgramCopy(name);
            Process.Start(path);
            Process.Start(path);
            Assert.True(WaitFor(() => Process.GetProcessesByName(name).Length == 2));

            var session = Deferred("FILENAME=" + path);
            Assert.Equal(ActionResult.Success, CustomActions.KillExe(session));

            // The log line reports the count of processes ended, here the two started above.
            Assert.Contains("Success KillExe - 2 processes killed", session.Messages.Single());
            Assert.True(WaitFor(() => Process.GetProcessesByName(name).Length == 0));
        }

        [Fact]
        public void StartHiddenSc_PassesTheCommandToSc()
        {
            string log = Path.Combine(dir, "sc.log");
            // The test expects the sc that runs here to record its arguments in the file named by
            // SC_LOG. The check below reads that file for the command.
            Environment.SetEnvironmentVariable("SC_LOG", log);
            var session = Immediate("COMMAND=config GatewaySvc start= auto");

            Assert.Equal(ActionResult.Success, CustomActions.StartHiddenSc(session));

            Assert.EndsWith("Executing Command.... Done", session.Messages.Single());
            Assert.True(WaitFor(() => File.Exists(log) && File.ReadAllText(log).Contains("config GatewaySvc start= auto")));
        }

        [Theory]
        [InlineData("StartHiddenCmd")]
        [InlineData("StartDebugCmd")]
        public void CmdActions_RunTheCommand(string action)
        {
            string output = Path.Combine(dir, action + ".txt");
            var session = Deferred("COMMAND=echo ran > " + output);
            // Both actions are bound by name as public static methods taking a Session. Each must
            // run the shell redirection that writes "ran" to the file.
            var run = (Func<Session, ActionResult>)Delegate.CreateDelegate(typeof(Func<Session, ActionResult>), typeof(CustomActions), action);

            Assert.Equal(ActionResult.Success, run(session));

            Assert.True(WaitFor(() => File.Exists(output) && File.ReadAllText(output).Trim() == "ran"));
        }

        [Fact]
        public void MissingDeferredCommand_IsLoggedAndNotExecuted()
        {
            // There is no COMMAND key, so the action's lookup of it gets null. The action is
            // expected to log an exception and return NotExecuted.
            var session = Deferred("FILENAME=x");

            Assert.Equal(ActionResult.NotExecuted, CustomActions.StartHiddenCmd(session));

            Assert.Contains("###### Exception StartHiddenCmd", session.Messages.Single());
        }

        public void Dispose()
        {
            // An IOException while deleting is ignored, so a file still in use cannot fail the
            // test.
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }
    }
}
