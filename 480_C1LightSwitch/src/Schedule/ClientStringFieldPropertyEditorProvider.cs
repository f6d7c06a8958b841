/*
 * The MEF-exported provider handles the string field editor name for string values and returns a
 * new editor on each request, without using the entry. The editor reparses a constant DataTemplate
 * on every call, and that template instantiates ClientStringFieldPropertyControl.
 */
using System.ComponentModel.Composition;
using System.Windows.Markup;
using Microsoft.LightSwitch.Designers.PropertyPages;
using Microsoft.LightSwitch.RuntimeEdit;

namespace C1.LightSwitch.Schedule
{
    internal class ClientStringFieldPropertyEditor : IPropertyValueEditor
    {
        private const string ControlTemplate =
            "<DataTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"" +
            " xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"" +
            " xmlns:editors=\"clr-namespace:C1.LightSwitch.Schedule;assembly=C1.LightSwitch.Schedule.Client.Design\">" +
            "   <editors:ClientStringFieldPropertyControl/>" +
            "</DataTemplate>";

        // Create the new editor.
        public System.Windows.DataTemplate GetEditorTemplate(IPropertyEntry entry)
        {
            return (System.Windows.DataTemplate)XamlReader.Load(ControlTemplate);
        }
    }

    [PropertyValueEditorName("C1.LightSwitch.Schedule:@StringFieldPropertyEditor")]
    [PropertyValueEditorType("System.String")]
    [Export(typeof(IPropertyValueEditorProvider))]
    internal class ClientStringFieldPropertyEditorProvider : IPropertyValueEditorProvider
    {
        public IPropertyValueEditor GetEditor(IPropertyEntry entry)
        {
            return new ClientStringFieldPropertyEditor();
        }
    }
}
