/*
 * Represents one schedule time slot cell. It takes its times from the owner's VisualInterval data
 * context and refines lane occupancy, so appointments sharing a slot only clash when their drawn
 * bounds overlap.
 */
using System;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Schedule
{
	internal class TimeSlotElement : CoveredElement
	{
		public TimeSlotElement(FrameworkElement owner)
			: base(owner)
		{
			VisualInterval vi = owner.DataContext as VisualInterval;
			if (vi == null)
			{
				throw new ArgumentException("DataContext for TimelotElement should be VisualInterval object.");
			}

			Start = vi.StartTime;
			End = vi.EndTime;
		}

		internal DateTime Start
		{
			get;
			private set;
		}

		internal DateTime End
		{
			get;
			private set;
		}

		internal double Scale
		{
			// Slot length in minutes; AppointmentElement divides time offsets by it to get a
			// fraction of the slot's size.
			get { return (End - Start).TotalMinutes; }
		}


		internal override bool IsBusyLane(int laneNumber, CoverElement el, CoverElementCollection coverElementCollection)
		{
			// Busy checking chunk is among chunks of current checking "el"
			if (base.IsBusyLane(laneNumber, el, coverElementCollection))
			{
				Rect rect = new Rect();
				foreach (CoverElementChunk chunk in el.Chunks)
				{
					if (chunk.CoveredElements.Contains(this))
					{
						rect = chunk.TunnelBoundRect;
						// Shrinking by half a pixel on each side stops rectangles that only touch
						// at an edge from counting as overlap.
						rect = new Rect(rect.X + 0.5, rect.Y + 0.5, rect.Width - 1, rect.Height - 1);
						break;
					}
				}

				// Search for envious elements
				int count = coverElementCollection.Count;
				for (int i = 0; i < count; i++)
				{
					CoverElement ce = coverElementCollection[i];
					// Another element in the same lane that covers this slot makes it busy only if
					// its chunk intersects; otherwise the lane is reported free despite the base
					// check.
					if (!ReferenceEquals(ce, el) && ce.Chunks[0].Lane == laneNumber && ce.CoveredElements.Contains(this))
					{
						foreach (CoverElementChunk chunk in ce.Chunks)
						{
							if (chunk.CoveredElements.Contains(this))
							{
								Rect overlap = chunk.TunnelBoundRect;
								overlap.Intersect(rect);
								if (!overlap.IsEmpty)
								{
									return true;
								}

								break;
							}
						}
					}
				}
			}

			return false;
		}
	}
}
