/*
 * Serializes a composition job into its XML job file: a CompositionJob root holding an optional
 * Jobs member list, an optional MergeSettings element with the nested spec, and an optional
 * Destination element. When the job carries captured comments, the document is first rendered into
 * memory, and those comments are folded back in before the real file is written. Otherwise it is
 * streamed straight to the file. Any exception in either phase turns into a false return instead
 * of propagating.
 */
using System;
using System.IO;
using System.Xml;
using SyveTia.Common;
using SyveTia.Publish.Core.Composition;

namespace SyveTia.Automap.Core
{
    /// <summary>
    /// Writes a composition job file. The file holds its member jobs, its <c>MergeSettings</c>
    /// element with the raw spec as child elements, and its <c>Destination</c> element. It does
    /// <b>not</b> write a <c>deploy.prefs</c> entry.
    /// </summary>
    public class CompositionJobWriter
    {
        private CompositionJob mCompositionJob;
        private String mPath;

        /// <summary>
        /// mPath is both the output file and the base from which member paths are made relative in
        /// WriteMembers.
        /// </summary>
        public CompositionJobWriter(CompositionJob compositionJob, String path)
        {
            mCompositionJob = compositionJob;
            mPath = path;
        }

        public Boolean WriteToXml()
        {
            Boolean success = true;
            XmlTextWriter writer = null;
            Stream stream = null;
            MemoryStream tempStream = null;

            try
            {
                // The target folder is created up front so that opening the file, directly or
                // after the comment restore, does not fail on a missing directory.
                String directory = FileUtil.GetDirectoryName(mPath);
                if (!LongPathIO.DirectoryExists(directory))
                    LongPathIO.CreateDirectory(directory);

                // Comments round-trip: render to a memory stream first, fold the job's captured
                // comments back in, then write the real file.
                if (mCompositionJob.Comments != null)
                {
                    // On this route the real file is not opened until the restore succeeds, so a
                    // failure while rendering leaves any existing file as it was.
                    tempStream = new MemoryStream();
                    stream = tempStream;
                }
                else
                {
                    stream = OpenFile();
                }
                writer = CreateXmlWriter(stream);
                writer.WriteStartDocument();
                writer.WriteStartElement("CompositionJob");
                writer.WriteAttributeString("name", mCompositionJob.Name);
                writer.WriteAttributeString("version", "1.0");

                // The child order is Jobs, then MergeSettings, then Destination; each writer skips
                // its element when it has nothing to write.
                WriteMembers(writer);
                WriteMergeSettings(writer);
                WriteDestination(writer);

                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                // Closing the XmlTextWriter also closes its stream; the else branch only covers a
                // failure before the writer existed.
                if (writer != null)
                {
                    writer.Flush();
                    writer.Close();
                }
                else if (stream != null)
                {
                    stream.Close();
                }
            }

            // tempStream.ToArray still works after the stream was closed above, because a
            // MemoryStream keeps its buffer.
            if (success && tempStream != null)
            {
                try
                {
                    // The factory hands Restore writers with the same UTF-8, indented settings, so
                    // the restored output matches the first render's formatting.
                    Byte[] restored = mCompositionJob.Comments.Restore(tempStream.ToArray(), mPath,
                        delegate(Stream restoreStream) { return CreateXmlWriter(restoreStream); });
                    using (FileStream finalStream = OpenFile())
                        finalStream.Write(restored, 0, restored.Length);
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
            // FileMode.Create truncates an existing file rather than appending to it, and
            // FileShare.ReadWrite lets other readers or writers keep the file open meanwhile.
            return LongPathIO.OpenFile(mPath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
        }

        private static XmlTextWriter CreateXmlWriter(Stream stream)
        {
            return new XmlTextWriter(stream, System.Text.Encoding.UTF8) { Formatting = Formatting.Indented };
        }

        /// <summary>
        /// Writes the <c>Jobs</c> member list that <see cref="CompositionJobReader"/> reads.
        /// </summary>
        private void WriteMembers(XmlWriter writer)
        {
            // A job with no members gets no Jobs element at all, so the job-level target attribute
            // is dropped with it.
            if (mCompositionJob.Members.Count == 0)
                return;

            writer.WriteStartElement("Jobs");
            if (!String.IsNullOrEmpty(mCompositionJob.OutputTargetName))
                writer.WriteAttributeString("target", mCompositionJob.OutputTargetName);
            foreach (CompositionMember member in mCompositionJob.Members)
            {
                writer.WriteStartElement("Job");
                // The member's path, written relative to the composition job's path.
                String relativePath = FileUtil.RelativePath(mPath, System.IO.FileAttributes.Normal, member.Path, System.IO.FileAttributes.Normal);
                writer.WriteAttributeString("path", relativePath);
                // A member whose role is Infer, or whose Build is false, gets no role or build
                // attribute, so only those non-default settings show up on the element.
                if (member.Role != CompositionRole.Infer)
                    writer.WriteAttributeString("role", RoleToString(member.Role));
                // XmlConvert writes the lowercase XML boolean, so this attribute always reads
                // build="true".
                if (member.Build)
                    writer.WriteAttributeString("build", XmlConvert.ToString(member.Build));
                if (!String.IsNullOrEmpty(member.TargetName))
                    writer.WriteAttributeString("target", member.TargetName);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        private static String RoleToString(CompositionRole role)
        {
            switch (role)
            {
                case CompositionRole.Shell:
                    return "shell";
                case CompositionRole.Parcel:
                    return "parcel";
                default:
                    return "infer";
            }
        }

        /// <summary>
        /// Writes the <c>MergeSettings</c> element. Its title and discovery flag become attributes,
        /// and the raw spec becomes nested <c>Group</c>/<c>TOC</c> elements.
        /// </summary>
        private void WriteMergeSettings(XmlWriter writer)
        {
            // When HasMergeSettings is false, neither the title, the discover flag nor the spec is
            // written, even if they hold values.
            if (!mCompositionJob.HasMergeSettings)
                return;

            writer.WriteStartElement("MergeSettings");
            if (!String.IsNullOrEmpty(mCompositionJob.MergeTitle))
                writer.WriteAttributeString("title", mCompositionJob.MergeTitle);
            if (mCompositionJob.Discover)
                writer.WriteAttributeString("discover", XmlConvert.ToString(mCompositionJob.Discover));
            WriteSpecNodes(writer, mCompositionJob.Spec);
            writer.WriteEndElement();
        }

        private void WriteSpecNodes(XmlWriter writer, System.Collections.Generic.List<CompositionSpecNode> nodes)
        {
            foreach (CompositionSpecNode node in nodes)
            {
                // Containers become TOC elements and recurse into their children; every other node
                // becomes a leaf Group element.
                if (node.IsContainer)
                {
                    writer.WriteStartElement("TOC");
                    writer.WriteAttributeString("name", node.Name);
                    // Only a title that differs from the name is written.
                    if (!String.IsNullOrEmpty(node.Title) && !String.Equals(node.Title, node.Name, StringComparison.Ordinal))
                        writer.WriteAttributeString("title", node.Title);
                    WriteSpecNodes(writer, node.Children);
                    writer.WriteEndElement();
                }
                else
                {
                    writer.WriteStartElement("Group");
                    writer.WriteAttributeString("name", node.Name);
                    // Unlike a TOC, a Group keeps its title even when it equals its name, so a
                    // group named "Intro" with title "Intro" gets both attributes.
                    if (!String.IsNullOrEmpty(node.Title))
                        writer.WriteAttributeString("title", node.Title);
                    writer.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Writes the <c>Destination</c> element with the deploy setting name. When the job carries
        /// inline definitions (<see cref="CompositionJob.InlineDeploySettings"/>), they are written
        /// inside the element.
        /// </summary>
        private void WriteDestination(XmlWriter writer)
        {
            Boolean hasInline = mCompositionJob.InlineDeploySettings != null && mCompositionJob.InlineDeploySettings.Count > 0;
            // The element is skipped only when both the name and the inline definitions are
            // absent; with inline definitions but no name, the name attribute is written with an
            // empty value.
            if (String.IsNullOrEmpty(mCompositionJob.DeployTargetName) && !hasInline)
                return;

            writer.WriteStartElement("Destination");
            writer.WriteAttributeString("name", mCompositionJob.DeployTargetName);
            if (hasInline)
                mCompositionJob.InlineDeploySettings.Serialize(writer);
            writer.WriteEndElement();
        }
    }
}
