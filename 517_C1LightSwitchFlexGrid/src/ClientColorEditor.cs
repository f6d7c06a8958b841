/*
 * Exports through MEF a designer editor provider for string properties under the @ColorEditor
 * editor name. Its editor supplies a data template that hosts ClientColorPicker. The provider
 * ignores the entry it is given and returns a new, stateless editor on each call.
 */
namespace C1.LightSwitch.FlexGrid
{
    using System;
    using System.ComponentModel.Composition;
    using System.Windows;
    using System.Windows.Markup;

    using Microsoft.LightSwitch.Designers.PropertyPages;
    using Microsoft.LightSwitch.RuntimeEdit;

    [PropertyValueEditorType("System.String")]
    [PropertyValueEditorName("C1.LightSwitch.FlexGrid:@ColorEditor")]
    [Export(typeof(IPropertyValueEditorProvider))]
    internal class ClientColorEditorProvider : IPropertyValueEditorProvider
    {
        public IPropertyValueEditor GetEditor(IPropertyEntry entry)
        {
            return new ClientColorEditor();
        }
    }

    internal class ClientColorEditor : IPropertyValueEditor
    {
        /// <summary>
        /// The editors prefix maps to the Client.Design assembly, so ClientColorPicker must be
        /// resolvable there when XamlReader parses this markup.
        /// </summary>
        private const string ControlTemplate =
            "<DataTemplate " +
                  "xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" " +
                  "xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" " +
                  "xmlns:editors=\"clr-namespace:C1.LightSwitch.FlexGrid;assembly=C1.LightSwitch.FlexGrid.Client.Design\">" +
            "   <editors:ClientColorPicker/>" +
            "</DataTemplate>";

        public DataTemplate GetEditorTemplate(IPropertyEntry entry)
        {
            // Parses the markup anew on every call, so each request gets its own DataTemplate; the
            // entry argument is not used.
            return (DataTemplate)XamlReader.Load(ControlTemplate);
        }
    }
}
