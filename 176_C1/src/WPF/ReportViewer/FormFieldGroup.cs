using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.ReportViewer
{
    /// <summary>
    /// Provides access to the <see cref="TalleRenViewer"/> form group object settings.
    /// </summary>
    /// <example>
    /// The following example demonstrates how to change the field background in case value was not specified in the source.
    /// <code><![CDATA[
    /// private void compilingDocument(object sender, CHM.EventArgs e)
    /// {
    ///     foreach(FormField field in ft.Document.Form.Fields)
    ///     {
    ///         if(field.Value == null && field is FormFieldGroup)
    ///         {
    ///             FormFieldGroup group = field as FormFieldGroup;
    ///             foreach(var annotation in field.Annotations)
    ///             {
    ///                 if (annotation.ContainsKey("FillColor") == false)
    ///                     continue;
    ///                 if(annotation["FillColor"] == null)
    ///                     continue;
    ///                 if(annotation["FillColor"] is CHM.SolidColorBrush)
    ///                 {
    ///                     CHM.SolidColorBrush solid = annotation["FillColor"] as CHM.SolidColorBrush;
    ///                     if(solid.Color.R == 243 && solid.Color.G == 240 && solid.Color.B == 176)
    ///                     {
    ///                         annotation["FillColor"] = new CHM.SolidColorBrush(CHM.Color.FromArgb(255, 243, 123, 142));
    ///                     }
    ///                 }
    ///             }
    ///         }
    ///     }
    /// }
    /// ]]> 
    /// </code>
    /// </example>
    public class FormFieldGroup : FormField
    {
        /// <summary>
        /// Both lists start empty, so callers can add without null checks.
        /// </summary>
        internal FormFieldGroup()
        {
            this.FieldControls = new List<Control>();
            this.Annotations = new List<Dictionary<string, object>>();
        }

        /// <summary>
        /// Gets a value that represents the UI element object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public Control FieldControl { get; internal set; }

        /// <summary>
        /// Gets a value that represents the group of UI element object.
        /// </summary>
        public List<Control> FieldControls { get; internal set; }

        /// <summary>
        /// Each dictionary holds one annotation's settings keyed by name, such as "FillColor" in
        /// the example above.
        /// </summary>
        internal List<Dictionary<string, object>> Annotations { get; set; }
    }

}
