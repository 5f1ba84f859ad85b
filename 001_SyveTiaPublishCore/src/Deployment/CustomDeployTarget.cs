/*
 * Deployment target that hands a stored configuration string to CustomDeploy for its deploy and
 * clean runs. Each override returns CustomDeploy's result. If an exception escapes, it logs the
 * localized failure text, followed on a new indented line by the exception message, and returns
 * false.
 */
using System;
using System.Text;
using SyveTia.Common.Logging;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Resources;

namespace SyveTia.Publish.Core.Deployment
{
	/// <summary>
	/// Custom deployment target.
	/// </summary>
	public class CustomDeployTarget : DeployTargetBase
	{
		public CustomDeployTarget(string configuration)
		{
            mConfiguration = configuration;
        }

        public override bool Clean(IProgress progress, FormatTarget formatTarget)
        {
            bool success = false; 

            try
            {
                success = CustomDeploy.Clean(progress, formatTarget, mConfiguration);
            }
            catch (Exception ex)
            {
                StringBuilder sb = new StringBuilder();
                
                // Produces the failure text, a line break, a tab, then the exception message.
                sb.AppendFormat("{0}\r\n\t{1}",
                                ErrorStrings.CleanDeployFailed,
                                ex.Message);

                Log.User.Error(sb.ToString());
            }

            return success;
        }

		public override bool Deploy(IProgress progress, FormatTarget formatTarget)
		{
			bool success = false;

			try
			{
                Log.User.Info(string.Format("Deploying via custom deployment action \"{0}\".", mConfiguration));
                
                // Opens a step of size 3 and inside it three steps of size 1. Only the middle one
                // runs the deployment; the first and last open and close without doing any work.
                using (progress.CreateStep(3))
                {
                    using (progress.CreateStep(1))
                    {
                    }
                    using (progress.CreateStep(1))
					{
                        success = CustomDeploy.Deploy(progress, formatTarget, mConfiguration);
					}
                    using (progress.CreateStep(1))
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                StringBuilder sb = new StringBuilder();

                sb.AppendFormat("{0}\r\n\t{1}",
                                ErrorStrings.DeployFailed,
                                ex.Message);

                Log.User.Error(sb.ToString());
            }

            return success;
		}

		private string mConfiguration;
	}
}
