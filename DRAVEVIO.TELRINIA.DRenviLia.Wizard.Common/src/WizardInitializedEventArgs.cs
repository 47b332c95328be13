/*
 * Event arguments that carry a single, settable PrerequisiteResult to the handlers of the event.
 */
using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Setting.Prerequisite;
using System;

namespace DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common
{
    public class WizardInitializedEventArgs : EventArgs
    {
        public PrerequisiteResult PrerequisiteResult { get; set; }
    }
}
