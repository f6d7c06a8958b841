using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Markup;
using Microsoft.LightSwitch.Presentation;

namespace C1.LightSwitch.RichTextBox.Presentation.Controls
{
    /// <summary>
    /// Control factory that creates the internal <see cref="C1RichTextBox"/> control for the presentation layer.
    /// </summary>
    [ControlFactory("C1.LightSwitch.RichTextBox:C1RichTextBox")]
    [Export(typeof(IControlFactory))]
    internal class C1RichTextBoxFactory : IControlFactory
    {
        /// <summary>
        /// The templates for DataTemplate and internal DisplayTemplate.
        /// </summary>
        const string ControlTemplate = "<DataTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" xmlns:ctl=\"clr-namespace:C1.LightSwitch.RichTextBox.Presentation.Controls;assembly=C1.LightSwitch.RichTextBox.Client\"><ctl:C1RichTextBox/></DataTemplate>";
        /// <summary>
        /// The attribute is applied after the constructor, so it replaces the IsReadOnly binding
        /// set there.
        /// </summary>
        const string DisplayTemplate = "<DataTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" xmlns:ctl=\"clr-namespace:C1.LightSwitch.RichTextBox.Presentation.Controls;assembly=C1.LightSwitch.RichTextBox.Client\"><ctl:C1RichTextBox IsReadOnly=\"True\" /></DataTemplate>";

        private DataTemplate dataTemplate;
        private DataTemplate displayTemplate;

        /// <summary>
        /// Gets the default (editable) <see cref="DataTemplate"/>.
        /// </summary>
        public DataTemplate DataTemplate
        {
            get
            {
                // Parsed on first use and then reused by every control this factory creates.
                if (dataTemplate == null)
                    dataTemplate = XamlReader.Load(ControlTemplate) as DataTemplate;

                return dataTemplate;
            }
        }

        /// <summary>
        /// Gets the display-mode (read-only) <see cref="DataTemplate"/>.
        /// </summary>
        /// <param name="contentItem">The content item.</param>
        public DataTemplate GetDisplayModeDataTemplate(IContentItem contentItem)
        {
            // The content item is not used, so every item gets the same read-only template.
            if (displayTemplate == null)
                displayTemplate = XamlReader.Load(DisplayTemplate) as DataTemplate;

            return displayTemplate;
        }
    }
}
