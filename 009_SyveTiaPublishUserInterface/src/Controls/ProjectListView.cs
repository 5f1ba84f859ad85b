/*
 * Provides a single-selection list of projects, plus an event-args type that carries a status
 * string. Projects come from the application's project manager service through LoadProjects, or
 * are added one at a time through AddProject. Each item is keyed on the project ID, shows the
 * project name with a large icon for the project path, and keeps the project object in its Tag.
 * Whenever the selection changes, the selected-project list is rebuilt from the Tags of the
 * selected items.
 */
using System;
using System.Collections.Generic;
using Infragistics.Win.UltraWinListView;
using SyveTia.Publish.Core.Project;
using SyveTia.Common;
using SyveTia.Publish.Core.Resources;
using SyveTia.Common.WinUI;
using System.Windows.Forms;
using SyveTia.Common.Util;

namespace SyveTia.Publish.UserInterface.Controls
{
    public class StatusChangedEventArgs : EventArgs
    {
        string m_Status;
        public string Status
        {
            get { return m_Status; }
        }
        public StatusChangedEventArgs(string status)
        {
            m_Status = status;
        }
    }
    public class ProjectListView : UltraListView
    {
        #region Private Fields
        private List<Project> m_CurrentSelection;
        #endregion

        #region Constructors
        public ProjectListView()
        {
            m_CurrentSelection = new List<Project>();
            
            InitializeUI();
        }
        #endregion

        #region Private Methods
        private void InitializeUI()
        {
            MainColumn.Text = SyveTia.Publish.UserInterface.Resources.Strings.Name;
            ItemSettings.SelectionType = SelectionType.Single;            
        }
        #endregion

        #region Public Methods
        public IList<Project> SelectedProjects
        {
            get { return m_CurrentSelection; }
        }

        /// <summary>
        /// If the project manager service is not registered, the method shows an error box and
        /// returns without adding anything; existing items stay as they are.
        /// </summary>
        public void LoadProjects()
        {
            ProjectManager manager = SyveTiaContainerApplication.GetService<ProjectManager>();
            if (manager == null)
            {
                MessageBoxUtil.Show(this, ErrorStrings.ProjectManagerServiceNotFound, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            foreach (Project project in manager)
            {
                AddProject(project);
            }
        }

        public void AddProject(Project project)
        {
            // The project ID becomes the item key and the name the visible text; the Tag keeps the
            // project so the selection handler can map items back to projects.
            var item = Items.Add(project.ProjectID, project.Name);
            item.Tag = project;
            item.Appearance.Image = ImageListManager.GetFileIcon(project.Path, Common.WinUI.Util.IconSize.Large);
        }

        protected override void OnItemSelectionChanged(ItemSelectionChangedEventArgs e)
        {
            base.OnItemSelectionChanged(e);

            // The list is cleared first so it holds only this event's selection. SelectedProjects
            // hands out this same list instance, so a caller that holds it sees each update.
            m_CurrentSelection.Clear();            
            foreach(UltraListViewItem item in e.SelectedItems)
            {
                m_CurrentSelection.Add(item.Tag as Project);
            }
        }
        #endregion
    }
}
