/*
 * The MEF-exported provider serves the field editor name for string values and returns a new
 * editor on each call, ignoring the entry. The editor parses a constant DataTemplate on every
 * request, and that template creates a ClientFieldPropertyControl.
 */
using System.ComponentModel.Composition;
using System.Windows.Markup;
using Microsoft.LightSwitch.Designers.PropertyPages;
using Microsoft.LightSwitch.RuntimeEdit;

namespace C1.LightSwitch.Schedule
{
    internal class ClientFieldPropertyEditor : IPropertyValueEditor
    {
        private const string ControlTemplate =
            "<DataTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"" +
            " xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"" +
            " xmlns:editors=\"clr-namespace:C1.LightSwitch.Schedule;assembly=C1.LightSwitch.Schedule.Client.Design\">" +
            "   <editors:ClientFieldPropertyControl/>" +
            "</DataTemplate>";

        // Create the new editor.
        public System.Windows.DataTemplate GetEditorTemplate(IPropertyEntry entry)
        {
            return (System.Windows.DataTemplate)XamlReader.Load(ControlTemplate);
        }
    }

    [PropertyValueEditorName("C1.LightSwitch.Schedule:@FieldPropertyEditor")]
    [PropertyValueEditorType("System.String")]
    [Export(typeof(IPropertyValueEditorProvider))]
    internal class ClientFieldPropertyEditorProvider : IPropertyValueEditorProvider
    {
        public IPropertyValueEditor GetEditor(IPropertyEntry entry)
        {
            return new ClientFieldPropertyEditor();
        }
    }
}
