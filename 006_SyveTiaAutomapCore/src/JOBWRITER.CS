using System;
using System.IO;
using System.Xml;
using SyveTia.Common;

namespace SyveTia.Automap.Core
{
    public class JobWriter
    {
        #region FIELDS

        private Job mJob;
        private string mPath;

        #endregion FIELDS

        #region CONSTRUCTORS

        public JobWriter(Job job, string path)
        {
            mJob = job;
            mPath = path;
        }

        #endregion CONSTRUCTORS

        #region METHODS

        public bool WriteToXml()
        {
            XmlTextWriter writer = null;
            Stream stream = null;
            MemoryStream temporaryStream = null;
            bool success = true;

            try
            {
                //verify base path exists
                string basePath = FileUtil.GetDirectoryName(mPath);
                if (!LongPathIO.DirectoryExists(basePath))
                {
                    LongPathIO.CreateDirectory(basePath);
                }

                // write the XML
                if (mJob.Comments != null)
                {
                    temporaryStream = new MemoryStream();
                    stream = temporaryStream;
                }
                else
                {
                    stream = OpenFile();
                }

                writer = CreateXmlWriter(stream);

                writer.WriteStartDocument();
                writer.WriteStartElement("Job");

                // job name
                writer.WriteAttributeString("name", mJob.Name);
                writer.WriteAttributeString("version", "1.0");


                if (mJob.Info.BasedOnProject || mJob.Info.BasedOnStationery)
                {
                    writer.WriteStartElement("Project");

                    string relativeProjectPath = FileUtil.RelativePath(mPath, FileAttributes.Normal, mJob.ProjectPath, FileAttributes.Normal);
                    writer.WriteAttributeString("path", relativeProjectPath);

                    if (mJob.Info.UseAsStationery)
                    {
                        writer.WriteAttributeString("useAsStationery", bool.TrueString);
                    }

                    writer.WriteEndElement(); // </Project>
                }

                if (mJob.SkipReports || !mJob.VerboseLogging)
                {
                    writer.WriteStartElement("Options");

                    if (mJob.SkipReports)
                    {
                        writer.WriteAttributeString("skipReports", bool.TrueString);
                    }
                    if (!mJob.VerboseLogging)
                    {
                        writer.WriteAttributeString("verboseLogging", bool.FalseString);
                    }
                    writer.WriteEndElement(); // </Options>
                }

                if (mJob.PreBuildScript != String.Empty)
                {
                    writer.WriteStartElement("PreBuild");
                    writer.WriteAttributeString("script", mJob.PreBuildScript);
                    writer.WriteEndElement();
                }

                if (mJob.PostBuildScript != String.Empty)
                {
                    writer.WriteStartElement("PostBuild");
                    writer.WriteAttributeString("script", mJob.PostBuildScript);
                    writer.WriteEndElement();
                }

                if (!(mJob.Info.BasedOnProject) || mJob.Info.UseAsStationery)
                {
                    WriteDocuments(writer);
                }

                if (mJob.InlineDeploySettings != null && mJob.InlineDeploySettings.Count > 0)
                {
                    mJob.InlineDeploySettings.Serialize(writer);
                }

                WriteTargets(writer);

                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
            catch (Exception)//Catch all exceptions
            {
                success = false;
            }
            finally
            {
                if (writer != null)
                {
                    writer.Flush();
                    writer.Close();
                }
                else if(stream != null)
                {
                    stream.Close();
                }
            }

            if (success && temporaryStream != null)
            {
                try
                {
                    byte[] preservedBytes = mJob.Comments.Restore(
                        temporaryStream.ToArray(), 
                        mPath, 
                        CreateXmlWriter);

                    using (FileStream preservedStream = OpenFile())
                    {
                        preservedStream.Write(preservedBytes, 0, preservedBytes.Length);
                    }
                }
                catch (Exception)
                {
                    success = false;
                }
            }
            
            return success;
        }

        private FileStream OpenFile()
        {
            return LongPathIO.OpenFile(mPath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
        }

        private static XmlTextWriter CreateXmlWriter(Stream stream)
        {
            return new XmlTextWriter(stream, System.Text.Encoding.UTF8) { Formatting = Formatting.Indented };
        }

        private void WriteDocuments(XmlWriter writer)
        {
            writer.WriteStartElement(JobXmlElements.Files);
            foreach (Node node in mJob.Documents)
            {
                node.Serialize(writer);
            }
            writer.WriteEndElement();
        }

        private void WriteTargets( XmlTextWriter writer )
        {
            mJob.Targets.Serialize( writer );
        }
        #endregion METHODS
    }
}
