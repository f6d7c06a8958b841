/*
 * A button that zooms the editor so that two pages side by side fit the viewport width and one
 * page fits its height. Do uses the C1PageLayout size and margins, forces print view and installs
 * a two-column pages panel. It then applies the zoom. The page view mode always ends as
 * TwoPagesPerRow.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.RichTextBox.Documents;
using C1.WPF.RichTextBox.Ribbon.Resources;
using System.Linq.Expressions;
using C1.WPF.Core;

namespace C1.WPF.RichTextBox.Ribbon
{
    public class C1TwoPagesTool : RichTextBoxButtonTool
    {
        public C1TwoPagesTool()
        {
            DefaultStyleKey = typeof(C1TwoPagesTool);
            UpdateLabel();
        }
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.View_TwoPages;
            Description = Ribbon.Resources.Resources.View_TwoPages;
        }

        /// <summary>
        /// Columns set to 2 puts two pages in each row of the pages panel.
        /// </summary>
        private const string PrintPanelTemplate =
            @"<ItemsPanelTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" 
                xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml""
                xmlns:c1=""http://schemas.veltenor.com/winfx/2006/xaml"">
                <c1:C1PagesPanel Columns=""2"" /></ItemsPanelTemplate>";

        protected override void Do(C1TextRange range)
        {
            C1PageLayout presenterInfo = RichTextBox.ViewManager.PresenterInfo as C1PageLayout;
            // Zoom is computed only when the page layout exists, its size is not NaN and the
            // viewport is not empty.
            if (presenterInfo != null &&
                !double.IsNaN(presenterInfo.Width) &&
                RichTextBox.ViewportWidth > 0 &&
                !double.IsNaN(presenterInfo.Height) &&
                RichTextBox.ViewportHeight > 0)
            {
                // The horizontal margins are counted once per page, and the page width is doubled.
                // For example, a 1400x1100 viewport with margins of 50 and an 800x1000 page gives
                // min((1400-100-100)/1600, 1000/1000) = 0.75.
                double CheckedValue = Math.Min(
                    (RichTextBox.ViewportWidth - presenterInfo.Margin.Left * 2 - presenterInfo.Margin.Right * 2) / (presenterInfo.Width * 2),
                    (RichTextBox.ViewportHeight - presenterInfo.Margin.Top - presenterInfo.Margin.Bottom) / presenterInfo.Height);
                // The panel is rebuilt only if the mode or the exact zoom differs.
                if ((RichTextBox.PageViewMode != PageViewMode.TwoPagesPerRow)
                    || ((RichTextBox.Zoom != CheckedValue)))
                {
                    if (RichTextBox.ViewMode != TextViewMode.Print)
                        RichTextBox.ViewMode = TextViewMode.Print;
                    RichTextBox.PrintPanelTemplate = XamlReaderEx.Parse<ItemsPanelTemplate>(PrintPanelTemplate);
                    RichTextBox.Zoom = CheckedValue;
                }
            }
            // This is set even when the guard failed, in which case the zoom is left unchanged.
            RichTextBox.PageViewMode = PageViewMode.TwoPagesPerRow;
        }
    }
}
