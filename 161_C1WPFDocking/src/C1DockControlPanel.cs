using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using C1.WPF.Core;

namespace C1.WPF.Docking
{
    /// <summary>
    /// Measures and arranges elements.
    /// This class is responsible for docking the controls so that there is no empty space.
    /// </summary>
    public class C1DockControlPanel : Panel
    {
        /// <summary>
        /// Item control that hosts the panel.
        /// </summary>
        internal ItemsControl Control;

        #region ** help functions - construct a tree for Measure and Arrange

        /// <summary>
        /// Forms a binary tree from a collection of elements of type:
        ///		C1DockGroup
        ///		C1DockTabControl
        /// </summary>
        /// <param name="enumerable">A collection containing the elements</param>
        /// <param name="orientation">Horizontal or Vertical tree orientation</param>
        /// <returns>A tree representing the processed set</returns>
        internal static Node BuildTree(IEnumerable enumerable, Orientation orientation)
        {
            return BuildTree(enumerable.GetEnumerator(), orientation);
        }

        /// <summary>
        /// Consumes the enumerator, so each call must get a fresh one. An empty tail yields a
        /// zero-size leaf, which keeps every SeqNode and ParNode binary.
        /// </summary>
        internal static Node BuildTree(IEnumerator enumerator, Orientation orientation)
        {
            // we recursively scan the nodes on the one side of a splitter,
            // then we call ourselves to get the other side...

            if (!enumerator.MoveNext()) // exit when we hit the end - this can happen when there are no elements
            {
                // A zero leaf has no tab controls, so no splitter appears next to it and Partition
                // gives it no share by count.
                return new LeafNode { IsFill = false, TabControlCount = 0, DesiredSplitterLength = 0, DesiredLength = 0 };
            }

            object x = enumerator.Current;

            C1DockSplitter xSplitter;
            Dock xDock;
            Node xNode;

            // if the object is a group, we have to scan the underlying collection
            if (x is C1DockGroup)
            {
                var placeHolder = x as C1DockGroup;
                xSplitter = placeHolder.Splitter;
                xDock = placeHolder.Dock;

                switch (placeHolder.DockMode)
                {
                    // Only an Auto group is expanded into its children; any other mode occupies no
                    // space in this tree.
                    case DockMode.Auto: xNode = BuildTree(((C1DockGroup)x).Items, orientation); break;

                    default: xNode = new LeafNode { IsFill = false, TabControlCount = 0, DesiredSplitterLength = 0, DesiredLength = 0 }; break;
                }
            }
            // if the object is a tabControl, we get its associated properties
            else if (x is C1DockTabControl)
            {
                var placeHolder = x as C1DockTabControl;
                xSplitter = placeHolder.Splitter;
                xDock = placeHolder.Dock;

                // Only a docked tab control claims space. DesiredLength is at least its minimum,
                // e.g. min 50 and length 30 gives 50.
                if (placeHolder.DockMode == DockMode.Docked)
                    xNode = new LeafNode
                    {
                        TabControl = placeHolder,
                        IsFill = Isotropy.GetFill(orientation, placeHolder),
                        TabControlCount = 1,
                        DesiredSplitterLength = Isotropy.GetDockMinLength(orientation, placeHolder),
                        DesiredLength = Math.Max(Isotropy.GetDockMinLength(orientation, placeHolder), Isotropy.GetDockLength(orientation, placeHolder))
                    };
                else
                    xNode = new LeafNode { IsFill = false, TabControlCount = 0, DesiredSplitterLength = 0, DesiredLength = 0 };

                // Stores the leaf on the tab control so MeasureOverride and ArrangeOverride can
                // read its computed size and margin per axis.
                Isotropy.SetNode(orientation, placeHolder, (LeafNode)xNode);
            }
            // we jump over auto-hide elements
            else
                return BuildTree(enumerator, orientation);

            // get the other side
            var yNode = BuildTree(enumerator, orientation);

            // put the nodes in proper order
            Node hiNode, loNode;
            // The dock side decides whether this item lies before or after the rest, so MarginLo
            // increases from the Lo side.
            if (Isotropy.GetHeading(xDock) == Heading.Lo)
            { loNode = xNode; hiNode = yNode; }
            else
            { loNode = yNode; hiNode = xNode; }

            // create node for the splitter itself
            var splitterNode = new LeafNode { IsFill = false, TabControlCount = 0 };

            // does there need to be a splitter?
            bool needsSplitter = DockEx.GetOrientation(xDock) == orientation
                                && loNode.TabControlCount > 0
                                && hiNode.TabControlCount > 0;

            // A splitter is shown only between two regions that both hold tab controls along this
            // axis; otherwise it takes zero length.
            if (needsSplitter)
            {
                // ...size it accordingly
                xSplitter.Visibility = Visibility.Visible;
                // Measured unconstrained so its natural thickness becomes the splitter node
                // length.
                xSplitter.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                double length = Isotropy.GetLength(orientation, xSplitter.DesiredSize);
                splitterNode.DesiredLength = splitterNode.DesiredSplitterLength = length;
            }
            else // fake the splitter out
            {
                splitterNode.DesiredLength = splitterNode.DesiredSplitterLength = 0;
            }

            // "install" the node
            Isotropy.SetNode(orientation, xSplitter, splitterNode);

            // Along the axis the three nodes are laid out in sequence; across it they share the
            // same extent, so a ParNode is used.
            if (DockEx.GetOrientation(xDock) == orientation)
            {
                // The splitter keeps its neighbours so dragging it can resize them within their
                // MaxGrowth limits.
                xSplitter.Lo = loNode;
                xSplitter.Hi = hiNode;

                // A docked tab control's splitter is hit-testable only when both sides hold tab
                // controls; any other item uses the splitter's measured length.
                if (x is C1DockTabControl && (x as C1DockTabControl).DockMode == DockMode.Docked)
                {
                    xSplitter.IsHitTestVisible = xSplitter.Lo.TabControlCount > 0 && xSplitter.Hi.TabControlCount > 0;
                }
                else
                {
                    xSplitter.IsHitTestVisible = splitterNode.DesiredSplitterLength > 0;
                }

                return new SeqNode(loNode, new SeqNode(splitterNode, hiNode));
            }
            else
            {
                return new ParNode(loNode, new ParNode(splitterNode, hiNode));
            }
        }

