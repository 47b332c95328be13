using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Security;
using Microsoft.Win32;
using System.Diagnostics;

namespace DRAVEVIO.TELRINIA.Personalization
{
    public static class Personalization
    {
        /// <summary>
        /// Returns the current user (including MachineData if tracking for this customer is possible).
        /// </summary>
        /// <returns></returns>
        public static User GetCurrentUser()
        {
            return UserData.GetCurrentUser();
        }
    }

    /// <summary>
    /// This class is containing all needed information for personalization.
    /// Additional for machine establishment of personalization.
    /// </summary>
    public class User
    {
        /// <summary>
        /// Gets the machine information.
        /// </summary>
        public MachineData Machine
        {
            // Every read builds a new MachineData, so WMI is queried again each time; cache the
            // value if you read it more than once.
            get { return new MachineData(); }
            set { }
        }
    
        /// <summary>
        /// Gets or sets the title or gender of the contact person (Example: Mr.)
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the first name of the contact person.
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// Gets or sets the last name of the contact person.
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// Gets or sets the name of the company.
        /// </summary>
        public string Company { get; set; }

        /// <summary>
        /// Gets or sets the street with house number of the company.
        /// </summary>
        public string Street { get; set; }

        /// <summary>
        /// Gets or sets the zip code of the company.
        /// </summary>
        public string ZipCode { get; set; }

        /// <summary>
        /// Gets or sets the city of the company.
        /// </summary>
        public string City { get; set; }

        /// <summary>
        /// Gets or sets the name of the country.
        /// </summary>
        public string Country { get; set; }

        /// <summary>
        /// Gets or sets the direct phone number.
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// Gets or sets the fax number of the contact person or company.
        /// </summary>
        public string Fax { get; set; }

        /// <summary>
        /// Gets or sets the mail address of the contact person.
        /// </summary>
        public string Mail { get; set; }

        /// <summary>
        /// Gets if the user data is valid (available)
        /// </summary>
        public bool IsValidUser
        {
            get { return UserData.IsValidUser(this); }
        }
    }

    /// <summary>
    /// This class represents methods for store and get data from the personalization under current user
    /// </summary>
    internal class UserData
    {
        #region Constants

        /// <summary>
        /// The full key is HKCU\Software\&lt;path&gt;\Personalization.
        /// </summary>
        private const string RegFolderSoftware = @"Software";
        private const string RegDefaultSoftwarePath = @"DRAVEVIO\Automation Builder Setup";
        private const string RegFolderPersonalization = @"Personalization";

        /// <summary>
        /// LengthMin and LengthMax name the indexes into the length arrays below.
        /// </summary>
        private const int LengthMin = 0;
        private const int LengthMax = 1;

        #endregion

        #region Variables

        /// <summary>
        /// Min/max length values for validation checks.
        /// </summary>
        private static readonly int[] LengthName        = { 0, 40 };
        private static readonly int[] LengthCompany     = { 0, 40 };
        private static readonly int[] LengthStreet      = { 0, 40 };
        /// <summary>
        /// Each pair is {min, max}; for example a zip code must be 3 to 10 characters long when it
        /// is not empty.
        /// </summary>
        private static readonly int[] LengthZipCode     = { 3, 10 };
        private static readonly int[] LengthCity        = { 0, 40 };
        private static readonly int[] LengthCountry     = { 4, 40 };
        private static readonly int[] LengthPhoneNumber = { 4, 30 };

        #endregion

        #region Menber

