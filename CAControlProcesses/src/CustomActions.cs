/*
 * Windows Installer custom actions that start a program unless a copy is running, end every
 * running copy of a program, or run an sc.exe or cmd.exe command line. Each action reads its input
 * the same way. In deferred mode it uses the FILENAME or COMMAND key of CustomActionData;
 * otherwise it takes the text after the first "=" in the CA_IMMEDIATEDATA property. Every step
 * appends to one StringBuilder, which the finally block writes to the installer log once, whatever
 * the outcome. Any exception becomes ActionResult.NotExecuted, and every other path returns
 * Success, so the install goes on even when nothing was started or killed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.IO;

using Microsoft.Deployment.WindowsInstaller;

namespace CAControlProcesses
{
    /// <summary>
    /// Holds only static entry points; the actions share no state, and each builds its own log
    /// text.
    /// </summary>
    public class CustomActions
    {
        /// <summary>
        /// Starts the program named by FILENAME only when no process with the same name (without
        /// extension) is running; a running copy or a missing file is logged, not treated as an
        /// error.
        /// </summary>
        [CustomAction]
        static public ActionResult StartExeIfNotRunnig(Session session)
        {
            StringBuilder sb = new StringBuilder();
            // Stays "?" when the immediate data lacks FILENAME=, and that value then flows through
            // the name lookup and the file check.
            string fileName = "?";
            string immediateData = "?";

            try
            {
                sb.AppendLine("Begin StartExeIfNotRunnig");

                // Scheduled mode means a deferred action, which cannot read ordinary properties
                // and so gets its values through CustomActionData.
                if (session.GetMode(InstallRunMode.Scheduled))
                {
                    sb.AppendLine("DEFERRED Passed Data: " + session.CustomActionData.ToString());
                    fileName = session.CustomActionData["FILENAME"]; 
                }
                else
                {
                    immediateData = session["CA_IMMEDIATEDATA"];
                    sb.AppendLine("IMMEDIATE Passed Data: " + immediateData);

                    if (immediateData.Contains("FILENAME="))
                    {
                        // Takes everything after the first "=", e.g. FILENAME="C:\App\tool.exe"
                        // yields "C:\App\tool.exe" with its quotes still on; they are removed
                        // below.
                        fileName = immediateData.Substring(immediateData.IndexOf("=") + 1);
                    }
                }

                // Strips at most one quote from each end so quoted paths work with the Path and
                // File calls; inner quotes are kept.
                if (fileName.StartsWith("\""))
                {
                    fileName = fileName.Substring(1);
                }
                if (fileName.EndsWith("\""))
                {
                    fileName = fileName.Remove(fileName.Length - 1);
                }
                
                // GetProcessesByName matches names without extension, so C:\App\tool.exe becomes
                // tool, and any process called tool counts, whatever folder it runs from.
                string exeName = Path.GetFileNameWithoutExtension(fileName);
                Process[] processes = Process.GetProcessesByName(exeName);
                int counter = 0;

                foreach (Process process in processes)
                {
                    sb.AppendLine(exeName + " Process found!");
                    counter++;
                    // Only the count matters, so each Process handle is released right away.
                    process.Dispose();
                }

                // The program is started only when no copy is running and the file exists;
                // otherwise one of the two branches below logs why.
                if (counter == 0 && File.Exists(fileName))
                {
                    // The returned Process is disposed at once; the started program keeps running
                    // and is not waited for.
                    using (Process.Start(fileName))
                    {
                    }
                    sb.AppendLine("Success" + exeName);
                }
                else if (counter != 0)
                {
                    sb.AppendLine(exeName + " already started");
                }
                else if (!File.Exists(fileName))
                {
                    sb.AppendLine(exeName + " not installed/deselected by user!");
                }
                
                return ActionResult.Success;
            }
            catch (Exception ex)
            {
                sb.AppendLine("###### Exception StartExeIfNotRunnig: " + ex.Message);

                return ActionResult.NotExecuted;
            }
            finally
            {
                // Runs on success and on exception alike, so the session log gets one entry
                // holding every step that was reached.
                session.Log(sb.ToString());
            } 

        }

        /// <summary>
        /// Ends every process whose name matches FILENAME without extension, after logging a list
        /// of all running processes for diagnosis.
        /// </summary>
        [CustomAction]
        static public ActionResult KillExe(Session session)
        {
            StringBuilder sb = new StringBuilder();
            string fileName = "?";
            string immediateData = "?";

            try
            {
                sb.AppendLine("Begin KillExe");

                if (session.GetMode(InstallRunMode.Scheduled))
                {
                    sb.Append("DEFERRED Passed Data: " + session.CustomActionData.ToString());
                    sb.Append("Filename: " + session.CustomActionData["FILENAME"]);
                    fileName = session.CustomActionData["FILENAME"];
                }
                else
                {
                    immediateData = session["CA_IMMEDIATEDATA"];
                    sb.AppendLine("IMMEDIATE Passed Data: " + immediateData);

                    if (immediateData.Contains("FILENAME="))
                    {
                        fileName = immediateData.Substring(immediateData.IndexOf("=") + 1);
                    }
                }

                if (fileName.StartsWith("\""))
                {
                    fileName = fileName.Substring(1);
                }
                if (fileName.EndsWith("\""))
                {
                    fileName = fileName.Remove(fileName.Length - 1);
                }

                string exeName = Path.GetFileNameWithoutExtension(fileName);

                sb.AppendLine("List of all Processes:");

                // This first pass only writes the list; its handles are released before the
                // matching set is fetched again by name.
                Process[] processes = Process.GetProcesses();
                foreach (Process process in processes)
                {
                    sb.AppendLine(" - " + process.ProcessName + " [" + process.StartInfo.FileName + "]");
                    process.Dispose();
                }

                processes = Process.GetProcessesByName(exeName);
                int counter = 0;

                foreach (Process process in processes)
                {
                    // If Kill throws for any process, control jumps to the catch, the remaining
                    // matches are left running and the result is NotExecuted.
                    process.Kill();
                    sb.AppendLine("Success Kill " + process.StartInfo.FileName);
                    counter++;
                    process.Dispose();
                }

                // counter is the number of Kill calls that returned; it is zero when nothing
                // matched, which still counts as Success.
                sb.AppendLine("Success KillExe - " + counter + " processes killed");

                return ActionResult.Success;
            }
            catch (Exception ex)
            {
                sb.AppendLine("###### Exception KillExe: " + ex.Message);

                return ActionResult.NotExecuted;
            }
            finally
            {
                session.Log(sb.ToString());
            } 
        }

        /// <summary>
        /// Runs sc.exe in a hidden window with the COMMAND text as its argument line, e.g.
        /// COMMAND=query gives sc.exe query.
        /// </summary>
        [CustomAction]
        static public ActionResult StartHiddenSc(Session session)
        {
            StringBuilder sb = new StringBuilder();
            string cmdParams = "?";
            string immediateData = "?";

            try
            {
                sb.AppendLine("Begin StartHiddenSc");

                if (session.GetMode(InstallRunMode.Scheduled))
                {
                    sb.AppendLine("DEFERRED Passed Data: " + session.CustomActionData.ToString());
                    cmdParams = session.CustomActionData["COMMAND"];
                }
                else
                {
                    immediateData = session["CA_IMMEDIATEDATA"];
                    sb.AppendLine("IMMEDIATE Passed Data: " + immediateData);

                    if (immediateData.Contains("COMMAND="))
                    {
                        // As with FILENAME, only the first "=" splits, so later "=" signs stay in
                        // the command, e.g. COMMAND=config x start= auto keeps start= auto.
                        cmdParams = immediateData.Substring(immediateData.IndexOf("=") + 1);
                    }
                }

                // An empty value, such as CA_IMMEDIATEDATA of exactly COMMAND=, takes the else
                // branch and nothing is run.
                if (cmdParams.Length > 0)
                {
                    Process scProcess = new Process();
                    ProcessStartInfo scInfo = new ProcessStartInfo();
                    scInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    scInfo.FileName = "sc.exe";
                    scInfo.Arguments = cmdParams;
                    scProcess.StartInfo = scInfo;
                    sb.Append("Executing Command.... ");
                    // Start returns without waiting, so sc.exe's exit code and output are never
                    // read, and Success does not mean the command worked.
                    scProcess.Start();
                    sb.Append("Done");
                    // Releases the handle only; the command goes on running.
                    scProcess.Dispose();
                }
                else
                {
                    sb.AppendLine("No proper command provided!");
                }

                return ActionResult.Success;
            }
            catch (Exception ex)
            {
                sb.AppendLine("###### Exception StartHiddenSc: " + ex.Message);

                return ActionResult.NotExecuted;
            }
            finally
            {
                session.Log(sb.ToString());
            } 

        }

        /// <summary>
        /// Same flow as StartHiddenSc, but passes the text to cmd.exe after /C, so the shell runs
        /// it in a hidden window and then closes.
        /// </summary>
        [CustomAction]
        static public ActionResult StartHiddenCmd(Session session)
        {
            StringBuilder sb = new StringBuilder();
            string cmdParams = "?";
            string immediateData = "?";

            try
            {
                sb.Append("Begin StartHiddenCmd");

                if (session.GetMode(InstallRunMode.Scheduled))
                {
                    sb.AppendLine("DEFERRED Passed Data: " + session.CustomActionData.ToString());
                    cmdParams = session.CustomActionData["COMMAND"];
                }
                else
                {
                    immediateData = session["CA_IMMEDIATEDATA"];
                    sb.AppendLine("IMMEDIATE Passed Data: " + immediateData);

                    if (immediateData.Contains("COMMAND="))
                    {
                        cmdParams = immediateData.Substring(immediateData.IndexOf("=") + 1);
                    }
                }

                if (cmdParams.Length > 0)
                {
                    Process cmdProcess = new Process();

                    ProcessStartInfo cmdInfo = new ProcessStartInfo();
                    cmdInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    cmdInfo.FileName = "cmd.exe";
                    // /C and the text form one argument line, e.g. COMMAND=del x.tmp becomes /C
                    // del x.tmp.
                    cmdInfo.Arguments = "/C " + cmdParams;
                    cmdProcess.StartInfo = cmdInfo;
                    sb.Append("Executing Command....");
                    cmdProcess.Start();
                    sb.Append("Done");
                    // Releases the handle only; the command goes on running.
                    cmdProcess.Dispose();
                }
                else
                {
                    sb.AppendLine("No proper command provided!");
                }

                return ActionResult.Success;
            }
            catch (Exception ex)
            {
                sb.AppendLine("###### Exception StartHiddenCmd: " + ex.Message);

                return ActionResult.NotExecuted;
            }
            finally
            {
                session.Log(sb.ToString());
            } 
        }

        /// <summary>
        /// Like StartHiddenCmd, but uses /K and no hidden window style, so the console stays open
        /// after the command and its output can be read.
        /// </summary>
        [CustomAction]
        static public ActionResult StartDebugCmd(Session session)
        {
            StringBuilder sb = new StringBuilder();
            string cmdParams = "?";
            string immediateData = "?";

            try
            {
                sb.Append("Begin StartDebugCmd");

                if (session.GetMode(InstallRunMode.Scheduled))
                {
                    sb.AppendLine("DEFERRED Passed Data: " + session.CustomActionData.ToString());
                    cmdParams = session.CustomActionData["COMMAND"];
                }
                else
                {
                    immediateData = session["CA_IMMEDIATEDATA"];
                    sb.AppendLine("IMMEDIATE Passed Data: " + immediateData);

                    if (immediateData.Contains("COMMAND="))
                    {
                        cmdParams = immediateData.Substring(immediateData.IndexOf("=") + 1);
                    }
                }

                if (cmdParams.Length > 0)
                {
                    Process cmdProcess = new Process();

                    ProcessStartInfo cmdInfo = new ProcessStartInfo();
                    // WindowStyle is left at its default here, unlike in the two hidden variants.
                    cmdInfo.FileName = "cmd.exe";
                    cmdInfo.Arguments = "/K " + cmdParams;
                    cmdProcess.StartInfo = cmdInfo;
                    sb.Append("Executing Command.... ");
                    cmdProcess.Start();
                    sb.Append("Done");
                    // Releases the handle only; the command goes on running.
                    cmdProcess.Dispose();
                }
                else
                {
                    sb.AppendLine("No proper command provided!");
                }

                return ActionResult.Success;
            }
            catch (Exception ex)
            {
                sb.AppendLine("###### Exception StartDebugCmd: " + ex.Message);

                return ActionResult.NotExecuted;
            }
            finally
            {
                session.Log(sb.ToString());
            } 
        }
    }
}
