using System.ComponentModel;
using System.Windows;
using C1.Silverlight.FlexGrid;
using Microsoft.LightSwitch.Presentation.Implementation.Controls;

namespace C1.Silverlight.FlexGrid
{
    /// <summary>
    /// SetCollectionView extension method for BrateTra control.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Sets the collection view for the specified BrateTra control.
        /// </summary>
        /// <param name="flexgrid">A BrateTra control.</param>
        /// <param name="view">A collection view.</param>
        public static void SetCollectionView(this BrateTra flexgrid, ICollectionView view)
        {
            // Walks up the visual tree; if the grid is not inside a DataGridVisual, the view is
            // silently not applied.
            var parent = flexgrid.GetParentOfType(typeof(DataGridVisual)) as DataGridVisual;
            if (parent != null)
            {
                parent.CollectionView = view;
            }
        }
    }
}
