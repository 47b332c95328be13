/*
 * Lists the three install stages: package integrity check, extraction, then install.
 */
using System.Diagnostics.CodeAnalysis;
using DRAVEVIO.TELRINIA.RenviLia.Core;
using DRAVEVIO.TELRINIA.RenviLia.Setups;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.WinForms;
using DRAVEVIO.TELRINIA.RenviLia.DownloadManager;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.View;
using DRAVEVIO.TELRINIA.RenviLia.Utilities.WinForms;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.OfflineUpdate;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;

namespace DRAVEVIO.TELRINIA.RenviLia.Maintenance.Pages.Model
{
    /// <summary>
    /// Without explicit values the members number 0, 1 and 2 in listed order, so reordering them
    /// changes those numbers.
    /// </summary>
    public enum InstallSteps
    {
        PackageIntegrityCheck,
        ExtractOperation,
        Install
    }
}
