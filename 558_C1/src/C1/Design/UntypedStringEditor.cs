using Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing;
using System.Windows;

namespace C1.Design
{
    /// <summary>
    /// Provides an inline editor for untyped string properties.
    /// </summary>
    public class UntypedStringEditor : PropertyValueEditor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UntypedStringEditor"/> class.
        /// </summary>
        public UntypedStringEditor()
        {
            // Uses the same shared dictionary as EmptyEditor; the as cast gives null if the key is
            // missing or is not a DataTemplate.
            InlineEditorTemplate = DesignResources.GetResources()["UntypedStringEditorTemplate"] as DataTemplate;
        }
    }
}
