/*
 * Declares the dependency properties of the BrateTra grid control, along with a layout-updated
 * handler and a nested factory that builds UI Automation peers from a separately loaded assembly.
 * Most properties are registered directly with DependencyProperty.Register and a PropertyMetadata
 * default. Several of them send their changes through a shared static callback such as
 * OnItemsSourceChanged, while the rest go through the class's own Register overload. The
 * automation factory keeps static state so that the load of the add-on assembly is attempted only
 * once for the life of the type, and both of its overloads read and write that same state.
 */
using C1.Xaml;
using System;
using System.Collections;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.System;
using Windows.ApplicationModel.DataTransfer;
using Windows.UI.Xaml.Automation.Peers;
using Windows.Devices.Input;
using Windows.UI.Popups;
using Windows.UI.Xaml.Navigation;
using Windows.UI.Input;
using Windows.UI.Text;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Core;
using System.Reflection;

namespace C1.Xaml.FlexGrid
{
    public partial class BrateTra : Control
    {
        /// <summary>
        /// The default brush in PropertyMetadata is a single instance held by the metadata, so
        /// every grid that never sets this property shares the same SolidColorBrush object. If one
        /// grid needs a different look, assign a new brush rather than changing the default one.
        /// </summary>
        public static readonly DependencyProperty DragDropIndicatorBrushProperty =
            DependencyProperty.Register("DragDropIndicatorBrush", typeof(Brush), typeof(BrateTra),
                new PropertyMetadata(new SolidColorBrush(Color.FromArgb(128, 0xFf, 0xD7, 0x8C))));

        /// <summary>
        /// Icon defaults are static C1IconTemplate values; as with every metadata default, one
        /// instance serves all grids that leave the property unset.
        /// </summary>
        public static readonly DependencyProperty SortAscendingIconTemplateProperty =
          DependencyProperty.Register("SortAscendingIconTemplate", typeof(C1IconTemplate), typeof(BrateTra),
              new PropertyMetadata(C1IconTemplate.TriangleNorth));

        public static readonly DependencyProperty SortDescendingIconTemplateProperty =
            DependencyProperty.Register("SortDescendingIconTemplate", typeof(C1IconTemplate), typeof(BrateTra),
                new PropertyMetadata(C1IconTemplate.TriangleSouth));

        public static readonly DependencyProperty ExpandedAboveIconTemplateProperty =
        DependencyProperty.Register("ExpandedAboveIconTemplate", typeof(C1IconTemplate), typeof(BrateTra),
            new PropertyMetadata(C1IconTemplate.TriangleNorthEast));

        public static readonly DependencyProperty ExpandedBelowIconTemplateProperty =
            DependencyProperty.Register("ExpandedBelowIconTemplate", typeof(C1IconTemplate), typeof(BrateTra),
            new PropertyMetadata(C1IconTemplate.TriangleSouthEast));

        /// <summary>
        /// XAML setters and bindings find this property by its registered string,
        /// GroupCollapsedIconTemplate, and not by the field name, so a rename of either one must
        /// account for the other.
        /// </summary>
        public static readonly DependencyProperty CollapsedIconTemplateProperty =
            DependencyProperty.Register("GroupCollapsedIconTemplate", typeof(C1IconTemplate), typeof(BrateTra),
                new PropertyMetadata(C1IconTemplate.TriangleEast));

        public static readonly DependencyProperty NewRowIconTemplateProperty =
           DependencyProperty.Register("NewRowIconTemplate", typeof(C1IconTemplate), typeof(BrateTra),
               new PropertyMetadata(C1IconTemplate.Asterisk));

        public static readonly DependencyProperty ZoomModeProperty =
          DependencyProperty.Register("ZoomMode", typeof(Windows.UI.Xaml.Controls.ZoomMode), typeof(BrateTra),
              new PropertyMetadata(Windows.UI.Xaml.Controls.ZoomMode.Enabled));

        /// <summary>
        /// ItemsSource, ChildItemsPath and AutoGenerateColumns all register OnItemsSourceChanged,
        /// so a change to any one of the three runs the same handler. Setting them one after
        /// another can therefore run it several times.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
          DependencyProperty.Register("ItemsSource", typeof(System.Collections.IEnumerable), typeof(BrateTra),
              new PropertyMetadata(null, OnItemsSourceChanged));

        public static readonly DependencyProperty ChildItemsPathProperty =
          DependencyProperty.Register("ChildItemsPath", typeof(string), typeof(BrateTra),
              new PropertyMetadata(null, OnItemsSourceChanged));

