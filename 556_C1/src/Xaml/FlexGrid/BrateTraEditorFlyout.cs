using System.Threading.Tasks;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Markup;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Flyout that shows the presenter and reports whether the user picked or entered a value.
    /// </summary>
    public class BrateTraEditorFlyout : PickerFlyoutBase
    {
        private BrateTraEditorFlyoutPresenter _flyoutPresenter;

        /// <summary>
        /// Creates a flyout that shows a presenter (written from its caller, CellFactory: no part holds the constructor).
        /// </summary>
        public BrateTraEditorFlyout(BrateTraEditorFlyoutPresenter presenter)
        {
            _flyoutPresenter = presenter;
            Opened += OnOpened;
            Closed += OnClosed;
        }

        private void OnOpened(object sender, object e)
        {
            this._flyoutPresenter.BindingItemsSource();
            // Subscribed on each open and removed on close, so handlers do not pile up over
            // repeated shows.
            this._flyoutPresenter.ItemSelected += OnItemSelected;
        }


        // When an item is selected, set result to be true.
        private void OnItemSelected(object sender, System.EventArgs e)
        {
            // TrySetResult ignores the later false from OnClosed, so a pick still returns true.
            _tcs.TrySetResult(true);
            this.Hide();
        }

        // When flyout closed, set result to be false.
        private void OnClosed(object sender, object e)
        {
            this._flyoutPresenter.ItemSelected -= OnItemSelected;
            _tcs.TrySetResult(false);
        }

        protected override Control CreatePresenter()
        {
            return _flyoutPresenter;
        }

        protected override bool ShouldShowConfirmationButtons()
        {
            return false;
        }

        protected override void OnConfirmed()
        {
            base.OnConfirmed();
        }


        TaskCompletionSource<bool> _tcs;
        /// <summary>
        /// Resolves true when an item is chosen or Enter pressed, false when dismissed otherwise.
        /// </summary>
        public async Task<bool> ShowAsync(FrameworkElement placementTarget)
        {
            // A fresh source per call; calling again before closing replaces the one an earlier
            // caller awaits.
            _tcs = new TaskCompletionSource<bool>();


            this.ShowAt(placementTarget); 
            
            // await task until the flyout closed 
            // When closed, the task completion status would be set and the code continues.
            return await _tcs.Task;
        }
    }
}
