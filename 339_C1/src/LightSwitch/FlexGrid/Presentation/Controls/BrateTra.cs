/*
 * Hosts a FlexGrid in place of the stock data grid on a LightSwitch collection screen, and
 * persists its column layout and filters as user settings. The constructor binds the designer
 * properties to dependency properties and hooks the visual's Loaded event. The first Loaded raise
 * reads the content item's settings, builds the grid and its columns, swaps it into the visual
 * tree, and then calls BindToCollectionView at once or after a delayed load finishes.
 * BindToCollectionView sets grouping, the new-row placeholder and the column filter, and assigns
 * ItemsSource last. Screen-close and settings-closing events save the layout and filters under
 * names built during load.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using Microsoft.LightSwitch;
using Microsoft.LightSwitch.Details;
using Microsoft.LightSwitch.Details.Client;
using Microsoft.LightSwitch.Model;
using Microsoft.LightSwitch.Framework.Client;
using Microsoft.LightSwitch.Client;
using Microsoft.LightSwitch.Client.Implementation;
using Microsoft.LightSwitch.Client.Internal;
using Microsoft.LightSwitch.Threading;
using Microsoft.LightSwitch.BaseServices.Notifications;
using Microsoft.LightSwitch.BaseServices.UserSettings;
using Microsoft.LightSwitch.Presentation;
using Microsoft.LightSwitch.Presentation.Framework;
using Microsoft.LightSwitch.Presentation.Implementation;
using Microsoft.LightSwitch.Presentation.Implementation.Controls;
using Microsoft.LightSwitch.Sdk.Proxy;
using Microsoft.LightSwitch.Runtime.Shell;
using Microsoft.LightSwitch.Runtime.Shell.ViewModels.Commands;
using Microsoft.LightSwitch.Utilities.ConcurrencySafetyTools;
using Microsoft.VisualStudio.ExtensibilityHosting;
using SL = System.Windows.Data;
using C1.Silverlight;
using C1.Silverlight.FlexGrid;
using C1.Silverlight.FlexGridExcel;
using C1.Silverlight.Zip;
using C1.Silverlight.Excel;
using C1.Silverlight.DateTimeEditors;
using C1.Silverlight.Extended;

namespace C1.LightSwitch.FlexGrid.Presentation.Controls
{
    public partial class BrateTra : UserControl, ICollectionContentVisual
    {
        #region DependencyProperties

        /// <summary>
        /// Each property is registered under its own name with the "Property" suffix kept, and its
        /// static callback forwards to an instance handler that stores the value in a field and,
        /// where the grid already exists, applies it at once.
        /// </summary>
        public static readonly DependencyProperty C1LicenseProperty = DependencyProperty.Register("C1LicenseProperty", typeof(string), typeof(BrateTra), new PropertyMetadata(string.Empty, OnC1LicensePropertyChanged));
        public static readonly DependencyProperty ShowTitleProperty = DependencyProperty.Register("ShowTitleProperty", typeof(bool), typeof(BrateTra), new PropertyMetadata(true, OnShowTitlePropertyChanged));
        public static readonly DependencyProperty ShowSearchBoxProperty = DependencyProperty.Register("ShowSearchBoxProperty", typeof(bool), typeof(BrateTra), new PropertyMetadata(true, OnShowSearchBoxPropertyChanged));
        public static readonly DependencyProperty ShowAddNewRowProperty = DependencyProperty.Register("ShowAddNewRowProperty", typeof(bool), typeof(BrateTra), new PropertyMetadata(true, OnShowAddNewRowPropertyChanged));
        public static readonly DependencyProperty ShowExcelCommandProperty = DependencyProperty.Register("ShowExcelCommandProperty", typeof(bool), typeof(BrateTra), new PropertyMetadata(true, OnShowExcelCommandPropertyChanged));
        public static readonly DependencyProperty ShowPrintCommandProperty = DependencyProperty.Register("ShowPrintCommandProperty", typeof(bool), typeof(BrateTra), new PropertyMetadata(true, OnShowPrintCommandPropertyChanged));
        public static readonly DependencyProperty ShowColumnFiltersProperty = DependencyProperty.Register("ShowColumnFiltersProperty", typeof(bool), typeof(BrateTra), new PropertyMetadata(true, OnShowColumnFiltersPropertyChanged));
        /// <summary>
        /// Cell merging is off by default; column headers are merged whatever this value is (see
        /// the AllowMerging assignments).
        /// </summary>
        public static readonly DependencyProperty MergeCellsProperty = DependencyProperty.Register("MergeCellsProperty", typeof(bool), typeof(BrateTra), new PropertyMetadata(false, OnMergeCellsPropertyChanged));

        /// <summary>
        /// The two settings properties both write _userSettings: the bool maps true to "All" and
        /// false to "None", and the string passes its value through unless it is "Default".
        /// </summary>
        public static readonly DependencyProperty SaveUserSettingsProperty = DependencyProperty.Register("SaveUserSettingsProperty", typeof(bool), typeof(BrateTra), new PropertyMetadata(false, OnSaveUserSettingsPropertyChanged));
        public static readonly DependencyProperty SaveUserSettings2Property = DependencyProperty.Register("SaveUserSettings2Property", typeof(string), typeof(BrateTra), new PropertyMetadata("None", OnSaveUserSettings2PropertyChanged));

        /// <summary>
        /// These defaults are also the baseline IsCustomized compares against, so changing a
        /// default here changes when the Cosmopolitan theme is overridden by the per-grid colors.
        /// </summary>
        public static readonly DependencyProperty RowBackColorProperty = DependencyProperty.Register("RowBackColorProperty", typeof(string), typeof(BrateTra), new PropertyMetadata("#C0EAEFF4", OnRowBackColorPropertyChanged));
        public static readonly DependencyProperty AlternatingRowBackColorProperty = DependencyProperty.Register("AlternatingRowBackColorProperty", typeof(string), typeof(BrateTra), new PropertyMetadata("#00FFFFFF", OnAlternatingRowBackColorPropertyChanged));
        public static readonly DependencyProperty GridLinesColorProperty = DependencyProperty.Register("GridLinesColorProperty", typeof(string), typeof(BrateTra), new PropertyMetadata("#FFF0F0F0", OnGridLinesColorPropertyChanged));
        /// <summary>
        /// The string values are parsed case-insensitively into the FlexGrid enums with Enum.Parse,
        /// so a name that is not an enum member throws when applied.
        /// </summary>
        public static readonly DependencyProperty GridLinesVisibilityProperty = DependencyProperty.Register("GridLinesVisibilityProperty", typeof(string), typeof(BrateTra), new PropertyMetadata("Vertical", OnGridLinesVisibilityPropertyChanged));
        public static readonly DependencyProperty HeadersVisibilityProperty = DependencyProperty.Register("HeadersVisibilityProperty", typeof(string), typeof(BrateTra), new PropertyMetadata("All", OnHeadersVisibilityPropertyChanged));
        public static readonly DependencyProperty GridAllowResizingProperty = DependencyProperty.Register("GridAllowResizingProperty", typeof(string), typeof(BrateTra), new PropertyMetadata("Columns", OnGridAllowResizingPropertyChanged));

        #endregion

        #region Fields

        /// <summary>
        /// Updated by the license property callback and overwritten from the content item just
        /// before validation in the Loaded handler.
        /// </summary>
        string _c1License;
        /// <summary>
        /// Set on the first Loaded raise; later raises only refresh the extended commands, and
        /// UpdateExtendedCommands refuses to rebuild the command list until it is true.
        /// </summary>
        bool loaded;

        /// <summary>
        /// Created lazily by the Control getter; stays null until that getter runs, which is why
        /// the property callbacks test it before use.
        /// </summary>
        LSFlexGrid FlexGrid;

        /// <summary>
        /// Semicolon-separated property names from the row template; when not blank, the grid binds
        /// to its own grouped view instead of the screen's view.
        /// </summary>
        string _groupDescriptions;
        bool _showOutline;
        bool _addNewRow = true;
        bool _mergeCells;
        /// <summary>
        /// Set only while the filter is being applied from FlexGrid_LoadedRows, so a LoadedRows
        /// raised during Apply returns at once.
        /// </summary>
        bool _applyFilter;

        /// <summary>
        /// Read from the row's BrowseOnly property and copied to the grid's IsReadOnly during load.
        /// </summary>
        bool _browseOnly;

        bool _showExcel = true;
        bool _showPrint = true;
        bool _showFilter = true;
        /// <summary>
        /// Built once in the Loaded handler; UpdateExtendedCommands adds these instances to the
        /// command list depending on the two show flags.
        /// </summary>
        IControlExtendedCommand _cmdExcel;
        IControlExtendedCommand _cmdPrint;

        /// <summary>
        /// One of "None", "ColumnLayout", "Filters" or "All"; it decides what is loaded at startup
        /// and what is saved or cleared on close.
        /// </summary>
        string _userSettings = "None";
        /// <summary>
        /// Cached by the ServiceProxy getter after the first lookup.
        /// </summary>
        IServiceProxy _serviceProxy;
        /// <summary>
        /// These three names are built in the Loaded handler from the screen name and the content
        /// or collection name, and key the values in the user-settings service.
        /// </summary>
        string _layoutName;
        string _filterName;
        string _settingsName;

        /// <summary>
        /// Raw string values of the appearance properties, parsed when applied; empty or null means
        /// leave the grid's value alone.
        /// </summary>
        string _gridLinesColor;
        string _gridLinesVisibility;
        string _headersVisibility;
        string _allowResizing;
        string _rowColor;
        string _altRowColor;

        /// <summary>
        /// Mirrors the grid's HeadersVisibility each time a headers-visibility value is applied;
        /// starts as Column|Row.
        /// </summary>
        C1.Silverlight.FlexGrid.HeadersVisibility HeadersVisibility = C1.Silverlight.FlexGrid.HeadersVisibility.Column | C1.Silverlight.FlexGrid.HeadersVisibility.Row;

        /// <summary>
        /// NaN means no limit was configured; the Loaded handler copies a bound to the grid only
        /// when it is a number.
        /// </summary>
        double _minRowHeight = double.NaN;
        double _maxRowHeight = double.NaN;

        /// <summary>
        /// NaN means no fixed row height; a number comes from a "Pixels" row height or from the
        /// tallest absolute column height, and it disables AutoSizeRows and becomes
        /// Rows.DefaultSize.
        /// </summary>
        double _rowHeight = double.NaN;
        /// <summary>
        /// True when the row's height mode is empty or "Auto"; false for "Pixels" or any other
        /// mode, which also stops AutoSizeRows.
        /// </summary>
        bool _autoHeight = true;


        /// <summary>
        /// Created once in BindToCollectionView when filters are shown; null otherwise, and the
        /// filter load and save methods return early on null.
        /// </summary>
        C1.Silverlight.FlexGrid.BrateTraFilter FlexGridFilter;

        /// <summary>
        /// Set when a combo-box cell editor ends editing, and consumed by the next Enter key so
        /// that Enter is marked handled exactly once.
        /// </summary>
        bool _ignoreEnterKey;

        #endregion

        #region Constructors

        /// <summary>
        /// The whole grid setup waits for the Loaded event because it needs the visual's
        /// DataContext (the content item) and its generated children.
        /// </summary>
        public BrateTra()
        {
            InitializeComponent();

            // Both subscriptions end in UserSettingsService_Closing, so settings are saved when
            // the screen closes and when the settings service closes.
            ServiceProxy.NotificationService.Subscribe(typeof(ScreenClosedNotification), OnScreenClosed);
            ServiceProxy.UserSettingsService.Closing += UserSettingsService_Closing;

            // Each binding reads a key from the content item's Properties dictionary; value
            // changes then reach the property callbacks. The six color, line, header and resizing
            // properties are not bound here, so during load their values are read straight from
            // content.Properties.
            SetBinding(C1LicenseProperty, new Binding("Properties[C1.LightSwitch.FlexGrid:BrateTra/C1LicenseProperty]"));
            SetBinding(ShowTitleProperty, new Binding("Properties[C1.LightSwitch.FlexGrid:BrateTra/ShowTitleProperty]"));
            SetBinding(ShowExcelCommandProperty, new Binding("Properties[C1.LightSwitch.FlexGrid:BrateTra/ShowExcelCommandProperty]"));
            SetBinding(ShowPrintCommandProperty, new Binding("Properties[C1.LightSwitch.FlexGrid:BrateTra/ShowPrintCommandProperty]"));
            SetBinding(ShowSearchBoxProperty, new Binding("Properties[C1.LightSwitch.FlexGrid:BrateTra/ShowSearchBoxProperty]"));
            SetBinding(ShowColumnFiltersProperty, new Binding("Properties[C1.LightSwitch.FlexGrid:BrateTra/ShowColumnFiltersProperty]"));
            SetBinding(ShowAddNewRowProperty, new Binding("Properties[C1.LightSwitch.FlexGrid:BrateTra/ShowAddNewRowProperty]"));
            SetBinding(MergeCellsProperty, new Binding("Properties[C1.LightSwitch.FlexGrid:BrateTra/MergeCellsProperty]"));
            SetBinding(SaveUserSettingsProperty, new Binding("Properties[C1.LightSwitch.FlexGrid:BrateTra/SaveUserSettingsProperty]"));
            SetBinding(SaveUserSettings2Property, new Binding("Properties[C1.LightSwitch.FlexGrid:BrateTra/SaveUserSettings2Property]"));

            // On a second or later Loaded raise (for example after the visual is re-attached) the
            // grid already exists, so only the command buttons are rebuilt.
            FlexGridVisual.Loaded += (param0, param1) =>
            {
                if (loaded)
                {
                    UpdateExtendedCommands();
                    return;
                }

                {
                    loaded = true;

                    // The DataContext is cast without a check, so the visual must be bound to an
                    // IContentItem whose Details is a screen collection property.
                    var content = (IContentItem)FlexGridVisual.DataContext;

                    IContentItem row1 = null;

                    var details = (IScreenCollectionProperty)content.Details;

                    // aggregate <Content>
                    var screen = content.Screen;
                    // For a screen "Orders" with content item "OrderGrid" this gives
                    // "Orders.OrderGrid.ColumnLayout"; the sort key uses the collection's details
                    // name rather than the content item name.
                    _layoutName = string.Format("{0}.{1}.ColumnLayout", screen.Name, content.Name);
                    _filterName = string.Format("{0}.{1}.FilterDefinition", screen.Name, content.Name);
                    _settingsName = string.Format("{0}.{1}.SortSettings", screen.Name, details.Name);

                    // Walks the shell commands for the one whose executable has the name "Save"
                    // and redraws all row headers after each save that finished without error or
                    // cancellation.
                    foreach (var command in ServiceProxy.CommandsViewModel.ShellCommands)
                    {
                        if (!(command.ExecutableObject is IDetailsWithName))
                        {
                            continue;
                        }

                        var name = ((IDetailsWithName)command.ExecutableObject).Name;
                        if (name == "Save")
                        {
                            var save = command.ExecutableObject;
                            save.ExecuteCompleted += (sender, e) =>
                            {
                                if (e.Error == null && e.Cancelled == false)
                                {
                                    FlexGrid.InvalidateAllRowHeaders();
                                }
                            };
                        }
                    }

                    // group <Row>
                    if (content.ChildItems.Any())
                    {
                        // The first child item is the row template; its properties supply
                        // grouping, outline, browse-only and the row height settings, and it is
                        // also passed to the group header converter.
                        row1 = content.ChildItems.First();
                        _groupDescriptions = (string)row1.Properties["C1.LightSwitch.FlexGrid:BrateTraRow/GroupDescriptionsProperty"];
                        _showOutline = (bool)row1.Properties["C1.LightSwitch.FlexGrid:BrateTraRow/ShowOutlineBarProperty"];

                        _browseOnly = (bool)row1.Properties["Microsoft.LightSwitch:RootControl/BrowseOnly"];

                        var heightSizingMode = (string)row1.Properties["Microsoft.LightSwitch:RootControl/HeightSizingMode"];
                        var rowHeight = (double)row1.Properties["Microsoft.LightSwitch:RootControl/Height"];
                        // Worked example: mode "Pixels" with height 30 sets _rowHeight to 30 and
                        // _autoHeight to false; mode "Auto" leaves _rowHeight NaN and sets
                        // _autoHeight true, ignoring the height value.
                        if (heightSizingMode == "Pixels")
                        {
                            if (!double.IsNaN(rowHeight))
                            {
                                _rowHeight = rowHeight;
                            }
                        }
                        _autoHeight = string.IsNullOrEmpty(heightSizingMode) || heightSizingMode == "Auto";

                        // Both are copied as given; NaN means unset and is skipped when applied to
                        // the grid.
                        _minRowHeight = (double)row1.Properties["Microsoft.LightSwitch:RootControl/MinHeight"];
                        _maxRowHeight = (double)row1.Properties["Microsoft.LightSwitch:RootControl/MaxHeight"];

                    }

                    // These flags are read again from the content item here, so they hold the
                    // designer values even if a property callback ran earlier.
                    _addNewRow = (bool)content.Properties["C1.LightSwitch.FlexGrid:BrateTra/ShowAddNewRowProperty"];
                    _showExcel = (bool)content.Properties["C1.LightSwitch.FlexGrid:BrateTra/ShowExcelCommandProperty"];
                    _showPrint = (bool)content.Properties["C1.LightSwitch.FlexGrid:BrateTra/ShowPrintCommandProperty"];
                    _showFilter = (bool)content.Properties["C1.LightSwitch.FlexGrid:BrateTra/ShowColumnFiltersProperty"];
                    _mergeCells = (bool)content.Properties["C1.LightSwitch.FlexGrid:BrateTra/MergeCellsProperty"];

                    var settings = (string)content.Properties["C1.LightSwitch.FlexGrid:BrateTra/SaveUserSettings2Property"];
                    // "Default" keeps whatever _userSettings already holds, which may come from
                    // the bool SaveUserSettingsProperty callback ("All" or "None") or the initial
                    // "None".
                    if (settings != "Default")
                    {
                        _userSettings = settings;
                    }

                    _rowColor = (string)content.Properties["C1.LightSwitch.FlexGrid:BrateTra/RowBackColorProperty"];
                    _altRowColor = (string)content.Properties["C1.LightSwitch.FlexGrid:BrateTra/AlternatingRowBackColorProperty"];
                    _gridLinesColor = (string)content.Properties["C1.LightSwitch.FlexGrid:BrateTra/GridLinesColorProperty"];
                    _gridLinesVisibility = (string)content.Properties["C1.LightSwitch.FlexGrid:BrateTra/GridLinesVisibilityProperty"];
                    _headersVisibility = (string)content.Properties["C1.LightSwitch.FlexGrid:BrateTra/HeadersVisibilityProperty"];
                    _allowResizing = (string)content.Properties["C1.LightSwitch.FlexGrid:BrateTra/GridAllowResizingProperty"];

                    // Both images must exist as keyed resources of this control, or the casts
                    // produce null images.
                    var exportImage = (BitmapImage)Resources["ExportImage"];
                    var printImage = (BitmapImage)Resources["PrintImage"];
                    // The commands capture Export and Print, which work on the FlexGrid field, so
                    // they must not run before the grid is created below.
                    _cmdExcel = new ExportCollectionDataCommand(exportImage, () => Export());
                    _cmdPrint = new PrintCollectionDataCommand(printImage, () => Print());

                    var showTitle = (bool)content.Properties["C1.LightSwitch.FlexGrid:BrateTra/ShowTitleProperty"];
                    FlexGridVisual.TitleVisibility = showTitle ? Visibility.Visible : Visibility.Collapsed;

                    var showSearch = (bool)content.Properties["C1.LightSwitch.FlexGrid:BrateTra/ShowSearchBoxProperty"];
                    FlexGridVisual.SearchingVisibility = showSearch ? Visibility.Visible : Visibility.Collapsed;

                    // The visual gets the screen collection and a view over it;
                    // BindToCollectionView later decides whether the grid uses this view or a
                    // separate grouped one.
                    FlexGridVisual.ExecutableCollection = details;
                    FlexGridVisual.CollectionView = new CollectionPropertyView(details);

                    // Passing true replaces the ItemsSource of the command list instead of
                    // clearing Items, which is needed while it is still data-bound.
                    UpdateExtendedCommands(true);

                    // Both current-item events redraw the row header so the current-row marker
                    // follows the collection view's position.
                    FlexGridVisual.CollectionView.CurrentChanged += (sender, e) =>
                    {
                        FlexGrid.InvalidateRowHeader();
                    };

                    FlexGridVisual.CollectionView.CurrentChanging += (sender, e) =>
                    {
                        FlexGrid.InvalidateRowHeader();
                    };

                    // Fix up the control that's actually shown by DataGridVisual (our AdvancedDataGrid), and
                    // replace it with a FlexGrid complete with default column definitions.
                    var gridElement = FlexGridVisual.GetChild("DataGridControlElement", true);
                    // The stock grid is found by its element name and its nearest Border ancestor
                    // is used as the host whose child is later swapped for the FlexGrid; if either
                    // is missing, no grid is built and the steps below are skipped.
                    if (gridElement != null)
                    {
                        var adg = (Border)gridElement.GetParentOfType(typeof(Border));
                        if (adg != null)
                        {
                            // Now for the FlexGrid. For now, just create columns in the same way as does RowTemplateHelper.CreateColumns.
                            FlexGrid = (LSFlexGrid)Control;
                            FlexGrid.ShowErrors = true;   // highlight a EntityContainer.HasChanges and/or binded cells in error

                            // Tab moves across cells and leaves the grid from the last one.
                            FlexGrid.KeyActionTab = C1.Silverlight.FlexGrid.KeyAction.MoveAcrossOut;
                            FlexGrid.ShowMarquee = false; // false because we're subclassing to provide rendering.
                            FlexGrid.ShowOutlineBar = _showOutline;
                            FlexGrid.IsReadOnly = _browseOnly;
                            FlexGrid.ClipboardCopyMode = C1.Silverlight.FlexGrid.ClipboardCopyMode.HeadersAndAllCells;

                            // Merge column headers by default ...
                            FlexGrid.AllowMerging = _mergeCells ? AllowMerging.Cells | AllowMerging.ColumnHeaders : AllowMerging.ColumnHeaders;
                            // Header row 0 must itself allow merging for the ColumnHeaders merge
                            // mode to merge adjacent equal headers.
                            FlexGrid.ColumnHeaders.Rows[0].AllowMerging = true;

                            // Add a column for row headers.
                            FlexGrid.RowHeaders.Columns[0].Width = new GridLength(22);

                            // LoadedRows drives the column and row auto-sizing, the saved filter,
                            // and the Ready callback each time rows are reloaded.
                            FlexGrid.LoadedRows += FlexGrid_LoadedRows;

                            // row1 is null when the content has no child items, and that null is
                            // passed to the converter as is.
                            FlexGrid.GroupHeaderConverter = new LSGroupHeaderConverter(row1);

                            // Uses the current culture so the grid formats dates and numbers the
                            // same way as the rest of the client.
                            FlexGrid.Language = XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.Name);

                            if (!double.IsNaN(_minRowHeight))
                            {
                                FlexGrid.MinRowHeight = _minRowHeight;
                            }
                            if (!double.IsNaN(_maxRowHeight))
                            {
                                FlexGrid.MaxRowHeight = _maxRowHeight;
                            }

                            // Show NAG Screen
                            _c1License = (string)content.Properties["C1.LightSwitch.FlexGrid:BrateTra/C1LicenseProperty"];
                            // The license text read just above is validated against the grid
                            // instance.
                            C1NagScreen.Validate("VelteNor FlexGrid for LightSwitch", _c1License, FlexGrid);

                            // Worked example: under Cosmopolitan with all four color and line
                            // values at their defaults, only the theme style applies; change one,
                            // say the row color, and the local values set below take precedence
                            // over the style's setters for those properties.
                            var isCosmopolitan = IsCosmopolitan();
                            var customized = IsCustomized();
                            if (isCosmopolitan)
                            {
                                // Cosmopolitan Theme
                                ApplyCosmopolitanTheme();
                            }
                            // Outside Cosmopolitan this branch always runs, so the default colors
                            // are applied as local values even when none were changed.
                            if (!isCosmopolitan || customized)
                            {
                                // Default or Customized
                                if (!string.IsNullOrEmpty(_rowColor))
                                {
                                    FlexGrid.RowBackground = new SolidColorBrush(LSColumn.ParseColor(_rowColor));
                                }
                                if (!string.IsNullOrEmpty(_altRowColor))
                                {
                                    FlexGrid.AlternatingRowBackground = new SolidColorBrush(LSColumn.ParseColor(_altRowColor));
                                }
                                if (!string.IsNullOrEmpty(_gridLinesColor))
                                {
                                    FlexGrid.GridLinesBrush = new SolidColorBrush(LSColumn.ParseColor(_gridLinesColor));
                                }
                                if (!string.IsNullOrEmpty(_gridLinesVisibility))
                                {
                                    FlexGrid.GridLinesVisibility = (C1.Silverlight.FlexGrid.GridLinesVisibility)System.Enum.Parse(typeof(C1.Silverlight.FlexGrid.GridLinesVisibility), _gridLinesVisibility, true);
                                }
                            }
                            // Header visibility and resizing are applied whether or not a theme is
                            // active, because IsCustomized does not look at them.
                            if (!string.IsNullOrEmpty(_headersVisibility))
                            {
                                FlexGrid.HeadersVisibility = (C1.Silverlight.FlexGrid.HeadersVisibility)System.Enum.Parse(typeof(C1.Silverlight.FlexGrid.HeadersVisibility), _headersVisibility, true);
                                HeadersVisibility = FlexGrid.HeadersVisibility;
                            }
                            if (!string.IsNullOrEmpty(_allowResizing))
                            {
                                FlexGrid.AllowResizing = (C1.Silverlight.FlexGrid.AllowResizing)System.Enum.Parse(typeof(C1.Silverlight.FlexGrid.AllowResizing), _allowResizing, true);
                            }

                            FlexGrid.SelectionChanged += (sender, e) =>
                            {
                                FlexGrid.InvalidateRowHeader();
                            };

                            FlexGrid.SelectionChanging += (sender, e) =>
                            {
                                FlexGrid.InvalidateRowHeader();
                            };

                            FlexGrid.SelectedItemChanged += (sender, e) =>
                            {
                                // With grouping the grid is bound to its own view, so the screen's
                                // selected item would not follow the grid without this explicit
                                // write back.
                                if (!string.IsNullOrWhiteSpace(_groupDescriptions))
                                {
                                    details.Value.SelectedItem = FlexGrid.SelectedItem;
                                }
                            };

                            FlexGrid.CellEditEnding += (sender, e) =>
                            {
                                // The active editor for a combo-box cell is a Border wrapping the
                                // combo box; only that case arms the Enter-key flag.
                                if (FlexGrid.ActiveEditor is Border)
                                {
                                    var b = (Border)FlexGrid.ActiveEditor;
                                    if (b.Child is C1FlexComboBox)
                                    {
                                        _ignoreEnterKey = true;
                                    }
                                }
                            };

                            FlexGrid.CellEditEnded += (sender, e) =>
                            {
                                FlexGrid.InvalidateRowHeader();
                            };

                            FlexGrid.PreviewKeyDown += (sender, e) =>
                            {
                                // Only Enter is examined; the flag is reset after one Enter
                                // whether or not it was set.
                                if (e.Key == Key.Enter)
                                {
                                    e.Handled = _ignoreEnterKey;
                                    _ignoreEnterKey = false;
                                }
                            };

                            FlexGrid.PreviewMouseLeftButtonDown += (sender, e) =>
                            {
                                // hit test
                                var ht = FlexGrid.HitTest(e);

                                // edit cell on first click if already selected
                                if (FlexGrid.ActiveEditor == null && FlexGrid.GetSelectedState(ht.CellRange) == SelectedState.Cursor && ht.CellType == CellType.Cell)
                                {
                                    Dispatcher.BeginInvoke(() =>
                                    {
                                        FlexGrid.StartEditing(true);
                                    });
                                }
                            };

                            FlexGrid.Columns.CollectionChanged += (sender, e) =>
                            {
                                // test FlexGrid.Columns.Count for hide column and row headers if there're no any columns
                                if (FlexGrid.Columns.Count == 0)
                                {
                                    FlexGrid.HeadersVisibility = C1.Silverlight.FlexGrid.HeadersVisibility.None;
                                }
                            };

                            // Create LightSwitch grid columns.
                            // n.b. InitializeColumns should be called before LoadColumnLayout.
                            // This is so we can load the columns and have the columns set to visible. Otherwise all columns will be set to hidden by default, then load from the column layout
                            InitializeColumns(content);

                            // Does nothing unless _userSettings is "ColumnLayout" or "All" and a
                            // non-empty layout was saved under _layoutName.
                            LoadColumnLayout();

                            // swap out the AdvancedDataGrid and put the FlexGrid in.
                            var adg2 = (BaseDataGridControl)adg.Child;
                            adg2.DataContext = null;

                            adg.Child = FlexGrid;
                        }
                    }

                    // When the collection is not loaded yet, setup ends here and
                    // Loader_PropertyChanged does the search wiring and the binding once IsLoaded
                    // turns true; the deferred BindToCollectionView below is skipped.
                    if (!details.IsLoaded)
                    {
                        ((INotifyPropertyChanged)details.Loader).PropertyChanged += Loader_PropertyChanged;
                        return;
                    }

                    // Every SearchControl in the visual gets the collection's loader as its
                    // executable object so searches run against this collection.
                    FlexGridVisual.MapElements(d =>
                    {
                        if (d is SearchControl)
                        {
                            ((SearchControl)d).ExecutableObject = (IExecutable)details.Loader;
                        }
                    });

                }

                // Binding is queued on the main dispatcher so it runs after the current Loaded
                // processing has finished.
                Dispatchers.Main.BeginInvoke(() => BindToCollectionView());
            };
                
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a fixed alphabetical sort; nothing in this control changes it.
        /// </summary>
        public PropertySort IncludeExtended
        {
            get
            {
                return PropertySort.Alphabetical;
            }
        }

        #region Services

        public void OnScreenClosed(Notification n)
        {
            // The Closing event is not raised when the screen itself is closed,
            // so the user settings are saved here as well.
            UserSettingsService_Closing(this, EventArgs.Empty);
        }

        /// <summary>
        /// Worked example: "All" saves both layout and filters; "ColumnLayout" saves only the
        /// layout; "Filters" saves only the filters; any other value, such as "None", writes an
        /// empty SortDescriptionCollection under _settingsName instead.
        /// </summary>
        void UserSettingsService_Closing(object sender, EventArgs e)
        {
            if (_userSettings == "ColumnLayout" || _userSettings == "All")
            {
                SaveColumnLayout();
            }

            if (_userSettings == "Filters" || _userSettings == "All")
            {
                SaveFilterDefinition();
            }

            if (_userSettings != "All" && _userSettings != "ColumnLayout" && _userSettings != "Filters")
            {
                ServiceProxy.UserSettingsService.SetSetting(_settingsName, new SortDescriptionCollection()); // clear settings
            }
        }

        #endregion

        #region Theme

        bool IsCosmopolitan()
        {
            // The theme check compares the application model's theme Id with the Cosmopolitan
            // theme Id; a model with no theme counts as not Cosmopolitan.
            var model = ((IApplicationDetails)ClientApplicationProvider.Current.Details).GetModel();
            return model.Theme != null && "Microsoft.LightSwitch.Cosmopolitan:CosmopolitanTheme" == model.Theme.Id;
        }

        /// <summary>
        /// Returns true as soon as one of the four values differs from its registered default; a
        /// null value counts as different because Equals on the default string returns false.
        /// </summary>
        bool IsCustomized()
        {
            if (!RowBackColorProperty.GetMetadata(typeof(BrateTra)).DefaultValue.Equals(_rowColor))
            {
                return true;
            }
            if (!AlternatingRowBackColorProperty.GetMetadata(typeof(BrateTra)).DefaultValue.Equals(_altRowColor))
            {
                return true;
            }
            if (!GridLinesColorProperty.GetMetadata(typeof(BrateTra)).DefaultValue.Equals(_gridLinesColor))
            {
                return true;
            }
            if (!GridLinesVisibilityProperty.GetMetadata(typeof(BrateTra)).DefaultValue.Equals(_gridLinesVisibility))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds one style of hard-coded theme colors for LSFlexGrid and adds it to the grid's own
        /// resources keyed by the type; any property the Loaded handler later sets locally
        /// overrides the matching setter.
        /// </summary>
        void ApplyCosmopolitanTheme()
        {
            string cosmo_silver_white = "#FFFFFFFF";
            string cosmo_silver_black = "#FF000000";
            string cosmo_silver_med = "#FFE9E9E9";
            string cosmo_accent_med = "#FF3EB3F5";
            string cosmo_highlight_transparent = "#CCF4F4F4";
            string cosmo_highlight_light = "#FFF3F3F3";
			
			Style gridStyle = new Style();
			gridStyle.TargetType = typeof(LSFlexGrid);
            gridStyle.Setters.Add(new Setter(LSFlexGrid.HeaderFontWeightProperty, "Bold"));
			gridStyle.Setters.Add(new Setter(LSFlexGrid.GridLinesVisibilityProperty, "Horizontal"));
            gridStyle.Setters.Add(new Setter(LSFlexGrid.ColumnHeaderBackgroundProperty, cosmo_silver_white));
            gridStyle.Setters.Add(new Setter(LSFlexGrid.ColumnHeaderForegroundProperty, cosmo_silver_black));
            gridStyle.Setters.Add(new Setter(LSFlexGrid.RowHeaderBackgroundProperty, cosmo_silver_white));
            gridStyle.Setters.Add(new Setter(LSFlexGrid.RowHeaderForegroundProperty, cosmo_silver_black));
            gridStyle.Setters.Add(new Setter(LSFlexGrid.HeaderGridLinesBrushProperty, cosmo_silver_med));
			gridStyle.Setters.Add(new Setter(LSFlexGrid.GridLinesBrushProperty, cosmo_silver_med));
            gridStyle.Setters.Add(new Setter(LSFlexGrid.FrozenLinesBrushProperty, cosmo_silver_med));
            gridStyle.Setters.Add(new Setter(LSFlexGrid.BackgroundProperty, cosmo_silver_white));
            gridStyle.Setters.Add(new Setter(LSFlexGrid.ForegroundProperty, cosmo_silver_black));
            gridStyle.Setters.Add(new Setter(LSFlexGrid.RowBackgroundProperty, cosmo_silver_white));
            gridStyle.Setters.Add(new Setter(LSFlexGrid.AlternatingRowBackgroundProperty, cosmo_silver_white));
            gridStyle.Setters.Add(new Setter(LSFlexGrid.BorderBrushProperty, cosmo_silver_med));
            gridStyle.Setters.Add(new Setter(LSFlexGrid.BorderThicknessProperty, 1));
            gridStyle.Setters.Add(new Setter(LSFlexGrid.SelectionBackgroundProperty, cosmo_accent_med));
            gridStyle.Setters.Add(new Setter(LSFlexGrid.CursorBackgroundProperty, cosmo_highlight_transparent));
            gridStyle.Setters.Add(new Setter(LSFlexGrid.GroupRowBackgroundProperty, cosmo_highlight_light));
            gridStyle.Setters.Add(new Setter(LSFlexGrid.TopLeftCellBackgroundProperty, cosmo_silver_white));
            gridStyle.Setters.Add(new Setter(LSFlexGrid.BottomRightCellBackgroundProperty, cosmo_silver_white));

			FlexGrid.Resources.Add(typeof(LSFlexGrid), gridStyle);
        }

        #endregion

        #region ColumnLayout

        /// <summary>
        /// Layout is restored only for the "ColumnLayout" and "All" modes, only once the grid
        /// exists, and only when a non-empty XML string was saved earlier.
        /// </summary>
        void LoadColumnLayout()
        {
            if (_userSettings != "ColumnLayout" &&
                _userSettings != "All")
            {
                return;
            }

            if (FlexGrid == null)
            {
                return;
            }

            var xml = ServiceProxy.UserSettingsService.GetSetting<string>(_layoutName);
            if (string.IsNullOrEmpty(xml))
            {
                return;
            }

            // The saved string is parsed as XML by the grid; malformed text throws from here.
            var sr = new StringReader(xml);
            var xr = XmlReader.Create(sr);
            FlexGrid.LoadColumnLayout(xr);
        }

        /// <summary>
        /// Writes regardless of _userSettings; the caller decides whether to save.
        /// </summary>
        void SaveColumnLayout()
        {
            if (FlexGrid == null)
            {
                return;
            }

            var sb = new StringBuilder();
            // The writer is flushed before the builder is read.
            XmlWriter xw = XmlWriter.Create(sb);
            FlexGrid.SaveColumnLayout(xw);
            // Flush pushes the buffered XML into the StringBuilder; reading the builder before it
            // could yield incomplete text.
            xw.Flush();
            ServiceProxy.UserSettingsService.SetSetting(_layoutName, sb.ToString());
        }

        #endregion

        #region FilterDefinition

        /// <summary>
        /// Filters are restored only when column filters are shown, the mode is "Filters" or "All",
        /// and the filter object already exists, which makes BindToCollectionView the caller that
        /// can succeed.
        /// </summary>
        void LoadFilterDefinition()
        {
            if (!_showFilter)
            {
                return;
            }

            if (_userSettings != "Filters" &&
                _userSettings != "All")
            {
                return;
            }

            if (FlexGridFilter == null)
            {
                return;
            }

            var xml = ServiceProxy.UserSettingsService.GetSetting<string>(_filterName);
            if (string.IsNullOrEmpty(xml))
            {
                return;
            }

            var sr = new StringReader(xml);
            var xr = XmlReader.Create(sr);
            FlexGridFilter.LoadFilterDefinition(xr);
        }

        /// <summary>
        /// Skips saving when filters are hidden or no filter was created, so hiding filters leaves
        /// the previously saved definition in place.
        /// </summary>
        void SaveFilterDefinition()
        {
            if (!_showFilter)
            {
                return;
            }

            if (FlexGridFilter == null)
            {
                return;
            }

            var sb = new StringBuilder();
            XmlWriter xw = XmlWriter.Create(sb);
            FlexGridFilter.SaveFilterDefinition(xw);
            xw.Flush();
            ServiceProxy.UserSettingsService.SetSetting(_filterName, sb.ToString());
        }

        #endregion

        /// <summary>
        /// Resolved from the export provider on first use and cached, so every later call returns
        /// the same proxy instance.
        /// </summary>
        private IServiceProxy ServiceProxy
        {
            get
            {
                if (_serviceProxy == null)
                {
                    _serviceProxy = (IServiceProxy)VsExportProviderService.GetExportedValue<IServiceProxy>();
                }
                return _serviceProxy;
            }
        }

        /// <summary>
        /// Runs every time the grid reloads rows; it returns at once for an empty grid or when
        /// raised during the filter Apply below.
        /// </summary>
        void FlexGrid_LoadedRows(object sender, EventArgs e)
        {
            if (_applyFilter || FlexGrid.Rows.Count == 0)
            {
                return;
            }

            // AutoSizeColumns
            AutoSizeColumns();

            // AutoSizeRows
            AutoSizeRows();

            // Filter
            if (FlexGridFilter != null && FlexGridFilter.FilterDefinition.Contains("="))
            {
                _applyFilter = true;
                FlexGridFilter.Apply();
                _applyFilter = false;
            }

            // Ready is invoked on the main dispatcher after sizing and filtering, and only when a
            // handler is attached.
            if (FlexGrid.Ready != null)
            {
                Dispatchers.Main.BeginInvoke(() =>
                {
                    FlexGrid.Ready(FlexGrid);
                });
            }
        }

        void AutoSizeColumns()
        {
            // Only columns with Auto width are measured, each on its own with the arguments shown;
            // columns with fixed or star widths keep their width.
            for (int i = 0; i < FlexGrid.Columns.Count; ++i)
            {
                var col = FlexGrid.Columns[i];
                if (col.Width.IsAuto)
                {
                    FlexGrid.AutoSizeColumns(i, i, 20, true, false);
                }
            }
        }

        void AutoSizeRows()
        {
            // Rows are measured only in auto-height mode with no fixed row height; a "Pixels"
            // height or a tallest-column height from InitializeColumns turns this off.
            if (!_autoHeight)
            {
                return;
            }

            if (!double.IsNaN(_rowHeight))
            {
                return;
            }

            // Finds the first visible column that is image, rich text or has TextWrapping true;
            // every non-group row is then auto-sized and the loop stops, so one qualifying column
            // is enough and the others are not visited.
            foreach (LSColumn col in FlexGrid.Columns)
            {
                if (col.ColumnType != ColumnType.Image &&
                    col.ColumnType != ColumnType.RichText)
                {
                    if (col.TextWrapping == null ||
                        col.TextWrapping == false)
                    {
                        continue;
                    }
                }

                if (!col.Visible)
                {
                    continue;
                }

                for (int i = 0; i < FlexGrid.Rows.Count; i++)
                {
                    // Group header rows are skipped so only data rows get auto-sized.
                    var row = FlexGrid.Rows[i] as C1.Silverlight.FlexGrid.GroupRow;
                    if (row != null)
                    {
                        continue;
                    }

                    FlexGrid.AutoSizeRows(i, i, 2, true);
                }
                break;
            }
        }

        /// <summary>
        /// Deferred to the dispatcher; the file window offers two paths, and both include column
        /// headers only when the grid shows Column or All headers, e.g. with Row headers only the
        /// export has no header row.
        /// </summary>
        void Export()
        {
            Dispatchers.Main.BeginInvoke(() =>
            {
                var w = new SelectFileWindow() { Mode = FileAccess.Write };
                w.Handler = (stream, fileFormat) =>
                {
                    // These formatting, size and merged-cell options apply to the Save path; the
                    // Exporter path goes through ExcelEngine and only takes the header flag.
                    var options = SaveOptions.ApplyFormatting | SaveOptions.ApplyColumnSizes | SaveOptions.ExportMergedCells | SaveOptions.ExportSellaRexs;
                    switch (FlexGrid.HeadersVisibility)
                    {
                        case C1.Silverlight.FlexGrid.HeadersVisibility.Column:
                        case C1.Silverlight.FlexGrid.HeadersVisibility.All:
                            options |= SaveOptions.ApplyColumnHeaders;
                            break;
                    }
                    FlexGrid.Save(stream, fileFormat, options);
                    FlexGrid.OnExported();
                };
                w.Exporter = (stream) =>
                {
                    // SaveColumnHeaders is set right before the xlsx save so the engine writes
                    // headers on the same condition as the Save path.
                    var headers = (FlexGrid.HeadersVisibility == HeadersVisibility.All || FlexGrid.HeadersVisibility == Silverlight.FlexGrid.HeadersVisibility.Column);
                    ExcelEngine.SaveColumnHeaders = headers;
                    ExcelEngine.SaveXlsxFile(FlexGrid, stream);
                    FlexGrid.OnExported();
                };
                w.Show();
            });
        }

        /// <summary>
        /// Pins each row whose Height is still -1 but has a rendered ActualHeight to that height,
        /// so the printout keeps the row heights seen on screen.
        /// </summary>
        void Print()
        {
            foreach (var row in FlexGrid.Rows)
            {
                if (row.Height == -1 && row.ActualHeight > 0)
                {
                    row.Height = row.ActualHeight;
                }
            }

            var content = (IContentItem)FlexGridVisual.DataContext;
            var details = (IScreenCollectionProperty)content.Details;

            try
            {
                // With automation available the grid prints directly; if that check or the print
                // throws, control falls through to the child-window path below.
                if (System.Runtime.InteropServices.Automation.AutomationFactory.IsAvailable)
                {
                    FlexGrid.Print(details.DisplayName, ScaleMode.PixelRatio, new Thickness(48), 100);
                    return;
                }
            }
            catch { }

            // The child window gives the user a button to click, and printing starts from that
            // click handler, since Silverlight only allows printing from a user-initiated event.
            var w = new ChildWindow();
            {
                var bt = new Button();
                {
                    bt.Content = "Click to continue...";
                    bt.Click += (param0, param1) =>
                    {
                        w.Close();
                        FlexGrid.Print(details.DisplayName, ScaleMode.PixelRatio, new Thickness(48), 100);
                    };
                }
                w.Content = bt;
                w.Title = "Print";
                w.Show();
            }
        }

        /// <summary>
        /// Rebuilds the command list only on the first call or after load; the visibility flags at
        /// the end are set on every call, even before load.
        /// </summary>
        void UpdateExtendedCommands(bool firstTime = false)
        {
            if (firstTime || loaded)
            {
                // Only the first ItemsControl found among the visual's descendants is used; the
                // break stops after it.
                foreach (var child in FlexGridVisual.GetChildren(true))
                {
                    if (child is ItemsControl)
                    {
                        var itemsControl = (ItemsControl)child;

                        // The first time, the ItemsSource binding is removed so Items can be
                        // edited directly; later calls clear the Items added last time.
                        if (firstTime)
                        {
                            itemsControl.ItemsSource = null;
                        }
                        else
                        {
                            itemsControl.Items.Clear();
                        }

                        if (_showExcel)
                        {
                            itemsControl.Items.Add(_cmdExcel);
                        }

                        if (_showPrint)
                        {
                            itemsControl.Items.Add(_cmdPrint);
                        }
                        break;
                    }
                }
            }

            // Worked example: Excel off and Print on gives one Print command and a visible command
            // area with separator; both off collapses the area and the separator.
            FlexGridVisual.ExtendedCommandVisible = _showExcel || _showPrint ? Visibility.Visible : Visibility.Collapsed;
            FlexGridVisual.CommandSeparatorVisible = _showExcel || _showPrint ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Matches Ids such as "Microsoft.LightSwitch:StaticLabel"; extension Ids also start with
        /// "Microsoft.LightSwitch", so they match too when the suffix fits.
        /// </summary>
        bool IsBuiltIn(IContentItem item, string name)
        {
            return item.View.Id.StartsWith("Microsoft.LightSwitch") && item.View.Id.EndsWith(":" + name);
        }

        /// <summary>
        /// Matches only Ids under "Microsoft.LightSwitch.Extensions" that end with ":" plus the
        /// given name.
        /// </summary>
        bool IsExtension(IContentItem item, string name)
        {
            return item.View.Id.StartsWith("Microsoft.LightSwitch.Extensions") && item.View.Id.EndsWith(":" + name);
        }

        bool IsThirdParty(IContentItem item)
        {
            // Any Id outside the "Microsoft." and "C1." prefixes counts, and so does any Id ending
            // with "DetailsCustomContentControl" whatever its prefix.
            return (!item.View.Id.StartsWith("Microsoft.") && !item.View.Id.StartsWith("C1.")) || item.View.Id.EndsWith("DetailsCustomContentControl");
        }

        /// <summary>
        /// Turns each child of the row template into an LSColumn, chooses its display and editing
        /// templates by data type and by the view that renders it, and adds columns for attached
        /// commands; a later matching block overwrites templates set by an earlier one.
        /// </summary>
        void InitializeColumns(IContentItem content)
        {
            if (content.ChildItems.Any())
            {
                var row = content.ChildItems.First();

                if (row.ChildItems.Any())
                {
                    // Tracks the tallest absolute column height; worked example: columns with
                    // heights 30 and 45 give 45, which becomes _rowHeight in auto-height mode.
                    var maxHeight = 0d;
                    // Columns are added here by hand, so auto-generation is turned off first.
                    FlexGrid.AutoGenerateColumns = false;

                    foreach (var child in row.ChildItems)
                    {
                        var column = new LSColumn(child);
                        // DateTime and nullable DateTime get different picker templates from this
                        // control's resources.
                        if (column.DataType == typeof(DateTime))
                        {
                            column.CellEditingTemplate = Resources["DatePickerTemplate"] as DataTemplate;
                        }
                        else if (column.DataType == typeof(DateTime?))
                        {
                            column.CellEditingTemplate = Resources["DatePickerNullTemplate"] as DataTemplate;
                        }

                        // avoids error trying to format the display of TextBlock
                        if (column.ShowAsLink)
                        {
                            if (column.ColumnType == ColumnType.Link ||
                                column.ColumnType == ColumnType.Unknown)
                            {
                                column.CellTemplate = Resources["HyperlinkTemplate"] as DataTemplate;
                                column.IsReadOnly = true;
                            }
                        }

                        // For Url, Email, Phone and Image the extension editor views supply both
                        // edit and display templates, and the viewer views only the display
                        // template.
                        if (column.ColumnType == ColumnType.Url)
                        {
                            if (IsExtension(child, "WebAddressEditor"))
                            {
                                var cf2 = ServiceProxy.ContentItemService.GetControlFactory(child.View);
                                column.CellEditingTemplate = cf2.DataTemplate;
                                column.CellTemplate = cf2.GetDisplayModeDataTemplate(child);
                            }
                            else if (IsExtension(child, "WebLink"))
                            {
                                var cf2 = ServiceProxy.ContentItemService.GetControlFactory(child.View);
                                column.CellTemplate = cf2.DataTemplate;
                            }
                            else if (child.View.Id == "C1.LightSwitch.FlexGrid:C1LinkColumn")
                            {
                                column.CellTemplate = Resources["UrlTemplate"] as DataTemplate;
                                column.IsReadOnly = true;
                            }
                        }

                        if (column.ColumnType == ColumnType.Email)
                        {
                            if (IsExtension(child, "EmailAddressEditorControl"))
                            {
                                var cf2 = ServiceProxy.ContentItemService.GetControlFactory(child.View);
                                column.CellEditingTemplate = cf2.DataTemplate;
                                column.CellTemplate = cf2.GetDisplayModeDataTemplate(child);
                            }
                            else if (IsExtension(child, "EmailAddressViewerControl"))
                            {
                                var cf2 = ServiceProxy.ContentItemService.GetControlFactory(child.View);
                                column.CellTemplate = cf2.DataTemplate;
                            }
                            else if (child.View.Id == "C1.LightSwitch.FlexGrid:C1LinkColumn")
                            {
                                column.CellTemplate = Resources["UrlTemplate"] as DataTemplate;
                                column.IsReadOnly = true;
                            }
                        }

                        if (column.ColumnType == ColumnType.Image)
                        {
                            column.CellTemplate = Resources["ImageTemplate"] as DataTemplate;

                            // The image template set just above stays unless an extension editor
                            // or a viewer with a display template replaces it.
                            if (IsExtension(child, "ImageEditorControl"))
                            {
                                var cf2 = ServiceProxy.ContentItemService.GetControlFactory(child.View);
                                column.CellEditingTemplate = cf2.DataTemplate;
                            }
                            else if (IsExtension(child, "ImageViewerControl"))
                            {
                                var cf2 = ServiceProxy.ContentItemService.GetControlFactory(child.View);
                                if (cf2.GetDisplayModeDataTemplate(child) != null)
                                {
                                    column.CellTemplate = cf2.GetDisplayModeDataTemplate(child);
                                }
                            }
                        }

                        if (column.ColumnType == ColumnType.Phone)
                        {
                            if (IsExtension(child, "PhoneNumberEditorControl"))
                            {
                                var cf2 = ServiceProxy.ContentItemService.GetControlFactory(child.View);
                                column.CellEditingTemplate = cf2.DataTemplate;
                                column.CellTemplate = cf2.GetDisplayModeDataTemplate(child);
                            }
                            else if (IsExtension(child, "PhoneNumberViewerControl"))
                            {
                                var cf2 = ServiceProxy.ContentItemService.GetControlFactory(child.View);
                                column.CellTemplate = cf2.DataTemplate;
                            }
                        }

                        if (column.ColumnType == ColumnType.RichText)
                        {
                            if (child.View.Id == "C1.LightSwitch.RichTextBox:C1RichTextBox")
                            {
                                var cf2 = ServiceProxy.ContentItemService.GetControlFactory(child.View);
                                column.CellEditingTemplate = cf2.DataTemplate;
                                column.CellTemplate = cf2.GetDisplayModeDataTemplate(child);
                            }
                        }

                        // Only absolute heights count; auto and star heights never raise the
                        // maximum.
                        if (column.Height.IsAbsolute)
                        {
                            maxHeight = Math.Max(maxHeight, column.Height.Value);
                        }

                        // Handling for built-in Content Item Templates
                        if (IsBuiltIn(child, "StaticLabel"))
                        {
                            var cf2 = ServiceProxy.ContentItemService.GetControlFactory(child.View);
                            column.CellTemplate = cf2.GetDisplayModeDataTemplate(child);
                        }
                        else if (IsBuiltIn(child, "StaticImage"))
                        {
                            // Microsoft.LightSwitch:StaticImage
                            var cf2 = ServiceProxy.ContentItemService.GetControlFactory(child.View);
                            column.CellTemplate = cf2.DataTemplate;
                        }
                        else if (IsBuiltIn(child, "DetailsAutoCompleteBox") || IsBuiltIn(child, "Summary"))
                        {
                            // Microsoft.LightSwitch:DetailsAutoCompleteBox or Microsoft.LightSwitch:Summary
                            var cf2 = ServiceProxy.ContentItemService.GetControlFactory(child.View);
                            column.CellTemplate = cf2.GetDisplayModeDataTemplate(child);
                            column.CellEditingTemplate = cf2.DataTemplate;
                        }
                        else if (IsBuiltIn(child, "ModalWindowPickerDetails") ||
                                 IsBuiltIn(child, "ModalWindow"))
                        {
                            // Microsoft.LightSwitch:ModalWindowPickerDetails or Microsoft.LightSwitch:ModalWindow
                            var cf2 = ServiceProxy.ContentItemService.GetControlFactory(child.View);
                            column.CellTemplate = cf2.GetDisplayModeDataTemplate(child);
                        }

                        // Third-party/Extended Content Item Templates
                        if (IsThirdParty(child))
                        {
                            var cf2 = ServiceProxy.ContentItemService.GetControlFactory(child.View);
                            column.CellTemplate = cf2.GetDisplayModeDataTemplate(child);
                            if (child.View.IsViewer == false)
                            {
                                column.CellEditingTemplate = cf2.DataTemplate;
                            }
                        }

                        // Skip Microsoft.LightSwitch:NoControl
                        if (IsBuiltIn(child, "NoControl"))
                        {
                            continue;
                        }

                        FlexGrid.Columns.Add(column);

                        // Each command attached to a field becomes its own column carrying the
                        // field's header, so the headers match and merge, and the field column is
                        // then locked against dragging.
                        if (child.CommandItems.Any())
                        {
                            foreach (var command in child.CommandItems)
                            {
                                var col = new LSColumn(command);
                                var cf2 = ServiceProxy.ContentItemService.GetControlFactory(command.View);
                                col.CellTemplate = cf2.GetDisplayModeDataTemplate(command);
                                col.Header = column.Header;
                                FlexGrid.Columns.Add(col);
                            }

                            column.AllowDragging = false;
                        }

                    }
                    // A column height fills in _rowHeight only in auto-height mode; with "Pixels"
                    // the row template's height already set it.
                    if (_autoHeight && maxHeight > 0)
                    {
                        _rowHeight = maxHeight;
                    }
                }

                // Commands attached to the row itself become trailing columns that share the
                // platform's commands header text.
                if (row.CommandItems.Any())
                {
                    foreach (var command in row.CommandItems)
                    {
                        var column = new LSColumn(command);
                        var cf2 = ServiceProxy.ContentItemService.GetControlFactory(command.View);
                        column.CellTemplate = cf2.GetDisplayModeDataTemplate(command);
                        column.Header = Microsoft.LightSwitch.Presentation.Implementation.Resources.Resources.DataGridVisual_CommandsColumnHeader;
                        FlexGrid.Columns.Add(column);
                    }
                }

                // Set Header names (from the DisplayNameProperty)
                {
                    // Copies every column's header, command columns included, into header row 0,
                    // which is the row merged by AllowMerging.
                    for (int i = 0; i < FlexGrid.Columns.Count; ++i)
                    {
                        FlexGrid.ColumnHeaders.Rows[0][i] = FlexGrid.Columns[i].Header;
                    }
                }
            }
        }

        /// <summary>
        /// An error is shown in a message box captioned with the exception type name; otherwise the
        /// search controls are pointed at the sender and the grid is bound.
        /// </summary>
        void Loader_ExecuteCompleted(object sender, ExecuteCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, e.Error.GetType().Name, MessageBoxButton.OK);
                return;
            }

            {
                FlexGridVisual.MapElements(d =>
                {
                    if (d is SearchControl)
                    {
                        ((SearchControl)d).ExecutableObject = (IExecutable)sender;
                    }
                });
            }

            BindToCollectionView();
        }

        /// <summary>
        /// Only an IsLoaded change to true on a screen property loader triggers binding; the search
        /// controls are rewired only when that loader is also executable.
        /// </summary>
        void Loader_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // delay-loading use-case
            if (e.PropertyName == "IsLoaded")
            {
                if (sender is IScreenPropertyLoader)
                {
                    var loader = (IScreenPropertyLoader)sender;
                    if (loader.IsLoaded)
                    {
                        if (sender is IExecutable)
                        {
                            {
                                FlexGridVisual.MapElements(d =>
                                {
                                    if (d is SearchControl)
                                    {
                                        ((SearchControl)d).ExecutableObject = (IExecutable)sender;
                                    }
                                });
                            }
                        }
                        BindToCollectionView();
                    }
                }
            }
            // Searching in the grid doesn't change first row selection, so
            // the RHT row navigation control is not updated.  Fix this by resetting
            // the SelectedIndex when the search terms change.
            else if (e.PropertyName == "SearchTerms")
            {
                FlexGrid.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Must run after InitializeColumns, because grouping checks column names and the filter
        /// copies per-column filter types; ItemsSource is assigned last so the grid sees the final
        /// view.
        /// </summary>
        void BindToCollectionView()
        {
            ICollectionView collectionView = FlexGridVisual.CollectionView;
            var content = (IContentItem)FlexGridVisual.DataContext;
            var details = (IScreenCollectionProperty)content.Details;

            // ReadOnly
            if (!details.Value.CanEdit)
            {
                if (!FlexGrid.IsReadOnly)
                {
                    FlexGrid.IsReadOnly = true;

                    if (details.Value is INotifyPropertyChanged)
                    {
                        ((INotifyPropertyChanged)details.Value).PropertyChanged += (sender, e) =>
                        {
                            if (FlexGrid.IsReadOnly && details.Value.CanEdit)
                            {
                                FlexGrid.IsReadOnly = false;
                            }
                        };
                    }
                }
            }

            // Grouping
            if (!string.IsNullOrWhiteSpace(_groupDescriptions))
            {
                collectionView = new CollectionViewSource() { Source = FlexGridVisual.ExecutableCollection.Value }.View;
            }
            // Any exception from setting the placeholder is ignored, and the placeholder is added
            // only when _addNewRow is true.
            if (collectionView is IEditableCollectionView)
            {
                try
                {
                    if (_addNewRow)
                    {
                        ((IEditableCollectionView)collectionView).NewItemPlaceholderPosition = NewItemPlaceholderPosition.AtEnd;
                    }
                }
                catch { }
            }
            // Group changes are batched in one refresh; worked example: "City;;Country" splits to
            // "City" and "Country", and each is added only if some column's BoundPropertyName
            // equals it.
            if (collectionView.CanGroup)
            {
                using (collectionView.DeferRefresh())
                {
                    collectionView.GroupDescriptions.Clear();
                    if (!string.IsNullOrWhiteSpace(_groupDescriptions))
                    {
                        foreach (var name in _groupDescriptions.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
                        {
                            if (FlexGrid.Columns.Any(c => name == c.BoundPropertyName))
                            {
                                collectionView.GroupDescriptions.Add(new PropertyGroupDescription(name));
                            }
                        }
                    }
                }
            }

            // Cached cell content is dropped so the grid redraws with the new view and settings.
            FlexGrid.Uncache();

            if (!double.IsNaN(_rowHeight))
            {
                FlexGrid.Rows.DefaultSize = _rowHeight;
            }

            // Filter
            if (_showFilter && FlexGridFilter == null)
            {
                // Sets a static flag on the cell factory, so it affects every grid that uses that
                // factory.
                LSCellFactory.HandleBorders = true;
                FlexGridFilter = new C1.Silverlight.FlexGrid.BrateTraFilter(FlexGrid);
                C1.Silverlight.FlexGrid.BrateTraFilterService.SetFlexGridFilter(FlexGrid, FlexGridFilter);
                // After each filter pass the cache is dropped and the screen's selection moves to
                // the first visible item.
                FlexGridFilter.FilterApplied += (param0, param1) =>
                {
                    FlexGrid.Uncache();
                    details.Value.SelectedItem = FlexGrid.GetFirstVisibleItem();
                };

                foreach (LSColumn column in FlexGrid.Columns)
                {
                    var filter = FlexGridFilter.GetColumnFilter(column);
                    // Each column's own filter type replaces the default unless it is Condition.
                    if (filter != null && column.FilterType != FilterType.Condition)
                    {
                        filter.FilterType = column.FilterType;
                    }
                }

                // Saved filters can be loaded only now, because LoadFilterDefinition needs
                // FlexGridFilter to exist.
                LoadFilterDefinition();
            }

            FlexGrid.ItemsSource = collectionView;
        }

        #endregion

        #region Interfaces

        /// <summary>
        /// Gets the underlying Silverlight control or FrameworkElement implementation.
        /// </summary>
        public object Control
        {
            get
            {
                // Lazily creates the grid so the host and the Loaded handler share one instance.
                if (FlexGrid == null)
                {
                    FlexGrid = new LSFlexGrid();
                }

                return FlexGrid;
            }
        }

        public void Show()
        {
        }

        public void ShowItem(object value)
        {

        }

        #endregion

        #region Events

        /// <summary>
        /// Static callbacks like this one cast the target to BrateTra and pass old and new values
        /// to the typed instance handler below them.
        /// </summary>
        private static void OnC1LicensePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BrateTra)d).OnC1LicensePropertyChanged((string)e.OldValue, (string)e.NewValue);
        }
        private void OnC1LicensePropertyChanged(string oldValue, string newValue)
        {
            _c1License = newValue;
        }

        private static void OnShowTitlePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BrateTra)d).OnShowTitlePropertyChanged((bool)e.OldValue, (bool)e.NewValue);
        }
        private void OnShowTitlePropertyChanged(bool oldValue, bool newValue)
        {
            FlexGridVisual.TitleVisibility = newValue ? Visibility.Visible : Visibility.Collapsed;
        }

        private static void OnShowSearchBoxPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BrateTra)d).OnShowSearchBoxPropertyChanged((bool)e.OldValue, (bool)e.NewValue);
        }
        private void OnShowSearchBoxPropertyChanged(bool oldValue, bool newValue)
        {
            FlexGridVisual.SearchingVisibility = newValue ? Visibility.Visible : Visibility.Collapsed;
        }

        private static void OnShowAddNewRowPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BrateTra)d).OnShowAddNewRowPropertyChanged((bool)e.OldValue, (bool)e.NewValue);
        }
        /// <summary>
        /// Updates the placeholder on the grid's current view; if ItemsSource is not an editable
        /// view, or the grid does not exist yet, only the flag changes and BindToCollectionView
        /// applies it later.
        /// </summary>
        private void OnShowAddNewRowPropertyChanged(bool oldValue, bool newValue)
        {
            _addNewRow = newValue;
            if (FlexGrid != null)
            {
                var cv = (ICollectionView)FlexGrid.ItemsSource;
                if (cv is IEditableCollectionView)
                {
                    try
                    {
                        if (_addNewRow)
                        {
                            ((IEditableCollectionView)cv).NewItemPlaceholderPosition = NewItemPlaceholderPosition.AtEnd;
                        }
                        else
                        {
                            ((IEditableCollectionView)cv).NewItemPlaceholderPosition = NewItemPlaceholderPosition.None;
                        }

                    }
                    catch { }
                }
            }
        }
        
        private static void OnShowExcelCommandPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BrateTra)d).OnShowExcelCommandPropertyChanged((bool)e.OldValue, (bool)e.NewValue);
        }
        /// <summary>
        /// Rebuilds the commands with the new flag; before load only the visibility flags change,
        /// since the list itself is not touched until load.
        /// </summary>
        private void OnShowExcelCommandPropertyChanged(bool oldValue, bool newValue)
        {
            _showExcel = newValue;

            UpdateExtendedCommands();
        }

        private static void OnShowPrintCommandPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BrateTra)d).OnShowPrintCommandPropertyChanged((bool)e.OldValue, (bool)e.NewValue);
        }
        private void OnShowPrintCommandPropertyChanged(bool oldValue, bool newValue)
        {
            _showPrint = newValue;

            UpdateExtendedCommands();
        }

        private static void OnShowColumnFiltersPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BrateTra)d).OnShowColumnFiltersPropertyChanged((bool)e.OldValue, (bool)e.NewValue);
        }
        /// <summary>
        /// Only the flag changes; a filter already created stays, and a new one is created only by
        /// a later BindToCollectionView run.
        /// </summary>
        private void OnShowColumnFiltersPropertyChanged(bool oldValue, bool newValue)
        {
            _showFilter = newValue;
        }

        private static void OnMergeCellsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BrateTra)d).OnMergeCellsPropertyChanged((bool)e.OldValue, (bool)e.NewValue);
        }
        /// <summary>
        /// Worked example: true gives Cells plus ColumnHeaders, false gives ColumnHeaders only, so
        /// header merging stays on either way.
        /// </summary>
        private void OnMergeCellsPropertyChanged(bool oldValue, bool newValue)
        {
            _mergeCells = newValue;
            if (FlexGrid != null)
            {
                FlexGrid.AllowMerging = _mergeCells ? AllowMerging.Cells | AllowMerging.ColumnHeaders : AllowMerging.ColumnHeaders;
            }
        }

        private static void OnSaveUserSettingsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BrateTra)d).OnSaveUserSettingsPropertyChanged((bool)e.OldValue, (bool)e.NewValue);
        }
        /// <summary>
        /// Maps true to "All" and false to "None", replacing any value set by the string property.
        /// </summary>
        private void OnSaveUserSettingsPropertyChanged(bool oldValue, bool newValue)
        {
            _userSettings = newValue ? "All" : "None";
        }

        private static void OnSaveUserSettings2PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BrateTra)d).OnSaveUserSettings2PropertyChanged((string)e.OldValue, (string)e.NewValue);
        }
        /// <summary>
        /// "Default" leaves the current mode unchanged; any other string, even one not among the
        /// four known modes, is stored as is and then acts like "None" when saving.
        /// </summary>
        private void OnSaveUserSettings2PropertyChanged(string oldValue, string newValue)
        {
            if (newValue != "Default")
            {
                _userSettings = newValue;
            }
        }

        private static void OnRowBackColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BrateTra)d).OnRowBackColorPropertyChanged((string)e.OldValue, (string)e.NewValue);
        }
        /// <summary>
        /// The field is always updated, but the brush is applied only when the grid exists and the
        /// value is not empty; unlike the load path, the theme is not consulted here.
        /// </summary>
        private void OnRowBackColorPropertyChanged(string oldValue, string newValue)
        {
            _rowColor = newValue;
            if (FlexGrid != null && !string.IsNullOrEmpty(_rowColor))
            {
                FlexGrid.RowBackground = new SolidColorBrush(LSColumn.ParseColor(_rowColor));
            }
        }

        private static void OnAlternatingRowBackColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BrateTra)d).OnAlternatingRowBackColorPropertyChanged((string)e.OldValue, (string)e.NewValue);
        }
        private void OnAlternatingRowBackColorPropertyChanged(string oldValue, string newValue)
        {
            _altRowColor = newValue;
            if (FlexGrid != null && !string.IsNullOrEmpty(_altRowColor))
            {
                FlexGrid.AlternatingRowBackground = new SolidColorBrush(LSColumn.ParseColor(_altRowColor));
            }
        }

        private static void OnGridLinesColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BrateTra)d).OnGridLinesColorPropertyChanged((string)e.OldValue, (string)e.NewValue);
        }
        private void OnGridLinesColorPropertyChanged(string oldValue, string newValue)
        {
            _gridLinesColor = newValue;
            if (FlexGrid != null && !string.IsNullOrEmpty(_gridLinesColor))
            {
                FlexGrid.GridLinesBrush = new SolidColorBrush(LSColumn.ParseColor(_gridLinesColor));
            }
        }

        private static void OnGridLinesVisibilityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BrateTra)d).OnGridLinesVisibilityPropertyChanged((string)e.OldValue, (string)e.NewValue);
        }
        /// <summary>
        /// A name that is not a GridLinesVisibility member throws from Enum.Parse after the field
        /// has already been updated.
        /// </summary>
        private void OnGridLinesVisibilityPropertyChanged(string oldValue, string newValue)
        {
            _gridLinesVisibility = newValue;
            if (FlexGrid != null && !string.IsNullOrEmpty(_gridLinesVisibility))
            {
                FlexGrid.GridLinesVisibility = (C1.Silverlight.FlexGrid.GridLinesVisibility)System.Enum.Parse(typeof(C1.Silverlight.FlexGrid.GridLinesVisibility), _gridLinesVisibility, true);
            }
        }

        private static void OnHeadersVisibilityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BrateTra)d).OnHeadersVisibilityPropertyChanged((string)e.OldValue, (string)e.NewValue);
        }
        /// <summary>
        /// Keeps the HeadersVisibility field in step with the grid, matching what the Loaded
        /// handler does.
        /// </summary>
        private void OnHeadersVisibilityPropertyChanged(string oldValue, string newValue)
        {
            _headersVisibility = newValue;
            if (FlexGrid != null && !string.IsNullOrEmpty(_headersVisibility))
            {
                FlexGrid.HeadersVisibility = (C1.Silverlight.FlexGrid.HeadersVisibility)System.Enum.Parse(typeof(C1.Silverlight.FlexGrid.HeadersVisibility), _headersVisibility, true);
                HeadersVisibility = FlexGrid.HeadersVisibility;
            }
        }

        private static void OnGridAllowResizingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BrateTra)d).OnGridAllowResizingPropertyChanged((string)e.OldValue, (string)e.NewValue);
        }
        /// <summary>
        /// Parses the resizing mode case-insensitively, so "columns" and "Columns" give the same
        /// value.
        /// </summary>
        private void OnGridAllowResizingPropertyChanged(string oldValue, string newValue)
        {
            _allowResizing = newValue;
            if (FlexGrid != null && !string.IsNullOrEmpty(_allowResizing))
            {
                FlexGrid.AllowResizing = (C1.Silverlight.FlexGrid.AllowResizing)System.Enum.Parse(typeof(C1.Silverlight.FlexGrid.AllowResizing), _allowResizing, true);
            }
        }

        #endregion
        
    }
}