        public static readonly DependencyProperty AutoGenerateColumnsProperty =
            DependencyProperty.Register("AutoGenerateColumns", typeof(bool), typeof(BrateTra),
                new PropertyMetadata(true, OnItemsSourceChanged));

        /// <summary>
        /// AllowAddNew and NewRowPosition share OnAddNewChanged, so a change to either reaches one
        /// handler; by default the new row is off and positioned at the bottom.
        /// </summary>
        public static readonly DependencyProperty AllowAddNewProperty =
            DependencyProperty.Register("AllowAddNew", typeof(bool), typeof(BrateTra),
                new PropertyMetadata(false, OnAddNewChanged));

        public static readonly DependencyProperty NewRowPositionProperty =
            DependencyProperty.Register("NewRowPosition", typeof(NewRowPosition), typeof(BrateTra),
                new PropertyMetadata(NewRowPosition.Bottom, OnAddNewChanged));

        /// <summary>
        /// SelectedItem and SelectedIndex each have their own change callback, while SelectedItems
        /// below registers none, so assigning a list to SelectedItems runs no handler from this
        /// metadata.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(BrateTra),
                new PropertyMetadata(null, OnSelectedItemChanged));

        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register("SelectedItems", typeof(System.Collections.IList), typeof(BrateTra),
                new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex", typeof(int), typeof(BrateTra),
                new PropertyMetadata(-1, OnSelectedIndexChanged));

        public static readonly DependencyProperty IsSynchronizedWithCurrentItemProperty =
           DependencyProperty.Register("IsSynchronizedWithCurrentItem", typeof(bool), typeof(BrateTra),
               new PropertyMetadata(true));

        public static readonly DependencyProperty SelectionModeProperty =
            DependencyProperty.Register("SelectionMode", typeof(SelectionMode), typeof(BrateTra),
                new PropertyMetadata(SelectionMode.CellRange, OnSelectionModeChanged));

        public static readonly DependencyProperty GroupRowPositionProperty =
            DependencyProperty.Register("GroupRowPosition", typeof(GroupRowPosition), typeof(BrateTra),
                new PropertyMetadata(GroupRowPosition.AboveData, OnGroupRowPositionChanged));

        public static readonly DependencyProperty TreeIndentProperty =
            DependencyProperty.Register("TreeIndent", typeof(double), typeof(BrateTra),
                new PropertyMetadata(14.0, OnTreeIndentChanged));

        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty =
         DependencyProperty.Register("VerticalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(BrateTra),
             new PropertyMetadata(ScrollBarVisibility.Auto));

        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty =
          DependencyProperty.Register("HorizontalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(BrateTra),
              new PropertyMetadata(ScrollBarVisibility.Auto));

        public static readonly DependencyProperty HeadersVisibilityProperty =
            DependencyProperty.Register("HeadersVisibility", typeof(HeadersVisibility), typeof(BrateTra),
                new PropertyMetadata(HeadersVisibility.All, OnHeadersVisibilityChanged));

        /// <summary>
        /// The minimum and maximum column widths and row heights each register their own callback,
        /// so a change to one bound runs only that bound's handler.
        /// </summary>
        public static readonly DependencyProperty MinColumnWidthProperty =
         DependencyProperty.Register("MinColumnWidth", typeof(double), typeof(BrateTra),
             new PropertyMetadata(null, OnMinColumnWidthChanged));

        public static readonly DependencyProperty MaxColumnWidthProperty =
            DependencyProperty.Register("MaxColumnWidth", typeof(double), typeof(BrateTra),
                new PropertyMetadata(null, OnMaxColumnWidthChanged));

        public static readonly DependencyProperty MinRowHeightProperty =
          DependencyProperty.Register("MinRowHeight", typeof(double), typeof(BrateTra),
              new PropertyMetadata(null, OnMinRowHeightChanged));

        public static readonly DependencyProperty MaxRowHeightProperty =
            DependencyProperty.Register("MaxRowHeight", typeof(double), typeof(BrateTra),
                new PropertyMetadata(null, OnMaxRowHeightChanged));

        /// <summary>
        /// RowDetailsTemplate and RowDetailsVisibilityMode have separate handlers, and details
        /// start Collapsed, so a template alone does not show them until the mode changes.
        /// </summary>
        public static readonly DependencyProperty RowDetailsTemplateProperty =
          DependencyProperty.Register("RowDetailsTemplate", typeof(DataTemplate), typeof(BrateTra),
              new PropertyMetadata(null, OnRowDetailsTemplateChanged));

