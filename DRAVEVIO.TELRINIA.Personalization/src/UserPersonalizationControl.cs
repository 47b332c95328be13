/*
 * Shows a form where the user enters and edits contact details, checks each field, and saves the
 * record. The constructor fills the country list and then loads the stored user into the fields.
 * Each field has its own error provider and validity flag. Leaving a field re-checks it through
 * UserData and sets both; typing in a field only resets its flag so the user can keep working. The
 * OK button is enabled only while every flag is true. A successful save sets _success, which the
 * parent form's FormClosing handler turns into DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using DRAVEVIO.TELRINIA.Personalization.Properties;
using System.Linq;
using DRAVEVIO.TELRINIA.GAC.Utilities.IO;

namespace DRAVEVIO.TELRINIA.Personalization
{
    internal partial class UserPersonalizationControl: UserControl
    {
        #region Constants

        /// <summary>
        /// Stored title values: "Mr." matches cboTitle index 0 and "Mrs." matches index 1, in both
        /// loading and saving.
        /// </summary>
        private const String TitleMan = "Mr.";
        private const String TitleWoman = "Mrs.";

        /// <summary>
        /// Folder names joined below a base directory to find the data protection notice PDF.
        /// </summary>
        private const String AB_DOCUMENTATION_DIR_NAME = "Documentation";
        private const String AB_DATA_PROTECTION_NOTICE_DIR = "DataProtectionNotice";
        private const String AB_DATA_PROTECTION_NOTICE_FILENAME = "Automation_Builder_Data_Protection_Notice.pdf";

        #endregion

        #region Enums

        /// <summary>
        /// Each value minus one is the index of that field in _errorProvider and _areValidFields,
        /// so the numbers must stay 1..11 with no gaps.
        /// </summary>
        private enum ControlFields
        {
            ControlTitle = 1,
            ControlFirstName = 2,
            ControlLastName = 3,
            ControlCompany = 4,
            ControlStreet = 5,
            ControlZipCode = 6,
            ControlCity = 7,
            ControlCountry = 8,
            ControlPhone = 9,
            ControlFax = 10,
            ControlEMail = 11,
        }

        #endregion

        #region Attributes

        /// <summary>
        /// Set only after UserData.StoreCurrentUser succeeds; ParentForm_FormClosing reads it to
        /// choose the dialog result.
        /// </summary>
        private bool _success = false;

        readonly Uri AddressToPrivacyStatement = new Uri("https://www.vendor.example/privacy-policy");
        /// <summary>
        /// One provider per field, so clearing one field's icon leaves the icons on other fields in
        /// place.
        /// </summary>
        private readonly ErrorProvider[] _errorProvider = new ErrorProvider[11];
        /// <summary>
        /// One flag per ControlFields entry; EnableOKButton enables OK only when all eleven are
        /// true.
        /// </summary>
        private readonly bool[] _areValidFields = new bool[11];
        private User _currentUser = new User();

        #endregion

        #region Constructor

        internal UserPersonalizationControl()
        {
            // The controls must exist before the provider setup, the country fill and the data
            // load below touch them.
            InitializeComponent();

            for (int i = 0; i < _errorProvider.Length; i++)
            {
                _errorProvider[i] = new ErrorProvider();
                _errorProvider[i].BlinkStyle = ErrorBlinkStyle.NeverBlink;
            }

            // Starts with every field valid, so OK is enabled until a check fails.
            _areValidFields = Enumerable.Repeat(true,11).ToArray();
           
            // The country list must be filled before LoadUserInformation, which picks the stored
            // country by matching a list item.
            FillCountryCombobox();

            LoadUserInformation();
        }

        #endregion

        #region Private functions

        void FillCountryCombobox()
        {
            try
            {
                // Many specific cultures share a region; the SortedSet drops duplicate English
                // names and keeps them sorted with the default string comparer.
                CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures);

                SortedSet<string> countries = new SortedSet<string>();

                // Iterate through each CultureInfo object.
                foreach (CultureInfo ci in cultures)
                {

                    // If building a RegionInfo or adding items throws, the catch switches the
                    // combo to an editable box so the user can still type a country.
                    RegionInfo ri = new RegionInfo(ci.Name);

                    // Add each "EnglishName" to "countries" (sorted set).
                    countries.Add(ri.EnglishName);
                }  

                // Add the sorted countries to the ComboBox.
                foreach (string country in countries)
                {
                    cboCountry.Items.Add(country);
                }
                // This entry is always last in the list; cboCountry_SelectedIndexChanged relies on
                // that position to let the user type a country that is not listed.
                cboCountry.Items.Add(Resources.CountryNotListed);
            }
            catch
            {
                cboCountry.DropDownStyle = ComboBoxStyle.DropDown;
            }
        }

        private void LoadUserInformation()
        {
            // Loads the stored record; any of its fields may be empty.
            _currentUser = UserData.GetCurrentUser();

            // The joined fields are empty only when nothing was stored, which decides below
            // whether the fields are filled and checked.
            String testString = _currentUser.FirstName + _currentUser.LastName + _currentUser.Company + _currentUser.Street + _currentUser.ZipCode + _currentUser.ZipCode + _currentUser.City + _currentUser.Country + _currentUser.Phone + _currentUser.Fax + _currentUser.Mail;
            if (string.IsNullOrEmpty(_currentUser.Country))
            {
                // With no stored country, the current region's display name is preselected, and it
                // is copied to the user only if it matched a list item.
                cboCountry.SelectedItem = RegionInfo.CurrentRegion.DisplayName;
                if (cboCountry.SelectedIndex != -1)
                {
                    _currentUser.Country = RegionInfo.CurrentRegion.DisplayName;
                }
            }
            else
            {
                // A stored country not in the list makes the combo editable and shows the stored
                // text as typed input.
                cboCountry.SelectedItem = _currentUser.Country;
                if (cboCountry.SelectedIndex == -1)
                {
                    cboCountry.DropDownStyle = ComboBoxStyle.DropDown;
                    cboCountry.Text = _currentUser.Country;
                }
            }

            // Initial value None is always valid
            _areValidFields[((int)ControlFields.ControlTitle)-1] = true;

            // Only a record with some stored data fills the fields and checks them, so a fresh
            // form opens with no error icons.
            if(!String.IsNullOrEmpty(testString))
            {
               // Any title other than the two constants leaves cboTitle with nothing selected.
               switch (_currentUser.Title)
                {
                    case TitleMan:
                        cboTitle.SelectedIndex = 0;
                        break;
                    case TitleWoman:
                        cboTitle.SelectedIndex = 1;
                        break;
                }
            
                txtFirstName.Text = _currentUser.FirstName;
                txtLastName.Text = _currentUser.LastName;
                txtCompany.Text = _currentUser.Company;
                txtStreet.Text = _currentUser.Street;
                txtZipCode.Text = _currentUser.ZipCode;
                txtCity.Text = _currentUser.City;
                txtPhone.Text = _currentUser.Phone;
                txtFax.Text = _currentUser.Fax;
                txtEmail.Text = _currentUser.Mail;

                // Checks every loaded value at once, so bad stored data shows its icons and
                // disables OK before the user types anything.
                SetErrorInField(ControlFields.ControlFirstName, UserData.IsValidName(txtFirstName.Text));
                SetErrorInField(ControlFields.ControlLastName, UserData.IsValidName(txtLastName.Text));
                SetErrorInField(ControlFields.ControlCompany, UserData.IsValidCompany(txtCompany.Text));
                SetErrorInField(ControlFields.ControlStreet, UserData.IsValidStreet(txtStreet.Text));
                SetErrorInField(ControlFields.ControlZipCode, UserData.IsValidZipCode(txtZipCode.Text));
                SetErrorInField(ControlFields.ControlCity, UserData.IsValidCity(txtCity.Text));
                SetErrorInField(ControlFields.ControlCountry, UserData.IsValidCountry(cboCountry.Text));
                SetErrorInField(ControlFields.ControlPhone, UserData.IsValidPhoneNumber(txtPhone.Text));
                SetErrorInField(ControlFields.ControlFax, UserData.IsValidPhoneNumber(txtFax.Text));
                SetErrorInField(ControlFields.ControlEMail, UserData.IsValidEmail(txtEmail.Text));

                EnableOKButton();
            }
            else
            {
                _areValidFields[((int)ControlFields.ControlPhone) - 1] = true;
                _areValidFields[((int)ControlFields.ControlFax) - 1] = true;
            }
        }

        /// <summary>
        /// Turns a UserData validation result into an error message on the field's control and into
        /// its validity flag, then refreshes the OK button.
        /// </summary>
        private void SetErrorInField(ControlFields field, UserData.ValidationResult result)
        {
            string errorString = String.Empty;

            switch (result)
            {
                case UserData.ValidationResult.InputIsNotValid:
                    errorString = Resources.ErrorFieldInvalid;
                    break;
                case UserData.ValidationResult.DomainIsNotValid:
                    errorString = Resources.ErrorFieldDomain;
                    break;
                case UserData.ValidationResult.InputTooLong:
                    errorString = Resources.ErrorFieldTooLong;
                    break;
                case UserData.ValidationResult.InputTooShort:
                    errorString = Resources.ErrorFieldTooShort;
                    break;
                case UserData.ValidationResult.NotAllowedChar:
                    errorString = Resources.ErrorFieldCharacter;
                    break;
                case UserData.ValidationResult.InputIsValid:
                    break;
                // Gives an empty message, so the provider shows no icon, but the flag below is
                // still set false unless the field is Phone or Fax.
                case UserData.ValidationResult.InputIsEmpty:
                    // All Properties are optional and could be empty
                    break;
                default:
                    // Unknown error code intercepted
                    errorString = Resources.ErrorFieldInvalid;
                    break;
            }

            // Example: ControlZipCode is 6, so it uses provider and flag index 5.
            int i = ((int)field) - 1;
            if (result != UserData.ValidationResult.InputIsValid)
            {
                switch (field)
                {
                    case ControlFields.ControlTitle:
                        _errorProvider[i].SetError(txtPhone, errorString);
                        break;
                    case ControlFields.ControlFirstName:
                        _errorProvider[i].SetError(txtFirstName, errorString);
                        break;
                    case ControlFields.ControlLastName:
                        _errorProvider[i].SetError(txtLastName, errorString);
                        break;
                    case ControlFields.ControlCompany:
                        _errorProvider[i].SetError(txtCompany, errorString);
                        break;
                    case ControlFields.ControlStreet:
                        _errorProvider[i].SetError(txtStreet, errorString);
                        break;
                    case ControlFields.ControlZipCode:
                        _errorProvider[i].SetError(txtZipCode, errorString);
                        break;
                    case ControlFields.ControlCity:
                        _errorProvider[i].SetError(txtCity, errorString);
                        break;
                    case ControlFields.ControlCountry:
                        _errorProvider[i].SetError(cboCountry, errorString);
                        break;
                    case ControlFields.ControlPhone:
                        // An empty phone or fax is turned into a valid result, so those two fields
                        // may stay blank without disabling OK.
                        if (result == UserData.ValidationResult.InputIsEmpty)
                        {
                            result = UserData.ValidationResult.InputIsValid;
                            break;
                        }
                        _errorProvider[i].SetError(txtPhone, errorString);
                        break;
                    case ControlFields.ControlFax:
                        if (result == UserData.ValidationResult.InputIsEmpty)
                        {
                            result = UserData.ValidationResult.InputIsValid;
                            break;
                        }
                        _errorProvider[i].SetError(txtFax, errorString);
                        break;
                    case ControlFields.ControlEMail:
                        _errorProvider[i].SetError(txtEmail, errorString);
                        break;
                }
            }

            // Example: an empty first name gives InputIsEmpty, so its flag becomes false and OK is
            // disabled; an empty fax becomes InputIsValid, so its flag is true and its icon is
            // cleared.
            if (result == UserData.ValidationResult.InputIsValid)
            {
                _areValidFields[i] = true;
                ClearErrorInField(field);
            }
            else
            {
                _areValidFields[i] = false;
            }

            EnableOKButton();
        }

        /// <summary>
        /// Removes the error icon of one field only, since each field has its own provider.
        /// </summary>
        private void ClearErrorInField(ControlFields field)
        {
            int i = ((int)field) - 1;
            _errorProvider[i].Clear();
        }

        /// <summary>
        /// Stops at the first false flag; OK is enabled only when all eleven fields are valid.
        /// </summary>
        private void EnableOKButton()
        {
            foreach (bool valid in _areValidFields)
            {
                if (!valid)
                {
                    btnOK.Enabled = false;
                    return;
                }
            }
            btnOK.Enabled = true;   
        }

        #endregion

        #region Button Events

        /// <summary>
        /// Copies the form into the loaded user object, so values the form does not show, and the
        /// title when nothing is selected, keep their loaded values.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            switch (cboTitle.SelectedIndex)
            {
                case 0:
                    _currentUser.Title = TitleMan;
                    break;
                case 1:
                    _currentUser.Title = TitleWoman;
                    break;
            }
        
            _currentUser.FirstName = txtFirstName.Text;
            _currentUser.LastName = txtLastName.Text;
            _currentUser.Company = txtCompany.Text;
            _currentUser.Street = txtStreet.Text;
            _currentUser.ZipCode = txtZipCode.Text;
            _currentUser.City = txtCity.Text;
            _currentUser.Country = cboCountry.Text;
            _currentUser.Phone = txtPhone.Text;
            _currentUser.Fax = txtFax.Text;
            _currentUser.Mail = txtEmail.Text;

            // Empty or null means the record was stored; any other text is the reason it failed
            // and is shown to the user.
            String failReason = UserData.StoreCurrentUser(_currentUser);

            if (String.IsNullOrEmpty(failReason))
            {
                // Must be set before Close, because Close raises FormClosing, which reads this
                // flag.
                _success = true;
                ParentForm.Close();
            }
            else
            {
                MessageBox.Show(Resources.PersonalizationFailed + "\n" + failReason, Resources.PersonalizationFailed, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        #endregion

        #region Textbox Events: Lost Focus

        /// <summary>
        /// Each Leave handler re-checks its field's current text and updates both the icon and the
        /// flag.
        /// </summary>
        private void txtFirstName_Leave(object sender, EventArgs e)
        {
            SetErrorInField(ControlFields.ControlFirstName, UserData.IsValidName(txtFirstName.Text));
        }

        private void txtLastName_Leave(object sender, EventArgs e)
        {
            SetErrorInField(ControlFields.ControlLastName, UserData.IsValidName(txtLastName.Text));
        }

        private void txtCompany_Leave(object sender, EventArgs e)
        {
            SetErrorInField(ControlFields.ControlCompany, UserData.IsValidCompany(txtCompany.Text));
        }

        private void txtStreet_Leave(object sender, EventArgs e)
        {
            SetErrorInField(ControlFields.ControlStreet, UserData.IsValidStreet(txtStreet.Text));
        }

        private void txtZipCode_Leave(object sender, EventArgs e)
        {
            SetErrorInField(ControlFields.ControlZipCode, UserData.IsValidZipCode(txtZipCode.Text));
        }

        private void txtCity_Leave(object sender, EventArgs e)
        {
            SetErrorInField(ControlFields.ControlCity, UserData.IsValidCity(txtCity.Text));
        }

        /// <summary>
        /// Checks the combo's Text, so both a list entry and typed text are checked.
        /// </summary>
        private void cboCountry_Leave(object sender, EventArgs e)
        {
            SetErrorInField(ControlFields.ControlCountry, UserData.IsValidCountry(cboCountry.Text));
        }

        private void txtPhone_Leave(object sender, EventArgs e)
        {
            SetErrorInField(ControlFields.ControlPhone, UserData.IsValidPhoneNumber(txtPhone.Text)); 
        }

        private void txtFax_Leave(object sender, EventArgs e)
        {
            SetErrorInField(ControlFields.ControlFax, UserData.IsValidPhoneNumber(txtFax.Text));
        }

        private void txtEmail_Leave(object sender, EventArgs e)
        {
            SetErrorInField(ControlFields.ControlEMail, UserData.IsValidEmail(txtEmail.Text));
        }

        #endregion

        #region Textbox Events: Text Changed

        /// <summary>
        /// Each TextChanged handler marks its field valid again so OK is not held disabled while
        /// the user corrects it; the icon stays until the next Leave check.
        /// </summary>
        private void txtFirstName_TextChanged(object sender, EventArgs e)
        {
            _areValidFields[((int)ControlFields.ControlFirstName) - 1] = true;
            EnableOKButton();
        }

        private void txtLastName_TextChanged(object sender, EventArgs e)
        {
            _areValidFields[((int)ControlFields.ControlLastName) - 1] = true;
            EnableOKButton();
        }

        private void txtCompany_TextChanged(object sender, EventArgs e)
        {
            _areValidFields[((int)ControlFields.ControlCompany) - 1] = true;
            EnableOKButton();
        }

        private void txtStreet_TextChanged(object sender, EventArgs e)
        {
            _areValidFields[((int)ControlFields.ControlStreet) - 1] = true;
            EnableOKButton();
        }

        private void txtZipCode_TextChanged(object sender, EventArgs e)
        {
            _areValidFields[((int)ControlFields.ControlZipCode) - 1] = true;
            EnableOKButton();
        }

        private void txtCity_TextChanged(object sender, EventArgs e)
        {
            _areValidFields[((int)ControlFields.ControlCity) - 1] = true;
            EnableOKButton();
        }


        #endregion

        #region Combobox Events: Selected Item Changed

        /// <summary>
        /// Choosing the last entry (the not-listed item) clears the selection and makes the combo
        /// editable for typed input; any other choice makes it a fixed list again.
        /// </summary>
        private void cboCountry_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboCountry.SelectedIndex == cboCountry.Items.Count - 1)
            {
                // Setting the index to -1 runs this handler again, which takes the else branch and
                // sets DropDownList, so DropDown must be set after this line to take effect.
                cboCountry.SelectedIndex = -1;
                cboCountry.DropDownStyle = ComboBoxStyle.DropDown;
            }
            else
            {
                cboCountry.DropDownStyle = ComboBoxStyle.DropDownList;
                ClearErrorInField(ControlFields.ControlCountry);
            }

            // A new country counts as valid until cboCountry_Leave checks it.
            _areValidFields[((int)ControlFields.ControlCountry) - 1] = true;
            EnableOKButton();
        }

        /// <summary>
        /// Also runs while a country is typed into the editable combo.
        /// </summary>
        private void cboCountry_TextChanged(object sender, EventArgs e)
        {
            _areValidFields[((int)ControlFields.ControlCountry) - 1] = true;
            EnableOKButton();
        }

        #endregion

        #region Textbox Events: Text Changed

        /// <summary>
        /// Phone and fax follow the same pattern: typing resets the flag, and Leave re-checks the
        /// field.
        /// </summary>
        private void txtPhone_TextChanged(object sender, EventArgs e)
        {
            _areValidFields[((int)ControlFields.ControlPhone) - 1] = true;
            EnableOKButton();
        }

        private void txtFax_TextChanged(object sender, EventArgs e)
        {
            _areValidFields[((int)ControlFields.ControlFax) - 1] = true;
            EnableOKButton();
        }

        #endregion

        #region Email Events

        private void txtEmail_TextChanged(object sender, EventArgs e)
        {
            _areValidFields[((int)ControlFields.ControlEMail) - 1] = true;
            EnableOKButton();
        }

        #endregion

        /// <summary>
        /// The parent form can only be reached once the control is placed on it, so the closing
        /// hook is added at Load.
        /// </summary>
        private void UserPersonalizationForm_Load(object sender, EventArgs e)
        {
            if (ParentForm != null)
                ParentForm.FormClosing += ParentForm_FormClosing;
        }

        /// <summary>
        /// Closing the form in any way other than after a successful save, for example with the
        /// title bar button, gives DialogResult.Cancel.
        /// </summary>
        private void ParentForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_success)
            {
                ParentForm.DialogResult = DialogResult.OK;
            }
            else
            {
                ParentForm.DialogResult = DialogResult.Cancel;
            }
        }

        private void linkPrivacyStatement_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Starts the default handler for the URL; if that fails, the error is ignored and
                // nothing is shown.
                System.Diagnostics.Process.Start(AddressToPrivacyStatement.AbsoluteUri);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Looks for the notice PDF in two places and opens the first one found. First it looks in
        /// the parent of the executable's folder, then in the executable's own folder, each under
        /// Documentation\DataProtectionNotice. For example, with the executable at
        /// &lt;root&gt;\App\app.exe it tries &lt;root&gt;\Documentation\... and then
        /// &lt;root&gt;\App\Documentation\....
        /// </summary>
        private void btnDataPrivacyNotice_Click(object sender, EventArgs e)
        {
            //first look in the commmon directory
            string dataProtectionNoticeFilePath = Path.GetDirectoryName(Path.GetDirectoryName(Application.ExecutablePath));
            dataProtectionNoticeFilePath = Path.Combine(dataProtectionNoticeFilePath, AB_DOCUMENTATION_DIR_NAME, AB_DATA_PROTECTION_NOTICE_DIR, AB_DATA_PROTECTION_NOTICE_FILENAME);

            if (!File.Exists(dataProtectionNoticeFilePath))
            {
                //look then in the personalization directory
                dataProtectionNoticeFilePath = Path.GetDirectoryName(Application.ExecutablePath);
                dataProtectionNoticeFilePath = Path.Combine(dataProtectionNoticeFilePath, AB_DOCUMENTATION_DIR_NAME, AB_DATA_PROTECTION_NOTICE_DIR, AB_DATA_PROTECTION_NOTICE_FILENAME);
            }
            
            // If neither location has the file, an error message is shown instead.
            if (File.Exists(dataProtectionNoticeFilePath))
            {
                DRAVEVIO.TELRINIA.GAC.Utilities.IO.FileSystemUtil.OpenFileWithDefaultApp(dataProtectionNoticeFilePath);
            }
            else
            {
                MessageBox.Show(Resources.ErrorFailedOpenDataProtectionFile, String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
