/*
 * Lays out a tree of C1DockGroup and C1DockTabControl items across parts of the control template.
 * These parts are a docked panel, four sliding header strips, a sliding panel and a floating
 * canvas, plus a picker and a preview used while dragging. Item changes, style changes and
 * template application all call InvalidatePanels, which runs Clean(false) and then PopulatePanels,
 * guarded by the Populating, Anchoring and IsUIInitialized flags. PopulatePanels walks the tree
 * recursively, putting docked presenters and splitters into a panel, floating content into windows
 * it creates or reuses, and sliding tab strips into the header strip matching their Dock side.
 * Floating windows are kept in FloatingWindows and shown or hidden in a single deferred dispatcher
 * callback. Closing a linked window is cancelled and turned into DockMode.Hidden, and DeferRefresh
 * suppresses rebuilds until it is disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;
using C1.WPF.Core;
using C1.WPF.TabControl;
using C1.Util.Licensing;
using System.Windows.Threading;
using System.Windows.Interop;

namespace C1.WPF.Docking
{
    /// <summary>
    /// Represents the control that hosts a top-level window of a C1Dock control.
    /// </summary>
    [TemplatePart(Name = "DockedHost", Type = typeof(C1DockControlPanel))]
    [TemplatePart(Name = "LeftSlidingHeader", Type = typeof(StackPanel))]
    [TemplatePart(Name = "TopSlidingHeader", Type = typeof(StackPanel))]
    [TemplatePart(Name = "RightSlidingHeader", Type = typeof(StackPanel))]
    [TemplatePart(Name = "BottomSlidingHeader", Type = typeof(StackPanel))]
    [TemplatePart(Name = "SlidingHost", Type = typeof(C1DockSlidingPanel))]
    [TemplatePart(Name = "FloatingHost", Type = typeof(Canvas))]
    [TemplatePart(Name = "Picker", Type = typeof(C1DockPicker))]
    [TemplatePart(Name = "Preview", Type = typeof(C1DockPreview))]
    [TemplatePart(Name = "OuterPopup", Type = typeof(Popup))]
    [StyleTypedProperty(Property = "PreviewStyle", StyleTargetType = typeof(C1DockPreview))]
    [StyleTypedProperty(Property = "DockTabControlStyle", StyleTargetType = typeof(C1DockTabControl))]
    [StyleTypedProperty(Property = "SplitterStyle", StyleTargetType = typeof(C1DockSplitter))]
    [StyleTypedProperty(Property = "OuterPickerStyle", StyleTargetType = typeof(C1DockPicker))]
    [StyleTypedProperty(Property = "InnerPickerStyle", StyleTargetType = typeof(C1DockPicker))]
    [StyleTypedProperty(Property = "WindowStyle", StyleTargetType = typeof(C1DockWindow))]
    [StyleTypedProperty(Property = "DockTabHeaderStyle", StyleTargetType = typeof(C1TabItemPresenter))]
    [StyleTypedProperty(Property = "SelectedDockTabHeaderStyle", StyleTargetType = typeof(C1TabItemPresenter))]
    public class C1DockControl : ItemsControl, IComponent
    {
        /// <summary>
        /// Identifies the <see cref="ShowPreview"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowPreviewProperty = DependencyProperty.Register("ShowPreview", typeof(bool), typeof(C1DockControl), new PropertyMetadata(false));

        // Set to true only around the first InvalidatePanels call in InitializeUI. While true,
        // PopulatePanels re-applies the template of sliding tab controls whose template was
        // already applied.
        bool NeedToRefresh = false;
        // While true, InvalidatePanels and InvalidateSlidingHeaders return at once without
        // touching any panel.
        internal bool Anchoring = false;
        // Re-entrancy guard: true while Clean and PopulatePanels run, so property changes raised
        // during a rebuild that call InvalidatePanels or InvalidateSlidingHeaders are ignored
        // instead of nesting a second rebuild.
        internal bool Populating = false;
        // Keeps at most one show/hide callback for floating windows pending on the dispatcher. It
        // is set when the callback is queued and cleared as the callback starts.
        bool scheduledWindowRefresh = false;
        // Static, so once creating a WPF window raises a SecurityException, every C1DockControl in
        // the process falls back to C1DockWindow on the floating canvas.
        static bool UIPermissionDenied = false;
        // The WPFWindow that last hosted a floating group with more than one docked tab control.
        // ChildMouseDown writes the selected tab's header into its Content.
        internal WPFWindow wpfWindow;
        // Per-instance counter used by CreateDockWindow to cascade the start positions of canvas
        // windows.
        int windowCount = 0;
        internal bool _isDragOut = false;

        // Template parts, fetched with "as" in OnApplyTemplate, so each is null when the template
        // lacks that part. Only SlideClose, SetSlidingTabControl, PickerVisibility and
        // GetPickerParts check for null before use.
        C1DockControlPanel _elementDockedHost;
        StackPanel _elementLeftSlidingHeader;
        StackPanel _elementTopSlidingHeader;
        StackPanel _elementRightSlidingHeader;
        StackPanel _elementBottomSlidingHeader;
        C1DockSlidingPanel _elementSlidingHost;
        Canvas _elementFloatingHost;
        C1DockPicker _elementPicker;
        C1DockPreview _elementPreview;
        Popup _elementOuterPopup;

        static C1DockControl()
        {
            // Makes the control look up its default style by its own type rather than
            // ItemsControl's.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1DockControl), new FrameworkPropertyMetadata(typeof(C1DockControl)));
        }

        /// <summary>
        /// Returns the actual value of the <see cref="TabControlForeground"/> property.
        /// </summary>
        public Brush ActualTabControlForeground
        {
            // A null TabControlForeground falls back to the control's own Foreground.
            get { return TabControlForeground == null ? Foreground : TabControlForeground; }
        }

        /// <summary>
        /// Returns the actual value of the <see cref="HeaderForeground"/> property.
        /// </summary>
        public Brush ActualHeaderForeground
        {
            // A null HeaderForeground falls back to Foreground. SetupTabControlStyle and
            // SetupWindowStyle bind to this property, not to HeaderForeground itself.
            get { return HeaderForeground == null ? Foreground : HeaderForeground; }
        }

        /// <summary>
        /// Gets or sets whether the <see cref="C1DockControl"/> shows dock preview elements when dragging.
        /// </summary>
        public bool ShowPreview
        {
            get { return (bool)GetValue(ShowPreviewProperty); }
            set { SetValue(ShowPreviewProperty, value); }
        }

        /// <summary>
        /// Occurs when the <see cref="C1DockControl"/> populates one of the picker panels.
        /// </summary>
        public event EventHandler<PickerLoadingEventArgs> PickerLoading = (a, c) => { };
        // Each event starts with an empty handler and is never set to null here, so the raisers
        // can invoke it without a null check.
        internal void OnPickerLoading(PickerLoadingEventArgs e) { PickerLoading(this, e); }

        /// <summary>
        /// Occurs when layout content within the <see cref="C1DockControl"/> changes.
        /// </summary>
        public event EventHandler<EventArgs> ViewChanged = (a, c) => { };
        // Raised once at the end of each InvalidatePanels call that actually rebuilt the layout.
        internal void OnViewChanged() { ViewChanged(this, new EventArgs()); }

        /// <summary>
        /// Occurs before a <see cref="C1DockTabControl"/> formerly hidden starts to show on the <see cref="C1DockSlidingPanel"/>.
        /// </summary>
        public event EventHandler<SlidingEventArgs> SlidingOpening = (a, c) => { };
        internal void OnSlidingOpening(SlidingEventArgs args) { SlidingOpening(this, args); }

        /// <summary>
        /// Occurs after the <see cref="C1DockTabControl"/> is shown on the <see cref="C1DockSlidingPanel"/>.
        /// </summary>
        public event EventHandler<SlidingEventArgs> SlidingOpened = (a, c) => { };
        internal void OnSlidingOpened(SlidingEventArgs args) { SlidingOpened(this, args); }

        /// <summary>
        /// Occurs before the <see cref="C1DockTabControl"/> on the <see cref="C1DockSlidingPanel"/> starts hiding.
        /// </summary>
        public event EventHandler<SlidingEventArgs> SlidingClosing = (a, c) => { };
        internal void OnSlidingClosing(SlidingEventArgs args) { SlidingClosing(this, args); }

        /// <summary>
        /// Occurs after the <see cref="C1DockTabControl"/> finished hiding on the <see cref="C1DockSlidingPanel"/>.
        /// </summary>
        public event EventHandler<SlidingEventArgs> SlidingClosed = (a, c) => { };
        internal void OnSlidingClosed(SlidingEventArgs args) { SlidingClosed(this, args); }

        /// <summary>
        /// Occurs when the <see cref="DockMode"/> property of a <see cref="C1DockGroup"/> or <see cref="C1DockTabControl"/> child changes.
        /// </summary>
        public event EventHandler<ItemDockModeChangedEventArgs> ItemDockModeChanged = (a, c) => { };
        internal void OnDockModeChanged(ItemDockModeChangedEventArgs args) { ItemDockModeChanged(this, args); }

        // Every window made by CreateWindow is added here. Clean removes a window when its element
        // no longer belongs to this control, or when the template is being re-applied.
        internal List<IWindow> FloatingWindows = new List<IWindow>();

        // Depth-first walk collecting every C1DockTabControl under any group, whatever its
        // DockMode. Items of other types are skipped.
        void CollectAllTabControls(List<C1DockTabControl> acc, IEnumerable items)
        {
            foreach (var item in items)
            {
                if (item is C1DockGroup)
                {
                    var grp = (C1DockGroup)item;
                    CollectAllTabControls(acc, grp.Items);
                }
                else if (item is C1DockTabControl)
                {
                    C1DockTabControl tc = (C1DockTabControl)item;
                    acc.Add(tc);
                }
            }
        }

        /// <summary>
        /// Removes elements hosted in floating and sliding panels dependent on <see cref="C1DockControl.Items"/> from the view.
        /// </summary>
        /// <param name="applyTemplate">Determines whether the <see cref="C1DockControlPanel"/> will render. Controls
        /// hosted in a docked panel are removed from the view when set to true.</param>
        public void Clean(bool applyTemplate)
        {
            // Empties the sliding panel first, so a tab control that slid out is detached before
            // the panels are rebuilt.
            _elementSlidingHost.SetTabControl(null);

            // With applyTemplate false the docked host keeps its children. PopulatePanels later
            // removes any child it did not keep, so controls that stay docked are not torn down
            // and re-added.
            if (applyTemplate)
                _elementDockedHost.Children.Clear();

            // The sliding strips are cleared in every case; PopulateSlidingHeaders refills them
            // from the current tree.
            CleanSlidingHeaders();

            // The index is advanced by hand because closing a window removes it from the list. idx
            // moves on only when the current window is kept.
            for (int idx = 0; idx < FloatingWindows.Count; )
            {
                IWindow window = FloatingWindows[idx];
                DockAdapter adapter = window.Adapter;

                ItemsControl elem = adapter.Control;

                // The size bindings are cleared so SetupWindow can bind the window again, possibly
                // to a different group or tab control, on the next populate.
                if ((elem is C1DockTabControl || elem is C1DockGroup) && window is WPFWindow)
                {
                    BindingOperations.ClearBinding((window as WPFWindow), window.WidthProperty);
                    BindingOperations.ClearBinding((window as WPFWindow), window.HeightProperty);
                }

                // Items holds only top-level elements, so a tab control nested in a floating group
                // also lands here. With Clean(false) its window is kept, because GetRoot finds
                // this control; with Clean(true) the window is closed and dropped.
                if (!Items.Contains(elem))
                {
                    window.AsControl.Content = null;
                    if (window is WPFWindow)
                    {
                        (window as WPFWindow).TempContent = null;
                    }

                    // A kept window stays linked through adapter.Window, and SetupWindow reuses it
                    // on the next PopulatePanels instead of creating a new one.
                    if (!applyTemplate && C1DockControl.GetRoot(elem) == this)
                    {
                        ++idx;
                    }
                    else
                    {
                        // Both links are cut before Close, so Window_Closing sees a null adapter
                        // and lets the close go ahead instead of cancelling it and marking the
                        // element Hidden.
                        adapter.Window = null;
                        window.Adapter = null;
                        window.Close();
                        FloatingWindows.Remove(window);
                    }
                    continue;
                }

                // A top-level floating group: its presenter panel is emptied so the docked tab
                // controls inside it can be placed again by PopulatePanels.
                if (elem is C1DockGroup)
                {
                    C1DockControlPanel panel = (C1DockControlPanel)adapter.WindowContent;
                    panel.Children.Clear();
                    window.AsControl.Content = null;
                    if (window is WPFWindow)
                    {
                        (window as WPFWindow).TempContent = null;
                    }

                    if (!applyTemplate && C1DockControl.GetRoot(elem) == this)
                    {
                        ++idx;
                    }
                    else
                    {
                        adapter.Window = null;
                        window.Adapter = null;
                        window.Close();
                        FloatingWindows.Remove(window);
                    }
                    continue;
                }

                // OnItemsChanged allows only groups and tab controls in Items, so anything
                // reaching this cast is a top-level C1DockTabControl.
                C1DockTabControl tabControl = (C1DockTabControl)elem;
                    
                // A tab control that is still floating keeps its window and content untouched.
                // Only one that changed to another mode is detached.
                if (tabControl.DockMode != DockMode.Floating)
                {
                    window.AsControl.Content = null;
                    if (window is WPFWindow)
                    {
                        (window as WPFWindow).TempContent = null;
                    }

                    if (!applyTemplate && C1DockControl.GetRoot(elem) == this)
                    {
                        ++idx;
                    }
                    else
                    {
                        adapter.Window = null;
                        window.Adapter = null;
                        window.Close();
                        FloatingWindows.Remove(window);
                    }
                    continue;
                }
                ++idx;
            }
            // Remeasure once after all removals, so the docked layout reflects the cleared state.
            _elementDockedHost.InvalidateMeasure();
        }

        // Main rebuild entry point, called on item, style and template changes. It does nothing
        // before the template is applied, while anchoring, or while a rebuild is already running.
        internal void InvalidatePanels()
        {
            if (!IsUIInitialized)
                return;

            if (Anchoring)
                return;

            if (Populating)
                return;
            Populating = true;

            // Clean(false) keeps windows and docked children that are still in use. PopulatePanels
            // then re-adds or reuses them.
            Clean(false);
            PopulatePanels();

            Populating = false;

            OnViewChanged();
        }

        /// <summary>
        /// Gets a collection of nested <see cref="C1DockTabControl"/> controls.
        /// </summary>
        public IEnumerable<C1DockTabControl> NestedItems
        {
            // Builds a fresh read-only snapshot on every read, so it does not reflect later
            // changes to the tree.
            get
            {
                var acc = new List<C1DockTabControl>();
                CollectAllTabControls(acc, Items);
                return acc.AsReadOnly();
            }
        }

        // Replaces a tab control's style only when it has no local style, or when its local style
        // is the previous DockTabControlStyle recorded by OnDockTabControlStyleChanged. A style
        // set on the tab control directly survives the change.
        void SetupTabControlStyle(C1DockTabControl tabControl)
        {
            var s = tabControl.ReadLocalValue(FrameworkElement.StyleProperty);
            if (s == DependencyProperty.UnsetValue || s == _oldDocControlTabStyle)
            {
                if (DockTabControlStyle != null)
                {
                    tabControl.SetValue(FrameworkElement.StyleProperty, DockTabControlStyle);
                }
                else
                {
                    // A null DockTabControlStyle clears the local value, so the tab control falls
                    // back to its default style.
                    tabControl.ClearValue(FrameworkElement.StyleProperty);
                }
            }
            // Each binding uses this control as the source, so changing one of these brushes or
            // header styles here updates every tab control set up by PopulatePanels.
            tabControl.SetBinding(Control.BackgroundProperty, this, "TabControlBackground", BindingMode.Default);

            tabControl.SetBinding(Control.BorderBrushProperty, this, "BorderBrush", BindingMode.Default);
            tabControl.SetBinding(Control.BorderThicknessProperty, this, "BorderThickness", BindingMode.Default);

            tabControl.SetBinding(C1TabControl.TabHeaderStyleProperty, this, "DockTabHeaderStyle", BindingMode.Default);
            tabControl.SetBinding(C1TabControl.SelectedTabHeaderStyleProperty, this, "SelectedDockTabHeaderStyle", BindingMode.Default);

            tabControl.SetBinding(C1DockTabControl.HeaderBackgroundProperty, this, "HeaderBackground", BindingMode.Default);
            // Bound to ActualHeaderForeground rather than HeaderForeground, so tab headers inherit
            // Foreground when HeaderForeground is null.
            tabControl.SetBinding(C1DockTabControl.HeaderForegroundProperty, this, "ActualHeaderForeground", BindingMode.Default);
            tabControl.SetBinding(C1DockTabControl.MouseOverBrushProperty, this, "MouseOverBrush", BindingMode.Default);
            tabControl.SetBinding(C1DockTabControl.PressedBrushProperty, this, "PressedBrush", BindingMode.Default);
        }

        void SetupStyle(C1DockSplitter splitter)
        {
            // Unlike the tab control style, SplitterStyle overwrites any style already on the
            // splitter, each time it is set up.
            splitter.Style = SplitterStyle;
            splitter.SetBinding(Control.BackgroundProperty, this, "Background", BindingMode.Default);
            splitter.SetBinding(Control.BorderBrushProperty, this, "BorderBrush", BindingMode.Default);
            splitter.SetBinding(Control.BorderThicknessProperty, this, "BorderThickness", BindingMode.Default);
        }

        // Applied only to C1DockWindow instances from CreateDockWindow. WPF windows get no style
        // or brush bindings here.
        void SetupWindowStyle(C1DockWindow dockWindow)
        {
            dockWindow.Style = WindowStyle;

            dockWindow.SetBinding(C1DockWindow.BackgroundProperty, this, "Background", BindingMode.Default);
            dockWindow.SetBinding(C1DockWindow.ForegroundProperty, this, "Foreground", BindingMode.Default);
            dockWindow.SetBinding(C1DockWindow.BorderBrushProperty, this, "BorderBrush", BindingMode.Default);
            dockWindow.SetBinding(C1DockWindow.BorderThicknessProperty, this, "BorderThickness", BindingMode.Default);
            dockWindow.SetBinding(C1DockWindow.FontFamilyProperty, this, "FontFamily", BindingMode.Default);
            dockWindow.SetBinding(C1DockWindow.FontSizeProperty, this, "FontSize", BindingMode.Default);
            dockWindow.SetBinding(C1DockWindow.FontStretchProperty, this, "FontStretch", BindingMode.Default);
            dockWindow.SetBinding(C1DockWindow.FontStyleProperty, this, "FontStyle", BindingMode.Default);
            dockWindow.SetBinding(C1DockWindow.FontWeightProperty, this, "FontWeight", BindingMode.Default);
            dockWindow.SetBinding(C1DockWindow.HeaderBackgroundProperty, this, "HeaderBackground", BindingMode.Default);
            dockWindow.SetBinding(C1DockWindow.HeaderForegroundProperty, this, "ActualHeaderForeground", BindingMode.Default);

            // The window's buttons share the header brushes, so buttons and header stay visually
            // consistent.
            dockWindow.SetBinding(C1Window.ButtonBackgroundProperty, this, "HeaderBackground", BindingMode.Default);
            dockWindow.SetBinding(C1Window.ButtonForegroundProperty, this, "ActualHeaderForeground", BindingMode.Default);
        }

        // Collects only tab controls in Docked mode, descending only into Docked groups. Tab
        // controls inside a nested Floating or Hidden group are not counted.
        void CollectDockedTabControls(List<C1DockTabControl> acc, IEnumerable items)
        {
            foreach (var item in items)
            {
                if (item is C1DockGroup)
                {
                    C1DockGroup grp = (C1DockGroup)item;
                    if (grp.DockMode == DockMode.Docked)
                        CollectDockedTabControls(acc, grp.Items);
                }
                else if (item is C1DockTabControl)
                {
                    C1DockTabControl tc = (C1DockTabControl)item;
                    if (tc.DockMode == DockMode.Docked)
                    {
                        acc.Add(tc);
                    }
                }
            }
        }

        // Appends the element only if it is not already a child, so repeated populates do not
        // reorder existing children. It first detaches the element from any other visual parent.
        internal static void AddIfNew(Panel p, FrameworkElement e)
        {
            if (p.Children.Contains(e))
                return;
            e.RemoveFromParent();
            p.Children.Add(e);
            p.InvalidateMeasure();
            e.InvalidateMeasure();
        }

        // Inserts at index 0 and also detaches the element from its logical parent. For two new
        // presenters A then B, the panel ends up with B before A, while splitters from AddIfNew go
        // to the end.
        internal static void InsertIfNew(Panel p, FrameworkElement e)
        {
            if (p.Children.Contains(e))
                return;
            e.RemoveFromParent();
            C1DockControl.RemoveFromLogicParent(e);
            p.Children.Insert(0, e);
            p.InvalidateMeasure();
            e.InvalidateMeasure();
        }

        // Detaches an element from whichever supported logical parent holds it. An unsupported
        // parent type raises an ArgumentException naming that type.
        static void RemoveFromLogicParent(FrameworkElement elem)
        {
            if (elem == null) return;
            var parent = elem.Parent;
            if (parent == null) return;

            if (parent is Panel)
            {
                ((Panel)parent).Children.Remove(elem);
            } else
            if (parent is ContentControl)
            {
                ((ContentControl)parent).Content = null;
            }
            else
            if (parent is ContentPresenter)
            {
                ((ContentPresenter)parent).Content = null;
            }
            else
            if (parent is ItemsControl)
            {
                ((ItemsControl)parent).Items.Remove(elem);
            }
            else
            if (parent is Border)
            {
                ((Border)parent).Child = new Border();
            }
            else
            if (parent is Popup)
            {
                ((Popup)parent).Child = null;
            }
            else
            {
                throw new ArgumentException(string.Format("Cannot remove an element from a {0}", elem.Parent.GetType().Name));
            }
        }

        // A WPFWindow stores the element in TempContent instead of Content; the dispatcher
        // callback in PopulatePanels later calls SetContent. Other hosts set Content at once, but
        // only if it differs.
        internal static void SetContentIfNew(ContentControl p, FrameworkElement e)
        {
            if (p is WPFWindow)
            {
                WPFWindow wpf = p as WPFWindow;
                wpf.TempContent = e;
            }
            else
            {
                if (p.Content == e)
                {
                    return;
                }
                e.RemoveFromParent();
                p.Content = e;
                p.InvalidateMeasure();
                e.InvalidateMeasure();
            }
        }

        // Every nested tab control first takes its own DockMode as ActualDockMode. The
        // floating-group case below may then override this, which is why the reset must come
        // before the recursive walk.
        void PopulatePanels()
        {
            foreach (var i in NestedItems)
            {
                i.ActualDockMode = i.DockMode;
            }
            PopulatePanels(Items, _elementDockedHost);
            PopulateSlidingHeaders(Items);
        }

        // The keep dictionary records each element placed in this host during the walk.
        // Afterwards, any child of the host not recorded is removed. Example: a tab control
        // switched from Docked to Sliding is not recorded, so its presenter and splitter are
        // removed here.
        void PopulatePanels(IEnumerable items, C1DockControlPanel dockedHost)
        {
            var keep = new Dictionary<UIElement, object>();
            PopulatePanels(items, dockedHost, keep);
            for (var i = 0; i < dockedHost.Children.Count; )
                if (keep.ContainsKey(dockedHost.Children[i])) ++i; else dockedHost.Children.RemoveAt(i);
        }

        // Recursive worker that places each item by its mode. A docked group adds its splitter and
        // recurses into the same host and keep set; a floating group recurses into its own
        // presenter with a fresh keep set.
        void PopulatePanels(IEnumerable items, C1DockControlPanel dockedHost, Dictionary<UIElement, object> keep)
        {
            foreach (var i in items)
            {
                if (i is C1DockGroup)
                {
                    var grp = (C1DockGroup)i;

                    switch (grp.DockMode)
                    {
                        case DockMode.Docked:
                            // The group's splitter is styled and placed before its children, and
                            // recorded so the cleanup pass keeps it.
                            SetupStyle(grp.Splitter);
                            AddIfNew(dockedHost, grp.Splitter);
                            keep.Add(grp.Splitter, null);
                            PopulatePanels(grp.Items, dockedHost, keep);
                            break;
                        case DockMode.Sliding:
                            // A group cannot slide; only tab controls can. Meeting this mode
                            // aborts the populate with an ArgumentException.
                            throw new ArgumentException("C1DockGroup.DockMode can't be Sliding");
                        case DockMode.Floating:
                            // The number of docked tab controls decides the window. One: that tab
                            // control is marked Floating and gets its own window when the
                            // recursion reaches it. Two or more: the group gets one window. Zero:
                            // no window.
                            List<C1DockTabControl> dockedTabControls = new List<C1DockTabControl>();
                            CollectDockedTabControls(dockedTabControls, grp.Items);
                            if (dockedTabControls.Count == 1)
                            {
                                var tc = dockedTabControls[0];
                                tc.ActualDockMode = DockMode.Floating;
                            }
                            else if (dockedTabControls.Count > 1)
                            {
                                SetupWindow(grp.Adapter, ContentType.Group);
                            }
                            // Recurses into the group's own presenter through the two-argument
                            // overload, so the group's docked tab controls fill the group's panel
                            // and stale children there are removed.
                            PopulatePanels(grp.Items, grp.Adapter.Presenter);
                            break;
                        case DockMode.Hidden:
                            break;
                    }
                }
                else if (i is C1DockTabControl)
                {
                    var tc = (C1DockTabControl)i;
                    SetupStyle(tc.Splitter);
                    SetupTabControlStyle(tc);

                    // A tab control whose template was never applied has its presenter emptied
                    // before ApplyTemplate. Its content is set back on the presenter just below.
                    if (!tc.IsTemplateApplied)
                    {
                        tc.Adapter.Presenter.Content = null;
                        tc.ApplyTemplate();
                    }
                    else if (tc.DockMode == DockMode.Sliding)
                    {
                        // During the first populate after the template is applied, sliding tab
                        // controls re-apply their template in the same way.
                        if (NeedToRefresh)
                        {
                            tc.Adapter.Presenter.Content = null;
                            tc.ApplyTemplate();
                        }
                    }

                    tc.Adapter.Presenter.Content = tc;

                    // Switches on ActualDockMode, not DockMode, so the single docked tab of a
                    // floating group takes the Floating branch.
                    switch(tc.ActualDockMode)
                    {
                        case DockMode.Docked:
                            tc.InvalidateTabContent();
                            // The presenter goes to the front of the docked host and the splitter
                            // to the end. Both are recorded so the cleanup pass keeps them.
                            InsertIfNew(dockedHost, tc.Adapter.Presenter);
                            keep.Add(tc.Adapter.Presenter, null);
                            AddIfNew(dockedHost, tc.Splitter);
                            keep.Add(tc.Splitter, null);
                            break;
                        case DockMode.Floating:
                            tc.InvalidateTabContent();
                            SetupWindow(tc.Adapter, ContentType.Tab);
                            break;
                        case DockMode.Hidden:
                            // Hidden and sliding tab controls both have their tab content cleared.
                            // Sliding strips are filled separately by PopulateSlidingHeaders.
                            tc.ClearTabContent();
                            break;
                        case DockMode.Sliding:
                            tc.ClearTabContent();
                            break;
                    }
                }
            }
            // Cleared at the end of every call, recursive ones included. From this point
            // SetupTabControlStyle only replaces tab controls that have no local style.
            _oldDocControlTabStyle = null;
            // Floating windows are shown or hidden in one queued callback rather than during the
            // walk, so all content has been assigned by the time each window decides whether to
            // show.
            if (!scheduledWindowRefresh && FloatingWindows.Count > 0)
            {
                scheduledWindowRefresh = true;
                DispatcherEx.BeginInvoke(Dispatcher, new Action(() =>
                    {
                        scheduledWindowRefresh = false;
                        foreach (IWindow window in FloatingWindows)
                        {
                            WPFWindow wpf = null;
                            if (window is WPFWindow)
                            {
                                wpf = window as WPFWindow;
                            }
                            // A window is shown when it has content, or when it is a WPFWindow
                            // reporting CanShow; WPF windows then call SetContent. Any other
                            // window is hidden.
                            if(window.AsControl.Content != null || wpf!=null&&wpf.CanShow)
                            {
                                window.Show(); if (wpf != null) { wpf.SetContent(); }
                            }
                            else
                            {
                                window.Hide();
                            }
                        }
                    }), DispatcherPriority.Normal);
            }
        }

        // Gets a window for a floating group or tab control, reusing one where it can. A group
        // takes over the window of any docked descendant tab control that has one. A docked tab
        // control takes over the window of its nearest floating ancestor group. Only when neither
        // exists is a new window created.
        void SetupWindow(DockAdapter adapter, ContentType contentType)
        {
            IWindow window = adapter.Window;
            if (window == null)
            {
                if (adapter.Control is C1DockGroup)
                {
                    C1DockGroup grp = (C1DockGroup)adapter.Control;
                    List<C1DockTabControl> tc = new List<C1DockTabControl>();
                    CollectDockedTabControls(tc, grp.Items);
                    // Reuse lets a layout that changes from one floating tab to a floating group
                    // keep the same window instead of closing and reopening it.
                    var adapterWithWindow = tc.Select(x => x.Adapter).Where(x => x.Window != null).FirstOrDefault();
                    if (adapterWithWindow != null)
                    {
                        window = adapterWithWindow.Window;
                        adapterWithWindow.Window = null;
                        adapter.Window = window;
                        window.Adapter = adapter;
                    }
                    else
                    {
                        window = CreateWindow(adapter);
                    }

                    // A C1Window hosting more than one tab control hides its own header, since
                    // each tab control shows its own.
                    if (window is C1Window)
                    {
                        if (tc.Count > 1)
                        {
                            ((C1Window)window).HideHeader();
                        }
                    }

                    // Local sizes are cleared, then the window's size is bound two-way to the
                    // group's DockWidth and DockHeight. Resizing the window writes back to the
                    // group, and changes to the group resize the window.
                    window.AsControl.ClearValue(FrameworkElement.WidthProperty);
                    window.AsControl.ClearValue(FrameworkElement.HeightProperty);
                    window.AsControl.SetBinding(window.WidthProperty, new Binding() { Mode = BindingMode.TwoWay }.From(grp, x => x.DockWidth));
                    window.AsControl.SetBinding(window.HeightProperty, new Binding() { Mode = BindingMode.TwoWay }.From(grp, x => x.DockHeight));
                }
                else if (adapter.Control is C1DockTabControl)
                {
                    C1DockTabControl tabControl = (C1DockTabControl)adapter.Control;
                    // Only a tab control marked Docked but given ActualDockMode Floating, as the
                    // single docked tab of a floating group, looks upward for a group window to
                    // take over.
                    if (tabControl.DockMode == DockMode.Docked)
                    {
                        FrameworkElement element = tabControl;
                        while (true)
                        {
                            C1DockGroup grp = element.Parent as C1DockGroup;
                            if (grp == null)
                            {
                                break;
                            }
                            if (grp.DockMode == DockMode.Floating)
                            {
                                if (grp.Adapter.Window != null)
                                {
                                    window = grp.Adapter.Window;
                                    grp.Adapter.Window = null;
                                    adapter.Window = window;
                                    window.Adapter = adapter;
                                    // The group's panel is emptied because the tab control now
                                    // becomes the window's sole content, no longer a child of that
                                    // panel.
                                    grp.Adapter.Presenter.Children.Clear();
                                }
                                break;
                            }
                            element = grp;
                        }
                    }
                    if (window == null)
                    {
                        window = CreateWindow(adapter);
                    }
                    // A single tab control in a WPF window hides the window header and removes the
                    // ChildMouseDown handler, which only serves multi-tab group windows.
                    if (window is WPFWindow)
                    {
                        (window as WPFWindow).ShowHeader = false;
                        tabControl.MouseLeftButtonDown -= new MouseButtonEventHandler(ChildMouseDown);
                    }
                    // Size, minimum and maximum are all bound two-way to the tab control, so its
                    // size limits also limit the floating window.
                    window.AsControl.SetBinding(window.WidthProperty, new Binding() { Mode = BindingMode.TwoWay }.From(tabControl, x => x.DockWidth));
                    window.AsControl.SetBinding(window.HeightProperty, new Binding() { Mode = BindingMode.TwoWay }.From(tabControl, x => x.DockHeight));
                    window.AsControl.SetBinding(MinWidthProperty, new Binding() { Mode = BindingMode.TwoWay }.From(tabControl, x => x.MinWidth));
                    window.AsControl.SetBinding(MaxWidthProperty, new Binding() { Mode = BindingMode.TwoWay }.From(tabControl, x => x.MaxWidth));
                    window.AsControl.SetBinding(MinHeightProperty, new Binding() { Mode = BindingMode.TwoWay }.From(tabControl, x => x.MinHeight));
                    window.AsControl.SetBinding(MaxHeightProperty, new Binding() { Mode = BindingMode.TwoWay }.From(tabControl, x => x.MaxHeight));
                }
            }
            else
            {
                // An existing window lost its size bindings in Clean, so a floating tab control's
                // window is bound to its DockWidth and DockHeight again here.
                if (adapter.Control is C1DockTabControl)
                {
                    C1DockTabControl dockTabControl = (C1DockTabControl)adapter.Control;
                    window.AsControl.SetBinding(window.WidthProperty, new Binding() { Mode = BindingMode.TwoWay }.From(dockTabControl, x => x.DockWidth));
                    window.AsControl.SetBinding(window.HeightProperty, new Binding() { Mode = BindingMode.TwoWay }.From(dockTabControl, x => x.DockHeight));
                }
            }
            SetContentIfNew(window.AsControl, adapter.WindowContent);

            // Every WPF floating window is made borderless and non-resizable.
            if (window is WPFWindow)
            {
                (window as WPFWindow).WindowStyle = System.Windows.WindowStyle.None;
                (window as WPFWindow).ResizeMode = System.Windows.ResizeMode.NoResize;
                if (adapter.Control is C1DockGroup)
                {
                    C1DockGroup grp = (C1DockGroup)adapter.Control;
                    List<C1DockTabControl> tc = new List<C1DockTabControl>();
                    CollectDockedTabControls(tc, grp.Items);
                    // For a group with several docked tab controls, the window's Content is set to
                    // the header of each non-empty tab control's first item in turn, so the last
                    // non-empty one wins. Unloaded tab controls get ChildMouseDown to update this
                    // on click.
                    if (tc.Count > 1)
                    {
                        wpfWindow = window as WPFWindow;
                        for (int i = 0; i < tc.Count; i++)
                        {
                            C1DockTabControl tabWindow = tc[i];
                            if (((ItemsControl)tc[i]).Items.IsEmpty == false)
                                wpfWindow.Content = (((ItemsControl)tc[i]).Items[0] as C1TabItem).Header;
                            if (((FrameworkElement)tc[i]).IsLoaded == false)
                                tabWindow.MouseLeftButtonDown += new MouseButtonEventHandler(ChildMouseDown);
                        }
                        wpfWindow.ShowHeader = true;
                    }
                }
            }
            else
            {
                // Only non-WPF windows receive the content type.
                window.ContentType = contentType;
            }
        }

        // Shows the header of the clicked tab control's selected item as the Content of wpfWindow.
        private void ChildMouseDown(object sender, MouseEventArgs e)
        {
            C1DockTabControl tc = (C1DockTabControl)sender;
            if (tc == null)
                return;
            if (wpfWindow != null && tc.Items.IsEmpty == false)
            {
                wpfWindow.Content = (tc.Items[tc.SelectedIndex] as C1TabItem).Header;
            }
        }

        // Creates a top-level WPF window unless in design mode or after an earlier
        // SecurityException, and otherwise a C1DockWindow on the floating canvas. Either way the
        // window is registered, linked both ways to the adapter and given the Closing handler.
        IWindow CreateWindow(DockAdapter adapter)
        {
            IWindow window = null; 

            if (!UIPermissionDenied && !DesignerProperties.GetIsInDesignMode(this))
            {
                try
                {
                    window = CreateWPFWindow();
                }
                catch (SecurityException)
                {
                    // Remembered statically so later calls skip the WPF attempt; the canvas window
                    // below is used instead.
                    UIPermissionDenied = true;
                }
            }

            if (window == null)
            {
                window = CreateDockWindow();
            }

            FloatingWindows.Add(window);
            adapter.Window = window;
            window.Adapter = adapter;
            window.Closing += new CancelEventHandler(Window_Closing);
            return window;
        }

        // Cancels the close of any window still linked to an adapter: the window is hidden and its
        // element set to DockMode.Hidden, so it can be shown again. Windows Clean has unlinked
        // close normally.
        static void Window_Closing(object sender, CancelEventArgs e)
        {
            IWindow window = (IWindow)sender;
            DockAdapter adapter = window.Adapter;
            if (adapter == null) return;
            e.Cancel = true;

            window.Hide();
            if (adapter.Control is C1DockTabControl)
                (adapter.Control as C1DockTabControl).DockMode = DockMode.Hidden;
            else if (adapter.Control is C1DockGroup)
            {
                var grp = adapter.Control as C1DockGroup;
                if (grp != null)
                {
                    grp.DockMode = DockMode.Hidden;
                }
            }
        }

        IWindow CreateDockWindow()
        {
            C1DockWindow window = new C1DockWindow();
            window.Canvas = _elementFloatingHost;
            // Cascades new windows by windowCount % 4 * 25 + 25: the first four open at 25, 50, 75
            // and 100 on both axes, and the fifth starts at 25 again.
            window.Top = window.Left = windowCount++ % 4 * 25 + 25;
            SetupWindowStyle(window);
            return window;
        }

        // A separate, non-inlined method, so a SecurityException raised while creating a WPF
        // Window surfaces at this call inside CreateWindow's try block.
        [MethodImpl(MethodImplOptions.NoInlining)]
        IWindow CreateWPFWindow()
        {
            // Clears logical and keyboard focus in the owning window before the new window is
            // created.
            Window parent = Window.GetWindow(this);
            if (parent != null) FocusManager.SetFocusedElement(parent, null);
            Keyboard.Focus(null);

            WPFWindow wpfWindow = new WPFWindow();
            // Owned by the window hosting this control and kept out of the taskbar, so it behaves
            // as a tool window of that window.
            wpfWindow.Owner = Window.GetWindow(this);
            wpfWindow.ShowInTaskbar = false;
            return wpfWindow;
        }

        /// <summary>
        /// Defers notification against the <see cref="C1DockControl"/> object.
        /// </summary>
        /// <returns>An <see cref="System.IDisposable"/> object that determines the scope of the object.</returns>
        public IDisposable DeferRefresh()
        {
            // Until the returned object is disposed, OnItemsChanged validates items but does not
            // rebuild. Scopes are not counted, so disposing any one of them turns rebuilding back
            // on.
            return new DeferNotification(this);
        }

        // When false, OnItemsChanged skips InvalidatePanels. Only DeferNotification changes it.
        internal bool canUpdate = true;

        private class DeferNotification : IDisposable
        {
            C1DockControl _dockControl;
            internal DeferNotification(C1DockControl dockControl)
            {
                _dockControl = dockControl;
                dockControl.canUpdate = false;
            }
            
            /// <summary>
            /// Re-enables updates and forces one rebuild through OnItemsChanged(null); the null
            /// argument skips the removed-items step.
            /// </summary>
            public void Dispose()
            {
                _dockControl.canUpdate = true;
                _dockControl.OnItemsChanged(null);
            }

        }

        /// <summary>
        /// This method is called when the value of the <see cref="C1DockControl.Items"/> property changes.
        /// </summary>
        /// <param name="e">A <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs"/> that contains
        /// information about the event.</param>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            // Every top-level item must be a C1DockGroup or C1DockTabControl. The check runs after
            // the collection has changed, and any other item raises an ArgumentException.
            foreach (object item in Items)
            {
                if (item is C1DockGroup)
                {
                }
                else if (item is C1DockTabControl)
                {
                }
                else
                {
                    throw new ArgumentException("Invalid child");
                }
            }
            // Removed tab controls are detached from their presenters, so they can be added to
            // another parent.
            if (e != null && e.OldItems != null)
            {
                foreach (object element in e.OldItems)
                {
                    if (element is C1DockTabControl)
                        (element as C1DockTabControl).Adapter.Presenter.Content = null;
                }
            }
            if(canUpdate)
            {
                InvalidatePanels();
            }
        }

        void OnWPFWindowStyleChanged()
        {
            InvalidatePanels();
        }

        // Follows logical Parent links upward and returns the first C1DockControl found, or null
        // when the chain ends without one.
        internal static C1DockControl GetRoot(FrameworkElement element)
        {
            while (true)
            {
                if (element == null)
                    return null;
                if (element is C1DockControl)
                {
                    return (C1DockControl)element;
                }
                element = (FrameworkElement)element.Parent;
            }
        }

        /// <summary>
        /// Creates a new <see cref="C1DockTabControl"/> object.
        /// </summary>
        protected virtual internal C1DockTabControl CreateDockTabControlOverride()
        {
            // Overridable factory that lets derived controls supply their own tab control type.
            return new C1DockTabControl();
        }

        // Remeasures the nearest host that sizes this tab control: the presenter of the first
        // floating ancestor group, or else the docked and sliding hosts of the root. A sliding tab
        // control skips the group check and always reaches the root.
        internal static void InvalidateLength(C1DockTabControl tabControl)
        {
            FrameworkElement current = tabControl;
            bool isSliding = tabControl.DockMode == DockMode.Sliding;
            while (true)
            {
                if (current == null)
                {
                    break;
                }
                if (current is C1DockControl)
                {
                    C1DockControl dockControl = (C1DockControl)current;
                    // Before the template is applied the hosts are null, so the root is not
                    // remeasured.
                    if (dockControl.IsUIInitialized)
                    {
                        dockControl._elementDockedHost.InvalidateMeasure();
                        dockControl._elementSlidingHost.InvalidateMeasure();
                    }
                    break;
                }
                if (!isSliding && current is C1DockGroup)
                {
                    C1DockGroup grp = (C1DockGroup)current;
                    if (grp.DockMode == DockMode.Floating)
                    {
                        grp.Adapter.Presenter.InvalidateMeasure();
                        break;
                    }
                }
                current = (FrameworkElement)current.Parent;
            }
        }

        // Static entry used by child elements to trigger a full rebuild of whichever C1DockControl
        // they belong to. Elements outside any C1DockControl are ignored.
        internal static void InvalidatePanels(FrameworkElement element)
        {
            C1DockControl dockControl = GetRoot(element);
            if (dockControl != null)
            {
                dockControl.InvalidatePanels();
            }
        }

        // Detaches the tab control, sets its Dock side, inserts it first among the top-level items
        // and makes it docked. The Insert raises OnItemsChanged, which rebuilds unless a
        // DeferRefresh scope or one of the guards is active.
        internal void Anchor(C1DockTabControl moving, Dock position)
        {
            moving.Orphan();
            moving.Dock = position;
            Items.Insert(0, moving);
            moving.DockMode = DockMode.Docked;
        }

        /// <summary>
        /// Gets an object that contains the layout information of the <see cref="C1DockControl"/>.
        /// </summary>
        /// <returns>A <see cref="C1DockSettings"/> object that contains the layout information.</returns>
        public C1DockSettings Save() 
        {
            return Save(false);
        }

        /// <summary>
        /// Gets an object that contains the layout information, and (optionally) a set of existing 
        /// tab panes, preserving the structure of the <see cref="C1DockControl"/>.
        /// </summary>
        /// <param name="preserveTabItems">Determines whether the existing tab panes are preserved.</param>
        /// <returns>A <see cref="C1DockSettings"/> object that contains the layout information.</returns>
        public C1DockSettings Save(bool preserveTabItems)
        {
            // Delegates to C1DockSettings; preserveTabItems chooses between the SavePreserve and
            // Save helpers.
            if (preserveTabItems)
                return C1DockSettings.SavePreserve(this);
            else
                return C1DockSettings.Save(this);
        }

        /// <summary>
        /// Loads layout information from an XElement.
        /// </summary>
        /// <param name="elem">An <see cref="System.Xml.Linq.XElement"/> containing layout information previously saved.</param>
        /// <returns>A <see cref="C1DockSettings"/> object.</returns>
        public C1DockSettings Load(XElement elem) 
        {
            // Same as Load(elem, false): existing tab panes are not preserved.
            return Load(elem, false);
        }

        /// <summary>
        /// Loads layout information from an XElement.
        /// </summary>
        /// <param name="elem">An XElement containing layout information previously saved.</param>
        /// <param name="preserveTabItems">Determines whether the existing tab panes are preserved.</param>
        /// <returns>A C1DockSettings object.</returns>
        public C1DockSettings Load(XElement elem, bool preserveTabItems)
        {
            return C1DockSettings.Load(this, elem, preserveTabItems);
        }

        internal DropPosition? PreviewDropPosition
        {
            get
            {
                // Forwards to the Preview template part, which must be present.
                return _elementPreview.PreviewDropPosition;
            }
            set
            {
                _elementPreview.PreviewDropPosition = value;
            }
        }

        internal Style ElementPreviewStyle
        {
            get
            {
                return _elementPreview.Style;
            }
            set
            {
                _elementPreview.Style = value;
            }
        }

        internal double ActualFloatingHeight
        {
            get
            {
                return _elementFloatingHost.ActualHeight;
            }
        }

        internal double ActualFloatingWidth
        {
            get
            {
                return _elementFloatingHost.ActualWidth;
            }
        }

        /// <summary>
        /// Gets or sets the duration of the sliding animation.
        /// </summary>
        public TimeSpan SlidingDuration
        {
            // The default, set in the registration at the end of the class, is 0.2 seconds.
            get { return (TimeSpan)GetValue(SlidingDurationProperty); }
            set { SetValue(SlidingDurationProperty, value); }
        }

        /// <summary>
        /// Hides the panel sliding out over the main <see cref="C1DockControl"/> client area.
        /// </summary>
        /// <param name="animate">Determines whether the panel is hidden with an animation.</param>
        public void SlideClose(bool animate)
        {
            // Does nothing before the template supplies a sliding host.
            if (_elementSlidingHost == null)
                return;
            // With animation the sliding panel runs its hide sequence; without it the tab control
            // is removed at once.
            if (animate)
            {
                _elementSlidingHost.Hide();
            }
            else
            {
                _elementSlidingHost.SetTabControl(null);
            }
        }

        internal void SetSlidingTabControl(C1DockTabControl tabControl)
        {
            // Ignored before the template is applied.
            if (_elementSlidingHost != null)
                _elementSlidingHost.SetTabControl(tabControl);
        }

        private void CleanSlidingHeaders()
        {
            // Clears all four strips and remeasures them; PopulateSlidingHeaders refills them.
            _elementLeftSlidingHeader.Children.Clear(); _elementTopSlidingHeader.Children.Clear();
            _elementRightSlidingHeader.Children.Clear(); _elementBottomSlidingHeader.Children.Clear();
            _elementLeftSlidingHeader.InvalidateMeasure(); _elementTopSlidingHeader.InvalidateMeasure();
            _elementRightSlidingHeader.InvalidateMeasure(); _elementBottomSlidingHeader.InvalidateMeasure();
        }

        // Rebuilds only the sliding strips, under the same guards as InvalidatePanels. Unlike that
        // method it does not set Populating or raise ViewChanged.
        internal void InvalidateSlidingHeaders()
        {
            if (!IsUIInitialized)
                return;

            if (Anchoring)
                return;

            if (Populating)
                return;

            CleanSlidingHeaders();
            PopulateSlidingHeaders(Items);
        }

        // Moves the tab panel of each sliding tab control into the strip on its Dock side. Docked
        // and floating groups are searched recursively, while hidden groups are skipped with all
        // their contents.
        private void PopulateSlidingHeaders(IEnumerable items)
        {
            foreach (var i in items)
            {
                if (i is C1DockGroup)
                {
                    var grp = (C1DockGroup)i;
                    switch (grp.DockMode)
                    {
                        case DockMode.Docked:
                        case DockMode.Floating:
                            PopulateSlidingHeaders(grp.Items);
                            break;
                    }
                }
                else if (i is C1DockTabControl)
                {
                    var tc = (C1DockTabControl)i;
                    // Uses ActualDockMode, so it sees the mode PopulatePanels assigned. Only
                    // sliding tab controls are placed in a strip.
                    switch (tc.ActualDockMode)
                    {
                        case DockMode.Docked:
                        case DockMode.Floating:
                            // do nothing
                            break;
                        case DockMode.Sliding:
                            switch (tc.Dock)
                            {
                                case Dock.Left:
                                    tc.MoveTabPanelToSliding(_elementLeftSlidingHeader);
                                    break;
                                case Dock.Top:
                                    tc.MoveTabPanelToSliding(_elementTopSlidingHeader);
                                    break;
                                case Dock.Right:
                                    tc.MoveTabPanelToSliding(_elementRightSlidingHeader);
                                    break;
                                case Dock.Bottom:
                                    tc.MoveTabPanelToSliding(_elementBottomSlidingHeader);
                                    break;
                            }
                            break;
                    }
                }
            }
        }

        private void C1DockControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Skipped when the application runs inside a browser. Otherwise the picker's state is
            // reset and it is resized to cover the whole control.
            if (!BrowserInteropHelper.IsBrowserHosted)
            {
                _elementPicker.PickerState = null;
                _elementPicker.UpdatePart();
                _elementPicker.Height = ActualHeight;
                _elementPicker.Width = ActualWidth;
            }
        }

        internal C1DockPicker Picker
        {
            get
            {
                return _elementPicker;
            }
        }

        internal Visibility PickerVisibility
        {
            get
            {
                // Collapsed when the template has no picker, so callers need not check for it.
                return _elementPicker == null ? Visibility.Collapsed : _elementPicker.Visibility;
            }
        }

        internal void HidePicker()
        {
            // The state is cleared before the part refresh, so UpdatePart sees the picker as
            // empty.
            _elementPicker.PickerState = null;
            _elementPicker.Visibility = Visibility.Collapsed;
            _elementPicker.UpdatePart();
        }

        internal void ShowPicker(PickerLoadingEventArgs state)
        {
            // The state is assigned before the picker becomes visible and refreshes its parts, so
            // the parts are built from this drag's state.
            _elementPicker.PickerState = state;
            _elementPicker.Visibility = Visibility.Visible;
            _elementPicker.UpdatePart();
        }

        internal void SetPickerStyle(Style style)
        {
            _elementPicker.Style = style;
        }

        internal List<C1DockPickerPart> GetPickerParts()
        {
            // Null when the template has no picker.
            return _elementPicker?.GetParts();
        }

        // True from the first OnApplyTemplate until Dispose. The rebuild methods require it
        // because they use the template parts.
        bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DockControl"/> class.
        /// </summary>
        public C1DockControl()
        {
            // Sets up the theme and license check, then hooks SizeChanged and turns off tab
            // stopping through InitializeModel.
            this.Theme = ThemeEx.ForContext(this);
            LicenseHelper.Validate(typeof(C1DockControl), this);
            InitializeModel();
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // When the template is applied again, Clean(true) runs against the old parts, closing
            // floating windows and clearing the old docked host before the new parts replace them.
            if (IsUIInitialized)
                FinalizeUI();
            base.OnApplyTemplate();
            // Set before the parts are fetched, because InitializeUI's InvalidatePanels does
            // nothing while this flag is false.
            IsUIInitialized = true;
            _elementDockedHost = GetTemplateChild("DockedHost") as C1DockControlPanel;
            _elementLeftSlidingHeader = GetTemplateChild("LeftSlidingHeader") as StackPanel;
            _elementTopSlidingHeader = GetTemplateChild("TopSlidingHeader") as StackPanel;
            _elementRightSlidingHeader = GetTemplateChild("RightSlidingHeader") as StackPanel;
            _elementBottomSlidingHeader = GetTemplateChild("BottomSlidingHeader") as StackPanel;
            _elementSlidingHost = GetTemplateChild("SlidingHost") as C1DockSlidingPanel;
            _elementFloatingHost = GetTemplateChild("FloatingHost") as Canvas;
            _elementPicker = GetTemplateChild("Picker") as C1DockPicker;
            _elementPreview = GetTemplateChild("Preview") as C1DockPreview;
            _elementOuterPopup = GetTemplateChild("OuterPopup") as Popup;
            InitializeUI();
        }

        #region IComponent Members

        /// <summary>
        /// Gets a value indicating whether the <see cref="C1DockControl"/> is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Gets or sets the <see cref="T:System.ComponentModel.ISite"/> associated with the <see cref="C1DockControl"/>.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Occurs after the <see cref="C1DockControl"/> is disposed.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Disposes the <see cref="C1DockControl"/> control.
        /// </summary>
        public void Dispose()
        {
            // Cleans up the UI only if the template was applied; the theme is then released and
            // Disposed raised.
            if (IsUIInitialized)
            {
                FinalizeUI();
                IsUIInitialized = false;
            }
            Theme?.Dispose();
            Theme = null;
            Disposed?.Invoke(this, new EventArgs());
        }

        #endregion

        void InitializeModel()
        {
            this.SizeChanged += new SizeChangedEventHandler(C1DockControl_SizeChanged);
            // The control itself takes no keyboard focus when tabbing; its hosted tab controls do.
            IsTabStop = false;
        }

        void InitializeUI()
        {
            // NeedToRefresh is true only for this first rebuild, so sliding tab controls re-apply
            // their template against the new parts.
            NeedToRefresh = true;
            InvalidatePanels();
            NeedToRefresh = false;

            _elementDockedHost.Control = this;

            // Registered with handledEventsToo set to true, so a click inside the docked area
            // closes the sliding panel even if a child handled the click.
            _elementDockedHost.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler((a, c) =>
                {
                    _elementSlidingHost.Hide();
                }), true);

            // Focus moving into the docked area also closes the sliding panel.
            _elementDockedHost.GotFocus += new RoutedEventHandler((a, c) =>
            {
                _elementSlidingHost.Hide();
            });

            if (_elementDockedHost.Background == null)
            {
                // A null background is not hit-testable in WPF. A transparent brush lets clicks on
                // empty docked areas reach the handler above.
                _elementDockedHost.Background = new SolidColorBrush(Colors.Transparent);
            }
            Unloaded += (a, c) =>
            {
                // Only when the control has truly left the visual tree are stale floating windows
                // and sliding content cleaned up; Clean(false) keeps windows that still belong to
                // this control.
                if (!this.IsInVisualTree())
                {
                    Clean(false);
                }
            };
        }

        void FinalizeUI()
        {
            if (IsUIInitialized)
            {
                // Clean(true) also empties the docked host and closes all windows whose elements
                // are not top-level floating tab controls.
                Clean(true);
            }
        }

        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="PreviewStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PreviewStyleProperty = DependencyPropertyEx.Register<C1DockControl, Style>("PreviewStyle", null, null,
            (c, o, n) => { });

        /// <summary>
        /// Gets or sets the Style used to display mouse locations when a drag operation is in progress.
        /// </summary>
        public Style PreviewStyle
        {
            get
            {
                return (Style)GetValue(PreviewStyleProperty);
            }
            set
            {
                SetValue(PreviewStyleProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="DockTabControlStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DockTabControlStyleProperty = DependencyPropertyEx.Register<C1DockControl, Style>("DockTabControlStyle", null, null,
            (c, o, n) => c.OnDockTabControlStyleChanged(o, n));

        /// <summary>
        /// Gets or sets the style used to display docked <see cref="C1DockTabControl"/> objects.
        /// </summary>
        public Style DockTabControlStyle
        {
            get
            {
                return (Style)GetValue(DockTabControlStyleProperty);
            }
            set
            {
                SetValue(DockTabControlStyleProperty, value);
            }
        }

        // The DockTabControlStyle that was just replaced. SetupTabControlStyle treats a tab
        // control still carrying it as unchanged by the user, so it can swap in the new style.
        private Style _oldDocControlTabStyle = null;

        private void OnDockTabControlStyleChanged(Style oldValue, Style newValue)
        {
            // Records the old style before the rebuild, so SetupTabControlStyle can tell it from a
            // style set by the user.
            _oldDocControlTabStyle = oldValue;
            InvalidatePanels();
        }

        /// <summary>
        /// Identifies the <see cref="SplitterStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SplitterStyleProperty = DependencyPropertyEx.Register<C1DockControl, Style>("SplitterStyle", null, null,
            (c, o, n) => c.OnSplitterStyleChanged());

        /// <summary>
        /// Gets or sets the style used to display splitters between <see cref="C1DockTabControl"/> objects.
        /// </summary>
        public Style SplitterStyle
        {
            get
            {
                return (Style)GetValue(SplitterStyleProperty);
            }
            set
            {
                SetValue(SplitterStyleProperty, value);
            }
        }

        private void OnSplitterStyleChanged()
        {
            // Rebuilding styles every splitter again through SetupStyle.
            InvalidatePanels();
        }
        /// <summary>
        /// Identifies the <see cref="OuterPickerStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OuterPickerStyleProperty = DependencyPropertyEx.Register<C1DockControl, Style>("OuterPickerStyle", null, null,
            (c, o, n) => { });

        /// <summary>
        /// Gets or sets the <see cref="T:System.Windows.Style"/> of the outer <see cref="C1DockPicker"/>.
        /// </summary>
        public Style OuterPickerStyle
        {
            get
            {
                return (Style)GetValue(OuterPickerStyleProperty);
            }
            set
            {
                SetValue(OuterPickerStyleProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="InnerPickerStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty InnerPickerStyleProperty = DependencyPropertyEx.Register<C1DockControl, Style>("InnerPickerStyle", null, null,
            (c, o, n) => { });

        /// <summary>
        /// Gets or sets the <see cref="T:System.Windows.Style"/> of the inner <see cref="C1DockPicker"/>.
        /// </summary>
        public Style InnerPickerStyle
        {
            get
            {
                return (Style)GetValue(InnerPickerStyleProperty);
            }
            set
            {
                SetValue(InnerPickerStyleProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="WindowStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty WindowStyleProperty = DependencyPropertyEx.Register<C1DockControl, Style>("WindowStyle", null, null,
            (c, o, n) => c.OnWindowStyleChanged());

        /// <summary>
        /// Gets or sets the value of the style used to draw the window that results from a floating <see cref="C1DockTabControl"/>.
        /// </summary>
        public Style WindowStyle
        {
            // Applied only when a C1DockWindow is created in CreateDockWindow. A change also
            // triggers a full rebuild.
            get
            {
                return (Style)GetValue(WindowStyleProperty);
            }
            set
            {
                SetValue(WindowStyleProperty, value);
            }
        }

        void OnWindowStyleChanged()
        {
            InvalidatePanels();
        }

        /// <summary>
        /// Identifies the <see cref="DockTabHeaderStyle"/> property.
        /// </summary>
        public static readonly DependencyProperty DockTabHeaderStyleProperty = DependencyPropertyEx.Register<C1DockControl, Style>("DockTabHeaderStyle", null, null,
            (c, o, n) => { });

        /// <summary>
        /// Gets or sets the value of the <see cref="DockTabHeaderStyle"/>
        /// </summary>
        public Style DockTabHeaderStyle
        {
            // Bound into each tab control's TabHeaderStyle by SetupTabControlStyle.
            get
            {
                return (Style)GetValue(DockTabHeaderStyleProperty);
            }
            set
            {
                SetValue(DockTabHeaderStyleProperty, value);
            }
        }
        /// <summary>
        /// Identifies the <see cref="SelectedDockTabHeaderStyle"/> property.
        /// </summary>
        public static readonly DependencyProperty SelectedDockTabHeaderStyleProperty = DependencyPropertyEx.Register<C1DockControl, Style>("SelectedDockTabHeaderStyle", null, null,
            (c, o, n) => { });

        /// <summary>
        /// Gets or sets the value of the style used to display header of selected tab.
        /// </summary>
        public Style SelectedDockTabHeaderStyle
        {
            get
            {
                // Bound into each tab control's SelectedTabHeaderStyle by SetupTabControlStyle.
                return (Style)GetValue(SelectedDockTabHeaderStyleProperty);
            }
            set
            {
                SetValue(SelectedDockTabHeaderStyleProperty, value);
            }
        }
        /// <summary>
        /// Identifies the <see cref="TabControlBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TabControlBackgroundProperty = DependencyPropertyEx.Register<C1DockControl, Brush>("TabControlBackground", null, null,
            (c, o, n) => { });
        /// <summary>
        /// Gets or sets the background brush of a docked C1DockTabControl. Should be changed in XAML.
        /// </summary>
        public Brush TabControlBackground
        {
            get
            {
                // Bound to the Background of every tab control set up by PopulatePanels.
                return (Brush)GetValue(TabControlBackgroundProperty);
            }
            set
            {
                SetValue(TabControlBackgroundProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="TabControlForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TabControlForegroundProperty = DependencyPropertyEx.Register<C1DockControl, Brush>("TabControlForeground", null, null,
            (c, o, n) => { });

        /// <summary>
        /// Gets or sets the foreground brush of a docked C1DockTabControl. Should be changed in XAML.
        /// </summary>
        public Brush TabControlForeground
        {
            get
            {
                return (Brush)GetValue(TabControlForegroundProperty);
            }
            set
            {
                SetValue(TabControlForegroundProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="HeaderBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderBackgroundProperty = DependencyPropertyEx.Register<C1DockControl, Brush>("HeaderBackground", null, null,
            (c, o, n) => { });

        /// <summary>
        /// Gets or sets the background brush of a C1DockTabControl header.
        /// </summary>
        public Brush HeaderBackground
        {
            get
            {
                // Bound to the tab control header backgrounds and, on canvas windows, to both the
                // header and button backgrounds.
                return (Brush)GetValue(HeaderBackgroundProperty);
            }
            set
            {
                SetValue(HeaderBackgroundProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="HeaderForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderForegroundProperty = DependencyPropertyEx.Register<C1DockControl, Brush>("HeaderForeground", null, null,
            (c, o, n) => { });

        /// <summary>
        /// Gets or sets the foreground brush of a C1DockTabControl header. Should be changed in XAML.
        /// </summary>
        public Brush HeaderForeground
        {
            get
            {
                // Read through ActualHeaderForeground, which substitutes Foreground when this is
                // null.
                return (Brush)GetValue(HeaderForegroundProperty);
            }
            set
            {
                SetValue(HeaderForegroundProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="MouseOverBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty = DependencyPropertyEx.Register<C1DockControl, Brush>("MouseOverBrush", null, null,
            (c, o, n) => { });
        /// <summary>
        /// Gets or sets the brush used as the highlight when C1DockTabControl header is under the mouse.
        /// </summary>
        public Brush MouseOverBrush
        {
            get
            {
                // Bound into each tab control's MouseOverBrush by SetupTabControlStyle.
                return (Brush)GetValue(MouseOverBrushProperty);
            }
            set
            {
                SetValue(MouseOverBrushProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="PressedBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PressedBrushProperty = DependencyPropertyEx.Register<C1DockControl, Brush>("PressedBrush", null, null,
            (c, o, n) => { });

        /// <summary>
        /// Gets or sets the brush used as the highlight when C1DockTabControl header is pressed with mouse.
        /// </summary>
        public Brush PressedBrush
        {
            get
            {
                // Bound into each tab control's PressedBrush by SetupTabControlStyle.
                return (Brush)GetValue(PressedBrushProperty);
            }
            set
            {
                SetValue(PressedBrushProperty, value);
            }
        }

        #endregion

        #region SlidingDuration Dependency Property

        /// <summary>
        /// Identifies the <see cref="SlidingDuration"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SlidingDurationProperty
            = DependencyProperty.Register("SlidingDuration", typeof(TimeSpan), typeof(C1DockControl),
            new PropertyMetadata(TimeSpan.FromSeconds(0.2)));

        #endregion
    }
}
