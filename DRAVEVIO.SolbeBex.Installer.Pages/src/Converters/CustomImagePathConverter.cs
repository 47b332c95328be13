using System;
using System.Globalization;
using System.Windows.Data;

namespace DRAVEVIO.SolbeBex.Installer.Pages.Converters
{
    /// <summary>
    /// Custom path converter. 
    /// This class takes the path value and  gives the folder path in which we store the resource files 
    /// </summary>
    public class CustomImagePathConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Builds a path like "../Resources/myicon.png" for the value "MyIcon", relative to the
            // XAML that uses it. A null value throws.
            return "../Resources/" + GetImageName(value.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way binding only. The empty string returned here is never used as a real path.
            return "";
        }

        private string GetImageName(string text)
        {
            // Lowercased so that the file names on disk are expected in lower case.
            return text.ToLower() + ".png";
        }
    }
}
