/*
 * Registers every dependency property of C1ListView once per type, before any instance exists,
 * giving each its default value and a change callback. Each callback casts the sender back to the
 * list view and forwards to an instance handler such as OnZoomChanged or OnSelectedIndexChanged.
 * Properties whose callback body is empty have no reaction here; their values are read where they
 * are used, for example through the scroll viewer bindings set up in InitializeUI. The last step
 * points the default style key at this type so the control picks up its themed template.
 */
#nullable disable
namespace C1.WPF.ListView
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using C1.WPF.Core;

    public partial class C1ListView
    {
        #region ** ctor

        static C1ListView()
        {
            // The two offset properties use the plain WPF registration. Each instance later binds
            // them to the scroll viewer's own offsets, so scrolling lands in
            // OnHorizontalOffsetChanged and OnVerticalOffsetChanged.
            HorizontalOffsetProperty = DependencyProperty.Register("HorizontalOffset", typeof(double), typeof(C1ListView),
            new PropertyMetadata(0.0, (d, a) => (d as C1ListView).OnHorizontalOffsetChanged()));

            VerticalOffsetProperty = DependencyProperty.Register("VerticalOffset", typeof(double), typeof(C1ListView),
            new PropertyMetadata(0.0, (d, a) => (d as C1ListView).OnVerticalOffsetChanged()));

            // A new ItemsSource reaches OnItemsSourceChanged with both the old and new values.
            // That handler wraps the source as a data collection and rebuilds Items.
            ItemsSourceProperty = DependencyPropertyEx.Register<C1ListView, IEnumerable>("ItemsSource", null, null, (s, o, n) => { s.OnItemsSourceChanged(o, n); }, false);

            // NaN is the default width and height. Each change re-sizes the panel's items and then
            // refreshes the view.
            ItemWidthProperty = DependencyPropertyEx.Register<C1ListView, double>("ItemWidth", double.NaN, null, (c, o, n) => { c.OnItemWidthChanged(); }, false);
            ItemHeightProperty = DependencyPropertyEx.Register<C1ListView, double>("ItemHeight", double.NaN, null, (c, o, n) => { c.OnItemHeightChanged(); }, false);
            PreviewItemTemplateProperty = DependencyPropertyEx.Register<C1ListView, DataTemplate>("PreviewItemTemplate", null, null, (c, o, n) => { }, false);
            OrientationProperty = DependencyPropertyEx.Register<C1ListView, Orientation>("Orientation", Orientation.Vertical, null, (c, o, n) => { c.OnOrientationChanged(); }, false);
            RefreshWhileScrollingProperty = DependencyPropertyEx.Register<C1ListView, bool>("RefreshWhileScrolling", true, null, (c, o, n) => { }, false);
            ViewportGapProperty = DependencyPropertyEx.Register<C1ListView, double>("ViewportGap", 0.5, null, (c, o, n) => { }, false);
            ViewportPreviewGapProperty = DependencyPropertyEx.Register<C1ListView, double>("ViewportPreviewGap", 5d, null, (c, o, n) => { }, false);
            // Zoom starts at 1 (unscaled). MinZoom and MaxZoom default to 0.3 and 3. ActualMinZoom
            // and ActualMaxZoom replace NaN, infinite or sub-epsilon values with safe limits.
            ZoomProperty = DependencyPropertyEx.Register<C1ListView, double>("Zoom", 1d, null, (c, o, n) => { c.OnZoomChanged(); }, false);
            MinZoomProperty = DependencyPropertyEx.Register<C1ListView, double>("MinZoom", 0.3, null, (c, o, n) => { c.OnMinZoomChanged(); }, false);
            MaxZoomProperty = DependencyPropertyEx.Register<C1ListView, double>("MaxZoom", 3d, null, (c, o, n) => { c.OnMaxZoomChanged(); }, false);
            ZoomModeProperty = DependencyPropertyEx.Register<C1ListView, ZoomMode>("ZoomMode", ZoomMode.Disabled, null, (c, o, n) => { }, false);
            VerticalScrollBarVisibilityProperty = DependencyPropertyEx.Register<C1ListView, ScrollBarVisibility>("VerticalScrollBarVisibility", ScrollBarVisibility.Auto, null, (c, o, n) => { }, false);
            HorizontalScrollBarVisibilityProperty = DependencyPropertyEx.Register<C1ListView, ScrollBarVisibility>("HorizontalScrollBarVisibility", ScrollBarVisibility.Auto, null, (c, o, n) => { }, false);
            MouseOverBrushProperty = DependencyPropertyEx.Register<C1ListView, Brush>("MouseOverBrush", null, null, (c, o, n) => { }, false);
            CursorBorderBrushProperty = DependencyPropertyEx.Register<C1ListView, Brush>("CursorBorderBrush", null, null, (c, o, n) => { }, false);
            IsSwipeEnabledProperty = DependencyPropertyEx.Register<C1ListView, bool>("IsSwipeEnabled", true, null, (c, o, n) => { }, false);
            // SelectionMode defaults to Single, which matches the mode InitializeModel gives the
            // selection manager. A change copies the new mode into the manager and trims or clears
            // the existing selection.
            SelectionModeProperty = DependencyPropertyEx.Register<C1ListView, C1SelectionMode>("SelectionMode", C1SelectionMode.Single, null, (c, o, n) => { c.OnSelectionModeChanged(); }, false);
            SelectedItemProperty = DependencyPropertyEx.Register<C1ListView, object>("SelectedItem", null, null, (c, o, n) => { c.OnSelectedItemChanged(); }, false);
            SelectedItemsProperty = DependencyPropertyEx.Register<C1ListView, IEnumerable<object>>("SelectedItems", null, null, (c, o, n) => { c.OnSelectedItemsChanged(); }, false);
            ShowCheckBoxesProperty = DependencyPropertyEx.Register<C1ListView, bool>("ShowCheckBoxes", false, null, (c, o, n) => { c.OnShowCheckBoxesChanged(); }, false);
            ShowSelectAllProperty = DependencyPropertyEx.Register<C1ListView, bool>("ShowSelectAll", false, null, (c, o, n) => { c.OnShowSelectAllChanged(); }, false);
            CaptionStyleProperty = DependencyPropertyEx.Register<C1ListView, Style>("CaptionStyle", null, null, (c, o, n) => { }, false);
            SelectAllCaptionProperty = DependencyPropertyEx.Register<C1ListView, string>("SelectAllCaption", null, null, (c, o, n) => { c.OnSelectAllCaptionChanged(); }, false);
            UnSelectAllCaptionProperty = DependencyPropertyEx.Register<C1ListView, string>("UnSelectAllCaption", null, null, (c, o, n) => { c.OnUnSelectAllCaptionChanged(); }, false);
            // -1 is the "nothing selected" value. OnSelectedIndexChanged clears SelectedItem only
            // for exactly -1 and ignores other out-of-range values.
            SelectedIndexProperty = DependencyPropertyEx.Register<C1ListView, int>("SelectedIndex", -1, null, (c, o, n) => { c.OnSelectedIndexChanged(); }, false);
            SelectedBackgroundProperty = DependencyPropertyEx.Register<C1ListView, Brush>("SelectedBackground", null, null, (c, o, n) => { }, false);
            // Overriding DefaultStyleKey makes WPF resolve the control's default style by the
            // C1ListView type rather than the base class.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ListView), new FrameworkPropertyMetadata(typeof(C1ListView)));
        }
        #endregion ** ctor
    }
}
