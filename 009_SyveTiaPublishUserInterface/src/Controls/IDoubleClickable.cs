/*
 * Something that reacts to a double click through OnDoubleClick.
 */
using SyveTia.Publish.Core.Files;

namespace SyveTia.Publish.UserInterface.Controls
{
    interface IDoubleClickable
    {
        void OnDoubleClick();
    }
}
