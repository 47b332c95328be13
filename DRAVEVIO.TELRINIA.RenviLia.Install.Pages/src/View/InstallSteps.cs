/*
 * Declares the same three install stages again, for the view namespace.
 */
using System.Diagnostics.CodeAnalysis;
using DRAVEVIO.TELRINIA.RenviLia.Setups;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.WinForms;
using DRAVEVIO.TELRINIA.RenviLia.Utilities.WinForms;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;

namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.View
{
    /// <summary>
    /// This is a distinct type from the model enum, and a cast between them maps by number, so both
    /// must keep the same order.
    /// </summary>
    public enum InstallSteps
    {
        PackageIntegrityCheck,
        ExtractOperation,
        Install
    }
}
