using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Widget;
using C1.Android.Core;
using C1.CollectionView;

namespace C1.Android.Grid
{
    /// <summary>
    /// Represents a <see cref="C1.Android.Grid.FlexGrid"/> <see cref="C1.Android.Core.C1Behavior{FlexGrid}"/>
    /// filter all data-bound columns by a given <see cref="Filter" /> text.
    /// </summary>
    public class FullTextFilterBehavior : C1Behavior<FlexGrid>, IDependencyObject
    {
		private static TypefaceStyle DefaultHighlightFont = TypefaceStyle.Bold;

		/// <summary>
		/// Identifies the <see cref="FilterEntry"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FilterEntryProperty =
			DependencyPropertyEx.Register<FullTextFilterBehavior, global::Android.Widget.EditText>(nameof(FilterEntry), 
				(global::Android.Widget.EditText)null, null, (s, o, n) => s.OnFilterEntryChanged(o, n));

		/// <summary>
		/// Identifies the <see cref="Mode"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ModeProperty =
			DependencyPropertyEx.Register<FullTextFilterBehavior, FullTextFilterMode>(nameof(Mode),
				FullTextFilterMode.WhileTyping);

		/// <summary>
		/// Identifies the <see cref="TreatSpacesAsAndOperator"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TreatSpacesAsAndOperatorProperty =
			DependencyPropertyEx.Register<FullTextFilterBehavior, bool>(nameof(TreatSpacesAsAndOperator),
				true, null, (s, o, n) => s.UpdateFilter());

		/// <summary>
		/// Identifies the <see cref="MatchNumbers"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MatchNumbersProperty =
			DependencyPropertyEx.Register<FullTextFilterBehavior, bool>(nameof(MatchNumbers),
				false, null, (s, o, n) => s.UpdateFilter());

		/// <summary>
		/// Identifies the <see cref="MatchCase"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MatchCaseProperty =
			DependencyPropertyEx.Register<FullTextFilterBehavior, bool>(nameof(MatchCase),
				false, null, (s, o, n) => { s.UpdateFilter(); });

		/// <summary>
		/// Identifies the <see cref="MatchWholeWord"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MatchWholeWordProperty =
			DependencyPropertyEx.Register<FullTextFilterBehavior, bool>(nameof(MatchWholeWord),
				false, null, (s, o, n) => s.UpdateFilter());

		/// <summary>
		/// Identifies the <see cref="HighlightColor"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HighlightColorProperty =
			DependencyPropertyEx.Register<FullTextFilterBehavior, Color?>(nameof(HighlightColor), 
				C1.Android.Core.ColorEx.Default, null, (s, o, n) => s.UpdateFilter());

		/// <summary>
		/// Identifies the <see cref="HighlightFontAttributes"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HighlightFontAttributesProperty =
			DependencyPropertyEx.Register<FullTextFilterBehavior, global::Android.Graphics.TypefaceStyle>(nameof(HighlightFontAttributes), 
                DefaultHighlightFont, null, (s, o, n) => s.UpdateFilter());

		private FlexGrid Grid;

		///<inherit/>
		protected override void OnAttachedTo(FlexGrid grid)
		{
			base.OnAttachedTo(grid);
			this.Grid = grid;
			InitializeGrid();
		}

		///<inherit/>
		protected override void OnDetachingFrom(FlexGrid grid)
		{
			FinalizeGrid();
			this.Grid = null;
			base.OnDetachingFrom(grid);
		}

		private void InitializeGrid()
		{
			this.Grid.CellFactory = new HighlightCellFactory(this, this.Grid.CellFactory);
			this.Grid.Refresh();
		}

		private void FinalizeGrid()
		{
			this.Grid.CellFactory = this.Grid.CellFactory.InnerFactory as GridCellFactory;
			this.Grid.Refresh();
		}

		private void SetValue(DependencyProperty dp, object value)
			=> dp.SetValue(this, value, true);

		private object GetValue(DependencyProperty dp)
			=> dp.GetValue(this);

		/// <summary>
		/// Gets or sets the entry whose text is used to filter the grid.
		/// </summary>
		public global::Android.Widget.EditText FilterEntry
		{
			get { return (global::Android.Widget.EditText)GetValue(FilterEntryProperty); }
			set { SetValue(FilterEntryProperty, value); }
		}

