/*
 * Declares the install stages as an enum: package integrity check, extraction, then install.
 */
namespace DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.View
{
    #region Namespace Reference

    using System.Windows.Controls;

    using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.Common;
    #endregion

    public enum InstallSteps
    {
        PackageIntegrityCheck,
        ExtractOperation,
        Install
    }
}
