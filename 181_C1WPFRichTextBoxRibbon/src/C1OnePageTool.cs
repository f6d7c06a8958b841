/*
 * A button that zooms the editor so one whole page fits in the viewport, laid out in a single
 * column. Do takes the page size and margins from the C1PageLayout and computes both the width
 * ratio and the height ratio. It applies the smaller ratio as the zoom in print view with a
 * one-column pages panel. It always ends by setting the page view mode to OnePage.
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
    public class C1OnePageTool : RichTextBoxButtonTool
    {
        public C1OnePageTool()
        {
            DefaultStyleKey = typeof(C1OnePageTool);
            UpdateLabel();
        }
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.View_OnePage;
            Description = Ribbon.Resources.Resources.View_OnePage;
        }

        /// <summary>
        /// The pages panel uses Columns set to 1, so pages stack one per row.
        /// </summary>
        private const string PrintPanelTemplate =
            @"<ItemsPanelTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" 
                xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml""
                xmlns:c1=""http://schemas.veltenor.com/winfx/2006/xaml"">
                <c1:C1PagesPanel Columns=""1"" /></ItemsPanelTemplate>";
        protected override void Do(C1TextRange range)
        {
            C1PageLayout presenterInfo = RichTextBox.ViewManager.PresenterInfo as C1PageLayout;
            // Zoom is recomputed only with a page layout of known size and a viewport of positive
            // size. Otherwise only the mode below changes.
            if (presenterInfo != null &&
                !double.IsNaN(presenterInfo.Width) &&
                RichTextBox.ViewportWidth > 0 &&
                !double.IsNaN(presenterInfo.Height) &&
                RichTextBox.ViewportHeight > 0)
            {
                // Taking the minimum makes the whole page fit in both directions. For example, a
                // viewport of 900x700 with margins of 50 on each side and an 800x1000 page gives
                // min(800/800, 600/1000) = 0.6.
                double CheckedValue = Math.Min(
                    (RichTextBox.ViewportWidth - presenterInfo.Margin.Left - presenterInfo.Margin.Right) / presenterInfo.Width,
                    (RichTextBox.ViewportHeight - presenterInfo.Margin.Top - presenterInfo.Margin.Bottom) / presenterInfo.Height);

                // The view is rebuilt only when the mode or the exact zoom differs from what this
                // click would produce.
                if ((RichTextBox.PageViewMode != PageViewMode.OnePage)
                    || (RichTextBox.Zoom != CheckedValue))
                {
                    if (RichTextBox.ViewMode != TextViewMode.Print)
                        RichTextBox.ViewMode = TextViewMode.Print;
                    RichTextBox.PrintPanelTemplate = XamlReaderEx.Parse<ItemsPanelTemplate>(PrintPanelTemplate);
                    RichTextBox.Zoom = CheckedValue;
                }
            }
            // This runs even when the guard skipped the zoom, so the mode can read OnePage while
            // the zoom is unchanged.
            RichTextBox.PageViewMode = PageViewMode.OnePage;
        }
    }
}