        /// <summary>
        /// The result result of the personalization.
        /// </summary>
        public enum ValidationResult
        {
            /// <summary>
            /// The input is valid
            /// </summary>
            InputIsValid,
            /// <summary>
            /// The input field ist empty, this is not valid for this field
            /// </summary>
            InputIsEmpty,
            /// <summary>
            /// The input has invalid characters
            /// </summary>
            InputIsNotValid,
            /// <summary>
            /// The domain of the input is not valid
            /// </summary>
            DomainIsNotValid,
            /// <summary>
            /// The length of input is too long
            /// </summary>
            InputTooLong,
            /// <summary>
            /// The length of input is too short
            /// </summary>
            InputTooShort,
            /// <summary>
            /// The input includes a not allowed character
            /// </summary>
            NotAllowedChar
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the current user from registry.
        /// </summary>
        /// <returns> User information object. </returns>        
        public static User GetCurrentUser()
        {
            return GetCurrentUser(RegDefaultSoftwarePath);
        }

        /// <summary>
        /// Gets the current user from registry.
        /// </summary>
        /// <param name="regSoftwarePath">Path to the Software registry</param>
        /// <returns> User information object, or null if the registry could not be read. </returns>        
        public static User GetCurrentUser(string regSoftwarePath)
        {
            // Every string property of User that is missing from the registry becomes
            // string.Empty, so the fields are never null after a successful read.
            User user = new User();

            // Any failure, including a denied registry key, makes this method return null instead
            // of a User.
            try
            {
                // read all the data from registry
                using (RegistryKey personalKey = Registry.CurrentUser.CreateSubKey(
                        RegFolderSoftware +
                        @"\" + regSoftwarePath +
                        @"\" + RegFolderPersonalization,
                        true))
                {
                    foreach (var property in typeof(User).GetProperties())
                    {
                        // Machine is skipped because it is not a string value and is built from
                        // WMI, not read from the registry.
                        if (property.Name == "Machine")
                        {
                            continue;
                        }

                        object value = personalKey.GetValue(property.Name);
                        
                        // IsValidUser has no setter; SetValue would throw and the catch would turn
                        // the whole read into null.
                        if (property.Name == "IsValidUser")
                        {
                            continue;
                        }

                        if (value != null)
                        {
                            // Registry values of any kind are stored as their string form.
                            property.SetValue(user, value.ToString(), null);
                        }
                        else
                        {
                            property.SetValue(user, string.Empty, null);
                        }
                    }
                }
            }
            catch
            {
                return null;
            }

            return user;
        }


        /// <summary>
        /// Stores the current user to registry.
        /// </summary>
        /// <param name="currentUser">The current user.</param>
        /// <returns></returns>
        public static string StoreCurrentUser(User currentUser)
        {
            return StoreCurrentUser(currentUser, RegDefaultSoftwarePath);
        }

