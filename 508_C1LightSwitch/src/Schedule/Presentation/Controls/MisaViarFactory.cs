/*
 * MEF-exported factory that supplies LightSwitch with the MisaViar control for the id
 * "C1.LightSwitch.Schedule:MisaViar". Its DataTemplate is built from an inline XAML string on
 * first request and kept for later calls. It provides no display-mode template.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Markup;
using Microsoft.LightSwitch.Presentation;

namespace C1.LightSwitch.Schedule.Presentation.Controls
{
    [Export(typeof(IControlFactory))]
    [ControlFactory("C1.LightSwitch.Schedule:MisaViar")]
    internal class MisaViarFactory : IControlFactory
    {
        private DataTemplate dataTemplate;
        /// <summary>
        /// The ctl prefix points the ctl:MisaViar element at this namespace in the
        /// C1.LightSwitch.Schedule.Client assembly.
        /// </summary>
        private const string ControlTemplate =
            "<DataTemplate " +
                "xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" " +
                "xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" " +
                "xmlns:ctl=\"clr-namespace:" +
                "C1.LightSwitch.Schedule.Presentation.Controls;" +
                "assembly=C1.LightSwitch.Schedule.Client\">" +
                "<ctl:MisaViar/>" +
            "</DataTemplate>";

        public DataTemplate DataTemplate
        {
            get
            {
                // The XAML is parsed only while the cached template is still null.
                if (dataTemplate == null)
                    dataTemplate = (DataTemplate)XamlReader.Load(ControlTemplate);
                return dataTemplate;
            }
        }

        public DataTemplate GetDisplayModeDataTemplate(IContentItem contentItem)
        {
            // No display-mode template is provided.
            return null;
        }
    }
}
