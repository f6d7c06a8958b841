using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using C1.Android.Core;

namespace C1.Android.Calendar
{
	public abstract partial class CalendarSlotsPanel<S> : ViewGroup, IDependencyObject where S : C1Calendar.CalendarSlotInfo
	{
		/// <summary>
		/// Gets the slots to be displayed in the panel.
		/// </summary>
		/// <returns>The slots.</returns>
		protected abstract IEnumerable<S> GetSlots();

		/// <summary>
		/// Creates a new <see cref="CalendarSlotPresenter"/>.
		/// </summary>
		/// <returns>The <see cref="CalendarSlotPresenter"/>.</returns>
		protected virtual CalendarSlotPresenter CreateContainer()
		{
			return new CalendarSlotPresenter(Context);
		}

		/// <summary>
		/// Creates the content to display, given the <see cref="C1Calendar.CalendarSlotInfo"/> to be represented.
		/// </summary>
		/// <param name="slot">The <see cref="C1Calendar.CalendarSlotInfo"/>.</param>
		/// <returns>The <see cref="View"/> to be displayed as content by the presenter</returns>
		protected virtual View CreateContent(S slot)
		{
			return null;
		}

		/// <summary>
		/// Prepares the presenter to display the given slot.
		/// </summary>
		/// <param name="container">The presenter.</param>
		/// <param name="slot">The slot.</param>
		protected virtual void PrepareContainer(CalendarSlotPresenter container, S slot)
		{
		}

		/// <summary>
		/// Refreshes the slots and updates their content.
		/// </summary>
		/// <param name="keepSlotContent">Whether we want to reuse the view representing slot content. If this is true the content must be bound manually otherwise the content is loaded by calling <see cref="CreateContent"/>.</param>
		public void Refresh(bool keepSlotContent = false)
		{

			// Loop through the recycled containers, and remove any that match one of the current slots exactly.

			if (Recycle)
			{
				// Add all of the presenters to recycle queue.
				// Recycle queue is a First in, First out queue
				// Adding new presenters places those at the end of the queue.
				// This way more recent recycled items will be re-used last, effectively reducing the cycling of recycled elements in subsequent refresh
				// Thus reducing the amount of perceived changes in case similar slots are to be displayed in a row.
				foreach (CalendarSlotPresenter presenter in ViewEx.Children(this))
				{
					// The queue is not cleared between refreshes, so this check keeps a presenter
					// from being queued twice.
					if (!RecycleQueue.Contains(presenter))
					{
						RecycleQueue.Add(presenter);
					}
				}
			}
			else
			{
				// Without recycling, every presenter is dropped and rebuilt from scratch.
				ViewEx.ClearChildren(this);
			}

			// This queue is used for slots that don't match any existing presenters.
			var actionable = new Queue<S>();

			using (var enumerator = GetSlots().GetEnumerator())
			{
				// Update the slot for each presenter, and recycle any that match exactly.
				while (enumerator.MoveNext())
				{
					var slot = enumerator.Current;

					if (Recycle)
					{
						// Try to find an existing, matching presenter.
						CalendarSlotPresenter presenter = RecycleQueue.FirstOrDefault(c => c.Slot != null && c.Slot.Equals(slot));
						if (presenter != null)
						{
							RecycleQueue.Remove(presenter);
							presenter.Slot = slot;

							// Fix for duplicated view in the view hierarchy.
							ViewEx.SetAlpha(presenter, 1);

							// With keepSlotContent the old view stays and must be rebound by the
							// caller.
							if (!keepSlotContent)
							{
								presenter.Content = CreateContent(slot);
							}

							PrepareContainer(presenter, slot);
							// Matched slots skip the actionable queue so their presenter is not
							// reassigned.
							continue;
						}
					}

					// No exact match found, add it to the list of slots that need attention.
					actionable.Enqueue(slot);
				}
			}

			// Unmatched slots take the oldest queued presenters first, new ones only when the
			// queue is empty.
			foreach (S slot in actionable)
			{
				CalendarSlotPresenter presenter;
				// Check if we can recycle existing presenter.
				if (Recycle && RecycleQueue.Count > 0)
				{
					presenter = RecycleQueue[0];
					RecycleQueue.RemoveAt(0);
					// Fix for duplicated view in the view hierarchy.
					ViewEx.SetAlpha(presenter, 1);
				}
				else
				{
					presenter = CreateContainer();
					// Fix for duplicated view in the view hierarchy.
					ViewEx.AddChild(this, presenter);
				}

				presenter.Slot = slot;
				presenter.Content = CreateContent(slot);

				PrepareContainer(presenter, slot);
			}

			// Hide the presenters left in the recycle queue
			if (Recycle)
			{
				// Fix for duplicated view in the view hierarchy.
				ViewEx.InvalidateArrange(this);
				// Leftovers remain children but are made invisible and given a null slot so layout
				// ignores them.
				foreach (var presenter in RecycleQueue)
				{
					// Fix for duplicated view in the view hierarchy.
					ViewEx.SetAlpha(presenter, 0);
					presenter.Slot = null;
				}
			}
		}

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			var measureSpecW = MeasureSpec.GetMode(widthMeasureSpec);
			var measureSpecH = MeasureSpec.GetMode(heightMeasureSpec);
			var measureWidth = MeasureSpec.GetSize(widthMeasureSpec);
			var measureHeight = MeasureSpec.GetSize(heightMeasureSpec);
			var intrinsicSize = GetIntrinsicContentSize(new C1Size(ViewEx.DoubleFromMeasureSpec(widthMeasureSpec), ViewEx.DoubleFromMeasureSpec(heightMeasureSpec)));
			// Exactly specs are honoured; otherwise the size comes from the largest child, capped
			// per cell.
			var w = measureSpecW == MeasureSpecMode.Exactly ? measureWidth : (int)intrinsicSize.Width;
			var h = measureSpecH == MeasureSpecMode.Exactly ? measureHeight : (int)intrinsicSize.Height;
			SetMeasuredDimension(w, h);
		}

		protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
		{
			var w = right - left;
			var h = bottom - top;

			Layout(new C1Size(w, h));
		}

		private C1Size GetIntrinsicContentSize(C1Size availableSize)
		{
			// Calculate the available size of a single item.
			var itemWidth = double.IsInfinity(availableSize.Width) ? double.PositiveInfinity : availableSize.Width / Columns;
			var itemHeight = double.IsInfinity(availableSize.Height) ? double.PositiveInfinity : availableSize.Height / Rows;

			double desiredWidth = 0;
			double desiredHeight = 0;

			// Measure the visible slots and get desired height
			foreach (var child in ViewEx.Children(this))
			{
				var measuredSize = ViewEx.GetMeasureSize((CalendarSlotPresenter)child, new C1Size(itemWidth, itemHeight));
				desiredWidth = Math.Max(desiredWidth, measuredSize.Width);
				desiredHeight = Math.Max(desiredHeight, measuredSize.Height);
			}

			// Each cell gets the largest child size, capped by the available cell share, times the
			// grid count. With width 350 and 7 columns, cells cap at 50.
			return new C1Size(Math.Min(itemWidth, desiredWidth) * Columns, Math.Min(itemHeight, desiredHeight) * Rows);
		}

		/// <summary>
		/// Arrange all the slots in their place.
		/// </summary>
		private C1Size Layout(C1Size finalSize)
		{
			// Flooring the total keeps every offset and size on whole pixels.
			var finalSizeWidth = UseLayoutRounding ? Math.Floor(finalSize.Width) : finalSize.Width;
			var finalSizeHeight = UseLayoutRounding ? Math.Floor(finalSize.Height) : finalSize.Height;

			// Starting at zero means overflow is only measured for slots outside the 0..count-1
			// grid.
			int lowestRow = 0, highestRow = 0, lowestColumn = 0, highestColumn = 0;

			// First grab the slots min and max column and row indexes.
			foreach (CalendarSlotPresenter presenter in ViewEx.Children(this))
			{
				if (presenter.Slot != null)
				{
					var row = presenter.Slot.Row;
					var column = presenter.Slot.Column;

					lowestRow = Math.Min(lowestRow, row);
					highestRow = Math.Max(highestRow, row);
					lowestColumn = Math.Min(lowestColumn, column);
					highestColumn = Math.Max(highestColumn, column);

					// Make sure to snap the slot to the slots grid, and distribute a whole number of pixels to each slot, to prevent flickering of slot borders.
					ViewEx.Arrange(presenter, new C1Rect(GetItemOffset(finalSizeWidth, Columns, column), GetItemOffset(finalSizeHeight, Rows, row), GetItemSize(finalSizeWidth, Columns, column), GetItemSize(finalSizeHeight, Rows, row)));
				}
			}

			// Negative offsets and extents past the final size become the Overflow thickness.
			var left = Math.Max(0, -GetItemOffset(finalSizeWidth, Columns, lowestColumn));
			var right = Math.Max(0, GetItemOffset(finalSizeWidth, Columns, highestColumn + 1) - finalSizeWidth);
			var top = Math.Max(0, -GetItemOffset(finalSizeHeight, Rows, lowestRow));
			var bottom = Math.Max(0, GetItemOffset(finalSizeHeight, Rows, highestRow + 1) - finalSizeHeight);

			Overflow = ThicknessEx.Create(left, top, right, bottom);
			return finalSize;
		}

		/// <summary>
		/// Gets the item size expressed in double units.
		/// </summary>
		/// <remarks>This can be ceiled in order to avoid blurry rendering artifacts in slot layout.</remarks>
		/// <param name="totalLength">The total length.</param>
		/// <param name="itemsCount">The items count.</param>
		/// <param name="index">The index.</param>
		/// <returns>The item size expressed in double units.</returns>
		private double GetItemSize(double totalLength, int itemsCount, int index)
		{
			if (UseLayoutRounding)
			{
				// The last cell in each grid period absorbs the remainder. With 100 and 7 columns,
				// six cells get 14 and the last gets 16.
				var itemSize = Math.Floor(totalLength / itemsCount);
				if (MathEx.AbsMod(index, itemsCount) == itemsCount - 1)
				{
					return totalLength - itemSize * (itemsCount - 1);
				}
				return itemSize;
			}
			return totalLength / itemsCount;
		}

		/// <summary>
		/// Gets the item offset.
		/// </summary>
		/// <remarks>This can be floored in order to avoid blurry rendering artifacts in slot layout.</remarks>
		/// <param name="totalLength">The total length.</param>
		/// <param name="itemsCount">The items count.</param>
		/// <param name="index">The index.</param>
		/// <returns>The item offset.</returns>
		private double GetItemOffset(double totalLength, int itemsCount, int index)
		{
			if (UseLayoutRounding)
			{
				var itemSize = Math.Floor(totalLength / itemsCount);
				// Indexes outside the range wrap into whole extra panel lengths. With 100 and 7,
				// index 8 gives 1*100 + 1*14 = 114, and -1 gives -100 + 6*14 = -16.
				return Math.Floor(index / (double)itemsCount) * totalLength + MathEx.AbsMod(index, itemsCount) * itemSize;
			}
			return totalLength / itemsCount * index;
		}
	}
}
