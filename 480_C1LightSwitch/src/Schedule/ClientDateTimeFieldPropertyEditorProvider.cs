/*
 * Exported through MEF, the provider answers requests for the date-time field editor name on
 * string values by returning a new editor, whatever entry it is given. That editor parses a fixed
 * DataTemplate string on every call, and the template instantiates
 * ClientDateTimeFieldPropertyControl.
 */
using System.ComponentModel.Composition;
using System.Windows.Markup;
using Microsoft.LightSwitch.Designers.PropertyPages;
using Microsoft.LightSwitch.RuntimeEdit;

namespace C1.LightSwitch.Schedule
{
    internal class ClientDateTimeFieldPropertyEditor : IPropertyValueEditor
    {
        private const string ControlTemplate =
            "<DataTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"" +
            " xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"" +
            " xmlns:editors=\"clr-namespace:C1.LightSwitch.Schedule;assembly=C1.LightSwitch.Schedule.Client.Design\">" +
            "   <editors:ClientDateTimeFieldPropertyControl/>" +
            "</DataTemplate>";

        // Create the new editor.
        public System.Windows.DataTemplate GetEditorTemplate(IPropertyEntry entry)
        {
            return (System.Windows.DataTemplate)XamlReader.Load(ControlTemplate);
        }

    }

    [PropertyValueEditorName("C1.LightSwitch.Schedule:@DateTimeFieldPropertyEditor")]
    [PropertyValueEditorType("System.String")]
    [Export(typeof(IPropertyValueEditorProvider))]
    internal class ClientDateTimeFieldPropertyEditorProvider : IPropertyValueEditorProvider
    {
        public IPropertyValueEditor GetEditor(IPropertyEntry entry)
        {
            return new ClientDateTimeFieldPropertyEditor();
        }
    }
}