        #endregion

        /// <summary>
        /// Called to measure the panel.
        /// </summary>
        /// <param name="availableSize">The size that was allowed for the home panel by its parent.</param>
        /// <returns>The size that is needed to show all hosted elements.</returns>
        protected  override Size MeasureOverride(Size availableSize)
        {
            // verify this is really the panel within its Control, otherwise return a null size
            if (Control == null) return new Size();

            // recursively descend the tree of children of the control building nodes of two types:
            // 1. SplitNodes represent the binary operation of juxtaposing two regions side-by-side
            // 2. LeafNodes are the regions themselves, and carry size information with them
            var horizontalRoot = BuildTree(Control.Items, Orientation.Horizontal);
            // Both trees are rebuilt on every pass because node sizes are written straight onto
            // the tab controls and splitters.
            var verticalRoot = BuildTree(Control.Items, Orientation.Vertical);

            // determine how large the visual tree wants to be & honor that request
            double width = availableSize.Width;
            double height = availableSize.Height;
            // With unbounded space the panel asks for the sum of desired lengths, e.g. 200 plus 5
            // plus 300 gives 505.
            if (double.IsPositiveInfinity(width)) width = horizontalRoot.DesiredLength;
            if (double.IsPositiveInfinity(height)) height = verticalRoot.DesiredLength;

            // walk down the visual tree assigning actual sizes to leaves,
            // and subdividing the total space between the leaves at each level
            Node.WalkDown(horizontalRoot, width);
            Node.WalkDown(verticalRoot, height);

            // we've figured out the tree layout, but need to determine sub-element sizes,
            // because there is a facility to dock tabControls, so we look for them
            foreach (var child in Children)
            {
                // Only presenters whose content is a C1DockTabControl are measured here; the cast
                // throws for any other content.
                if (child is ContentPresenter)
                {
                    var presenter = (ContentPresenter)child;
                    var tabControl = (C1DockTabControl)presenter.Content;
                    if (tabControl != null)
                        presenter.Measure(new Size(tabControl.HorizontalNode.ActualLength, tabControl.VerticalNode.ActualLength));
                }
            }

            // truncate the panel size to what we allocated in the visual tree
            return new Size(horizontalRoot.ActualLength, verticalRoot.ActualLength);
        }

        /// <summary>
        /// Called to finish layout of the panel.
        /// </summary>
        /// <param name="finalSize">Home panel size.</param>
        /// <returns>Actual size that home panel used to arrange its children. This must be 
        /// no larger than the original split panel layout.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // verify this is really the panel within its Control, otherwise do nothing
            if (Control == null) return new Size();

            // recursively descend the tree of children of the control
            Node horizontalRoot = BuildTree(Control.Items, Orientation.Horizontal);
            // Rebuilt instead of reused from measure, so the nodes always match the items as they
            // are at arrange time.
            Node verticalRoot = BuildTree(Control.Items, Orientation.Vertical);

            // actual node sizes have been determined during measurement,
            // now this step determines their positions
            // note that the root node sizes are now the arranged sizes
            Node.WalkDown(horizontalRoot, finalSize.Width);
            Node.WalkDown(verticalRoot, finalSize.Height);

            // position each child according to the specified node
            foreach (var child in Children)
            {
                // Splitters and presenters are placed from the node margins and lengths set by
                // WalkDown above.
                if (child is C1DockSplitter)
                {
                    // splitters
                    var splitter = (C1DockSplitter)child;
                    var rect = new Rect(
                        splitter.HorizontalNode.MarginLo,
                        splitter.VerticalNode.MarginLo,
                        splitter.HorizontalNode.ActualLength,
                        splitter.VerticalNode.ActualLength);
                    splitter.Arrange(rect);
                }
                else if (child is ContentPresenter)
                {
                    // tabControls
                    var presenter = (ContentPresenter)child;
                    var tabControl = (C1DockTabControl)presenter.Content;
                    if (tabControl != null)
                    {
                        var rect = new Rect(
                            tabControl.HorizontalNode.MarginLo,
                            tabControl.VerticalNode.MarginLo,
                            tabControl.HorizontalNode.ActualLength,
                            tabControl.VerticalNode.ActualLength);
                        presenter.Arrange(rect);
                    }
                }
            }
            return finalSize;
        }
    }
}
