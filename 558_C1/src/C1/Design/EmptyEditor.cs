using Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing;
using System.Windows;

namespace C1.Design
{
    /// <summary>
    /// Provides an empty inline editor for properties that are not edited in the properties window.
    /// </summary>
    public class EmptyEditor : PropertyValueEditor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EmptyEditor"/> class.
        /// </summary>
        public EmptyEditor()
        {
            // The template comes from the shared dictionary; if the key is missing, the as cast
            // leaves InlineEditorTemplate null.
            InlineEditorTemplate = DesignResources.GetResources()["EmptyEditorTemplate"] as DataTemplate;
        }
    }
}