        public static readonly DependencyProperty RowDetailsVisibilityModeProperty =
            DependencyProperty.Register("RowDetailsVisibilityMode", typeof(DataGridRowDetailsVisibilityMode), typeof(BrateTra),
                new PropertyMetadata(DataGridRowDetailsVisibilityMode.Collapsed, OnRowDetailsVisibilityModeChanged));

        /// <summary>
        /// From here on, properties are built with the class's own Register overload instead of
        /// DependencyProperty.Register. Each call passes the name, the value type, a bool and, for
        /// some, a last argument of the property's own type. None of these calls names a change
        /// callback.
        /// </summary>
        public static readonly DependencyProperty AllowMergingProperty =
            Register("AllowMerging", typeof(AllowMerging), true, AllowMerging.None);

        public static readonly DependencyProperty AllowSortingProperty =
            Register("AllowSorting", typeof(bool), false, true);

        public static readonly DependencyProperty ShowSortProperty =
            Register("ShowSort", typeof(bool), true, true);

        /// <summary>
        /// Brush-typed properties in this group pass no value-typed last argument.
        /// </summary>
        public static readonly DependencyProperty NewRowBackgroundProperty =
            Register("NewRowBackground", typeof(Brush), true);

        public static readonly DependencyProperty IsDeferredScrollingEnabledProperty =
            Register("IsDeferredScrollingEnabled", typeof(bool), false, false);

        public static readonly DependencyProperty AllowResizingProperty =
            Register("AllowResizing", typeof(AllowResizing), false, AllowResizing.Columns);

        public static readonly DependencyProperty AllowDraggingProperty =
            Register("AllowDragging", typeof(AllowDragging), false, AllowDragging.Columns);

        public static readonly DependencyProperty AllowFreezingProperty =
            Register("AllowFreezing", typeof(AllowFreezing), false, AllowFreezing.Both);

        public static readonly DependencyProperty KeyActionEnterProperty =
            Register("KeyActionEnter", typeof(KeyAction), false, KeyAction.Default);

        public static readonly DependencyProperty KeyActionTabProperty =
            Register("KeyActionTab", typeof(KeyAction), false, KeyAction.Default);

        public static readonly DependencyProperty ClipboardCopyModeProperty =
            Register("ClipboardCopyMode", typeof(ClipboardCopyMode), false, C1.Xaml.FlexGrid.ClipboardCopyMode.IncludeColumnHeaders);

        /// <summary>
        /// ClipboardPasteMode uses the ClipboardCopyMode enum as its type, so its values are the
        /// copy-mode members, starting here from None.
        /// </summary>
        public static readonly DependencyProperty ClipboardPasteModeProperty =
            Register("ClipboardPasteMode", typeof(ClipboardCopyMode), false, C1.Xaml.FlexGrid.ClipboardCopyMode.None);

        public static readonly DependencyProperty IsReadOnlyProperty =
            Register("IsReadOnly", typeof(bool), false);

        public static readonly DependencyProperty ShowMarqueeProperty =
            Register("ShowMarquee", typeof(bool), true);

        public static readonly DependencyProperty KeepCurrentVisibleProperty =
            Register("KeepCurrentVisible", typeof(bool), false);
        
        public static readonly DependencyProperty GridLinesVisibilityProperty =
            Register("GridLinesVisibility", typeof(GridLinesVisibility), true, GridLinesVisibility.All);

        public static readonly DependencyProperty RowBackgroundProperty =
            Register("RowBackground", typeof(Brush), true);

        public static readonly DependencyProperty AlternatingRowBackgroundProperty =
            Register("AlternatingRowBackground", typeof(Brush), true);

        public static readonly DependencyProperty GridLinesBrushProperty =
            Register("GridLinesBrush", typeof(Brush), true);

        public static readonly DependencyProperty FrozenLinesBrushProperty =
            Register("FrozenLinesBrush", typeof(Brush), true);

        public static readonly DependencyProperty HeaderGridLinesBrushProperty =
            Register("HeaderGridLinesBrush", typeof(Brush), true);

        /// <summary>
        /// Identifies the HeaderFontWeight dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontWeightProperty =
            Register("HeaderFontWeight", typeof(FontWeight?), true);

        public static readonly DependencyProperty ColumnHeaderBackgroundProperty =
            Register("ColumnHeaderBackground", typeof(Brush), true);

        public static readonly DependencyProperty ColumnHeaderForegroundProperty =
            Register("ColumnHeaderForeground", typeof(Brush), true);  

