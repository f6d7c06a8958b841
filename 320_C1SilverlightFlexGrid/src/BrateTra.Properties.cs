/*
 * Declares the grid's dependency properties and the shared defaults behind them, plus a nested
 * factory that builds automation peers from a separately loaded assembly. Every property except
 * DragDropIndicatorBrush goes through the class's Register helper, which takes a name, a value
 * type and, for some properties, a flag and a default value. The static cell factory and group
 * header converter defaults are single instances shared by every grid. The factory loads the
 * automation assembly once and caches it in static fields. It creates each peer by reflection and
 * returns null at each point where loading, lookup or construction fails.
 */
namespace C1.Silverlight.FlexGrid
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Automation.Peers;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Media;
    using System.Windows.Threading;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;

    partial class BrateTra
    {
        #region Fields (public properties)

        // default for CellFactory and GroupHeaderConverter
        private static ICellFactory _defaultCellFactory = new CellFactory();
        /// <summary>
        /// Both defaults are created once, when the type initializes, and the same objects serve
        /// every grid instance, so any state they keep is seen by all grids.
        /// </summary>
        private static IValueConverter _defaultGroupHeaderConverter = new GroupHeaderConverter();

        // point (0,0) static (to avoid memory allocation)
        internal static Point _ptEmpty = new Point(0, 0);
        /// <summary>
        /// Registered directly rather than through Register. The default is one brush object shared
        /// by every grid that leaves the property unset; an alpha of 128 out of 255 draws it about
        /// half transparent over the cells.
        /// </summary>
        public static readonly DependencyProperty DragDropIndicatorBrushProperty = DependencyProperty.Register("DragDropIndicatorBrush", typeof(Brush), typeof(BrateTra), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(128, 255, 215, 140))));

        /// <summary>
        /// Each name passed to Register is the field name without the Property suffix, the pattern
        /// that bindings and XAML use to find a dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = Register("ItemsSource", typeof(IEnumerable));
        public static readonly DependencyProperty SelectedItemProperty = Register("SelectedItem", typeof(object));
        public static readonly DependencyProperty SelectedItemsProperty = Register("SelectedItems", typeof(IList));
        /// <summary>
        /// Defaults to -1, an index that matches no item.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty = Register("SelectedIndex", typeof(int), false, -1);
        public static readonly DependencyProperty IsSynchronizedWithCurrentItemProperty = Register("IsSynchronizedWithCurrentItem", typeof(bool), false, true);
        public static readonly DependencyProperty AutoGenerateColumnsProperty = Register("AutoGenerateColumns", typeof(bool), false, true);
        public static readonly DependencyProperty AllowMergingProperty = Register("AllowMerging", typeof(AllowMerging), true, AllowMerging.None);
        public static readonly DependencyProperty AllowSortingProperty = Register("AllowSorting", typeof(bool), false, true);
        public static readonly DependencyProperty ShowSortProperty = Register("ShowSort", typeof(bool), true, true);
        public static readonly DependencyProperty AllowAddNewProperty = Register("AllowAddNew", typeof(bool), false, false);
        public static readonly DependencyProperty NewRowPositionProperty = Register("NewRowPosition", typeof(NewRowPosition), false, NewRowPosition.Bottom);
        public static readonly DependencyProperty NewRowBackgroundProperty = Register("NewRowBackground", typeof(Brush), true);
        public static readonly DependencyProperty DeferScrollingProperty = Register("DeferScrolling", typeof(DeferScrolling), false, DeferScrolling.None);

        public static readonly DependencyProperty AllowResizingProperty = Register("AllowResizing", typeof(AllowResizing), false, AllowResizing.Columns);
        public static readonly DependencyProperty AllowDraggingProperty = Register("AllowDragging", typeof(AllowDragging), false, AllowDragging.Columns);
        public static readonly DependencyProperty KeyActionEnterProperty = Register("KeyActionEnter", typeof(KeyAction), false, KeyAction.Default);
        public static readonly DependencyProperty KeyActionTabProperty = Register("KeyActionTab", typeof(KeyAction), false, KeyAction.Default);
        public static readonly DependencyProperty ClipboardCopyModeProperty = Register("ClipboardCopyMode", typeof(ClipboardCopyMode), false, ClipboardCopyMode.IncludeColumnHeaders);
        /// <summary>
        /// Reuses the ClipboardCopyMode enum from the copy setting; paste defaults to None while
        /// copy defaults to IncludeColumnHeaders.
        /// </summary>
        public static readonly DependencyProperty ClipboardPasteModeProperty = Register("ClipboardPasteMode", typeof(ClipboardCopyMode), false, ClipboardCopyMode.None);
        public static readonly DependencyProperty IsReadOnlyProperty = Register("IsReadOnly", typeof(bool));
        public static readonly DependencyProperty ShowMarqueeProperty = Register("ShowMarquee", typeof(bool), true);
        public static readonly DependencyProperty ShowGroupsProperty = Register("ShowGroups", typeof(bool), false, true);
        public static readonly DependencyProperty GroupRowPositionProperty = Register("GroupRowPosition", typeof(GroupRowPosition), false, GroupRowPosition.AboveData);        
        public static readonly DependencyProperty SelectionModeProperty = Register("SelectionMode", typeof(SelectionMode), false, SelectionMode.CellRange);
        public static readonly DependencyProperty KeepCurrentVisibleProperty = Register("KeepCurrentVisible", typeof(bool));
        public static readonly DependencyProperty HeadersVisibilityProperty = Register("HeadersVisibility", typeof(HeadersVisibility), false, HeadersVisibility.All);
        public static readonly DependencyProperty AreRowGroupHeadersFrozenProperty = Register("AreRowGroupHeadersFrozen", typeof(bool), false, true);
        /// <summary>
        /// The minimum and maximum width and height limits pass only a name and a type, with no
        /// flag or default given here.
        /// </summary>
        public static readonly DependencyProperty MinColumnWidthProperty = Register("MinColumnWidth", typeof(double));
        public static readonly DependencyProperty MaxColumnWidthProperty = Register("MaxColumnWidth", typeof(double));
        public static readonly DependencyProperty MinRowHeightProperty = Register("MinRowHeight", typeof(double));
        public static readonly DependencyProperty MaxRowHeightProperty = Register("MaxRowHeight", typeof(double));
        /// <summary>
        /// Written as 14d so that the boxed default is a double, matching the registered type; a
        /// plain 14 would box as an int.
        /// </summary>
        public static readonly DependencyProperty TreeIndentProperty = Register("TreeIndent", typeof(double), false, 14d);
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty = Register("VerticalScrollBarVisibility", typeof(ScrollBarVisibility), false, ScrollBarVisibility.Auto);
        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty = Register("HorizontalScrollBarVisibility", typeof(ScrollBarVisibility), false, ScrollBarVisibility.Auto);
        public static readonly DependencyProperty GridLinesVisibilityProperty = Register("GridLinesVisibility", typeof(GridLinesVisibility), true, GridLinesVisibility.Vertical);

        public static readonly DependencyProperty RowBackgroundProperty = Register("RowBackground", typeof(Brush), true);
        public static readonly DependencyProperty AlternatingRowBackgroundProperty = Register("AlternatingRowBackground", typeof(Brush), true);
        public static readonly DependencyProperty GridLinesBrushProperty = Register("GridLinesBrush", typeof(Brush), true);
        public static readonly DependencyProperty FrozenLinesBrushProperty = Register("FrozenLinesBrush", typeof(Brush), true);
        public static readonly DependencyProperty HeaderGridLinesBrushProperty = Register("HeaderGridLinesBrush", typeof(Brush), true);
        /// <summary>
        /// Typed as a nullable FontWeight, so null is a valid value alongside any weight.
        /// </summary>
        public static readonly DependencyProperty HeaderFontWeightProperty = Register("HeaderFontWeight", typeof(FontWeight?), true);
        public static readonly DependencyProperty ColumnHeaderBackgroundProperty = Register("ColumnHeaderBackground", typeof(Brush), true);
        public static readonly DependencyProperty ColumnHeaderForegroundProperty = Register("ColumnHeaderForeground", typeof(Brush), true);
        public static readonly DependencyProperty RowHeaderBackgroundProperty = Register("RowHeaderBackground", typeof(Brush), true);
        public static readonly DependencyProperty RowHeaderForegroundProperty = Register("RowHeaderForeground", typeof(Brush), true);
        public static readonly DependencyProperty ColumnHeaderSelectedBackgroundProperty = Register("ColumnHeaderSelectedBackground", typeof(Brush), true);
        public static readonly DependencyProperty RowHeaderSelectedBackgroundProperty = Register("RowHeaderSelectedBackground", typeof(Brush), true);
        public static readonly DependencyProperty TopLeftCellBackgroundProperty = Register("TopLeftCellBackground", typeof(Brush), true);
        /// <summary>
        /// Unlike the other background brushes around it, this one is registered without the flag
        /// argument.
        /// </summary>
        public static readonly DependencyProperty BottomRightCellBackgroundProperty = Register("BottomRightCellBackground", typeof(Brush));
        public static readonly DependencyProperty GroupRowBackgroundProperty = Register("GroupRowBackground", typeof(Brush), true);
        public static readonly DependencyProperty GroupRowForegroundProperty = Register("GroupRowForeground", typeof(Brush), true);
        public static readonly DependencyProperty CursorBackgroundProperty = Register("CursorBackground", typeof(Brush), true);
        public static readonly DependencyProperty CursorForegroundProperty = Register("CursorForeground", typeof(Brush), true);
        public static readonly DependencyProperty SelectionBackgroundProperty = Register("SelectionBackground", typeof(Brush), true);
        public static readonly DependencyProperty SelectionForegroundProperty = Register("SelectionForeground", typeof(Brush), true);
        public static readonly DependencyProperty EditorBackgroundProperty = Register("EditorBackground", typeof(Brush), true);
        public static readonly DependencyProperty EditorForegroundProperty = Register("EditorForeground", typeof(Brush), true);

        public static readonly DependencyProperty GroupHeaderConverterProperty = Register("GroupHeaderConverter", typeof(IValueConverter), true);

        public static readonly DependencyProperty ChildItemsPathProperty = Register("ChildItemsPath", typeof(string));

        /// <summary>
        /// The outline bar starts hidden (false).
        /// </summary>
        public static readonly DependencyProperty ShowOutlineBarProperty = Register(
            "ShowOutlineBar", typeof(bool), true, false);
        /// <summary>
        /// Errors are shown by default (true).
        /// </summary>
        public static readonly DependencyProperty ShowErrorsProperty = Register("ShowErrors",
            typeof(bool), true, true);

        public static readonly DependencyProperty AutoCompleteProperty = Register("AutoComplete", typeof(bool), false, false);

        #endregion

        #region AutomationPeerFactory

        // loads the optional automation assembly on first use and creates peers from it
        internal static class AutomationPeerFactory
        {
            /// <summary>
            /// Used twice: as the stem of the automation assembly's simple name, and as the
            /// namespace of the peer types looked up inside it.
            /// </summary>
            private const string AutomationNamespace = "C1.Silverlight.Automation";

            /// <summary>
            /// Static cache shared by every call; it stays null if the load failed.
            /// </summary>
            private static System.Reflection.Assembly _automationAssembly;
            /// <summary>
            /// Set before the load is attempted, so after a failed load later calls do not retry
            /// and go straight to the null check.
            /// </summary>
            private static bool _triedToLoad;

            public static AutomationPeer CreateAutomationPeer(object peerOwner, Type ownerType)
            {
                // Uses the short type name. For an owner type named BrateTra, the lookup is for a
                // peer type named BrateTraAutomationPeer.
                return CreateAutomationPeer(peerOwner, ownerType, ownerType.Name);
            }

            public static AutomationPeer CreateAutomationPeer(object peerOwner, Type ownerType, string ownerTypeName)
            {
                // same assembly name as the owner's, but pointing at the automation assembly
                string[] nameParts = ownerType.Assembly.FullName.Split(new char[] { ',' });
                // Assembly.FullName holds the simple name followed by the version, culture and
                // public key token. Only the first part is swapped, so the automation assembly is
                // requested under the name C1.Silverlight.Automation.5 with the owner's version,
                // culture and key token.
                nameParts[0] = AutomationNamespace + ".5";

                if (!_triedToLoad)
                {
                    _triedToLoad = true;
                    try
                    {
                        // Assembly.Load throws when the assembly cannot be found or loaded; the
                        // catch turns that into a null peer for this call.
                        _automationAssembly = System.Reflection.Assembly.Load(string.Join(", ", nameParts));
                    }
                    catch
                    {
                        return null;
                    }
                }
                // Reached on every call after the first one, and covers the case where that first
                // load failed.
                if (_automationAssembly == null)
                {
                    return null;
                }

                // Peer types follow the convention "<namespace>.<owner name>AutomationPeer". For
                // example, an owner name of "BrateTra" looks up
                // "C1.Silverlight.Automation.BrateTraAutomationPeer".
                string peerTypeName = string.Format("{0}.{1}AutomationPeer", AutomationNamespace, ownerTypeName);
                // Assembly.GetType(string) returns null instead of throwing when no type of that
                // name exists.
                Type peerType = _automationAssembly.GetType(peerTypeName);
                if (peerType == null)
                {
                    return null;
                }

                try
                {
                    // Activator needs a constructor that accepts peerOwner as its single argument.
                    // If there is none, or if the constructor throws, the catch returns null. The
                    // as cast also gives null when the created object is not an AutomationPeer.
                    return Activator.CreateInstance(peerType, new object[] { peerOwner }) as AutomationPeer;
                }
                catch
                {
                    return null;
                }
            }
        }

        #endregion
    }
}
