using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using CoreGraphics;
using C1.iOS.Core;
using UIKit;
using Foundation;

namespace C1.iOS.Calendar
{
	/// <summary>
	/// Represents a panel that layouts cells as grid. It also has automatic recycling of cells.
	/// </summary>
	/// <typeparam name="S">The type of the item representing cell.</typeparam>
	public abstract class CalendarSlotsPanel<S> : UIView, IDependencyObject
		where S : C1Calendar.CalendarSlotInfo
	{
		private List<CalendarSlotPresenter> RecycleQueue
		{
			get;
			set;
		}

		/// <summary>
		/// This is always true here, so containers are reused rather than rebuilt.
		/// </summary>
		private bool Recycle = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="CalendarSlotsPanel{S}"/> class.
		/// </summary>
		public CalendarSlotsPanel()
		{
			Initialize();
		}

		private void Initialize()
		{
			RecycleQueue = new List<CalendarSlotPresenter>();
		}

		#region Dependency properties

		private void SetValue(DependencyProperty dp, object value)
		{
			dp.SetValue(this, value, true);
		}

		private object GetValue(DependencyProperty dp)
		{
			return dp.GetValue(this);
		}

		/// <summary>
		/// Gets the <see cref="C1Calendar"/> object that owns this panel.
		/// </summary>
		public C1Calendar Calendar { get; internal set; }

		internal bool UseLayoutRounding { get; set; }

		/// <summary>
		/// Gets an <see cref="DependencyProperty"/> object representing <see cref="Rows"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty RowsProperty = DependencyPropertyEx.Register<CalendarSlotsPanel<S>, int>(x => x.Rows, 1);
		/// <summary>
		/// Gets or sets the number of rows in the grid.
		/// </summary>
		public int Rows
		{
			get { return (int)GetValue(RowsProperty); }
			set { SetValue(RowsProperty, value); }
		}

		/// <summary>
		/// Gets an <see cref="DependencyProperty"/> object representing <see cref="Columns"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ColumnsProperty = DependencyPropertyEx.Register<CalendarSlotsPanel<S>, int>(x => x.Columns, 1);
		/// <summary>
		/// Gets or sets the number of columns in the panel.
		/// </summary>
		public int Columns
		{
			get { return (int)GetValue(ColumnsProperty); }
			set { SetValue(ColumnsProperty, value); }
		}
		#endregion

		/// <summary>
		/// Gets a structure that specifies the offset height of the container outside the visible rectangle.
		/// </summary>
		public UIEdgeInsets Overflow { get; private set; }

		/// <summary>
		/// Gets a value that specifies how much overflow there is at the beginning of the container.
		/// </summary>
		public double StartOverflow
		{
			get
			{
				return Calendar.Orientation == CalendarOrientation.Horizontal ? (double)Overflow.Left : (double)Overflow.Top;
			}
		}

		/// <summary>
		/// Gets a value that specifies how much overflow there is at the end of the container.
		/// </summary>
		public double EndOverflow
		{
			get
			{
				return Calendar.Orientation == CalendarOrientation.Horizontal ? (double)Overflow.Right : (double)Overflow.Bottom;
			}
		}

		/// <summary>
		/// Gets the slot items.
		/// </summary>
		/// <returns></returns>
		protected abstract IEnumerable<S> GetSlots();

		/// <summary>
		/// Creates a container for a cell.
		/// </summary>
		protected virtual CalendarSlotPresenter CreateContainer()
		{
			return new CalendarSlotPresenter();
		}

		/// <summary>
		/// Creates content for a container.
		/// </summary>
		protected virtual UIView CreateContent(S slot)
		{
			return null;
		}

		/// <summary>
		/// Prepares a container created by <see cref="CreateContainer"/> before applying a content created by <see cref="CreateContent"/>.
		/// </summary>
		protected virtual void PrepareContainer(CalendarSlotPresenter container, S slot)
		{
		}

		/// <summary>
		/// Regenerates content for cells.
		/// </summary>
		public void Refresh(bool keepSlotContent = false)
		{
			// populate recycle queue
			if (Recycle)
			{
				// Every current child becomes a candidate for reuse; Contains keeps one entry even
				// when Refresh runs again.
				foreach (CalendarSlotPresenter child in this.Children())
				{
					if (!RecycleQueue.Contains(child))
					{
						RecycleQueue.Add(child);
					}
				}
			}
			else
			{
				this.ClearChildren();
			}

			var slots = new Queue<S>();
			foreach (var slot in GetSlots())
			{
				if (Recycle)
				{
					// The first pass reuses the container that already shows an equal slot, so
					// unchanged cells keep their view.
					var container = RecycleQueue.FirstOrDefault(c => c.Slot != null && c.Slot.Equals(slot));
					if (container != null)
					{
						RecycleQueue.Remove(container);
						container.Slot = slot;
						container.SetAlpha(1);
						if (!keepSlotContent)
						{
							// With keepSlotContent the old content stays and only the styling is
							// refreshed.
							container.Content = CreateContent(slot);
						}
						PrepareContainer(container, slot);
						continue;
					}
				}
				// Slots with no matching container wait until all exact matches have been taken.
				slots.Enqueue(slot);
			}

			foreach (var slot in slots)
			{
				CalendarSlotPresenter container;
				if (Recycle && RecycleQueue.Count > 0)
				{
					// The second pass takes any leftover container before creating one, so views
					// are only added when the pool is empty.
					container = RecycleQueue[0];
					RecycleQueue.RemoveAt(0);
					container.SetAlpha(1);
				}
				else
				{
					container = CreateContainer();
					this.AddChild(container);
				}

				container.Slot = slot;
				// A reused container from another slot always gets new content, even with
				// keepSlotContent.
				container.Content = CreateContent(slot);
				PrepareContainer(container, slot);
			}

			if (Recycle)
			{
				// Leftover containers stay as subviews but are hidden with zero alpha and cleared,
				// so they can be reused later.
				this.InvalidateArrange();
				// hide all unused containers
				foreach (var container in RecycleQueue)
				{
					container.SetAlpha(0);
					container.Slot = null;
				}
			}
		}

		/// <inheritdoc />
		public override CGSize IntrinsicContentSize
		{
			get
			{
				return GetIntrinsicContentSize(new CGSize(double.PositiveInfinity, double.PositiveInfinity));
			}
		}

		/// <inheritdoc />
		public override void LayoutSubviews()
		{
			// Animations are switched off so that repositioning reused cells never animates across
			// the grid.
			UIView.AnimationsEnabled = false;
			Layout(Bounds.Size);
			UIView.AnimationsEnabled = true;
		}

		private CGSize GetIntrinsicContentSize(CGSize availableSize)
		{
			// With infinite space each cell is unbounded; otherwise a cell gets an even share of
			// the width.
			double w = double.IsInfinity((double)availableSize.Width) ? double.PositiveInfinity : (double)(availableSize.Width / Columns);
			double h = double.IsInfinity((double)availableSize.Height) ? double.PositiveInfinity : (double)(availableSize.Height / Rows);
			double cellWidth = 0, cellHeight = 0;
			foreach (var container in this.Children())
			{
				var size = ((CalendarSlotPresenter)container).GetIntrinsicContentSize(new CGSize(w, h));
				cellWidth = Math.Max(cellWidth, (double)size.Width);
				cellHeight = Math.Max(cellHeight, (double)size.Height);
			}
			// The grid size is the largest cell times the count, capped at the per-cell share.
			return new CGSize(Math.Min(w, cellWidth) * Columns, Math.Min(h, cellHeight) * Rows);
		}

		private CGSize Layout(CGSize finalSize)
		{
			// Flooring keeps cell edges on whole points when rounding is on.
			double actualWidth = UseLayoutRounding ? Math.Floor((double)finalSize.Width) : (double)finalSize.Width;
			double actualHeight = UseLayoutRounding ? Math.Floor((double)finalSize.Height) : (double)finalSize.Height;

			// The bounds start at zero, so overflow counts only cells before index 0 or past the
			// last index.
			int minRow = 0;
			int maxRow = 0;
			int minColumn = 0;
			int maxColumn = 0;

			foreach (CalendarSlotPresenter container in this.Children())
			{
				var cell = container.Slot;
				if (cell != null)
				{
					int row = cell.Row;
					int column = cell.Column;
					minRow = Math.Min(minRow, row);
					maxRow = Math.Max(maxRow, row);
					minColumn = Math.Min(minColumn, column);
					maxColumn = Math.Max(maxColumn, column);
					container.Arrange(new CGRect(
						GetItemOffset(actualWidth, Columns, column),
						GetItemOffset(actualHeight, Rows, row),
						GetItemSize(actualWidth, Columns, column),
						GetItemSize(actualHeight, Rows, row)));
				}
			}

			// Cells with negative or too-large indices lie outside the bounds, and that distance
			// becomes Overflow.
			double startOverflow = Math.Max(0, -GetItemOffset(actualWidth, Columns, minColumn));
			double endOverflow = Math.Max(0, GetItemOffset(actualWidth, Columns, maxColumn + 1) - actualWidth);

			double upOverflow = Math.Max(0, -GetItemOffset(actualHeight, Rows, minRow));
			double downOverflow = Math.Max(0, GetItemOffset(actualHeight, Rows, maxRow + 1) - actualHeight);

			Overflow = ThicknessEx.Create(startOverflow, upOverflow, endOverflow, downOverflow);

			return finalSize;
		}

		private double GetItemSize(double totalLength, int itemsCount, int index)
		{
			if (UseLayoutRounding)
			{
				var chunk = Math.Floor(totalLength / itemsCount);
				// The last column takes the remainder: width 100 over 7 gives 14 for six cells and
				// 16 for the last.
				if (index.AbsMod(itemsCount) == itemsCount - 1)
					return totalLength - chunk * (itemsCount - 1);
				return chunk;
			}
			return totalLength / itemsCount;
		}

		private double GetItemOffset(double totalLength, int itemsCount, int index)
		{
			if (UseLayoutRounding)
			{
				var chunk = Math.Floor(totalLength / itemsCount);
				// Indices outside 0..count-1 wrap into the next or previous block: with width 100
				// over 7, index -1 is at -100 + 6*14 = -16.
				return Math.Floor((double)index / itemsCount) * totalLength + index.AbsMod(itemsCount) * chunk;
			}
			return totalLength / itemsCount * index;
		}
	}
}
