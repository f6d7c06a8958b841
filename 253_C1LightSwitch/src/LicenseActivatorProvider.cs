/*
 * Exports through MEF a property-value editor provider registered under the LicenseActivator
 * editor name for string properties. Each GetEditor call returns a new LicenseActivator built
 * around the requested property entry.
 */
using System.ComponentModel.Composition;
using Microsoft.LightSwitch.Designers.PropertyPages;
using Microsoft.LightSwitch.Designers.PropertyPages.UI;

namespace C1.LightSwitch
{
    [Export(typeof(IPropertyValueEditorProvider))]
    [PropertyValueEditorName("C1.LightSwitch.Schedule:@LicenseActivator")]
    [PropertyValueEditorType("System.String")]
    internal class LicenseActivatorProvider : IPropertyValueEditorProvider
    {
        public IPropertyValueEditor GetEditor(IPropertyEntry entry)
        {
            var editor = new LicenseActivator(entry);
            return editor;
        }
    }
}
