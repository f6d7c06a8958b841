using C1.MisaVia;
using C1.Xaml.Calendar;
using Windows.System;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;

namespace C1.Xaml.Schedule
{
	/// <summary>
	/// Represents a <see cref="ListBoxItem"/> that can contain a single <see cref="VisualInterval"/> object.
	/// </summary>
	public class VisualIntervalPresenter : ListBoxItem
	{
		public VisualIntervalPresenter()
		{
		}

		/// <summary>
		/// Gets the <see cref="VisualInterval"/> contained in the <see cref="VisualIntervalPresenter"/>. Read-only.
		/// </summary>
		public VisualInterval Interval
		{
			get
			{
				// Null when the content is not a VisualInterval.
				return this.Content as VisualInterval;
			}
		}

		protected override void OnDoubleTapped(DoubleTappedRoutedEventArgs e)
		{
			base.OnDoubleTapped(e);

			// Deferred so the base double-tap handling finishes first, and Interval is read again
			// when the dialog opens.
			this.C1BeginInvoke(() =>
			{

				if (Interval != null)
				{
					Interval.Scheduler.NewAppointmentDialog(Interval);
				}
			});
		}

		protected override void OnKeyDown(KeyRoutedEventArgs e)
		{
			if (e.Key == VirtualKey.Enter)
			{
				// Marked handled so the ListBox does not also act on Enter.
				e.Handled = true;

				Interval.Scheduler.NewInplaceAppointment(Interval);
			}

			base.OnKeyDown(e);
		}
	}
}
