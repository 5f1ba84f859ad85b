/*
 * Holds static helpers shared by the admin UI: grid column setup, opening a job's schedule editor,
 * status display text, Yes/No confirmation, and user preference storage. Preferences, grid column
 * widths and window bounds are stored under user nodes whose paths begin with PREF_ROOT. A Save
 * call and its matching Load call must therefore pass the same name. Load methods pass the current
 * values as defaults.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using AutomapAdmin.Resources;
using Infragistics.Shared;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using SyveTia.Automap.Core;
using SyveTia.Common;
using SyveTia.Publish.Core.Deployment;

namespace AutomapAdmin.UI
{
    public sealed class Util
    {
        /// <summary>
        /// Prefix joined to every preference path in this class; for example, "MainGrid" becomes
        /// "Automap Admin/MainGrid".
        /// </summary>
        public const string PREF_ROOT = "Automap Admin/";

        /// <summary>
        /// Reuses the column with that key if the band has one, otherwise adds it, so repeated
        /// calls do not create duplicates. A NoString key keeps the current caption, and a negative
        /// position keeps the current order.
        /// </summary>
        internal static UltraGridColumn InitColumn(UltraGridBand band, string colKey,
            ResourceHelper.Strings resKey, bool display, int pos)
        {
            UltraGridColumn col;
            if (!band.Columns.Exists(colKey))
            {
                col = band.Columns.Add(colKey);
            }
            else
            {
                col = band.Columns[colKey];
            }
            if (resKey != ResourceHelper.Strings.NoString)
            {
                string caption = ResourceHelper.GetString(resKey);
                col.Header.Caption = caption;
            }
            if (pos >= 0)
            {
                col.Header.VisiblePosition = pos;
            }
            col.Hidden = !display;
            return col;
        }

        /// <summary>
        /// Edits the schedule of the given job.
        /// </summary>
        /// <returns>DialogResult</returns>
        public static DialogResult EditJobSchedule(string jobName)
        {
            // Cancel is also the result when either manager is unavailable, after the error
            // message is shown.
            DialogResult result = DialogResult.Cancel;
            JobManager jobMgr = JobManager.Manager;
            TaskSchedulerManager schedMgr = TaskSchedulerManager.Manager;
            if (jobMgr != null && schedMgr != null)
            {
                JobInfo ji = jobMgr.Jobs[jobName];
                result = schedMgr.ShowTaskSchedulerDialog(ji);
            }
            else
            {
                MessageBox.Show(String.Format(ResourceHelper
                    .GetErrorAlert(ResourceHelper.ErrorsAndAlerts.UnableToCreateSchedule),
                    jobName),
                    Application.ProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            return result;
        }

        /// <summary>
        /// Gets display string for a status enumeration.
        /// </summary>
        public static String GetStatusDisplayString(StatusResult statusResult)
        {
            ResourceHelper.Strings key;
            switch (statusResult)
            {
                case StatusResult.Error:
                    key = ResourceHelper.Strings.Error;
                    break;
                case StatusResult.OK:
                    key = ResourceHelper.Strings.OK;
                    break;
                case StatusResult.Aborted:
                    key = ResourceHelper.Strings.Aborted;
                    break;
                // Any status other than the three listed is shown as an error.
                default:
                    key = ResourceHelper.Strings.Error;
                    break;
            }
            return ResourceHelper.GetString(key);
        }

        public static String GetPreference(string path, string prefName, string defaultValue)
        {
            return AutomapUIPrefs.Prefs.GetUserNode(PREF_ROOT + path)
                .GetProperty(prefName, defaultValue);
        }

        public static void SetPreference(string path, string prefName, string prefValue)
        {
            AutomapUIPrefs.Prefs.GetUserNode(PREF_ROOT + path)
                .SetProperty(prefName, prefValue);
        }

        public static void SaveGridColumnSettings(UltraGridBand band, string name)
        {
            Preferences prefs = AutomapUIPrefs.Prefs.GetUserNode(PREF_ROOT + name);

            foreach (UltraGridColumn col in band.Columns)
            {
                // Save size of all visible columns.
                if (!col.Hidden)
                {
                    // Widths are keyed by column key, so a column hidden at save time keeps
                    // whatever width was stored for it before.
                    prefs.SetProperty(col.Key, col.Width);
                }
            }
        }

        public static void LoadGridColumnSettings(UltraGridBand band, string name)
        {
            Preferences prefs = AutomapUIPrefs.Prefs.GetUserNode(PREF_ROOT + name);

            foreach (UltraGridColumn col in band.Columns)
            {
                // Mirrors the save: only visible columns are restored, and each column's current
                // width is passed as the default.
                if (!col.Hidden)
                {
                    col.Width = prefs.GetProperty(col.Key, col.Width);
                }
            }
        }

        public static void SaveWindowSettings(Form form, string name)
        {
            Preferences prefs = AutomapUIPrefs.Prefs.GetUserNode(PREF_ROOT + name);
            // Position and size are stored as four separate properties, X, Y, W and H, which
            // LoadWindowSettings reads back.
            prefs.SetProperty("X", form.Left);
            prefs.SetProperty("Y", form.Top);
            prefs.SetProperty("W", form.Width);
            prefs.SetProperty("H", form.Height);
        }

        public static void LoadWindowSettings(Form form, string name)
        {
            // Starts from the current bounds, and each stored value replaces its part, with the
            // current value as the default.
            Rectangle r = form.Bounds;
            Preferences prefs = AutomapUIPrefs.Prefs.GetUserNode(PREF_ROOT + name);
            r.X = prefs.GetProperty("X", form.Left);
            r.Y = prefs.GetProperty("Y", form.Top);
            r.Width = prefs.GetProperty("W", form.Width);
            r.Height = prefs.GetProperty("H", form.Height);

            // verify the window is on the screen
            Rectangle wa = Screen.FromRectangle(r).WorkingArea;
            // The stored bounds are applied only when they lie wholly inside the working area of
            // the screen they fall on. A rectangle reaching partly off that area leaves the form's
            // bounds unchanged.
            if (wa.Contains(r))
            {
                form.Bounds = r;
            }
        }

        /// <summary>
        /// Displays a confirmation dialog and returns true if YES was chosen.
        /// </summary>
        internal static bool ConfirmDialog(ResourceHelper.ErrorsAndAlerts reskey,
            System.Windows.Forms.IWin32Window window)
        {
            // No is the default button, so pressing Enter declines.
            DialogResult diaResult = MessageBox.Show(window, ResourceHelper.GetErrorAlert(reskey),
                Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                MessageBoxDefaultButton.Button2);
            return diaResult == DialogResult.Yes;
        }
    }
}
