using System.Collections.Generic;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;

namespace C1.Xaml.PdfViewer
{
    /// <summary>
    /// Provides access to the annotation properties
    /// of form fields in the document such as field name, field value, field appearance.
    /// </summary>
    public class FormField
    {
        /// <summary>
        /// Gets a value that represents the field control of the current form field.
        /// </summary>
        public Control FieldControl { get; internal set; }
        /// <summary>
        /// Gets the field name of the current form field.
        /// </summary>
        public string FieldName 
        { 
            // The name is derived from the annotation dictionary on every read, so Annotation must
            // be set before FieldName is used.
            get { return AnnotationHelper.GetFieldFullName(Annotation); } 
        }
        /// <summary>
        /// Gets the field value of the current form field.
        /// </summary>
        public object Value
        { 
            get
            {
                // Selector is checked before TextBox and CheckBox, so the first matching control
                // type decides which value is returned; any other control type yields null.
                if (FieldControl is Selector)
                {
                    Selector selector = FieldControl as Selector;
                    return selector.SelectedItem;
                }
                if (FieldControl is TextBox)
                {
                    return (FieldControl as TextBox).Text;
                }
                if (FieldControl is CheckBox)
                {
                    // IsChecked is a nullable bool, so the returned value may be null for an
                    // indeterminate check box.
                    return (FieldControl as CheckBox).IsChecked;
                }
                return null;
            }
        }
        internal Dictionary<string, object> Annotation { get; set; }
    }
}
