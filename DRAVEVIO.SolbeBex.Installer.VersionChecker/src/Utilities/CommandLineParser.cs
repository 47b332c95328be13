/*
 * CommandLineParser.cs
 * 
 */

using System;
using System.Collections.Generic;
using System.Text;
using System.Collections.Specialized;
using System.Globalization;

namespace DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities
{
    public class CommandLineParser
    {
        /// <summary>
        /// Holds the message of the first part that failed to parse; it stays null on success, and
        /// HasError depends on that.
        /// </summary>
        string m_stError;
        StringBuilder m_cmdLine = new StringBuilder();
        /// <summary>
        /// Option names map to their values; StringDictionary stores keys in lowercase, and a
        /// repeated option keeps only its last value.
        /// </summary>
        StringDictionary m_options = new StringDictionary();
        StringCollection m_subjects = new StringCollection();
        StringCollection m_switches = new StringCollection();

        /// <summary>
        /// Takes the process's own command line with the executable name removed and parses it at
        /// once, so every result is fixed once the constructor returns.
        /// </summary>
        public CommandLineParser()
        {
            m_cmdLine.Append(CommandLineWithoutExeName);
            Parse();
        }

        /// <summary>
        /// Parses the given string instead of the process command line; a null string yields no
        /// entries.
        /// </summary>
        public CommandLineParser(string cmdLine)
        {
            m_cmdLine.Append(cmdLine);
            Parse();
        }

