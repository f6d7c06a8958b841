/*
 * Registers a property editor for string properties through an MEF export and editor-name
 * attributes, and its template is a ClientColorPicker. The provider creates a new editor for each
 * request, and the editor parses one fixed XAML template each time it is asked.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using Microsoft.LightSwitch.Designers.PropertyPages;
using Microsoft.LightSwitch.RuntimeEdit;

namespace C1.LightSwitch.PropertyEditors
{
    [PropertyValueEditorType("System.String")]
    [System.ComponentModel.Composition.Export(typeof(IPropertyValueEditorProvider))]
    [PropertyValueEditorName("C1.LightSwitch.PropertyEditors:@ColorPropertyEditor")]
    class ClientColorEditorProvider : IPropertyValueEditorProvider
    {
        public IPropertyValueEditor GetEditor(IPropertyEntry entry)
        {
            return new ClientColorEditor();
        }
    }

    class ClientColorEditor : IPropertyValueEditor
    {
        #region IPropertyValueEditor Members

        /// <summary>
        /// The editors prefix maps to a fixed assembly name, unlike the thickness editor, which
        /// works out its assembly name at run time.
        /// </summary>
        const string ControlTemplate = "<DataTemplate " +
           "xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" " +
           "xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" " +
           "xmlns:editors=\"clr-namespace:C1.LightSwitch.PropertyEditors;assembly=C1.LightSwitch.PdfViewer.Client.Design\">" +
           "   <editors:ClientColorPicker/>" +
           "</DataTemplate>";

        public DataTemplate GetEditorTemplate(IPropertyEntry entry)
        {
            // The template carries no per-entry text, so entry is not read, and every call parses
            // a fresh DataTemplate.
            return (DataTemplate)XamlReader.Load(ControlTemplate);
        }

        #endregion
    }
}
