/*
 * Registers this grid with the nearest C1OlapPanel above it in the visual tree once it has loaded.
 * If no such panel is found, nothing is registered.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace C1.Silverlight.Olap
{
    /// <summary>
    /// Grid that registers itself with the enclosing C1OlapPanel when loaded.
    /// </summary>
    public class DraggableItem : Grid
    {
        public DraggableItem()
            : base()
        {
            this.Loaded += new RoutedEventHandler(DraggableGrid_Loaded);
        }


        void DraggableGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Stops at the first C1OlapPanel it meets, so only the innermost panel registers this
            // item.
            for (DependencyObject parent = VisualTreeHelper.GetParent(this); parent != null; parent = VisualTreeHelper.GetParent(parent))
            {
                var olapPanel = parent as C1OlapPanel;
                if (olapPanel != null)
                {
                    olapPanel.RegisterOlapFieldPresenter(this);
                    return;
                }
            }
        }
    }
}
