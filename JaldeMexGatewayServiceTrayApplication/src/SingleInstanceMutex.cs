using System;
using System.Threading;

namespace JaldeMex.GatewayServiceTrayApplication
{
    /// <summary>
    /// Holds a named mutex while the tray program runs, so that a second start can see the first.
    /// </summary>
    internal sealed class SingleInstanceMutex : IDisposable
    {
        private const string MutexName = "JaldeMex.GatewayServiceTrayApplication.SingleInstance";
        private readonly Mutex mutex;
        private readonly bool isOwner;

        public SingleInstanceMutex()
        {
            mutex = new Mutex(true, MutexName, out isOwner);
        }

        public bool IsOtherInstanceRunning
        {
            get { return !isOwner; }
        }

        public void Dispose()
        {
            if (isOwner)
            {
                mutex.ReleaseMutex();
            }
            mutex.Close();
        }
    }
}