        public static readonly DependencyProperty RowHeaderBackgroundProperty =
            Register("RowHeaderBackground", typeof(Brush), true);

        public static readonly DependencyProperty RowHeaderForegroundProperty =
            Register("RowHeaderForeground", typeof(Brush), true);

        public static readonly DependencyProperty ColumnHeaderSelectedBackgroundProperty =
            Register("ColumnHeaderSelectedBackground", typeof(Brush), true);

        public static readonly DependencyProperty RowHeaderSelectedBackgroundProperty =
            Register("RowHeaderSelectedBackground", typeof(Brush), true);

        public static readonly DependencyProperty TopLeftCellBackgroundProperty =
            Register("TopLeftCellBackground", typeof(Brush), true);

        public static readonly DependencyProperty GroupRowBackgroundProperty =
            Register("GroupRowBackground", typeof(Brush), true);

        public static readonly DependencyProperty GroupRowForegroundProperty =
           Register("GroupRowForeground", typeof(Brush), true);

        public static readonly DependencyProperty CursorBackgroundProperty =
            Register("CursorBackground", typeof(Brush), true);

        public static readonly DependencyProperty CursorForegroundProperty =
            Register("CursorForeground", typeof(Brush), true);

        public static readonly DependencyProperty SelectionBackgroundProperty =
            Register("SelectionBackground", typeof(Brush), true);

        public static readonly DependencyProperty SelectionAdornerFillProperty =
            Register("SelectionAdornerFill", typeof(Brush), true);

        public static readonly DependencyProperty SelectionForegroundProperty =
            Register("SelectionForeground", typeof(Brush), true);

        public static readonly DependencyProperty EditorBackgroundProperty =
            Register("EditorBackground", typeof(Brush), true);

        public static readonly DependencyProperty EditorForegroundProperty =
            Register("EditorForeground", typeof(Brush), true);

        public static readonly DependencyProperty MarqueeColorProperty =
            Register("MarqueeColor", typeof(Brush), true);

        /// <summary>
        /// No converter is passed here; a shared GroupHeaderConverter instance is held in
        /// _defaultGroupHeaderConverter below.
        /// </summary>
        public static readonly DependencyProperty GroupHeaderConverterProperty =
            Register("GroupHeaderConverter", typeof(IValueConverter), true);

        public static readonly DependencyProperty ShowOutlineBarProperty =
            Register("ShowOutlineBar", typeof(bool), true, false);
        
        public static readonly DependencyProperty ShowErrorsProperty =
            Register("ShowErrors", typeof(bool), true, true);

        public static readonly DependencyProperty AutoCompleteProperty =
           Register("AutoComplete", typeof(bool), false, false);

        /// <summary>
        /// Created once by the static initializer and shared by every BrateTra, so any state it
        /// kept would be seen by all grids.
        /// </summary>
        private static IValueConverter _defaultGroupHeaderConverter = new GroupHeaderConverter();

        /// <summary>
        /// Registered with a null default, so no resize icon style applies until one is set.
        /// </summary>
        public static readonly DependencyProperty ColumnResizeIconStyleProperty =
            DependencyProperty.Register("ColumnResizeIconStyle", typeof(Style), typeof(BrateTra), new PropertyMetadata(null));

        /// <summary>
        /// Static and not readonly, so assigning it changes the value for every grid at once.
        /// </summary>
        internal static double RESIZECONTAINERWIDTH = 20;

        /// <summary>
        /// Point is a struct, so each read of this shared origin hands out a copy and the field
        /// itself cannot be changed through those copies.
        /// </summary>
        internal static Point _ptEmpty = new Point(0, 0);

        /// <summary>
        /// Runs after layout passes. If either brush differs from its Actual counterpart,
        /// Invalidate runs and the method returns, so the measure check below waits for a later
        /// pass.
        /// </summary>
        private void OnGridLayoutUpdated(object sender, object e)
        {
            if (Foreground != ActualForeground || Background != ActualBackground)
            {
                Invalidate();
                return;
            }

            // Catches a layout that produced no cells even though the view range is valid and rows
            // and columns exist with a positive total size. For example, 10 rows and 3 columns
            // whose sizes sum above zero, together with an empty Cells, trigger a new measure
            // pass. Any zero count or zero total leaves layout alone.
            if (ViewRange.IsValid && Rows.Count > 0 && Columns.Count > 0 && Cells.IsEmpty() && Rows.GetTotalSize() > 0 && Columns.GetTotalSize() > 0)
            {
                InvalidateMeasure();
            }
        }

