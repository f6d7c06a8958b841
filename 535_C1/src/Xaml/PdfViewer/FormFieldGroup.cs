using System.Collections.Generic;
using System.ComponentModel;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.PdfViewer
{
    /// <summary>
    /// Provides access to the annotation properties of field groups in the document.
    /// </summary>
    public class FormFieldGroup : FormField
    {
        internal FormFieldGroup()
        {
            // Both lists start empty rather than null, so callers can add controls and annotations
            // without checking.
            FieldControls = new List<Control>();
            Annotations = new List<Dictionary<string, object>>();
        }
        /// <summary>
        /// Hides the base FieldControl so a group exposes its controls through FieldControls
        /// instead; the base property stays reachable through a FormField reference.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        new public Control FieldControl { get; internal set; }
        /// <summary>
        /// Gets a value that represents the collection of field controls 
        /// that make up the current field group.
        /// </summary>
        public List<Control> FieldControls { get; internal set; }
        internal List<Dictionary<string, object>> Annotations { get; set; }   
    }
}
