/*
 * Exports a property value editor provider for string properties named "@LicenseActivator". Each
 * GetEditor call builds a new LicenseActivator, passing it the property entry it is editing.
 */
using System;
using System.ComponentModel.Composition;
using Microsoft.LightSwitch.Designers.PropertyPages.UI;
using System.Windows;
using Microsoft.LightSwitch.Designers.Dialogs;
using Microsoft.LightSwitch.Designers.PropertyPages;
using C1.LightSwitch.Chart.Editors;
using C1.Util.Licensing;


namespace C1.LightSwitch
{
  [Export(typeof(IPropertyValueEditorProvider))]
  [PropertyValueEditorName("C1.LightSwitch.Chart:@LicenseActivator")]
  [PropertyValueEditorType("System.String")]
  internal class LicenseActivatorProvider : IPropertyValueEditorProvider
  {
    public IPropertyValueEditor GetEditor(IPropertyEntry entry)
    {
      return new LicenseActivator(entry);
    }
  }
}
