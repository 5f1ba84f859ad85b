using System;
using System.IO;
using System.Xml.XPath;
using SyveTia.Automap.Core.Collections;
using SyveTia.Common;

namespace SyveTia.Automap.Core
{
    /// <summary>
    /// The JobReader class is responsible for reading a job file from an xml (xpr) file. It is
    /// the counterpart of the JobWriter.
    /// </summary>
    internal class JobReader
    {
        private static readonly XmlCommentMap.Identities CommentIdentities = new XmlCommentMap.Identities()
            .Name("Group", "name")
            .Path("Document", "path")
            .Name("Target", "name")
            .Name("Condition", "name")
            .Name("Variable", "name")
            .Name("Setting", "name")
            .Name("TOC", "name")
            .Name("DeploySetting", "Name");

        private JobReader()
        {
        }

        public static bool LoadJob(string path, Job job)
        {
            bool success = false;
            FileStream stream = null;
            for (int i = 0; i < 5; i++)
			{
                try 
                {
                    // open file stream without locking the file
                    stream = LongPathIO.OpenFile(path, FileMode.Open, FileAccess.Read, FileShare.Read);

                    success = true;
                }
                catch (IOException) //file may be locked try again
                {
                    continue;
                }
                catch
                {
                    throw;
                }
                break;
			}

            if (success)
            {
                try
                {
                    LoadJob(stream, path, job);
                }
                finally
                {
                    //close the file
                    stream.Close();
                }
            }

            return success;
        }

        public static bool LoadJob(Stream stream, string path, Job job)
        {
            stream.Position = 0;
            
            XPathDocument xPathDoc = new XPathDocument(stream);
            XPathNavigator xPathNav = xPathDoc.CreateNavigator();

            XPathNodeIterator iterator = xPathNav.Select("Job");
            if(! iterator.MoveNext())
            {
                throw new InvalidDataException(string.Format("The file is not a valid AutoMap job file (missing job root element): {0}", path));
            }

            job.Name = iterator.Current.GetAttribute("name", String.Empty);
            job.Comments = XmlCommentMap.Capture(xPathNav, path, CommentIdentities);

            LoadDocuments(iterator.Current, job);
            LoadTargets(iterator.Current, job);
            LoadDeploySettings(iterator.Current, path, job);
            LoadOptions(iterator.Current, job);
            LoadProjectInfo(iterator.Current, path, job);

            return true;
        }

        private static void LoadOptions(XPathNavigator xPathNav, Job job)
        {
            XPathNodeIterator options = xPathNav.Select(JobXmlElements.OptionsXpr);
            if (options.MoveNext())
            {
                string skipReports = options.Current.GetAttribute(JobXmlElements.SkipReports, String.Empty);
                if (skipReports != String.Empty)
                {
                    job.SkipReports = String.Compare(skipReports, bool.TrueString, true) == 0;
                }

                string verboseLogging = options.Current.GetAttribute(JobXmlElements.VerboseLogging, String.Empty);
                if (verboseLogging != String.Empty)
                {
                    job.VerboseLogging = String.Compare(verboseLogging, bool.FalseString, true) != 0;
                }
            }
        }

        private static void LoadDeploySettings(XPathNavigator xPathNav, string path, Job job)
        {
            XPathNodeIterator children = xPathNav.SelectChildren("DeploySettings", String.Empty);
            if (children.MoveNext())
            {
                job.InlineDeploySettings = SyveTia.Publish.Core.Deployment.InlineDeploySettings.LoadElement(children.Current, path);
            }
        }

        private static void LoadProjectInfo(XPathNavigator xPathNav, string path, Job job)
        {
            job.Info.Load(xPathNav);

            XPathNodeIterator iterator;

            // look for the Project element
            iterator = xPathNav.Select(JobXmlElements.ProjectXpr);
            if (iterator.MoveNext())
            {
                string projectPath = iterator.Current.GetAttribute(JobXmlElements.Path, String.Empty);
                job.ProjectPath = FileUtil.GetAbsoluteFrom(projectPath, path, FileAttributes.Normal);
            }


            // look for the PreBuild element
            iterator = xPathNav.Select(JobXmlElements.PreBuildXpr);
            if (iterator.MoveNext())
            {
                job.PreBuildScript = iterator.Current.GetAttribute(JobXmlElements.ScriptAttr, String.Empty);
            }


            // look for the PostBuild element
            iterator = xPathNav.Select(JobXmlElements.PostBuildXpr);
            if (iterator.MoveNext())
            {
                job.PostBuildScript = iterator.Current.GetAttribute(JobXmlElements.ScriptAttr, String.Empty);
            }
        }

        private static void LoadTargets(XPathNavigator xPathNav, Job job)
        {
            XPathNodeIterator iterator = xPathNav.Select(JobXmlElements.TargetsXpr);
            if (iterator.MoveNext())
            {
                job.Targets.Deserialize(iterator.Current);
            }
        }

        private static void LoadDocuments(XPathNavigator xPathNav, Job job)
        {
            XPathNodeIterator iterator;
            iterator = xPathNav.Select(JobXmlElements.FilesGroupXpr);
            while (iterator.MoveNext())
            {
                GroupNode group = new GroupNode(job);
                if (group.Load(iterator.Current, job))
                {
                    job.Documents.Add(group);
                }
            }
        }
    }
}
