/*
 * Parses and writes INI-style text, where a line starting with '[' opens a section and other lines
 * of the form key=value become entries. ConvertToDicOrdered reads a string and ReadIniFileOrdered
 * reads a file; both apply the same line rules and return sections in first-seen order. The
 * dictionary variants, ReadIniFileFlat and the two value lookups are all layered on top of these.
 * Section names are stored with their brackets, so the WriteIniFile overloads and IniFileToString
 * can write them back as they are. Read and write failures are wrapped in IniFileException.
 */
namespace DRAVEVIO.TELRINIA.GAC.Utilities.IO.IniFile
{
    using System;    
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Text;
    using DRAVEVIO.TELRINIA.GAC.Utilities.Properties;

    /// <summary>
    /// Thrown by the read and write methods below, each time with the underlying failure as its
    /// inner exception.
    /// </summary>
    public class IniFileException : Exception
    {
        public IniFileException()
        {
        }

        public IniFileException(string message) : base(message)
        {
        }

        public IniFileException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// One parsed section: its name including brackets, such as [Main], and its key/value pairs in
    /// file order, with duplicate keys kept.
    /// </summary>
    public class IniFileSection
    {
        public IniFileSection()
        {
            Entries = new List<KeyValuePair<string, string>>();
        }

        public string SectionName { get; set; }
        /// <summary>
        /// Assigned only in the constructor, so Entries is never null; callers add to the list
        /// itself.
        /// </summary>
        public List<KeyValuePair<string, string>> Entries { get; private set; }
    }

    public class IniFileUtil
    {
        /// <summary>
        /// Read values of all parameters which start with the prefix string inside iniFilePath
        /// </summary>
        /// <param name="iniFilePath"></param>
        /// <param name="keyPrefix"></param>
        /// <param name="sectionName"></param>
        /// <returns></returns>
        public static List<string> ReadIniFileValuesByPrefix(string iniFilePath, string keyPrefix, string sectionName)
        {
            // first: get full content of iniFile
            List<KeyValuePair<string, string>> content = ReadIniFileFlat(iniFilePath, sectionName);
            // second: filter out non matching parameter names
            List<string> result = new List<string>();
            // An empty or null prefix returns every value. Otherwise the match is a case-sensitive
            // StartsWith, so prefix Path matches Path1 and PathX but not path1.
            foreach (var keyValuePair in content)
            {
                if (string.IsNullOrEmpty(keyPrefix) || keyValuePair.Key.StartsWith(keyPrefix))
                {
                    result.Add(keyValuePair.Value);
                }
            }
            // Values come back in the order of the flattened entries of all matched sections,
            // duplicates included.
            return result;
        }

        /// <summary>
        /// Read value of specific parameter key inside iniFilePath
        /// </summary>
        /// <param name="iniFilePath"></param>
        /// <param name="key"></param>
        /// <param name="sectionName"></param>
        /// <returns></returns>
        public static string ReadIniFileValue(string iniFilePath, string key, string sectionName)
        {
            // first: get full content of iniFile
            List<KeyValuePair<string, string>> content = ReadIniFileFlat(iniFilePath, sectionName);
            // second: filter out non matching parameter name
            foreach (var keyValuePair in content)
            {
                // Keys are matched case-insensitively and the first match wins; null is returned
                // when no entry matches.
                if (keyValuePair.Key.ToLowerInvariant() == key.ToLowerInvariant())
                {
                    return keyValuePair.Value;
                }
            }
            // nothing found
            return null;
        }

        /// <summary>
        /// Converts the Ini File content into dictionary object having section name as a key and the section entries as a value.
        /// </summary>
        /// <param name="iniFileContent">Ini file content.</param>
        public static Dictionary<string, List<KeyValuePair<string, string>>> ConvertToDic(string iniFileContent, string sectionName)
        {
            // ToDictionary cannot meet duplicate keys here, because ConvertToDicOrdered merges
            // repeated headers with the same name into one section.
            return ConvertToDicOrdered(iniFileContent, sectionName)
                .ToDictionary(s => s.SectionName, s => s.Entries);
        }
       
