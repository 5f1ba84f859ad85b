/*
 * Declares PropertyKeys with the explicit values 10 to 13. It also declares a property control
 * that carries the ValueSource of its value, raises ValueSourceChanged and can show or hide an
 * inherited control.
 */
using System;
using SyveTia.Publish.Core;
using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.UserInterface.Properties;
using System.Windows.Forms;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Controllers;

namespace SyveTia.Publish.UserInterface
{
    public enum PropertyKeys
    {
        Value = 10,
        ValueSource = 11,
        FormatTrait = 12,
        Project = 13
    }

    public interface IInheritedPropertyControl : IPropertyControl
    {
        bool DisplayInheritedControl { get; set; }
        event EventHandler ValueSourceChanged;
        SyveTia.Publish.Core.Project.ValueSource PropertySource { get; set; }
    }
}
