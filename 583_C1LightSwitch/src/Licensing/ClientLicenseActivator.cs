/*
 * Builds the property-page editor for a LightSwitch property entry. It fills a XAML DataTemplate
 * string with the entry's display name, description and this assembly's short name, then parses
 * the result with XamlReader. The template hosts a ClientLicenseEditor whose link caption and
 * tooltip come from the entry.
 */
using System;
using Microsoft.LightSwitch.Designers.PropertyPages;
using Microsoft.LightSwitch.RuntimeEdit;
using System.Windows.Markup;
using System.Windows;

namespace C1.LightSwitch.Licensing
{
    internal class ClientLicenseActivator : IPropertyValueEditor
    {
        private const string s_DataTemplate = "<DataTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" xmlns:local=\"clr-namespace:C1.LightSwitch;assembly={2}\"><local:ClientLicenseEditor LinkCaption=\"{0}\" LinkToolTip=\"{1}\"></local:ClientLicenseEditor></DataTemplate>";
        private IPropertyEntry _entry;

        public ClientLicenseActivator(IPropertyEntry entry)
        {
            _entry = entry;
        }
        
        public DataTemplate GetEditorTemplate(IPropertyEntry entry)
        {
            string assemblyName = this.GetType().Assembly.FullName;
            
            // For example, "Name, Version=…, Culture=…" becomes "Name", which is the simple
            // assembly name that the clr-namespace mapping in the template needs.
            int index = assemblyName.IndexOf(',');
            if (index > 0)
            {
                assemblyName = assemblyName.Substring(0, index);
            }

            return (DataTemplate)XamlReader.Load(string.Format(s_DataTemplate, _entry.DisplayName, _entry.Description, assemblyName));
        }

        public object Context
        {
            get { return null; }
        }
    }
}
