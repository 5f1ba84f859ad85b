using System.Windows.Forms;

namespace SyveTia.Common.InfragisticsNA.Controls
{
	/// <summary>
	/// The IWizard interface is the main interface between a wizard
	/// and its controller (see IWizardController)
	/// </summary>
	public interface IWizard
	{
		/// <summary>
		/// Gets the error provider associated with the wizard
		/// </summary>
		ErrorProvider ErrorProvider { get;  }

		/// <summary>
		/// Gets/sets the title of the wizard.
		/// </summary>
		string WizardTitle { get; set; }

		/// <summary>
		/// Gets the currently selected page.
		/// </summary>
		WizardPageBase SelectedPage { get; }

		/// <summary>
		/// Adds a new page to the wizard.
		/// </summary>
		/// <param name="page"></param>
		void AddPage(WizardPageBase page);

		/// <summary>
		/// Inserts a page at a specific index.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="page"></param>
		void InsertPage(int index, WizardPageBase page);

		/// <summary>
		/// Removes a page from the wizard
		/// </summary>
		/// <param name="page"></param>
		void RemovePage(WizardPageBase page);

		/// <summary>
		/// Enables the next button
		/// </summary>
		/// <param name="enabled"></param>
		void EnableNext(bool enabled);

		/// <summary>
		/// Enables the previous button
		/// </summary>
		/// <param name="enabled"></param>
		void EnablePrevious(bool enabled);
	}
}
