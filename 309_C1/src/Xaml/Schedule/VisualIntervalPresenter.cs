using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;

namespace C1.Xaml.Schedule
{
	/// <summary>
	/// Represents presenter for the <see cref="VisualInterval"/>.
	/// </summary>
	public class VisualIntervalPresenter : ListBoxItem
	{
        #region ctors
        /// <summary>
        /// Initializes a new instance of the <see cref="VisualIntervalPresenter"/> class.
        /// </summary>
        public VisualIntervalPresenter()
		{
		}
        #endregion

        /// <summary>
        /// Gets displayed <see cref="VisualInterval"/>.
        /// </summary>
        public VisualInterval Interval
        {
            get { return this.Content as VisualInterval; }
        }

		protected override void OnDoubleTapped(DoubleTappedRoutedEventArgs e)
		{
			base.OnDoubleTapped(e);
			// we will show dialog under the UI-thread, this is necessary, otherwise we can have exception while gesture is processing:
			PlatformIndependent.C1BeginInvoke(this, () =>
			{
				if (this.Interval != null)
					this.Interval.Scheduler.NewAppointmentDialog(this.Interval);
			});
		}

		protected override void OnKeyDown(KeyRoutedEventArgs e)
		{
			if (e.Key == Windows.System.VirtualKey.Enter)
			{
				// The event is marked handled before the appointment is created, so the parent
				// list does not process Enter as well.
				e.Handled = true;
				// Interval is not null-checked here, unlike in the double-tap path.
				this.Interval.Scheduler.NewInplaceAppointment(this.Interval);				
			}

			base.OnKeyDown(e);
		}
	}
}
