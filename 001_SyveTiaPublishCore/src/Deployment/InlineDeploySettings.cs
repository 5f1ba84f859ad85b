using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;

using SyveTia.Common;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Deployment
{
    /// <summary>
    /// Reads destination definitions embedded in a job: either a
    /// &lt;DeploySettings&gt; element carried by the job file, or a resolved
    /// deploy-settings file. Only folder ('file') and Amazon S3 ('s3')
    /// destinations are accepted; a definition with any other action, a
    /// missing name or a duplicate name is rejected.
    /// </summary>
    public static class InlineDeploySettings
    {
        /// <summary>
        /// Parses a &lt;DeploySettings&gt; element into a settings collection,
        /// enforcing the producer deployment policy.
        /// </summary>
        /// <param name="deploySettingsElement">Navigator positioned on the DeploySettings element.</param>
        /// <param name="source">Human readable description of where the element came from (used in errors).</param>
        public static DeploySettingCollection LoadElement(XPathNavigator deploySettingsElement, string source)
        {
            var collection = new DeploySettingCollection();

            XPathNodeIterator iterator = deploySettingsElement.SelectChildren(ProjectElements.DeploySetting, string.Empty);
            while (iterator.MoveNext())
            {
                XPathNavigator settingNavigator = iterator.Current;
                string name = settingNavigator.GetAttribute(ProjectElements.DeploySettingName, string.Empty);
                string action = settingNavigator.GetAttribute(ProjectElements.DeploymentAction, string.Empty);

                EnforcePolicy(name, action, source);

                // Policy runs before the duplicate check, so an unnamed definition fails as
                // missing its name rather than as a duplicate.
                if (collection.ContainsKey(name))
                {
                    throw new InvalidDataException(
                        string.Format("Duplicate inline destination definition '{0}' in {1}.", name, source));
                }

                // CreateSettingForAction is reached only for 'file' or 's3', since EnforcePolicy
                // has already thrown for every other action.
                IDeploySetting setting = DeploySettingCollection.CreateSettingForAction(action);
                // The return value of Deserialize is ignored, so a definition with no
                // configuration element is still added with default values.
                setting.Deserialize(settingNavigator);
                collection.Add(name, setting);
            }

            return collection;
        }

        /// <summary>
        /// Loads a resolved deploy-settings file and enforces the same producer policy.
        /// </summary>
        public static DeploySettingCollection LoadFile(string path, string source)
        {
            if (!LongPathIO.FileExists(path))
            {
                throw new InvalidDataException(
                    string.Format("Inline deploy-settings file not found: {0}", path));
            }

            var collection = new DeploySettingCollection();
            try
            {
                // Any load failure is wrapped as InvalidDataException, so callers handle a single
                // exception type for bad embedded settings.
                collection.Load(path);
            }
            catch (Exception ex)
            {
                throw new InvalidDataException(
                    string.Format("Unable to read {0}: {1}", source, ex.Message), ex);
            }

            // In a file, policy is checked only after the whole collection has loaded, so an
            // unsupported action fails after parsing rather than while parsing.
            foreach (DictionaryEntry entry in collection)
            {
                var setting = (IDeploySetting)entry.Value;
                EnforcePolicy((string)entry.Key, setting.Action, source);
            }

            return collection;
        }

        private static void EnforcePolicy(string name, string action, string source)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new InvalidDataException(
                    string.Format("An inline destination definition in {0} is missing its Name attribute.", source));
            }

            // The comparison is ordinal and case sensitive, so "File" or "S3" is rejected.
            if (action != FolderDeploySetting.ACTION && action != S3DeploySetting.ACTION)
            {
                throw new InvalidDataException(
                    string.Format(
                        "Inline destination definition '{0}' in {1} uses the action '{2}'. Only folder ('file') and Amazon S3 ('s3') definitions may be embedded in job files.",
                        name, source, action));
            }
        }

        /// <summary>
        /// Compares two settings by their canonical serialized form.
        /// </summary>
        public static bool ContentDiffers(IDeploySetting left, IDeploySetting right)
        {
            return !string.Equals(Canonicalize(left), Canonicalize(right), StringComparison.Ordinal);
        }

        /// <summary>
        /// The action goes into the canonical form, so two settings with the same configuration but
        /// different actions still differ.
        /// </summary>
        private static string Canonicalize(IDeploySetting setting)
        {
            var builder = new StringBuilder();
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true };

            using (XmlWriter writer = XmlWriter.Create(builder, settings))
            {
                writer.WriteStartElement("DeploySetting");
                writer.WriteAttributeString("Action", setting.Action);
                setting.Serialize(writer);
                writer.WriteEndElement();
            }

            return builder.ToString();
        }
    }
}
