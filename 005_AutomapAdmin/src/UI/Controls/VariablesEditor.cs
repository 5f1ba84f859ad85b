/*
 * Builds the variables grid and toolbar, then links the grid to the error tooltip and to
 * validation, so a bad name stops focus from leaving the grid.
 */
using System.Windows.Forms;

namespace AutomapAdmin.UI.Controls
{
    public partial class VariablesEditor : UserControl
    {
        #region Constructors

        public VariablesEditor()
        {
            InitializeComponent();

            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            // ValidateData shows its error message through this tooltip.
            m_TooltipManager.SetUltraToolTip(m_Grid, m_TooltipInfo);

            this.m_Grid.Validating += this.Grid_Validating;

            this.m_Grid.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnUpdate;

        }

        #endregion Constructors
    }
}
