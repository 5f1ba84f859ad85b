/*
 * Combinable bit flags mirroring the Windows shell SLGP values for getting a link's path.
 */
namespace SyveTia.Common.Windows.File {
    [System.FlagsAttribute()]
    public enum SLGP_FLAGS {
        SLGP_SHORTPATH = 0x1,
        SLGP_UNCPRIORITY = 0x2,
        SLGP_RAWPATH = 0x4,
    }
}
