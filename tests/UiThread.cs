using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace GatewaySuite.Tests
{
    /// <summary>A window on a UI thread of its own with a message loop, as Application.Run gives the programs.</summary>
    public sealed class UiThread<TForm> : IDisposable where TForm : Form
    {
        private readonly Thread thread;

        public UiThread(Func<TForm> create, Action<TForm> beforeRun = null)
        {
            var ready = new ManualResetEvent(false);
            Exception error = null;
            thread = new Thread(() =>
            {
                try
                {
                    Form = create();
                    if (beforeRun != null) beforeRun(Form);
                    Form.HandleCreated += (s, e) => ready.Set();
                    Form.Load += (s, e) => ready.Set();
                    Application.Run(Form);
                }
                catch (Exception ex)
                {
                    error = ex;
                    ready.Set();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne(60000);
            if (error != null) throw error;
            Invoke(() => 0);
        }

        public TForm Form { get; private set; }

        public T Invoke<T>(Func<T> func)
        {
            return (T)Form.Invoke(func);
        }

        public T Field<T>(string name)
        {
            return (T)typeof(TForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        /// <summary>Waits until the condition, read on the UI thread, holds.</summary>
        public bool WaitFor(Func<bool> condition)
        {
            return GatewayServiceTests.WaitFor(() => Invoke(condition));
        }

        public void Dispose()
        {
            try
            {
                Form.Invoke((Action)(() => Form.Dispose()));
            }
            catch (Exception)
            {
            }
        }
    }
}
