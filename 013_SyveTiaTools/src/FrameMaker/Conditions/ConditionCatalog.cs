using System;
using System.Collections.Generic;
using System.Xml;

namespace SyveTia.Tools.FrameMaker.Conditions
{
	/// <summary>
	/// The conditions of a MIF ConditionCatalog, by CTag. A condition is shown when its CState is
	/// CShown.
	/// </summary>
	internal class ConditionCatalog : MifXmlNode
	{
		private Dictionary<string, Condition> m_Conditions = new Dictionary<string, Condition>();

		internal ConditionCatalog(XmlNode xmlNode) : base(xmlNode)
		{
			XmlNodeList conditionNodes = xmlNode.SelectNodes(MifWifConstants.m_DefaultNameSpacePrefix + ":Condition", MifWifConstants.sm_NamespaceManager);
			foreach (XmlNode conditionNode in conditionNodes)
			{
				MifXmlNode condition = new MifXmlNode(conditionNode);
				string tag = condition.GetChildValue("CTag");
				if (tag != null && !m_Conditions.ContainsKey(tag))
				{
					bool shown = String.Compare(condition.GetChildValue("CState"), "CShown", StringComparison.OrdinalIgnoreCase) == 0;
					m_Conditions.Add(tag, new Condition(tag, 0, shown));
				}
			}
		}

		/// <summary>
		/// Gets the condition with the given tag, or null.
		/// </summary>
		internal Condition GetCondition(string tag)
		{
			Condition condition;
			return m_Conditions.TryGetValue(tag, out condition) ? condition : null;
		}
	}
}
