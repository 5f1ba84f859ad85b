/*
 * Holds an action name and a configuration string for the custom deployment action and moves the
 * configuration to and from project XML. Serialize writes a DeploymentConfiguration element with
 * the configuration as its Value attribute. Deserialize reads that attribute back, and the static
 * Configure forwards to CustomDeploy.Configure.
 */
using System.Xml;
using System.Xml.XPath;

using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Deployment
{
	/// <summary>
	/// URI based deployment setting.
	/// </summary>
	public class CustomDeploySetting : IDeploySetting, System.ICloneable
	{
        public static bool Configure(SyveTia.Publish.Core.Project.FormatTarget formatTarget, string inputConfiguration, out string outputConfiguration)
        {
            return CustomDeploy.Configure(formatTarget, inputConfiguration, out outputConfiguration);
        }

        public CustomDeploySetting(string action)
		{
			mAction = action;
            // Configuration starts as an empty string until it is set or deserialized.
            mConfiguration = string.Empty;
        }

        public CustomDeploySetting(string action, string configuration) : this(action)
        {
            mConfiguration = configuration;
        }

        public string Configuration
        {
            get { return mConfiguration; }
            set { mConfiguration = value; }
        }
		public string Action
        {
            get { return mAction; }
        }
		public void Serialize(XmlWriter writer)
		{
			writer.WriteStartElement(ProjectElements.DeploymentConfiguration, string.Empty);
			writer.WriteAttributeString(ProjectElements.Value, mConfiguration);
			writer.WriteEndElement();
		}
		public bool Deserialize(XPathNavigator navigator)
        {
            bool success = false;

            // Children named URI are taken first; only when there are none is
            // DeploymentConfiguration tried, and only the first match is read. A missing Value
            // attribute reads as an empty string and still counts as success.
            XPathNodeIterator deploymentPathIterator = navigator.SelectChildren(ProjectElements.URI, string.Empty);

            if (deploymentPathIterator.Count == 0)
                deploymentPathIterator = navigator.SelectChildren(ProjectElements.DeploymentConfiguration, string.Empty);

			if (deploymentPathIterator.MoveNext())
			{
				string configuration = deploymentPathIterator.Current.GetAttribute(ProjectElements.Value, string.Empty);
                Configuration = configuration;

                success = true;
			}

            return success;
		}

		public object Clone()
		{
			return new CustomDeploySetting(Action, Configuration);
		}

        private string mAction;
        private string mConfiguration;
	}
}
