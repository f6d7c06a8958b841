/*
 * Menu item that shows its choices as a tile list from its template instead of header content.
 * Applying the template finds the C1TileListView part, turns its selection off and attaches two
 * handlers. A tapped tile raises this item's click with the tile's data as source, and each loaded
 * tile whose data is a C1MenuItem gets that item's Header as tooltip. IsUIInitialized records
 * whether the handlers are attached, so a template reapply or Dispose detaches them first. The
 * tile size, source and template properties have no change logic here.
 */
using C1.WPF.Core;
using C1.WPF.ListView;
using C1.CodeGeneration;
using System;
using System.Linq;
using System.Collections;
using System.Windows;
using System.Collections.Generic;
using C1.Util;

namespace C1.WPF.Menu
{
    [C1Control]
    [C1TemplatePart(Name = "TileListView", Type = typeof(C1TileListView))]
    [TemplatePart(Name = "TileListView", Type = typeof(C1TileListView))]
    public class C1TilesMenuItem : C1MenuItem
    {
        [C1DependencyProperty]
        private double _tileWidth;
        [C1DependencyProperty]
        private double _tileHeight;
        [C1DependencyProperty]
        private IEnumerable _tileViewItemsSource;
        [C1DependencyProperty]
        private DataTemplate _tileTemplate;

        /// <summary>
        /// Template part found by name in OnApplyTemplate; null before a template is applied and
        /// after Dispose.
        /// </summary>
        private C1TileListView _elementTileListView;

        #region DependencyProperty & CLR properties

        /// <summary>
        /// Default 0 and an empty change callback, so setting it only stores the value with no
        /// coercion or validation in this class.
        /// </summary>
        public static readonly DependencyProperty TileWidthProperty =
        DependencyPropertyEx.Register<C1TilesMenuItem, double>(nameof(TileWidth), 0d, null, (c, o, n) => { }, null, false);

        public static readonly DependencyProperty TileHeightProperty =
        DependencyPropertyEx.Register<C1TilesMenuItem, double>(nameof(TileHeight), 0d, null, (c, o, n) => { }, null, false);

        public static readonly DependencyProperty TileViewItemsSourceProperty =
        DependencyPropertyEx.Register<C1TilesMenuItem, IEnumerable>(nameof(TileViewItemsSource), null, null, (c, o, n) => { }, null, false);

        public static readonly DependencyProperty TileTemplateProperty =
        DependencyPropertyEx.Register<C1TilesMenuItem, DataTemplate>(nameof(TileTemplate), null, null, (c, o, n) => { }, null, false);

        #endregion

        #region HasContent

        /// <summary>
        /// Always false, whatever Header holds.
        /// </summary>
        public override bool HasContent
        {
            get { return false; }
        }

        #endregion

        static C1TilesMenuItem()
        {
            // Without this override the base menu item's default style would be looked up instead
            // of the one keyed to this type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1TilesMenuItem), new FrameworkPropertyMetadata(typeof(C1TilesMenuItem)));
        }

        /// <summary>
        /// Creates an instance of the <see cref="C1TilesMenuItem"/> class.
        /// </summary>
        public C1TilesMenuItem()
        {
            Util.Licensing.LicenseHelper.Validate(typeof(C1TilesMenuItem), this);
        }

        public override void OnApplyTemplate()
        {
            // On a reapply, handlers leave the previous list view before the field is replaced, so
            // the old part stops calling into this item.
            if (IsUIInitialized)
            {
                FinalizeUI();
            }
            base.OnApplyTemplate();
            this.IsUIInitialized = true;

            // The template must supply a C1TileListView named TileListView, because InitializeUI
            // uses this result directly and the as-cast gives null otherwise.
            _elementTileListView = GetTemplateChild("TileListView") as C1TileListView;
            InitializeUI();
        }

        protected override void Dispose(bool disposing)
        {
            // A second Dispose skips the cleanup but still reaches base.Dispose.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        // Handlers are detached before the list view is disposed; resetting the
                        // flag stops a later template apply from detaching again.
                        FinalizeUI();
                        IsUIInitialized = false;
                    }
                    // Null-conditional covers an item disposed before any template was applied.
                    _elementTileListView?.Dispose();
                    _elementTileListView = null;
                }
            }
            base.Dispose(disposing);
        }

        #region Input

        /// <summary>
        /// Runs as each tile container loads; tiles whose data is not a C1MenuItem are left without
        /// a tooltip.
        /// </summary>
        private void OnItemContainerLoaded(object sender, EventArgs e)
        {
            var listItemView = sender as ListViewItemView;
            if (listItemView?.Content is C1MenuItem tileMenuItem)
            {
                listItemView.ToolTip = tileMenuItem.Header;
            }
        }

        private void OnTileListItemTapped(object sender, C1.WPF.Core.C1TappedEventArgs e)
        {
            var listItemView = sender as ListViewItemView;
            // Source is the tapped tile's data item, so click handlers can tell which tile was
            // chosen; it is null when the sender is not a ListViewItemView.
            OnClick(new SourcedEventArgs { Source = listItemView?.Content });
        }

        /// <summary>
        /// Prevents double click on C1TilesMenuItem collapser from raising tap event on the item, which results in dismissing the menu.
        /// </summary>
        protected override void OnTapped(object sender, C1.WPF.Core.C1TappedEventArgs e)
        {
        }

        #endregion

        #region Private Methods

        #region Initialize
        private void InitializeUI()
        {
            // With no selection, tapping a tile acts as a command and leaves no tile marked.
            _elementTileListView.SelectionMode = C1.WPF.Core.C1SelectionMode.None;
            _elementTileListView.ItemTapped += OnTileListItemTapped;
            _elementTileListView.ItemContainerLoaded += OnItemContainerLoaded;
        }
        #endregion

        #region Clean up

        /// <summary>
        /// Must unsubscribe exactly the handlers InitializeUI added, on the same list view
        /// instance.
        /// </summary>
        private void FinalizeUI()
        {
            _elementTileListView.ItemTapped -= OnTileListItemTapped;
            _elementTileListView.ItemContainerLoaded -= OnItemContainerLoaded;
        }
        #endregion
        #endregion

        #region Private Fields

        /// <summary>
        /// True while handlers are attached to the current list view; checked before FinalizeUI in
        /// OnApplyTemplate and Dispose.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        #endregion

        #region DependencyProperties

        public double TileWidth
        {
            get { return (double)GetValue(TileWidthProperty); }
            set { SetValue(TileWidthProperty, value); }
        }

        public double TileHeight
        {
            get { return (double)GetValue(TileHeightProperty); }
            set { SetValue(TileHeightProperty, value); }
        }

        public IEnumerable TileViewItemsSource
        {
            get { return (IEnumerable)GetValue(TileViewItemsSourceProperty); }
            set { SetValue(TileViewItemsSourceProperty, value); }
        }

        public DataTemplate TileTemplate
        {
            get { return (DataTemplate)GetValue(TileTemplateProperty); }
            set { SetValue(TileTemplateProperty, value); }
        }

        #endregion
    }
}