		/// <summary>
		/// Gets or sets when the filter is applied.
		/// </summary>
		public FullTextFilterMode Mode
		{
			get { return (FullTextFilterMode)GetValue(ModeProperty); }
			set { SetValue(ModeProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value that indicates whether spaces separate terms that must all match.
		/// </summary>
		public bool TreatSpacesAsAndOperator
		{
			get { return (bool)GetValue(TreatSpacesAsAndOperatorProperty); }
			set { SetValue(TreatSpacesAsAndOperatorProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value that indicates whether numeric and date columns are included in the filter.
		/// </summary>
		public bool MatchNumbers
		{
			get { return (bool)GetValue(MatchNumbersProperty); }
			set { SetValue(MatchNumbersProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the filter is case sensitive.
		/// </summary>
		public bool MatchCase
		{
			get { return (bool)GetValue(MatchCaseProperty); }
			set { SetValue(MatchCaseProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value that indicates whether only whole words are matched.
		/// </summary>
		public bool MatchWholeWord
		{
			get { return (bool)GetValue(MatchWholeWordProperty); }
			set { SetValue(MatchWholeWordProperty, value); }
		}

		/// <summary>
		/// Gets or sets the color used to highlight matched text.
		/// </summary>
		public Color? HighlightColor
		{
			get { return (Color?)GetValue(HighlightColorProperty); }
			set { SetValue(HighlightColorProperty, value); }
		}

		/// <summary>
		/// Gets or sets the font style used to highlight matched text.
		/// </summary>
		public global::Android.Graphics.TypefaceStyle HighlightFontAttributes
		{
			get { return (global::Android.Graphics.TypefaceStyle)GetValue(HighlightFontAttributesProperty); }
			set { SetValue(HighlightFontAttributesProperty, value); }
		}

		/// <summary>
		/// Handlers are moved from the old entry to the new one so only one entry drives the
		/// filter; existing text is applied right away.
		/// </summary>
		private async void OnFilterEntryChanged(EditText o, EditText n)
		{
			if (o != null)
			{
				o.TextChanged -= OnFilterEntryTextChanged;
				o.EditorAction -= OnFilterEntryCompleted;
			}

			if (n != null)
			{
				n.TextChanged += OnFilterEntryTextChanged;
				n.EditorAction += OnFilterEntryCompleted;

				if (!string.IsNullOrWhiteSpace(n.GetText()) && Grid != null)
				{
					await FilterBy(Grid.CollectionView, n.GetText());
				}
			}
		}

		private async void OnFilterEntryCompleted(object sender, EventArgs e)
		{
			try
			{
				// Grid is null once detached, so late editor actions are ignored.
				if (Mode == FullTextFilterMode.WhenCompleted && Grid != null)
				{
					await FilterBy(Grid.CollectionView, FilterEntry.GetText());
				}
			}
			catch { }
		}

		private async void OnFilterEntryTextChanged(object sender, EventArgs e)
		{
			if (Mode == FullTextFilterMode.WhileTyping && Grid != null)
			{
				try
				{
					// The text is captured, then 300 ms later it is compared with the current
					// text; only the last keystroke in a burst applies the filter.
					var filterString = FilterEntry.GetText();
					await Task.Delay(300);

					// The semaphore serialises filter runs so overlapping keystrokes cannot apply
					// filters out of order.
					await _semaphore.WaitAsync();

					if (filterString == FilterEntry.GetText())
						await FilterBy(Grid.CollectionView, filterString);
				}
				catch { }
				finally
				{
					// Release runs even when an exception is swallowed, so later keystrokes are
					// not blocked.
					_semaphore.Release();
				}
			}
		}

		async void UpdateFilter()
		{
			if (Grid?.CollectionView == null)
				return;

			await FilterBy(Grid?.CollectionView, FilterEntry?.GetText());
		}

		private async Task FilterBy(ICollectionView<object> collectionView, string query)
		{
			var columns = new List<string>();

			// The column list is rebuilt on every call, so MatchNumbers changes and column changes
			// apply on the next filter.
			foreach (var c in Grid.Columns)
			{
				try
				{
					var type = c.DataType;
					// Strings and enums always qualify; numbers and dates only when MatchNumbers
					// is set.
					if (type == typeof(string) ||
						(type.IsNumeric() && MatchNumbers) ||
						(type == typeof(DateTime) && MatchNumbers) ||
						type.GetTypeInfo().IsEnum)
					{
						columns.Add(c.Binding);
					}
				}
				catch { };
			}

			var filter = FilterExpression.FromString(query, columns.ToArray(), TreatSpacesAsAndOperator, MatchCase, MatchWholeWord);
			await collectionView.FilterAsync(filter);
		}
		/// <summary>
		/// Allows one filter at a time; shared by every while-typing keystroke.
		/// </summary>
		private SemaphoreSlim _semaphore = new SemaphoreSlim(1);
	}
}
