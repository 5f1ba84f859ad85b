using SyveTia.Common;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.PluginSDK;
using SyveTia.Publish.Core.Reports;
using SyveTia.Publish.UserInterface.Dialogs;
using System;

namespace SyveTia.Publish.UserInterface.ProtocolHandlers
{
    /// <summary>Handles navigation to html using a prefix of "wwh5api".</summary>
    public class ValraZoProtocolHandler : IProtocolHandler
    {
        /// <summary>
        /// These are the link data keys read by Navigate.
        /// </summary>
        private const string ContextKey = "Context";
        private const string TopicKey = "Topic";
        private const string BaseUriKey = "BaseURI";
        /// <summary>
        /// ProtocolRegistry.GetHandler sets this field. A handler created any other way has it
        /// null.
        /// </summary>
        private ProjectWindow mProjectWindow;

        /// <summary>Gets the keyword used for this handler.</summary>
        /// <value>The protocol keyword.</value>
        public string Protocol
        {
            get { return "wwh5api"; }
        }

        /// <summary>Gets or sets the current active project window.</summary>
        /// <value>The current active project window.</value>
        public ProjectWindow ProjectWindow
        {
            get { return mProjectWindow; }
            set { mProjectWindow = value; }
        }

        /// <summary>Provide an implementation of this method to handle the navigation request.</summary>
        /// <param name="dictionary">The dictionary of parsed key-value pairs.</param>
        public void Navigate(ILinkDataCollection dictionary)
        {
            var context = dictionary[ContextKey];
            var topic = dictionary[TopicKey];
            var baseUri = dictionary[BaseUriKey];

            try
            {
                // A UriFormatException from a malformed base URI is swallowed, so the link does
                // nothing. Other exceptions propagate.
                var overrides = new Help(baseUri, PublisherApplication.Application.OnlineDocumentationUri);
                ResourceUtil.DisplayDockableHelp(mProjectWindow, overrides, topic);
            }
            catch (UriFormatException)
            {
            }
        }
    }
}
