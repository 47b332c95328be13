using System;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Runtime.InteropServices;

namespace DRAVEVIO.TELRINIA.GAC.Utilities
{
    /// <summary>
    /// Common image utility.
    /// </summary>
    public static class ImageUtil
    {
        #region Methods

        /// <summary>
        /// Converts image to icon.
        /// </summary>
        /// <param name="srcImage">The source image to be converted into icon.</param>
        /// <param name="iconSize">The requested size of returned icon</param>
        /// <returns>Icon instance.</returns>
        public static Icon ConvertImageToIcon(Image srcImage, Size iconSize)
        {
            Log.GacUtilities.Require(srcImage != null);
            Log.GacUtilities.Require(iconSize.Height > 0 && iconSize.Width > 0);

            Bitmap iconBitmap = new Bitmap(iconSize.Width, iconSize.Height);
            using (Graphics graphics = Graphics.FromImage(iconBitmap))
            {
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(srcImage, new Rectangle(Point.Empty, iconSize));
            }

            IntPtr hIcon = iconBitmap.GetHicon();
            try
            {
                using (Icon tempIcon = Icon.FromHandle(hIcon))
                {
                    return (Icon)tempIcon.Clone();
                }
            }
            finally
            {
                DestroyIcon(hIcon);
            }
        }

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        #endregion
    }
}
