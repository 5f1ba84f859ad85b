using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using SyveTia.Common;
using SyveTia.Publish.Core.Project;

namespace SyveTia.Publish.UserInterface.Controllers {
	/// <summary>
	///     Base class that populates and controls content for grids
	/// </summary>
	public abstract class GridController : DisposableBase {
		protected UltraGrid mGrid;
		protected Target mTarget;
		protected UltraDataSource mDataSource;

		/// <summary>
		///     If the target is specialized, then the caller that created this class has
		///     to set the target so that the outline and grid can be updated. The target
		///     can only be specialized when derived classes are specialized for paragraph, character,
		///     table, graphic, marker, marker text, and page format targets.
		/// </summary>
		public virtual Target Target {
			get { return mTarget; }
			set {
				// Assigning the same target again does not reinitialize the grid.
				if (mTarget != value) {
					mTarget = value;
					Initialize();
				}
			}
		}

		/// <summary>
		///     Default constructor
		/// </summary>
		protected GridController() {
			mDataSource = new UltraDataSource();
		}

		/// <summary>
		///     Creates a new instance of GridController with the given UltraGrid. The derived class
		///     also sets the value list with the derived value lists depending on the grid.
		/// </summary>
		/// <param name="grid"> - The grid to use this object for displaying in.</param>
		public GridController(UltraGrid grid) {
			// The grid is not checked for null; a null grid fails at SetDataBinding.
			mGrid = grid;

			// Create the data source to hold the format data
			mDataSource = new UltraDataSource();

			// Call the derived classes data source set up method
			DataSourceSetup();

			// Set the databinding on the grid as a "virtual grid"
			mGrid.SetDataBinding(mDataSource, string.Empty);

			// Set up the look and feel of the grid
			GridSetup();
		}


		/// <summary>
		///     Method the derived class must define to initialize the data source. The data
		///     source is used to pass information to the grid. The derived class adds whatever
		///     columns it wants to display.
		/// </summary>
		public abstract void DataSourceSetup();

		/// <summary>
		///     The derived class calls this when it wants to apply its native data format to the
		///     grid data source.
		/// </summary>
		public abstract void ApplyData();

		/// <summary>
		///     On a change of target the derived class will initialize with the corresponding
		///     rules or default rule.
		/// </summary>
		public abstract void Initialize();

		/// <summary>
		///     Releases all resources used by the GridController derived class.
		/// </summary>
		/// <param name="disposing">If false, only unmanaged resources should be released.</param>
		protected override void OnDispose(bool disposing) {
			if (disposing) {
				// Only the data source is disposed; the grid is left to its owner.
				mDataSource.Dispose();
			}
		}

		/// <summary>
		///     Called by the contructor to customize the grid. This is here in case the derived
		///     classes want to customize the grid, otherwise left empty.
		/// </summary>
		protected virtual void GridSetup() { }
	}
}
