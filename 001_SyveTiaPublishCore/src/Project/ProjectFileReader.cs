namespace SyveTia.Publish.Core.Project
{
	using System.IO;
	using System.Collections.Generic;
	using System.Xml;
	using System.Xml.XPath;
	using SyveTia.Publish.Core.Project.Xml;
	using SyveTia.Publish.Core.Resources;

	public class ProjectFileReader
	{
		private XPathDocument m_Document;
		private bool m_Supported;

		/// <summary>
		/// Creates a new instance of the project file reader
		/// </summary>
		/// <param name="projectFile">the stationery file to read from</param>
		/// <exception cref="InvalidProjectException"/>
		/// <exception cref="IncompatibleProjectException"/>
		public ProjectFileReader(string projectFile)
		{
			// An XML parse error becomes InvalidProjectException; a well-formed file in an
			// unsupported format throws IncompatibleProjectException instead.
			try
			{
				m_Document = new XPathDocument(projectFile);
				m_Supported = Project.IsCompatible(m_Document);
				if (!m_Supported)
				{
					throw new IncompatibleProjectException(
						ErrorStrings.IncompatibleStationeryFormat(PublisherApplication.Application.ApplicationName));
				}
			}
			catch (XmlException ex)
			{
				throw new InvalidProjectException(
					ErrorStrings.InvalidProjectFormat(ResourceHelper.GetStringForExtension(Path.GetExtension(projectFile))), 
					projectFile, 
					ex);
			}
		}

		/// <summary>
		/// Gets all target/format pairs in the original stationery
		/// </summary>
		public List<TargetFormatPair> GetTargets()
		{
			// Returns an empty list rather than null when the format is unsupported.
			List<TargetFormatPair> list = new List<TargetFormatPair>();
			if (m_Supported)
			{
				// Clone the static comiled expression
				XPathExpression expression = Expressions.sAllFormats.Clone();
				expression.SetContext(ProjectElements.DynamicContext);

				// Select format nodes
				XPathNodeIterator formatIterator = m_Document.CreateNavigator().Select(expression);

				// Iterate all format nodes
				while (formatIterator.MoveNext())
				{
					XPathNavigator formatGroup = formatIterator.Current;
					// Get the target name
					string targetName = formatGroup.GetAttribute(ProjectElements.TargetName, string.Empty);
					// Get the format name
					string formatName = formatGroup.GetAttribute(ProjectElements.FormatName, string.Empty);
					// Add the target/format pair
					list.Add(new TargetFormatPair(targetName,formatName));
				}
			}
			return list;
		}
	}
}
