using System.Windows.Forms;

namespace SyveTia.Common.InfragisticsNA.Controls
{
	/// <summary>
	/// Base class for the pages of a wizard.
	/// </summary>
	public class WizardPageBase : UserControl, IWizardPage
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public WizardPageBase()
		{
			// UserPaint with AllPaintingInWmPaint and DoubleBuffer paints off-screen in one pass.
			// ResizeRedraw repaints the whole page on every resize.
			this.SetStyle(ControlStyles.UserPaint | 
                ControlStyles.ResizeRedraw | 
                ControlStyles.SupportsTransparentBackColor | 
                ControlStyles.AllPaintingInWmPaint | 
                ControlStyles.DoubleBuffer, true);
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		#region IWizardPage Implementation

		/// <summary>
		/// Gets the title of the page. This is defaulted to string.Empty. If you have a more specific title,
		/// override this property.
		/// </summary>
		public virtual string Title
		{
			// WizardForm shows this text in its title label whenever the page is selected.
			get { return string.Empty; }
		}

		/// <summary>
		/// Validates the state of the page. If there is an error, this method will return false and thus will
		/// force the owning wizard's update call. Otherwise, the wizard will change the page to the next one.
		/// </summary>
		/// <param name="errorProvider"></param>
		/// <returns></returns>
		public virtual bool Validate(ErrorProvider errorProvider)
		{
			// By default a page never blocks Next or Previous. An override returns false to keep
			// the wizard on the page, marking bad fields through errorProvider.
			return true;
		}

		#endregion
	}
}
