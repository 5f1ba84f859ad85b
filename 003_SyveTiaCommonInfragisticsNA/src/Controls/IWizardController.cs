/*
 * Contract for moving a wizard forward, back, to an index, and finishing it.
 */
using System;

namespace SyveTia.Common.InfragisticsNA.Controls
{
    public interface IWizardController
    {
        string WizardTitle { get; }

        bool Next();

        bool Previous();

        int Index { get; set; }

        bool Finish();
    }
}
