// Written from its callers (241's C1TreeViewItem, 187's C1TreeViewViewport): the items host of the tree view and of
// each item, which stacks the item containers from top to bottom and keeps its viewport (its size and the range of
// containers inside it) up to date.
using System;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.TreeView
{
    /// <summary>Stacks the containers of a tree view or tree view item vertically.</summary>
    public class C1TreeViewPanel : Panel
    {
        internal C1TreeViewPanel()
        {
            Viewport = new C1TreeViewViewport(this);
        }

        /// <summary>The part of the panel that shows.</summary>
        internal C1TreeViewViewport Viewport { get; }

        /// <summary>The container of the item at the index, when it is realized.</summary>
        internal C1TreeViewItem ContainerFromIndex(int index)
        {
            var owner = ItemsControl.GetItemsOwner(this);
            return owner?.ItemContainerGenerator.ContainerFromIndex(index) as C1TreeViewItem;
        }

        /// <summary>Lays the panel out again after an item under it expanded or collapsed.</summary>
        internal void UpdateScrollTable(C1TreeViewItem item)
        {
            InvalidateMeasure();
        }

        /// <summary>Scrolls the container of the item at the index into view.</summary>
        internal void BringIntoView(int index)
        {
            ContainerFromIndex(index)?.BringIntoView();
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            var size = new Size();
            var childConstraint = new Size(availableSize.Width, double.PositiveInfinity);
            foreach (UIElement child in InternalChildren)
            {
                child.Measure(childConstraint);
                size.Width = Math.Max(size.Width, child.DesiredSize.Width);
                size.Height += child.DesiredSize.Height;
            }
            return size;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double top = 0;
            int first = -1, last = -1;
            for (int i = 0; i < InternalChildren.Count; i++)
            {
                var child = InternalChildren[i];
                var height = child.DesiredSize.Height;
                child.Arrange(new Rect(0, top, Math.Max(finalSize.Width, child.DesiredSize.Width), height));
                if (top < finalSize.Height && top + height > 0)
                {
                    if (first < 0)
                        first = i;
                    last = i;
                }
                top += height;
            }
            Viewport.FirstVisibleIndex = first;
            Viewport.LastVisibleIndex = last;
            Viewport.Dimensions = new Rect(0, 0, finalSize.Width, finalSize.Height);
            return finalSize;
        }
    }
}
