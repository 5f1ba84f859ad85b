/*
 * Maps five format-related command keys onto editor forms for the owning project window.
 * GetCommandStatus enables the commands only while the window has both a project and an active
 * target. Execute creates the matching form and shows it modelessly, owned by the project window.
 * It then disables the window's toolbar manager, so no other toolbar command can start while the
 * form is open; nothing in this class turns the toolbar back on. For Format Settings, a FormClosed
 * handler compares the target configuration's change ID from before and after editing, and asks
 * the file manager tree to refresh its nodes when the two differ.
 */
using System;
using Infragistics.Win.UltraWinToolbars;
using SyveTia.Common.CommandManager;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.UserInterface.Dialogs;

namespace SyveTia.Publish.UserInterface.Commands
{
    public class FormatCommands : ProjectWindowCommand
    {
        /// <summary>
        /// These strings must match the case labels in GetCommandStatus and Execute exactly, since
        /// switch compares ordinally; a renamed entry here silently falls through both switches.
        /// </summary>
        private static string[] m_Commands = new string[] {
                                                              "Variables",
                                                              "Conditions",
                                                              "Merge Settings",
                                                              "Cross Reference Rules",
                                                              "Format Settings",
                                                          };

        public FormatCommands(ProjectWindow projectWindow)
            : base(projectWindow)
        {
        }

        /// <summary>
        /// startTab goes to the form's SelectedTab before Show, so the form opens on that tab;
        /// Execute passes "Conditions".
        /// </summary>
        private void DisplayConditionsForm(
            string startTab)
        {
            ConditionsEditorForm form = new ConditionsEditorForm(ProjectWindow);
            form.SelectedTab = startTab;
            form.Show(ProjectWindow);

            // Show returns at once for the modeless form, so the toolbar is disabled while the
            // form is already on screen, and it stays disabled after this method returns.
            ProjectWindow.ToolbarManager.Enabled = false;
        }

        private void DisplayVariablesForm(
            string startTab)
        {
            VariablesEditorForm form = new VariablesEditorForm(ProjectWindow);
            form.Show(ProjectWindow);

            ProjectWindow.ToolbarManager.Enabled = false;
        }


        private void DisplayMergeSettings()
        {
            MergeSettingsForm form = new MergeSettingsForm(ProjectWindow);
            form.Show(ProjectWindow);

            ProjectWindow.ToolbarManager.Enabled = false;
        }


        public override string[] Commands
        {
            get { return m_Commands; }
        }


        /// <summary>
        /// projectExists is false when the window has no project or no selected target, and then
        /// every listed command is disabled; keys not listed leave the event args untouched.
        /// </summary>
        public override void GetCommandStatus(CommandStatusEventArgs eventArgs)
        {
            bool projectExists = (Project != null) && (ProjectWindow.ActiveTarget != null);

            switch (eventArgs.Key)
            {
                // These three keys are also forced visible, while Format Settings and Merge
                // Settings only set Enabled and keep whatever Visible value the args arrived with.
                case "Variables":
                case "Conditions":
                case "Cross Reference Rules":
                    eventArgs.Enabled = projectExists;
                    eventArgs.Visible = true;
                    return;

                case "Format Settings":
                case "Merge Settings":
                    eventArgs.Enabled = projectExists;
                    break;
            }
        }

        public override void Execute(ICommand command)
        {
            switch (command.Key)
            {
                case "Variables":
                    DisplayVariablesForm("Variables");
                    return;

                case "Conditions":
                    DisplayConditionsForm("Conditions");
                    return;

                case "Merge Settings":
                    DisplayMergeSettings();
                    return;

                case "Cross Reference Rules":
                    // Handled inline rather than through a helper, but it follows the same
                    // show-then-disable-toolbar pattern as the other cases.
                    XRefFormatEditorForm form = new XRefFormatEditorForm(ProjectWindow);
                    form.Show(ProjectWindow);
                    ProjectWindow.ToolbarManager.Enabled = false;
                    return;

                case "Format Settings":
                    // The change ID is read first, so after the form closes it can be checked for a
                    // change that needs a refresh.
                    string prevID = ProjectWindow.ActiveTarget.Configuration.ChangeID;
                    FormatSettingsForm formatSettingsForm = new FormatSettingsForm(ProjectWindow);
                    formatSettingsForm.Show(ProjectWindow);
                    ProjectWindow.ToolbarManager.Enabled = false;

                    // The comparison is ordinal and runs when the modeless form closes, so it sees
                    // every change made while the form was open. A window closing with the form
                    // open has no active target left by then.
                    formatSettingsForm.FormClosed += delegate
                    {
                        if ((ProjectWindow.ActiveTarget != null) &&
                            (string.Compare(ProjectWindow.ActiveTarget.Configuration.ChangeID, prevID, StringComparison.Ordinal) != 0))
                        {
                            // If the selection manager is some other implementation, the as-cast
                            // gives null and no refresh happens.
                            FileManagerTree fileManagerTree = ProjectWindow.DocumentSelectionManager as FileManagerTree;

                            if (fileManagerTree != null)
                            {
                                fileManagerTree.UpdateNodes();
                            }
                        }
                    };
                    
                    break;
            }
        }
    }
}
