using System;
using System.Collections.Specialized;
using System.Text;
using System.Globalization;
using System.Runtime.InteropServices;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities
{
    /// <summary>
    /// Parses a command line string including command-line switches and subjects.
    /// </summary>
    /// <remarks>
    /// <para>This parser handles command-line switches of the form:</para>
    /// <list type="bullet">
    ///		<item>/switch</item>
    ///		<item>/switch:option</item>
    ///		<item>/switch=option</item>
    /// </list>
    /// <para>A switch is any name preceded by a '/', '-' or '--' character pair. A switch may optionally be followed
    /// by a ':' or '=' and an option value which may be quoted with single or double quotes.</para>
    /// <para>Any other text is treated as a subject and may be retrieved via the <see cref="Subjects"/>
    /// collection.</para>
    /// <para>On platforms which use the '/' as path separator, you should use '-' or '--' instead of '/' when
    /// specifying switches, otherwise full path names will be treated as switches.</para>
    /// </remarks>
    public class CommandLineParser
    {
        private StringBuilder _cmdLine = new StringBuilder();
        private StringDictionary _options = new StringDictionary();
        private StringCollection _subjects = new StringCollection();
        private StringCollection _switches = new StringCollection();
        private string _stError;



        /// <summary>
        /// Create a new CommandLineParser.
        /// </summary>
        public CommandLineParser()
        {
            // The executable name is stripped first so that it is never parsed as a subject.
            _cmdLine.Append(CommandLineWithoutExeName);
            Parse();
        }

        /// <summary>
        /// Create a new CommandLineParser using the specified string as the 
        /// command to be parsed.
        /// </summary>
        /// <param name="cmdLine">String to be parsed.</param>
        public CommandLineParser(string cmdLine)
        {
            _cmdLine.Append(cmdLine);
            Parse();
        }

        /// <summary>
        /// The match ignores case under the current UI culture, so "/Silent" and "/silent" count as
        /// the same switch.
        /// </summary>
        public bool ContainsSwitch( string stSwitch )
        {
            foreach( string stSw in Switches )
            {
                if( String.Compare( stSw, stSwitch, true, CultureInfo.CurrentUICulture ) == 0 )
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null when no option of that name was given. Names are matched without regard to
        /// case.
        /// </summary>
        public string GetOptionValue( string stOption )
        {
            foreach( System.Collections.DictionaryEntry entry in _options )
            {
                if( String.Compare( (string)entry.Key, stOption, true, CultureInfo.CurrentUICulture ) == 0 )
                    return (string)entry.Value;
            }
            return null;
        }

        /// <summary>
        /// Parsing stops at the first illegal part; anything parsed before it is kept, and Error
        /// tells why it stopped.
        /// </summary>
        private void Parse()
        {
            int nPosition = 0;
            while( nPosition < _cmdLine.Length )
            {
                if( ParsePart( ref nPosition ) == false )
                    return;
            }
        }

        /// <summary>
        /// A name is a run of letters, digits and underscores. Returns null when the run is empty,
        /// for example for "/:x".
        /// </summary>
        private string ParseName( ref int nPosition )
        {
            int nStart = nPosition;
            while( nPosition < _cmdLine.Length && (Char.IsLetterOrDigit( _cmdLine[nPosition] ) || _cmdLine[nPosition] == '_') )
                ++nPosition;
            if( nStart != nPosition )
                return _cmdLine.ToString( nStart, nPosition - nStart );
            return null;
        }

        /// <summary>
        /// Returns true at the end of input, so an empty or all-whitespace line parses with no
        /// error.
        /// </summary>
        private bool ParsePart( ref int nPosition )
        {
            // skip whitespace
            while( nPosition < _cmdLine.Length && Char.IsWhiteSpace( _cmdLine[nPosition] ) )
                ++nPosition;
            if( nPosition == _cmdLine.Length )
                return true;
            switch( _cmdLine[nPosition] )
            {
                case '-':
                case '/':
                    return ParseSwitchOrOption( ref nPosition );
                case '"':
                case '\'':
                    return ParseSubject( ref nPosition );
                default:
                {
                    // Any other leading character, such as '+' or '@', is rejected rather than
                    // taken as the start of a bare word.
                    if( Char.IsLetterOrDigit( _cmdLine[nPosition] ) || _cmdLine[nPosition] == '_' )
                        return ParseSubject( ref nPosition );
                    _stError = "Illegal Parameter Entered";
                    return false;
                }
            }
        }

        /// <summary>
        /// For a quoted value, the quotes are removed and the text may contain spaces. An unclosed
        /// quote, or an empty pair such as "", gives null.
        /// </summary>
        private string ParseStringOrValue( ref int nPosition )
        {
            if( nPosition < _cmdLine.Length && (_cmdLine[nPosition] == '\'' || _cmdLine[nPosition] == '"') )
            {
                int nStart = nPosition;
                char chQuote = _cmdLine[nPosition];
                ++nPosition;
                while( nPosition < _cmdLine.Length )
                {
                    if( _cmdLine[nPosition] == chQuote )
                    {
                        ++nPosition;
                        String stResult;
                        stResult = _cmdLine.ToString( nStart, nPosition - nStart );
                        // Trim removes every leading and trailing quote character, so a value of
                        // '''a''' comes back as a.
                        stResult = stResult.Trim( new char[] { chQuote } );
                        if( stResult.Length > 0 )
                        {
                            return stResult.Trim( new char[] { chQuote } );
                        }
                        else
                        {
                            return null;
                        }
                    }
                    ++nPosition;
                }
                return null;
            }
            // Unquoted values run until the next whitespace, so "/x:a:b" yields the option value
            // "a:b".
            return ParseValue( ref nPosition );
        }

        private bool ParseSubject( ref int nPosition )
        {
            string sSubject = ParseStringOrValue( ref nPosition );
            if( sSubject == null )
            {
                _stError = "Illegal Parameter Entered";
                return false;
            }
            else if( sSubject.Length == 0 )
            {
                // Quoted parsing returns null rather than an empty string, so this branch is only
                // reached if a value source returns "".
                _stError = "Parameter is blank";
                return false;
            }

            _subjects.Add( sSubject );
            return true;
        }

        private bool ParseSwitchOrOption( ref int nPosition )
        {
            ++nPosition;
            // A second dash is skipped so that "--name" works the same as "-name". A second slash
            // is not skipped.
            if( nPosition < _cmdLine.Length && _cmdLine[nPosition] == '-' )
                ++nPosition;
            string sSwitch = ParseName( ref nPosition );
            if( sSwitch == null )
            {
                _stError = "Either Optional Or Switch value Expected";
                return false;
            }

            // A ':' or '=' straight after the name makes this an option. Otherwise the name is
            // recorded as a plain switch.
            if( nPosition < _cmdLine.Length && (_cmdLine[nPosition] == ':' || _cmdLine[nPosition] == '=') )
            {
                ++nPosition;
                string sOption = ParseStringOrValue( ref nPosition );
                if( sOption == null )
                {
                    _stError = "Option Value Missing";
                    return false;
                }
                // If the same option is given twice, the later value replaces the earlier one.
                // StringDictionary also stores keys in lower case.
                _options[sSwitch] = sOption;
            }
            else
            {
                // Repeated switches are added again, so Switches can contain duplicates.
                _switches.Add( sSwitch );
            }
            return true;
        }

        private string ParseValue( ref int nPosition )
        {
            int nStart = nPosition;
            while( nPosition < _cmdLine.Length && !Char.IsWhiteSpace( _cmdLine[nPosition] ) )
                ++nPosition;
            if( nStart != nPosition )
                return _cmdLine.ToString( nStart, nPosition - nStart );
            return null;
        }


        /// <summary>
        /// MS command lines should always start with the exe name, even if it's 
        /// an empty string.
        /// </summary>
        public static string CommandLineWithoutExeName
        {
            get
            {
                string cmdLine = Environment.CommandLine;
                if( !string.IsNullOrEmpty( cmdLine ) )
                {
                    // If the line starts with a quote, the exe name ends at the matching quote.
                    // Otherwise it ends at the first space.
                    int nPosition = -1;
                    switch( cmdLine[0] )
                    {
                        case '"':
                            nPosition = cmdLine.IndexOf( '"', 1 );
                            break;
                        case '\'':
                            nPosition = cmdLine.IndexOf( '\'', 1 );
                            break;
                        default:
                            nPosition = cmdLine.IndexOf( ' ', 1 );
                            break;
                    }
                    // When there is no closing quote or no space, the line is the exe name alone
                    // and an empty string is returned. After a closing quote, the leading space
                    // stays in the result, and ParsePart skips it.
                    if( nPosition >= 0 && nPosition < cmdLine.Length )
                    {
                        return cmdLine.Substring( nPosition + 1 );
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// The error message generated while parsing.
        /// </summary>
        public string Error
        {
            get
            {
                return _stError;
            }
        }

        /// <summary>
        /// True once any parse step has failed. It is never reset, because parsing runs only from
        /// the constructor.
        /// </summary>
        public bool HasError
        {
            get
            {
                return (_stError != null);
            }
        }

        /// <summary>
        /// Retrieves the names of all the options.
        /// </summary>
        /// <value>String array containing the option names.</value>
        public string[] Options
        {
            get
            {
                // Keys come back in lower case, because StringDictionary stores them that way.
                System.Collections.ICollection keys = _options.Keys;
                string[] options = new string[keys.Count];
                keys.CopyTo( options, 0 );
                return options;
            }
        }

        /// <summary>
        /// Retrieves the collection of subjects.
        /// </summary>
        /// <value>String array containing the subjects.</value>
        public string[] Subjects
        {
            get
            {
                string[] subjects = new string[_subjects.Count];
                _subjects.CopyTo( subjects, 0 );
                return subjects;
            }
        }

        /// <summary>
        /// Retrieves the names of all the command switches.
        /// </summary>
        /// <value>String array containing the switch names.</value>
        public string[] Switches
        {
            get
            {
                string[] switches = new string[_switches.Count];
                _switches.CopyTo( switches, 0 );
                return switches;
            }
        }
    }
}
