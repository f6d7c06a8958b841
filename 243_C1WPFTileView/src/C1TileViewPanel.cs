/*
 * Lays out the tiles of its owning tile view, with a scroll bar that the panel hosts as its own
 * child. With no maximized item, the tiles form a grid of ComputedRows by ComputedColumns cells.
 * With a maximized item, it takes the main area and the other tiles stack in a strip along
 * CalculatedDock. MeasureOverride turns the requested Offset into _firstVisibleItemRank and
 * ViewportSize, maps ranks to item indexes through owner.Ranking, creates visible containers with
 * Generate and recycles the rest; ArrangeOverride then places them using that same state. Scroll
 * bar events and header dragging change Offset or the item order and call InvalidateMeasure, so
 * every change goes through measure before arrange.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace C1.WPF.TileView
{
	/// <summary>
	/// This component is part of <see cref="C1TileView"/> for internal use only. It is similar to a stack panel that handles up to two panels: one for the minimized items and the other for the maximized item.
	/// </summary>
	public sealed class C1TileViewPanel : VirtualizingPanel
	{
		#region Private Properties

		/// <summary>
		/// Grid size worked out in MeasureOverride from the owner's Columns and Rows, then read by
		/// ArrangeOverride to find each tile's cell.
		/// </summary>
		private int ComputedColumns;
		private int ComputedRows;
		/// <summary>
		/// First rank the user asked to show; written only by SetOffset and clamped and aligned in
		/// MeasureOverride.
		/// </summary>
		private int Offset;
		/// <summary>
		/// Number of ranks treated as visible in the last measure; it also sets the scroll bar's
		/// ViewportSize and LargeChange.
		/// </summary>
		private int ViewportSize;
		private int _firstVisibleItemRank;
		/// <summary>
		/// The owner's MinimizedItemsPosition as used in the last measure, after Left/Right have
		/// been swapped for Top/Bottom when nothing is maximized.
		/// </summary>
		private Dock CalculatedDock;
		private C1DragHelper _dragHelper;

		/// <summary>
		/// True only while the current drag began on the header of a tile; the other drag handlers
		/// do nothing while it is false.
		/// </summary>
		private bool dragHeader;
		private C1TileViewItem tileviewItem;
		private C1TileView tileview = null;

		#endregion //Private Properties

		#region Drag & Drop

		/// <summary>
		/// Yields the topmost element under the pointer, then each of its visual ancestors. The
		/// pointer position is taken relative to the root of the visual tree, found by walking
		/// parents up from the owner, so layout transforms are counted. The method is a lazy
		/// iterator, so callers that walk the result twice should copy it first.
		/// </summary>
		private IEnumerable<UIElement> UnderMouse(C1DragEventArgs e)
		{
			// the layout transform foiled our plan to find the element under the mouse with Mouse.DirectlyOver
			// http://support.microsoft.com/kb/908439/en-us
			var owner = GetItemsOwner();

			UIElement rootElement = null;
			if (rootElement == null)
			{
				DependencyObject root = owner;
				DependencyObject parent = owner;
				while (parent != null)
				{
					root = parent;
					parent = VisualTreeHelper.GetParent(parent);
				}
				rootElement = root as UIElement;
			}

			// e.GetPosition(null) doesn't take into account Layout Transform. we must compute the position manually
			var pt = e.GetPosition(rootElement);

			// Hit testing is done by the owner's helper, and only its first result is used as the
			// start of the ancestor chain.
			var results = owner.HitTestProjectionWorkaround(pt);
			UIElement elt = results.FirstOrDefault();
			if (elt == null)
			{
				yield break;
			}

			while (elt != null)
			{
				yield return elt;
				elt = VisualTreeHelper.GetParent(elt) as UIElement;
			}
		}

		/// <summary>
		/// Picks a list that a drag may reorder directly. It returns null when
		/// UpdateSourceCollection is off, or when ItemsSource is not an IList that raises
		/// collection change notices, or is fixed size, or is read only. With no ItemsSource, the
		/// Items collection is used instead. A null result makes DragDelta reorder through
		/// Ranking.VirtualMove, leaving the data untouched.
		/// </summary>
		private IList GetListForUpdate()
		{
			IList list = null;

			if (!tileview.UpdateSourceCollection)
			{
				list = null;
			}
			else if(tileview.ItemsSource == null)
			{
				list = tileview.Items;
			}
			else
			{
				list = tileview.ItemsSource as IList;
				if (list != null)
				{
					if (list is System.Collections.Specialized.INotifyCollectionChanged)
					{
						if (list.IsFixedSize)
						{
							list = null;
						}
						else if (list.IsReadOnly)
						{
							list = null;
						}
					}
					else
					{
						list = null;
					}
				}
			}

			return list;
		}

#endregion //Drag & Drop

		#region Fields

		/// <summary>
		/// Added as the first child in MeasureOverride; the removal loop there skips it and the
		/// arrange loop starts after it.
		/// </summary>
		private ScrollBar scrollBar = new ScrollBar();

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="C1TileViewPanel"/> class.
		/// </summary>
		public C1TileViewPanel()
		{
			#region Drag & Drop

			if (_dragHelper != null)
			{
				_dragHelper.FinalizeHelper();
			}
			// The helper reports DragStarted, DragDelta and DragCompleted for drags on this panel;
			// the handlers below share the tileview, tileviewItem and dragHeader fields.
			_dragHelper = new C1DragHelper(this, C1DragHelperMode.All, 1, false, false, false, false);

			_dragHelper.DragStarted += (s, e) =>
			{
				tileview = GetItemsOwner();
				if (tileview == null)
					return;

				// Copied to a list because the hit chain is walked twice: once to find the tile
				// and once to check for its header.
				var elements = UnderMouse(e).ToList();
				foreach (var elt in elements)
				{
					if (elt is C1TileViewItem)
					{
						tileviewItem = elt as C1TileViewItem;
						break;
					}
				}

				if (tileviewItem == null) return;

				foreach (var elt in elements)
				{
					if (tileviewItem._elementHeader == elt)
					{
						this.dragHeader = true;
						break;
					}
				}

				if (dragHeader == false) return;

				// Setting GrabbedIndex marks the tile so ArrangeOverride raises its ZIndex to 2
				// while it is dragged.
				int index = tileview.IndexFromTileViewItem(tileviewItem);
				tileview.GrabbedIndex = index;
			};

			_dragHelper.DragCompleted += (_, __) =>
			{
				if (dragHeader == false) return;

				dragHeader = false;
				// Reset to -1 so no tile keeps the raised ZIndex after the drop.
				tileview.GrabbedIndex = -1;
			};

			_dragHelper.DragDelta += (s, e) =>
			{
				if (dragHeader == false) return;
				if (tileview == null) return;
				if (tileview.CanUserReorder == false) return;
				if (tileviewItem.TileView == null) return;

				// don't move if grabbed item is maximized.
				int grabbedIndex = tileview.IndexFromTileViewItem(tileviewItem);
				if (grabbedIndex == tileview.MaximizedIndex) return;

				// don't move if we're outside the TileView.Panel element's bounds
				var point = e.GetPosition(null);
				IList items = GetListForUpdate();
				bool noMove = false;
				// Goes on only if this tile view's Panel is among the elements hit at the pointer.
				foreach (var uie in tileview.HitTestProjectionWorkaround(point))
				{
					if (uie == tileview.Panel)
					{
						noMove = true;
						break;
					}
				}
				if (noMove == false) return;

				// don't move if we're outside of the item block.
				var posTileViewPanel = e.GetPosition(tileview.Panel);
				// The first other non-maximized tile whose last arranged rect holds the pointer
				// becomes the target. At most one move happens per delta event.
				foreach (var item in Children)
				{
					var c1item = item as C1TileViewItem;
					if (c1item != null)
					{
						if (c1item == tileviewItem) continue;
						if (c1item.LastFinalRect.HasValue == false) continue;
						if (c1item.LastFinalRect.Value.Contains(posTileViewPanel) == false) continue;

						int targetIndex = tileview.IndexFromTileViewItem(c1item);
						if (targetIndex == tileview.MaximizedIndex) continue;

						tileview.ShouldAnimate = true;
						if (items == null)
						{
							// With no list that can be edited, only the rank order changes; the
							// data stays put and a new measure shows the new order.
							tileview.Ranking.VirtualMove(grabbedIndex, targetIndex);
							tileview.Panel.InvalidateMeasure();
						}
						else
						{
							// With an editable list, the item is moved in the data itself, and
							// GrabbedIndex follows it to its new index. The tile's last rect is
							// kept in GrabbedLastRect.
							var value = tileview.Items[grabbedIndex];
							items.RemoveAt(grabbedIndex);
							items.Insert(targetIndex, value);
							tileview.GrabbedIndex = targetIndex;
							tileview.GrabbedLastRect = tileviewItem.LastFinalRect;
						}
						return;
					}
				}
			};

			#endregion //Drag & Drop

			// Small steps are handled by the Scroll handler below with its own step sizes rather
			// than by this value.
			scrollBar.SmallChange = 42d; // default value \_o<

			scrollBar.Scroll += (s, e) =>
			{
				if (e.ScrollEventType == ScrollEventType.SmallDecrement)
				{
					var owner = GetItemsOwner();

					// When no owner is found, an item is maximized, or Columns is not positive, a
					// small step moves one rank. Otherwise it moves by owner.Columns in horizontal
					// orientation and by owner.Rows in vertical, which is one full line of the
					// grid.
					if (owner == null || owner.MaximizedItem != null || owner.Columns <= 0)
					{
						SetOffset(this._firstVisibleItemRank - 1);
					}
					else
					{
						if (CalculatedDock.GetOrientation() == System.Windows.Controls.Orientation.Horizontal)
						{
							SetOffset(this._firstVisibleItemRank - owner.Columns);
						}
						else
						{
							SetOffset(this._firstVisibleItemRank - owner.Rows);
						}
					}
				}
				else if (e.ScrollEventType == ScrollEventType.SmallIncrement)
				{
					var owner = GetItemsOwner();

					if (owner == null || owner.MaximizedItem != null || owner.Columns <= 0)
					{
						SetOffset(this._firstVisibleItemRank + 1);
					}
					else
					{
						if (CalculatedDock.GetOrientation() == System.Windows.Controls.Orientation.Horizontal)
						{
							SetOffset(this._firstVisibleItemRank + owner.Columns);
						}
						else
						{
							SetOffset(this._firstVisibleItemRank + owner.Rows);
						}
					}
				}
				else
				{
					// Thumb drags, page steps and other scroll events use the new scroll bar value
					// directly as the first rank.
					SetOffset((int)e.NewValue);
				}
			};
		}

		#endregion //Constructor

		#region Override

		/// <summary>
		/// Makes the protected base method callable from other code in this assembly.
		/// </summary>
		internal new void RemoveInternalChildRange(int index, int range)
		{
			base.RemoveInternalChildRange(index, range);
		}

		/// <summary>
		/// Returns the realized container for an item index. It generates the container if needed,
		/// adds it to Children if it is new or not present, and prepares it if its isPrepared flag
		/// is false. Because the Children check comes first, calling this again for a rank already
		/// shown is harmless.
		/// </summary>
		private C1TileViewItem Generate(int index)
		{
			var position = ItemContainerGenerator.GeneratorPositionFromIndex(index);
			C1TileViewItem item;
			using (ItemContainerGenerator.StartAt(position, GeneratorDirection.Forward, true))
			{
				bool newlyGenerated;
				item = (C1TileViewItem)ItemContainerGenerator.GenerateNext(out newlyGenerated);
				if (newlyGenerated || !Children.Contains(item)) // accomodating for alarmingly synchronous SelectionChanged behaviour in certain setups
				{
					this.AddInternalChild(item);
				}

				if (item.isPrepared == false)
				{
					ItemContainerGenerator.PrepareItemContainer(item);					
				}
			}

			return item;
		}

		/// <summary>
		/// Measures the size in layout required for child elements and determines a size for the <see cref="T:System.Windows.FrameworkElement"></see>-derived object.
		/// </summary>
		/// <param name="availableSize">The available size that parent elements can give to child elements.</param>
		/// <returns>The size that is required for the virtualized panel. </returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			var owner = GetItemsOwner();
			// Keeps the owner pointing at this panel; DragDelta hit tests and converts coordinates
			// against owner.Panel.
			owner.Panel = this;
			var children = Children;
			CalculatedDock = owner.MinimizedItemsPosition;

			// A grid without a maximized item only uses Top/Bottom docking, so Left and Right are
			// mapped to them.
			if (owner.MaximizedItem == null)
			{
				if (CalculatedDock == Dock.Left)
					CalculatedDock = Dock.Top;
				else if (CalculatedDock == Dock.Right)
					CalculatedDock = Dock.Bottom;
			}
			var orientation = CalculatedDock.GetOrientation();

			// bind scrollbar style to tileview
			scrollBar.SetBinding(Control.StyleProperty,
				new Binding().From<C1TileView>(owner, x => x.ScrollBarStyle));
			scrollBar.SetBinding(Control.BackgroundProperty,
			   new Binding().From<C1TileView>(owner, x => x.Background));
			scrollBar.SetBinding(Control.ForegroundProperty,
				new Binding().From<C1TileView>(owner, x => x.Foreground));
			scrollBar.SetBinding(Control.BorderBrushProperty,
				new Binding().From<C1TileView>(owner, x => x.BorderBrush));
			scrollBar.SetBinding(ClearStyleExtensions.MouseOverBrushProperty,
				new Binding().From<C1TileView>(owner, x => x.MouseOverBrush));
			scrollBar.SetBinding(ClearStyleExtensions.PressedBrushProperty,
				new Binding().From<C1TileView>(owner, x => x.PressedBrush));

			// The scroll bar goes in first, at child index 0, which ArrangeOverride relies on when
			// it skips index 0.
			if (children.Count == 0)
			{
				AddInternalChild(scrollBar);
			}

			// The scroll bar runs across the docking orientation: in horizontal orientation its
			// width is taken from the cells' width.
			scrollBar.Orientation = CalculatedDock.GetOrientation().Opposite();

			var canScroll = false;

			if (owner.ScrollBarVisibility == ScrollBarVisibility.Visible)
				canScroll = true;

			// This early Auto decision holds only with no items; both item branches below replace
			// it.
			if (owner.ScrollBarVisibility == ScrollBarVisibility.Auto && Offset > 0)
				canScroll = true;

			if (owner.Items.Count == 0)
			{
				if(owner.ScrollBarVisibility == ScrollBarVisibility.Auto)
					canScroll = false;

				_firstVisibleItemRank = 0;
			}
			else
			{
				// computedRows × computedColumns

				ComputedColumns = owner.Columns;
				ComputedRows = owner.Rows;

				if (ComputedRows <= 0 && ComputedColumns <= 0)
				{
					// With neither Rows nor Columns set, a near-square grid is used. Example: with
					// 10 items, sqrt gives 3; 3×3=9<10 so rows become 4; 4×3=12≥10 so columns stay
					// 3, giving 4 rows by 3 columns.
					ComputedRows = (int)Math.Sqrt(owner.Items.Count);
					ComputedColumns = ComputedRows;

					if (ComputedRows * ComputedColumns < owner.Items.Count)
						ComputedRows++;

					if (ComputedRows * ComputedColumns < owner.Items.Count)
						ComputedColumns++;
				}
				else if (ComputedRows <= 0 && ComputedColumns > 0)
				{
					// Ceiling division: 10 items in 3 columns gives (10+2)/3 = 4 rows.
					ComputedRows = ((owner.Items.Count + (ComputedColumns - 1)) / ComputedColumns);
				}
				else if (ComputedRows > 0 && ComputedColumns <= 0)
				{
					ComputedColumns = ((owner.Items.Count + (ComputedRows - 1)) / ComputedRows);
				}

				// first visible item

				_firstVisibleItemRank = Offset;

				// Keeps the requested offset within the items; scrolling past the end lands on the
				// last rank.
				if (_firstVisibleItemRank >= owner.Items.Count)
				{
					_firstVisibleItemRank = owner.Items.Count - 1;
				}

				// Without a maximized item, the first rank is snapped back to the start of its
				// grid line. Example: offset 7 with 3 columns in horizontal orientation gives
				// 7/3*3 = 6.
				if (owner.MaximizedItem == null)
				{
					if (orientation == System.Windows.Controls.Orientation.Horizontal)
						_firstVisibleItemRank = (_firstVisibleItemRank / ComputedColumns) * ComputedColumns;
					else
						_firstVisibleItemRank = (_firstVisibleItemRank / ComputedRows) * ComputedRows;
				}
			}

			// compute desired sizes

			Size ideal = new Size();
			Size maximized = new Size();
			double totalMinimized = 0;
			int lastVisibleItemRank = 0;

			if (owner.Items.Count == 0)
			{
				ViewportSize = 0;
			}
			else if (owner.MaximizedItem == null)
			{
				ViewportSize = ComputedRows * ComputedColumns;

				// Scrolls back by whole lines when too few items remain to fill the viewport.
				// Example: 3 columns, 12 cells, first rank 6, 10 items: left = 4, by = (12-4)/3 =
				// 2, so the first rank becomes 6 - 6 = 0.
				int left = owner.Items.Count - _firstVisibleItemRank;
				if (orientation == System.Windows.Controls.Orientation.Horizontal)
				{
					int by = (ViewportSize - left) / ComputedColumns;
					if (by > 0)
						_firstVisibleItemRank -= ComputedColumns * by;
				}
				else
				{
					int by = (ViewportSize - left) / ComputedRows;
					if (by > 0)
						_firstVisibleItemRank -= ComputedRows * by;
				}
				if (_firstVisibleItemRank < 0)
				{
					_firstVisibleItemRank = 0;
				}

				// Used as an inclusive bound in the loops below and capped at the last rank.
				lastVisibleItemRank = _firstVisibleItemRank + ViewportSize;
				if (lastVisibleItemRank >= owner.Items.Count)
				{
					lastVisibleItemRank = owner.Items.Count - 1;
				}

				if (owner.ScrollBarVisibility == ScrollBarVisibility.Auto)
				{
					// In Auto mode the scroll bar shows only when there are more items than grid
					// cells.
					canScroll = owner.Items.Count > ViewportSize;
				}

				if (canScroll)
				{
					scrollBar.Measure(availableSize);
				}
				else
				{
					// Measuring at zero size leaves the scroll bar with no desired size, so it
					// takes no room in the cell math below or in arrange.
					scrollBar.Measure(new Size());
				}

				for (int rank = _firstVisibleItemRank; rank <= lastVisibleItemRank; rank++)
				{
					var item = Generate(owner.Ranking.IndexFromRank(rank));
					if (orientation == System.Windows.Controls.Orientation.Horizontal)
					{
						// Each cell gets an equal, floored share of the space left after the
						// scroll bar, so the tiles never add up to more than the available size.
						item.Measure(new Size(Math.Floor(
							(availableSize.Width - scrollBar.DesiredSize.Width) / ComputedColumns),
							Math.Floor((availableSize.Height) / ComputedRows)));
					}
					else
					{
						item.Measure(new Size(Math.Floor((availableSize.Width) / ComputedColumns),
							Math.Floor((availableSize.Height - scrollBar.DesiredSize.Height) / ComputedRows)));
					}
				}
			}
			else
			{
				// measure children from first visible to maximized or end
				//   stop before maximized

				var lastIsMaximizedLoop = false;
				// In the strip layout, the maximized rank is skipped while minimized tiles are
				// measured, because it is placed on its own.
				int maximizedRank = owner.Ranking.RankFromIndex(owner.MaximizedIndex);

				// scroll up to keep maximized as the last visible item
				if (maximizedRank < _firstVisibleItemRank)
				{
					// Moves the first rank on by one when the maximized rank lies before it,
					// unless the first rank is already the last.
					if (_firstVisibleItemRank != owner.Items.Count - 1)
					{
						_firstVisibleItemRank++;
					}
				}

				// Measures minimized tiles from the first rank at their natural size, adding their
				// lengths along the strip, until the strip overflows or the last non-maximized
				// rank is reached.
				for (int rank = _firstVisibleItemRank; rank < owner.Items.Count; rank++)
				{
					if (rank == maximizedRank)
					{
						if (rank == owner.Items.Count - 1)
						{
							lastVisibleItemRank = rank - 1;
							lastIsMaximizedLoop = true;
						}
						continue;
					}
					var item = Generate(owner.Ranking.IndexFromRank(rank));
					item.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
					if (orientation == System.Windows.Controls.Orientation.Horizontal)
						totalMinimized += item.DesiredSize.Height;
					else
						totalMinimized += item.DesiredSize.Width;
					// On overflow, the last visible rank is the one before the rank that
					// overflowed, but never below 0.
					if (orientation == System.Windows.Controls.Orientation.Horizontal && totalMinimized > availableSize.Height
						|| orientation == System.Windows.Controls.Orientation.Vertical && totalMinimized > availableSize.Width)
					{
						if (lastVisibleItemRank == maximizedRank)
							lastVisibleItemRank = maximizedRank - 1;
						lastVisibleItemRank = rank - 1;
						if (lastVisibleItemRank < 0)
						{
							lastVisibleItemRank = 0;
						}
						break;
					}
					// Reaching the end, or the rank just before a maximized last rank, means the
					// strip ran out of items before it ran out of space.
					if (rank == owner.Items.Count - 1 || (maximizedRank == owner.Items.Count - 1 && rank == owner.Items.Count - 2))
					{
						lastVisibleItemRank = rank;
						lastIsMaximizedLoop = true;
						break;
					}
				}

				// The strip still has room at the end of the items, so it fills backwards from
				// before the first rank, moving _firstVisibleItemRank earlier until the space is
				// used or rank 0 is reached.
				if (lastIsMaximizedLoop == true)
				{
					// measure children from first visible to to the beginning and remove those after _firstVisibleItemRank

					for (int rank = _firstVisibleItemRank - 1; rank > -1; rank--)
					{
						if (rank == maximizedRank) continue;
						var item = Generate(owner.Ranking.IndexFromRank(rank));
						item.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
						if (orientation == System.Windows.Controls.Orientation.Horizontal)
							totalMinimized += item.DesiredSize.Height;
						else
							totalMinimized += item.DesiredSize.Width;
						if (CalculatedDock.GetOrientation() == System.Windows.Controls.Orientation.Horizontal && totalMinimized > availableSize.Height
							|| CalculatedDock.GetOrientation() == System.Windows.Controls.Orientation.Vertical && totalMinimized > availableSize.Width)
						{
							_firstVisibleItemRank = rank + 1;
							if (lastVisibleItemRank != maximizedRank)
								break;
							lastVisibleItemRank = maximizedRank + 1;
							break;
						}
						if (rank == 0)
						{
							_firstVisibleItemRank = 0;
							break;
						}
					}
				}

				// Gives each visible minimized tile its running position along the strip in
				// Offset, which ArrangeOverride uses as its coordinate. Ideal ends as the largest
				// width and height among them.
				double nextOffset = 0;
				for (int rank = _firstVisibleItemRank; rank <= lastVisibleItemRank; rank++)
				{
					if (rank == maximizedRank)
						continue;
					var item = Generate(owner.Ranking.IndexFromRank(rank));
					item.Offset = nextOffset;
					if (CalculatedDock.GetOrientation() == System.Windows.Controls.Orientation.Horizontal)
						nextOffset += item.DesiredSize.Height;
					else
						nextOffset += item.DesiredSize.Width;
					var itemDesiredSize = item.DesiredSize;
					if (ideal.Width < itemDesiredSize.Width)
					{
						ideal.Width = itemDesiredSize.Width;
					}
					if (ideal.Height < itemDesiredSize.Height)
					{
						ideal.Height = itemDesiredSize.Height;
					}
				}

				// The maximized tile is not counted in the viewport when it falls within the
				// visible range.
				if (maximizedRank >= _firstVisibleItemRank && maximizedRank <= lastVisibleItemRank)
					ViewportSize = lastVisibleItemRank - _firstVisibleItemRank;
				else
					ViewportSize = lastVisibleItemRank - _firstVisibleItemRank + 1;

				if (owner.ScrollBarVisibility == ScrollBarVisibility.Auto)
				{
					// One item is always the maximized one, so Auto shows the scroll bar only when
					// fewer than the other Count - 1 items are visible.
					canScroll = ViewportSize < owner.Items.Count - 1;
				}
			}

			// Ideal is the size of the largest minimized tile, capped at the space available; it
			// sets the thickness of the strip.
			ideal.Width = Math.Min(availableSize.Width, Math.Ceiling(ideal.Width));
			ideal.Height = Math.Min(availableSize.Height, Math.Ceiling(ideal.Height));

			if (owner.MaximizedItem != null)
			{
				// measure maximized

				if (canScroll)
				{
					// The scroll bar is measured in the space beside the strip, and the maximized
					// tile then gets what is left after the strip and the scroll bar.
					if (orientation == System.Windows.Controls.Orientation.Horizontal)
						scrollBar.Measure(new Size(availableSize.Width - ideal.Width, availableSize.Height));
					else
						scrollBar.Measure(new Size(availableSize.Width, availableSize.Height - ideal.Height));
				}
				else
				{
					scrollBar.Measure(new Size());
				}

				var maximized_item = Generate(owner.MaximizedIndex);
				if (orientation == System.Windows.Controls.Orientation.Horizontal)
					maximized_item.Measure(new Size(availableSize.Width - ideal.Width - scrollBar.DesiredSize.Width, availableSize.Height));
				else
					maximized_item.Measure(new Size(availableSize.Width, availableSize.Height - ideal.Height - scrollBar.DesiredSize.Height));
				maximized = maximized_item.DesiredSize;
			}

			// remove remaining children

			for (int i = children.Count - 1; i >= 0; i--)
			{
				var child = children[i];
				if (child == scrollBar)
					continue;
				int index = owner.IndexFromTileViewItem(child as C1TileViewItem);
				if (index != -1)
				{
					if(index == owner.MaximizedIndex)
					{
						continue;
					}
					else
					{
						int rank = owner.Ranking.RankFromIndex(index);
						if (_firstVisibleItemRank <= rank && rank <= lastVisibleItemRank)
						{
							continue;
						}
						else
						{
							var position = ItemContainerGenerator.GeneratorPositionFromIndex(index);
							var generator = owner.ItemContainerGenerator as IRecyclingItemContainerGenerator;
							generator.Recycle(position, 1);
						}
					}
				}
				RemoveInternalChildRange(i, 1);
			}

			// compute scrollBar.Maximum

			if (ComputedColumns == 0)
			{
				scrollBar.Maximum = 0;
			}
			else if (owner.MaximizedItem == null)
			{
				if (orientation == System.Windows.Controls.Orientation.Horizontal)
				{
					// The grid maximum is measured in whole lines. Example: 10 items, 3 columns:
					// round_up = 9/3+1 = 4 lines, giving 12 - ViewportSize.
					int round_up = (owner.Items.Count - 1) / ComputedColumns + 1;
					scrollBar.Maximum = round_up * ComputedColumns - ViewportSize;
				}
				else
				{
					int round_up = (owner.Items.Count - 1) / ComputedRows + 1;
					scrollBar.Maximum = round_up * ComputedRows - ViewportSize;
				}
			}
			else
			{
				// The maximized item is outside the scrolled range, hence the extra -1.
				scrollBar.Maximum = owner.Items.Count - ViewportSize - 1;
			}

			scrollBar.ViewportSize = ViewportSize;
			// Keeps the thumb in step with the first rank that was actually used, which may differ
			// from the requested Offset after clamping and alignment.
			scrollBar.Value = _firstVisibleItemRank;
			scrollBar.LargeChange = ViewportSize;

			Size desired;
			if (owner.MaximizedItem == null)
			{
				// The grid asks for enough room to give every cell the size of the largest tile,
				// though in this branch ideal is never grown by any tile.
				desired = new Size(ideal.Width * ComputedColumns, ideal.Height * ComputedRows);
			}
			else
			{
				if (orientation == System.Windows.Controls.Orientation.Horizontal)
					desired = new Size(maximized.Width + ideal.Width, Math.Min(availableSize.Height, Math.Max(totalMinimized, maximized.Height)));
				else
					desired = new Size(Math.Min(availableSize.Width, Math.Max(totalMinimized, maximized.Width)), maximized.Height + ideal.Height);
			}

			if (orientation == System.Windows.Controls.Orientation.Horizontal)
				return new Size(scrollBar.DesiredSize.Width + desired.Width, Math.Max(scrollBar.DesiredSize.Height, desired.Height));
			else
				return new Size(Math.Max(scrollBar.DesiredSize.Width, desired.Width), scrollBar.DesiredSize.Height + desired.Height);
		}

		/// <summary>
		/// When overridden in a derived class, positions child elements and determines a size for a <see cref="T:System.Windows.FrameworkElement"></see> derived class.
		/// </summary>
		/// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
		/// <returns>The actual size that is used after the element is arranged in layout.</returns>
		protected override Size ArrangeOverride(Size finalSize)
		{
			// Clips to the final size so tiles that are moving or animating do not draw outside
			// the panel.
			RectangleGeometry clip = new RectangleGeometry();
			clip.Rect = new Rect(new Point(), finalSize);
			this.Clip = clip;

			var owner = GetItemsOwner();

			var desired_maximized = new Size();

			// Desired_maximized ends up holding the largest desired size among the non-maximized
			// children, capped at finalSize; it is the strip's thickness below.
			for (int i = 0; i < this.Children.Count; i++)
			{
				var child = this.Children[i];
				int index = owner.IndexFromTileViewItem(child as C1TileViewItem);
				if(index != owner.MaximizedIndex)
				{
					if (desired_maximized.Width < child.DesiredSize.Width)
					{
						desired_maximized.Width = child.DesiredSize.Width;
					}
					if (desired_maximized.Height < child.DesiredSize.Height)
					{
						desired_maximized.Height = child.DesiredSize.Height;
					}
				}
			}

			desired_maximized.Width = Math.Min(finalSize.Width, Math.Ceiling(desired_maximized.Width));
			desired_maximized.Height = Math.Min(finalSize.Height, Math.Ceiling(desired_maximized.Height));

			// With Top or Left docking, the strip and scroll bar come first and the maximized tile
			// follows them; otherwise the maximized tile starts at 0 and they sit at the far edge.
			bool isTopLeft = CalculatedDock == Dock.Left || CalculatedDock == Dock.Top;

			if (CalculatedDock.GetOrientation() == System.Windows.Controls.Orientation.Horizontal)
			{
				desired_maximized.Width = Math.Ceiling(desired_maximized.Width);
				scrollBar.Arrange(new Rect(isTopLeft ? desired_maximized.Width : finalSize.Width - scrollBar.DesiredSize.Width,
					0, scrollBar.DesiredSize.Width, finalSize.Height));
			}
			else
			{
				desired_maximized.Height = Math.Ceiling(desired_maximized.Height);
				scrollBar.Arrange(new Rect(0,
					isTopLeft ? desired_maximized.Height : finalSize.Height - scrollBar.DesiredSize.Height, finalSize.Width, scrollBar.DesiredSize.Height));
			}

			// Starts at 1 because child 0 is the scroll bar, arranged above.
			for (int i = 1; i < this.Children.Count; i++)
			{
                var child = this.Children[i] as C1TileViewItem;                
				Rect rect = new Rect();

                int index = owner.IndexFromTileViewItem(child);
				int rank = owner.Ranking.RankFromIndex(index);

                if (owner.MaximizedItem == null)
                {
                    // The dragged tile is raised to ZIndex 2 so it stays above the others and
                    // above the maximized tile at 1.
                    if (index == owner.GrabbedIndex)
                    {
                        Panel.SetZIndex(child, 2);
                    }
                    else
                    {
                        child.ClearValue(Panel.ZIndexProperty);
                    }

                    if (this.CalculatedDock.GetOrientation() == System.Windows.Controls.Orientation.Horizontal)
					{
						// Cells fill row by row in horizontal orientation. Example: rank offset 5
						// with 3 columns gives row 1, column 2.
						int row = (rank - _firstVisibleItemRank) / ComputedColumns;
						int column = (rank - _firstVisibleItemRank) % ComputedColumns;

						// Edges are floored from shared multiples, so next cells meet with no
						// gaps. Example: width 300, no scroll bar, 3 columns: column 2 spans 200
						// to 300.
						double x1 = Math.Floor(column * (finalSize.Width - scrollBar.DesiredSize.Width) / ComputedColumns);
						double x2 = Math.Floor((column + 1) * (finalSize.Width - scrollBar.DesiredSize.Width) / ComputedColumns);
						double y1 = Math.Floor(row * finalSize.Height / ComputedRows);
						double y2 = Math.Floor((row + 1) * finalSize.Height / ComputedRows);

						rect = new Rect(x1, y1, x2 - x1, y2 - y1);
					}
					else
					{
						// In vertical orientation the cells fill column by column instead.
						int row = (rank - _firstVisibleItemRank) % ComputedRows;
						int column = (rank - _firstVisibleItemRank) / ComputedRows;

						double x1 = Math.Floor(column * finalSize.Width / ComputedColumns);
						double x2 = Math.Floor((column + 1) * finalSize.Width / ComputedColumns);
						double y1 = Math.Floor(row * (finalSize.Height - scrollBar.DesiredSize.Height) / ComputedRows);
						double y2 = Math.Floor((row + 1) * (finalSize.Height - scrollBar.DesiredSize.Height) / ComputedRows);

						rect = new Rect(x1, y1, x2 - x1, y2 - y1);
					}
				}
				else if (index == owner.MaximizedIndex)
				{
					Panel.SetZIndex(child, 1);

					if (this.CalculatedDock.GetOrientation() == System.Windows.Controls.Orientation.Horizontal)
					{
						// The maximized tile takes all the space left after the scroll bar and the
						// strip.
						rect = new Rect(isTopLeft ? scrollBar.DesiredSize.Width + desired_maximized.Width : 0, 0,
							finalSize.Width - scrollBar.DesiredSize.Width - desired_maximized.Width, finalSize.Height);
					}
					else
					{
						rect = new Rect(0, isTopLeft ? scrollBar.DesiredSize.Height + desired_maximized.Height : 0,
							finalSize.Width, finalSize.Height - scrollBar.DesiredSize.Height - desired_maximized.Height);
					}
				}
				else 
				{
					if (index == owner.GrabbedIndex)
					{
						Panel.SetZIndex(child, 2);
					}
					else
					{
						child.ClearValue(Panel.ZIndexProperty);
					}

					if (this.CalculatedDock.GetOrientation() == System.Windows.Controls.Orientation.Horizontal)
					{
						// Strip tiles are placed at the Offset set in MeasureOverride along the
						// strip, and take the strip's full thickness across it.
						rect = new Rect(isTopLeft ? 0 : finalSize.Width - scrollBar.DesiredSize.Width - desired_maximized.Width, child.Offset,
							desired_maximized.Width, child.DesiredSize.Height);
					}
					else
					{
						rect = new Rect(child.Offset, isTopLeft ? 0 : finalSize.Height - scrollBar.DesiredSize.Height - desired_maximized.Height,
							child.DesiredSize.Width, desired_maximized.Height);
					}
				}
				// Runs before LastFinalRect is replaced, since the animation starts from the old
				// rect.
				Animate(owner, child, rect);

				child.LastFinalRect = rect;

				child.Arrange(rect);
			}

			// Animation is armed for a single arrange pass; a drag sets ShouldAnimate again before
			// its next measure.
			owner.ShouldAnimate = false;
			return finalSize;
		}

		private C1TileView GetItemsOwner()
		{
			// Assumes the panel is the items host of a C1TileView; the cast throws for any other
			// owner.
			return (C1TileView)ItemsControl.GetItemsOwner(this);
		}

		#endregion //Override

		#region Animation

		/// <summary>
		/// Slides a tile from its old rect to its new one. It does nothing if the tile has no old
		/// rect, the rect is unchanged, or ShouldAnimate is false. The layout moves the tile at
		/// once, and a TranslateTransform then starts at old minus new and, having no To value,
		/// eases back to 0, so the tile seems to glide. The property paths target Children[1]
		/// because the ScaleTransform is added first.
		/// </summary>
		private static void Animate(C1TileView tileView, C1TileViewItem child, Rect rect)
		{
			if (child.LastFinalRect.HasValue == false || child.LastFinalRect == rect || tileView.ShouldAnimate == false)
				return;

			var group = new TransformGroup();
			child.RenderTransform = group;

			var scaleTransform = new ScaleTransform();
			group.Children.Add(scaleTransform);
			scaleTransform.CenterX = 0;
			scaleTransform.CenterY = 0;

			var translateTransform = new TranslateTransform();
			group.Children.Add(translateTransform);

			Duration duration = tileView.AnimationDuration;
			var storyBoard = new Storyboard();
			storyBoard.Duration = duration;

			Storyboard.SetTarget(storyBoard, child);

			var innerStoryboard = new Storyboard();
			storyBoard.Children.Add(innerStoryboard);
			Storyboard.SetTarget(innerStoryboard, child);
			innerStoryboard.Duration = duration;

			var animationX = new DoubleAnimation();
			animationX.From = child.LastFinalRect.Value.X - rect.X;
			Storyboard.SetTargetProperty(animationX, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[1].(TranslateTransform.X)"));
			innerStoryboard.Children.Add(animationX);
			animationX.Duration = duration;
			SetEasing(tileView, animationX);

			var animationY = new DoubleAnimation();
			animationY.From = child.LastFinalRect.Value.Y - rect.Y;
			Storyboard.SetTargetProperty(animationY, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[1].(TranslateTransform.Y)"));
			innerStoryboard.Children.Add(animationY);
			animationY.Duration = duration;
			SetEasing(tileView, animationY);

			storyBoard.Begin();
		}

		static private void SetEasing(C1TileView tileView, DoubleAnimation animation)
		{
		}

		#endregion //Animation

		#region Offset

		/// <summary>
		/// Only negative offsets, or a viewport that already holds every item, are forced to 0
		/// here; MeasureOverride clamps the upper end.
		/// </summary>
		private void SetOffset(int offset)
		{
			var owner = GetItemsOwner();

			if (offset < 0 || ViewportSize >= owner.Items.Count)
			{
				offset = 0;
			}

			Offset = offset;

			// Nothing moves until the next measure reads Offset.
			this.InvalidateMeasure();
		}

		#endregion Offset
	}
}
