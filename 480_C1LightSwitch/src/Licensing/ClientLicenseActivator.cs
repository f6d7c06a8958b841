/*
 * Produces the property-sheet editor for a license entry by filling in a XAML DataTemplate string
 * and parsing it with XamlReader. The resulting template creates a ClientLicenseEditor whose
 * caption and tooltip are the display name and description of the entry given to the constructor.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Microsoft.LightSwitch.Designers.PropertyPages;
using Microsoft.LightSwitch.RuntimeEdit;
using Microsoft.LightSwitch.Threading;
using System.Windows.Markup;

namespace C1.LightSwitch.Licensing
{
    // This class creates an Editor defined by the XAML DataTemplate that appears below.
    internal class ClientLicenseActivator : IPropertyValueEditor
    {
        /// <summary>
        /// In this template, {0} becomes LinkCaption, {1} becomes LinkToolTip, and {2} names the
        /// assembly that hosts the local namespace.
        /// </summary>
        private const string s_DataTemplate = 
                "<DataTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" " +
                        " xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" " +
                        " xmlns:local=\"clr-namespace:C1.LightSwitch;assembly={2}\">" +
                    "<local:ClientLicenseEditor LinkCaption=\"{0}\" LinkToolTip=\"{1}\"></local:ClientLicenseEditor>" +
                "</DataTemplate>"; 
        private IPropertyEntry _entry;
        public ClientLicenseActivator(IPropertyEntry entry)
        {
            _entry = entry;
        }

        // Create the editor from a string that loads the client control.
        public DataTemplate GetEditorTemplate(IPropertyEntry entry)
        {
            string name = GetType().Assembly.FullName;
            // Keeps only the simple name, e.g. "Name, Version=..., Culture=..." becomes "Name".
            // With no comma, or a comma at index 0, the full name is kept.
            int i = name.IndexOf(',');
            if (i > 0) name = name.Substring(0, i);
            // Uses the entry stored by the constructor, not the entry argument of this method.
            string template = string.Format(s_DataTemplate, _entry.DisplayName, _entry.Description, name);
            // Create the new editor.
            return (DataTemplate)XamlReader.Load(template);
        }

        public object Context { get { return null; } }

    }
}
