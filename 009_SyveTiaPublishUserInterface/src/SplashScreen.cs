/*
 * Shows a splash form on its own background STA thread with its own message loop, so the calling
 * thread can keep working. Show starts that thread, then waits on SyncObject for up to ten seconds
 * until the form's VisibleChanged handler pulses. Close marshals closing onto the splash thread
 * with Invoke, then disposes the form and resets the static fields so Show can start again. Show,
 * Close and the handler all lock SyncObject.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace SyveTia.Publish.UserInterface
{
    public class SplashScreen
    {
        public static object SyncObject = new object();

        private static Form mSplashForm = null;
        private static Thread mThread = null;
       
        public static Form Form
        {
            get { return SplashScreen.mSplashForm; }
        }

        private static void ShowThread(object type)
        {
            // The form is created on the splash thread so that thread owns its window, which
            // Invoke in Close depends on.
            SplashScreen.mSplashForm = Activator.CreateInstance(type as Type) as Form;            
            SplashScreen.mSplashForm.StartPosition = FormStartPosition.CenterScreen;
            SplashScreen.mSplashForm.VisibleChanged += new EventHandler(SplashForm_VisibleChanged);
            // Blocks until the form closes, and then the thread ends.
            Application.Run(SplashScreen.mSplashForm);            
        }

        public static void Show(Type form)
        {
            lock (SyncObject)
            {
                // Only one splash thread at a time; a second Show returns at once.
                if (SplashScreen.mThread != null)
                    return;

                SplashScreen.mThread = new Thread(new ParameterizedThreadStart(SplashScreen.ShowThread));
                SplashScreen.mThread.IsBackground = true;
                // Windows Forms needs a single-threaded apartment for its message loop.
                SplashScreen.mThread.SetApartmentState(ApartmentState.STA);
                SplashScreen.mThread.Start(form);
                // Wait releases the lock so the VisibleChanged handler can take it and pulse. It
                // returns after the pulse or after 10,000 ms, whichever comes first.
                Monitor.Wait(SyncObject, 10 * 1000);
            }
        }

        public static void Close()
        {
            lock (SplashScreen.SyncObject)
            {
                // make sure we have a thread to signal
                if (SplashScreen.mThread == null)
                    return;

                if (SplashScreen.mSplashForm == null)
                    return;

                try
                {
                    Form form = SplashScreen.mSplashForm;
                    // The handler is detached before closing, so the visibility change from Close
                    // does not pulse again.
                    SplashScreen.mSplashForm.Invoke(new MethodInvoker(delegate
                    {
                        form.VisibleChanged -= new EventHandler(SplashForm_VisibleChanged);
                        form.Close();
                    }));
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine(String.Format("error closing the splash form: {0}", ex.ToString()));
                }
                finally
                {
                    // Runs even if Invoke throws, so state is always reset and a later Show can
                    // start a new thread.
                    SplashScreen.mSplashForm.Dispose();
                    SplashScreen.mThread = null;
                    SplashScreen.mSplashForm = null;
                }
            }
        }

        private static void SplashForm_VisibleChanged(object sender, EventArgs e)
        {
            lock (SyncObject)
            {
                // Wakes the Wait in Show; this happens on every visibility change while
                // subscribed.
                Monitor.PulseAll(SyncObject);
            }
        }
    }
}
