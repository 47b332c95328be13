using _3S.CoDeSys.Controls.Controls;
using System.Windows.Forms;
using System.Collections.ObjectModel;

namespace DRAVEVIO.TELRINIA.GAC.Controls.Model
{
    /// <summary>
    /// Specifies the different renderer types, used by the TreeGridView.
    /// </summary>
    public enum TreeGridRendererTypes
    {
        /// <summary>
        /// Default is the first member and so the value zero, which any unset field of this type
        /// holds.
        /// </summary>
        Default,
        ImageLabelRenderer,
        /// <summary>
        /// GetColumnRenderer and GetRendererType map between these members and renderer objects in
        /// both directions.
        /// </summary>
        LabelRenderer
    }

    /// <summary>
    /// Specifies the different editor types, used by the TreeGridView.
    /// </summary>
    public enum TreeGridEditorTypes
    {
        /// <summary>
        /// As with the renderer types, Default is zero and so the value of an unset field.
        /// </summary>
        Default,
        TextBoxEditor
    }

    /// <summary>
    /// Defines a model for the TreeGridView.
    /// </summary>
    public interface ITreeGridModel
    {
        /// <summary>
        /// The collection containing information about the header of each column of the TreeGridView.
        /// </summary>
        Collection<TreeGridColHeaderInfo> ColumnHeaderInfo
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a list of name of colums (except primary column), which have been currently displayed.
        /// </summary>
        Collection<string> DisplayedColumnNames
        {
            // Only a getter is offered, so callers can read the displayed names but can't replace
            // the collection through this interface.
            get;
        }

        /// <summary>
        /// Gets the renderer corresponding to the given renderer type.
        /// </summary>
        /// <param name="rendererType">The renderer type.</param>
        /// <returns>The renderer.</returns>
        ITreeTableViewRenderer GetColumnRenderer(TreeGridRendererTypes rendererType);

        /// <summary>
        /// Gets the renderer type for the given renderer.
        /// </summary>
        /// <param name="renderer">The renderer.</param>
        /// <returns>The renderer type.</returns>
        TreeGridRendererTypes GetRendererType(ITreeTableViewRenderer renderer);

        /// <summary>
        /// Gets the editor corresponding to the given editor type.
        /// </summary>
        /// <param name="editorType">The editor type.</param>
        /// <returns>The editor.</returns>
        ITreeTableViewEditor GetColumnEditor(TreeGridEditorTypes editorType);

        /// <summary>
        /// Gets the editor type for the given editor.
        /// </summary>
        /// <param name="editor">The editor.</param>
        /// <returns>The editor type.</returns>
        TreeGridEditorTypes GetEditorType(ITreeTableViewEditor editor);

        /// <summary>
        /// Deserializes the data from the file.
        /// </summary>
        /// <param name="fileFullPath">The file full path.</param>
        void DeserializeFrom(string fileFullPath);

        /// <summary>
        /// Serializes the data to the file.
        /// </summary>
        /// <param name="fileFullPath">The file full path.</param>
        void SerializeTo(string fileFullPath);

        /// <summary>
        /// Customizes the columns.
        /// </summary>
        void CustomizeColumns();
    }
}
