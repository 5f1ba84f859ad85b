/*
 * Integer identifiers for licensed applications; ePublisher, value 1, is the only member.
 */
#pragma warning disable CS1591

namespace SyveTia.License
{
    public enum ApplicationIds
    {
        ePublisher = 1,
    }
}
