/*
 * MEF-exported provider that maps the FieldPropertyEditor name, for string properties, to a new
 * FieldPropertyEditor on each GetEditor call. The property entry passed in is not used.
 */
using System.ComponentModel.Composition;
using Microsoft.LightSwitch.Designers.PropertyPages;
using Microsoft.LightSwitch.Designers.PropertyPages.UI;

namespace C1.LightSwitch.Schedule
{
    [Export(typeof(IPropertyValueEditorProvider))]
    [PropertyValueEditorName("C1.LightSwitch.Schedule:@FieldPropertyEditor")]
    [PropertyValueEditorType("System.String")]
    internal class FieldPropertyEditorProvider : IPropertyValueEditorProvider
    {
        public IPropertyValueEditor GetEditor(IPropertyEntry entry)
        {
            var editor = new FieldPropertyEditor();
            return editor;
        }
    }
}
