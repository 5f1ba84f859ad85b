/*
 * Implements the "Clear Document Overrides" command for documents selected in the file manager
 * tree. After a Yes confirmation, it clears each selected document's overrides. If one of them is
 * the document the style designer is showing, the designer's context is reassigned to itself so
 * the designer reloads.
 */
using System.Windows.Forms;

using SyveTia.Common.CommandManager;
using SyveTia.Common.WinUI;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface.Resources;

namespace SyveTia.Publish.UserInterface.Commands
{
    internal class DocumentDesignerCommands : ProjectWindowCommand
    {
        private static string[] m_Commands = new string[] {"Clear Document Overrides"};
        private DocumentStyleDesigner mDocumentRuleEditor;
        private FileManagerTree mFileManager;

        #region Constructor
        public DocumentDesignerCommands(ProjectWindow projectWindow, DocumentStyleDesigner documentRuleEditor , FileManagerTree fileManager)
            : base(projectWindow)
        {            
            this.mFileManager = fileManager;
            this.mDocumentRuleEditor = documentRuleEditor;
        }
        #endregion

        #region DocumentDesigner Commands
        private void ClearDocumentOverrides()
        {
            INodeCollection fileManagerDocuments = mFileManager.SelectedDocuments;
            // An empty selection returns before the confirmation dialog, so no prompt appears.
            if (fileManagerDocuments.Count == 0)
            {
                return;
            }

            DialogResult dlgResult = MessageBoxUtil.Show(ProjectWindow, ErrorsAndAlerts.ClearStylesConfrimation, 
                                                         MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dlgResult != DialogResult.Yes)
                return;

            // With no target configuration the id is null, and a reload happens only for a
            // document whose DocumentID is also null.
            string docConfigId = (mDocumentRuleEditor.TargetDocConfiguration != null) ? 
                                    mDocumentRuleEditor.TargetDocConfiguration.ID : null;


            // The foreach casts each node to Document, so a node of any other type in the
            // selection throws InvalidCastException.
            foreach (Document doc in fileManagerDocuments)
            {
                doc.ClearOverrides();
                if (doc.DocumentID == docConfigId)
                    mDocumentRuleEditor.Context = mDocumentRuleEditor.Context; // force reload
                
            }
        }
        #endregion

        #region ICommandInvoker Members

        public override string[] Commands
        {
            get
            {
                return m_Commands;
            }
        }

        public override void GetCommandStatus(CommandStatusEventArgs eventArgs)
        {
            bool bProjIsLoaded = (Project != null);
            if (eventArgs.Key == "Clear Document Overrides")
            {
                // Requires both a loaded project and a non-empty selection, matching the early
                // return in ClearDocumentOverrides.
                eventArgs.Enabled = bProjIsLoaded && mFileManager.SelectedDocuments.Count > 0;
            }
        }

        public override void Execute(ICommand command)
        {
            if (command.Key == "Clear Document Overrides")
            {
                ClearDocumentOverrides();
            }
        }

        #endregion
 
    }
}
