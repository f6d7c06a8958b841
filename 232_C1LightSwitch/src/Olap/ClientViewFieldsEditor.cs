/*
 * Supplies the designer editor for the view fields property. The exported provider is registered
 * for string properties under the view fields editor name and creates a ClientViewFieldsEditor.
 * That editor's GetEditorTemplate parses a fixed XAML DataTemplate hosting
 * ClientViewFieldsControl. The clr-namespace mapping names the assembly, so the control must live
 * there for XamlReader to resolve it.
 */
using System.Windows;
using System.Windows.Markup;
using Microsoft.LightSwitch.Designers.PropertyPages;
using Microsoft.LightSwitch.RuntimeEdit;
using System.ComponentModel.Composition;

namespace C1.LightSwitch.Olap
{
    internal class ClientViewFieldsEditor : IPropertyValueEditor
    {
        private const string ControlTemplate =
                              "<DataTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" " +
                                     "xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" " +
                                        "xmlns:editors=\"clr-namespace:C1.LightSwitch.Olap;assembly=C1.LightSwitch.Olap.Client.Design\">" +
                                       "   <editors:ClientViewFieldsControl/>" +
                              "</DataTemplate>";

        // Called to construct the UI hosted by the property page for the special property that has 
        // IPropertyValueEditorFactory.GetPropertyValueFactoryName() assigned
        public DataTemplate GetEditorTemplate(IPropertyEntry entry)
        {
            // Parsed again on each call; the entry parameter is unused here.
            return ((DataTemplate)XamlReader.Load(ControlTemplate));
        }
    }

    [PropertyValueEditorType("System.String")]
    [PropertyValueEditorName("C1.LightSwitch.Olap:@ViewFieldsEditor")]
    [Export(typeof(IPropertyValueEditorProvider))]
    internal class ClientViewFieldsEditorProvider : IPropertyValueEditorProvider
    {
        // Called to get an implementation of the IPropertyValueEditor interface
        public IPropertyValueEditor GetEditor(IPropertyEntry entry)
        {
            // The entry is ignored; each call returns a new editor with no state.
            return new ClientViewFieldsEditor();
        }
    }
}
