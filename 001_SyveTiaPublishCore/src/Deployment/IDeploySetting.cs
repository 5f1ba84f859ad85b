using System;
using System.Xml;
using System.Xml.XPath;

namespace SyveTia.Publish.Core.Deployment
{
	/// <summary>
	/// Represents a deployment setting.
	/// </summary>
	/// <remarks>Stores the deployment setting specific to a deployment target</remarks>
	public interface IDeploySetting : ICloneable
	{
		/// <summary>
		/// Gets the type of the action for this setting.
		/// </summary>
		string Action { get;}
		/// <summary>
		/// Gets or sets the configuration xml for this deployment setting.
		/// </summary>
		string Configuration{get;set;}
		/// <summary>
		/// Writes this deployment setting.
		/// </summary>
		void Serialize(XmlWriter writer);
		/// <summary>
		/// Reads this deployment setting.
		/// </summary>
		bool Deserialize(XPathNavigator navigator);
	}
}
