using System;
using System.Linq;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Implements a behavior that opacity <see cref="EmptyView"/> when <see cref="FlexGrid"/> don't have any items and
    /// vice versa.
    /// </summary>
    public class EmptyGridBehavior : Behavior<FlexGrid>, IDependencyObject
    {
        private FlexGrid Grid;

        /// <summary>
        /// Called when the behavior is attached to a view.
        /// </summary>
        /// <param name="grid">
        /// Object of the grid to attach.
        /// </param>
        protected override void OnAttachedTo(FlexGrid grid)
        {
            base.OnAttachedTo(grid);

            // Save grid instance in usefull property and initialize it.
            Grid = grid;
            InitializeGrid();
        }

        /// <summary>
        /// Called when the behavior is detached from a view.
        /// </summary>
        /// <param name="grid">
        /// Object of the grid from which to detach.
        /// </param>
        protected override void OnDetachingFrom(FlexGrid grid)
        {
            // Orderly deinitialize the grid and clear links.
            FinalizeGrid();
            Grid = null;

            // Call base method.
            base.OnDetachingFrom(grid);
        }

        private void InitializeGrid()
        {
            Grid.ItemsSourceChanged += OnItemsSourceChanged;
            // Without a collection view there is nothing to watch; the empty view then stays
            // shown.
            if (Grid.CollectionView != null) Grid.CollectionView.CollectionChanged += OnCollectionViewChanged;

            // Update empty view visibility
            UpdateEmptyView();
        }

        private void FinalizeGrid()
        {
            Grid.ItemsSourceChanged -= OnItemsSourceChanged;
            if (Grid.CollectionView != null) Grid.CollectionView.CollectionChanged -= OnCollectionViewChanged;
        }

        public View EmptyView
        {
            get { return (View)GetValue(EmptyViewProperty); }
            set { SetValue(EmptyViewProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="EmptyView"/> dependency property.
        /// </summary>
        public static readonly BindableProperty EmptyViewProperty = BindablePropertyEx.Register<EmptyGridBehavior, View>(
            nameof(EmptyView), null,
            (s, o, n) => s.OnEmptyViewChanged(o, n));
        private void OnItemsSourceChanged(object sender, EventArgs e)
        {
            // A new items source brings a new collection view, so the handler moves from the old
            // view to the new one.
            FinalizeGrid();
            InitializeGrid();
        }

        private void OnEmptyViewChanged(View o, View n)
        {
            // Clearing EmptyView shows again a grid that it hid.
            if (o != null && n == null && Grid != null) Grid.SetAlpha(1);
            UpdateEmptyView();
        }

        private void OnCollectionViewChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateEmptyView();
        }

        private void UpdateEmptyView()
        {
            if (EmptyView != null)
            {
                var have = HaveItems();
                // The view counts as shown only at full opacity.
                var show = EmptyView.GetAlpha() == 1;

                // If state has changed then update opacity and interactable of empty view.
                if (show == have)
                {
                    EmptyView.SetAlpha(have ? 0 : 1);
                    EmptyView.SetUserInteractionEnabled(!have);
                }
                // Hide ItemsSource items when visible an EmptyView
                if (Grid != null)
                {
                    // The grid is faded out while the empty view shows, so the two never appear
                    // together.
                    var showGridItems = Grid.GetAlpha() == 1;
                    if (showGridItems != have)
                        Grid.SetAlpha(have ? 1 : 0);
                }

            }
        }
        private bool HaveItems()
        {
            // No grid or no collection view counts as empty, which shows the empty view.
            if (Grid == null) return false;

            if (Grid.CollectionView == null) return false;

            return Grid.CollectionView.Count > 0;
        }
    }
}
