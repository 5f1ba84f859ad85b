/*
 * Platform codes in which each _Temporary member equals its base platform's value plus six.
 */
#pragma warning disable CS1591

namespace SyveTia.License
{
    public enum Platforms
    {
        All = 0,
        UNIX = 1,
        Windows = 2,
        Macintosh = 3,
        All_Temporary = 6,
        UNIX_Temporary = 7,
        Windows_Temporary = 8,
        Macintosh_Temporary = 9,
    }
}
