using System.Windows.Forms;


namespace DRAVEVIO.TELRINIA.GAC.Controls.Model
{
    /// <summary>
    /// The column header info.
    /// </summary>
    public class TreeGridColHeaderInfo
    {
        /// <summary>
        /// The renderer and the editor are stored in fields so that each setter can enforce the
        /// rule that an image-label column always uses the text box editor.
        /// </summary>
        private TreeGridRendererTypes renderer;

        private TreeGridEditorTypes editor;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the alignment.
        /// </summary>
        /// <value>The alignment.</value>
        public HorizontalAlignment Alignment { get; set; }

        /// <summary>
        /// Gets or sets the renderer.
        /// </summary>
        /// <value>The renderer.</value>
        public TreeGridRendererTypes Renderer
        {
            get
            {
                return this.renderer;
            }
            set
            {
                this.renderer = value;
                // Setting this renderer forces the editor to TextBoxEditor. For any other renderer
                // the stored editor is written back through the Editor setter unchanged.
                this.Editor = TreeGridRendererTypes.ImageLabelRenderer  == value ? TreeGridEditorTypes.TextBoxEditor: this.editor;
            }
        }

        /// <summary>
        /// Gets or sets the editor.
        /// </summary>
        /// <value>The editor.</value>
        public TreeGridEditorTypes Editor 
        {
            get
            {
                return this.editor;
            }
            set
            {
                // While the renderer is ImageLabelRenderer, any editor assigned is ignored. In an
                // object initializer, set Renderer before Editor; the rule holds in either order,
                // but the last value set is the one that remains.
                this.editor = TreeGridRendererTypes.ImageLabelRenderer == this.Renderer ? TreeGridEditorTypes.TextBoxEditor : value;
            }
        }

        /// <summary>
        /// Gets or sets whether this instance is editable.
        /// </summary>
        public bool IsEditable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is visible.
        /// </summary>
        /// <value><c>true</c> if this instance is visible; otherwise, <c>false</c>.</value>
        public bool IsVisible { get; set; }
    }
}
