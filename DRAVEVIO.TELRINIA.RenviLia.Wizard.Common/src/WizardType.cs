/*
 * Lists the kinds of wizard, numbered up from Start at 0.
 */
using System;

namespace DRAVEVIO.TELRINIA.RenviLia.Wizard.Common
{
    public enum WizardType
    {
        Start = 0,
        Option,
        License,
        Progress,
        Finish,
        NoWizard
    }
}
