/*
 * Exports through MEF a designer editor provider for string properties under the @LicenseActivator
 * editor name. Each call wraps the given property entry in a new ClientLicenseActivator and
 * returns it, so no editor is shared between requests.
 */
namespace C1.LightSwitch.Licensing
{
    using System;
    using System.ComponentModel.Composition;

    using Microsoft.LightSwitch.Designers.PropertyPages;
    using Microsoft.LightSwitch.RuntimeEdit;
    using System.Windows;

    using C1.LightSwitch.FlexGrid;

    [PropertyValueEditorType("System.String")]
    [PropertyValueEditorName("C1.LightSwitch.FlexGrid:@LicenseActivator")]
    [Export(typeof(IPropertyValueEditorProvider))]
    internal class ClientLicenseActivatorProvider : IPropertyValueEditorProvider
    {
        public IPropertyValueEditor GetEditor(IPropertyEntry entry)
        {
            return new ClientLicenseActivator(entry);
        }
    }
}
