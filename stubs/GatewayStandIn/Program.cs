// Stand-in for the gateway program that the gateway service installs as a Windows service: it
// has a file version (1.x), as the console reads it, and runs until it is ended. Its sample
// Gateway.ini lies beside it.
using System;
using System.Reflection;
using System.Threading;

[assembly: AssemblyVersion("1.2.0.0")]
[assembly: AssemblyFileVersion("1.2.0.0")]

static class Program
{
    static void Main()
    {
        Console.WriteLine("Gateway stand-in running, pid " + System.Diagnostics.Process.GetCurrentProcess().Id);
        Thread.Sleep(Timeout.Infinite);
    }
}
