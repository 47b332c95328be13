/*
 * Backs the license page: it finds the EULA HTML file for the UI language, reads its version, and
 * decides from registry values whether that license was already accepted. The registry holds the
 * license version and an accepted flag. When the EULA version differs from the stored one, the new
 * version is written and acceptance is cleared, so a changed license must be accepted again. The
 * Next button follows IsAcceptedLicense.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using DRAVEVIO.SolbeBex.Installer.Logging;
using DRAVEVIO.SolbeBex.Installer.Pages.Properties;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common;
using DRAVEVIO.SolbeBex.Installer.Pages.View;

namespace DRAVEVIO.SolbeBex.Installer.Pages.Model
{
    [WizardPageView(typeof(LicensePageView))]
    public class LicensePageModel : AbstractPageModel
    {
        /// <summary>
        /// Content read from the EULA data file
        /// </summary>
        public String LicenseDescription
        {
            get;
            private set;
        }

        public String AcceptLicenseText
        {
            get;
            private set;
        }

        public String LicenseHeader
        {
            get;
            private set;
        }

        public static string LicenseDescFilePath
        {
            get;
            private set;
        }

        private static string licDescVersion;
        public static string LicenseVersion
        {
            get { return licDescVersion; }
            set
            {
                licDescVersion = value;
                // Example: the registry holds version 1 as accepted and the file now reports 2, so
                // the stored version becomes 2 and the accept key is reset; an empty value leaves
                // the registry untouched.
                if (!RegistryUtility.Instance.GetValue("version").Equals(licDescVersion) && !string.IsNullOrEmpty(licDescVersion))
                {
                    RegistryUtility.Instance.AddSubkeyValue("version", licDescVersion);
                    Utility.UpdateLicenseAcceptRegKey(false);
                }
            }
        }

        bool showLicenseAlways;
        public bool ShowLicenseAlways
        {
            get { return showLicenseAlways; }
            set
            {
                showLicenseAlways = value;
                // Saved at once as "1" or "0"; the constructor sets the field directly, so
                // creating the page writes nothing under this name.
                RegistryUtility.Instance.AddSubkeyValue("ShowLicenseAlways", showLicenseAlways ? "1" : "0");
            }
        }

        bool isAcceptedLic;
        public bool IsAcceptedLicense
        {
            get { return isAcceptedLic; }
            set
            {
                // Only the in-memory flag changes; the registry accept key is not touched here.
                isAcceptedLic = value;
            }
        }

        public LicensePageModel(WizardWorkflowTypes workflowType)
            : base(workflowType)
        {
            this.PageTitle = Resources.AB_License_Page;

            // The file path is needed to read the version, and acceptance is computed from the
            // registry before the LicenseVersion setter may overwrite the stored version and clear
            // acceptance.
            this.GetLicenseDescriptionFile();

            licDescVersion = Utility.GetLicenseDescVersion(LicensePageModel.LicenseDescFilePath);
            // Accepted only when the accept key is "1", a version was read, and the stored version
            // equals it.
            isAcceptedLic = (RegistryUtility.Instance.GetValue("IsLicenseAccepted").Equals("1") && !string.IsNullOrEmpty(licDescVersion) && RegistryUtility.Instance.GetValue("version").Equals(licDescVersion));
            showLicenseAlways = false;
            LicenseVersion = licDescVersion;
        }

        public override void SetPageFooterBehavior()
        {
            base.SetPageFooterBehavior();
            // Next stays disabled until the license is accepted.
            this.IsEnableNextBtn = this.IsAcceptedLicense;
            if (this.OnPageFooterStateChanged != null)
            {
                this.OnPageFooterStateChanged(this, new PageFooterStateChangedEventArgs(this));
            }
        }

        public override void ResetModelDataToDefault()
        {
            this.IsAcceptedLicense = false;
        }

        public override event EventHandler<PageFooterStateChangedEventArgs> OnPageFooterStateChanged;

        public override void PrepareModelDataInSilentMode()
        {
        }

        private void GetLicenseDescriptionFile()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            var language = culture.TwoLetterISOLanguageName;
            if (language == "zh-CHS")
            {
                language = "zh";
            }

            string licensesDir = Path.Combine(Utility.GetDocPath(), "LicenseTerms");
            if (Directory.Exists(licensesDir))
            {
                // Files are matched by a name ending in the language code, e.g. German gives
                // *de.html; without a match the English file is used, and the first hit wins.
                var files = Directory.GetFiles(licensesDir, "*" + language + ".html");
                if (files.Length == 0)
                {
                    files = Directory.GetFiles(licensesDir, "*en.html");
                }
                if (files.Length != 0)
                {
                    // LicenseDescFilePath is static, so when the folder or a match is missing it
                    // keeps whatever value it already had.
                    LicenseDescFilePath = files[0];
                }
            }
        }
    }
}
