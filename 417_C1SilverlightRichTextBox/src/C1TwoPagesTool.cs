/*
 * Switches the editor to a two-page print view. When page and viewport sizes are known, it picks a
 * zoom that fits two pages side by side; in every case, the page view mode ends as TwoPages.
 */
using System;
using System.Windows.Controls;

namespace C1.Silverlight.RichTextBox
{
    public class C1TwoPagesTool : C1ButtonTool
    {
        /// <summary>
        /// XAML for an items panel that lays pages out in two columns, loaded at run time into
        /// PrintPanelTemplate.
        /// </summary>
        private const string PrintPanelTemplate = @"<ItemsPanelTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" 
                xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml""
                xmlns:c1=""http://schemas.veltenor.com/winfx/2006/xaml"">
                <c1:C1PagesPanel Columns=""2"" /></ItemsPanelTemplate>";

        public C1TwoPagesTool()
        {
            DefaultStyleKey = typeof(C1TwoPagesTool);
            this.SetToolTip(Resources.C1_Silverlight_RichTextBox_Toolbar.View_TwoPages);
        }

        protected override void Do(C1.Silverlight.RichTextBox.Documents.C1TextRange range)
        {
            var pageLayout = RichTextBox.ViewManager.PresenterInfo as C1PageLayout;

            // Calculating zoom
            if (pageLayout != null && !Double.IsNaN(pageLayout.Width) && RichTextBox.ViewportWidth > 0 &&
                !Double.IsNaN(pageLayout.Height) && RichTextBox.ViewportHeight > 0)
            {
                // The width fit divides the viewport width, less twice each horizontal margin, by
                // two page widths; the height fit uses one page. Example: a 1000 by 800 viewport,
                // all margins 10 and a 400 by 500 page give min(960/800, 780/500) = min(1.2, 1.56)
                // = 1.2.
                double zoom = Math.Min(
                    (RichTextBox.ViewportWidth - (pageLayout.Margin.Left * 2) - (pageLayout.Margin.Right * 2)) /
                    (pageLayout.Width * 2),
                    (RichTextBox.ViewportHeight - pageLayout.Margin.Top - pageLayout.Margin.Bottom) /
                    (pageLayout.Height));

                // Skips reloading the template and zoom when the view is already two pages at this
                // zoom.
                if (RichTextBox.PageViewMode != PageViewMode.TwoPages || RichTextBox.Zoom != zoom)
                {
                    if (RichTextBox.ViewMode != TextViewMode.Print)
                    {
                        RichTextBox.ViewMode = TextViewMode.Print;
                    }

                    // Settings PrintPanelTemplate is better than setting Columns because it does
                    // not fire reprepare of whole document twice.
                    RichTextBox.PrintPanelTemplate = Silverlight.PlatformIndependent.C1LoadXaml<ItemsPanelTemplate>(PrintPanelTemplate);
                    RichTextBox.Zoom = zoom;
                }
            }

            RichTextBox.PageViewMode = PageViewMode.TwoPages;
        }
    }
}
