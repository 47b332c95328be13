namespace DRAVEVIO.TELRINIA.RenviLia.CleanupTool
{
    using System;
    using System.Text;
    using System.Windows.Forms;

    using DRAVEVIO.TELRINIA.RenviLia.CleanupTool.View;

    using DRAVEVIO.TELRINIA.GAC.Utilities;
    using DRAVEVIO.TELRINIA.GAC.Utilities.Logging;

    /// <summary>
    /// Runs either a silent cleanup or the window, never both; which one is chosen by the parsed
    /// command-line arguments.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// This is the entry point of any windows based or console based application.
        /// There can only be one entry point for an application.
        /// Through this entry point the control is passed from the application to its host.
        /// </summary>
        [STAThread()]
        private static void Main(string[] cmdLineArgs)
        {
            // The header is written first so every run, silent or windowed, starts with a marked
            // block in the detailed log.
            StartWritingToLogFile();

            // this code will make the buttons/labels in the application have rounded edges for their corners
            Application.EnableVisualStyles();

            // Must be called before any window is created, otherwise Windows Forms throws.
            Application.SetCompatibleTextRenderingDefault(false);

            // With no arguments the silent flag keeps its default, which leads to the window.
            if (cmdLineArgs.Length != 0)
            {
                CleanUpUtility.ResolveSilentArguments(cmdLineArgs);
            }

            if (CleanUpUtility.isSilentActivity)
            {
                CleanUpUtility cleanUp = new CleanUpUtility();
                cleanUp.StartSilentCleanUp();
            }
            else
            {
                Application.Run(new CleanUpForm());
            }
        }

        public static void StartWritingToLogFile()
        {
            //Create a log entry in the log file describing where the execution began.
            StringBuilder message = new StringBuilder();
            message.Append(Environment.NewLine);
            message.Append(new string('*', 100));
            message.Append(Environment.NewLine);
            message.Append("Product Name: " + Application.ProductName);
            message.Append(Environment.NewLine);
            message.Append("Product Version: " + Application.ProductVersion);
            message.Append(Environment.NewLine);
            message.Append("Date of Event: " + DateTime.Now.ToString());
            message.Append(Environment.NewLine);

            try
            {
                // Failures while reading system details are ignored so the header is still logged
                // with the product lines it already has.
                string operatingSystemType = (Environment.Is64BitOperatingSystem) ? "64-bit Operating System" : "32-bit Operating System";

                message.Append("System Type: " + operatingSystemType);
                message.Append(Environment.NewLine);

                // This is the runtime CLR version, not the framework release, so 4.8 shows as a
                // 4.0.30319-style number.
                message.Append(".NET version: " + Environment.Version.ToString());
                message.Append(Environment.NewLine);
            }
            catch { }

            message.Append(new string('*', 100));

            Log.Detailed.LogInformation(message.ToString());
        }
    }
}
