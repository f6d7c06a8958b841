/*
 * Exports through MEF a designer editor provider for string properties under the
 * @GroupDescriptionsEditor editor name. Its editor returns a template containing
 * ClientGroupDescriptionsPicker. The entry passed to the provider is dropped, and a new editor is
 * built per request.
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
    [PropertyValueEditorName("C1.LightSwitch.FlexGrid:@GroupDescriptionsEditor")]
    [Export(typeof(IPropertyValueEditorProvider))]
    internal class ClientGroupDescriptionsEditorProvider : IPropertyValueEditorProvider
    {
        public IPropertyValueEditor GetEditor(IPropertyEntry entry)
        {
            return new ClientGroupDescriptionsEditor();
        }
    }

    internal class ClientGroupDescriptionsEditor : IPropertyValueEditor
    {
        /// <summary>
        /// The editors prefix resolves ClientGroupDescriptionsPicker from the Client.Design
        /// assembly, so the type must live there for parsing to succeed.
        /// </summary>
        private const string ControlTemplate =
            "<DataTemplate " +
                  "xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" " +
                  "xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" " +
                  "xmlns:editors=\"clr-namespace:C1.LightSwitch.FlexGrid;assembly=C1.LightSwitch.FlexGrid.Client.Design\">" +
            "   <editors:ClientGroupDescriptionsPicker/>" +
            "</DataTemplate>";

        public DataTemplate GetEditorTemplate(IPropertyEntry entry)
        {
            // Parses the markup on every call, so each caller receives a separate DataTemplate
            // instance; the entry is ignored.
            return (DataTemplate)XamlReader.Load(ControlTemplate);
        }
    }
}
