/*
 * Toolbar tools for a C1RichTextBox. A border drop-down applies edge flags to the selection using
 * its own Brush and Thickness, and a format-painter toggle copies formatting and pastes it on the
 * next mouse selection. An abstract button base runs a Do step on the selection, with two view
 * buttons that size pages to the viewport, and a generic toggle base maps its checked state to a
 * value set on each edit range. Every tool registers its RichTextBox property through
 * C1RichTextTool.RegisterProperty and C1RichTextTool.Initialize. Edits run inside a
 * DocumentHistoryGroup on the box's DocumentHistory and end by focusing the editor.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using C1.Silverlight;
using C1.Silverlight.RichTextBox.Documents;
using C1.Silverlight.Toolbar;

namespace C1.Silverlight.RichTextBox
{
    #region Tools

    #region Borders

    /// <summary>
    /// Menu item that holds a chosen weight: each sub-item comes from ItemsSource, and its Icon
    /// renders IconTemplate with Thickness as content.
    /// </summary>
    public class C1ThicknessMenuItem : C1MenuItem
    {
        #region Thickness

        /// <summary>
        /// Registered without metadata, so no change callback runs; the icon binding and the
        /// two-way binding from C1BorderTool are what carry the value.
        /// </summary>
        public static readonly DependencyProperty ThicknessProperty =
            DependencyProperty.Register(
            "Thickness",
            typeof(double),
            typeof(C1ThicknessMenuItem),
            null);

        public double Thickness
        {
            get { return (double)GetValue(ThicknessProperty); }
            set { SetValue(ThicknessProperty, value); }
        }

        #endregion

        #region IconTemplate

        /// <summary>
        /// Read once when the icon is built in OnAfterApplyTemplate and assigned rather than bound,
        /// so changing it later does not reach an existing icon.
        /// </summary>
        public static readonly DependencyProperty IconTemplateProperty =
            DependencyProperty.Register(
            "IconTemplate",
            typeof(DataTemplate),
            typeof(C1ThicknessMenuItem),
            null);

        public DataTemplate IconTemplate
        {
            get { return (DataTemplate)GetValue(IconTemplateProperty); }
            set { SetValue(IconTemplateProperty, value); }
        }

        #endregion

        public C1ThicknessMenuItem()
        {
            this.DefaultStyleKey = typeof(C1ThicknessMenuItem);
        }
        public override void OnApplyTemplate()
        {
            string delayedTemplateApplicationException = string.Empty;

            base.OnApplyTemplate();
            _isLoaded = true;

            if (!string.IsNullOrEmpty(delayedTemplateApplicationException))
            {
                // Situation 2: Missing template part(s)
                _isLoaded = false;

                if (Template == null)
                {
                    // Situation 1: No template
                    return;
                }

                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1ThicknessMenuItem.\nDetails: {0}", delayedTemplateApplicationException));
                }
            }
            else
            {
                // The icon is built only after the base template is applied, and each template
                // application replaces Icon with a new presenter.
                OnAfterApplyTemplate();
            }
        }

        /// <summary>
        /// Set to true once the template is applied; internal, so it is readable from elsewhere in
        /// the assembly.
        /// </summary>
        internal bool _isLoaded;

        private void OnAfterApplyTemplate()
        {
            var icon = new ContentPresenter()
            {
                ContentTemplate = IconTemplate,
            };

            // Content follows Thickness, so choosing 4.0 from the list redraws the icon with 4.0
            // as its content.
            icon.SetBinding(ContentPresenter.ContentProperty, new Binding().From<C1ThicknessMenuItem>(this, c => c.Thickness));

            Icon = icon;
        }

        /// <summary>
        /// Each generated container, one per ItemsSource value such as 1.0 through 8.0 from
        /// BorderMenuItem, gets a click handler whose closure captures that item. A double is
        /// written to Thickness; any other item only closes the submenu.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            var mi = element as C1MenuItem;
            if (mi != null)
            {
                mi.Click += (s, e) =>
                {
                    IsSubmenuOpen = false;

                    if (item is double)
                    {
                        Thickness = (double)item;
                    }
                };
            }
        }
    }

    /// <summary>
    /// Drop-down whose header is a toggle that reapplies the last chosen border set and whose
    /// content is a menu of border choices plus color and weight pickers. Brush and Thickness are
    /// bound two-way to those pickers, so picking them changes what later border clicks apply.
    /// </summary>
    public class C1BorderTool : C1ToolbarDropDown, IUpdateableTool
    {
        /// <summary>
        /// Content object for border icons and the header: templates can bind to the edge booleans,
        /// and Update sets Selected. Flags is a plain CLR property with no notification, so the
        /// code replaces the Proxy instead of changing Flags.
        /// </summary>
        public class Proxy : DependencyObject
        {
            public C1BorderFlags Flags { get; set; }

            /// <summary>
            /// Each edge property is true when its flag's bits overlap Flags; with Flags =
            /// Horizontal | Vertical, both Horizontal and Vertical are true and the four outer
            /// edges are false.
            /// </summary>
            public bool Bottom { get { return (Flags & C1BorderFlags.Bottom) != 0; } }
            public bool Top { get { return (Flags & C1BorderFlags.Top) != 0; } }
            public bool Left { get { return (Flags & C1BorderFlags.Left) != 0; } }
            public bool Right { get { return (Flags & C1BorderFlags.Right) != 0; } }
            public bool Horizontal { get { return (Flags & C1BorderFlags.Horizontal) != 0; } }
            public bool Vertical { get { return (Flags & C1BorderFlags.Vertical) != 0; } }

            #region Selected

            public static readonly DependencyProperty SelectedProperty =
                DependencyProperty.Register(
                "Selected",
                typeof(bool),
                typeof(Proxy),
                new PropertyMetadata(false));

            public bool Selected
            {
                get { return (bool)GetValue(SelectedProperty); }
                set { SetValue(SelectedProperty, value); }
            }

            #endregion
        }

        #region IconTemplate

        public static readonly DependencyProperty IconTemplateProperty
            = DependencyProperty.Register(
            "IconTemplate",
            typeof(DataTemplate),
            typeof(C1BorderTool),
            new PropertyMetadata(null));

        public DataTemplate IconTemplate
        {
            get { return (DataTemplate)GetValue(IconTemplateProperty); }
            set { SetValue(IconTemplateProperty, value); }
        }

        #endregion

        #region Brush

        /// <summary>
        /// The default is one black SolidColorBrush created when the property is registered and
        /// shared as the default by every C1BorderTool.
        /// </summary>
        public static readonly DependencyProperty BrushProperty
            = DependencyProperty.Register(
            "Brush",
            typeof(Brush),
            typeof(C1BorderTool),
            new PropertyMetadata((object)new SolidColorBrush(Colors.Black)));

        public Brush Brush
        {
            get { return (Brush)GetValue(BrushProperty); }
            set { SetValue(BrushProperty, value); }
        }

        #endregion

        #region Thickness

        /// <summary>
        /// Defaults to 1.0, the first entry in the weight list built by BorderMenuItem.
        /// </summary>
        public static readonly DependencyProperty ThicknessProperty
            = DependencyProperty.Register(
            "Thickness",
            typeof(double),
            typeof(C1BorderTool),
            new PropertyMetadata((object)1.0));

        public double Thickness
        {
            get { return (double)GetValue(ThicknessProperty); }
            set { SetValue(ThicknessProperty, value); }
        }

        #endregion

        #region RichTextBoxProperty

        public static readonly DependencyProperty RichTextBoxProperty =
            C1RichTextTool.RegisterProperty(typeof(C1BorderTool));

        public C1RichTextBox RichTextBox
        {
            get { return (C1RichTextBox)GetValue(RichTextBoxProperty); }
            set { SetValue(RichTextBoxProperty, value); }
        }

        #endregion

        /// <summary>
        /// Header button; its Content is the Proxy for the border set a header click applies, read
        /// by the click handler and by Update.
        /// </summary>
        private C1ToolbarToggleButton _toggle;

        public C1BorderTool()
        {
            this.DefaultStyleKey = typeof(C1BorderTool);
            C1RichTextTool.Initialize(this, RichTextBoxProperty);

            this.SetToolTip(Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Tools_BorderTool);

            Header = _toggle = new C1ToolbarToggleButton
            {
                Padding = new Thickness(0),
            };

            _toggle.SetBinding(ContentControl.ContentTemplateProperty, new Binding().From<C1BorderTool>(this, x => x.IconTemplate));

            // Casts Content to Proxy, so it relies on OnApplyTemplate having already set that
            // content.
            _toggle.Click += (s, e) =>
                ToggleBorders(((Proxy)_toggle.Content).Flags);

            // "All" is Outside | Inside and "Inside" is Horizontal | Vertical. The separators,
            // color item and weight item have no Proxy icon, and Update skips them.
            Content = new Border
            {
                Child = new C1MenuList
                {
                    Items =
                    {
                        MenuItem("Tools_BorderTool_BottomBorder", C1BorderFlags.Bottom),
                        MenuItem("Tools_BorderTool_TopBorder", C1BorderFlags.Top),
                        MenuItem("Tools_BorderTool_LeftBorder", C1BorderFlags.Left),
                        MenuItem("Tools_BorderTool_RightBorder", C1BorderFlags.Right),
                        new C1Separator(),
                        MenuItem("Tools_BorderTool_NoBorder", C1BorderFlags.None),
                        MenuItem("Tools_BorderTool_AllBorders", C1BorderFlags.Outside | C1BorderFlags.Inside),
                        MenuItem("Tools_BorderTool_OutsideBorders", C1BorderFlags.Outside),
                        MenuItem("Tools_BorderTool_InsideBorders", C1BorderFlags.Horizontal | C1BorderFlags.Vertical),
                        new C1Separator(),
                        MenuItem("Tools_BorderTool_InsideHorizontalBorders", C1BorderFlags.Horizontal),
                        MenuItem("Tools_BorderTool_InsideVerticalBorders", C1BorderFlags.Vertical),
                        new C1Separator(),
                        ColorMenuItem(),
                        BorderMenuItem(),
                    }
                }
            };

        }
        /// <summary>
        /// Each template application resets the header to the Bottom border set.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _toggle.Content = new Proxy
            {
                Flags = C1BorderFlags.Bottom,
            };
        }

        /// <summary>
        /// Builds one border choice; header is a resource key passed to SetHeader. A click makes
        /// the header repeat this choice by giving it a new Proxy, applies the flags, then closes
        /// the drop-down. The icon's Proxy is set only on Loaded, so before then Update finds no
        /// Proxy and leaves the item alone.
        /// </summary>
        private C1MenuItem MenuItem(string header, C1BorderFlags flags)
        {
            var icon = new ContentPresenter();
            icon.SetBinding(ContentPresenter.ContentTemplateProperty, new Binding().From<C1BorderTool>(this, x => x.IconTemplate));

            var item = new C1MenuItem { Icon = icon };

            item.SetHeader(header);
            item.Click += (s, e) =>
            {
                _toggle.Content = new Proxy
                {
                    Flags = flags,
                };

                ToggleBorders(flags);
                IsDropDownOpen = false;
            };

            item.Loaded += (s, e) =>
                icon.Content = new Proxy { Flags = flags };

            return item;
        }

        /// <summary>
        /// Color choices come from C1ColorTool.Brushes; the two-way binding keeps the picker and
        /// Brush in step in both directions.
        /// </summary>
        private C1MenuItem ColorMenuItem()
        {
            var item = new C1ColorPickerMenuItem
            {
                ItemsSource = C1ColorTool.Brushes,
            };

            item.SetHeader("Tools_BorderTool_Color");

            item.SetBinding(C1ColorPickerMenuItem.BrushProperty,
                new Binding { Mode = BindingMode.TwoWay }
                    .From<C1BorderTool>(this, x => x.Brush));

            return item;
        }

        /// <summary>
        /// Offers weights 1, 2, 3, 4, 6 and 8; each one picked flows two-way into Thickness through
        /// C1ThicknessMenuItem.
        /// </summary>
        private C1MenuItem BorderMenuItem()
        {
            var item = new C1ThicknessMenuItem
            {
                ItemsSource = new[] { 1.0, 2.0, 3.0, 4.0, 6.0, 8.0 },
            };

            item.SetHeader("Tools_BorderTool_Weight");

            item.SetBinding(C1ThicknessMenuItem.ThicknessProperty,
                new Binding { Mode = BindingMode.TwoWay }
                    .From<C1BorderTool>(this, x => x.Thickness));

            return item;
        }

        /// <summary>
        /// Does nothing without a RichTextBox. None clears every edge (Outside | Inside) by setting
        /// thickness 0. Other flags toggle: if the visible borders already hold every requested bit
        /// they are set to 0, otherwise they get Brush and Thickness. With Bottom | Top visible,
        /// clicking Bottom removes it; clicking Left adds it at 1.0. With only Bottom visible,
        /// Outside is applied in full.
        /// </summary>
        private void ToggleBorders(C1BorderFlags flags)
        {
            if (RichTextBox != null)
            {
                using (new DocumentHistoryGroup(this.RichTextBox.DocumentHistory))
                {
                    var selection = this.RichTextBox.Selection;

                    if (flags == C1BorderFlags.None)
                    {
                        this.RichTextBox.Selection.SetBorders(C1BorderFlags.Outside | C1BorderFlags.Inside, Brush, 0.0);
                    }
                    else
                    {
                        this.RichTextBox.Selection.SetBorders(flags, Brush, Contains(selection.GetVisibleBorders(), flags) ? 0.0 : Thickness);
                    }

                    // Hands focus back to the editor after the toolbar click.
                    RichTextBox.Focus();
                }
            }
        }

        /// <summary>
        /// Syncs visuals to the selection: the header is checked when the visible borders contain
        /// all of its flags, and each menu icon's Proxy is Selected by the same test. RichTextBox
        /// must be set before this is called, because it is not checked here.
        /// </summary>
        public void Update()
        {
            var flags = RichTextBox.Selection.GetVisibleBorders();

            var toggleProxy = _toggle.Content as Proxy;
            if (toggleProxy != null)
            {
                _toggle.IsChecked = Contains(flags, toggleProxy.Flags);
            }

            // Content is the Border built in the constructor, wrapping the list, or the list
            // itself; anything else ends the update.
            var menuLists = (Content is Border ? ((Border)Content).Child : Content) as C1MenuList;
            if (menuLists == null)
                return;

            foreach (var mi in menuLists.Items.OfType<C1MenuItem>())
            {
                // The weight item's Icon is also a ContentPresenter, but its content is the bound
                // double, so the Proxy check skips it.
                var proxyPresenter = mi.Icon as ContentPresenter;
                if (proxyPresenter != null)
                {
                    var proxy = proxyPresenter.Content as Proxy;
                    if (proxy != null)
                    {
                        proxy.Selected = Contains(flags, proxy.Flags);
                    }
                }
            }
        }
        /// <summary>
        /// True only when flags2 is not None and all of its bits are in flags. With flags = Bottom
        /// | Left, flags2 = Bottom gives true and Bottom | Top gives false; None never matches, so
        /// "No Border" is never Selected.
        /// </summary>
        private bool Contains(C1BorderFlags flags, C1BorderFlags flags2)
        {
            return flags2 != C1BorderFlags.None
                && (flags & flags2) == flags2;
        }
    }

    #endregion

    #region Format

    /// <summary>
    /// Checking the button copies the selection's formatting; the next completed mouse selection
    /// receives it, and the button unchecks itself.
    /// </summary>
    public class C1FormatPainterTool : C1ToolbarToggleButton
    {
        #region RichTextBoxProperty

        public static readonly DependencyProperty RichTextBoxProperty =
            C1RichTextTool.RegisterProperty(typeof(C1FormatPainterTool));

        public C1RichTextBox RichTextBox
        {
            get { return (C1RichTextBox)GetValue(RichTextBoxProperty); }
            set { SetValue(RichTextBoxProperty, value); }
        }

        #endregion

        public C1FormatPainterTool()
        {
            C1RichTextTool.Initialize(this, RichTextBoxProperty);

            this.DefaultStyleKey = typeof(C1FormatPainterTool);

            this.SetToolTip(Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.FormatPainter);

            // Only Checked is handled. The selection handler stays attached after unchecking, and
            // OnMouseSelection does nothing while IsChecked is not true.
            Checked += new RoutedEventHandler(OnChecked);
        }

        private void OnChecked(object sender, RoutedEventArgs e)
        {
            if (RichTextBox != null)
            {
                RichTextBox.FormatCopy();

                // Removing before adding keeps a single subscription when the button is checked
                // repeatedly.
                RichTextBox.MouseSelectionCompleted -= OnMouseSelection;
                RichTextBox.MouseSelectionCompleted += OnMouseSelection;
            }
        }
        private void OnMouseSelection(object sender, EventArgs e)
        {
            if (this.RichTextBox != null)
            {
                if (IsChecked == true)
                {
                    using (new DocumentHistoryGroup(this.RichTextBox.DocumentHistory))
                    {
                        RichTextBox.FormatPaste();
                        RichTextBox.Focus();
                    }

                    // Unchecking after the paste limits each check to one paste.
                    IsChecked = false;
                }
            }
        }
    }

    #endregion

    #region View

    /// <summary>
    /// Base for one-shot buttons. A click with a RichTextBox set opens a DocumentHistoryGroup,
    /// trims the selection's runs if TrimRuns is on, calls Do with the range and refocuses the
    /// editor. Subclasses can switch TrimRuns off through its protected setter.
    /// </summary>
    public abstract class C1ButtonTool : C1ToolbarButton
    {
        #region RichTextBoxProperty

        public static readonly DependencyProperty RichTextBoxProperty =
            C1RichTextTool.RegisterProperty(typeof(C1ButtonTool));

        public C1RichTextBox RichTextBox
        {
            get { return (C1RichTextBox)GetValue(RichTextBoxProperty); }
            set { SetValue(RichTextBoxProperty, value); }
        }

        #endregion

        public C1ButtonTool()
        {
            C1RichTextTool.Initialize(this, RichTextBoxProperty);
            TrimRuns = true;
        }

        protected override void OnClick()
        {
            base.OnClick();

            if (RichTextBox != null)
            {
                using (new DocumentHistoryGroup(this.RichTextBox.DocumentHistory))
                {
                    var range = this.RichTextBox.Selection;
                    if (TrimRuns)
                    {
                        // The trimmed range is assigned back to Selection so the editor shows the
                        // same range that Do receives.
                        range.TrimRuns();
                        RichTextBox.Selection = range;
                    }

                    Do(range);
                    RichTextBox.Focus();
                }
            }
        }

        protected bool TrimRuns { get; set; } // by default, set to true
        protected abstract void Do(C1TextRange range);

        #region Helper classes to create a C1Window dynamically

        /// <summary>
        /// Lets code in the assembly close or show a C1Window modally without depending on C1Window
        /// itself.
        /// </summary>
        internal interface IWindow
        {
            void Close();
            void ShowModal();
        }
        /// <summary>
        /// Wraps content in a ToolWindow with title as its header and centers it; the window is
        /// returned unshown, so the caller calls ShowModal.
        /// </summary>
        internal IWindow CreateWindow(object content, string title)
        {
            var window = new ToolWindow
            {
                Content = content,
                Header = title,
            };

            window.CenterOnScreen();
            return window;
        }

        /// <summary>
        /// Explicit implementations forward to the C1Window base methods.
        /// </summary>
        private class ToolWindow : C1Window, IWindow
        {
            void IWindow.Close()
            {
                base.Close();
            }
            void IWindow.ShowModal()
            {
                base.ShowModal();
            }
        }

        #endregion
    }

    public class C1OnePageTool : C1ButtonTool
    {
        /// <summary>
        /// Panel template with a single column of pages, loaded whenever the zoom or mode changes.
        /// </summary>
        const string PrintPanelTemplate =
@"<ItemsPanelTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" 
                xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml""
                xmlns:c1=""http://schemas.veltenor.com/winfx/2006/xaml"">
                <c1:C1PagesPanel Columns=""1"" /></ItemsPanelTemplate>";

        public C1OnePageTool()
        {
            this.DefaultStyleKey = typeof(C1OnePageTool);
            this.SetToolTip(Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.View_OnePage);
        }

        /// <summary>
        /// Switches to one-page view; the zoom is the smaller of the width and height fits, so a
        /// whole page shows. With a 1000×800 viewport, 20 margins on every side and an 816×1056
        /// page: width gives 960/816 ≈ 1.18, height 760/1056 ≈ 0.72, and 0.72 is used.
        /// </summary>
        protected override void Do(C1TextRange range)
        {
            var ll = RichTextBox.ViewManager.PresenterInfo as C1PageLayout;
            if (ll != null)
            {
                // Zoom is computed only when the page size is known and the viewport has been
                // measured.
                if (!double.IsNaN(ll.Width)
                    && RichTextBox.ViewportWidth > 0
                    && !double.IsNaN(ll.Height) && RichTextBox.ViewportHeight > 0)
                {
                    var zoom = Math.Min(
                        (RichTextBox.ViewportWidth - ll.Margin.Left - ll.Margin.Right) / ll.Width,
                        (RichTextBox.ViewportHeight - ll.Margin.Top - ll.Margin.Bottom) / ll.Height);

                    // Reconfigures only when the mode or exact zoom differs, which avoids
                    // reloading the template on repeat clicks.
                    if (RichTextBox.PageViewMode != PageViewMode.OnePage
                        || RichTextBox.Zoom != zoom)
                    {
                        if (RichTextBox.ViewMode != TextViewMode.Print)
                        {
                            RichTextBox.ViewMode = TextViewMode.Print;
                        }

                        RichTextBox.PrintPanelTemplate = PlatformIndependent.C1LoadXaml<ItemsPanelTemplate>(PrintPanelTemplate);
                        RichTextBox.Zoom = zoom;
                    }
                }
            }

            // Runs in every case, so the mode changes even when the layout is not a C1PageLayout
            // or the sizes are unknown.
            RichTextBox.PageViewMode = PageViewMode.OnePage;
        }
    }
    public class C1FitWidthTool : C1ButtonTool
    {
        /// <summary>
        /// No Columns value is given, so the column count is left to C1PagesPanel.
        /// </summary>
        const string PrintPanelTemplate =
@"<ItemsPanelTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" 
                xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml""
                xmlns:c1=""http://schemas.veltenor.com/winfx/2006/xaml"">
                <c1:C1PagesPanel /></ItemsPanelTemplate>";

        public C1FitWidthTool()
        {
            this.DefaultStyleKey = typeof(C1FitWidthTool);
            this.SetToolTip(Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.View_FitWidth);
        }

        /// <summary>
        /// Same flow as C1OnePageTool, but the zoom comes from width alone: a viewport width of
        /// 1000 with 20 + 20 margins and an 800-wide page gives 960/800 = 1.2. The height checks
        /// still gate it.
        /// </summary>
        protected override void Do(C1TextRange range)
        {
            var ll = RichTextBox.ViewManager.PresenterInfo as C1PageLayout;
            if (ll != null)
            {
                if (!double.IsNaN(ll.Width)
                    && RichTextBox.ViewportWidth > 0
                    && !double.IsNaN(ll.Height) && RichTextBox.ViewportHeight > 0)
                {
                    var zoom = (RichTextBox.ViewportWidth - ll.Margin.Left - ll.Margin.Right) / ll.Width;
                    if (RichTextBox.PageViewMode != PageViewMode.FitWidth
                        || RichTextBox.Zoom != zoom)
                    {
                        if (RichTextBox.ViewMode != TextViewMode.Print)
                        {
                            RichTextBox.ViewMode = TextViewMode.Print;
                        }

                        RichTextBox.PrintPanelTemplate = PlatformIndependent.C1LoadXaml<ItemsPanelTemplate>(PrintPanelTemplate);
                        RichTextBox.Zoom = zoom;
                    }
                }
            }

            RichTextBox.PageViewMode = PageViewMode.FitWidth;
        }
    }

    #endregion

    #endregion

    #region Tool Base Classes

    /// <summary>
    /// Base for on/off formatting buttons: subclasses read and write a T value per range and name
    /// the checked and unchecked values. Clicking writes one of them to every edit range, and
    /// Update checks the button when all ranges hold CheckedValue.
    /// </summary>
    public abstract class C1ToggleButtonTool<T> : C1ToolbarToggleButton, IUpdateableTool
    {
        #region RichTextBoxProperty

        public static readonly DependencyProperty RichTextBoxProperty =
            C1RichTextTool.RegisterProperty(typeof(C1ToggleButtonTool<T>));

        public C1RichTextBox RichTextBox
        {
            get { return (C1RichTextBox)GetValue(RichTextBoxProperty); }
            set { SetValue(RichTextBoxProperty, value); }
        }

        #endregion

        public C1ToggleButtonTool()
        {
            C1RichTextTool.Initialize(this, RichTextBoxProperty);
        }

        protected override void OnClick()
        {
            // base.OnClick has already flipped IsChecked, so the new state picks the value;
            // IsChecked must not be null here.
            base.OnClick();

            if (RichTextBox != null)
            {
                using (new DocumentHistoryGroup(this.RichTextBox.DocumentHistory))
                {
                    var selection = this.RichTextBox.Selection;
                    var value = IsChecked.Value
                        ? CheckedValue
                        : UnCheckedValue;

                    // Runs are trimmed and Selection reassigned before EditRanges is read, so the
                    // ranges come from the trimmed selection.
                    selection.TrimRuns();
                    this.RichTextBox.Selection = selection;

                    foreach (var range in selection.EditRanges)
                    {
                        SetValue(range, value);
                    }

                    RichTextBox.Focus();
                }
            }
        }
        /// <summary>
        /// Reads the box's EditRanges; All over an empty set is true, so no ranges means checked.
        /// Values are compared with CheckedValue.Equals, so CheckedValue must not be null.
        /// </summary>
        public virtual void Update()
        {
            if (RichTextBox != null)
            {
                IsChecked = RichTextBox
                    .EditRanges
                    .All(r => CheckedValue.Equals(GetValue(r)));
            }
        }

        /// <summary>
        /// Returns the value the range currently holds, compared against CheckedValue in Update.
        /// </summary>
        protected abstract T GetValue(C1TextRange range);
        /// <summary>
        /// Applies the chosen value to one edit range; OnClick calls it once per range inside the
        /// history group.
        /// </summary>
        protected abstract void SetValue(C1TextRange range, T value);
        /// <summary>
        /// Value written when the button ends up checked, and the value Update looks for.
        /// </summary>
        protected abstract T CheckedValue { get; }
        protected abstract T UnCheckedValue { get; }
    }

    #endregion

}
