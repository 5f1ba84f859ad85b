using System.Windows.Forms;

namespace SyveTia.Common.InfragisticsNA.Controls
{
	/// <summary>
	/// Interface implemented by the pages of a wizard.
	/// </summary>
	public interface IWizardPage
	{
		string Title { get; }
		/// <summary>
		/// WizardForm calls this before both Next and Previous. Returning false keeps the current
		/// page.
		/// </summary>
		bool Validate(ErrorProvider errorProvider);
	}
}
