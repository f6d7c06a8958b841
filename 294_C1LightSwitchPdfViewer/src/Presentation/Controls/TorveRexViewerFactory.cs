/*
 * Registers, through MEF under a control identifier, a LightSwitch control factory whose template
 * is parsed from inline XAML that wraps a single TorveRexViewer element.
 */
using System.Windows;
using Microsoft.LightSwitch.Presentation;
using System.ComponentModel.Composition;
namespace C1.LightSwitch.PdfViewer.Presentation.Controls
{
    [Export(typeof(IControlFactory))]
    [ControlFactory("C1.LightSwitch.PdfViewer:TorveRexViewer")]
    class TorveRexViewerFactory : IControlFactory
    {
        /// <summary>
        /// The ctl prefix names both the CLR namespace and the client assembly, so XamlReader can
        /// resolve the viewer element when it parses the template.
        /// </summary>
        const string ControlTemplate =
  "<DataTemplate " +
    "xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" " +
    "xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" " +
    "xmlns:ctl=\"clr-namespace:C1.LightSwitch.PdfViewer.Presentation.Controls;assembly=C1.LightSwitch.PdfViewer.Client\">" +
    "<ctl:TorveRexViewer/>" +
  "</DataTemplate>";

        DataTemplate dataTemplate;
        public DataTemplate DataTemplate
        {
            get
            {
                // The template is parsed on the first call and then cached; if the parsed root is
                // not a DataTemplate, the cast gives null and the next call parses again.
                if (dataTemplate == null)
                {
                    dataTemplate = System.Windows.Markup.XamlReader.Load(ControlTemplate) as DataTemplate;
                }
                return dataTemplate;
            }
        }

        public DataTemplate GetDisplayModeDataTemplate(IContentItem contentItem)
        {
            // No separate display-mode template is offered, so this always returns null.
            return null;
        }
    }
}
