/*
 * A button that zooms the editor so that one page width fills the viewport. Do reads the page size
 * and margins from the view manager's C1PageLayout and derives a zoom factor from them. It then
 * forces print view, installs a pages panel template and applies the zoom. It always ends by
 * marking the page view mode as FitWidth.
 */
using System.Windows;
using System.Windows.Controls;
using C1.WPF.RichTextBox.Documents;
using C1.WPF.RichTextBox.Ribbon.Resources;
using System.Linq.Expressions;
using C1.WPF.Core;

namespace C1.WPF.RichTextBox.Ribbon
{
    public class C1FitWidthTool : RichTextBoxButtonTool
    {
        public C1FitWidthTool()
        {
            DefaultStyleKey = typeof(C1FitWidthTool);
            UpdateLabel();
        }
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.View_FitWidth;
            Description = Ribbon.Resources.Resources.View_FitWidth;
        }

        /// <summary>
        /// The panel template has no Columns value. It is parsed again on each Do call and assigned
        /// to PrintPanelTemplate.
        /// </summary>
        private const string PrintPanelTemplate =
            @"<ItemsPanelTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" 
                xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml""
                xmlns:c1=""http://schemas.veltenor.com/winfx/2006/xaml"">
                <c1:C1PagesPanel /></ItemsPanelTemplate>";
        protected override void Do(C1TextRange range)
        {
            C1PageLayout presenterInfo = RichTextBox.ViewManager.PresenterInfo as C1PageLayout;
            // Zoom is computed only when a page layout exists, its size is not NaN and the
            // viewport has positive size. Otherwise the zoom stays as it is, but the mode is still
            // set to FitWidth below.
            if (presenterInfo != null &&
                !double.IsNaN(presenterInfo.Width) &&
                RichTextBox.ViewportWidth > 0 &&
                !double.IsNaN(presenterInfo.Height) &&
                RichTextBox.ViewportHeight > 0)
            {
                // The usable viewport width is divided by the page width. For example, a viewport
                // of 900 with margins of 50 and 50 and a page width of 800 gives (900-50-50)/800 =
                // 1.0.
                double CheckedValue = (RichTextBox.ViewportWidth - presenterInfo.Margin.Left - presenterInfo.Margin.Right) / presenterInfo.Width;

                // Nothing is rebuilt when the editor is already in FitWidth at exactly this zoom.
                // The test is an exact double comparison.
                if ((RichTextBox.PageViewMode != PageViewMode.FitWidth)
                    || (RichTextBox.Zoom != CheckedValue))
                {
                    // Pages and their template only take effect in Print view, so draft view is
                    // switched to Print first.
                    if (RichTextBox.ViewMode != TextViewMode.Print)
                        RichTextBox.ViewMode = TextViewMode.Print;
                    RichTextBox.PrintPanelTemplate = XamlReaderEx.Parse<ItemsPanelTemplate>(PrintPanelTemplate);
                    RichTextBox.Zoom = CheckedValue;
                }
            }
            RichTextBox.PageViewMode = PageViewMode.FitWidth;
        }
    }
}
