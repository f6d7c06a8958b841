using System;
using System.Windows;
using System.Windows.Markup;
using Microsoft.LightSwitch.Designers.PropertyPages;
using Microsoft.LightSwitch.RuntimeEdit;

namespace C1.LightSwitch.Licensing
{
    [PropertyValueEditorType("System.String")]
    [System.ComponentModel.Composition.Export(typeof(IPropertyValueEditorProvider))]
    [PropertyValueEditorName("C1.LightSwitch.PdfViewer:@LicenseActivator")]
    class ClientLicenseActivatorProvider : IPropertyValueEditorProvider
    {
        public IPropertyValueEditor GetEditor(IPropertyEntry entry)
        {
            return new ClientLicenseActivator(entry);
        }
    }

    // the glue class that parents the content control (below) in
    //  the Properties window
    class ClientLicenseActivator : IPropertyValueEditor
    {
        #region IPropertyValueEditor Members

        // need to address the extension for the About dialog
        //  symbolically in the template
        const string s_DataTemplate = "<DataTemplate " +
           "xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" " +
           "xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" " +
           "xmlns:local=\"clr-namespace:C1.LightSwitch;assembly={2}\">" +
           "<local:ClientLicenseEditor LinkCaption=\"{0}\" LinkToolTip=\"{1}\">" +
           "</local:ClientLicenseEditor>" +
           "</DataTemplate>";

        // the assembly's full name is qualified, the template
        //  needs just the core part of it
        public DataTemplate GetEditorTemplate(IPropertyEntry entry)
        {
            // A full name such as "Asm, Version=..., Culture=..." is cut at the first comma to
            // leave "Asm", as clr-namespace needs.
            var asmName = GetType().Assembly.FullName;
            var commaPos = asmName.IndexOf(',');
            if (commaPos > 0)
            {
                asmName = asmName.Substring(0, commaPos);
            }
            // Format slot {0} is the link caption, {1} its tooltip and {2} the short assembly name
            // for the local namespace prefix.
            return (DataTemplate)XamlReader.Load(string.Format(s_DataTemplate,
               _entry.DisplayName, _entry.Description, asmName));
        }

        public object Context
        {
            get { return null; }
        }

        #endregion

        private IPropertyEntry _entry;

        public ClientLicenseActivator(IPropertyEntry entry)
        {
            _entry = entry;
        }
    }
}
