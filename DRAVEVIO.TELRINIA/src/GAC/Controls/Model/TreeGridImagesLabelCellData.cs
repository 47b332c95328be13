using System.Drawing;
using System.Collections.ObjectModel;

namespace DRAVEVIO.TELRINIA.GAC.Controls.Model
{
    /// <summary>
    /// data class for showing multiple images for single cell in tree grid.
    /// </summary>
    public class TreeGridImagesLabelCellData
    {
        /// <summary>
        /// Gets the images.
        /// </summary>
        /// <value>
        /// The images.
        /// </value>
        public Collection<Image> Images { get; private set; }

        /// <summary>
        /// Gets the label.
        /// </summary>
        /// <value>
        /// The label.
        /// </value>
        public string Label { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeGridImagesLabelCellData"/> class.
        /// </summary>
        /// <param name="images">The images.</param>
        /// <param name="label">The label.</param>
        public TreeGridImagesLabelCellData(Collection<Image> images, string label)
        {
            // A null collection is replaced by an empty one, so the renderer can loop over Images
            // without a null check. A non-null collection is kept by reference, not copied.
            this.Images = null != images? images : new Collection<Image>();
            this.Label = label;
        }
    }
}
