/*
 * Chooses and prepares the row header cell for each row according to its editing state: a label
 * for normal rows, an edit icon while editing, and a small activity indicator for every other
 * state. GetCellContentType returns a key, CreateCellContent builds the view that matches that
 * key, and BindCellContent then sets the view up for the row's current state.
 */
namespace C1.Xamarin.Forms.Grid
{
    using C1.Xamarin.Forms.Core;
    using global::Xamarin.Forms;

    /// <summary>
    /// Represents the column that displays the editing state of each row.
    /// </summary>
    public class GridRowHeaderColumn : GridColumn
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridRowHeaderColumn"/> class.
        /// </summary>
        public GridRowHeaderColumn()
        {
            AllowResizing = false;
            AllowDragging = false;
        }

        /// <inheritdoc/>
        protected internal override object GetCellContentType(GridCellType cellType, GridRow row)
        {
            switch (row.EditingState)
            {
                case GridRowEditingState.Normal: return typeof(Label);
                // The icon template object itself serves as the content-type key, so
                // CreateCellContent recognises it by comparing against the same template.
                case GridRowEditingState.Editing: return Grid.EditIconTemplate ?? C1IconTemplate.Edit;
                default: return typeof(C1ActivityIndicator);
            }
        }

        /// <inheritdoc/>
        protected internal override View CreateCellContent(GridCellType cellType, object cellContentType, GridRow row)
        {
            var editIconTemplate = Grid.EditIconTemplate ?? C1IconTemplate.Edit;
            // The template is resolved here with the same fallback as in GetCellContentType, so an
            // editing row's key matches; if the two ever differed, the cell would fall through to
            // the base content.
            if (editIconTemplate.Equals(cellContentType))
            {
                var icon = editIconTemplate.CreateIcon();
                icon.SetRenderSize(15, 15);

                return icon;
            }
            else if (typeof(C1ActivityIndicator).Equals(cellContentType))
            {
                var indicator = new C1ActivityIndicator();
                indicator.WidthRequest = 15;
                indicator.HeightRequest = 15;

                return indicator;
            }

            return base.CreateCellContent(cellType, cellContentType, row);
        }

        /// <inheritdoc/>
        protected internal override void BindCellContent(View cellContent, GridCellType cellType, GridRow row)
        {
            switch (row.EditingState)
            {
                case GridRowEditingState.Beginning:
                case GridRowEditingState.Finishing:
                case GridRowEditingState.Removing:
                    // If the cell holds some other view, nothing is bound and the base binding is
                    // skipped.
                    if (cellContent is C1ActivityIndicator indicator)
                    {
                        indicator.IsRunning = true;

                        return;
                    }

                    break;

                case GridRowEditingState.Editing:
                    if (cellContent is C1Icon icon)
                    {
                        icon.SetForeground(Grid.ActualForeground);

                        return;
                    }

                    break;

                // Normal rows, and any state not listed above, get the base binding for their
                // label.
                default:
                base.BindCellContent(cellContent, cellType, row);
                break;
            }
        }
    }
}
