/*
 * Picks a small icon for a file path: the shell icon added through ImageListManager when the file
 * exists, otherwise the bundled missing-file image.
 */
using System.Drawing;
using SyveTia.Common.InfragisticsNA.Resources;
using SyveTia.Common.Util;
using SyveTia.Common.WinUI.Util;

namespace SyveTia.Common.InfragisticsNA
{
	internal static class ResourceUtil
	{
		public static Image GetFileIcon(string path)
		{
			Image fileIcon;
			if (LongPathIO.FileExists(path))
			{
                fileIcon = ImageListManager.AddFileIcon(path, IconSize.SmallIcon);
            }
			else
			{
                fileIcon = Icons.MissingFile;
            }
			return fileIcon;
		}
	}
}