        /// <summary>
        /// Reaches the automation add-on only through reflection, so this assembly holds no
        /// compile-time reference to it; when the add-on or a matching peer class is absent,
        /// callers get null.
        /// </summary>
        internal static class AutomationPeerFactory
        {
            /// <summary>
            /// Create automation peer for FlexGrid or FlexGrid sub parts.
            /// </summary>
            public static AutomationPeer CreateAutomationPeer(object peerOwner, Type ownerType)
            {
                AutomationPeer peer = null;
                // An assembly-qualified name splits on commas into the type name, assembly name,
                // Version, Culture and PublicKeyToken. Slot 0 is overwritten with the add-on
                // assembly name, so the joined string borrows the version, culture and key token
                // of the owner type's assembly, and slot 1, the owner's own assembly name, is
                // dropped.
                string[] typeName = ownerType.AssemblyQualifiedName.Split(',');
                typeName[0] = automationAssembly ?? "";
                // we need to load Automation assembly
                if (!triedToLoad)
                {
                    // The flag is set before the load, so a failed load is never retried. This
                    // call returns null from the catch, and later calls find asm still null and
                    // return null at the check below.
                    triedToLoad = true;
                    string name = string.Join(", ", new string[] { typeName[0], typeName[2], typeName[3], typeName[4] });
                    try
                    {
                        asm = System.Reflection.Assembly.Load(new AssemblyName(name));
                    }
                    catch
                    {
                        return peer;
                    }
                }
                // This is also the path taken by every call after a failed first load.
                if (asm == null)
                {
                    return null;
                }
                // The peer type is found by convention: for an owner type named "BrateTra" it
                // looks for "C1.Xaml.Automation.BrateTraAutomationPeer" in the add-on.
                var automationTypeName = string.Format("{0}.{1}AutomationPeer", automationNamespace, ownerType.Name);
                // GetType returns null rather than throwing when the add-on has no peer class for
                // this owner, which gives a null peer.
                var automationType = asm.GetType(automationTypeName);
                if (automationType == null)
                {
                    return peer;
                }
                try
                {
                    // The peer class needs a public constructor that takes the owner. A missing
                    // constructor, or one that throws, is swallowed and null is returned; a type
                    // that is not an AutomationPeer also yields null through the as cast.
                    peer = Activator.CreateInstance(automationType, new object[] { peerOwner }) as AutomationPeer;
                }
                catch
                {
                }
                return peer;
            }

            /// <summary>
            /// Create automation peer for FlexGrid or FlexGrid sub parts.
            /// </summary>
            public static AutomationPeer CreateAutomationPeer(object peerOwner, Type ownerType, string ownerTypeName)
            {
                // Follows the same steps as the overload above, except that the peer class is
                // chosen from ownerTypeName, so the peer name can differ from the runtime type's
                // name. ownerType still supplies the version, culture and key token.
                AutomationPeer peer = null;
                string[] typeName = ownerType.AssemblyQualifiedName.Split(',');
                typeName[0] = automationAssembly ?? "";
                // we need to load Automation assembly
                if (!triedToLoad)
                {
                    triedToLoad = true;
                    string name = string.Join(", ", new string[] { typeName[0], typeName[2], typeName[3], typeName[4] });
                    try
                    {
                        asm = System.Reflection.Assembly.Load(new AssemblyName(name));
                    }
                    catch
                    {
                        return peer;
                    }
                }
                if (asm == null)
                {
                    return null;
                }
                // For example, an ownerTypeName of Row looks up
                // C1.Xaml.Automation.RowAutomationPeer in the loaded assembly.
                var automationTypeName = string.Format("{0}.{1}AutomationPeer", automationNamespace, ownerTypeName);
                var automationType = asm.GetType(automationTypeName);
                if (automationType == null)
                {
                    return peer;
                }
                try
                {
                    peer = Activator.CreateInstance(automationType, new object[] { peerOwner }) as AutomationPeer;
                }
                catch
                {
                }
                return peer;
            }

            /// <summary>
            /// This static state is shared by both overloads and every grid. Whichever overload
            /// runs first makes the single load attempt, and its owner type decides the version,
            /// culture and key token used.
            /// </summary>
            static Assembly asm = null;
            static bool triedToLoad = false;
            static string automationNamespace = "C1.Xaml.Automation";
            static string automationAssembly = "C1.UWP.Automation";
        }

        /// <summary>
        /// Others is the first member and so has the value 0, which is what an unassigned PanelType
        /// holds.
        /// </summary>
        internal enum PanelType
        {
            Others,
            ResizePanel
        }
    }
}
