/*
 * Lets status reporters be attached to and detached from a display, each together with its
 * Component.
 */
using System.ComponentModel;
using SyveTia.Publish.UserInterface.Controls;

namespace SyveTia.Publish.UserInterface.Dialogs
{
    public interface IStatusDisplay
    {
        void AddStatusReporter( IStatusReporter reporter, Component component );
        void RemoveStatusReporter( IStatusReporter reporter, Component component );
    }
}
