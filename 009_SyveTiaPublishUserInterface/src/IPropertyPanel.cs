/*
 * A panel for the properties of one Rule, plus additional rules, within a category. Properties are
 * read, set and removed by name as strings, each with a ValueSource, alongside InitializeValues,
 * Save and a PropertyChangedEvent.
 */
using System;
using SyveTia.Publish.Core.Project;

namespace SyveTia.Publish.UserInterface
{
    public interface IPropertyPanel
    {
        string Category { get; }
        Rule Rule { get; set; }
        Rule[] AdditionalRules { get; set; }
        SyveTia.Publish.UserInterface.Dialogs.IProjectWindow ProjectWindow { get; set; }
        SyveTia.Publish.Core.FormatTraitInfo.IRuleTraitDictionary Traits { get; set; }

        event EventHandler PropertyChangedEvent;

        void InitializeValues();
        void Save();
        void RemoveProperty( string propertyName );
        void SetProperty( string propertyName, string value, SyveTia.Publish.Core.Project.ValueSource source );
        string GetPropertyValue( string propertyName );
        SyveTia.Publish.Core.Project.ValueSource GetPropertySource( string propertyName );
    }
}
