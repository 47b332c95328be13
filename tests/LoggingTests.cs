/*
 * Checks where a LogSource writes its entries among the .log files of LogFileManager's log
 * directory. Each test tags its entries with a fresh GUID and finds the files holding them by that
 * text, so earlier runs' entries are not counted.
 */
using System;
using System.IO;
using System.Linq;
using DRAVEVIO.SolbeBex.Installer.Logging;
using Xunit;

namespace DRAVEVIO.Tests
{
    /// <summary>
    /// Logging (016 Logging): a part's log source, made the way every part's Log class makes it,
    /// writes its entries into the log folder. A new source name keeps configured levels out.
    /// </summary>
    public class LoggingTests
    {
        private static string[] LogFilesHolding(string text)
        {
            // Reads each .log file whole; a file matches if the text appears anywhere in it.
            return Directory.GetFiles(LogFileManager.GetLogDirectory(), "*.log").Where(file => File.ReadAllText(file).Contains(text)).ToArray();
        }

        [Fact]
        public void ASummaryEntryIsWrittenToTheSummaryAndDetailedLogs()
        {
            string text = Guid.NewGuid().ToString();

            new LogSource("Tests" + text, "Brief summary of activity", LogSource.SUMMARY).LogError(new InvalidOperationException(text), "Failed {0}", 1);

            string[] files = LogFilesHolding(text);
            // Exactly two: the summary file and the detailed file, told apart by name suffix
            // below.
            Assert.Equal(2, files.Length);
            Assert.Contains(files, file => file.EndsWith(LogSource.SUMMARY + ".log"));
            Assert.Contains(files, file => file.EndsWith(LogSource.DETAILED + ".log"));
        }

        [Fact]
        public void VerboseEntriesAreLeftOutAtTheDefaultLevel()
        {
            string text = Guid.NewGuid().ToString();
            // A fresh source name means no configured level applies, so the default level decides.
            LogSource source = new LogSource("Tests" + text, "Detailed activity", LogSource.DETAILED);

            source.LogVerbose("verbose " + text);
            source.LogInformation("information " + text);

            // Single() fails if neither entry, or more than one file, holds the text.
            string log = File.ReadAllText(LogFilesHolding(text).Single());
            Assert.DoesNotContain("verbose " + text, log);
            Assert.Contains("information " + text, log);
        }
    }
}
