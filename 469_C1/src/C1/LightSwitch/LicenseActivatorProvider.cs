/*
 * Provides the designer's property editor for string properties tagged with the RichTextBox
 * license-activator name. MEF exports the provider, and each GetEditor call wraps the given
 * property entry in a new LicenseActivator.
 */
using System.ComponentModel.Composition;
using System.Windows.Forms;
using Microsoft.LightSwitch.Designers.PropertyPages;
using Microsoft.LightSwitch.Designers.PropertyPages.UI;

namespace C1.LightSwitch
{
#pragma warning disable 612, 618
    /// <summary>
    /// Warnings 612 and 618 are the compiler's obsolete-member warnings, silenced here for these
    /// attributes and interfaces.
    /// </summary>
    [PropertyValueEditorType("System.String")]
    [PropertyValueEditorName("C1.LightSwitch.RichTextBox:@LicenseActivator")]
    [Export(typeof(IPropertyValueEditorProvider))]
    internal class LicenseActivatorProvider : IPropertyValueEditorProvider
    {
        public IPropertyValueEditor GetEditor(IPropertyEntry entry)
        {
            return new LicenseActivator(entry);
        }
    }
#pragma warning restore 612, 618
}
