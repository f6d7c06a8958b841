/*
 * The provider is exported through MEF for the primary-key field editor name on string values and
 * hands back a fresh editor on each call, regardless of the entry. The editor parses a constant
 * DataTemplate string each time, and that template builds a ClientPrimaryKeyFieldPropertyControl.
 */
using System.ComponentModel.Composition;
using System.Windows.Markup;
using Microsoft.LightSwitch.Designers.PropertyPages;
using Microsoft.LightSwitch.RuntimeEdit;

namespace C1.LightSwitch.Schedule
{
    internal class ClientPrimaryKeyFieldPropertyEditor : IPropertyValueEditor
    {
        private const string ControlTemplate =
            "<DataTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"" +
            " xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"" +
            " xmlns:editors=\"clr-namespace:C1.LightSwitch.Schedule;assembly=C1.LightSwitch.Schedule.Client.Design\">" +
            "   <editors:ClientPrimaryKeyFieldPropertyControl/>" +
            "</DataTemplate>";

        // Create the new editor.
        public System.Windows.DataTemplate GetEditorTemplate(IPropertyEntry entry)
        {
            return (System.Windows.DataTemplate)XamlReader.Load(ControlTemplate);
        }
    }

    [PropertyValueEditorName("C1.LightSwitch.Schedule:@PrimaryKeyFieldPropertyEditor")]
    [PropertyValueEditorType("System.String")]
    [Export(typeof(IPropertyValueEditorProvider))]
    internal class ClientPrimaryKeyFieldPropertyEditorProvider : IPropertyValueEditorProvider
    {
        public IPropertyValueEditor GetEditor(IPropertyEntry entry)
        {
            return new ClientPrimaryKeyFieldPropertyEditor();
        }
    }
}
