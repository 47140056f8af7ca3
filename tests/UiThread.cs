using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace GatewaySuite.Tests
{
    /// <summary>The one UI thread's control, which every window is created and read through.</summary>
    internal static class UiThread
    {
        public static Control Marshal;

        /// <summary>
        /// What a window's handler threw on the UI thread; Mono would show it in a dialog that
        /// blocks the thread, so the next Invoke throws it instead.
        /// </summary>
        public static Exception Thrown;

        /// <summary>Runs the method on the UI thread; a thread that a fault has blocked fails the test.</summary>
        public static object Invoke(Delegate method)
        {
            IAsyncResult call = Marshal.BeginInvoke(method);
            if (!call.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(30)))
            {
                throw new TimeoutException("The UI thread did not answer within 30 s.");
            }
            object result = Marshal.EndInvoke(call);
            Exception thrown = Interlocked.Exchange(ref Thrown, null);
            if (thrown != null)
            {
                throw new TargetInvocationException(thrown);
            }
            return result;
        }
    }

    /// <summary>
    /// A window shown on the tests' one UI thread with a message loop, as Application.Run gives the
    /// programs. Mono's WinForms posts every synchronization context to its first UI thread, so all
    /// windows share one.
    /// </summary>
    public sealed class UiThread<TForm> : IDisposable where TForm : Form
    {

        public UiThread(Func<TForm> create, Action<TForm> beforeShow = null)
        {
            lock (typeof(Control))
            {
                if (UiThread.Marshal == null)
                {
                    var ready = new ManualResetEvent(false);
                    var thread = new Thread(() =>
                    {
                        UiThread.Marshal = new Control();
                        UiThread.Marshal.CreateControl();
                        Application.ThreadException += (sender, e) => UiThread.Thrown = e.Exception;
                        ready.Set();
                        Application.Run(new ApplicationContext());
                    });
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.IsBackground = true;
                    thread.Start();
                    ready.WaitOne();
                }
            }

            Form = (TForm)UiThread.Invoke((Func<TForm>)(() =>
            {
                TForm form = create();
                if (beforeShow != null) beforeShow(form);
                form.Show();
                return form;
            }));
        }

        public TForm Form { get; private set; }

        public T Invoke<T>(Func<T> func)
        {
            return (T)UiThread.Invoke(func);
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
            Invoke(() => { Form.Dispose(); return 0; });
        }
    }
}
