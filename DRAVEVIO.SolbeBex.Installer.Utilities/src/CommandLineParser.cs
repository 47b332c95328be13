namespace DRAVEVIO.SolbeBex.Installer.Utilities
{
    using System;
    using System.Collections.Specialized;
    using System.Globalization;
    using System.Linq;
    using System.Text;


    /// <summary>
    /// Provides support for parsing command lines in the form of:
    /// [Switches] [Options] [Subjects]
    /// where:
    /// [Switches] are of the form -switch or /switch
    /// [Options] are of the form [-|/]name[:|=]value or [-|/][-]name[=|:]"value with spaces"
    /// [Subjects] are anything else
    /// </summary>
    public class CommandLineParser
    {
        /// <summary>
        /// The error message reported.
        /// </summary>
        private string _stError;

        /// <summary>
        /// The command line itself.
        /// </summary>
        private StringBuilder _cmdLine = new StringBuilder();

        /// <summary>
        /// The collection of options found.
        /// </summary>
        private StringDictionary _options = new StringDictionary();

        /// <summary>
        /// The collection of non-options parameters.
        /// </summary>
        private StringCollection _subjects = new StringCollection();

        /// <summary>
        /// Collection of switches (non parameterized options).
        /// </summary>
        private StringCollection _switches = new StringCollection();

        /// <summary>
        /// Initializes a new instance of the CommandLineParser class for the current
        /// process.
        /// </summary>
        /// <remarks>
        /// The current processes command line is parsed in to options and non-options. 
        /// The call stack and CommandLine attribute must have sufficient permissions.
        /// Call the <see cref="HasError"/> property to determine if the command line
        /// was valid, if not the <see cref="Error"/> property will contain an error message.
        /// </remarks>
        public CommandLineParser()
        {
            // The executable name is removed first, so the parser only ever sees the arguments.
            this._cmdLine.Append(CommandLineWithoutExeName);
            this.Parse();
        }

        /// <summary>
        /// Initializes a new instance of the CommandLineParser class using the specified 
        /// command line.
        /// </summary>
        /// <param name="cmdLine">The command line to parse.</param>
        public CommandLineParser(string cmdLine)
        {
            this._cmdLine.Append(cmdLine);
            this.Parse();
        }

        public bool ContainsSwitch(string stSwitch)
        {
            // Switch names are matched without regard to case, using the current UI culture.
            return Switches.Any(item => String.Compare(item, stSwitch, true, CultureInfo.CurrentUICulture) == 0);
        }

        public string GetOptionValue(string stOption)
        {
            // Option names are matched without regard to case, and the first match is returned.
            // The result is null when the option is missing.
            return _options.Cast<System.Collections.DictionaryEntry>().Where(entry => String.Compare((string)entry.Key, stOption, true, CultureInfo.CurrentUICulture) == 0).Select(entry => (string)entry.Value).FirstOrDefault();
        }

        /// <summary>
        /// Parses the command line.
        /// </summary>
        private void Parse()
        {
            // Parsing stops at the first bad token; everything parsed before it is kept, and Error
            // holds the reason.
            int nPosition = 0;

            while (nPosition < this._cmdLine.Length)
            {
                if (!this.ParsePart(ref nPosition))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Extracts the name starting at the given position.
        /// </summary>
        /// <param name="nPosition">Current position.</param>
        /// <returns>The name if found, null if not.</returns>
        private string ParseName(ref int nPosition)
        {
            int nStart = nPosition;

            // Names may contain only letters, digits and underscores, so a name ends at ':', '='
            // or anything else.
            while (nPosition < this._cmdLine.Length && (Char.IsLetterOrDigit(this._cmdLine[nPosition]) || this._cmdLine[nPosition] == '_'))
            {
                nPosition++;
            }

            if (nStart != nPosition)
            {
                return this._cmdLine.ToString(nStart, nPosition - nStart);
            }

            return null;
        }

        /// <summary>
        /// Parses the command line parameters at the given location. If the 
        /// position points to white space this method will try to find the next
        /// parameter or subject.
        /// </summary>
        /// <param name="nPosition">Position to examine.</param>
        /// <returns>True if ok, false if not.</returns>
        private bool ParsePart(ref int nPosition)
        {
            while (nPosition < this._cmdLine.Length && Char.IsWhiteSpace(this._cmdLine[nPosition]))
            {
                nPosition++;
            }

            // When only trailing whitespace is left, this counts as success, and the loop in Parse
            // then ends.
            if (nPosition == this._cmdLine.Length)
            {
                return true;
            }

            switch (this._cmdLine[nPosition])
            {
                case '-':
                case '/':
                    return this.ParseSwitchOrOption(ref nPosition);

                case '\'':
                case '"':
                    return this.ParseSubject(ref nPosition);

                default:
                    // A subject that does not start with a quote must start with a letter, digit
                    // or underscore; other characters count as an error.
                    if (Char.IsLetterOrDigit(this._cmdLine[nPosition]) || this._cmdLine[nPosition] == '_')
                    {
                        return this.ParseSubject(ref nPosition);
                    }

                    this._stError = "Illegal Parameter Entered";
                    return false;
            }
        }

        /// <summary>
        /// Parses the string or the value located at the given position.
        /// </summary>
        /// <param name="nPosition">Position to examine.</param>
        /// <returns>The parsed object.</returns>
        private string ParseStringOrValue(ref int nPosition)
        {
            if (nPosition >= this._cmdLine.Length)
            {
                return null;
            }

            // A quoted value may contain spaces and runs to the next matching quote. An unclosed
            // quote gives null, which callers report as an error.
            if (this._cmdLine[nPosition] == '\'' || this._cmdLine[nPosition] == '"')
            {
                int nStart = nPosition;
                char cFind = this._cmdLine[nPosition];
                nPosition++;

                while (nPosition < this._cmdLine.Length)
                {
                    if (this._cmdLine[nPosition] == cFind)
                    {
                        nPosition++;
                        string stData = this._cmdLine.ToString(nStart, nPosition - nStart);
                        // Trim takes off every leading and trailing quote of that kind. For
                        // example ""a"" gives a, and an empty pair gives null.
                        stData = stData.Trim(cFind);
                        
                        if (stData.Length > 0)
                        {
                            return stData.Trim(cFind);
                        }
                        
                        return null;
                    }

                    nPosition++;
                }

                return null;
            }
            else
            {
                // An unquoted value runs to the next whitespace, so it may hold ':', '=' or '/'.
                return this.ParseValue(ref nPosition);
            }
        }

        /// <summary>
        /// Parses a subject at the given location.
        /// </summary>
        /// <param name="nPosition">Position to examine.</param>
        /// <returns>True if ok, false if not.</returns>
        private bool ParseSubject(ref int nPosition)
        {
            string subject = this.ParseStringOrValue(ref nPosition);

            if (subject == null)
            {
                this._stError = "Illegal Parameter Entered";
                return false;
            }

            // ParseStringOrValue never returns an empty string, so this check never fires.
            if (subject.Length == 0)
            {
                this._stError = "Parameter is blank";
                return false;
            }

            this._subjects.Add(subject);
            return true;
        }

        /// <summary>
        /// Extracts the switch or the option at the given location.
        /// </summary>
        /// <param name="nPosition">Position to examine.</param>
        /// <returns>True if ok, false if not.</returns>
        private bool ParseSwitchOrOption(ref int nPosition)
        {
            // This skips the leading '-' or '/'. One more '-' is allowed, so --name works as well.
            nPosition++;

            if (nPosition < this._cmdLine.Length && this._cmdLine[nPosition] == '-')
            {
                nPosition++;
            }

            string name = this.ParseName(ref nPosition);
            if (name == null)
            {
                this._stError = "Either Optional Or Switch value Expected";
                return false;
            }

            // Without ':' or '=' right after the name, the token is a switch. A space before the
            // separator also makes it a switch, and the value becomes a subject.
            if (nPosition < this._cmdLine.Length && (this._cmdLine[nPosition] == ':' || this._cmdLine[nPosition] == '='))
            {
                nPosition++;
                string data = this.ParseStringOrValue(ref nPosition);

                if (data == null)
                {
                    this._stError = "Option Value Missing";
                    return false;
                }

                // A repeated option replaces the earlier value. StringDictionary stores keys in
                // lower case, so Options returns lower-case names.
                this._options[name] = data;
            }
            else
            {
                // Repeated switches are all kept, including duplicates.
                this._switches.Add(name);
            }

            return true;
        }

        /// <summary>
        /// Extract an value from the command line. A value is a sequence of non-white space
        /// characters starting at the given position.
        /// </summary>
        /// <param name="nPosition">Current position.</param>
        /// <returns>The sequence if found, null if not.</returns>
        private string ParseValue(ref int nPosition)
        {
            int nStart = nPosition;

            while (nPosition < this._cmdLine.Length && !Char.IsWhiteSpace(this._cmdLine[nPosition]))
            {
                nPosition++;
            }

            if (nStart != nPosition)
            {
                return this._cmdLine.ToString(nStart, nPosition - nStart);
            }

            return null;
        }

        /// <summary>
        /// Gets the command line with out the executable name
        /// </summary>
        public static string CommandLineWithoutExeName
        {
            get
            {
                string stFullCmdLine = Environment.CommandLine;
                if (!string.IsNullOrEmpty(stFullCmdLine))
                {
                    int nIndex = -1;

                    // The first argument ends at the matching closing quote, or at the first space
                    // if it is not quoted.
                    switch (stFullCmdLine[0])
                    {
                        case '"':
                            nIndex = stFullCmdLine.IndexOf('"', 1);
                            break;

                        case '\'':
                            nIndex = stFullCmdLine.IndexOf('\'', 1);
                            break;

                        default:
                            nIndex = stFullCmdLine.IndexOf(' ', 1);
                            break;
                    }

                    // With no closing quote or space, the line is only the executable name and
                    // there are no arguments. The character right after the closing quote is
                    // skipped, which is normally the separating space.
                    if (nIndex >= 0 && nIndex < stFullCmdLine.Length)
                    {
                        return stFullCmdLine.Substring(nIndex + 1);
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the error message.
        /// </summary>
        public string Error
        {
            get
            {
                return this._stError;
            }
        }

        /// <summary>
        /// Determines if the object has registered an error.
        /// </summary>
        public bool HasError
        {
            get
            {
                // Error is set only on failure, so a non-null value means parsing stopped early.
                return this._stError != null;
            }
        }

        /// <summary>
        /// Gets the options with their associated values.
        /// </summary>
        public string[] Options
        {
            get
            {
                System.Collections.ICollection keyCollection = this._options.Keys;
                string[] stOptions = new string[keyCollection.Count];
                keyCollection.CopyTo(stOptions, 0);
                return stOptions;
            }
        }

        /// <summary>
        /// Gets the subjects for CBP command line arguments
        /// </summary>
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
        /// Gets the switches (non parameterized options).
        /// </summary>
        public string[] Switches
        {
            get
            {
                string[] stSwitches = new string[this._switches.Count];
                this._switches.CopyTo(stSwitches, 0);
                return stSwitches;
            }
        }
    }
}
