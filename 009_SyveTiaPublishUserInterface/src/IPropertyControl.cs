/*
 * A control for one named property with a string value. Initialize takes a dictionary of values
 * and returns a bool, and BeginInitialize and EndInitialize bracket setup.
 */
using System.Collections;
using System.Windows.Forms;
using SyveTia.Publish.UserInterface.Controllers;

namespace SyveTia.Publish.UserInterface
{
    public interface IPropertyControl
    {
        string PropertyName { get; set; }
        string PropertyValue { get; set; }
        bool PersistValue { get; set; }
        bool Enabled { get; set; }
        bool InnerControlsEnabled { get; set; }

        IPropertyPanel Panel { get; }

        bool Initialize( IDictionary values );

        void Reset();

        void BeginInitialize();
        void EndInitialize();
    }
}
