using System.Threading.Tasks;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.FlexGrid
{
  /// <summary>
  /// Represents a flyout containing a custom editor in the <see cref="BrateTra"/>.
  /// </summary>
	public class BrateTraEditorFlyout : PickerFlyoutBase
	{
	  private BrateTraEditorFlyoutPresenter _flyoutPresenter;
	  private TaskCompletionSource<bool> _tcs;

		#region protected methods

		/// <summary>
		/// Subscribing on open and unsubscribing on close keeps exactly one handler attached
		/// however often the flyout is shown.
		/// </summary>
		private void OnOpened(object sender, object e)
		{
			_flyoutPresenter.ItemSelected += OnItemSelected;
		}

		private void OnItemSelected(object sender, System.EventArgs e)
		{
			// The awaiting ShowAsync call gets true only through this path; a later
			// TrySetResult(false) from OnClosed is then ignored.
			_tcs.TrySetResult(true);
			Hide();
		}

		private void OnClosed(object sender, object e)
		{
			_flyoutPresenter.ItemSelected -= OnItemSelected;
			// Closing without a selection completes the task with false; if an item was already
			// picked, the earlier true stands.
			_tcs.TrySetResult(false);
		}

		/// <summary>
		/// When overridden in a derived class, returns a presenter for this Picker control.
		/// </summary>
		/// <returns>A control that provides a presenter for this Picker flyout.</returns>
		protected override Control CreatePresenter()
		{
			return _flyoutPresenter;
		}

		/// <summary>
		/// When overridden in a derived class, indicates whether the flyout should show OK and cancel buttons.
		/// </summary>
		/// <returns>true to show buttons; false to not show buttons.</returns>
		protected override bool ShouldShowConfirmationButtons()
		{
			return false;
		}

		/// <summary>
		/// When overridden in a derived class, responds to confirmation that a selection is made in the Picker control.
		/// </summary>
		protected override void OnConfirmed()
		{
			base.OnConfirmed();
		}

		#endregion

    #region public methods

    /// <summary>
    /// Opens the <see cref="BrateTraEditorFlyout"/>.
    /// </summary>
    /// <param name="placementTarget">Element to associate with the flyout.</param>
    /// <returns>Task to return result.</returns>
    public async Task<bool> ShowAsync(FrameworkElement placementTarget)
    {
      // A fresh source per call, so each ShowAsync awaits only its own open/close cycle.
      _tcs = new TaskCompletionSource<bool>();
      ShowAt(placementTarget);
      return await _tcs.Task;
    }

    #endregion
  }
}
