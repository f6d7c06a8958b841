/*
 * Registers with MEF an editor provider for string properties marked with the license activator
 * editor name. Each GetEditor call passes the property entry to a new ClientLicenseActivator and
 * returns it, with nothing cached between calls.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Microsoft.LightSwitch.Designers.PropertyPages;
using Microsoft.LightSwitch.RuntimeEdit;

namespace C1.LightSwitch.Licensing
{
	/// <summary>
	/// Provides the license activator PropertyValueEditor for the LightSwitch client.
	/// </summary>
	[Export(typeof(IPropertyValueEditorProvider))]
	[PropertyValueEditorName("C1.LightSwitch.Chart:@LicenseActivator")]
	[PropertyValueEditorType("System.String")]
	internal class ClientLicenseActivatorProvider: IPropertyValueEditorProvider
	{

		public IPropertyValueEditor GetEditor(IPropertyEntry entry)
		{
			return new ClientLicenseActivator(entry);
		}
	}
}
