using System.Windows;
using System.Windows.Markup;
using Microsoft.LightSwitch.Presentation;
using Microsoft.LightSwitch.Presentation.Framework.Xaml;
using System.ComponentModel.Composition;

namespace C1.LightSwitch.FlexGrid.Presentation.Controls
{
    /// <summary>
    /// Registered through MEF as an IControlFactory under the "C1.LightSwitch.FlexGrid:BrateTra"
    /// control id, so the host asks this factory to build that control.
    /// </summary>
    [ControlFactory("C1.LightSwitch.FlexGrid:BrateTra")]
    [Export(typeof(IControlFactory))]
    internal class BrateTraFactory : IControlFactory
    {
        /// <summary>
        /// The assembly name in the ctl namespace must match the client assembly that holds
        /// BrateTra, or XamlReader.Load cannot resolve the element.
        /// </summary>
        private const string ControlTemplate =
            "<DataTemplate" +
            "    xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"" +
            "    xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"" +
            "    xmlns:ctl=\"clr-namespace:C1.LightSwitch.FlexGrid.Presentation.Controls;assembly=C1.LightSwitch.FlexGrid.Client\">" +
            "    <ctl:BrateTra/>" +
            "</DataTemplate>";
        
        private DataTemplate dataTemplate;

        public DataTemplate DataTemplate
        {
            get
            {
                // The template is parsed once on first access and the same instance is returned
                // afterwards.
                if (dataTemplate == null)
                {
                    dataTemplate = XamlReader.Load(ControlTemplate) as DataTemplate;
                }
                return dataTemplate;
            }
        }

        public DataTemplate GetDisplayModeDataTemplate(IContentItem contentItem)
        {
            // Returning null means no separate read-only template is supplied for display mode.
            return null;
        }
    }
}
