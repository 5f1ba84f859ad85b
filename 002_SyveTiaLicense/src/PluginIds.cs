/*
 * Integer identifiers for the two tool adapter plugins.
 */
#pragma warning disable CS1591

namespace SyveTia.License
{
    public enum PluginIds
    {
        WordToolAdapter = 1,
        FrameToolAdapter = 2,
    }
}
