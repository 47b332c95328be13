/*
 * Declares a three-value enum of install stages in this namespace, alongside an identically named
 * enum in the Install view namespace.
 */
namespace DRAVEVIO.TELRINIA.DRenviLia.Maintenance.Pages.Model
{
    #region Namespace Reference

    using System;
    using System.Windows;

    using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common;
    using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlModel;
    using DRAVEVIO.TELRINIA.DRenviLia.Utilities;
    using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.Engine;
    using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.Controls;
    using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.View.ReleaseNotesEditor;
    #endregion
    #region Enum

    /// <summary>
    /// Members get the default values 0, 1 and 2 in declaration order, so any stored or cast value
    /// depends on that order.
    /// </summary>
    public enum InstallSteps
    {
        PackageIntegrityCheck,
        ExtractOperation,
        Install
    }
    #endregion
}
