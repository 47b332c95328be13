namespace DRAVEVIO.TELRINIA.DRenviLia.Utilities
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Command Line Parser class
    /// </summary>
    public class CommandLineParser
    {
        private string _stError;

        private StringBuilder _cmdLine = new StringBuilder();

        /// <summary>
        /// StringDictionary stores keys in lower case, so Options returns lower-cased names
        /// whatever case was typed.
        /// </summary>
        private StringDictionary _options = new StringDictionary();

        private StringCollection _subjects = new StringCollection();

        private StringCollection _switches = new StringCollection();

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandLineParser"/> class.
        /// </summary>
        public CommandLineParser()
        {
            // Parses the running process's own arguments as soon as the parser is built.
            this._cmdLine.Append(CommandLineWithoutExeName);
            this.Parse();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandLineParser"/> class.
        /// </summary>
        /// <param name="cmdLine">The CMD line.</param>
        public CommandLineParser(string cmdLine)
        {
            this._cmdLine.Append(cmdLine);
            this.Parse();
        }

        /// <summary>
        /// Gets command line without exe name.
        /// </summary>
        /// <value>The command line without exe name.</value>
        public static string CommandLineWithoutExeName
        {
            get
            {
                string commandLine = Environment.CommandLine;
                if (!string.IsNullOrEmpty(commandLine))
                {
                    int index = -1;
                    switch (commandLine[0])
                    {
                        case '"':
                            index = commandLine.IndexOf('"', 1);
                            break;

                        case '\'':
                            index = commandLine.IndexOf('\'', 1);
                            break;

                        default:
                            index = commandLine.IndexOf(' ', 1);
                            break;
                    }

                    if (index >= 0 && index < commandLine.Length)
                    {
                        // Takes everything after the closing quote or the first space, e.g.
                        // "\"C:\\a b\\x.exe\" /s" gives " /s"; the leading space is skipped later
                        // by ParsePart.
                        return commandLine.Substring(index + 1);
                    }
                }

                // A command line that is only the exe name, with no space or no closing quote,
                // gives an empty string and so an empty parse.
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has error.
        /// </summary>
        /// <value><c>true</c> if this instance has error; otherwise, <c>false</c>.</value>
        public bool HasError
        {
            get
            {
                // Any failed part sets the message, so a null message means the whole line parsed.
                return this._stError != null;
            }
        }

        /// <summary>
        /// Gets the error.
        /// </summary>
        /// <value>The error.</value>
        public string Error
        {
            get
            {
                return this._stError;
            }
        }

        /// <summary>
        /// Gets the options.
        /// </summary>
        /// <value>The options.</value>
        public string[] Options
        {
            get
            {
                ICollection keyCollection = this._options.Keys;
                string[] stOptions = new string[keyCollection.Count];
                keyCollection.CopyTo(stOptions, 0);
                // Returns a copy, so changing the array does not change the parsed options.
                return stOptions;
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
                string[] stSubjects = new string[this._subjects.Count];
                this._subjects.CopyTo(stSubjects, 0);
                return stSubjects;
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
                string[] stSwitches = new string[this._switches.Count];
                this._switches.CopyTo(stSwitches, 0);
                return stSwitches;
            }
        }

        /// <summary>
        /// Determines whether the specified st switch contains switch.
        /// </summary>
        /// <param name="stSwitch">The st switch.</param>
        /// <returns>
        /// 	<c>true</c> if the specified st switch contains switch; otherwise, <c>false</c>.
        /// </returns>
        public bool ContainsSwitch(string stSwitch)
        {
            // Case-insensitive match under the current UI culture, so "/Silent" and "/silent" are
            // the same switch.
            return this.Switches.Any(item => string.Compare(item, stSwitch, true, CultureInfo.CurrentUICulture) == 0);
        }

        /// <summary>
        /// Gets the option value.
        /// </summary>
        /// <param name="stOption">The st option.</param>
        /// <returns>Option value.</returns>
        public string GetOptionValue(string stOption)
        {
            // Returns null when the option was not given; a missing value with ':' or '=' is
            // already a parse error.
            return (from DictionaryEntry entry in this._options
                    where string.Compare((string)entry.Key, stOption, true, CultureInfo.CurrentUICulture) == 0
                    select (string)entry.Value).FirstOrDefault();
        }

        /// <summary>
        /// Parses this instance.
        /// </summary>
        private void Parse()
        {
            int nPosition = 0;
            while (nPosition < this._cmdLine.Length)
            {
                if (!this.ParsePart(ref nPosition))
                {
                    // Parsing stops at the first malformed part and Error keeps its message, but
                    // switches, options and subjects read before that point stay stored.
                    break;
                }
            }
        }

        /// <summary>
        /// Parses the name.
        /// </summary>
        /// <param name="nPosition">The n position.</param>
        /// <returns>Result of parsing of the name.</returns>
        private string ParseName(ref int nPosition)
        {
            int nStart = nPosition;
            // Names are only letters, digits and underscores, so "-a-b" is read as two switches,
            // "a" and "b".
            while (nPosition < this._cmdLine.Length && (char.IsLetterOrDigit(this._cmdLine[nPosition]) || this._cmdLine[nPosition] == '_'))
            {
                ++nPosition;
            }

            if (nStart != nPosition)
            {
                return this._cmdLine.ToString(nStart, nPosition - nStart);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Parses the part.
        /// </summary>
        /// <param name="nPosition">The n position.</param>
        /// <returns>true if there is no issue</returns>
        private bool ParsePart(ref int nPosition)
        {
            // Skip whitespaces
            while (nPosition < this._cmdLine.Length && char.IsWhiteSpace(this._cmdLine[nPosition]))
            {
                ++nPosition;
            }

            // Trailing whitespace ends the part with success; the Parse loop then exits because
            // the position has reached the end.
            if (nPosition == this._cmdLine.Length)
            {
                return true;
            }

            switch (this._cmdLine[nPosition])
            {
                case '-':
                case '/':
                    return this.ParseSwitchOrOption(ref nPosition);

                case '"':
                case '\'':
                    return this.ParseSubject(ref nPosition);

                default:
                    // An unquoted subject must start with a letter, digit or underscore; any other
                    // leading character is an error.
                    if (char.IsLetterOrDigit(this._cmdLine[nPosition]) || this._cmdLine[nPosition] == '_')
                    {
                        return this.ParseSubject(ref nPosition);
                    }
                    else
                    {
                        this._stError = "Illegal Parameter Entered";
                        return false;
                    }
            }
        }

        /// <summary>
        /// Parses the string or value.
        /// </summary>
        /// <param name="nPosition">The n position.</param>
        /// <returns>Result of parsing of the string or value.</returns>
        private string ParseStringOrValue(ref int nPosition)
        {
            if (nPosition >= this._cmdLine.Length)
            {
                // Reached when ':' or '=' ends the command line, which makes the option value
                // missing.
                return null;
            }

            if (this._cmdLine[nPosition] != '\'' && this._cmdLine[nPosition] != '"')
            {
                return this.ParseValue(ref nPosition);
            }
            else
            {
                int nStart = nPosition;
                char stopChar = this._cmdLine[nPosition];
                ++nPosition;
                while (nPosition < this._cmdLine.Length)
                {
                    if (this._cmdLine[nPosition] == stopChar)
                    {
                        ++nPosition;
                        string stData = this._cmdLine.ToString(nStart, nPosition - nStart);
                        stData = stData.Trim(stopChar);
                        // A quoted value drops its surrounding quotes, and empty quotes give null,
                        // so an empty quoted subject is reported as an illegal parameter.
                        return stData.Length > 0 ? stData.Trim(stopChar) : null;
                    }

                    ++nPosition;
                }

                // An unterminated quote gives null, which callers report as an illegal parameter
                // or a missing option value.
                return null;
            }
        }

        /// <summary>
        /// Parses the subject.
        /// </summary>
        /// <param name="nPosition">The n position.</param>
        /// <returns>true if valid</returns>
        private bool ParseSubject(ref int nPosition)
        {
            string subject = this.ParseStringOrValue(ref nPosition);
            if (subject == null)
            {
                this._stError = "Illegal Parameter Entered";
                return false;
            }
            else if (subject.Length == 0)
            {
                // Only reached when ParseStringOrValue returns an empty string rather than null.
                this._stError = "Parameter is blank";
                return false;
            }

            this._subjects.Add(subject);
            return true;
        }

        /// <summary>
        /// Parses the switch or option.
        /// </summary>
        /// <param name="nPosition">The n position.</param>
        /// <returns>true if valid switch or option</returns>
        private bool ParseSwitchOrOption(ref int nPosition)
        {
            // Skip '-' or '/'
            ++nPosition;
            // Accepts "-", "/" and "--" as prefixes; "/-" is accepted as well.
            if (nPosition < this._cmdLine.Length && this._cmdLine[nPosition] == '-')
            {
                ++nPosition;
            }

            // Now get the option or switch name
            string name = this.ParseName(ref nPosition);
            if (name == null)
            {
                this._stError = "Either Optional Or Switch value Expected";
                return false;
            }

            // Check for value
            if (nPosition < this._cmdLine.Length && (this._cmdLine[nPosition] == ':' || this._cmdLine[nPosition] == '='))
            {
                ++nPosition;
                string value = this.ParseStringOrValue(ref nPosition);
                if (value == null)
                {
                    this._stError = "Option Value Missing";
                    return false;
                }

                // A repeated option keeps only its last value, while a repeated switch is added
                // again.
                this._options[name] = value;
            }
            else
            {
                this._switches.Add(name);
            }

            return true;
        }

        /// <summary>
        /// Parses the value.
        /// </summary>
        /// <param name="nPosition">The n position.</param>
        /// <returns>Result of parsing of the value.</returns>
        private string ParseValue(ref int nPosition)
        {
            int nStart = nPosition;
            // An unquoted value runs up to the next whitespace, so it may hold quotes, ':' or '='
            // characters.
            while (nPosition < this._cmdLine.Length && !char.IsWhiteSpace(this._cmdLine[nPosition]))
            {
                ++nPosition;
            }

            if (nStart != nPosition)
            {
                return this._cmdLine.ToString(nStart, nPosition - nStart);
            }
            else
            {
                return null;
            }
        }
    }
}
