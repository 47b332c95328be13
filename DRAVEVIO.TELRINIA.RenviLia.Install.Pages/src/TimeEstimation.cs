/*
 * Per-package estimated durations for download, integrity, extraction, installation and uninstall,
 * plus an enum naming the same five actions.
 */
namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages
{
    public class TimeEstimation
    {
        public string Id { get; set; }

        public string Version { get; set; }

        public string Name { get; set; }

        public double DownloadTime { get; set; }

        public double ExtractionTime { get; set; }

        public double IntegrityTime { get; set; }

        public double InstallationTime { get; set; }

        public double UninstallTime { get; set; }
    }

    /// <summary>
    /// Members take implicit values 0 to 4 in declared order, so reordering them changes any stored
    /// or cast numeric value.
    /// </summary>
    public enum TimeEstimationActionType
    {
        Download,
        Integrity,
        Extract,
        Install,
        Uninstall
    }
}
