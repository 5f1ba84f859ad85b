/*
 * Runs delegates on the thread that built the service, normally the UI thread, by posting or
 * sending them through the synchronization context captured at construction. Each call wraps the
 * handler and its arguments in a Message, whose Run invokes the handler and stores any exception.
 * Dispatch posts the call and returns at once. DispatchSync blocks until the handler finishes and
 * then rethrows its exception on the caller's thread. With no captured context, both methods run
 * the handler inline on the calling thread.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using SyveTia.Common;
using SyveTia.Publish.Core.Services;

namespace SyveTia.Publish.UserInterface.Services
{
    public class GuiDispatchService : Singleton<GuiDispatchService>, IDispatchService
    {
        private SynchronizationContext m_SyncronizationContext;

        public GuiDispatchService()
        {
            // Creating a Form installs the WinForms synchronization context on the current thread
            // if none is set, so the constructor must run on the UI thread for Current to point
            // there.
            using (Form form = new Form())
            {
                m_SyncronizationContext = SynchronizationContext.Current;
            }
        }

        public void Dispatch(Delegate handler)
        {
            Dispatch(handler, null);
        }

        public void Dispatch(Delegate handler, params object[] args)
        {
            Message msg = new Message(handler, args);

            if (m_SyncronizationContext != null)
            {
                // Post queues the call and returns before it runs, so an exception stored in msg
                // is never seen here.
                m_SyncronizationContext.Post(msg.Run, args);
            }
            else
            {
                msg.Run(args);
            }
        }

        public void DispatchSync(Delegate handler, params object[] args)
        {
            Message msg = new Message(handler, args);

            if (m_SyncronizationContext != null)
            {
                m_SyncronizationContext.Send(msg.Run, args);
            }
            else
            {
                msg.Run(args);
            }

            if (msg.Exception != null)
            {
                // The handler's exception is kept as InnerException so its original stack trace
                // survives.
                throw new Exception("An exception was thrown on the UI thread", msg.Exception);
            }

        }

        public void DispatchSync(Delegate handler) 
        {
            DispatchSync(handler, null);
        }

        private class Message
        {
            private Delegate m_MessageHandler;
            private System.Exception m_Exception;
            private object[] m_Args; 

            public Exception Exception
            {
                get { return m_Exception; }
            }

            public Message(Delegate handler)
            {
                m_MessageHandler = handler;
            }

            public Message(Delegate handler,params object[] args)
            {
                m_MessageHandler = handler;
                m_Args = args;
            }

            /// <summary>
            /// The object parameter is ignored, and the arguments stored at construction go to
            /// DynamicInvoke, so a null array suits a parameterless handler.
            /// </summary>
            public virtual void Run(object args)
            {
                try
                {
                    m_MessageHandler.DynamicInvoke(m_Args);
                }
                catch (Exception ex)
                {
                    m_Exception = ex;
                }
            }
        }
    }
}
