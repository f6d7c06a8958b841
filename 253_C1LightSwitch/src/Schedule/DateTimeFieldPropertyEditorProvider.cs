/*
 * Exports through MEF the provider for the DateTimeFieldPropertyEditor name on string properties.
 * GetEditor ignores the entry and returns a new DateTimeFieldPropertyEditor each time, which links
 * this name to the DateTime field template.
 */
using System.ComponentModel.Composition;
using Microsoft.LightSwitch.Designers.PropertyPages;
using Microsoft.LightSwitch.Designers.PropertyPages.UI;

namespace C1.LightSwitch.Schedule
{
    [Export(typeof(IPropertyValueEditorProvider))]
    [PropertyValueEditorName("C1.LightSwitch.Schedule:@DateTimeFieldPropertyEditor")]
    [PropertyValueEditorType("System.String")]
    internal class DateTimeFieldPropertyEditorProvider : IPropertyValueEditorProvider
    {
        public IPropertyValueEditor GetEditor(IPropertyEntry entry)
        {
            var editor = new DateTimeFieldPropertyEditor();
            return editor;
        }
    }
}
