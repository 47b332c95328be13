/*
 * Parses INI text, taken from a string or read from a file, into a list of sections in the order
 * each first appears, and writes such sections back out. A section filter picks the sections whose
 * bracketed name contains the given text, compared without regard to case. The dictionary readers
 * and the flat reader are built on the ordered parsers, and the single-value and prefix lookups go
 * through ReadIniFileFlat, ReadIniFile and ReadIniFileOrdered in turn. Section names keep their
 * brackets, and the writers print them unchanged as header lines. Any parse or write failure is
 * rethrown as IniFileException.
 */
using DRAVEVIO.TELRINIA.GAC.Utilities.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.IO.IniFile
{
    /// <summary>
    /// One INI section holding its name in brackets, such as "[Main]", and its entries in file
    /// order; duplicate keys are kept.
    /// </summary>
    public class IniFileSection
    {
        /// <summary>
        /// Entries is created here so the parser can add to it as soon as the section exists.
        /// </summary>
        public IniFileSection()
        {
            this.Entries = new List<KeyValuePair<string,string>>();
        }

        #region Attributes

        /// <summary>
        /// Holds the header with its brackets, or an empty string for lines that come before any
        /// header.
        /// </summary>
        public string SectionName { get; set; }
        /// <summary>
        /// The setter is private, so callers can change the list's contents but cannot replace the
        /// list.
        /// </summary>
        public List<KeyValuePair<string, string>> Entries { get; private set; }

        #endregion Attributes
    }  

    /// <summary>
    /// Keeps no state: every method parses or writes from scratch, and the readers reopen the file
    /// on each call.
    /// </summary>
    public class IniFileUtil
    {
        #region Public methods

        /// <summary>
        /// An empty or null prefix returns every value in the matched sections; the match is
        /// case-sensitive, unlike ReadIniFileValue.
        /// </summary>
        public static List<string> ReadIniFileValuesByPrefix(string iniFilePath, string keyPrefix, string sectionName)
        {
            // The entries of all matched sections are merged first, so the prefix is checked
            // across every section whose name contains sectionName.
            List<KeyValuePair<string, string>> content = ReadIniFileFlat(iniFilePath, sectionName);
            List<string> retVal = new List<string>();

            foreach (var entry in content)
            {
                // For example, prefix "Path" matches the keys "Path1" and "PathX" but not "path1".
                if (string.IsNullOrEmpty(keyPrefix) || entry.Key.StartsWith(keyPrefix))
                {
                    retVal.Add(entry.Value);
                }
            }
            return retVal;
        }

        public static string ReadIniFileValue(string iniFilePath, string key, string sectionName)
        {
            // The filter is a substring match, so "Main" selects "[Main]" and also "[Domain]" or
            // "[MainExtra]".
            var content = ReadIniFileFlat(iniFilePath, sectionName);

            foreach (var entry in content)
            {
                // The key is compared without regard to case, and the first match across all
                // matched sections wins; null means not found.
                if (entry.Key.ToLowerInvariant() == key.ToLowerInvariant())
                {
                    return entry.Value;
                }
            }
            return null;
        }
        /// <summary>
        /// Holds the same data as the ordered list, keyed by bracketed section name.
        /// </summary>
        public static Dictionary<string, List<KeyValuePair<string,string>>> ConvertToDic(string iniFileContent, string sectionName)
        {
            // ToDictionary throws if two section names are equal, which the ordered parser never
            // produces because it merges repeated sections.
            return ConvertToDicOrdered(iniFileContent, sectionName).ToDictionary(s => s.SectionName, s => s.Entries);
        }

        /// <summary>
        /// With an empty or null sectionName every section is returned. A null iniFileContent makes
        /// the StringReader constructor throw, and that error comes back wrapped in
        /// IniFileException.
        /// </summary>
        public static List<IniFileSection> ConvertToDicOrdered(string iniFileContent, string sectionName)
        {
            try
            {
                List<IniFileSection> iniSections = new List<IniFileSection>();
             
                // StringReader.ReadLine splits lines on "\r", "\n" or "\r\n" and drops the line
                // break itself.
                using (StringReader streamReader = new StringReader(iniFileContent))
                {
                    string line = string.Empty;
                    // With no section filter, every line is collected from the first line on,
                    // including lines before any header, which go under an empty section name.
                    var currentSection = string.IsNullOrEmpty(sectionName);
                    // This stays empty until the first header is read, which is why leading lines
                    // are filed under the empty name.
                    var currentSectionName = string.Empty;

                    while ((line = streamReader.ReadLine()) != null)
                    {
                        // Only a "[" in the very first column marks a header, so " [A]" is treated
                        // as an ordinary line, and one without "=" is dropped.
                        if (line.StartsWith("["))
                        {
                            // "[Main]" splits into "Main" and is stored as "[Main]", and "[A][B]"
                            // splits into "A" and "B", so only "[A]" is kept.
                            string[] sectionSubSection = line.Split(new char[] { '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
                            if (sectionSubSection.Length > 0)
                            {
                                // Only the text between the first brackets is kept, so "[A] ;note"
                                // becomes "[A]"; a line of bare "[]" keeps the previous name.
                                currentSectionName = string.Format("[{0}]", sectionSubSection[0]);
                            }
                            // Each header re-decides whether the lines after it are collected; for
                            // example, filter "main" turns collection on at "[Main]" and off again
                            // at "[Other]".
                            if (!string.IsNullOrEmpty(sectionName))
                            {
                                //Should contain sectionName
                                currentSection = currentSectionName.ToLowerInvariant().Contains(sectionName.ToLowerInvariant());
                            }
                        }
                        else
                        {
                            // Lines under sections that did not match the filter are skipped
                            // completely.
                            if (currentSection)
                            {
                                IniFileSection currentIniSection = null;

                                // A linear search by exact name means a repeated header adds its
                                // entries to the section created first, so the section keeps its
                                // first position.
                                foreach(var section in iniSections)
                                {
                                    if (section.SectionName == currentSectionName)
                                    {
                                        currentIniSection = section;
                                        break;
                                    }
                                }

                                // A section is created only when a non-header line reaches it, so
                                // a section with no lines after its header is never returned,
                                // while blank lines create one with no entries.
                                if (currentIniSection == null)
                                {
                                    currentIniSection = new IniFileSection();
                                    currentIniSection.SectionName = currentSectionName;
                                    iniSections.Add(currentIniSection);
                                }
                               
                                // Comment markers are not recognised, so ";a=b" is stored with the
                                // key ";a".
                                string[] entry = line.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);

                                // Lines with no "=" or more than one, such as "a=b=c", are
                                // dropped, as is "key=" because empty parts are removed.
                                if (entry.Length == 2)
                                {
                                    // Key and value are trimmed, so " k = v " is stored as ("k",
                                    // "v").
                                    currentIniSection.Entries.Add(new KeyValuePair<string, string>(entry[0].Trim(), entry[1].Trim()));
                                }
                            }
                        }
                    }
                }

                // If no line matched, the list is empty rather than null.
                return iniSections;
            }
            catch (Exception ex)
            {
                // The resource text is used as it is here, with no path filled in, because the
                // input is a string rather than a file.
                throw new IniFileException(Resources.ERROR_ReadIniFile, ex);
            }
        }

        /// <summary>
        /// Names are unique because the ordered reader merges repeated headers, so ToDictionary
        /// does not throw here.
        /// </summary>
        public static Dictionary<string, List<KeyValuePair<string,string>>> ReadIniFile(string iniFilePath, string sectionName)
        {
            return ReadIniFileOrdered(iniFilePath, sectionName).ToDictionary(s => s.SectionName, s => s.Entries);
        }

        /// <summary>
        /// FileMode.Open makes a missing file throw FileNotFoundException, which the catch below
        /// wraps in IniFileException. The three-argument FileStream constructor shares the file for
        /// reading only, so it cannot open a file another process holds open for writing.
        /// </summary>
        public static List<IniFileSection> ReadIniFileOrdered(string iniFilePath, string sectionName)
        {
            try
            {
                List<IniFileSection> iniSections = new List<IniFileSection>();

                using (FileStream fileStream = new FileStream(iniFilePath, FileMode.Open, FileAccess.Read))
                using (StreamReader streamReader = new StreamReader(fileStream))
                {
                    streamReader.BaseStream.Seek(0, SeekOrigin.Begin);
                    var currentSection = string.IsNullOrEmpty(sectionName);
                    var currentSectionName = string.Empty;

                    // Peek returning -1 marks the end of the file; the parsing rules match
                    // ConvertToDicOrdered.
                    while (streamReader.Peek() > -1)
                    {
                        string line = streamReader.ReadLine();
                        if (line.StartsWith("["))
                        {
                            string[] sectionSubSection = line.Split(new char[] { '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
                            if (sectionSubSection.Length > 0)
                            {
                                currentSectionName = string.Format("[{0}]", sectionSubSection[0]);
                            }
                            if (!string.IsNullOrEmpty(sectionName))
                            {
                                currentSection = currentSectionName.ToLowerInvariant().Contains(sectionName.ToLowerInvariant());
                            }
                        }
                        else
                        {
                            if (currentSection)
                            {
                                IniFileSection currentIniSection = null;

                                foreach (var section in iniSections)
                                {
                                    if (section.SectionName == currentSectionName)
                                    {
                                        currentIniSection = section;
                                        break;
                                    }
                                }

                                if (currentIniSection == null)
                                {
                                    currentIniSection = new IniFileSection();
                                    currentIniSection.SectionName = currentSectionName;
                                    iniSections.Add(currentIniSection);
                                }

                                string[] entry = line.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);

                                if (entry.Length == 2)
                                {
                                    currentIniSection.Entries.Add(new KeyValuePair<string, string>(entry[0].Trim(), entry[1].Trim()));
                                }
                            }
                        }
                    }
                    streamReader.Close();
                    fileStream.Close();
                }
                return iniSections;
            }
            catch (Exception ex)
            {
                // Unlike ConvertToDicOrdered, the path is placed into the error message.
                throw new IniFileException(string.Format(Resources.ERROR_ReadIniFile, iniFilePath), ex);
            }
        }

        /// <summary>
        /// Entries lose their section, so a key defined in two matched sections shows up twice, and
        /// ReadIniFileValue returns whichever comes first.
        /// </summary>
        public static List<KeyValuePair<string, string>> ReadIniFileFlat(string iniFilePath, string sectionName)
        {
            var iniDic = ReadIniFile(iniFilePath, sectionName);
            List<KeyValuePair<string, string>> iniList = new List<KeyValuePair<string,string>>();

            foreach(var keyValuePairList in iniDic.Values)
            {
                iniList.AddRange(keyValuePairList);
            }

            return iniList;
        }



        /// <summary>
        /// Every section, even an empty one, is written as header, entries, then a blank line,
        /// which differs from the list overload.
        /// </summary>
        public static void WriteIniFile(string iniFilePath, Dictionary<string, List<KeyValuePair<string,string>>> iniFileContent)
        {
            try
            {
                // FileMode.Create truncates the file, and keys are expected to already carry their
                // brackets, as the parser stores them.
                using (FileStream fileStream = new FileStream(iniFilePath, FileMode.Create, FileAccess.ReadWrite))
                using (StreamWriter streamWriter = new StreamWriter(fileStream))
                {
                    foreach (string currentSection in iniFileContent.Keys)
                    {
                        streamWriter.WriteLine(currentSection);
                        foreach (var currentEntry in iniFileContent[currentSection])
                        {
                            // Values are written as stored, with no escaping, so a value
                            // containing "=" will be dropped when the file is parsed again.
                            streamWriter.WriteLine(string.Format("{0}={1}", currentEntry.Key, currentEntry.Value));
                        }
                        //Add new line after each section
                        streamWriter.WriteLine();
                    }
                    streamWriter.Close();
                    fileStream.Close();
                }
            }
            catch (Exception ex)
            {
                throw new IniFileException(string.Format(Resources.ERROR_WriteIniFile, iniFilePath), ex);
            }
        }

        /// <summary>
        /// Same layout as the overload above; the inner dictionary allows only one entry per key
        /// within a section.
        /// </summary>
        public static void WriteIniFile(string iniFilePath, Dictionary<string, Dictionary<string, string>> iniFileContent)
        {
            try
            {
                using (FileStream fileStream = new FileStream(iniFilePath, FileMode.Create, FileAccess.ReadWrite))
                using (StreamWriter streamWriter = new StreamWriter(fileStream))
                {
                    foreach (var currentSection in iniFileContent)
                    {
                        streamWriter.WriteLine(currentSection.Key);
                        foreach (var currentEntry in currentSection.Value)
                        {
                            streamWriter.WriteLine(string.Format("{0}={1}", currentEntry.Key, currentEntry.Value));
                        }
                        //Add new line after each section
                        streamWriter.WriteLine();
                    }
                    streamWriter.Close();
                    fileStream.Close();
                }
            }
            catch (Exception ex)
            {
                throw new IniFileException(string.Format(Resources.ERROR_WriteIniFile, iniFilePath), ex);
            }
        }

        /// <summary>
        /// This overload is the counterpart of ReadIniFileOrdered, so sections come out in list
        /// order.
        /// </summary>
        public static void WriteIniFile(string iniFilePath, List<IniFileSection> iniFileContent)
        {
            try
            {
                using (FileStream fileStream = new FileStream(iniFilePath, FileMode.Create, FileAccess.ReadWrite))
                using (StreamWriter streamWriter = new StreamWriter(fileStream))
                {
                    foreach (var currentSection in iniFileContent)
                    {
                        // A section with an empty name writes a blank line here, so its entries
                        // sit at the top with no header and parse back under the empty name.
                        streamWriter.WriteLine(currentSection.SectionName);
                        // Sections with no entries get only their header line and no blank line
                        // after it.
                        if (currentSection.Entries.Count > 0)
                        {
                            foreach (var currentEntry in currentSection.Entries)
                            {
                                streamWriter.WriteLine(string.Format("{0}={1}", currentEntry.Key, currentEntry.Value));
                            }
                            //Add new line after each section
                            streamWriter.WriteLine();
                        }
                    }
                    streamWriter.Close();
                    fileStream.Close();
                }
            }
            catch (Exception ex)
            {
                throw new IniFileException(string.Format(Resources.ERROR_WriteIniFile, iniFilePath), ex);
            }
        }

        #region Converters

        /// <summary>
        /// Builds the same text as the dictionary writer, but returns it as a string; AppendLine
        /// ends each line with Environment.NewLine.
        /// </summary>
        public static string IniFileToString(Dictionary<string, Dictionary<string, string>> iniFileContent)
        {
            StringBuilder retVal = new StringBuilder();

            try
            {
                foreach (var section in iniFileContent)
                {
                    retVal.AppendLine(section.Key);
                    foreach (var pair in section.Value)
                    {
                        retVal.AppendLine(string.Format("{0}={1}", pair.Key, pair.Value));
                    }
                    retVal.AppendLine();
                }
            }
            catch (Exception ex)
            {
                // A null dictionary or section value fails in the foreach with
                // NullReferenceException, which is wrapped here.
                throw new IniFileException(Resources.ERROR_IniFileToStringFailed, ex);
            }

            return retVal.ToString();
        }

        #endregion Converters
        #endregion Public methods
    }
}
