/*
 * Describes one directory of formats together with its type. It answers three questions: which
 * formats the directory holds, where a format's definition file lives, and how the format's URI
 * schemes map to directories. A format is a subdirectory holding a format.wwfmt file, and for the
 * Project type a sibling directory with the ".base" suffix is also consulted. CreateUriMapper
 * layers the wwformat, wwtransform, wwhelper and wwadapter schemes over a base mapper, listing
 * format-specific directories before library-wide shared ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SyveTia.Common;
using SyveTia.Common.Util;
using SyveTia.Common.Xml.Resolver;
using SyveTia.Publish.Core.Files;
using SyveTia.Tools;

namespace SyveTia.Publish.Core.Format
{
    internal sealed class FormatLibraryInfo : IFormatLibraryInfo, IComparable
    {
        private string mLibraryPath;
        private FormatType mLibraryType;

        /// <summary>
        /// Subdirectory names used both inside each format and at the library root. Format also
        /// uses the Shared name as the target when copying transforms.
        /// </summary>
        public static readonly string HelpersDirectoryName = "Helpers";
        public static readonly string SharedTransformsDirectoryName = "Shared";

        public FormatLibraryInfo(string libraryPath, FormatType libraryType)
        {
            this.mLibraryPath = libraryPath;
            this.mLibraryType = libraryType;
        }

        #region IFormatLibraryInfo

        public string LibraryPath
        {
            get { return mLibraryPath; }
        }

        public FormatType LibraryType
        {
            get { return mLibraryType; }
        }

        /// <summary>
        /// Hashes the library path alone, using the string's own case-sensitive hash.
        /// </summary>
        public override int GetHashCode()
        {
            return mLibraryPath.GetHashCode();
        }

        /// <summary>
        /// Compares the other path to this one, reversing the usual order, so sorting puts
        /// libraries in descending path order: this "A" against other "B" gives a positive result.
        /// Anything that is not an IFormatLibraryInfo, null included, gives -1.
        /// </summary>
        public int CompareTo(object obj)
        {
            int result = -1;
            IFormatLibraryInfo other = (obj as IFormatLibraryInfo);
            if (other != null)
            {
                result = string.Compare(other.LibraryPath, this.mLibraryPath, StringComparison.OrdinalIgnoreCase);
            }
            return result;
        }

        /// <summary>
        /// Each immediate subdirectory that contains a format.wwfmt file becomes one FormatInfo
        /// named after that directory, with this library's type. A directory named X.base that
        /// holds a definition is listed under the name X.base. A missing library directory gives an
        /// empty collection.
        /// </summary>
        public IFormatInfoCollection GetFormatInfoCollection()
        {
            FormatInfoCollection result = new FormatInfoCollection();
            if (LongPathIO.DirectoryExists(this.mLibraryPath))
            {
                string[] formatPaths = LongPathIO.GetDirectories(this.mLibraryPath);
                foreach (string formatPath in formatPaths)
                {
                    string[] formatDefPaths = LongPathIO.GetFiles(formatPath, "format.wwfmt");
                    foreach (string formatDefPath in formatDefPaths)
                    {
                        string formatName = Path.GetFileName(formatPath);
                        // the first occurence of the format name is the one we use
                        // the last occurence would be the first in the list when a path is prepended
                        // (as is the case in the ToolImporter)
                        if (result.ContainsKey(formatName) == false)
                        {
                            FormatInfo info = new FormatInfo(formatName, this.mLibraryType);
                            result.Add(info);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Tries &lt;library&gt;\&lt;name&gt;\format.wwfmt, then
        /// &lt;library&gt;\&lt;name&gt;.base\format.wwfmt, and returns the first one that is a
        /// rooted path to an existing file, or null. A relative library path therefore always gives
        /// null, since both candidates are relative.
        /// </summary>
        public string GetFormatDefinitionPath(FormatInfo formatInfo)
        {
            string result = null;

            // check the format directory first
            string possibleBaseFormatDefinitionPath = PathWithCaching.Combine(PathWithCaching.Combine(this.mLibraryPath, formatInfo.Name), "format.wwfmt");
            if (Path.IsPathRooted(possibleBaseFormatDefinitionPath) &&
               LongPathIO.FileExists(possibleBaseFormatDefinitionPath))
            {
                result = possibleBaseFormatDefinitionPath;
            }
            else
            {
                // else check the ".base" directory
                possibleBaseFormatDefinitionPath = PathWithCaching.Combine(PathWithCaching.Combine(this.mLibraryPath, formatInfo.Name + ".base"), "format.wwfmt");
                if (Path.IsPathRooted(possibleBaseFormatDefinitionPath) &&
                   LongPathIO.FileExists(possibleBaseFormatDefinitionPath))
                {
                    result = possibleBaseFormatDefinitionPath;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null unless the library is of Project type or &lt;library&gt;\&lt;name&gt;
        /// exists. A non-project format that exists only as a .base directory therefore gets no
        /// mapper.
        /// </summary>
        public IUriMapper CreateUriMapper(FormatInfo formatInfo, IUriMapper baseUriMapper)
        {
            UriSchemeMapper result = null;

            // the format's library must be located in the base directory
            // or in the user library with a ".base" suffix
            bool valid = false;
            if (this.mLibraryType == FormatType.Project)
            {
                valid = true;
            }
            else if(LongPathIO.DirectoryExists(PathWithCaching.Combine(this.mLibraryPath, formatInfo.Name)))
            {
                valid = true;
            }

            if (valid)
            {
                // The Uri constructors below need an absolute library path; a relative one throws
                // UriFormatException.
                result = new UriSchemeMapper(baseUriMapper);

                // add the wwformat scheme
                // add both base and .base default locations if appropriate
                List<Uri> baseUris = new List<Uri>();
                // Every base URI names a file called dummy.component inside a directory rather
                // than the directory itself. Each scheme's list runs from the format's own
                // directory to the shared ones.
                baseUris.Add(new Uri(PathWithCaching.Combine(this.mLibraryPath, PathWithCaching.Combine(formatInfo.Name, "dummy.component"))));
                // Only project libraries add the .base format directory, placed after the format's
                // own directory.
                if (LibraryType == FormatType.Project)
                {
                    baseUris.Add(new Uri(PathWithCaching.Combine(this.mLibraryPath, PathWithCaching.Combine(formatInfo.Name + ".base", "dummy.component"))));
                }
                result.RegisterSchemeBaseUris("wwformat", baseUris);

                // add the wwtransform scheme
                baseUris = new List<Uri>();
                // Transforms are listed as the format's Shared directory, then the library-wide
                // Shared directory, then, for projects only, the .base format's Shared directory.
                baseUris.Add(new Uri(PathWithCaching.Combine(this.mLibraryPath, PathWithCaching.Combine(formatInfo.Name, PathWithCaching.Combine(FormatLibraryInfo.SharedTransformsDirectoryName, "dummy.component")))));
                baseUris.Add(new Uri(PathWithCaching.Combine(this.mLibraryPath, PathWithCaching.Combine(FormatLibraryInfo.SharedTransformsDirectoryName, "dummy.component"))));
                if (LibraryType == FormatType.Project)
                {
                    baseUris.Add(new Uri(PathWithCaching.Combine(this.mLibraryPath, PathWithCaching.Combine(formatInfo.Name + ".base", PathWithCaching.Combine(FormatLibraryInfo.SharedTransformsDirectoryName, "dummy.component")))));
                }
                result.RegisterSchemeBaseUris("wwtransform", baseUris);

                // add the wwhelper scheme
                baseUris = new List<Uri>();
                // Helpers and adapters get no .base entry for any library type.
                baseUris.Add(new Uri(PathWithCaching.Combine(this.mLibraryPath, PathWithCaching.Combine(formatInfo.Name, PathWithCaching.Combine(FormatLibraryInfo.HelpersDirectoryName, "dummy.component")))));
                baseUris.Add(new Uri(PathWithCaching.Combine(this.mLibraryPath, PathWithCaching.Combine(FormatLibraryInfo.HelpersDirectoryName, "dummy.component"))));
                result.RegisterSchemeBaseUris("wwhelper", baseUris);

                // add the wwadapter scheme
                baseUris = new List<Uri>();
                baseUris.Add(new Uri(PathWithCaching.Combine(this.mLibraryPath, PathWithCaching.Combine(formatInfo.Name, PathWithCaching.Combine(ToolFactory.AdaptersDirectoryName, "dummy.component")))));
                baseUris.Add(new Uri(PathWithCaching.Combine(this.mLibraryPath, PathWithCaching.Combine(ToolFactory.AdaptersDirectoryName, "dummy.component"))));
                result.RegisterSchemeBaseUris("wwadapter", baseUris);
            }

            return result;
        }

        #endregion
    }
}
