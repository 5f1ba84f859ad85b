/*
 * Opens the document named by a cross reference through a tool adapter chosen from the file's
 * extension, asks the adapter to go to an optional paragraph ID, and shows an error box when that
 * fails.
 */
using SyveTia.Common;
using SyveTia.Common.WinUI;
using SyveTia.Publish.Core.PluginSDK;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Reports;
using SyveTia.Publish.UserInterface.Resources;
using System;
using System.IO;
using System.Windows.Forms;

namespace SyveTia.Publish.UserInterface.ProtocolHandlers
{
    /// <summary>Handles tool adapter protocol based cross references.</summary>
    public class ToolAdapterProtocolHandler : IProtocolHandler
    {
        private const string PathKey = "Path";
        private const string ParagraphIDKey = "ID";

        /// <summary>Gets the keyword used for this handler.</summary>
        /// <value>The protocol keyword.</value>
        public string Protocol
        {
            get { return "adapter";}
        }

        /// <summary>Provide an implementation of this method to handle the navigation request.</summary>
        /// <param name="dictionary">The dictionary of parsed key-value pairs.</param>
        public void Navigate(ILinkDataCollection dictionary)
        {
            // Without a Path entry the request is ignored.
            if (dictionary.ContainsKey(PathKey))
            {
                string path = dictionary[PathKey];
                string id = String.Empty;

                // ID is optional and stays empty when the link carries none.
                if (dictionary.ContainsKey(ParagraphIDKey))
                    id = dictionary[ParagraphIDKey];
                
                // Apply the Tool Adapter rule for Design.
                Project proj = SyveTiaContainerApplication.GetService<Project>();

                // The extension, with the leading dot that Path.GetExtension keeps, maps to an
                // adapter name through the current project's file mappings. That name then selects
                // the adapter configuration handed to the factory.
                string extension = Path.GetExtension(path);
                String adapterName = proj.FileMappingManager.GetToolAdapterName(extension);
                var variables = proj.AdapterConfigurations.GetToolAdapterConfiguration(adapterName);

                // The using block disposes the adapter after navigation. A null from the factory
                // ends the request without any message.
                using (var adapter = SyveTia.Tools.ToolFactory.Instance.Create(adapterName, variables, true))
                {
                    if (adapter != null)
                    {
                        try
                        {
                            // A false result and any exception both lead to the same error
                            // message, so the user sees a single failure path.
                            if (!adapter.NavigateDiscussion(path, id))
                                MessageBoxUtil.Show(ErrorsAndAlerts.ErrorLaunchingAssocDocApp, MessageBoxButtons.OK,
                                    MessageBoxIcon.Hand);
                        }
                        catch
                        {
                            MessageBoxUtil.Show(ErrorsAndAlerts.ErrorLaunchingAssocDocApp, MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);
                        }
                    }
                }
            }
        }
    }
}