        /// <summary>
        /// Stores the current user to registry.
        /// </summary>
        /// <param name="regSoftwarePath">Path to the Software registry</param>
        /// <param name="currentUser">The current user.</param>
        /// <returns></returns>
        public static string StoreCurrentUser(User currentUser, string regSoftwarePath)
        {
            // An empty string means success; otherwise it holds the error text.
            string result = string.Empty;

            try
            {
                // The key opened here is never disposed.
                RegistryKey personalKey = Registry.CurrentUser.CreateSubKey(
                        RegFolderSoftware +
                        @"\" + regSoftwarePath +
                        @"\" + RegFolderPersonalization);

                foreach (var property in typeof(User).GetProperties())
                {
                    var value = property.GetValue(currentUser, null);

                    // Null properties are skipped, so a previously stored value stays unchanged
                    // rather than being cleared.
                    if (value == null || property.Name == "IsValidUser")
                    {
                        continue;
                    }
                    
                    // Machine is also written here, as the ToString of a new MachineData, which
                    // triggers WMI queries.
                    personalKey.SetValue(property.Name, value.ToString());
                }
            }
            catch (SecurityException e)
            {
                result = e.Message;
            }
            catch (Exception e)
            {
                // For errors other than security errors, the stack trace is added to the returned
                // message.
                result = e.Message + "\n\n" + e.StackTrace;
            }

            return result;
        }

        /// <summary>
        /// Checks if user data is available.
        /// </summary>
        /// <returns>true, user is valid, otherwise false</returns>
        public static bool IsValidUser(User currentUser)
        {
            try
            {
                // read all the data from registry
                RegistryKey personalKey = Registry.CurrentUser.OpenSubKey(
                        RegFolderSoftware + 
                        @"\" + RegDefaultSoftwarePath + 
                        @"\" + RegFolderPersonalization);

                if (personalKey != null && personalKey.ValueCount > 0)

                {
                    return true;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region Validation-Checks

        /// <summary>
        /// Validates the first and last name.
        /// </summary>
        /// <param name="name">Contains name</param>
        /// <returns>true, if the name is valid, otherwise false</returns>
        public static ValidationResult IsValidName(string name)
        {
            // Null or empty input is always valid; the fields are optional and only their length
            // is checked.
            if (!String.IsNullOrEmpty(name))
            {
                // A minimum of 0 can never trigger for non-empty input.
                if (name.Length < LengthName[LengthMin])
                {
                    return ValidationResult.InputTooShort;
                }
                if (name.Length > LengthName[LengthMax])
                {
                    return ValidationResult.InputTooLong;
                }
            }
            
            return ValidationResult.InputIsValid;
        }

        /// <summary>
        /// Validates the name of the company.
        /// </summary>
        /// <param name="name">Contains name</param>
        /// <returns>true, if the name is valid, otherwise false</returns>
        public static ValidationResult IsValidCompany(string name)
        {
            if (!String.IsNullOrEmpty(name))
            {
                if (name.Length < LengthCompany[LengthMin])
                {
                    return ValidationResult.InputTooShort;
                }
                if (name.Length > LengthCompany[LengthMax])
                {
                    return ValidationResult.InputTooLong;
                }
                return ValidationResult.InputIsValid;
            }

            return ValidationResult.InputIsValid;
        }

        /// <summary>
        /// Validates the street of the company.
        /// </summary>
        /// <param name="name">
        /// Contains name</param>
        /// <returns>
        /// true, if the name is valid, otherwise false</returns>
        public static ValidationResult IsValidStreet(string name)
        {
            if (!String.IsNullOrEmpty(name))
            {
                if (name.Length < LengthStreet[LengthMin])
                {
                    return ValidationResult.InputTooShort;
                }
                if (name.Length > LengthStreet[LengthMax])
                {
                    return ValidationResult.InputTooLong;
                }
            }

            return ValidationResult.InputIsValid;
        }

        /// <summary>
        /// Validates the zip code of the company.
        /// </summary>
        /// <param name="name">
        /// Contains name</param>
        /// <returns>
        /// true, if the name is valid, otherwise false</returns>
        public static ValidationResult IsValidZipCode(string name)
        {
            if (!String.IsNullOrEmpty(name))
            {
                if (name.Length < LengthZipCode[LengthMin])
                {
                    return ValidationResult.InputTooShort;
                }
                if (name.Length > LengthZipCode[LengthMax])
                {
                    return ValidationResult.InputTooLong;
                }
            }

            return ValidationResult.InputIsValid;

        }

        /// <summary>
        /// Validates the city of the company.
        /// </summary>
        /// <param name="name">
        /// Contains name</param>
        /// <returns>
        /// true, if the name is valid, otherwise false</returns>
        public static ValidationResult IsValidCity(string name)
        {
            if (!String.IsNullOrEmpty(name))
            {
                if (name.Length < LengthCity[LengthMin])
                {
                    return ValidationResult.InputTooShort;
                }
                if (name.Length > LengthCity[LengthMax])
                {
                    return ValidationResult.InputTooLong;
                }
            }
            
            return ValidationResult.InputIsValid;
        }

        /// <summary>
        /// Validates the country of the company.
        /// </summary>
        /// <param name="name">
        /// Contains name</param>
        /// <returns>
        /// true, if the name is valid, otherwise false</returns>
        public static ValidationResult IsValidCountry(string name)
        {
            if (!String.IsNullOrEmpty(name))
            {
                if (name.Length < LengthCountry[LengthMin])
                {
                    return ValidationResult.InputTooShort;
                }
                if (name.Length > LengthCountry[LengthMax])
                {
                    return ValidationResult.InputTooLong;
                }
            }

            return ValidationResult.InputIsValid;
        }

        /// <summary>
        /// Validates the phone number of the company.
        /// </summary>
        /// <param name="name">
        /// Contains name</param>
        /// <returns>
        /// true, if the name is valid, otherwise false</returns>
        public static ValidationResult IsValidPhoneNumber(string name)
        {
            if (!String.IsNullOrEmpty(name))
            {
                if (name.Length < LengthPhoneNumber[LengthMin])
                {
                    return ValidationResult.InputTooShort;
                }
                if (name.Length > LengthPhoneNumber[LengthMax])
                {
                    return ValidationResult.InputTooLong;
                }
                // Allows an optional leading group such as "(+49)", followed by digits, spaces,
                // underscores, hyphens and parentheses.
                if (!System.Text.RegularExpressions.Regex.IsMatch(name, @"^(\(?\+?[0-9]*\)?)?[0-9_\- \(\)]*$"))
                {
                    return ValidationResult.InputIsNotValid;
                }
            }

            return ValidationResult.InputIsValid;
        }

        /// <summary>
        /// Validates the mail address of the contact person.
        /// </summary>
        /// <param name="mail">
        /// The mail address of the contact person.</param>
        /// <returns>
        /// true, if the name is valid, otherwise false</returns>
        public static ValidationResult IsValidEmail(string mail)
        {
            if (!String.IsNullOrEmpty(mail))
            {
                // The domain is converted to punycode so the ASCII-only pattern below can accept
                // international domains.
                string domain = GetDomain(mail);

                if (String.IsNullOrEmpty(domain))
                {
                    return ValidationResult.DomainIsNotValid;
                }

                // Everything after the first @ is replaced by its punycode form before matching.
                mail = System.Text.RegularExpressions.Regex.Replace(mail, @"(@)(.+)$", @"@" + domain, 
                    System.Text.RegularExpressions.RegexOptions.None); // Replaces the domain with the same in punycode encode 

                // The local part is either a quoted string or alphanumeric with no consecutive
                // dots; the domain is an IP in brackets or dotted labels ending in a 2 to 24
                // character top-level label.
                string regexPattern = @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +
                                        @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$";

                if (!System.Text.RegularExpressions.Regex.IsMatch(mail, regexPattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                {
                    return ValidationResult.InputIsNotValid;
                }
            }

            return ValidationResult.InputIsValid;
        }

        /// <summary>
        /// Return punycode encoding domain from email.
        /// </summary>
        /// <param name="mail">Email address</param>
        /// <returns>Punycode encoding string</returns>
        public static string GetDomain(string mail)
        {
            string punyCodeDomain;
            System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(mail, @"(@)(.+)$", 
                                                            System.Text.RegularExpressions.RegexOptions.None);            
            
            // Groups.Count is always 3 for this pattern, matched or not; an unmatched input gives
            // an empty group 2, which GetAscii rejects, so the result is still empty.
            if (match.Groups.Count == 3) // If not match any group, returns string.empty...
            {
                System.Globalization.IdnMapping idnMapping = new System.Globalization.IdnMapping();
                try
                {
                    // GetAscii throws ArgumentException for invalid labels, and that is turned
                    // into an empty string.
                    punyCodeDomain = idnMapping.GetAscii(match.Groups[2].Value); //... If catch exception return string.empty
                }
                catch (ArgumentException)
                {
                    punyCodeDomain = string.Empty;
                }                
            }
            else
            {
                return string.Empty;
            }
            
            return punyCodeDomain;
        }

        #endregion
    }
}
