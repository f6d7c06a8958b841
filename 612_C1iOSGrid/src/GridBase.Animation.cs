// The iOS form of the grid base, which no iOS part holds: the Android grid's GridBase (005_C1AndroidGrid/src/GridBase.Animation.cs)
// carried over to UIKit (views, colours, fonts, the scroll view holding the root panel of the four cell panels), with
// what only the Android grid has left out (cell recycling and animations, frozen panels, drag-to-move and
// auto-scrolling, action-mode menus, scroll bar settings). Members only the iOS files call are in GridBase.iOS.cs.
using System;
using CoreGraphics;
using Foundation;
using UIKit;
using System.Collections.Generic;
using C1.iOS.Core;
using C1.CollectionView;

namespace C1.iOS.Grid
{
    /// <summary>
    /// Provides the base functionality for grid controls including the display of 
    /// control elements, mouse and keyboard interaction, 
    /// and display of scroll bars, headers, footers, and other items.
    /// </summary>
    public partial class GridBase : ViewGroup
    {
        #region FlexGrid animation

        /// <summary>
        /// Specifies the type of change to execute at the end of the animation.
        /// </summary>
        private class FlexGridAnimation
        {
            /// <summary>
            /// Expand and Collapse cover a run of Count items from StartingIndex; Move uses
            /// OldIndex and NewIndex.
            /// </summary>
            public enum AnimationKind
            {
                Expand,
                Collapse,
                Move
            }

            /// <summary>
            /// Gets or sets the kind of the animation.
            /// </summary>
            public AnimationKind Kind { get; set; }

            /// <summary>
            /// Gets or sets the starting index.
            /// </summary>
            /// <value>The starting index.</value>
            public int StartingIndex { get; set; }

            /// <summary>
            /// Gets or sets the count.
            /// </summary>
            /// <value>The count.</value>
            public int Count { get; set; }

            /// <summary>
            /// Gets or sets the offset.
            /// </summary>
            /// <value>The offset.</value>
            public double Offset { get; set; }

            /// <summary>
            /// Gets the index in the old list (before moving).
            /// Note that animations are reversed, so this is the destination.
            /// </summary>
            public int OldIndex { get; internal set; }

            /// <summary>
            /// Gets the index in the new list (after moving).
            /// Note that animations are reversed, so this is the origin.
            /// </summary>
            public int NewIndex { get; internal set; }

            /// <summary>
            /// Returns true if animation is for rows, false if it's for columns.
            /// </summary>
            public bool IsRow { get; internal set; }
        }

        /// <summary>
        /// Represents an animation at the item level.
        /// </summary>
        private class FlexGridAnimationChange
        {
            /// <summary>
            /// True when the change applies to an item in the list as it was before the update.
            /// </summary>
            public bool IsOld;
            public int Index;
            public bool IsRow = true;
            /// <summary>
            /// Filled per change; several cells of one row or column share the same offset, opacity
            /// and clip.
            /// </summary>
            public List<GridCellView> Cells; // visual cells to which the animation applies
            public double OffsetStart;
            public double OffsetEnd;
            /// <summary>
            /// Opacity defaults to 1.0 so an untouched change counts as fully visible and reports
            /// no change.
            /// </summary>
            public double OpacityStart = 1.0;
            public double OpacityEnd = 1.0;
            /// <summary>
            /// Clip values of 0.0 mean no clipping; HasChanges treats any other value as a change.
            /// </summary>
            public double ClipStart;
            public double ClipEnd;
            /// <summary>
            /// Null means the stacking order is left as it is; any value counts as a change even if
            /// it matches the current order.
            /// </summary>
            public int? ZIndex;

            /// <summary>
            /// Gets a value that tells whether this instance has any animation changes.
            /// </summary>
            public bool HasChanges
            {
                get
                {
                    // Each test compares against the field's default, so a change whose start and
                    // end both equal the defaults is reported as empty and can be skipped.
                    return OffsetStart != 0.0 || OffsetEnd != 0.0 ||
                           OpacityStart != 1.0 || OpacityEnd != 1.0 ||
                           ClipStart != 0.0 || ClipEnd != 0.0 ||
                           ZIndex != null;
                }
            }

            /// <inheritdoc />
            public override System.String ToString()
            {
                // Lists only the non-default parts, joined by ", ", so an empty change yields an
                // empty string.
                var sb = new System.Text.StringBuilder();
                if (OffsetStart != 0.0 || OffsetEnd != 0.0)
                {
                    sb.Append(System.String.Format("Offset({0}=>{1})", OffsetStart, OffsetEnd));
                }
                if (OpacityStart != 1.0 || OpacityEnd != 1.0)
                {
                    if (sb.Length > 0) sb.Append(", ");
                    sb.Append(System.String.Format("Opacity({0}=>{1})", OpacityStart, OpacityEnd));
                }
                if (ClipStart != 0.0 || ClipEnd != 0.0)
                {
                    if (sb.Length > 0) sb.Append(", ");
                    sb.Append(System.String.Format("Clip({0}=>{1})", ClipStart, ClipEnd));
                }
                if (ZIndex != null)
                {
                    if (sb.Length > 0) sb.Append(", ");
                    sb.Append(System.String.Format("Z-Index({0}", ZIndex.Value));
                }
                return sb.ToString();
            }
        }
        #endregion
    }
}
