using System.Windows.Forms;

using Infragistics.Win.UltraWinTree;
using SyveTia.Automap.Core;

namespace AutomapAdmin.UI
{
	#region NewJobType enum

	/// <summary>
	/// Kinds of job a user can create.
	/// </summary>
	public enum NewJobType
	{
		Project,
		Stationery,
		Scratch,
		Composition
	}

	#endregion

	#region SelectedJobInfo structure

	/// <summary>
	/// Contains the number of the currently selected jobs
	/// that are scheduled, suspended or running.
	/// </summary>
	internal struct SelectedJobInfo
	{
		/// <summary>
		/// Counts cover only the current selection and are separate, one per state.
		/// </summary>
		public int Scheduled;
		public int Suspended;
		public int Running;
	}

	#endregion
}