        public static List<IniFileSection> ConvertToDicOrdered(string iniFileContent, string sectionName)
        {
            try
            {
                List<IniFileSection> sections = new List<IniFileSection>();

                using (StringReader sr = new StringReader(iniFileContent))
                {
                    string line = string.Empty;
                    // With no section filter every line is collected; otherwise collection is
                    // switched on or off at each header.
                    bool allSections = string.IsNullOrEmpty(sectionName);
                    string currentSectionName = string.Empty;
                    while ((line = sr.ReadLine()) != null)
                    {
                        // Only a '[' in the very first column makes a header; an indented header
                        // is treated as an ordinary line.
                        if (line.StartsWith("["))
                        {
                            // Splitting on both brackets and dropping empty parts keeps the text
                            // before the first ']', so "[Main] ;x" gives Main, stored as [Main]. A
                            // bare "[]" yields nothing and keeps the previous section name.
                            string[] sectionSubSection = line.Split(new char[] { '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
                            if (sectionSubSection.Length > 0)
                            {
                                currentSectionName = string.Format("[{0}]", sectionSubSection[0]);
                            }
                            if (!string.IsNullOrEmpty(sectionName))
                            {
                                // The filter is a case-insensitive substring test on the bracketed
                                // name. Filter main therefore selects both [Main] and [MainExtra],
                                // and filter [Main] matches [Main].
                                allSections = currentSectionName.ToLowerInvariant().Contains(sectionName.ToLowerInvariant());
                            }
                        }
                        else if (allSections)
                        {
                            // Lines before any header land in a section named with the empty
                            // string. A section is created on its first non-header line, so a
                            // header followed directly by another header produces no section,
                            // while a blank line after a header creates it with no entries.
                            IniFileSection currentSection = null;
                            foreach(var section in sections)
                            {
                                if(section.SectionName == currentSectionName)
                                {
                                    currentSection = section;
                                    break;
                                }
                            }

                            if(currentSection == null)
                            {
                                currentSection = new IniFileSection();
                                currentSection.SectionName = currentSectionName;
                                sections.Add(currentSection); 
                            }

                            // Only lines that split into exactly two non-empty parts become
                            // entries: "a = b" gives a and b after trimming, while "a=", "=b" and
                            // "a=b=c" are dropped. Lines without '=' are skipped, but ";x=y" is
                            // kept with key ";x".
                            string[] entry = line.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                            if (entry.Length == 2)
                            {
                                currentSection.Entries.Add(new KeyValuePair<string, string>(entry[0].Trim(), entry[1].Trim()));
                            }
                        }
                    }
                }
                return sections;
            }
            catch (Exception ex)
            {
                // Any failure, including a null content string rejected by StringReader, surfaces
                // as IniFileException.
                throw new IniFileException(Resources.ERROR_ReadIniFile, ex);
            }
        }

        /// <summary>
        /// Same dictionary projection as ConvertToDic, keyed by bracketed section name, with no
        /// duplicate keys for the same reason.
        /// </summary>
        public static Dictionary<string, List<KeyValuePair<string, string>>> ReadIniFile(string iniFilePath, string sectionName)
        {
            return ReadIniFileOrdered(iniFilePath, sectionName)
                .ToDictionary(s => s.SectionName, s => s.Entries);
        }
       
        /// <summary>
        /// File counterpart of ConvertToDicOrdered, with identical header, filter and entry rules.
        /// The file is opened read-only and read line by line until Peek reports the end of the
        /// stream.
        /// </summary>
        public static List<IniFileSection> ReadIniFileOrdered(string iniFilePath, string sectionName)
        {
            try
            {
                List<IniFileSection> sections = new List<IniFileSection>();

                using (FileStream fs = new FileStream(iniFilePath, FileMode.Open, FileAccess.Read))
                using (StreamReader file = new StreamReader(fs))
                {
                    file.BaseStream.Seek(0, SeekOrigin.Begin);
                    bool allSections = string.IsNullOrEmpty(sectionName);
                    string currentSectionName = string.Empty;
                    while (file.Peek() > -1)
                    {
                        string line = file.ReadLine();
                        if (line.StartsWith("["))
                        {
                            string[] sectionNameData = line.Split(new char[] { '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
                            if (sectionNameData.Length > 0)
                            {
                                currentSectionName = string.Format("[{0}]", sectionNameData[0]);
                            }

                            if (!string.IsNullOrEmpty(sectionName))
                            {
                                allSections = currentSectionName.ToLowerInvariant().Contains(sectionName.ToLowerInvariant());
                            }
                        }
                        else if (allSections)
                        {
                            IniFileSection currentSection = null;
                            foreach (var section in sections)
                            {
                                if (section.SectionName == currentSectionName)
                                {
                                    currentSection = section;
                                    break;
                                }
                            }

                            if (currentSection == null)
                            {
                                currentSection = new IniFileSection();
                                currentSection.SectionName = currentSectionName;
                                sections.Add(currentSection);
                            }

                            string[] entry = line.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                            if (entry.Length == 2)
                            {
                                currentSection.Entries.Add(new KeyValuePair<string, string>(entry[0].Trim(), entry[1].Trim()));
                            }
                        }
                    }

                    file.Close();
                }
                return sections;
            }
            catch (Exception ex)
            {
                // The message is formatted with the file path; a missing or unreadable file
                // arrives here as the inner exception.
                throw new IniFileException(string.Format(Resources.ERROR_ReadIniFile, iniFilePath), ex);
            }
        }

        /// <summary>
        /// Reads all the entries in the ini file, ignores the sections.
        /// </summary>
        /// <param name="iniFilePath"></param>
        /// <returns></returns>
        public static List<KeyValuePair<string, string>> ReadIniFileFlat(string iniFilePath, string sectionName)
        {
            // Concatenates the entry lists of all matched sections, so a key present in several
            // sections appears once per section.
            Dictionary<string, List<KeyValuePair<string, string>>> iniSections = ReadIniFile(iniFilePath, sectionName);
            List<KeyValuePair<string, string>> iniKeyValuePair = new List<KeyValuePair<string, string>>();

            foreach (List<KeyValuePair<string, string>> kvpList in iniSections.Values)
            {
                iniKeyValuePair.AddRange(kvpList);
            }
            return iniKeyValuePair;
        }

        /// <summary>
        /// FileMode.Create replaces any existing file. Each dictionary key is written verbatim as
        /// the header line, so names must carry their own brackets, and every section, even an
        /// empty one, is followed by a blank line.
        /// </summary>
        public static void WriteIniFile(string iniFilePath, Dictionary<string, List<KeyValuePair<string, string>>> iniFileContent)
        {
            try
            {
                using (FileStream fs = new FileStream(iniFilePath, FileMode.Create, FileAccess.ReadWrite))
                using (StreamWriter file = new StreamWriter(fs))
                {
                    foreach (string sectionName in iniFileContent.Keys)
                    {
                        file.WriteLine(sectionName);
                        foreach (KeyValuePair<string, string> entry in iniFileContent[sectionName])
                        {
                            file.WriteLine(string.Format("{0}={1}", entry.Key, entry.Value));
                        }
                        file.WriteLine(string.Empty);
                    }
                    file.Close();
                }
            }
            catch (Exception ex)
            {
                throw new IniFileException(string.Format(Resources.ERROR_WriteIniFile, iniFilePath), ex);
            }
        }

        /// <summary>
        /// Same layout as the overload above, for sections whose entries are held in a dictionary,
        /// so keys are unique within each section.
        /// </summary>
        public static void WriteIniFile(string iniFilePath, Dictionary<string, Dictionary<string, string>> iniFileContent)
        {
            try
            {
                using (FileStream fs = new FileStream(iniFilePath, FileMode.Create, FileAccess.ReadWrite))
                using (StreamWriter file = new StreamWriter(fs))
                {
                    foreach (var section in iniFileContent)
                    {
                        file.WriteLine(section.Key);
                        foreach (var entry in section.Value)
                        {
                            file.WriteLine(string.Format("{0}={1}", entry.Key, entry.Value));
                        }
                        file.WriteLine(string.Empty);
                    }
                    file.Close();
                }
            }
            catch (Exception ex)
            {
                throw new IniFileException(string.Format(Resources.ERROR_WriteIniFile, iniFilePath), ex);
            }
        }

        /// <summary>
        /// Writes sections in list order. A blank separator line follows only sections that have
        /// entries, so consecutive empty sections are written as adjacent header lines. A section
        /// named with the empty string, as produced for lines before the first header, is written
        /// as an empty line, and a read without a filter puts its entries back into that unnamed
        /// section.
        /// </summary>
        public static void WriteIniFile(string iniFilePath, List<IniFileSection> iniFileContent)
        {
            try
            {
                using (FileStream fs = new FileStream(iniFilePath, FileMode.Create, FileAccess.ReadWrite))
                using (StreamWriter file = new StreamWriter(fs))
                {
                    foreach (var section in iniFileContent)
                    {
                        file.WriteLine(section.SectionName);
                        if(section.Entries.Count > 0)
                        {
                            foreach (var entry in section.Entries)
                            {
                                file.WriteLine(string.Format("{0}={1}", entry.Key, entry.Value));
                            }
                            file.WriteLine(string.Empty);
                        }
                    }
                    file.Close();
                }
            }
            catch (Exception ex)
            {
                throw new IniFileException(string.Format(Resources.ERROR_WriteIniFile, iniFilePath), ex);
            }
        }

        /// <summary>
        /// Builds the same text that the dictionary-of-dictionaries WriteIniFile writes to disk,
        /// ending each section with an empty line, and returns it instead of writing a file.
        /// </summary>
        public static string IniFileToString(Dictionary<string, Dictionary<string, string>> iniFileContent)
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                foreach (string sectionName in iniFileContent.Keys)
                {
                    sb.AppendLine(sectionName);
                    foreach (KeyValuePair<string, string> entry in iniFileContent[sectionName])
                    {
                        sb.AppendLine(string.Format("{0}={1}", entry.Key, entry.Value));
                    }
                    sb.AppendLine();
                }
            }
            catch (Exception ex)
            {
                throw new IniFileException(Resources.ERROR_IniFileToStringFailed, ex);
            }

            return sb.ToString();
        }
    }
}
