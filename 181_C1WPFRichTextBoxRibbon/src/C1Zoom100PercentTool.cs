/*
 * A button that returns the editor to 100% zoom in the default page view. It installs a one-column
 * pages panel template. It does not change ViewMode.
 */
using System.Windows;
using System.Windows.Controls;
using C1.WPF.RichTextBox.Documents;
using C1.WPF.RichTextBox.Ribbon.Resources;
using System.Linq.Expressions;
using C1.WPF.Core;

namespace C1.WPF.RichTextBox.Ribbon
{
    public class C1Zoom100PercentTool : RichTextBoxButtonTool
    {
        public C1Zoom100PercentTool()
        {
            DefaultStyleKey = typeof(C1Zoom100PercentTool);
            UpdateLabel();
        }

        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Tools_Zoom100PercentTool;
            Description = Ribbon.Resources.Resources.Tools_Zoom100PercentTool;
        }
        protected override void Do(C1TextRange range)
        {
            const string PrintPanelTemplate =
            @"<ItemsPanelTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" 
                xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml""
                xmlns:c1=""http://schemas.veltenor.com/winfx/2006/xaml"">
                <c1:C1PagesPanel Columns=""1"" /></ItemsPanelTemplate>";
            // The template is replaced on every click, even when the zoom and mode are already at
            // their defaults.
            RichTextBox.PrintPanelTemplate = XamlReaderEx.Parse<ItemsPanelTemplate>(PrintPanelTemplate);
            // Zoom and PageViewMode are each written only when they differ from the target values
            // of 1 and Default.
            if (RichTextBox.Zoom != 1)
                RichTextBox.Zoom = 1;
            if (RichTextBox.PageViewMode != PageViewMode.Default)
                RichTextBox.PageViewMode = PageViewMode.Default;
        }
    }
}
