/*
 * Exports through MEF the provider for the PrimaryKeyFieldPropertyEditor name on string
 * properties. Each GetEditor call ignores the entry and hands back a new
 * PrimaryKeyFieldPropertyEditor.
 */
using System.ComponentModel.Composition;
using Microsoft.LightSwitch.Designers.PropertyPages;
using Microsoft.LightSwitch.Designers.PropertyPages.UI;

namespace C1.LightSwitch.Schedule
{
    [Export(typeof(IPropertyValueEditorProvider))]
    [PropertyValueEditorName("C1.LightSwitch.Schedule:@PrimaryKeyFieldPropertyEditor")]
    [PropertyValueEditorType("System.String")]
    internal class PrimaryKeyFieldPropertyEditorProvider : IPropertyValueEditorProvider
    {
        public IPropertyValueEditor GetEditor(IPropertyEntry entry)
        {
            var editor = new PrimaryKeyFieldPropertyEditor();
            return editor;
        }
    }
}
