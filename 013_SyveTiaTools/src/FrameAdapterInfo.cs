/*
 * Collects the Name of each install that FrameMaker.FrameUtils.GetAvailableFrameInstalls reports
 * into a string list.
 */
using System.Collections.Generic;

namespace SyveTia.Tools
{
    public class FrameAdapterInfo
    {

        public static List<string> GetVersions() {

            // Stays null when the lookup returns null or an empty collection, so callers get null
            // rather than an empty list.
            List<string> list = null;

            FrameMaker.FrameAppInfoCollection matches = FrameMaker.FrameUtils.GetAvailableFrameInstalls();

            if (matches != null && matches.Count > 0) {
                list = new List<string>();
                foreach (FrameMaker.FrameAppInfo info in matches) {
                    list.Add(info.Name);
                }
            }

            return list;
        }
    }
}
