using System;
using System.Linq;
using C1.Android.Core;

namespace C1.Android.Grid
{
	/// <summary>
	/// Represents a <see cref="C1.Android.Grid.FlexGrid"/> <see cref="C1.Android.Core.C1Behavior{FlexGrid}"/>
	/// add details for each rows.
	/// </summary>
	public class FlexGridDetailProvider : C1Behavior<FlexGrid>, IDependencyObject
	{
		/// <summary>
		/// Identifies the Height dependency property.
		/// </summary>
		public static readonly DependencyProperty HeightProperty = DependencyPropertyEx.Register<FlexGridDetailProvider, GridLength>(nameof(Height),
			(new GridLength(120.0)));

		/// <summary>
		/// Identifies the <see cref="DetailVisibilityMode"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DetailVisibilityModeProperty = DependencyPropertyEx.Register<FlexGridDetailProvider, GridDetailVisibilityMode>(nameof(DetailVisibilityMode),
			GridDetailVisibilityMode.ExpandMultiple);

		/// <summary>
		/// Identifies the <see cref="ShowExpandButton"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowExpandButtonProperty = DependencyPropertyEx.Register<FlexGridDetailProvider, bool>(nameof(ShowExpandButton), true,
			null, (s, o, n) => s.UpdateDetailIcon());

		/// <summary>
		/// Identifies the <see cref="DetailCollapsedIconTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DetailCollapsedIconTemplateProperty = DependencyPropertyEx.Register<FlexGridDetailProvider, C1IconTemplate>(nameof(DetailCollapsedIconTemplate),
			null, null, (s, o, n) => s.UpdateDetailIcon());

		/// <summary>
		/// Identifies the <see cref="DetailExpandedIconTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DetailExpandedIconTemplateProperty = DependencyPropertyEx.Register<FlexGridDetailProvider, C1IconTemplate>(nameof(DetailExpandedIconTemplate),
			null, null, (s, o, n) => s.UpdateDetailIcon());

		/// <summary>
		/// Null while detached; UpdateDetailIcon can run before attach, which is why it checks for
		/// null.
		/// </summary>
		private FlexGrid Grid;

		private void SetValue(DependencyProperty dp, object value)
			=> dp.SetValue(this, value, true);

		private object GetValue(DependencyProperty dp)
			=> dp.GetValue(this);

		///<inherit/>
		protected override void OnAttachedTo(FlexGrid grid)
		{
			// The grid is stored before InitializeGrid because that method reads this.Grid.
			base.OnAttachedTo(grid);
			this.Grid = grid;
			InitializeGrid();
		}

		///<inherit/>
		protected override void OnDetachingFrom(FlexGrid grid)
		{
			// Runs before Grid is cleared because FinalizeGrid needs the grid to unhook events and
			// remove detail rows.
			FinalizeGrid();
			this.Grid = null;
			base.OnDetachingFrom(grid);
		}

		private void InitializeGrid()
		{
			// Wraps the current factory rather than replacing it, so other behaviours' factories
			// stay in the chain and FinalizeGrid can restore the inner one.
			this.Grid.CellFactory = new FlexGridDetailCellFactory(this, this.Grid.CellFactory);
			this.Grid.SelectionChanged += OnSelectionChanged;
			this.Grid.Refresh();
		}

		private void FinalizeGrid()
		{
			// Detail rows are removed before the factory is unwrapped so no detail cell is rebuilt
			// through the restored factory.
			this.Grid.SelectionChanged -= OnSelectionChanged;
			RemoveAllDetails();
			this.Grid.Refresh();
			// Restores the inner factory; this assumes nothing else wrapped the grid's factory
			// after this behaviour attached.
			this.Grid.CellFactory = this.Grid.CellFactory.InnerFactory as GridCellFactory;
		}

		/// <summary>
		/// Gets or sets the default height for detail rows when not explicitly set.
		/// </summary>
		public GridLength Height
		{
			get { return (GridLength)GetValue(HeightProperty); }
			set { SetValue(HeightProperty, value); }
		}

		/// <summary>
		/// Gets or sets the way multiple details are displayed.
		/// </summary>
		public GridDetailVisibilityMode DetailVisibilityMode
		{
			get { return (GridDetailVisibilityMode)GetValue(DetailVisibilityModeProperty); }
			set { SetValue(DetailVisibilityModeProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the expand button should be shown.
		/// </summary>
		public bool ShowExpandButton
		{
			get { return (bool)GetValue(ShowExpandButtonProperty); }
			set { SetValue(ShowExpandButtonProperty, value); }
		}

		/// <summary>
		/// Gets or sets the appearance of the built-in expand icon when made visible.
		/// </summary>
		public C1IconTemplate DetailExpandedIconTemplate
		{
			get { return (C1IconTemplate)GetValue(DetailExpandedIconTemplateProperty); }
			set { SetValue(DetailExpandedIconTemplateProperty, value); }
		}

		/// <summary>
		/// Gets or sets the appearance of the built-in collapse icon when made visible.
		/// </summary>
		public C1IconTemplate DetailCollapsedIconTemplate
		{
			get { return (C1IconTemplate)GetValue(DetailCollapsedIconTemplateProperty); }
			set { SetValue(DetailCollapsedIconTemplateProperty, value); }
		}

		/// <summary>
		/// Occurs when a detail cell it created.
		/// Occurs after <see cref="FlexGrid.LoadingRow"/> when the row is a <see cref="C1.Android.Grid.GridDetailRow"/>.
		/// </summary>
		public event EventHandler<GridDetailCellCreatingEventArgs> DetailCellCreating;

		/// <summary>
		/// Implementation of <see cref="DetailCellCreating"/> event.
		/// </summary>
		/// <param name="e">A <see cref="GridDetailCellCreatingEventArgs"/> that contains the event data.</param>
		protected void OnDetailCellCreating(GridDetailCellCreatingEventArgs e)
			=> DetailCellCreating?.Invoke(this, e);

		/// <summary>
		/// Occurs when a new row header element is created and bound to a model object.
		/// Use this event to customize the row header element as the <see cref="FlexGrid" />
		/// scrolls in new elements.
		/// </summary>
		[Obsolete("Use DetailExpandedIconTemplate and DetailCollapsedIconTemplate instead to customize icons.")]
		public event EventHandler<GridRowHeaderLoadingEventArgs> RowHeaderLoading;

		/// <summary>
		/// Implementation of <see cref="RowHeaderLoading"/> event.
		/// Allows subclasses to customize the row header elements as they are created.
		/// </summary>
		/// <param name="e">A <see cref="GridRowHeaderLoadingEventArgs"/> with the event data.</param>
		protected internal void OnRowHeaderLoading(GridRowHeaderLoadingEventArgs e)
			=> RowHeaderLoading?.Invoke(this, e);

		/// <summary>
		/// The TextView is only a default; DetailCellCreating handlers may replace Content, and
		/// whatever they leave is returned.
		/// </summary>
		internal global::Android.Views.View CreateDetails(GridRow row)
		{
			global::Android.Views.View content = null;
			if(content == null)
			{
				content = new global::Android.Widget.TextView(this.Grid.Context);
			}

			var e = new GridDetailCellCreatingEventArgs(row, content);
			OnDetailCellCreating(e);
			return e.Content;
		}

		/// <summary>
		/// Hides the details for the specified index.
		/// </summary>
		/// <param name="index">The corresponding row index.</param>
		public void HideDetail(int index)
		{
			// Hiding a row that has no detail still creates an invisible detail row under it.
			GetOrCreateDetailRow(index).IsVisible = false;

			Grid.Refresh(GridCellType.RowHeader);
		}

		/// <summary>
		/// Shows the details for the specified index.
		/// </summary>
		/// <param name="index">The corresponding row index.</param>
		public void ShowDetail(int index)
		{
			// In single mode every other detail is hidden first so at most one stays open.
			if (DetailVisibilityMode.IsSingle())
			{
				HideAll();
			}

			var detailRow = GetOrCreateDetailRow(index);
			detailRow.IsVisible = true;

			Grid.Refresh(GridCellType.RowHeader);
		}

		private void HideAll()
		{
			// hide other rows
			foreach (var d in Grid.Rows.Where(r => r is GridDetailRow))
			{
				((GridDetailRow)d).IsVisible = false;
			}
		}

		/// <summary>
		/// Check whether details for a row is visible.
		/// </summary>
		/// <param name="index">The index of the row.</param>
		/// <returns>True if the details are visible; false otherwise.</returns>
		public bool IsDetailVisible(int index)
		{
			// An index that points at a detail row is walked back to its data row, so both report
			// the same state.
			var row = Grid.Rows[index];
			while (row is GridDetailRow)
			{
				index--;
				row = Grid.Rows[index];
			}

			// A detail row, when present, always sits directly after its data row; the bounds test
			// covers the last row.
			var drow = index + 1 < Grid.Rows.Count ? Grid.Rows[index + 1] as GridDetailRow : null;
			if (drow == null)
				return false;

			return drow.IsVisible;
		}

		/// <summary>
		/// Accepts the index of a data row or a detail row and returns the one detail row of that
		/// data row, inserting it after the data row if it is absent.
		/// </summary>
		private GridDetailRow GetOrCreateDetailRow(int index)
		{
			var row = Grid.Rows[index];
			while (row is GridDetailRow)
			{
				index--;
				row = Grid.Rows[index];
			}

			var drow = index + 1 < Grid.Rows.Count ? Grid.Rows[index + 1] as GridDetailRow : null;
			if (drow == null)
			{
				drow = new GridDetailRow(this, row);
				// New detail rows take the current default Height; changing Height later leaves
				// existing detail rows as they are.
				drow.Height = Height;
				// Inserting shifts later row indexes by one, so callers must not reuse indexes
				// taken before this call.
				Grid.Rows.Insert(index + 1, drow);

			}

			return drow;
		}

		private void RemoveAllDetails()
		{
			// Iterates backwards so RemoveAt does not shift rows still to be visited.
			for (var i = Grid.Rows.Count - 1; i >= 0; i--)
			{
				if (Grid.Rows[i] is GridDetailRow)
					Grid.Rows.RemoveAt(i);
			}
		}


		private void OnSelectionChanged(object sender, GridCellRangeEventArgs e)
		{
			if (DetailVisibilityMode.UseSelection())
			{
				// Tapping inside an open detail selects only that detail row; returning here keeps
				// the detail open instead of collapsing it.
				if (Grid.SelectedRows.Count() == 1 && Grid.SelectedRows.First() is GridDetailRow)
				{
					return;
				}
				HideAll();

				var rows = Grid.SelectedRows.Where(r => !(r is GridDetailRow));
				if (DetailVisibilityMode.IsSingle())
				{
					// In single mode only the first selected data row gets its detail shown.
					rows = rows.Take(1);
				}

				// The selection is copied first because creating detail rows inserts into
				// Grid.Rows while it is enumerated.
				foreach (var row in rows.ToArray())
				{
					GetOrCreateDetailRow(row.Index).IsVisible = true;
				}

				Grid.Refresh(GridCellType.RowHeader);
			}
		}

		private void UpdateDetailIcon()
		{
			Grid?.Refresh(GridCellType.RowHeader);
		}

		///<inherit/>
		///<exclude/>
		public FlexGridDetailProvider()
		{
		}


	}

	/// <summary>
	/// Reads the mode as flags: ExpandMultiple and Selection are tested separately, and any mode
	/// without the ExpandMultiple bit counts as single.
	/// </summary>
	internal static class GridDetailVisibilityModeEx
	{
		public static bool IsSingle(this GridDetailVisibilityMode mode)
			=> !mode.IsMultiple();

		public static bool IsMultiple(this GridDetailVisibilityMode mode)
			=> (mode & GridDetailVisibilityMode.ExpandMultiple) == GridDetailVisibilityMode.ExpandMultiple;

		public static bool UseSelection(this GridDetailVisibilityMode mode)
			=> (mode & GridDetailVisibilityMode.Selection) == GridDetailVisibilityMode.Selection;
	}
}
