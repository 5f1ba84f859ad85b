using SyveTia.Publish.Core.PluginSDK;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace SyveTia.Publish.UserInterface.ProtocolHandlers
{
    /// <summary>The class for registering a protocol handler.</summary>
    [DebuggerDisplay("Count = {Count}")]
    public sealed class ProtocolRegistry : IProtocolRegistry, IEnumerable<string>
    {
        /// <summary>Gets the instance of the <see cref="IProtocolRegistry"/>.</summary>
        /// <value>An real instance of the protocol registry.</value>
        public static IProtocolRegistry Instance
        {
            // The instance and the handler table are static and are created on first access.
            get
            {
                if (sProtocolRegistry == null)
                {
                    // The constructor creates or clears sProtocols, so the built-in handlers have
                    // to be added after it.
                    sProtocolRegistry = new ProtocolRegistry();
                    AddBuiltInHandlers();
                }                
                return sProtocolRegistry;
            }
        }

        /// <summary>Gets a count of the number of protocol handlers currently registered.</summary>
        /// <value>A count of the number of <see cref="IProtocolHandler"/> instances in the dictionary.</value>
        public int Count
        {
            get
            {
                // The count comes from the static table, so every instance reports the same value.
                return sProtocols.Count;
            }
        }

        /// <summary>
        /// Returns a value indicating whether the registry contains references to the specified protocol
        /// handler.
        /// </summary>
        /// <param name="key">the unique key associated with a protocol handler.</param>
        /// <returns>
        /// A bool indicating whether the handlers repository contains a protocol handler identified by the
        /// specified key.
        /// </returns>
        public bool ContainsProtocolHandler(string key)
        {
            // Keys are compared ignoring case, so "URI" finds the "Uri" handler.
            return sProtocols.ContainsKey(key);
        }

        /// <summary>
        /// Gets the specified <see cref="IProtocolHandler"/> from the repository, identified by the specified key.
        /// </summary>
        /// <param name="key">The unique key associated with a cross reference type.</param>
        /// <returns>
        /// An instance of the protocol handler that is associated with the specified key.
        /// </returns>
        public IProtocolHandler GetHandler(string key)
        {
            IProtocolHandler handler = null;

            if (sProtocols.ContainsKey(key))
            {
                try
                {
                    // Only types are stored, so every call builds a fresh handler through its
                    // parameterless constructor.
                    handler = Activator.CreateInstance(sProtocols[key]) as IProtocolHandler;

                    //need to set project window property for this handler because the event handler gets removed on 
                    //project window dispose, which breaks the assoc help.
                    if (handler != null && handler.GetType() == typeof(ValraZoProtocolHandler))
                    {
                        ((ValraZoProtocolHandler)handler).ProjectWindow = Dialogs.ProjectWindow.ActiveProjectWindow;                        
                    }
                }
                catch (Exception e)
                {
                    // A construction failure is only traced, and the caller gets null just as for
                    // an unknown key.
                    Trace.WriteLine("Unable to create protocol handler");
                    Trace.WriteLine(e.Message);
                }
            }

            return handler;
        }

        #region Enumerator Support

        /// <summary>Returns an enumerator that iterates through the collection.</summary>
        /// <returns>
        /// A <see cref="IEnumerator{T}"/> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<string> GetEnumerator()
        {
            // This yields the protocol keywords that are registered.
            foreach (string crossReferenceType in sProtocols.Keys)
                yield return crossReferenceType;
        }

        /// <summary>Returns an enumerator that iterates through the collection.</summary>
        /// <returns>
        /// A <see cref="IEnumerator"/> that can be used to iterate through the collection.
        /// </returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        #region Private Methods

        private ProtocolRegistry()
        {
            // Loading only resets the table, and built-in entries come from AddBuiltInHandlers.
            LoadPlugins();
        }

        private void LoadPlugins()
        {
            if (sProtocols == null)
            {
                sProtocols = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
            }
            else
            {
                sProtocols.Clear();
            }            
        }

        /// <summary>
        /// Each handler is built once just to read its Protocol keyword. Dictionary.Add throws if
        /// two handlers share a keyword, ignoring case.
        /// </summary>
        private static void AddBuiltInHandlers()
        {
            IProtocolHandler handler = new ToolAdapterProtocolHandler();
            sProtocols.Add(handler.Protocol, typeof(ToolAdapterProtocolHandler));

            handler = new ValraZoProtocolHandler();
            sProtocols.Add(handler.Protocol, typeof(ValraZoProtocolHandler));

            handler = new UriProtocolHandler();
            sProtocols.Add(handler.Protocol, typeof(UriProtocolHandler));
        }
        #endregion

        #region Private Fields
        private static ProtocolRegistry sProtocolRegistry;
        static Dictionary<string, Type> sProtocols;

        #endregion
    }
}
