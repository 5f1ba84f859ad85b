using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;

using Infragistics.Win.UltraWinTree;
using Infragistics.Win.Misc;

using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.UserInterface.Resources;
using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.UserInterface.Controllers;

namespace SyveTia.Publish.UserInterface.Dialogs
{
	/// <summary>
	/// A dialog for selecting format tasks.
	/// </summary>
	public partial class FormatTaskSelectionDialog : BaseDialog
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the FormatTaskSelectionDialog class.
		/// </summary>
		public FormatTaskSelectionDialog()
		{
			InitializeComponent();
		}

		#endregion

		#region Public Functions

		public string Description
		{
			get { return m_Description.Text; }
			set { m_Description.Text = value; }
		}

		/// <summary>
		/// Gets or sets the caption of the task group box.
		/// </summary>
		[DefaultValue( "" )]
		public string GroupCaption
		{
			get { return m_TaskGroupBox.Text; }
			set { m_TaskGroupBox.Text = value; }
		}

		/// <summary>
		/// Gets or sets the internal task collection.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public Publish.Core.Format.IFormatTaskList TaskList
		{
			// This is the full set of tasks shown in the tree.
			get { return m_FormatTaskTree.FormatTaskList; }
			set { m_FormatTaskTree.FormatTaskList = value; }
		}

		/// <summary>
		/// Gets or sets the selected tasks.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public Publish.Core.Format.IFormatTaskList SelectedTasks
		{
			get
			{
				// Reads the tree's checked tasks, so the value always reflects the current check
				// boxes, not a stored copy.
				return m_FormatTaskTree.CheckedList;
			}
			set
			{
				// Checking goes through the tree, so the tasks given should be among those in
				// TaskList.
				m_FormatTaskTree.SetSelectedTasks( value );
			}
		}

		#endregion
	}
}
