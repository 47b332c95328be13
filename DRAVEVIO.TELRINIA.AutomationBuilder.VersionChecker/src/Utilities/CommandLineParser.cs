using System.Diagnostics;
using System;
using System.Text;
using System.Collections.Specialized;
using System.Globalization;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities
{
    /// <summary>
    /// Represents the parser that will parse a command line and split it 
    /// to its constituent parts. The command line is parsed into Subjects,
    /// Switches and Options. For command lines that use Options, the options 
    /// could be requested from the parser.
    /// </summary>
    public class CommandLineParser
    {
        /// <summary>
        /// Constructs a parser that retrieves arguments from Environment.CommandLine and parses it.
        /// </summary>
        public CommandLineParser()
        {
            // The executable's name is stripped before parsing, so it is never recorded as a
            // subject.
            _cmdLine.Append(CommandLineWithoutExeName);
            Parse();
        }

        /// <summary>
        /// Constructs a parser that parses a given string for switch, value and option entries.
        /// </summary>
        /// <param name="cmdLine">Command line to be parsed</param>
        public CommandLineParser(string cmdLine)
        {
            _cmdLine.Append(cmdLine);
            Parse();
        }

        /// <summary>
        /// Determines if a switch was specified in the command line.
        /// A switch is any entry that is not a subject or an option.
        /// A switch works like a bool type entry and is specified like
        /// an option but without a value.
        /// </summary>
        /// <param name="stSwitch">Switch identifier to check</param>
        /// <returns>True if switch was found</returns>
        /// <seealso cref="Switches"/>
        public bool ContainsSwitch(string stSwitch)
        {
            // Matching ignores case and uses the current UI culture. Switches builds a new array
            // copy on every call.
            foreach (string s in Switches)
                if (string.Compare(s, stSwitch, true, CultureInfo.CurrentUICulture) == 0)
                    return true;

            return false;
        }

        /// <summary>
        /// Gets the value of an option from the command line. This value may be empty.
        /// </summary>
        /// <returns>Value of option, or null if no option was found.</returns>
        public string GetOptionValue(string stOption)
        {
            // StringDictionary stores its keys in lowercase, so the comparison here ignores case
            // as well.
            foreach (System.Collections.DictionaryEntry entry in _options)
                if (string.Compare((string)entry.Key, stOption, true, CultureInfo.CurrentUICulture) == 0)
                    return (string)entry.Value;

            return null;
        }

        /// <summary>
        /// Parses the command line into its constituent arguments.
        /// </summary>
        void Parse()
        {
            int nPosition = 0;
            // Parsing stops at the first bad part; entries parsed before it are kept, and Error
            // describes the failure.
            while (nPosition < _cmdLine.Length)
                if (!ParsePart(ref nPosition))
                    return;
        }

        /// <summary>
        /// 	Parses from left to right a letter or digit string. This string has
        /// 	letters, digits and '_' as valid characters to appear. The first 
        /// character must be a letter or digit. The last character encountered is 
        /// not a letter, digit or '_'.
        /// </summary>
        /// <param name="nPosition">Last position of character parsed. -1 If error.</param>
        /// <returns>String of letters or digits.</returns>
        string ParseName(ref int nPosition)
        {
            int nStartPosition = nPosition;

            // Stops at the first character that is not a letter, digit or underscore, e.g. "out:x"
            // gives "out" and leaves nPosition on the colon.
            while ((nPosition < _cmdLine.Length) && (char.IsLetterOrDigit(_cmdLine[nPosition]) || (_cmdLine[nPosition] == '_')))
                ++nPosition;

            if (nStartPosition == nPosition)
                return null;
            else
                return _cmdLine.ToString(nStartPosition, nPosition - nStartPosition);
        }

        /// <summary>
        /// 	Parses from left to right a portion of the command line:
        /// 	
        ///     - Option
        ///     - Switch
        ///     - Subject
        /// </summary>
        /// <param name="nPosition">Start position of parse and then returns end position</param>
        /// <returns>True if no error occurred while parsing, false otherwise. 
        /// _stError is filled with error to explain cause of error.</returns>
        bool ParsePart(ref int nPosition)
        {
            //  Skip over white space.
            while ((nPosition < _cmdLine.Length) && (char.IsWhiteSpace(_cmdLine[nPosition])))
                ++nPosition;

            // Trailing whitespace ends the parse successfully.
            if (nPosition == _cmdLine.Length)
                return true;

            char chCheck = _cmdLine[nPosition];

            switch (chCheck)
            {
                case '-':
                case '/':
                    return ParseSwitchOrOption(ref nPosition);

                case '\"':
                case '\'':
                    return ParseSubject(ref nPosition);

                default:
                    if (char.IsLetterOrDigit(chCheck) || chCheck == '_')
                        return ParseSubject(ref nPosition);
                    else
                        _stError = "Illegal Parameter Entered";
                    // Any other leading character, e.g. '+', makes the parse fail with an error.
                    break;
            }

            return false;
        }

        /// <summary>
        /// 	Parses from left to right a value which may or may not have double or
        /// 	single quotes around it.
        /// </summary>
        /// <param name="nPosition">Stating position of string to be evaluated.</param>
        string ParseStringOrValue(ref int nPosition)
        {
            // An unclosed quote returns null, which the callers report as an illegal parameter or
            // a missing option value.
            if ((nPosition < _cmdLine.Length) && ((_cmdLine[nPosition] == '\'') || (_cmdLine[nPosition] == '\"')))
            {
                char chQuote = _cmdLine[nPosition];
                int nStart = nPosition;

                ++nPosition;
                while (nPosition < _cmdLine.Length)
                {
                    if (_cmdLine[nPosition] == chQuote)
                    {
                        //  Found matching delimeter
                        ++nPosition;	//  Include trailing delimeter.
                        string stEntry = _cmdLine.ToString(nStart, nPosition - nStart);
                        // Trim removes every quote of this kind at both ends, so quotes inside the
                        // entry that sit next to the ends are lost as well. An empty quoted value
                        // returns null.
                        stEntry = stEntry.Trim(chQuote);
                        if (stEntry.Length > 0)
                            return stEntry.Trim(chQuote);
                        else
                            return null;
                    }

                    ++nPosition;
                }

                return null;
            }

            // Unquoted values run to the next whitespace, so they may contain quotes, colons and
            // other symbols.
            return ParseValue(ref nPosition);
        }

        /// <summary>
        /// 	Parses from left to right a subject. The subject is either a plain value
        /// 	with no leading or trailing spaces or it is enclosed in leading and
        /// 	trailing pairs of single or double quotes. The delimeting quotes are 
        /// not included in result.
        /// </summary>
        /// <param name="nPosition">First character to be evaluated. Last character evaluated after return.</param>
        /// <returns>True if entry was valid, false otherwise.</returns>
        bool ParseSubject(ref int nPosition)
        {
            string stEntry = ParseStringOrValue(ref nPosition);
            if (stEntry == null)
            {
                _stError = "Illegal Parameter Entered";
                return false;
            }

            // The empty check cannot succeed, because ParseStringOrValue returns null instead of
            // an empty string.
            if (stEntry.Length == 0)
            {
                _stError = "Parameter is blank";
                return false;
            }

            _subjects.Add(stEntry);
            return true;
        }

        /// <summary>
        /// 	Attempts to find either a switch or an option.
        /// </summary>
        /// <param name="nPosition">Starting position of Switch or Option to be parsed</param>
        /// <returns>True if valid entry, false otherwise. _stError is provided to explain error.</returns>
        bool ParseSwitchOrOption(ref int nPosition)
        {
            ++nPosition;	//  Skip over first '-'

            // "-x", "--x" and "/x" are all accepted; "/-x" is accepted too.
            if ((nPosition < _cmdLine.Length) && (_cmdLine[nPosition] == '-'))
                ++nPosition;	//  Skip over second '-'
            //  Allow old switches and options to have single '-'

            string stEntry = ParseName(ref nPosition);
            if (stEntry == null)
            {
                _stError = "Either Optional Or Switch value Expected";
                return false;
            }

            //	Check for possible value associated with it.
            if ((nPosition < _cmdLine.Length) && ((_cmdLine[nPosition] == ':') || (_cmdLine[nPosition] == '=')))
            {
                ++nPosition;
                string stValue = ParseStringOrValue(ref nPosition);
                if (stValue == null)
                {
                    _stError = "Option Value Missing";
                    return false;
                }

                // A repeated option overwrites its earlier value, so the last one wins.
                _options[stEntry] = stValue;
            }
            else
                _switches.Add(stEntry);	//	Switch

            return true;
        }

        /// <summary>
        /// 	Parses a value from the command line. A value is a continguous string
        /// 	of characters with no white space. Error is returned as null as well
        /// 	as an empty string read (no chars).
        /// </summary>
        /// <param name="nPosition">Starting position of value to read. Last position checked after read.</param>
        string ParseValue(ref int nPosition)
        {
            int nStart = nPosition;
            while ((nPosition < _cmdLine.Length) && (!char.IsWhiteSpace(_cmdLine[nPosition])))
                ++nPosition;

            if (nStart == nPosition)
                return null;
            else
                return _cmdLine.ToString(nStart, nPosition - nStart);
        }

        /// <summary>
        /// Gets the command line without everything pertaining to the executable name.
        /// </summary>
        /// <value>The command line without EXE name.</value>
        static public string CommandLineWithoutExeName
        {
            get
            {
                //  Get rid of first component of command line, which is always interpreted
                //  as the executable name, not an option, subject or switch.
                string stCommandLine = Environment.CommandLine;

                if (!string.IsNullOrEmpty(stCommandLine))
                {
                    int nPosition = -1;

                    // A quoted executable path is skipped up to its closing quote; otherwise it
                    // ends at the first space.
                    switch (stCommandLine[0])
                    {
                        case '\"':
                            nPosition = stCommandLine.IndexOf('\"', 1);
                            break;

                        case '\'':
                            nPosition = stCommandLine.IndexOf('\'', 1);
                            break;

                        default:
                            nPosition = stCommandLine.IndexOf(' ', 1);
                            break;
                    }

                    // A command line that is only an executable name yields an empty string. For a
                    // quoted path, the character after the closing quote is dropped, which is
                    // normally the separating space.
                    if ((nPosition >= 0) && (nPosition < stCommandLine.Length))
                    {
                        return stCommandLine.Substring(nPosition + 1);
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Description of last error encountered during parse. This description is 
        /// only useful if HasError is true.
        /// </summary>
        /// <value>The error.</value>
        public string Error
        {
            get { return _stError; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has error.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has error; otherwise, <c>false</c>.
        /// </value>
        public bool HasError
        {
            // Error is set only on a failed parse, so a successful parse never reports an error.
            get { return _stError != null; }
        }

        /// <summary>
        /// Gets the options.
        /// </summary>
        /// <value>The options.</value>
        public string[] Options
        {
            get
            {
                System.Collections.ICollection enumOptions = _options.Keys;
                string[] keys = new string[enumOptions.Count];
                enumOptions.CopyTo(keys, 0);
                return keys;
            }
        }

        /// <summary>
        /// Gets the subjects.
        /// </summary>
        /// <value>The subjects.</value>
        public string[] Subjects
        {
            get
            {
                string[] list = new string[_subjects.Count];
                _subjects.CopyTo(list, 0);
                return list;
            }
        }

        /// <summary>
        /// Gets the switches.
        /// </summary>
        /// <value>The switches.</value>
        public string[] Switches
        {
            get
            {
                string[] list = new string[_switches.Count];
                _switches.CopyTo(list, 0);
                return list;
            }
        }

        string _stError = null;

        /// <summary>
        /// 	The command line to parse.
        /// </summary>
        StringBuilder _cmdLine = new StringBuilder();

        /// <summary>
        /// 	Options : Are specified as /name=value, /name:value, -name=value or -name:value
        /// 	_options[option] = value
        /// </summary>
        StringDictionary _options = new StringDictionary();

        /// <summary>
        /// 	All subjects (Single entries) are placed here in the order they 
        /// were encountered.
        /// </summary>
        StringCollection _subjects = new StringCollection();

        /// <summary>
        /// 	All switches (entries without a value) are placed here in the order
        /// they were encountered.
        /// </summary>
        StringCollection _switches = new StringCollection();
    }
}
