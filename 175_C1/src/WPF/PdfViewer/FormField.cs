using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Annotations.Storage;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

namespace C1.WPF.PdfViewer
{
    /// <summary>
    /// Represents a single field of an interactive form in a document. This object holds the value of the field;
    /// however, if the field is a group of radio buttons, use the <see cref="FormFieldGroup"/> class instead.
    /// </summary>
    public class FormField
    {
        /// <summary>
        /// Gets the name of the field.
        /// </summary>
        public string FieldName
        {
            get
            {
                return AnnotationHelper.GetFieldFullName(Annotation);
            }
        }
        /// <summary>
        /// Gets the value of the field in its user interface. This property is read-only.
        /// You can change the value of the field by using the <see cref="FormFieldGroup.FieldControl"/> property 
        /// if the form field is grouped, otherwise the <see cref="FieldControl"/> property.
        /// </summary>
        public object Value
        {
            get
            {
                // Selector is checked first; TextBox and CheckBox are not Selectors, so the order
                // only matters for subclasses of more than one of them. Any other control type
                // gives null.
                if (FieldControl is Selector)
                {
                    Selector selector = FieldControl as Selector;
                    return selector.SelectedItem;
                }
                else if (FieldControl is TextBox)
                {
                    return (FieldControl as TextBox).Text;
                }
                else if (FieldControl is CheckBox)
                {
                    // IsChecked is a nullable bool, so a three-state check box can report null.
                    return (FieldControl as CheckBox).IsChecked;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the user interface that represents the form field in the document.
        /// </summary>
        public Control FieldControl { get; internal set; }

        /// <summary>
        /// Holds the field's annotation dictionary; FieldName reads the full name from it.
        /// </summary>
        internal Dictionary<string, object> Annotation { get; set; }
    }

    /// <summary>
    /// Represents a multiple fields in an interactive form in a document that share the same name (such as radio button controls).
    /// </summary>
    public class FormFieldGroup : FormField
    {
        /// <summary>
        /// Both lists start empty so callers can add controls and their annotations without null
        /// checks.
        /// </summary>
        internal FormFieldGroup()
        {
            FieldControls = new List<Control>();
            // Each entry is expected to line up with the control at the same position in
            // FieldControls.
            Annotations = new List<Dictionary<string, object>>();
        }

        /// <summary>
        /// Gets or sets a user interface that represents the form field in the document. Always return null, instead you should use
        /// the <see cref="FieldControls"/> property. Changing this property has no effect.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public Control FieldControl { get; internal set; }

        /// <summary>
        /// Gets a collection of user interface that represents the form field in the document.
        /// </summary>
        public List<Control> FieldControls { get; internal set; }

        internal List<Dictionary<string, object>> Annotations { get; set; }
    }
}
