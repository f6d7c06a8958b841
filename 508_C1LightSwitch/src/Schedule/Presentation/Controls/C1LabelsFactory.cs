/*
 * MEF-exported factory that LightSwitch uses to build C1Labels for the control id
 * "C1.LightSwitch.Schedule:C1Labels". The DataTemplate is parsed from an inline XAML string the
 * first time it is requested and reused after that. No display-mode template is supplied.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Markup;
using Microsoft.LightSwitch.Presentation;

namespace C1.LightSwitch.Schedule.Presentation.Controls
{
    [Export(typeof(IControlFactory))]
    [ControlFactory("C1.LightSwitch.Schedule:C1Labels")]
    internal class C1LabelsFactory : IControlFactory
    {
        private DataTemplate dataTemplate;
        /// <summary>
        /// The ctl prefix maps to this namespace in the C1.LightSwitch.Schedule.Client assembly.
        /// XamlReader resolves C1Labels only if that assembly name matches.
        /// </summary>
        private const string ControlTemplate =
            "<DataTemplate " +
                "xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" " +
                "xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" " +
                "xmlns:ctl=\"clr-namespace:" +
                "C1.LightSwitch.Schedule.Presentation.Controls;" +
                "assembly=C1.LightSwitch.Schedule.Client\">" +
                "<ctl:C1Labels/>" +
            "</DataTemplate>";

        public DataTemplate DataTemplate
        {
            get
            {
                // Lazy creation: the XAML is parsed once per factory instance and the same
                // template is returned afterwards.
                if (dataTemplate == null)
                    dataTemplate = (DataTemplate)XamlReader.Load(ControlTemplate);
                return dataTemplate;
            }
        }

        public DataTemplate GetDisplayModeDataTemplate(IContentItem contentItem)
        {
            // Returning null supplies no separate read-only template.
            return null;
        }
    }
}
