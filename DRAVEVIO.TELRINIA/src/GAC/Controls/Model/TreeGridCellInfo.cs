using System;
using System.Drawing;

namespace DRAVEVIO.TELRINIA.GAC.Controls.Model
{
    /// <summary>
    /// Cell information displayed in the window.
    /// </summary>
    public class TreeGridCellInfo
    {
        /// <summary>
        /// Gets the default color of the back.
        /// </summary>
        public static readonly Color DEFAULT_BACK_COLOR = Color.Transparent;

        /// <summary>
        /// Gets the default color of the font.
        /// </summary>
        public static readonly Color DEFAULT_FONT_COLOR = SystemColors.WindowText;

        /// <summary>
        /// Gets the minimum cell width.
        /// </summary>
        public static readonly int MINIMUM_CELL_WIDTH = 22;

        ////Public properties
        #region Public Properties

        /// <summary>
        /// Gets the column name.
        /// </summary>
        public string ColumnName { get; private set; }

        /// <summary>
        /// Gets or sets the cell value ot the cell object.
        /// </summary>
        public Object Value { get; set; }

        /// <summary>
        /// Gets or sets the color of the Font.
        /// </summary>
        /// <value>
        /// The color of the Font.
        /// </value>
        public Color FontColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the Back.
        /// </summary>
        /// <value>
        /// The color of the Back.
        /// </value>
        public Color BackColor { get; set; }

        /// <summary>
        /// Gets or sets whether this instance is editable.
        /// </summary>
        public bool IsEditable { get; set; }

        /// <summary>
        /// Gets or sets the cell tag.
        /// </summary>
        public Object Tag { get; set; }

        #endregion

        ////Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeGridCellInfo"/> class.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        public TreeGridCellInfo(string columnName)
            : this(columnName, string.Empty, DEFAULT_BACK_COLOR, DEFAULT_FONT_COLOR, false, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeGridCellInfo" /> class.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="cellValue">The cell value.</param>
        public TreeGridCellInfo(string columnName, Object cellValue)
            : this(columnName, cellValue, DEFAULT_BACK_COLOR, DEFAULT_FONT_COLOR, false, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeGridCellInfo"/> class.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="cellValue">The cell value.</param>
        /// <param name="backColor">The color of the back.</param>
        /// <param name="fontColor">The color of the font.</param>
        public TreeGridCellInfo(string columnName, Object cellValue, Color backColor, Color fontColor)
            : this(columnName, cellValue, backColor, fontColor, false, null)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeGridCellInfo"/> class.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="cellValue">The cell value.</param>
        /// <param name="backColor">The color of the back.</param>
        /// <param name="fontColor">The color of the font.</param>
        /// <param name="isEditable">if set to <c>true</c> [is editable].</param>
        public TreeGridCellInfo(string columnName, Object cellValue, Color backColor, Color fontColor, bool isEditable)
            : this(columnName, cellValue, backColor, fontColor, isEditable, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeGridCellInfo" /> class.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="cellValue">The cell value.</param>
        /// <param name="backColor">The color of the back.</param>
        /// <param name="fontColor">The color of the font.</param>
        /// <param name="isEditable">if set to <c>true</c> [is editable].</param>
        /// <param name="tag">The tag.</param>
        public TreeGridCellInfo(string columnName, Object cellValue, Color backColor, Color fontColor, bool isEditable, Object tag)
        {
            // The column name is the key the node uses to find this cell, so it must match a
            // header name exactly, including case.
            this.ColumnName = columnName;
            this.Value = cellValue;
            // Color.Empty means no colour was given, so it falls back to the default. An explicit
            // colour, Transparent included, is kept, because Color equality also compares the name
            // and state and not just ARGB.
            this.BackColor = Color.Empty == backColor ? DEFAULT_BACK_COLOR : backColor;
            this.FontColor = Color.Empty == fontColor ? DEFAULT_FONT_COLOR : fontColor;
            this.IsEditable = isEditable;
            this.Tag = tag;
        }
    }
}
