using System;
using System.Linq;
using System.ServiceProcess;

namespace JaldeMex.GatewayServiceHosting
{
    /// <summary>
    /// Das Programm kann zu Debugging-Zwecken auf der Konsole gestartet werden, 
    /// wenn ihm der Parameter "debug" übergeben wird.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            bool debug = false;

            // Any argument equal to "debug" runs the service in the console instead of under the
            // service control manager.
            if (args.Contains("debug"))
            {
                debug = true;
            }

            if (debug)
            {
                Console.WriteLine("WCF-Service is starting...");
                Service service = new Service();
                // Start blocks through its retries, up to about 2 minutes, before "running" is
                // printed; a host that never opens ends the program with the last error.
                service.Start();
                Console.WriteLine("WCF-Service running.");
                // Keeps the host open until Enter is pressed.
                Console.ReadLine();
                Console.WriteLine("WCF-Service will be stopped...");
                service.Stop();
                Console.WriteLine("WCF-Service stopped.");
            }
            else
            {
                ServiceBase.Run(new ServiceBase[] { new Service() });
            }
        }
    }
}
