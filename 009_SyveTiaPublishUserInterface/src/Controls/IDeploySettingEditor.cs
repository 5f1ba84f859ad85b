/*
 * An editor for one deploy setting that checks its data through ValidateData.
 */
using SyveTia.Publish.Core.Deployment;

namespace SyveTia.Publish.UserInterface.Controls
{
	public interface IDeploySettingEditor
	{
		IDeploySetting Setting{ get; set; }
		bool ValidateData();
	}
}
