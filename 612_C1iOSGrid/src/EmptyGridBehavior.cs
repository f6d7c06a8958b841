/*
 * Switches between a FlexGrid and a separate EmptyView by setting their alpha. When the grid's
 * collection view has items, the grid shows and the empty view is hidden and stops taking touches;
 * otherwise the reverse. On attach it subscribes to the grid's ItemsSourceChanged and to its
 * current CollectionView's CollectionChanged, and each event re-runs the same visibility check.
 * Setting EmptyView re-runs the check too.
 */
using System;
using UIKit;
using System.Linq.Expressions;
using C1.iOS.Core;
using System.Collections.Specialized;

namespace C1.iOS.Grid
{
    /// <summary>
    /// A <see cref="C1.iOS.Core.C1Behavior"/> that can swith to empty view when grid collection is empty.
    /// </summary>
    public class EmptyGridBehavior : C1Behavior<FlexGrid>, IDependencyObject
    {
        #region Fields
        /// <summary>
        /// Set only between OnAttachedTo and OnDetachingFrom, and null otherwise; UpdateEmptyView
        /// and HaveItems check it for null.
        /// </summary>
        private FlexGrid _grid;
        #endregion

        #region Protected methods
        /// <inheritdoc />
        protected override void OnAttachedTo(FlexGrid grid)
        {
            base.OnAttachedTo(grid);
            _grid = grid;
            InitializeGrid();
        }

        /// <inheritdoc />
        protected override void OnDetachingFrom(FlexGrid grid)
        {
            FinalizeGrid();
            _grid = null;
            base.OnDetachingFrom(grid);
        }
        #endregion

        #region Private methods
        private void InitializeGrid()
        {
            _grid.ItemsSourceChanged += OnItemsSourceChanged;
            if (_grid.CollectionView != null)
            {
                _grid.CollectionView.CollectionChanged += OnCollectionViewChanged;
            }
            
            // Runs the check once here, so the views are correct before any collection event
            // arrives.
            UpdateEmptyView();
        }

        private void FinalizeGrid()
        {
            _grid.ItemsSourceChanged -= OnItemsSourceChanged;
            if (_grid.CollectionView != null)
            {
                _grid.CollectionView.CollectionChanged -= OnCollectionViewChanged;
            }
        }
        #endregion

        #region Object model
        /// <summary>
        /// Gets or sets the view for empty grid. 
        /// </summary>
        public UIView EmptyView
        {
            get { return (UIView)GetValue(EmptyViewProperty); }
            set { SetValue(EmptyViewProperty, value); }
        }
        #endregion

        #region Dependency properies
        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        /// <summary>
        /// Identifies EmptyView dependency proprty.
        /// </summary>
        public static readonly DependencyProperty EmptyViewProperty =
            DependencyPropertyEx.Register<EmptyGridBehavior, UIView>(p => p.EmptyView, null, null,
                (s, o, n) => s.OnEmptyViewChanged(o, n));
        #endregion

        #region Event Handlers
        void OnItemsSourceChanged(object sender, EventArgs e)
        {
            // Drops the handlers and subscribes again to whatever CollectionView the grid exposes
            // now, then re-runs the check through InitializeGrid.
            FinalizeGrid();
            InitializeGrid();
        }

        void OnEmptyViewChanged(UIView o, UIView n)
        {
            // Clearing EmptyView shows again a grid that it hid.
            if (o != null && n == null && _grid != null)
            {
                _grid.SetAlpha(1);
            }
            UpdateEmptyView();
        }

        void OnCollectionViewChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateEmptyView();
        }

        private void UpdateEmptyView()
        {
            // With no EmptyView the grid's alpha is left as it is.
            if (EmptyView != null)
            {
                var haveItems = HaveItems();
                // Parsed as (alpha == 1) == haveItems, which is true only when the empty view's
                // state is wrong. For example, with items present and the empty view at alpha 1,
                // it is hidden (alpha 0) and interaction is turned off.
                if (EmptyView.GetAlpha() == 1 == haveItems)
                {
                    EmptyView.SetAlpha(haveItems ? 0 : 1);
                    EmptyView.SetUserInteractionEnabled(!haveItems);
                }
                // Parsed as (alpha == 1) != haveItems. For example, with no items and the grid at
                // alpha 1 the result is true, so the grid goes to alpha 0.
                if (_grid != null && _grid.GetAlpha() == 1 != haveItems)
                {
                    _grid.SetAlpha(haveItems ? 1 : 0);
                }
            }
        }

        /// <summary>
        /// Returns false when the behavior is detached or the grid has no CollectionView, so the
        /// empty view is shown in those cases.
        /// </summary>
        private bool HaveItems()
        {
            if (_grid == null)
            {
                return false;
            }

            if (_grid.CollectionView == null)
            {
                return false;
            }

            return _grid.CollectionView.Count > 0;
        }
        #endregion
    }
}
