/*
 * MEF exports this provider for string properties whose editor name matches the attribute, and it
 * wraps each requested property entry in a new ClientLicenseActivator.
 */
using System.ComponentModel.Composition;
using Microsoft.LightSwitch.Designers.PropertyPages;
using Microsoft.LightSwitch.RuntimeEdit;

namespace C1.LightSwitch.Licensing
{
    [Export(typeof(IPropertyValueEditorProvider))]
    [PropertyValueEditorType("System.String")]
    [PropertyValueEditorName("C1.LightSwitch.RichTextBox:@LicenseActivator")]
    internal class ClientLicenseActivatorProvider : IPropertyValueEditorProvider
    {
        public IPropertyValueEditor GetEditor(IPropertyEntry entry)
        {
            return new ClientLicenseActivator(entry);
        }
    }
}
