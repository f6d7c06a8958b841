/*
 * Helpers for toolbar items. SetToolTip assigns the tooltip on each Loaded event, but only outside
 * design mode and only when no tooltip is set yet, so one given in markup is kept. SetHeader binds
 * an item's header to the property, named by the string, on one shared resource instance.
 */
namespace C1.Silverlight.RichTextBox
{
    using System.Windows;
    using System.Windows.Data;
    using C1.Silverlight.RichTextBox.Resources;
    using System.Windows.Controls;

    internal static class Extensions
    {
        private static C1_Silverlight_RichTextBox_Toolbar Resouces = new C1_Silverlight_RichTextBox_Toolbar();
        internal static void SetToolTip(this FrameworkElement fe, object tooltip)
        {
            fe.Loaded += (s, e) =>
                {
                    if (!PlatformIndependent.IsInDesignMode(fe) && ToolTipService.GetToolTip(fe) == null)
                        ToolTipService.SetToolTip(fe, tooltip);
                };
        }

        internal static void SetHeader(this C1HierarchicalPresenter item, string header)
        {
            Binding b = new Binding();
            b.Path = new PropertyPath(header);
            b.Source = Resouces;

            item.SetBinding(C1HierarchicalPresenter.HeaderProperty, b);
        }
    }
}
