/*
 * Exports a MEF control factory that builds a DataTemplate hosting a C1Resources control by
 * parsing an embedded XAML string on first use and caching it; it supplies no display-mode
 * template.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Markup;
using Microsoft.LightSwitch.Presentation;


namespace C1.LightSwitch.Schedule.Presentation.Controls
{
    [Export(typeof(IControlFactory))]
    [ControlFactory("C1.LightSwitch.Schedule:C1Resources"),]
    internal class C1ResourcesFactory : IControlFactory
    {
        /// <summary>
        /// The ctl prefix maps to the control's namespace and client assembly, so renaming either
        /// makes XamlReader.Load fail at runtime.
        /// </summary>
        private const string ControlTemplate = @"<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"" xmlns:ctl=""clr-namespace:C1.LightSwitch.Schedule.Presentation.Controls;assembly=C1.LightSwitch.Schedule.Client""><ctl:C1Resources/></DataTemplate>";
        private DataTemplate dataTemplate;

        public DataTemplate DataTemplate
        {
            get
            {
                // Parsed once, then reused; if the root is not a DataTemplate, the as cast leaves
                // null and parsing repeats on the next access.
                if (this.dataTemplate == null)
                {
                    this.dataTemplate = XamlReader.Load(C1ResourcesFactory.ControlTemplate) as DataTemplate;
                }
                return this.dataTemplate;
            }
        }

        public DataTemplate GetDisplayModeDataTemplate(IContentItem contentItem)
        {
            // Returns null for every content item.
            return null;
        }
    }
}
