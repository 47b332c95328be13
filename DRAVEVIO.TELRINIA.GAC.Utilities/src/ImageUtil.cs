using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace DRAVEVIO.TELRINIA.GAC.Utilities
{
    public static class ImageUtil
    {
        /// <summary>
        /// Converts a given image to icon. Image is resized and icon will be generated in the given height and width.
        /// </summary>
        /// <param name="srcImage">Source image</param>
        /// <param name="iconSize">Size of the icon should be generated.</param>
        /// <returns></returns>
        public static Icon ConvertImageToIcon(Image srcImage, Size iconSize)
        {
            Log.GacUtilities.Require(srcImage != null);
            Log.GacUtilities.Require(iconSize.Height > 0 && iconSize.Width > 0);
            Bitmap finalImage = new Bitmap(iconSize.Width, iconSize.Height);
            using (Graphics graphics = Graphics.FromImage(finalImage))
            {
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(srcImage,
                             new Rectangle(Point.Empty, iconSize));
            }
            return Icon.FromHandle(finalImage.GetHicon());
        }
    }
}
