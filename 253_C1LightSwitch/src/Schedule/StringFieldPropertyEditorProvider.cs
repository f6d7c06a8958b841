/*
 * Exports through MEF the provider for the StringFieldPropertyEditor name on string properties.
 * Each GetEditor call ignores the entry and returns a new StringFieldPropertyEditor.
 */
using System.ComponentModel.Composition;
using Microsoft.LightSwitch.Designers.PropertyPages;
using Microsoft.LightSwitch.Designers.PropertyPages.UI;

namespace C1.LightSwitch.Schedule
{
    [Export(typeof(IPropertyValueEditorProvider))]
    [PropertyValueEditorName("C1.LightSwitch.Schedule:@StringFieldPropertyEditor")]
    [PropertyValueEditorType("System.String")]
    internal class StringFieldPropertyEditorProvider : IPropertyValueEditorProvider
    {
        public IPropertyValueEditor GetEditor(IPropertyEntry entry)
        {
            var editor = new StringFieldPropertyEditor();
            return editor;
        }
    }
}
