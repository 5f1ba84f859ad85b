/*
 * Gives composition a format object together with its name.
 */
using SyveTia.Publish.Core.Format;

namespace SyveTia.Publish.Core.Composition
{
    public interface IComposeFormatContext
    {
        IFormat Format
        {
            get;
        }

        string FormatName
        {
            get;
        }
    }
}
