// Plays the installer's part for one custom action:
//   CustomActionExample <action> immediate|deferred "<data>"
// immediate: the data is the CA_IMMEDIATEDATA property; deferred: it is the CustomActionData.
using System;
using System.Collections.Generic;
using CAControlProcesses;
using Microsoft.Deployment.WindowsInstaller;

static class Program
{
    static int Main(string[] args)
    {
        if (args.Length != 3)
        {
            Console.Error.WriteLine("usage: CustomActionExample <action> immediate|deferred \"<data>\"");
            return 2;
        }

        Session session = args[1] == "deferred"
            ? new Session(new CustomActionData(args[2]))
            : new Session(new Dictionary<string, string> { { "CA_IMMEDIATEDATA", args[2] } });

        var action = (Func<Session, ActionResult>)Delegate.CreateDelegate(
            typeof(Func<Session, ActionResult>), typeof(CustomActions), args[0]);
        ActionResult result = action(session);

        foreach (string message in session.Messages)
        {
            Console.Write(message);
        }
        Console.WriteLine("ActionResult: " + result);
        return 0;
    }
}
