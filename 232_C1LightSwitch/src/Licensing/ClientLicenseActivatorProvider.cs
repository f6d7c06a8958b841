/*
 * Exported through MEF as a property value editor provider for string properties that use the
 * license activator editor name. Each GetEditor call returns a new ClientLicenseActivator wrapping
 * the given property entry.
 */
using Microsoft.LightSwitch.BaseServices.ResourceService;
using Microsoft.LightSwitch.BaseServices.ResourceService.ResourceProvider;
using Microsoft.LightSwitch.Designers.PropertyPages;
using Microsoft.LightSwitch.RuntimeEdit;
using System.ComponentModel.Composition;
using System;

namespace C1.LightSwitch.Licensing
{
    [Export(typeof(IPropertyValueEditorProvider))]
    [PropertyValueEditorName("C1.LightSwitch.Olap:@LicenseActivator")]
    [PropertyValueEditorType("System.String")]
    internal class ClientLicenseActivatorProvider : IPropertyValueEditorProvider
    {
        public IPropertyValueEditor GetEditor(IPropertyEntry entry)
        {
            return new ClientLicenseActivator(entry);
        }
    }
}
