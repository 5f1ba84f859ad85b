using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinDataSource;
using SyveTia.Publish.Core.Project;
using SyveTia.Common;

namespace AutomapAdmin.UI.Controllers
{
    /// <summary> 
    /// Abstract base class for UIP grids.
    /// </summary>
    public abstract class GridController : DisposableBase
    {
        protected UltraGrid mGrid;
        protected Target mTarget;
        protected UltraDataSource mDataSource;

        /// <summary>
        /// Add colums to the data source for this controller.
        /// </summary>
        public abstract void DataSourceSetup();

        /// <summary>
        /// Normally, data is added directly to the base Target object
        /// referenced within this object.  Calling this method will take
        /// the data that exists in the data source of this class and
        /// apply that data to the base Target object.
        /// </summary>
        public abstract void ApplyData();

        /// <summary>
        /// Take the data in the base Target object and create the associated
        /// UltraDatarows in the UltraDataSource.
        /// </summary>
        public abstract void Initialize();


        /// <summary>
        /// Get/Set the Target
        /// </summary>
        public virtual Target Target
        {
            get
            {
                return mTarget;
            }
            set
            {
                // Reassigning the same target does nothing; a different target rebuilds rows
                // through Initialize.
                if (mTarget != value)
                {
                    mTarget = value;
                    Initialize();
                }
            }
        }


        /// <summary> 
        /// Default Ctor, seldomly used unless you need to create a UltraDataSource only.
        /// </summary>
        protected GridController()
        {
            mDataSource = new UltraDataSource();
        }

        /// <summary> 
        /// Standard Ctor
        /// </summary>
        public GridController(UltraGrid grid)
        {
            mGrid = grid;
            mDataSource = new UltraDataSource();

            DataSourceSetup();

            // Binds to the root band with an empty band key, so columns added in DataSourceSetup
            // must be in place first.
            mGrid.SetDataBinding(mDataSource, string.Empty);

            GridSetup();
        }

        /// <summary>
        /// DisposableBase
        /// </summary>
        /// <param name="disposing"></param>
        protected override void OnDispose(bool disposing)
        {
            if (disposing)
            {
                mDataSource.Dispose();
            }
        }

        /// <summary>
        /// Add settings to the grid in this method.
        /// </summary>
        protected virtual void GridSetup()
        {
        }
    }
}
