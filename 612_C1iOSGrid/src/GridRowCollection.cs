/*
 * Row collection that links each added row back to itself and its grid, and resolves effective row
 * sizes: a value set here wins, otherwise the grid's row settings apply when this is the grid's
 * Rows collection, else fixed fallbacks.
 */
namespace C1.iOS.Grid
{
	public class GridRowCollection : GridRowColCollection<GridRow>
	{
		internal FlexGrid Grid { get; private set; }

		internal GridRowCollection (FlexGrid grid)
		{
			Grid = grid;
		}

		protected override void InsertItem (int index, GridRow item)
		{
			// Sets the row's back-reference before the base does its index bookkeeping.
			item.Rows = this;
			base.InsertItem (index, item);
		}

		protected override void SetItem (int index, GridRow item)
		{
			item.Rows = this;
			base.SetItem (index, item);
		}

		private GridLength? _defaultGroupSize;
		public GridLength? DefaultGroupSize
		{
			get { return _defaultGroupSize; }
			set
			{
				_defaultGroupSize = value;
				OnPropertyChanged();
			}
		}

		internal GridLength ActualDefaultSize
		{
			get
			{
				// Example: with no DefaultSize and not the grid's Rows collection, the default
				// height is 38.
				return DefaultSize ?? ((Grid != null && this == Grid.Rows) ? Grid.ActualDefaultRowHeight : new GridLength(38));
			}
		}

		internal GridLength ActualDefaultGroupSize
		{
			get
			{
                return DefaultGroupSize ?? Grid.ActualDefaultGroupRowHeight;
			}
		}

		internal double ActualMinSize
		{
			get
			{
				return (MinSize >= 0) ? MinSize : ((Grid != null && this == Grid.Rows) ? Grid.ActualMinRowHeight : 0);
			}
		}

		internal double ActualMaxSize
		{
			get
			{
				return (MaxSize >= 0) ? MaxSize : ((Grid != null && this == Grid.Rows) ? Grid.ActualMaxRowHeight : double.PositiveInfinity);
			}
		}
	}
}
