/*
 * Decides whether a file's document takes part in the build of one format target, and caches each
 * answer by group and document ID. Member returns a cached answer when there is one. Otherwise it
 * looks up the group and then the document, and yields true only when the document is both
 * included and processed for the target.
 */
using System;
using System.Collections.Generic;

using SyveTia.Common.Xml.Files;
using SyveTia.Publish.Core.Project;

namespace SyveTia.Publish.Core.Engine
{
    class ProjectMembership
    {
        #region Interface
        public ProjectMembership(Project.Project project, FormatTarget formatTarget)
        {
            this.mProject = project;
            this.mFormatTarget = formatTarget;
            this.mInProject = new Dictionary<string, bool>(StringComparer.Ordinal);
        }

        public bool Member(IFile file)
        {
            bool result = false;

            // For group "g1" and document "d7" the key is "g1:d7". The ordinal comparer makes it
            // case-sensitive.
            string key = string.Format("{0}:{1}", file.GroupID, file.DocumentID);
            if (this.mInProject.ContainsKey(key))
            {
                result = this.mInProject[key];
            }
            else
            {
                Project.Documents.Group doc_group = this.mProject.GroupManager.GetGroupByID(file.GroupID);
                if (doc_group != null)
                {
                    Project.Documents.Document doc = doc_group.GetDocumentByID(file.DocumentID);
                    if (doc != null)
                    {
                        if (doc.IsIncluded(this.mFormatTarget) && doc.Process(this.mFormatTarget))
                        {
                            result = true;
                        }
                    }
                }
                // False results are cached as well, so a missing group or document is looked up
                // only once. Nothing is ever removed, so later project changes are not seen by
                // this instance.
                this.mInProject.Add(key, result);
            }

            return result;
        }

        #endregion

        #region Data
        private Project.Project mProject;
        private Project.FormatTarget mFormatTarget;
        private Dictionary<string, bool> mInProject;
        #endregion
    }
}
