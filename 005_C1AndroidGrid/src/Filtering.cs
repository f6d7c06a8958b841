/*
 * Implements a filter row in the grid. Data cells hold text entries and the row and top-left
 * header cells hold an icon, or a progress bar while a filter runs. Each edit updates a dictionary
 * of filter text keyed by column binding. After a delay, the filter is applied only if that
 * dictionary is unchanged. The applied filter joins one case- and word-aware "contains" test per
 * column with AND, and a semaphore keeps one run at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using C1.Android.Core;
using C1.CollectionView;
using Android.Views;
using Android.Widget;

namespace C1.Android.Grid
{
    public enum FullTextFilterMode
	{
		/// <summary>
		/// The filter is updated as the user types in a cell.
		/// </summary>
		WhileTyping = 0,

		/// <summary>
		/// The filter is updated when the user completes typing in a cell, either by pressing Enter or
		/// by focusing another cell.
		/// </summary>
		WhenCompleted = 1,
	}
	
	internal class GridFilterRow : GridRow
	{
		public bool MatchCase { get; set; }

		public bool MatchWholeWord { get; set; }

		public bool IsFiltering { get; private set; }

		public string Placeholder { get; set; }

		/// <summary>
		/// Keyed by GridColumn.Binding; blank text removes the key, so only columns with text take
		/// part in the filter.
		/// </summary>
		Dictionary<string, string> Filters { get; set; } = new Dictionary<string, string>();

		/// <summary>
		/// Debounce window: a change is applied only if no other edit lands within this time.
		/// </summary>
		public TimeSpan Delay { get; set; } = TimeSpan.FromMilliseconds(400);
		System.Threading.SemaphoreSlim _semaphore = new System.Threading.SemaphoreSlim(1);

		protected internal override object GetCellContentType(GridCellType cellType, GridColumn col)
		{
			// Header cells switch to a progress bar while IsFiltering is true; PerformFiltering
			// refreshes them to pick this up.
			if (cellType == GridCellType.RowHeader || cellType == GridCellType.TopLeft)
			{
				if (IsFiltering)
					return typeof(ProgressBar);
				return typeof(C1PathIcon);
			}
			return typeof(FilterEntry);
		}

		protected internal override View CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
		{
			if (cellContentType as Type == typeof(ProgressBar))
				return new ProgressBar(Grid.Context);
			if(cellContentType as Type == typeof(C1PathIcon))
			{
				var icon = new C1PathIcon(Grid.Context);
				icon.SetRenderSize(Grid.Context.ConvertDipsToPixels(15), Grid.Context.ConvertDipsToPixels(15));
				// Vector path data drawn at 15 dip square.
				icon.Data = "M246.744,13.984c-1.238-2.626-3.881-4.301-6.784-4.301H7.5c-2.903,0-5.545,1.675-6.784,4.301\r\n    c-1.238,2.626-0.85,5.73,0.997,7.97l89.361,108.384v99.94c0,2.595,1.341,5.005,3.545,6.373c1.208,0.749,2.579,1.127,3.955,1.127\r\n    c1.137,0,2.278-0.259,3.33-0.78l50.208-24.885c2.551-1.264,4.165-3.863,4.169-6.71l0.098-75.062l89.366-108.388\r\n    C247.593,19.714,247.982,16.609,246.744,13.984z M143.097,122.873c-1.105,1.34-1.711,3.023-1.713,4.761l-0.096,73.103\r\n    l-35.213,17.453v-90.546c0-1.741-0.605-3.428-1.713-4.771L23.404,24.682h200.651L143.097,122.873z";
				return icon;
			}
			var entry = new FilterEntry(Grid.Context);
			entry.SetBackground(ColorEx.Transparent);
			return entry;
		}

		protected internal override void BindCellContent(View cellContent, GridCellType cellType, GridColumn col)
		{
			if (cellContent is FilterEntry entry)
			{
				entry.Column = col;
				entry.SetPadding(Grid.CellPadding);
				var text = "";
				// With no stored filter, TryGetValue sets text to null, so a recycled entry shows
				// empty rather than an old value.
				Filters.TryGetValue(col.Binding, out text);
				entry.Text = text;
				// Attached on bind and detached in UnbindCellContent, so a recycled entry never
				// carries a handler for an old cell.
				entry.TextChanged += OnTextChanged;
			}
			else
				base.BindCellContent(cellContent, cellType, col);
		}

		protected internal override void UnbindCellContent(View cellContent, GridCellType cellType, GridColumn col)
		{
			// FilterEntry derives from EditText, so filter entries take this branch.
			if (cellContent is EditText entry)
				entry.TextChanged -= OnTextChanged;
			else
				base.UnbindCellContent(cellContent, cellType, col);
		}

		async void OnTextChanged(object sender, EventArgs e)
		{
			var entry = sender as FilterEntry;
			var col = entry.Column;
			var text = entry.Text;
			if (string.IsNullOrWhiteSpace(text))
				Filters.Remove(col.Binding);
			else
				Filters[col.Binding] = text;

			await PerformFiltering();
		}

		private async Task PerformFiltering()
		{
			try
			{
				// Snapshot for the debounce: typing "a" then "ab" within the delay gives the first
				// call {Name:"a"} against current {Name:"ab"}, so only the second call filters.
				var filters = Filters.ToArray();
				await Task.Delay(Delay);
				await _semaphore.WaitAsync();
				// KeyValuePair equality compares both key and value, so any edited or removed
				// column skips this run.
				if (filters.SequenceEqual(Filters.ToArray()))
				{
					var filter = FilterExpression.Combine(FilterCombination.And,
						Filters.Select(f => new FilterTextExpression(f.Key, FilterOperation.Contains, f.Value, MatchCase, MatchWholeWord)).ToArray());
					IsFiltering = true;
					Grid.Refresh(GridCellType.RowHeader, new GridCellRange(Index, 0));
					await Grid.CollectionView.FilterAsync(filter);
				}
			}
			catch { }
			finally
			{
				// Runs on success, skip or error, so the header always reverts to the icon.
				IsFiltering = false;
				Grid.Refresh(GridCellType.RowHeader, new GridCellRange(Index, 0));
				_semaphore.Release();
			}
		}
	}

	internal class FilterEntry : EditText
	{
		public FilterEntry(global::Android.Content.Context context) : base (context)
		{
		}

		public GridColumn Column { get; set; }
	}
}
