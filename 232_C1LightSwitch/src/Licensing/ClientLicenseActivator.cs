using System.Windows;
using System.Windows.Markup;
using Microsoft.LightSwitch;
using Microsoft.LightSwitch.Designers.PropertyPages;
using Microsoft.LightSwitch.RuntimeEdit;

namespace C1.LightSwitch.Licensing
{
    // This class hooks up an editor template that is activated when non-server licensing editor is selected.
    internal class ClientLicenseActivator : IPropertyValueEditor
    {
        /// <summary>
        /// The editor is parsed from text so that it can be hosted as the property page's
        /// DataTemplate.
        /// </summary>
        private const string s_DataTemplate = @"<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"" xmlns:local=""clr-namespace:C1.LightSwitch;assembly={2}""><local:ClientLicenseEditor LinkCaption=""{0}"" LinkToolTip=""{1}""></local:ClientLicenseEditor></DataTemplate>";
        private IPropertyEntry _entry;

        public ClientLicenseActivator(IPropertyEntry entry)
        {
            _entry = entry;
        }

        // Called to construct the UI hosted by the property page for the special property that has IPropertyValueEditorFactory.GetPropertyValueFactoryName() assigned
        public DataTemplate GetEditorTemplate(IPropertyEntry entry)
        {
            string assemblyQualifiedName = this.GetType().Assembly.FullName;
            // Assembly.FullName has the form "Name, Version=..., Culture=..., PublicKeyToken=...";
            // only the simple name before the first comma may go into the clr-namespace assembly
            // part.
            int commaPos = assemblyQualifiedName.IndexOf(',');
            if (commaPos > 0)
            {
                assemblyQualifiedName = assemblyQualifiedName.Substring(0, commaPos);
            }

            // Placeholders: {0} caption, {1} tooltip, {2} assembly name. A brace in DisplayName or
            // Description makes Format throw, and a quote or angle bracket makes the XAML invalid.
            return (DataTemplate)XamlReader.Load(string.Format(s_DataTemplate, _entry.DisplayName, _entry.Description, assemblyQualifiedName));
        }

        public object Context
        {
            get { return null; }
        }
    }
}
