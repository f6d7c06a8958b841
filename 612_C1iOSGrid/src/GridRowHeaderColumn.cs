/*
 * Defines a row header column of fixed width that cannot be resized or dragged, whose cells show
 * either a label or a spinning activity indicator depending on the row's editing state.
 * GetCellContentType picks the view type, CreateCellContent builds a matching view, and
 * BindCellContent fills it. On UWP, UnbindCellContent swaps out the icon font set during binding.
 * The state-to-view mapping in GetCellContentType must match the one in BindCellContent.
 */
using C1.iOS.Core;

namespace C1.iOS.Grid
{
    /// <summary>
    /// Represents row header column and row header cells in <see cref="C1GridView"/> (GridView).
    /// </summary>
    public class GridRowHeaderColumn : GridColumn
    {
        /// <summary>
        /// Shared by every instance and read only in the constructor, so changing it affects only
        /// columns created afterward.
        /// </summary>
        private static double DefaultRowHeaderColumnWidth = 38;

        /// <summary>
        /// Initializes a new instance of the GridRowHeaderColumn class.
        /// </summary>
        public GridRowHeaderColumn()
        {
            Width = new GridLength(DefaultRowHeaderColumnWidth);
            AllowResizing = false;
            AllowDragging = false;
        }

        internal protected override object GetCellContentType(GridCellType cellType, GridRow row)
        {
            // None and Editing get a label; Beginning, Finishing and any other state get an
            // activity indicator.
            if (row.EditingState == GridRowEditingState.None || 
                row.EditingState == GridRowEditingState.Editing)
            {
                return typeof(Core.C1Label);
            }
            else
            {
                return typeof(UIKit.UIActivityIndicatorView);
            }
        }

        internal protected override UIKit.UIView CreateCellContent(GridCellType cellType, object cellContentType, GridRow row)
        {
            // Compares against the type object returned by GetCellContentType; any other value
            // yields an indicator.
            if (typeof(Core.C1Label).Equals(cellContentType))
            {
                var label = new Core.C1Label();
                // Reads Grid, so the column must already belong to a grid when cells are created.
                label.SetMargin(this.Grid.CellPadding);
                return label;
            }
            else
            {
                return new UIKit.UIActivityIndicatorView();
            }
        }

        internal protected override void BindCellContent(UIKit.UIView cellContent, GridCellType cellType, GridRow row)
        {
            if (row.EditingState == GridRowEditingState.Beginning ||
                row.EditingState == GridRowEditingState.Finishing)
            {
                // The type check skips content of the wrong kind instead of throwing.
                if (cellContent is UIKit.UIActivityIndicatorView indicator)
                {
                    indicator.ActivityIndicatorViewStyle = UIKit.UIActivityIndicatorViewStyle.Gray;
                    indicator.StartAnimating();
                }
            }
            else if (row.EditingState == GridRowEditingState.Editing)
            {
                if (cellContent is Core.C1Label label)
                {
                    // On UWP the label shows a glyph from the Segoe MDL2 Assets font; elsewhere it
                    // shows a plain character in the default font.
                    if (Core.DeviceEx.RuntimePlatform == "UWP")
                    {
                        label.SetText("\uE104");
                        label.SetFont(Core.C1Font.Create(null, "Segoe MDL2 Assets", null, null));
                    }
                    else
                    {
                        label.SetText("✎");
                    }

                    label.SetAlignments(Core.HorizontalAlignmentEx.Center, Core.VerticalAlignmentEx.Center);
                    label.SetForegroundColor(this.Grid.ActualForeground);
                }
            }
            else
            {
                // Rows in the None state show the normal header content.
                base.BindCellContent(cellContent, cellType, row);
            }
        }

        internal protected override void UnbindCellContent(UIKit.UIView cellContent, GridCellType cellType, GridRow row)
        {
            base.UnbindCellContent(cellContent, cellType, row);

            if (cellContent is Core.C1Label label)
            {
                if (Core.DeviceEx.RuntimePlatform == "UWP")
                {
                    // Replaces the icon font from binding, so a reused label does not keep it.
                    label.SetFont(Core.C1Font.Create(double.NaN, null, null, null));
                }
            }
        }
    }
}
