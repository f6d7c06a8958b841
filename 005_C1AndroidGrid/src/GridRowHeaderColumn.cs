/*
 * Chooses what each row header cell shows from the row's editing state: a text view when the row
 * is Normal, the grid's edit icon (or the default Edit icon) while it is Editing, and a progress
 * bar in any other state. GetCellContentType returns either a Type or an icon template.
 * CreateCellContent matches that returned value with Equals to decide which view to build, and
 * falls back to the base column for anything else. BindCellContent skips transitional states,
 * tints the edit icon, and otherwise defers to the base binding.
 */
using C1.Android.Core;

namespace C1.Android.Grid
{
    /// <summary>
    /// Represents a <see cref="C1.Android.Grid.GridColumn" /> of <see cref="C1.Android.Grid.FlexGrid" /> and is displayed in
    /// the <see cref="C1.Android.Grid.GridRowHeaderColumn" />.
    /// </summary>
    public class GridRowHeaderColumn : GridColumn
    {
        /// <summary>
        /// Initializes a new instance of a <see cref="C1.Android.Grid.GridRowHeaderColumn" />.
        /// </summary>
        public GridRowHeaderColumn()
        {
            // Row headers keep a fixed width and position.
            AllowResizing = false;
            AllowDragging = false;
        }

        /// <inheritdoc />
        protected internal override object GetCellContentType(GridCellType cellType, GridRow row)
        {
            GridRowEditingState editingState = row.EditingState;

            switch (editingState)
            {
                case GridRowEditingState.Normal:
                    return typeof(global::Android.Widget.TextView);

                case GridRowEditingState.Editing:
                    // In this state the content type is the icon template object itself rather
                    // than a Type. CreateCellContent recognises it by comparing with Equals.
                    return Grid.EditIconTemplate ?? C1IconTemplate.Edit;

                default:
                    // Beginning, Finishing, Removing and any other state show a spinner while the
                    // row changes.
                    return typeof(global::Android.Widget.ProgressBar);
            }
        }

        /// <inheritdoc />
        protected internal override global::Android.Views.View CreateCellContent(GridCellType cellType, object cellContentType, GridRow row)
        {
            var editIconTemplate = Grid.EditIconTemplate ?? C1IconTemplate.Edit;
            if (editIconTemplate.Equals(cellContentType))
            {
                var icon = editIconTemplate.CreateIcon();
                // The icon is rendered at 15 by 15 device-independent pixels, converted to pixels
                // for this context.
                icon.SetRenderSize(Grid.Context.ConvertDipsToPixels(15f) , Grid.Context.ConvertDipsToPixels(15f));
                return icon;
            }
            else if (typeof(global::Android.Widget.ProgressBar).Equals(cellContentType))
            {
                return new global::Android.Widget.ProgressBar(Grid.Context);
            }
            else
            {
                return base.CreateCellContent(cellType, cellContentType, row);
            }
        }

        /// <inheritdoc />
        protected internal override void BindCellContent(global::Android.Views.View cellContent, GridCellType cellType, GridRow row)
        {
            GridRowEditingState editingState = row.EditingState;
            switch (editingState)
            {
                case GridRowEditingState.Beginning:
                case GridRowEditingState.Finishing:
                case GridRowEditingState.Removing:
                    // Transitional states need no binding; the progress bar is shown as created.
                    return;
            }


            if (editingState == GridRowEditingState.Editing)
            {
                C1Icon icon = cellContent as C1Icon;
                if (icon != null)
                {
                    // The edit icon follows the grid's current foreground colour.
                    icon.SetForeground(Grid.ActualForeground);
                }
            }
            else
            {
                // States not handled above go to the base binding, which handles the text view
                // content.
                base.BindCellContent(cellContent, cellType, row);
            }
        }
    }
}
