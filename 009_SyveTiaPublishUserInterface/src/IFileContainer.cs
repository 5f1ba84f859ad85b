/*
 * Exposes a selected-item count and a ForEach that passes strings to an action.
 */
using System;
using System.Windows.Forms;
using SyveTia.Publish.Core.Project;

namespace SyveTia.Publish.UserInterface
{
    public interface IFileContainer
    {
        int SelectedCount { get; }
        void ForEach( Action<String> action );
    }
}
