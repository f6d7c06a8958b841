using C1.UWP.Core;
using System.Linq;
using Windows.System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;

namespace C1.UWP.Grid
{
	/// <summary>
	/// Manages the cell content editing.
	/// </summary>
	internal partial class GridEditHandler
	{
		/// <summary>
		/// The grid is the only dependency and is held for the handler's lifetime.
		/// </summary>
		public GridEditHandler(GridBase grid)
		{
			Grid = grid;
		}

        #region Protecterd/Private Properties

        /// <summary>
        /// Set only in the constructor.
        /// </summary>
        private GridBase Grid { get; set; }


		#endregion Protecterd/Private Properties

        #region Public Properties

        /// <summary>
        /// Gets the editor of the cell that is currently edited.
        /// </summary>
        public FrameworkElement ActiveEditor { get; private set; } = null;

        /// <summary>
        /// Gets or sets a value indicating if full cell content edit is activate.
        /// </summary>
        public bool FullEdit { get; private set; } = true;

		/// <summary>
		/// Gets or sets range of the cell that is currently edited.
		/// </summary>
		public GridCellRange EditorRange { get; private set; } = null;
		#endregion


		/// <summary>
		/// Any edit in progress must finish first. If that fails, the new edit does not start.
		/// </summary>
		public bool StartEditing(int row, int col, bool fullEdit)
		{
			if (!FinishEditing(false, false))
				return false;

			// The target is widened to its merged range, so editors always cover the whole merged
			// block.
			var rng = new GridCellRange(row, col);
			// Checks below run in order, and each can stop the edit: factory permission, then
			// moving the cursor, then the BeginningEdit handler.
			rng = Grid.MergeManager.GetMergedRange(GridCellType.Cell, rng);

			// make sure the editing is allowed
			if (!Grid.CellFactory.AllowEditing(rng))
				return false;

			// set cursor to the specified cell
			if (!Grid.SetCursor(rng.Row, rng.Column))
				return false;

			// make sure the editing is allowed by the client code
			if (!Grid.OnBeginningEdit(rng))
				return false;

			// generate editor
			Grid.ScrollIntoView(rng, 8d, false);
			// If the factory returns no editor, editing does not start and the state is left
			// unchanged.
			var editor = Grid.CellFactory.CreateCellEditor(rng);
			// The prepare hook runs before the state is set and before the rebind.
			if (editor != null) {
				Grid.OnPrepareCellForEdit(rng, editor);
				// State is set before rebinding, so the redraw sees the cell as being edited.
				FullEdit = fullEdit;
				EditorRange = rng;
				ActiveEditor = editor;

				// The edited cells and their row headers are redrawn so they show the editing
				// state.
				RebindRange(rng);

				// focus the editor
                var textBox = ActiveEditor.GetChildren(true, true).OfType<TextBox>().FirstOrDefault();
				// A text box gets focus with all its text selected, so typing replaces the value.
				if (textBox != null) {
                    textBox.Focus();
					textBox.SelectAll();
				}
				else {
					// With no text box, the first control found inside the editor gets focus.
					var textElement = ActiveEditor.GetChildren(true, true).OfType<Control>().FirstOrDefault();
					if (textElement != null) {
                        textElement.Focus();
					}
				}

				// handle keyboard control-related events
				ActiveEditor.KeyDown += OnEntryKeyDown;
			}
			// True only when an editor was created.
			return ActiveEditor != null;
		}

		/// <summary>
		/// Redraws the cells in the range and the row header cells of every row it covers.
		/// </summary>
		void RebindRange(GridCellRange range)
		{
			Grid.Rebind(Grid.CellFactory.ConvertToGlobalRange(GridCellType.Cell, range));
			// Each row header column is redrawn for every row in the range.
			for (var colHeader = 0; colHeader < Grid.CellFactory.RowHeaderColumnsCount; colHeader++) {
				for (var row = range.Row; row <= range.Row2; row++) {
					Grid.Rebind(Grid.CellFactory.ConvertToGlobalRange(GridCellType.RowHeader, new GridCellRange(row, colHeader)));
				}
			}
		}

		/// <summary>
		/// Gets the editing state for the specified cell range.
		/// </summary>
		/// <param name="range">The range for which to retrieve editing state.</param>
		/// <returns>Whether the cells are in editing state.</returns>
		internal bool GetEditingState(GridCellRange range)
		{
			// With no edit in progress, no cell is in editing state.
			if (EditorRange == null)
				return false;

			// Header cells
			if (range.Row < 0 && EditorRange.ContainsColumn(range.Column) || range.Column < 0 && EditorRange.ContainsRow(range.Row)) {
				return true;
			}

			// The header check above reads range before this null test, so range must not be null
			// when this method is called.
			return range != null && EditorRange.Intersects(range);
		}

        
		/// <summary>
		/// Handles the key event even when the focus is currently within the editor.
		/// </summary>
        void OnEntryKeyDown(object sender, KeyRoutedEventArgs e)
        {
            // Only navigation keys and Enter are forwarded to the grid and marked handled; any
            // other key goes to the editor.
            var key = e.GetKey();
            if (key == VirtualKey.Up || key == VirtualKey.Down || key == VirtualKey.Left || key == VirtualKey.Right
                 || key == VirtualKey.Home || key == VirtualKey.End || key == VirtualKey.PageUp || key == VirtualKey.PageDown || key == VirtualKey.Enter)
                {
                    // The grid handles the key as if it were pressed outside the editor.
                    Grid.HandleKeyDown(e);
                    e.Handled = true;
                }
        }
    }
}
