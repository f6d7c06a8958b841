/*
 * Places an appointment across a run of time slot cells, trimming the run's pixel bounds so it
 * begins and ends at the appointment's own times instead of at slot edges. The covered cells are
 * TimeSlotElements, whose Start, End and Scale drive the trimming, and the result is stored as the
 * chunk's TunnelBoundRect.
 */
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Schedule
{
	internal class AppointmentElement : CoverElement
	{
		public AppointmentElement(C1.MisaVia.Appointment appointment)
			: base(appointment)
		{ }

		protected override CoveredElement GetCoveredElement(FrameworkElement owner)
		{
			return new TimeSlotElement(owner);
		}

		protected internal override void SetChunkTunnelBoundRect(CoverElementsPane pane, CoverElementChunk chunk)
		{
			C1.MisaVia.Appointment a = DataObject as C1.MisaVia.Appointment;

			// A missing appointment or one being edited keeps the base bounds.
			if (a == null || a.IsEdit)
			{
				base.SetChunkTunnelBoundRect(pane, chunk);
				return;
			}

			TimeSlotElement firstTSE = chunk.CoveredElements[0] as TimeSlotElement;
			TimeSlotElement lastTSE = chunk.CoveredElements[chunk.CoveredElements.Count - 1] as TimeSlotElement;
			Point start = pane.GetStartRefPoint(firstTSE.Owner);
			Point end = pane.GetEndRefPoint(lastTSE.Owner);

			if (a.Start > firstTSE.Start)
			{
				double minElementSize = pane.GetMinElementSize();
				// Fraction of the first slot skipped before the appointment begins: a 9:00–9:30
				// slot (Scale 30) and a 9:10 start give 10/30, moving the start a third of the way
				// in.
				double delta = (a.Start.TimeOfDay.TotalMinutes - firstTSE.Start.TimeOfDay.TotalMinutes) / firstTSE.Scale;
				if (chunk.Orientation == Orientation.Vertical)
				{
					start.Y += firstTSE.Owner.ActualHeight * delta;
					if (end.Y - start.Y < minElementSize)
					{
						start.Y = end.Y - minElementSize;
					}
				}
				else
				{
					start.X += firstTSE.Owner.ActualWidth * delta;
					if (end.X - start.X < minElementSize)
					{
						start.X = end.X - minElementSize;
					}
				}
			}

			if (a.End < lastTSE.End)
			{
				double minElementSize = pane.GetMinElementSize();
				// Negative fraction of the last slot left unused: a 10:00–10:30 slot and a 10:20
				// end give (20 − 30)/30 = −1/3, pulling the end back.
				double delta = (a.End.Subtract(lastTSE.Start).TotalMinutes - lastTSE.Scale) / lastTSE.Scale;
				if (chunk.Orientation == Orientation.Vertical)
				{
					end.Y += firstTSE.Owner.ActualHeight * delta;
					if (end.Y - start.Y < minElementSize)
					{
						end.Y = start.Y + minElementSize;
					}
				}
				else
				{
					end.X += firstTSE.Owner.ActualWidth * delta;
					if (end.X - start.X < minElementSize)
					{
						end.X = start.X + minElementSize;
					}
				}
			}

			chunk.TunnelBoundRect = new Rect(start, end);
		}
	}
}
