/*
 * Starts the cleanup tool by writing a header block to the summary and detailed logs. It then
 * either shows the CleanUpTool form or runs CleanUpUtility.StartCleanUp with no window. Which of
 * the two runs depends on the static CleanUpUtility.isSilentActivity flag, which is read only
 * after any command-line arguments have gone to ResolveSilentArguments.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.TELRINIA.DRenviLia.CleanupTool.Properties;
using DRAVEVIO.TELRINIA.DRenviLia.Logging;

namespace DRAVEVIO.TELRINIA.DRenviLia.CleanupTool
{    
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] cmdLineArgs)
        {
            // Start log to file so that our functions can log to file
            // even before launching into the GUI
            StartWritingToLogFile();

            // Both visual-style calls come before Application.Run, because text rendering must be
            // set before the first window is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            
            // With no arguments the flag is not touched, so the form opens unless isSilentActivity
            // is already true.
            if (cmdLineArgs.Length > 0)
            {
                CleanUpUtility.ResolveSilentArguments(cmdLineArgs);
            }

            if (!CleanUpUtility.isSilentActivity)
            {
                Application.Run(new CleanUpTool());
            }
            else
            {
                // The silent path runs no message loop: cleanup runs on the main thread, and Main
                // returns when StartCleanUp does.
                CleanUpUtility cleanUp = new CleanUpUtility();
                cleanUp.StartCleanUp();
            }           
        }
        
        
        /// <summary>
        /// This functions starts logging of any messages generated from 
        /// any utility to a log file.
        /// </summary>
        public static void StartWritingToLogFile()
        {            
            // Log to file
            System.Text.StringBuilder message = new System.Text.StringBuilder();

            message.Append(Environment.NewLine);
            // A line of 100 asterisks opens each run's block, and another closes it, so repeated
            // runs in one log stay apart.
            message.Append(new string('*', 100));
            message.Append(Environment.NewLine);

            message.Append("Product Name: " + Application.ProductName);
            message.Append(Environment.NewLine);

            message.Append("Product Version: " + Application.ProductVersion);
            message.Append(Environment.NewLine);

            message.Append("Date of Event: " + DateTime.Now.ToString());               
            message.Append(Environment.NewLine);

            // Any exception while reading OS bitness or the runtime version is swallowed, so the
            // header is still logged without those lines.
            try
            {
                string osType = System.Environment.Is64BitOperatingSystem ? "64-bit Operating System" : "32-bit Operating System";
                message.Append("System Type: " + osType);
                message.Append(Environment.NewLine);

                string dotNetVersion = Environment.Version.ToString();
                message.Append(".NET version: " + dotNetVersion);
                message.Append(Environment.NewLine);
            }
            catch { }

            
            message.Append(new string('*', 100));

            // Log to file
            Log.Summary.LogInformation(message.ToString());
            // The same header goes to both logs, so either one shows the product version and
            // system that produced the entries after it.
            Log.Detailed.LogInformation(message.ToString());
        }                        
    }
}
