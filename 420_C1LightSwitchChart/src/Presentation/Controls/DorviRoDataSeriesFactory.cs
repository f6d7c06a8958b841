/*
 * Makes the DorviRoDataSeries control available to the host as a MEF-exported IControlFactory
 * bound to its control id. Reading DataTemplate parses a fixed XAML string into a template holding
 * one DorviRoDataSeries.
 */
using System.ComponentModel.Composition;
using System.Windows.Markup;
using System.Windows;
using Microsoft.LightSwitch.Presentation;
using System.Windows.Controls;

namespace C1.LightSwitch.Chart.Presentation.Controls
{
    [Export(typeof(IControlFactory))]
    [ControlFactory("C1.LightSwitch.Chart:DorviRoDataSeries")]
    class DorviRoDataSeriesFactory : IControlFactory
    {
        /// <summary>
        /// The ctl prefix points at this namespace in the client assembly so the element resolves
        /// to the control type.
        /// </summary>
        const string ControlTemplate = "<DataTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" xmlns:ctl=\"clr-namespace:C1.LightSwitch.Chart.Presentation.Controls;assembly=C1.LightSwitch.Chart.Client\"><ctl:DorviRoDataSeries/></DataTemplate>";

        DataTemplate dataTemplate;
        public DataTemplate DataTemplate
        {
            get
            {
                // Parsing happens on the first read only, and the template is cached while the
                // cast result is not null.
                if (dataTemplate == null)
                {
                    dataTemplate = XamlReader.Load(ControlTemplate) as DataTemplate;
                }
                return dataTemplate;
            }
        }

        public DataTemplate GetDisplayModeDataTemplate(IContentItem contentItem)
        {
            // No display-mode template is given, whatever the content item.
            return null;
        }
    }
}
