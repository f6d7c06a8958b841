/*
 * A button that lowers the editor's zoom in steps of 0.25, down to 0.25. Each click also resets
 * the page view mode to Default. A binding disables the button once the zoom is no longer above
 * the floor.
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
    public class C1ZoomOutTool : RichTextBoxButtonTool
    {
        public C1ZoomOutTool()
        {
            DefaultStyleKey = typeof(C1ZoomOutTool);
            UpdateLabel();
            Loaded += OnLoaded;
        }
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Tools_ZoomOut;
            Description = Ribbon.Resources.Resources.Tools_ZoomOut;
        }
        /// <summary>
        /// The binding is made on Loaded. With no editor attached at that point, IsEnabled is not
        /// bound.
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

                                // The button is enabled only above 0.25, which matches the floor
                                // applied in Do.
                                return ((double)value) > 0.25;
                            })));
        }
        protected override void Do(C1TextRange range)
        {
            // For example, 1.0 becomes 0.75. A zoom of 0.4 becomes 0.15, which is raised to 0.25.
            double dRet = RichTextBox.Zoom;
            dRet -= 0.25;
            dRet = Math.Max(0.25, dRet);
            if (RichTextBox.Zoom != dRet)
                RichTextBox.Zoom = dRet;
            // Default replaces any fit mode, so the new zoom is not tied to a page layout.
            if (RichTextBox.PageViewMode != PageViewMode.Default)
                RichTextBox.PageViewMode = PageViewMode.Default;
        }
    }
}
