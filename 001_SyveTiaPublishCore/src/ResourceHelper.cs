/*
 * Maps project file extensions to display strings and looks up format-trait strings from an
 * embedded resource table. The static constructor registers that table with the shared
 * ResourceManager under FormatTraitKey before any member runs, so GetFormatTraitString can read it
 * by that key.
 */
using System;
using System.Reflection;
using System.Resources;
using SyveTia.Common;

namespace SyveTia.Publish.Core
{
    public class ResourceHelper : ResourcesBase
    {
        private const string FormatTraitKey = "FormatTraitInfo Strings";
        private const string FormatTraitResourcePath = @"FormatTraitInfoStrings";

        static ResourceHelper()
        {
            LoadResources();
        }

        public static string GetStringForExtension(string extension)
        {
            string retVal = string.Empty;
            // Comparisons are ordinal and ignore case. Both express project extensions map to the
            // same WrpFile string, and any unmatched extension gets the generic Project string.
            if (String.Compare(extension, Project.Project.ProjectFileExtension, StringComparison.OrdinalIgnoreCase) == 0)
            {
                retVal = Resources.SpecialStrings.WepFile;
            }
            else if (String.Compare(extension, Project.Project.StationeryFileExtension, StringComparison.OrdinalIgnoreCase) == 0)
            {
                retVal = Resources.SpecialStrings.WspFile;
            }
            else if (String.Compare(extension, Project.Project.ExpressProjectExtension, StringComparison.OrdinalIgnoreCase) == 0)
            {
                retVal = Resources.SpecialStrings.WrpFile;
            }
            else if (String.Compare(extension, Project.Project.ExpressTempProjectExtension, StringComparison.OrdinalIgnoreCase) == 0)
            {
                retVal = Resources.SpecialStrings.WrpFile;
            }
            else if (String.Compare(extension, Project.Project.StandaloneStationeryExtension, StringComparison.OrdinalIgnoreCase) == 0)
            {
                retVal = Resources.SpecialStrings.WxspFile;
            }
            else
            {
                retVal = Resources.SpecialStrings.Project;
            }

            return retVal;
        }

        public static string GetFormatTraitString(string resourceID)
        {
            // A null resourceID throws NullReferenceException from the ToString call.
            return ResourceManager.LoadString(FormatTraitKey, resourceID.ToString());
        }


        private static void LoadResources()
        {
            LoadResource(FormatTraitKey, FormatTraitResourcePath);
        }

        private static void LoadResource(string key, string relativeResourcePath)
        {
            // Builds the embedded resource name from the namespace, e.g.
            // "SyveTia.Publish.Core.Resources.FormatTraitInfoStrings".
            string path = (typeof(ResourceHelper).Namespace) + ".Resources." + relativeResourcePath;
            // Loads the manifest resource named above from the calling assembly and registers it
            // under key.
            ResourceManager.LoadResourceFile(key, path, System.Reflection.Assembly.GetCallingAssembly());
        }
    }// class ResourceHelper
} // namespace SyveTia.Publish.Core
