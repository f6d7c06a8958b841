/*
 * A button that raises the editor's zoom in steps of 0.25, up to 1.75. Each click also returns the
 * page view mode to Default, so the zoom is no longer tied to a fit-page mode. A binding disables
 * the button once the zoom reaches the cap.
 */
using System;
using System.Linq;
using C1.WPF.RichTextBox.Documents;
using System.Windows.Data;
using C1.WPF.RichTextBox.Ribbon.Resources;
using System.Linq.Expressions;
using C1.WPF.Core;
using System.Windows;

namespace C1.WPF.RichTextBox.Ribbon
{
    public class C1ZoomInTool : RichTextBoxButtonTool
    {
        public C1ZoomInTool()
        {
            DefaultStyleKey = typeof(C1ZoomInTool);
            UpdateLabel();
            Loaded += OnLoaded;
        }
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Tools_ZoomIn;
            Description = Ribbon.Resources.Resources.Tools_ZoomIn;
        }
        /// <summary>
        /// The binding is made on Loaded, once the editor can be attached. If RichTextBox is still
        /// null at that point, no binding is made and IsEnabled is left as it was.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (RichTextBox != null)
                SetBinding(
                    UIElement.IsEnabledProperty,
                    new Binding().From(
                        RichTextBox,
                        x => x.Zoom,
                        DelegateConverter.Create(
                            (value, type, parameter, culture) =>
                            {

                                // The button is enabled only below 1.75, which matches the cap in
                                // Do.
                                return ((double)value) < 1.75;
                            })));
        }
        protected override void Do(C1TextRange range)
        {
            // For example, 1.0 becomes 1.25. A zoom of 1.6 becomes 1.85, which is clamped to 1.75.
            double dRet = RichTextBox.Zoom;
            dRet += 0.25;
            dRet = Math.Min(dRet, 1.75);
            if (RichTextBox.Zoom != dRet)
                RichTextBox.Zoom = dRet;
            // The mode is set only when it is not already Default.
            if (RichTextBox.PageViewMode != PageViewMode.Default)
                RichTextBox.PageViewMode = PageViewMode.Default;
        }
    }
}