        /// <summary>
        /// Compares without regard to case under the current UI culture, walking the copy that
        /// Switches returns.
        /// </summary>
        public bool ContainsSwitch(string stSwitch)
        {
            foreach (var x in Switches)
            {
                if (0 == String.Compare(x, stSwitch, true, CultureInfo.CurrentUICulture))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Scans all options with a case-insensitive compare; since parsed values are never null or
        /// empty, a null result means the option was not given.
        /// </summary>
        public string GetOptionValue(string stOption)
        {
            foreach (System.Collections.DictionaryEntry x in m_options)
            {
                if (0 == String.Compare((string)x.Key, stOption, true, CultureInfo.CurrentUICulture))
                {
                    return (string)x.Value;
                }

            }
            return null;
        }

        /// <summary>
        /// Parses parts from left to right until the text ends or one part fails; entries parsed
        /// before a failure are kept alongside the error.
        /// </summary>
        void Parse()
        {
            int nPosition = 0;
            while (nPosition < m_cmdLine.Length)
            {
                if (!ParsePart(ref nPosition))
                {
                    break;
                }
            }
        }
        /// <summary>
        /// Consumes letters, digits and underscores only; with none at the start it returns null
        /// and leaves the position where it was.
        /// </summary>
        string ParseName(ref int nPosition)
        {
            int nStartPos = nPosition;
            while (nPosition < m_cmdLine.Length
                && (Char.IsLetterOrDigit(m_cmdLine[nPosition])
                || m_cmdLine[nPosition] == '_'))
            {
                nPosition++;
            }
            if (nStartPos != nPosition)
            {
                return m_cmdLine.ToString(nStartPos, nPosition - nStartPos);
            }
            return null;
        }

        /// <summary>
        /// Chooses by the first non-whitespace character: a dash or slash starts a switch or
        /// option, a quote, letter, digit or underscore starts a subject, and anything else is an
        /// error.
        /// </summary>
        bool ParsePart(ref int nPosition)
        {
            //Skip all leading whitespace
            while (nPosition < m_cmdLine.Length && Char.IsWhiteSpace(m_cmdLine[nPosition]))
            {
                nPosition++;
            }

            // Trailing whitespace counts as success; the caller's loop then stops because the
            // position has reached the end.
            if (nPosition == m_cmdLine.Length)
            {
                return true;
            }

            switch (m_cmdLine[nPosition])
            {
                case '-':
                case '/':
                    return ParseSwitchOrOption(ref nPosition);

                case '"':
                case '\'':
                    return ParseSubject(ref nPosition);

                default:
                    // A subject starting with any other character fails here, so .\file is
                    // rejected while C:\file is read whole as one subject.
                    if (Char.IsLetterOrDigit(m_cmdLine[nPosition]) || m_cmdLine[nPosition] == '_')
                    {
                        return ParseSubject(ref nPosition);
                    }
                    else
                    {
                        m_stError = "Illegal Parameter Entered";
                        return false;
                    }
            }
        }
        /// <summary>
        /// Reads a quoted string or else an unquoted run up to whitespace; it returns null when
        /// nothing is left, when the quote never closes, or when the quotes enclose nothing.
        /// </summary>
        string ParseStringOrValue(ref int nPosition)
        {
            if (nPosition >= m_cmdLine.Length)
            {
                return null;
            }

            if (m_cmdLine[nPosition] == '\'' || m_cmdLine[nPosition] == '"')
            {
                int nStartPos = nPosition;
                char chQuote = m_cmdLine[nPosition];
                nPosition++;

                // There are no escapes: the value ends at the first matching quote, and the next
                // part may start right after it, so "ab"cd yields subjects ab and cd.
                while (nPosition < m_cmdLine.Length)
                {
                    if (m_cmdLine[nPosition] == chQuote)
                    {
                        nPosition++;
                        // The slice still holds both quote characters, which Trim removes; for
                        // example "a b" gives a b, and "" gives an empty string that is returned
                        // as null.
                        string stEntry = m_cmdLine.ToString(nStartPos, nPosition - nStartPos);
                        stEntry = stEntry.Trim(new char[] { chQuote });
                        return (stEntry.Length == 0) ? (null) : (stEntry.Trim(new char[] { chQuote }));
                    }
                    nPosition++;
                }

                return null;
            }
            else
            {
                return ParseValue(ref nPosition);
            }
        }

        bool ParseSubject(ref int nPosition)
        {
            string stEntry = ParseStringOrValue(ref nPosition);
            if (stEntry == null)
            {
                m_stError = "Illegal Parameter Entered";
                return false;
            }
            if (stEntry.Length == 0)
            {
                m_stError = "Parameter is blank";
                return false;
            }

            m_subjects.Add(stEntry);
            return true;
        }
        /// <summary>
        /// Accepts -name, --name, /name and /-name; a name directly followed by ':' or '=' becomes
        /// an option, otherwise a switch.
        /// </summary>
        bool ParseSwitchOrOption(ref int nPosition)
        {
            //Skip '-' or '/'
            nPosition++;

            if (nPosition < m_cmdLine.Length && m_cmdLine[nPosition] == '-')//for '--' type of switches
            {
                //Skip '-'
                nPosition++;
            }

            string stName = ParseName(ref nPosition);
            if (stName == null)
            {
                m_stError = "Either Optional Or Switch value Expected";
                return false;
            }

            // Only a separator right after the name makes an option: -mode=fast sets mode to fast,
            // while -mode fast gives switch mode and subject fast, and -a.b gives switch a
            // followed by an error at the dot.
            if (nPosition < m_cmdLine.Length
               && (m_cmdLine[nPosition] == ':' || m_cmdLine[nPosition] == '='))
            {
                //Skip ':' or '='
                nPosition++;

                string stValue = ParseStringOrValue(ref nPosition);
                if (stValue == null)
                {
                    m_stError = "Option Value Missing";
                    return false;
                }
                m_options[stName] = stValue;
            }
            else
            {
                m_switches.Add(stName);
            }
            return true;
        }

        /// <summary>
        /// Takes every character up to the next whitespace, so an unquoted value such as C:\a:b is
        /// kept whole.
        /// </summary>
        string ParseValue(ref int nPosition)
        {
            int nStartPos = nPosition;
            while (nPosition < m_cmdLine.Length && !Char.IsWhiteSpace(m_cmdLine[nPosition]))
            {
                nPosition++;
            }
            if (nStartPos != nPosition)
            {
                return m_cmdLine.ToString(nStartPos, nPosition - nStartPos);
            }
            return null;
        }
        /// <summary>
        /// Removes the executable name from Environment.CommandLine: a leading quote skips to the
        /// matching quote, otherwise to the first space, and the text after that character is
        /// returned; with no such character the result is empty.
        /// </summary>
        public static string CommandLineWithoutExeName
        {

            get
            {
                const char WHITE_SPACE = ' '; //using this instead of char.WhiteSpace else all other characters deemed whitespace can occur
                const char QUOTE = '\''; //normal single quote
                const char DOUBLE_QUOTE = '"';//double quotes

                string szCommandLine;

                //SO we have to guesstimate by looking at the beginning of CommandLine.
                szCommandLine = Environment.CommandLine;

                if (!String.IsNullOrEmpty(szCommandLine))
                {
                    int intSecondQuote = -1;
                    switch (szCommandLine[0])
                    {                        
                        case DOUBLE_QUOTE:
                            {
                                intSecondQuote = szCommandLine.IndexOf(DOUBLE_QUOTE, 1);
                                break;
                            }
                        case QUOTE:
                            {
                                intSecondQuote = szCommandLine.IndexOf(QUOTE, 1);
                                break;
                            }
                        default:
                            {
                                intSecondQuote = szCommandLine.IndexOf(WHITE_SPACE, 1);
                                break;
                            }
                    }

                    // For "C:\P F\app.exe" /x the closing quote is at index 15, so " /x" is
                    // returned and its leading space is skipped later by ParsePart.
                    if (intSecondQuote >= 0 && intSecondQuote < szCommandLine.Length)
                    {
                        //We have an executable name
                        //return remainder - skip the white space
                        return szCommandLine.Substring(intSecondQuote + 1);
                    }
                }
                return string.Empty;
            }
        }

        public string Error
        {
            get { return m_stError; }
        }

        public bool HasError
        {
            get { return m_stError != null; }
        }

        public string[] Options
        {
            get
            {
                System.Collections.ICollection c = m_options.Keys;
                string[] arst = new string[c.Count];
                c.CopyTo(arst, 0);
                return arst;
            }
        }

        public string[] Subjects
        {
            get
            {
                string[] arst = new string[m_subjects.Count];
                m_subjects.CopyTo(arst, 0);
                return arst;
            }
        }

        public string[] Switches
        {
            get
            {
                string[] arst = new string[m_switches.Count];
                m_switches.CopyTo(arst, 0);
                return arst;
            }
        }
    }
}
