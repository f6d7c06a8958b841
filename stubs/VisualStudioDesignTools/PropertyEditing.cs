// Stand-in for the property-editing layer of Visual Studio's newer XAML designer (Microsoft.VisualStudio.DesignTools.
// Extensibility.PropertyEditing), which no registry serves: the inline value editor a property shows in the
// properties window, named by an EditorAttribute. Called members only, written from the calendar's and the date-time
// editors' design tools (553_C1, 558_C1).
using System;
using System.ComponentModel;
using System.Windows;

namespace Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing
{
    /// <summary>An editor that shows a property's value inline, through a data template.</summary>
    public class PropertyValueEditor
    {
        // held as object, so that reading the editor's type (as an editor attribute does) needs no WPF
        private object _inlineEditorTemplate;

        public DataTemplate InlineEditorTemplate
        {
            get { return (DataTemplate)_inlineEditorTemplate; }
            set { _inlineEditorTemplate = value; }
        }

        /// <summary>The attribute that names an editor type for a property.</summary>
        public static EditorAttribute CreateEditorAttribute(Type editorType)
        {
            return new EditorAttribute(editorType, typeof(PropertyValueEditor));
        }
    }
}
