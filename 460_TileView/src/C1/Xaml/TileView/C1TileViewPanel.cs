/*
 * Lays out the tiles of its owning C1TileView, either as a grid of equal cells when no item is
 * maximized or as one scrolling strip of minimized tiles beside a maximized item's border.
 * MeasureOverride reads the owner's ScrollViewer, resolves the grid size and the visible rank
 * range, realizes containers through Generate, drops containers outside that range, and sizes the
 * private scroll bar. ArrangeOverride then places each container from those fields and animates
 * moves from each item's LastFinalRect. ScrollViewer, scroll bar and drag handlers feed back
 * through SetOffset or Ranking changes followed by a new measure, so layout always runs measure
 * then arrange from the same shared fields.
 */
using C1.Xaml;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml.TileView
{
	/// <summary>
	/// Panel whose children are the scroll bar at index 0 followed by realized C1TileViewItem
	/// containers; visible items are picked by rank from the owner's Ranking, not by raw item
	/// index.
	/// </summary>
	public sealed class C1TileViewPanel : C1ListViewerPanel
	{
		/// <summary>
		/// Backs Orientation with a default of Vertical; the panel's own layout uses
		/// CalculatedDock, not this value.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(global::Windows.UI.Xaml.Controls.Orientation), typeof(C1TileViewPanel), new PropertyMetadata(global::Windows.UI.Xaml.Controls.Orientation.Vertical));

		/// <summary>
		/// Exposes the base removal to the assembly; MeasureOverride prunes containers one at a
		/// time through it.
		/// </summary>
		internal void RemoveInternalChildRange(int index, int range)
		{
			base.RemoveInternalChildRange(index, range);
		}

		/// <summary>
		/// Grid columns resolved in MeasureOverride from the owner's Columns and Rows;
		/// ArrangeOverride reuses it to map a rank to a cell.
		/// </summary>
		int ComputedColumns;
		/// <summary>
		/// Grid rows resolved together with ComputedColumns.
		/// </summary>
		int ComputedRows;
		/// <summary>
		/// Owner's MinimizedItemsPosition, with Left folded to Top and Right folded to Bottom while
		/// nothing is maximized, so grid mode only ever uses a Top or Bottom dock.
		/// </summary>
		Dock CalculatedDock;
		/// <summary>
		/// Requested first rank, set only through SetOffset; MeasureOverride clamps it and, in grid
		/// mode, recomputes the range from the ScrollViewer offset.
		/// </summary>
		int Offset;
		/// <summary>
		/// Number of items that fit in the view; MeasureOverride sets it and SetOffset and the
		/// scroll bar read it.
		/// </summary>
		int ViewportSize;

		/// <summary>
		/// First rank realized by the last measure; ArrangeOverride positions cells relative to it
		/// and the scroll bar handler steps from it.
		/// </summary>
		private int _firstVisibleItemRank = 0;

		/// <summary>
		/// Private scroll bar kept as child 0; ArrangeOverride's item loop starts at index 1
		/// because of that position.
		/// </summary>
		ScrollBar scrollBar;

		/// <summary>
		/// Finds the root of the owner's visual tree, takes the pointer position relative to that
		/// root, hit-tests the owner there and yields the topmost hit followed by each visual
		/// ancestor, nearest first.
		/// </summary>
		private IEnumerable<UIElement> UnderMouse(C1DragEventArgs e)
		{
			C1TileView owner = GetItemsOwner();
			DependencyObject obj = owner;
			for (DependencyObject d = owner; d != null;
				d = VisualTreeHelper.GetParent(d))
			{
				obj = d;
			}
			UIElement source = obj as UIElement;
			Point position = ((GaldaZoEventArgs)e).GetPosition(source);
			// Only the topmost hit is used; when nothing is hit the sequence is empty.
			UIElement element = UIElementEx.HitTestProjectionWorkaround(owner, position).FirstOrDefault();
			if (element != null)
			{
				UIElement element2 = element;
				while (element2 != null)
				{
					yield return element2;
					element2 = VisualTreeHelper.GetParent(element2) as UIElement;
				}
			}
		}

		/// <summary>
		/// Returns the collection a reorder may edit: null when UpdateSourceCollection is off, the
		/// Items collection when no ItemsSource is set, otherwise the ItemsSource only if it is an
		/// IList&lt;object&gt; that raises change notifications and is not read-only.
		/// </summary>
		private IList<object> GetListForUpdate()
		{
			IList<object> list = null;
			if (!tileview.UpdateSourceCollection)
			{
				list = null;
			}
			else if (tileview.ItemsSource == null)
			{
				list = tileview.Items;
			}
			else
			{
				list = tileview.ItemsSource as IList<object>;
				if (list != null)
				{
					if (!(list is INotifyCollectionChanged))
					{
						// A list that raises no change notifications would not tell the control
						// about the move, so it is rejected.
						list = null;
					}
					else if (list.IsReadOnly)
					{
						list = null;
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Occours when horizontal snap points are changed
		/// </summary>
		public event EventHandler<object> HorizontalSnapPointsChanged;

		/// <summary>
		/// Occours when vertical snap points are changed
		/// </summary>
		public event EventHandler<object> VerticalSnapPointsChanged;

		/// <summary>
		/// Gets Orientation value used by ScrollViewer to enables snap points
		/// </summary>
		public global::Windows.UI.Xaml.Controls.Orientation Orientation
		{
			get
			{
				return (global::Windows.UI.Xaml.Controls.Orientation)GetValue(OrientationProperty);
			}
			set
			{
				SetValue(OrientationProperty, value);
			}
		}

		/// <summary>
		/// Determines if the horizontal snap points are regular
		/// </summary>
		public bool AreHorizontalSnapPointsRegular
		{
			get
			{
				// Always false, so a ScrollViewer asks for irregular snap points through
				// GetIrregularSnapPoints.
				return false;
			}
		}

		/// <summary>
		/// Determines if the vertical snap points are regular
		/// </summary>
		public bool AreVerticalSnapPointsRegular
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Provides the irregular snap points for specified orientation and SnapPointsAlignment
		/// </summary>
		public IReadOnlyList<float> GetIrregularSnapPoints(global::Windows.UI.Xaml.Controls.Orientation orientation, SnapPointsAlignment alignment)
		{
			// Only horizontal snap points are provided; vertical requests get an empty list.
			if (orientation == global::Windows.UI.Xaml.Controls.Orientation.Vertical)
			{
				return new float[0];
			}

			// Child 0 is the scroll bar, so it is not counted; with one or no container there are
			// no points.
			var childrenCount = base.Children.Count - 1;

			if (childrenCount <= 0)
			{
				return new float[0];
			}

			// For 4 children (3 tiles) and a horizontal offset H, Near gives -H, 50, 100, Center
			// adds 50 to each and Far adds 100, so points after the first are fixed 50-unit steps
			// rather than measured tile edges.
			float[] potitions = new float[childrenCount];
			float[] mid = new float[childrenCount];
			float[] far = new float[childrenCount];

			float snapPointPositionDelta = 50;

			C1TileView owner = this.GetItemsOwner();

			for (var i = 0; i < childrenCount; i++)
			{
				if (i == 0)
				{
					potitions[i] = -(float)owner.ScrollViewer.HorizontalOffset; // the beginning
				}
				else
				{
					potitions[i] = i * snapPointPositionDelta;
				}

				mid[i] = potitions[i] + snapPointPositionDelta; // position + delta
				far[i] = mid[i] + snapPointPositionDelta; // position + delta + delta
			}

			switch (alignment)
			{
			case SnapPointsAlignment.Near:
				// return points in the beginning of the items
				return potitions;
			case SnapPointsAlignment.Center:
				// return items in the middle of the items
				return mid;
			default:
				// return items in the end of the items
				return far;
			}
		}

		/// <summary>
		/// Provides the regular snap points for specified orientation and SnapPointsAlignment
		/// </summary>
		public float GetRegularSnapPoints(global::Windows.UI.Xaml.Controls.Orientation orientation, SnapPointsAlignment alignment, out float offset)
		{
			// not used
			offset = 0;
			// Irregular snap points are advertised, so this returns a fixed spacing of 1 with
			// offset 0.
			return 1f;
		}

		/// <summary>
		/// Vector change callback that only routes into the snap point notification path.
		/// </summary>
		private void items_changed(IObservableVector<object> sender, IVectorChangedEventArgs @event)
		{
			OnItemsChanged();
		}

		private void OnItemsChanged()
		{
			OnSnapPointsChanged();
		}

		/// <summary>
		/// Raises both snap point events so a listening ScrollViewer asks again for
		/// GetIrregularSnapPoints.
		/// </summary>
		private void OnSnapPointsChanged()
		{
			if (VerticalSnapPointsChanged != null)
			{
				VerticalSnapPointsChanged(this, new RoutedEventArgs());
			}
			if (HorizontalSnapPointsChanged != null)
			{
				HorizontalSnapPointsChanged(this, new RoutedEventArgs());
			}
		}

		/// <summary>
		/// Turns a ScrollViewer view change into a first-rank offset; the local doubles here hide
		/// the fields of the same name.
		/// </summary>
		private void ScrollViewer_ViewChanged(object sender, ScrollViewerViewChangedEventArgs e)
		{
			C1TileView tileView = this.GetItemsOwner();
			// With fewer than two items there is nothing to scroll between.
			if (tileView == null || tileView.Items.Count < 2)
			{
				return;
			}
			// In grid mode the visible range comes straight from the ScrollViewer offset in
			// MeasureOverride, so a new measure is enough.
			if (tileView.MaximizedItem == null)
			{
				this.InvalidateMeasure();
			}
			double ViewportSize = 0.0;
			double Offset = 0.0;
			double ExtentSize = 0.0;
			ScrollViewer owner = (ScrollViewer)sender;
			// A dock with Horizontal orientation stacks along the vertical axis, so heights and
			// the vertical offset are read; otherwise widths and the horizontal offset.
			if (DockExtensions.GetOrientation(this.CalculatedDock) == global::Windows.UI.Xaml.Controls.Orientation.Horizontal)
			{
				ViewportSize = owner.ViewportHeight;
				Offset = owner.VerticalOffset;
				ExtentSize = owner.ExtentHeight;
			}
			else
			{
				ViewportSize = owner.ViewportWidth;
				Offset = owner.HorizontalOffset;
				ExtentSize = owner.ExtentWidth;
			}
			// The maximized item is not part of the scrolling strip, so it is left out of the
			// per-item length.
			int count = tileView.Items.Count;
			if (tileView.MaximizedItem != null)
			{
				count--;
			}
			// Length per item as an even share of the extent; with extent 1000 and 5 items it is
			// 200, so an offset of 450 gives first index 2 and a snapped offset of 400.
			double itemLength = ExtentSize / (double)count;
			int firstIndex = (ViewportSize != 0.0) ? ((int)global::System.Math.Floor(Offset / itemLength)) : 0;
			if (tileView.MaximizedItem != null)
			{
				double snappedOffset = (double)firstIndex * itemLength;
				// At the end of the extent the index is shifted by two, backward when the
				// maximized item is last and forward otherwise, as long as the index is below
				// count minus 2.
				if (Offset + ViewportSize >= ExtentSize)
				{
					if (firstIndex < tileView.Items.Count - 2)
					{
						if (tileView.MaximizedIndex == tileView.Items.Count - 1)
						{
							firstIndex -= 2;
						}
						else
						{
							firstIndex += 2;
						}
					}
				}
				else if (!e.IsIntermediate && Offset != snappedOffset)
				{
					if (DockExtensions.GetOrientation(this.CalculatedDock) == global::Windows.UI.Xaml.Controls.Orientation.Horizontal)
					{
						owner.ScrollToVerticalOffset(snappedOffset);
					}
					else
					{
						owner.ScrollToHorizontalOffset(snappedOffset);
					}
					return;
				}
			}
			this.SetOffset(firstIndex);
		}

		/// <summary>
		/// Realizes or reuses the container for an item index, adds it as a child when newly
		/// realized or missing, and prepares it once; every measure path gets containers through
		/// here.
		/// </summary>
		private C1TileViewItem Generate(int index)
		{
			GeneratorPosition position = base.ItemContainerGenerator.GeneratorPositionFromIndex(index);
			bool newlyRealized;
			base.ItemContainerGenerator.StartAt(position, GeneratorDirection.Forward, true);
			C1TileViewItem item = (C1TileViewItem)base.ItemContainerGenerator.GenerateNext(out newlyRealized);
			// A recycled container may already be a child, and adding it twice would fail, so
			// membership is checked.
			if (newlyRealized || !base.Children.Contains(item))
			{
				base.AddInternalChild(item);
			}
			if (!item.isPrepared)
			{
				base.ItemContainerGenerator.PrepareItemContainer(item);
			}
			return item;
		}

		/// <summary>
		/// Resolves the layout mode, realizes and measures only the visible containers, removes the
		/// rest, and returns a size whose length along the scrolling axis covers all items, so the
		/// owner's ScrollViewer gets a full extent.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			C1TileView tileview = GetItemsOwner();
			// The owner keeps a reference to this panel; the drag code and the maximized branch
			// below read children through it.
			tileview.Panel = this;
			ScrollViewer owner = tileview.ScrollViewer;
			UIElementCollection children = base.Children;
			CalculatedDock = tileview.MinimizedItemsPosition;
			Orientation orientation = DockExtensions.GetOrientation(CalculatedDock);
			if (_firstMeasure)
			{
				_firstMeasure = false;
				OnItemsChanged();
			}
			if (tileview.MaximizedItem == null)
			{
				if (CalculatedDock == Dock.Left)
				{
					CalculatedDock = Dock.Top;
				}
				else if (CalculatedDock == Dock.Right)
				{
					CalculatedDock = Dock.Bottom;
				}
			}
			// Records the viewport length on the stacking axis; ArrangeOverride compares it with
			// the current value and measures again when it has changed.
			_lastVPH = ((DockExtensions.GetOrientation(CalculatedDock) == Orientation.Horizontal) ? tileview.ScrollViewer.ViewportHeight : tileview.ScrollViewer.ViewportWidth);
			// The incoming constraint is replaced by the ScrollViewer viewport, so tiles are sized
			// to the visible area whatever size the parent offers.
			if (DockExtensions.GetOrientation(CalculatedDock) == Orientation.Horizontal)
			{
				availableSize.Height = _lastVPH;
				availableSize.Width = tileview.ScrollViewer.ViewportWidth;
			}
			else
			{
				availableSize.Width = _lastVPH;
				availableSize.Height = tileview.ScrollViewer.ViewportHeight;
			}
			// The scroll bar follows the owner's style and brushes through bindings set again on
			// each measure.
			scrollBar.SetBinding(FrameworkElement.StyleProperty, new Binding().From(tileview, x => x.ScrollBarStyle, null));
			scrollBar.SetBinding(Control.BackgroundProperty, new Binding().From(tileview, x => x.Background, null));
			scrollBar.SetBinding(Control.ForegroundProperty, new Binding().From(tileview, x => x.Foreground, null));
			scrollBar.SetBinding(Control.BorderBrushProperty, new Binding().From(tileview, x => x.BorderBrush, null));
			scrollBar.SetBinding(ClearStyleExtensions.MouseOverBrushProperty, new Binding().From(tileview, x => x.MouseOverBrush, null));
			scrollBar.SetBinding(ClearStyleExtensions.PressedBrushProperty, new Binding().From(tileview, x => x.PressedBrush, null));
			// Inserted at index 0 so container indices start at 1, as ArrangeOverride expects.
			if (!base.Children.Contains(scrollBar))
			{
				scrollBar.Visibility = global::Windows.UI.Xaml.Visibility.Collapsed;
				base.Children.Insert(0, scrollBar);
			}
			// The scroll bar runs across the docking orientation, in the direction the tiles
			// scroll.
			scrollBar.Orientation = DockExtensions.GetOrientation(CalculatedDock).Opposite();
			bool needsScrolling = false;
			if (tileview.ScrollBarVisibility == ScrollBarVisibility.Visible)
			{
				needsScrolling = true;
			}
			if (tileview.ScrollBarVisibility == ScrollBarVisibility.Auto && Offset > 0)
			{
				needsScrolling = true;
			}
			if (tileview.Items.Count == 0)
			{
				if (tileview.ScrollBarVisibility == ScrollBarVisibility.Auto)
				{
					needsScrolling = false;
				}
				_firstVisibleItemRank = 0;
			}
			else
			{
				ComputedColumns = tileview.Columns;
				ComputedRows = tileview.Rows;
				// With neither dimension set, the grid is near square: for 10 items the square
				// root gives 3, 3x3 is short so rows become 4, and 4x3 holds all 10.
				if (ComputedRows <= 0 && ComputedColumns <= 0)
				{
					ComputedRows = (int)global::System.Math.Sqrt((double)tileview.Items.Count);
					ComputedColumns = ComputedRows;
					if (ComputedRows * ComputedColumns < tileview.Items.Count)
					{
						ComputedRows++;
					}
					if (ComputedRows * ComputedColumns < tileview.Items.Count)
					{
						ComputedColumns++;
					}
				}
				else if (ComputedRows <= 0 && 0 < ComputedColumns)
				{
					// Ceiling division; 10 items with 3 columns give (10 + 2) / 3 = 4 rows.
					ComputedRows = (tileview.Items.Count + (ComputedColumns - 1)) / ComputedColumns;
				}
				else if (0 < ComputedRows && ComputedColumns <= 0)
				{
					ComputedColumns = (tileview.Items.Count + (ComputedRows - 1)) / ComputedRows;
				}
				// Starting rank from the requested offset, clamped to the last item and, in grid
				// mode, rounded down to the start of a row or column.
				_firstVisibleItemRank = Offset;
				if (_firstVisibleItemRank >= tileview.Items.Count)
				{
					_firstVisibleItemRank = tileview.Items.Count - 1;
				}
				if (tileview.MaximizedItem == null)
				{
					if (orientation == Orientation.Horizontal)
					{
						_firstVisibleItemRank = _firstVisibleItemRank / ComputedColumns * ComputedColumns;
					}
					else
					{
						_firstVisibleItemRank = _firstVisibleItemRank / ComputedRows * ComputedRows;
					}
				}
			}
			Size maxItemSize = default(Size);
			double len = 0.0;
			int lastVisibleItemRank = 0;
			double avgItemSize = 0.0;
			if (tileview.Items.Count == 0)
			{
				ViewportSize = 0;
			}
			else if (tileview.MaximizedItem == null)
			{
				// In grid mode one screen holds rows times columns items.
				ViewportSize = ComputedRows * ComputedColumns;
				if (orientation == Orientation.Horizontal)
				{
					// The first rank follows the scroll position in whole screens: an offset of
					// 150 in a 300-high viewport with 12 cells per screen gives 6, then rounded
					// down to a multiple of the column count.
					_firstVisibleItemRank = ((owner.ViewportHeight == 0.0) ? 0 : ((int)global::System.Math.Round(owner.VerticalOffset / owner.ViewportHeight * (double)ViewportSize)));
					_firstVisibleItemRank = _firstVisibleItemRank / ComputedColumns * ComputedColumns;
				}
				else
				{
					_firstVisibleItemRank = ((owner.ViewportWidth == 0.0) ? 0 : ((int)global::System.Math.Round(owner.HorizontalOffset / owner.ViewportWidth * (double)ViewportSize)));
					_firstVisibleItemRank = _firstVisibleItemRank / ComputedRows * ComputedRows;
				}
				if (_firstVisibleItemRank < 0)
				{
					_firstVisibleItemRank = 0;
				}
				// Last rank of a full screen, clamped so a partial final screen stops at the last
				// item.
				lastVisibleItemRank = _firstVisibleItemRank + ViewportSize - 1;
				if (lastVisibleItemRank >= tileview.Items.Count)
				{
					lastVisibleItemRank = tileview.Items.Count - 1;
				}
				needsScrolling = false;
				if (tileview.ScrollBarVisibility == ScrollBarVisibility.Auto)
				{
					needsScrolling = tileview.Items.Count > ViewportSize;
				}
				if (needsScrolling)
				{
					scrollBar.Measure(availableSize);
				}
				else
				{
					scrollBar.Measure(default(Size));
				}
				// Each visible cell gets an equal share of the viewport, floored, after
				// subtracting the scroll bar from the cross dimension.
				for (int j = _firstVisibleItemRank; j <= lastVisibleItemRank; j++)
				{
					C1TileViewItem child = Generate(tileview.Ranking.IndexFromRank(j));
					if (orientation == Orientation.Horizontal)
					{
						child.Measure(new Size(global::System.Math.Floor((availableSize.Width - scrollBar.DesiredSize.Width) / (double)ComputedColumns), global::System.Math.Floor(availableSize.Height / (double)ComputedRows)));
					}
					else
					{
						child.Measure(new Size(global::System.Math.Floor(availableSize.Width / (double)ComputedColumns), global::System.Math.Floor((availableSize.Height - scrollBar.DesiredSize.Height) / (double)ComputedRows)));
					}
				}
			}
			else
			{
				// Strip mode: tiles other than the maximized one are measured unconstrained and
				// stacked until their total length passes the strip length, filling backwards if
				// the end is reached first.
				bool startFromEnd = false;
				int index = tileview.Ranking.RankFromIndex(tileview.MaximizedIndex);
				// When the maximized item sits before the range, the range start moves by one
				// because that rank takes no space in the strip.
				if (index < _firstVisibleItemRank && _firstVisibleItemRank != tileview.Items.Count - 1)
				{
					_firstVisibleItemRank++;
				}
				for (int i = _firstVisibleItemRank; i < tileview.Items.Count; i++)
				{
					if (i == index)
					{
						if (i == tileview.Items.Count - 1)
						{
							lastVisibleItemRank = i - 1;
							startFromEnd = true;
						}
					}
					else
					{
						C1TileViewItem child2 = Generate(tileview.Ranking.IndexFromRank(i));
						child2.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
						if (orientation == Orientation.Horizontal)
						{
							len += child2.DesiredSize.Height;
						}
						else
						{
							len += child2.DesiredSize.Width;
						}
						// The strip length is captured once from the available size and kept on
						// the owner for later measures.
						if (tileview._maxLength == 0.0)
						{
							if (orientation == Orientation.Horizontal)
							{
								tileview._maxLength = availableSize.Height;
							}
							else
							{
								tileview._maxLength = availableSize.Width;
							}
						}
						// The tile that overflows is still included, so a partly visible tile at
						// the edge is realized.
						if (len > tileview._maxLength)
						{
							if (lastVisibleItemRank == index)
							{
								lastVisibleItemRank = index - 1;
							}
							lastVisibleItemRank = i;
							if (lastVisibleItemRank >= 0)
							{
								break;
							}
							lastVisibleItemRank = 0;
							break;
						}
						// The end of the strip is reached at the last rank, or at the second to
						// last when the maximized item is last; the remaining space is then filled
						// from earlier ranks.
						if (i == tileview.Items.Count - 1 || (index == tileview.Items.Count - 1 && i == tileview.Items.Count - 2))
						{
							lastVisibleItemRank = i;
							startFromEnd = true;
							break;
						}
					}
				}
				// Despite its name this holds an estimated total strip length: the average
				// measured length times the count of non-maximized items; 300 over 3 measured
				// tiles with 7 items gives 100 x 6 = 600.
				avgItemSize = (tileview.Items.Count >= 2) ? (len / (double)(lastVisibleItemRank - _firstVisibleItemRank + (((index < _firstVisibleItemRank) || (index > lastVisibleItemRank)) ? 1 : 0)) * (double)(tileview.Items.Count - 1)) : 0;
				if (startFromEnd)
				{
					// Walks back from the rank before the current start, skipping the maximized
					// rank, until the accumulated length passes the available length or rank 0 is
					// reached.
					for (int i2 = _firstVisibleItemRank - 1; i2 > -1; i2--)
					{
						if (i2 == index)
						{
							continue;
						}
						C1TileViewItem element2 = Generate(tileview.Ranking.IndexFromRank(i2));
						element2.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
						if (orientation == Orientation.Horizontal)
						{
							len += element2.DesiredSize.Height;
						}
						else
						{
							len += element2.DesiredSize.Width;
						}
						if ((DockExtensions.GetOrientation(CalculatedDock) == Orientation.Horizontal && len > availableSize.Height) ||
							(DockExtensions.GetOrientation(CalculatedDock) == Orientation.Vertical && len > availableSize.Width))
						{
							_firstVisibleItemRank = i2 + 1;
							if (lastVisibleItemRank != index)
							{
								break;
							}
							lastVisibleItemRank = index + 1;
							break;
						}
						if (i2 == 0)
						{
							_firstVisibleItemRank = 0;
							break;
						}
					}
				}
				double itemOffset = 0.0;
				// The strip's cross size is the largest width (Horizontal) or height (Vertical)
				// among children not hosted in a Border, which leaves out the child placed in
				// MaxItemBorder.
				tileview.MaxItemLength = 0.0;
				if (tileview.MaximizedItem != null)
				{
					for (int i3 = 0; i3 < base.Children.Count; i3++)
					{
						C1TileViewItem item = base.Children[i3] as C1TileViewItem;
						if (item != null && !(item.Parent is Border))
						{
							C1TileViewItem panelItem = tileview.Panel.Children[i3] as C1TileViewItem;
							Size desiredSize = panelItem.DesiredSize;
							if (orientation == Orientation.Horizontal)
							{
								if (desiredSize.Width > tileview.MaxItemLength)
								{
									tileview.MaxItemLength = desiredSize.Width;
								}
							}
							else if (desiredSize.Height > tileview.MaxItemLength)
							{
								tileview.MaxItemLength = desiredSize.Height;
							}
						}
					}
				}
				// Stacks the visible strip tiles: each Offset is the summed length of the tiles
				// before it, which ArrangeOverride uses as the tile position.
				for (int i4 = _firstVisibleItemRank; i4 <= lastVisibleItemRank; i4++)
				{
					if (i4 != index)
					{
						C1TileViewItem element3 = Generate(tileview.Ranking.IndexFromRank(i4));
						element3.Offset = itemOffset;
						if (DockExtensions.GetOrientation(CalculatedDock) == Orientation.Horizontal)
						{
							itemOffset += element3.DesiredSize.Height;
						}
						else
						{
							itemOffset += element3.DesiredSize.Width;
						}
						Size desiredSize2 = element3.DesiredSize;
						if (maxItemSize.Width < desiredSize2.Width)
						{
							maxItemSize.Width = desiredSize2.Width;
						}
						if (maxItemSize.Height < desiredSize2.Height)
						{
							maxItemSize.Height = desiredSize2.Height;
						}
					}
				}
				// The maximized item does not count as a visible strip tile when it falls inside
				// the range.
				if (index >= _firstVisibleItemRank && index <= lastVisibleItemRank)
				{
					ViewportSize = lastVisibleItemRank - _firstVisibleItemRank;
				}
				else
				{
					ViewportSize = lastVisibleItemRank - _firstVisibleItemRank + 1;
				}
				if (tileview.ScrollBarVisibility == ScrollBarVisibility.Auto)
				{
					needsScrolling = ViewportSize < tileview.Items.Count - 1;
				}
			}
			maxItemSize.Width = global::System.Math.Min(tileview.ActualWidth, global::System.Math.Ceiling(maxItemSize.Width));
			maxItemSize.Height = global::System.Math.Min(tileview.ActualHeight, global::System.Math.Ceiling(maxItemSize.Height));
			needsScrolling = false;
			if (tileview.MaximizedItem != null)
			{
				if (needsScrolling)
				{
					if (orientation == Orientation.Horizontal)
					{
						scrollBar.Measure(new Size(availableSize.Width - maxItemSize.Width, availableSize.Height));
					}
					else
					{
						scrollBar.Measure(new Size(availableSize.Width, availableSize.Height - maxItemSize.Height));
					}
				}
				else
				{
					scrollBar.Measure(default(Size));
				}
				// The maximized container is realized and marked Maximized when no container for
				// it is found or it has no owner.
				if (tileview.MaximizedIndex != -1 && tileview.MaximizedIndex < tileview.Items.Count)
				{
					C1TileViewItem elementHeader = tileview.TileViewItemFromIndex(tileview.MaximizedIndex);
					if (elementHeader == null || elementHeader.TileView == null)
					{
						elementHeader = Generate(tileview.MaximizedIndex);
						elementHeader.TiledState = TiledState.Maximized;
					}
				}
			}

			// Walks backwards so removing a child does not shift the indices still to be visited;
			// the scroll bar, the maximized container and containers in the visible rank range
			// stay, and containers whose item is gone are removed.
			for (int i = base.Children.Count - 1; i >= 0; i--)
			{
				UIElement child = children[i];
				if (child == scrollBar)
					continue;
				int index = tileview.IndexFromTileViewItem((C1TileViewItem)child);
				if (index != -1)
				{
					if (index == tileview.MaximizedIndex)
						continue;
					int rank = tileview.Ranking.RankFromIndex(index);
					if (_firstVisibleItemRank <= rank && rank <= lastVisibleItemRank)
						continue;
				}
				RemoveInternalChildRange(i, 1);
			}

			if (ComputedColumns == 0)
			{
				scrollBar.Maximum = 0;
			}
			else if (tileview.MaximizedItem == null)
			{
				if (orientation == Orientation.Horizontal)
				{
					// Scroll range in items: 10 items in 3 columns need 4 rows, or 12 cells, so
					// with 12 cells per screen the maximum is 0.
					int visibleRows = (tileview.Items.Count - 1) / ComputedColumns + 1;
					scrollBar.Maximum = (double)(visibleRows * ComputedColumns - ViewportSize);
				}
				else
				{
					int visibleColumns = (tileview.Items.Count - 1) / ComputedRows + 1;
					scrollBar.Maximum = (double)(visibleColumns * ComputedRows - ViewportSize);
				}
			}
			else
			{
				// In strip mode the range is the non-maximized items minus those visible.
				scrollBar.Maximum = (double)(tileview.Items.Count - ViewportSize - 1);
			}
			// The scroll bar works in item ranks, so its value is the first visible rank and a
			// page equals one viewport of items.
			scrollBar.ViewportSize = (ViewportSize);
			scrollBar.Value = _firstVisibleItemRank;
			scrollBar.LargeChange = (ViewportSize);
			Size helperItemSize;
			if (tileview.MaximizedItem == null)
			{
				if (DockExtensions.GetOrientation(CalculatedDock) == Orientation.Horizontal)
				{
					// In grid mode the height is the per-row share of the viewport times the total
					// row count, so the ScrollViewer extent spans every row.
					helperItemSize = new Size(maxItemSize.Width * ComputedColumns, (ComputedColumns == 0 || ComputedRows == 0) ? 0 : (((double)availableSize.Height / ComputedRows) * global::System.Math.Ceiling((double)(tileview.Items.Count) / ComputedColumns)));
				}
				else
				{
					helperItemSize = new Size((ComputedColumns == 0 || ComputedRows == 0) ? 0 : (((double)availableSize.Width / ComputedColumns) * global::System.Math.Ceiling((double)(tileview.Items.Count) / ComputedRows)), maxItemSize.Height * ComputedRows);
				}
			}
			else if (orientation == Orientation.Horizontal)
			{
				// With a maximized item and Horizontal orientation, MaxItemBorder takes the width
				// left after padding and the strip, less an explicit scroll bar width when it
				// fits, and the returned height is at least the estimated strip length.
				tileview.ScrollViewer.HorizontalScrollBarVisibility = global::Windows.UI.Xaml.Controls.ScrollBarVisibility.Hidden;
				tileview.MaxItemBorder.Height = tileview.ActualHeight;
				if (tileview.ActualWidth > tileview.MaxItemLength)
				{
					tileview.MaxItemBorder.Width = (tileview.ActualWidth - tileview.Padding.Left - tileview.Padding.Right - tileview.MaxItemLength);
				}
				else
				{
					tileview.MaxItemBorder.Width = 0;
				}
				if (tileview.ActualHeight - tileview.Padding.Top - tileview.Padding.Bottom <= 0)
				{
					tileview.MaxItemBorder.Height = 0;
				}
				else
				{
					tileview.MaxItemBorder.Height = tileview.ActualHeight - tileview.Padding.Top - tileview.Padding.Bottom;
				}
				if (!double.IsNaN(scrollBar.Width) && tileview.MaxItemBorder.Width > scrollBar.Width)
				{
					tileview.MaxItemBorder.Width -= scrollBar.Width;
				}
				double helperWidth = 0;
				helperWidth = (double.IsNaN(avgItemSize) ? tileview.MaxItemBorder.DesiredSize.Height : global::System.Math.Max(avgItemSize, tileview.MaxItemBorder.DesiredSize.Height));
				helperItemSize = new Size(tileview.MaxItemLength, helperWidth);
			}
			else
			{
				// Same split for Vertical orientation: the border takes the full inner width and
				// the height left after padding and the strip.
				tileview.ScrollViewer.VerticalScrollBarVisibility = global::Windows.UI.Xaml.Controls.ScrollBarVisibility.Hidden;
				if (tileview.ActualWidth - tileview.Padding.Left - tileview.Padding.Right <= 0)
				{
					tileview.MaxItemBorder.Width = 0;
				}
				else
				{
					tileview.MaxItemBorder.Width = tileview.ActualWidth - tileview.Padding.Left - tileview.Padding.Right;
				}
				if (tileview.ActualHeight > tileview.MaxItemLength)
				{
					tileview.MaxItemBorder.Height = (tileview.ActualHeight - tileview.Padding.Top - tileview.Padding.Bottom - tileview.MaxItemLength);
				}
				else
				{
					tileview.MaxItemBorder.Height = 0;
				}
				if (!double.IsNaN(scrollBar.Height) && tileview.MaxItemBorder.Height > scrollBar.Height)
				{
					tileview.MaxItemBorder.Height -= scrollBar.Height;
				}
				helperItemSize = new Size(global::System.Math.Max(avgItemSize, tileview.MaxItemBorder.DesiredSize.Width), tileview.MaxItemLength);
			}
			// The scroll bar is added along the cross axis and only has to fit along the scrolling
			// axis.
			if (orientation == Orientation.Horizontal)
			{
				return new Size(scrollBar.DesiredSize.Width + helperItemSize.Width, global::System.Math.Max(scrollBar.DesiredSize.Height, helperItemSize.Height));
			}
			else
			{
				return new Size(global::System.Math.Max(scrollBar.DesiredSize.Width, helperItemSize.Width), scrollBar.DesiredSize.Height + helperItemSize.Height);
			}
		}

		/// <summary>
		/// Places the scroll bar, each tile and the maximized item's border from the fields set by
		/// MeasureOverride, animating any tile whose rectangle changed since the last arrange.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
			RectangleGeometry val = new RectangleGeometry
			{
				Rect = new Rect(default(Point), finalSize)
			};
			// Clips to the final size so tiles animating in from outside do not draw beyond the
			// panel.
			Clip = val;
			C1TileView tileview = GetItemsOwner();
			if (tileview.MaximizedItem == null)
			{
				double viewportLength = (DockExtensions.GetOrientation(CalculatedDock) == global::Windows.UI.Xaml.Controls.Orientation.Horizontal) ? tileview.ScrollViewer.ViewportHeight : tileview.ScrollViewer.ViewportWidth;
				// In grid mode a viewport length that changed since the last measure makes the
				// measured sizes stale, so a new measure is requested and this pass does nothing.
				if (_winRtLoaded && _lastVPH != viewportLength)
				{
					base.InvalidateMeasure();
					return finalSize;
				}
			}
			double verticalOffset = 0.0;
			double horizontalOffset = 0.0;
			// Tiles are offset by the ScrollViewer position on the stacking axis so they stay
			// inside the visible part of the extent.
			if (DockExtensions.GetOrientation(CalculatedDock) == global::Windows.UI.Xaml.Controls.Orientation.Horizontal)
			{
				verticalOffset = tileview.ScrollViewer.VerticalOffset;
			}
			else
			{
				horizontalOffset = tileview.ScrollViewer.HorizontalOffset;
			}
			// Largest desired size among non-maximized children, used as the strip's cross size
			// when nothing is maximized.
			Size max = default(Size);
			for (int i = 0; i < base.Children.Count; i++)
			{
				UIElement element = base.Children[i];
				int index = tileview.IndexFromTileViewItem(element as C1TileViewItem);
				if (index != tileview.MaximizedIndex)
				{
					if (max.Width < element.DesiredSize.Width)
					{
						max.Width = element.DesiredSize.Width;
					}
					if (max.Height < element.DesiredSize.Height)
					{
						max.Height = element.DesiredSize.Height;
					}
				}
			}
			if (tileview.MaximizedItem != null)
			{
				if (DockExtensions.GetOrientation(CalculatedDock) == global::Windows.UI.Xaml.Controls.Orientation.Horizontal)
				{
					max.Width = tileview.MaxItemLength;
				}
				else
				{
					max.Height = tileview.MaxItemLength;
				}
			}
			max.Width = global::System.Math.Min(finalSize.Width, global::System.Math.Ceiling(max.Width));
			max.Height = global::System.Math.Min(finalSize.Height, global::System.Math.Ceiling(max.Height));
			// A Left or Top dock puts the strip at the start and the scroll bar just after it;
			// otherwise the scroll bar sits at the far edge.
			bool onStart = (CalculatedDock == Dock.Left || CalculatedDock == Dock.Top);
			Rect rect = default(Rect);
			if (DockExtensions.GetOrientation(CalculatedDock) == global::Windows.UI.Xaml.Controls.Orientation.Horizontal)
			{
				max.Width = global::System.Math.Ceiling(max.Width);
				scrollBar.Arrange(new Rect((!onStart) ? (finalSize.Width - scrollBar.DesiredSize.Width) : max.Width, 0, scrollBar.DesiredSize.Width, finalSize.Height));
			}
			else
			{
				max.Height = global::System.Math.Ceiling(max.Height);
				scrollBar.Arrange(new Rect(0, (!onStart) ? (finalSize.Height - scrollBar.DesiredSize.Height) : max.Height, finalSize.Width, scrollBar.DesiredSize.Height));
			}
			// Starts at 1 because child 0 is the scroll bar.
			for (int i = 1; i < base.Children.Count; i++)
			{
				C1TileViewItem element = (C1TileViewItem)base.Children[i];
				int index = tileview.IndexFromTileViewItem(element);
				int rank = tileview.Ranking.RankFromIndex(index);
				if (tileview.MaximizedItem == null)
				{
					// The grabbed tile is raised above the others while it is dragged.
					if (index == tileview.GrabbedIndex)
					{
						element.SetValue(Canvas.ZIndexProperty, 2);
					}
					else
					{
						element.ClearValue(Canvas.ZIndexProperty);
					}
					if (DockExtensions.GetOrientation(CalculatedDock) == global::Windows.UI.Xaml.Controls.Orientation.Horizontal)
					{
						// Cells are numbered from the first visible rank; with a width of 600, no
						// scroll bar and 3 columns, column 1 spans floor(200) to floor(400), and
						// flooring both edges leaves no gap between neighbours.
						int row = (rank - _firstVisibleItemRank) / ComputedColumns;
						int col = (rank - _firstVisibleItemRank) % ComputedColumns;
						double left = global::System.Math.Floor((double)col * ((double)finalSize.Width - scrollBar.DesiredSize.Width) / (double)ComputedColumns);
						double right = global::System.Math.Floor((double)(col + 1) * ((double)finalSize.Width - scrollBar.DesiredSize.Width) / (double)ComputedColumns);
						double rows = global::System.Math.Ceiling((double)tileview.Items.Count / ComputedColumns);
						// Row height is the final height split over every row of the whole grid,
						// matching the extent returned by MeasureOverride.
						double unscrollableHeight = finalSize.Height / rows;
						double top = global::System.Math.Floor((double)row * unscrollableHeight) + tileview.ScrollViewer.VerticalOffset;
						double bottom = global::System.Math.Floor((double)(row + 1) * unscrollableHeight) + tileview.ScrollViewer.VerticalOffset;
						rect = new Rect(left, top, right - left, bottom - top);
					}
					else
					{
						int column = (rank - _firstVisibleItemRank) % ComputedRows;
						int row = (rank - _firstVisibleItemRank) / ComputedRows;
						double cols = global::System.Math.Ceiling((double)tileview.Items.Count / ComputedRows);
						double unscrollableWidth = finalSize.Width / cols;
						double left = global::System.Math.Floor((double)row * unscrollableWidth) + tileview.ScrollViewer.HorizontalOffset;
						double right = global::System.Math.Floor((double)(row + 1) * unscrollableWidth) + tileview.ScrollViewer.HorizontalOffset;
						double top = global::System.Math.Floor((double)column * ((double)finalSize.Height - scrollBar.DesiredSize.Height) / (double)ComputedRows);
						double bottom = global::System.Math.Floor((double)(column + 1) * ((double)finalSize.Height - scrollBar.DesiredSize.Height) / (double)ComputedRows);
						rect = new Rect(left, top, right - left, bottom - top);
					}
				}
				else
				{
					if (index != tileview.MaximizedIndex)
					{
						if (index == tileview.GrabbedIndex)
						{
							element.SetValue(Canvas.ZIndexProperty, 2);
						}
						else
						{
							element.ClearValue(Canvas.ZIndexProperty);
						}
						if (DockExtensions.GetOrientation(CalculatedDock) == global::Windows.UI.Xaml.Controls.Orientation.Horizontal)
						{
							// Strip tiles get the strip's cross size and their own length, at the
							// Offset computed during measure.
							rect = new Rect((!onStart) ? ((double)finalSize.Width - scrollBar.DesiredSize.Width - max.Width) : 0.0, element.Offset, max.Width, element.DesiredSize.Height);
						}
						else
						{
							rect = new Rect(element.Offset, (!onStart) ? ((double)finalSize.Height - scrollBar.DesiredSize.Height - max.Height) : 0.0, element.DesiredSize.Width, max.Height);
						}
						rect.Y += verticalOffset;
						rect.X += horizontalOffset;
					}
				}
				// The animation must start before LastFinalRect is overwritten, because it reads
				// the previous rectangle.
				Animate(tileview, element, rect);
				element.LastFinalRect = rect;
				element.Arrange(rect);
			}
			// The maximized child is placed through MaxItemBorder beside the strip: after the
			// scroll bar and strip for a start dock, or at 0 otherwise.
			if (tileview.MaximizedItem != null)
			{
				Rect rect2 = default(Rect);
				if (DockExtensions.GetOrientation(CalculatedDock) == global::Windows.UI.Xaml.Controls.Orientation.Horizontal)
				{
					double left = ((!onStart) ? 0.0 : (scrollBar.DesiredSize.Width + tileview.MaxItemLength));
					rect2 = new Rect(left, 0.0, tileview.MaxItemBorder.Width, tileview.MaxItemBorder.Height);
				}
				else
				{
					double left = 0.0;
					double top = ((!onStart) ? 0.0 : (scrollBar.DesiredSize.Height + tileview.MaxItemLength));
					rect2 = new Rect(left, top, tileview.MaxItemBorder.Width, tileview.MaxItemBorder.Height);
				}
				rect2.Y += verticalOffset;
				rect2.X += horizontalOffset;
				C1TileViewItem child = tileview.MaxItemBorder.Child as C1TileViewItem;
				if (child != null)
				{
					Canvas.SetZIndex(child, 1);
					if (child.LastFinalRect.HasValue)
					{
						// For Top and Bottom docks a changed rectangle has its previous position
						// pushed by the border width or height, so the animation starts from that
						// shifted place.
						switch (CalculatedDock)
						{
						case Dock.Top:
							if (child.LastFinalRect.Value.X != rect2.X || child.LastFinalRect.Value.Y != rect2.Y || child.LastFinalRect.Value.Width != rect2.Width || child.LastFinalRect.Value.Height != rect2.Height)
							{
								child.LastFinalRect = new Rect(child.LastFinalRect.Value.X + tileview.MaxItemBorder.Width, child.LastFinalRect.Value.Y, child.LastFinalRect.Value.Width, child.LastFinalRect.Value.Height);
							}
							break;
						case Dock.Bottom:
							if (child.LastFinalRect.Value.X != rect2.X || child.LastFinalRect.Value.Y != rect2.Y || child.LastFinalRect.Value.Width != rect2.Width || child.LastFinalRect.Value.Height != rect2.Height)
							{
								child.LastFinalRect = new Rect(child.LastFinalRect.Value.X, child.LastFinalRect.Value.Y + tileview.MaxItemBorder.Height, child.LastFinalRect.Value.Width, child.LastFinalRect.Value.Height);
							}
							break;
						}
					}
					Animate(tileview, child, rect2);
					child.LastFinalRect = rect2;
				}
			}
			// Animation is enabled per change, for example by a drag reorder, and turned off once
			// that arrange has run.
			tileview.ShouldAnimate = false;
			return finalSize;
		}


		/// <summary>
		/// The owning C1TileView; the cast fails if the owner is another kind of items control.
		/// </summary>
		private C1TileView GetItemsOwner()
		{
			return (C1TileView)C1ItemsControl.GetItemsOwner(this);
		}

		/// <summary>
		/// Slides a tile from its previous rectangle to the new one by animating a translate
		/// transform from the position difference back to zero; nothing runs without a previous
		/// rectangle, with an unchanged one, or when the owner's ShouldAnimate is off.
		/// </summary>
		private static void Animate(C1TileView tileView, C1TileViewItem child, Rect rect)
		{
			if (!child.LastFinalRect.HasValue || child.LastFinalRect.Value == rect || !tileView.ShouldAnimate)
			{
				return;
			}
			TransformGroup transformGroup = new TransformGroup();
			// Replaces any render transform; the property paths below depend on the translate
			// being child 1 of this group.
			child.RenderTransform = transformGroup;
			ScaleTransform scaleTransform = new ScaleTransform();
			transformGroup.Children.Add(scaleTransform);
			scaleTransform.CenterX = 0;
			scaleTransform.CenterY = 0;
			TranslateTransform translateTransform = new TranslateTransform();
			transformGroup.Children.Add(translateTransform);
			global::Windows.UI.Xaml.Duration animationDuration = tileView.AnimationDuration;
			Storyboard storyboard = new Storyboard();
			storyboard.Duration = (animationDuration);
			Storyboard.SetTarget(storyboard, child);
			Storyboard storyboard2 = new Storyboard();
			storyboard.Children.Add(storyboard2);
			Storyboard.SetTarget(storyboard2, child);
			storyboard2.Duration = (animationDuration);
			DoubleAnimation doubleAnimation = new DoubleAnimation();
			// From a previous X of 100 to a new X of 40 the translate starts at 60, so the tile
			// first appears at 100 and moves to 40.
			doubleAnimation.From = ((double?)(child.LastFinalRect.Value.X - rect.X));
			Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[1].(TranslateTransform.X)").Path);
			storyboard2.Children.Add(doubleAnimation);
			doubleAnimation.Duration = (animationDuration);
			SetEasing(tileView, doubleAnimation);
			DoubleAnimation doubleAnimation2 = new DoubleAnimation();
			doubleAnimation2.From = ((double?)(child.LastFinalRect.Value.Y - rect.Y));
			Storyboard.SetTargetProperty(doubleAnimation2, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[1].(TranslateTransform.Y)").Path);
			storyboard2.Children.Add(doubleAnimation2);
			doubleAnimation2.Duration = (animationDuration);
			SetEasing(tileView, doubleAnimation2);
			storyboard.Begin();
		}

		private static void SetEasing(C1TileView tileView, DoubleAnimation animation)
		{
			animation.EasingFunction = (tileView.AnimationEasingFunction);
		}

		/// <summary>
		/// Stores the requested first rank and measures again; negative offsets, or a viewport that
		/// already holds every item, reset it to 0.
		/// </summary>
		private void SetOffset(int offset)
		{
			C1TileView tileView = GetItemsOwner();
			if (offset < 0 || ViewportSize >= tileView.Items.Count)
			{
				offset = 0;
			}
			Offset = (offset);
			base.InvalidateMeasure();
		}


		/// <summary>
		/// True while a drag that started on a tile header is in progress; the delta and completed
		/// handlers do nothing otherwise.
		/// </summary>
		private bool dragHeader = false;
		private C1TileViewItem tileviewItem;
		private C1TileView tileview;
		private C1DragHelper _dragHelper;

		/// <summary>
		/// Looks for the nearest tile under the pointer and returns without changes when none is
		/// hit.
		/// </summary>
		private void OnDragStarting(object s, C1DragStartingEventArgs e)
		{
			List<UIElement> list = UnderMouse(e).ToList();
			C1TileViewItem c1TileViewItem = null;
			foreach (UIElement item in list)
			{
				if (item is C1TileViewItem)
				{
					c1TileViewItem = item as C1TileViewItem;
					break;
				}
			}
			if (c1TileViewItem == null)
			{
				return;
			}
			foreach (UIElement item2 in list)
			{
				if (c1TileViewItem._elementHeader == item2)
				{
					dragHeader = false;
					break;
				}
			}
			if (dragHeader)
			{
				this.ManipulationMode = (ManipulationModes.TranslateX | ManipulationModes.TranslateY | ManipulationModes.TranslateInertia);
			}
		}

		/// <summary>
		/// Records the nearest tile under the pointer and, when its header element is among the
		/// hits, marks a header drag and publishes the tile's index as GrabbedIndex so arrange
		/// raises it.
		/// </summary>
		private void OnDragStarted(object s, C1DragStartedEventArgs e)
		{
			tileview = GetItemsOwner();
			if (tileview == null)
			{
				return;
			}

			List<UIElement> list = UnderMouse(e).ToList();
			foreach (UIElement item in list)
			{
				if (item is C1TileViewItem)
				{
					tileviewItem = item as C1TileViewItem;
					break;
				}
			}
			if (tileviewItem == null)
			{
				return;
			}
			foreach (UIElement item2 in list)
			{
				if (tileviewItem._elementHeader == item2)
				{
					dragHeader = true;
					break;
				}
			}
			if (!dragHeader)
			{
				return;
			}
			int num = tileview.IndexFromTileViewItem(tileviewItem);
			tileview.GrabbedIndex = num;
		}

		/// <summary>
		/// Ends a header drag and clears the grabbed and final drag indices.
		/// </summary>
		private void OnDragCompleted(object sender, C1DragCompletedEventArgs e)
		{
			if (!dragHeader)
			{
				return;
			}
			dragHeader = false;
			C1TileView c1TileView = tileview;
			if (tileviewItem != null && tileviewItem.TileView.UpdateSourceCollection && tileviewItem.TileView.GrabbedIndex >= 0 && tileviewItem._finalDragIdx >= 0 && tileviewItem.TileView.GrabbedIndex != tileviewItem._finalDragIdx)
			{
				int grabbedIndex = tileviewItem.TileView.GrabbedIndex;
				object o = c1TileView.Items[grabbedIndex];
				IList<object> listForUpdate = GetListForUpdate();
			}
			tileviewItem._finalDragIdx = -1;
			c1TileView.GrabbedIndex = -1;
		}

		/// <summary>
		/// While a header drag is in progress and reordering is allowed, finds the other
		/// non-maximized tile whose last arranged rectangle contains the pointer and moves the
		/// dragged item to that rank.
		/// </summary>
		private void OnDragDelta(object s, C1DragDeltaEventArgs e)
		{
			if (!dragHeader)
			{
				return;
			}
			if (tileview == null)
			{
				return;
			}

			if (!tileview.CanUserReorder)
			{
				return;
			}
			if (tileviewItem.TileView == null)
			{
				return;
			}
			int num = tileview.IndexFromTileViewItem(tileviewItem);
			if (num != tileview.MaximizedIndex)
			{
				// The header point is converted to root coordinates to check that the pointer is
				// still over this panel before any move.
				Point p = tileviewItem._elementHeader.TransformToVisual(null).TransformPoint(((GaldaZoEventArgs)e).GetPosition(tileviewItem));
				IList list = null;
				bool flag = false;
				foreach (UIElement item in UIElementEx.HitTestProjectionWorkaround(tileview, p))
				{
					if ((object)item == (object)tileview.Panel)
					{
						flag = true;
						break;
					}
				}
				if (!flag)
				{
					return;
				}
				// Tiles are tested with their LastFinalRect, which is in panel coordinates, so the
				// point is converted to this panel as well.
				Point p2 = tileviewItem._elementHeader.TransformToVisual(this).TransformPoint(((GaldaZoEventArgs)e).GetPosition(tileviewItem));
				foreach (UIElement child in base.Children)
				{
					C1TileViewItem c1TileViewItem = child as C1TileViewItem;
					if (c1TileViewItem != null && c1TileViewItem != tileviewItem && c1TileViewItem.LastFinalRect.HasValue && c1TileViewItem.LastFinalRect.Value.Contains(p2))
					{
						int num2 = tileview.IndexFromTileViewItem(c1TileViewItem);
						if (num2 != tileview.MaximizedIndex)
						{
							tileview.ShouldAnimate = true;
							if (list == null)
							{
								// The move is made in the Ranking only, the target index is kept
								// for the drop, and a new measure with animation on lets the other
								// tiles slide into place.
								tileview.Ranking.VirtualMove(num, num2);
								tileviewItem._finalDragIdx = num2;
								tileview.Panel.InvalidateMeasure();
							}
							else
							{
								object value = tileview.Items[num];
								list.RemoveAt(num);
								list.Insert(num2, value);
								tileview.GrabbedIndex = num2;
								tileview.GrabbedLastRect = tileviewItem.LastFinalRect;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Set while loaded; ArrangeOverride only compares viewport lengths when it is true.
		/// </summary>
		private bool _winRtLoaded = false;
		/// <summary>
		/// Owner captured on load so unload can detach from the same ScrollViewer.
		/// </summary>
		private C1TileView _tileView;
		private bool _firstMeasure;
		private double _lastVPH;

		/// <summary>
		/// Arrow steps move one item, or in grid mode a whole row (Columns) or column (Rows)
		/// depending on dock orientation; every other scroll type jumps to the scroll bar's new
		/// value.
		/// </summary>
		private void OnScrollBarScroll(object s, ScrollEventArgs e)
		{
			if (e.ScrollEventType == (ScrollEventType.SmallDecrement))
			{
				C1TileView owner = GetItemsOwner();
				if (owner == null || owner.MaximizedItem != null || owner.Columns <= 0)
				{
					SetOffset(_firstVisibleItemRank - 1);
				}
				else if (DockExtensions.GetOrientation(CalculatedDock) == global::Windows.UI.Xaml.Controls.Orientation.Horizontal)
				{
					SetOffset(_firstVisibleItemRank - owner.Columns);
				}
				else
				{
					SetOffset(_firstVisibleItemRank - owner.Rows);
				}
			}
			else if (e.ScrollEventType == (ScrollEventType.SmallIncrement))
			{
				C1TileView owner2 = GetItemsOwner();
				if (owner2 == null || owner2.MaximizedItem != null || owner2.Columns <= 0)
				{
					SetOffset(_firstVisibleItemRank + 1);
				}
				else if (DockExtensions.GetOrientation(CalculatedDock) == global::Windows.UI.Xaml.Controls.Orientation.Horizontal)
				{
					SetOffset(_firstVisibleItemRank + owner2.Columns);
				}
				else
				{
					SetOffset(_firstVisibleItemRank + owner2.Rows);
				}
			}
			else
			{
				SetOffset((int)e.NewValue);
			}
		}

		/// <summary>
		/// Marks the panel loaded, listens for ScrollViewer view changes and requests a measure.
		/// </summary>
		private void OnLoaded(object s, RoutedEventArgs e)
		{
			_winRtLoaded = true;
			_tileView = GetItemsOwner();
			if (_tileView != null && _tileView.ScrollViewer != null)
			{
				ScrollViewer element = _tileView.ScrollViewer;
				element.ViewChanged += ScrollViewer_ViewChanged;
			}
			base.InvalidateMeasure();
		}

		/// <summary>
		/// Detaches from the ScrollViewer and clears the stored owner.
		/// </summary>
		private void OnUnloaded(object s, RoutedEventArgs e)
		{
			_winRtLoaded = false;
			if (_tileView != null)
			{
				if (_tileView.ScrollViewer != null)
				{
					_tileView.ScrollViewer.ViewChanged -= ScrollViewer_ViewChanged;
				}
				_tileView = null;
			}
		}

		/// <summary>
		/// After a resize, scrolls so the previous position stays in view, using an even share of
		/// the extent per item or per row.
		/// </summary>
		private void OnSizeChanged(object s, SizeChangedEventArgs e)
		{
			if (_tileView != null && _tileView.ScrollViewer != null)
			{
				double extent;
				if (DockExtensions.GetOrientation(CalculatedDock) == global::Windows.UI.Xaml.Controls.Orientation.Horizontal)
				{
					extent = _tileView.ScrollViewer.ExtentHeight;
				}
				else
				{
					extent = _tileView.ScrollViewer.ExtentWidth;
				}
				int count = _tileView.Items.Count;
				if (_tileView.MaximizedItem != null)
				{
					count--;
					// Per-item length over the non-maximized items; the viewer scrolls to
					// MaximizedIndex items along the strip.
					double itemLength = extent / (double)count;
					if (DockExtensions.GetOrientation(CalculatedDock) == global::Windows.UI.Xaml.Controls.Orientation.Horizontal)
					{
						_tileView.ScrollViewer.ScrollToVerticalOffset((double)_tileView.MaximizedIndex * itemLength);
						return;
					}
					_tileView.ScrollViewer.ScrollToHorizontalOffset((double)_tileView.MaximizedIndex * itemLength);
				}
				else if (_tileView.oldMaxIndex != -1 && _tileView.Columns > 0)
				{
					// Row length uses whole rows: an extent of 900 with 9 items in 3 columns gives
					// 300, so oldMaxIndex 7, in row 2, scrolls to 600.
					double rowLength = extent / (count / _tileView.Columns);
					if (DockExtensions.GetOrientation(CalculatedDock) == global::Windows.UI.Xaml.Controls.Orientation.Horizontal)
					{
						_tileView.ScrollViewer.ScrollToVerticalOffset(_tileView.oldMaxIndex / _tileView.Columns * rowLength);
					}
					else
					{
						_tileView.ScrollViewer.ScrollToHorizontalOffset(_tileView.oldMaxIndex / _tileView.Columns * rowLength);
					}
				}
			}
		}
	}
}
