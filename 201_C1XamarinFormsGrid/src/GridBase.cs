/*
 * Defines the platform-independent grid view: a Xamarin.Forms View whose styling and behaviour
 * options are bindable properties, and whose live operations (scrolling, selection, cursor,
 * editing, clipboard, refresh) are forwarded to internal delegate properties that are assigned
 * from outside once the native view exists. Until its delegate is assigned, most forwarding
 * members throw with RENDERER_NOT_INITIALIZED. A few do nothing or return null or false instead:
 * ChangeView, Refresh, CursorRange, SetCursor, ActiveEditor, EditorRange and FullEdit.
 * Property-changed callbacks recompute cached "Actual" and "Show" values and request a redraw.
 * Tap, double-tap and long-press callbacks first raise the public event and, unless a handler
 * cancels, turn the gesture into cursor moves, selection, editing or the selection menu, using the
 * pluggable cell factory and merge manager this grid owns.
 */
using C1.Xamarin.Forms.Core;
using C1.Xamarin.Forms.Grid.Resources;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Code that needs live grid state must run after the internal delegates are assigned. The
    /// exception text points callers to the page's Appearing event rather than its constructor.
    /// </summary>
    public class GridBase : View, IDependencyObject, IComponent, IDisposable
	{
		#region object model

		/// <summary>
		/// Static initializers run top to bottom, so these defaults must stay above the
		/// BindableProperty fields that read them (CellPaddingProperty, GridLinesWidthProperty,
		/// GridLinesColorProperty, HeaderGridLinesColorProperty). Moved below those fields, the
		/// registrations would see default(T) values. Padding is built from 14 on Android and 13 on
		/// other platforms.
		/// </summary>
		private static Thickness DefaultCellPadding =
			ThicknessEx.Create(DeviceEx.RuntimePlatform == Device.Android ? 14 : 13);
		/// <summary>
		/// Aims for the thinnest line the screen density allows, but never below 0.5. Density 1
		/// gives 1.0, density 2 gives 0.5, and density 3 gives 0.333, which is raised to 0.5.
		/// </summary>
		private static double DefaultGridLinesWidth = Math.Max(1.0 / DeviceEx.ScreenDensity, 0.5);
		private static Color DefaultGridLinesColor = ThemeEx.BorderColor;
		/// <summary>
		/// Copies DefaultGridLinesColor, which is correct only because that field is initialized
		/// first.
		/// </summary>
		private static Color DefaultHeaderGridLinesColor = DefaultGridLinesColor;
		internal static Color DefaultHeaderBackgroundColor = ThemeEx.BackgroundColor;

		/// <summary>
		/// Each registration gives the property name, its default and, where present, a callback
		/// that receives the grid with the old and new values. Most callbacks recompute a cached
		/// value and then call Refresh.
		/// </summary>
		public static readonly BindableProperty IsReadOnlyProperty =
			BindablePropertyEx.Register<GridBase, bool>(nameof(IsReadOnly), default, (grid, o, n) => grid.OnIsReadOnlyChanged());
		public static readonly BindableProperty SelectionModeProperty =
			BindablePropertyEx.Register<GridBase, GridSelectionMode>(nameof(SelectionMode), GridSelectionMode.Row, (grid, o, n) => grid.OnSelectionModeChanged());
		/// <summary>
		/// Takes two callbacks. The second, OnHeadersVisibilityChanging, receives the incoming
		/// value n and derives ShowColumnHeaders and ShowRowHeaders from it.
		/// </summary>
		public static readonly BindableProperty HeadersVisibilityProperty = 
			BindablePropertyEx.Register<GridBase, GridHeadersVisibility>(nameof(HeadersVisibility), GridHeadersVisibility.Column,
				(grid, o, n) => grid.UpdateHeadersVisibility(), (grid, o, n) => grid.OnHeadersVisibilityChanging(n));
		public static readonly BindableProperty FrozenRowsProperty =
			BindablePropertyEx.Register<GridBase, int>(nameof(FrozenRows), default, (grid, o, n) => grid.OnFreezingSeparatorsChanged());
		public static readonly BindableProperty FrozenColumnsProperty =
			BindablePropertyEx.Register<GridBase, int>(nameof(FrozenColumns), default, (grid, o, n) => grid.OnFreezingSeparatorsChanged());
		public static readonly BindableProperty ShowMarqueeProperty =
			BindablePropertyEx.Register<GridBase, bool>(nameof(ShowMarquee), default, (grid, o, n) => grid.OnShowMarqueeChanged());
		/// <summary>
		/// Has no callback. The value is read only when ShowGridSelectionMenu is about to open the
		/// menu, so changing it needs no redraw.
		/// </summary>
		public static readonly BindableProperty ShowSelectionMenuProperty =
			BindablePropertyEx.Register<GridBase, bool>(nameof(ShowSelectionMenu), true);
		public static readonly BindableProperty ZoomModeProperty = 
			BindablePropertyEx.Register<GridBase, GridZoomMode>(nameof(ZoomMode), GridZoomMode.Enabled, (grid, o, n) => grid.UpdateZoomMode());
		/// <summary>
		/// Mirrors the new value into ActualAllowMerging without requesting a redraw.
		/// </summary>
		public static readonly BindableProperty AllowMergingProperty = 
			BindablePropertyEx.Register<GridBase, GridAllowMerging>(nameof(AllowMerging), GridAllowMerging.None, (grid, o, n) => grid.ActualAllowMerging = n);
		public static readonly BindableProperty AllowResizingProperty = 
			BindablePropertyEx.Register<GridBase, GridAllowResizing>(nameof(AllowResizing), GridAllowResizing.Columns);
		public static readonly BindableProperty AllowDraggingProperty =
			BindablePropertyEx.Register<GridBase, GridAllowDragging>(nameof(AllowDragging), GridAllowDragging.Columns);
		public static readonly BindableProperty KeyActionTabProperty = 
			BindablePropertyEx.Register<GridBase, GridTabAction>(nameof(KeyActionTab), GridTabAction.Cycle);
		public static readonly BindableProperty AllowRefreshingProperty = 
			BindablePropertyEx.Register<GridBase, bool>(nameof(AllowRefreshing), default, (grid, o, n) => grid.UpdateRefreshControl());
		/// <summary>
		/// Stores the width in ActualGridLinesWidth before redrawing, so the refresh already draws
		/// with the new width.
		/// </summary>
		public static readonly BindableProperty GridLinesWidthProperty =
			BindablePropertyEx.Register<GridBase, double>(nameof(GridLinesWidth), DefaultGridLinesWidth,
				(grid, o, n) => { grid.ActualGridLinesWidth = n; grid.Refresh(); });
		/// <summary>
		/// The mask is split into the ShowVerticalGridLines and ShowHorizontalGridLines flags by
		/// UpdateGridLinesVisibility.
		/// </summary>
		public static readonly BindableProperty GridLinesVisibilityProperty =
			BindablePropertyEx.Register<GridBase, GridLinesVisibility>(nameof(GridLinesVisibility),
				GridLinesVisibility.Horizontal, (grid, o, n) => grid.UpdateGridLinesVisibility());
		/// <summary>
		/// The three header masks share one callback, which recomputes all six header line flags at
		/// once.
		/// </summary>
		public static readonly BindableProperty ColumnHeaderGridLinesVisibilityProperty =
			BindablePropertyEx.Register<GridBase, GridLinesVisibility>(nameof(ColumnHeaderGridLinesVisibility), GridLinesVisibility.Horizontal,
				(grid, o, n) => grid.UpdateHeadersGridLinesVisibility());
		public static readonly BindableProperty RowHeaderGridLinesVisibilityProperty =
			BindablePropertyEx.Register<GridBase, GridLinesVisibility>(nameof(RowHeaderGridLinesVisibility), GridLinesVisibility.Horizontal,
				(grid, o, n) => grid.UpdateHeadersGridLinesVisibility());
		public static readonly BindableProperty TopLeftHeaderGridLinesVisibilityProperty =
			BindablePropertyEx.Register<GridBase, GridLinesVisibility>(nameof(TopLeftHeaderGridLinesVisibility), GridLinesVisibility.Horizontal,
				(grid, o, n) => grid.UpdateHeadersGridLinesVisibility());
		public static readonly BindableProperty CellPaddingProperty =
			BindablePropertyEx.Register<GridBase, Thickness>(nameof(CellPadding), DefaultCellPadding, (grid, o, n) => grid.Refresh());
		public static readonly BindableProperty IsAnimatedProperty = BindablePropertyEx.Register<GridBase, bool>(nameof(IsAnimated), true);
		public static readonly BindableProperty BorderColorProperty = 
			BindablePropertyEx.Register<GridBase, Color>(nameof(BorderColor), ColorEx.Default, (grid, o, n) => grid.UpdateBorder());
		public static readonly BindableProperty BorderWidthProperty = 
			BindablePropertyEx.Register<GridBase, double>(nameof(BorderWidth), default(double), (grid, o, n) => grid.UpdateBorder());
		public static readonly BindableProperty GridLinesColorProperty =
			BindablePropertyEx.Register<GridBase, Color>(nameof(GridLinesColor), DefaultGridLinesColor, (grid, o, n) => grid.UpdateGridLinesBrush());
		public static readonly BindableProperty HeaderGridLinesColorProperty =
			BindablePropertyEx.Register<GridBase, Color>(nameof(HeaderGridLinesColor), DefaultHeaderGridLinesColor, (grid, o, n) => grid.UpdateHeaderGridLinesBrush());
		public static readonly BindableProperty FrozenLinesColorProperty =
			BindablePropertyEx.Register<GridBase, Color>(nameof(FrozenLinesColor), ColorEx.Default, (grid, o, n) => grid.UpdateFrozenLinesBrush());
		public static readonly BindableProperty RowBackgroundColorProperty =
			BindablePropertyEx.Register<GridBase, Color>(nameof(RowBackgroundColor), ThemeEx.BackgroundColor, (grid, o, n) => grid.Refresh());
		public static readonly BindableProperty RowTextColorProperty =
			BindablePropertyEx.Register<GridBase, Color>(nameof(RowTextColor), ColorEx.Default, (grid, o, n) => grid.Refresh());
		public static readonly BindableProperty RowHeaderBackgroundColorProperty =
			BindablePropertyEx.Register<GridBase, Color>(nameof(RowHeaderBackgroundColor), DefaultHeaderBackgroundColor, (grid, o, n) => grid.Refresh());
		public static readonly BindableProperty ColumnHeaderBackgroundColorProperty =
			BindablePropertyEx.Register<GridBase, Color>(nameof(ColumnHeaderBackgroundColor), DefaultHeaderBackgroundColor, (grid, o, n) => grid.Refresh());
		public static readonly BindableProperty CursorBackgroundColorProperty = 
			BindablePropertyEx.Register<GridBase, Color>(nameof(CursorBackgroundColor), ColorEx.Default, (grid, o, n) => grid.UpdateActualCursorBackground());
		public static readonly BindableProperty CursorTextColorProperty =
			BindablePropertyEx.Register<GridBase, Color>(nameof(CursorTextColor), ColorEx.Default, (grid, o, n) => grid.Refresh());
		/// <summary>
		/// This colour is also the fallback for the cursor background, so its callback recomputes
		/// ActualCursorBackground rather than only refreshing.
		/// </summary>
		public static readonly BindableProperty SelectionBackgroundColorProperty = 
			BindablePropertyEx.Register<GridBase, Color>(nameof(SelectionBackgroundColor),
				ThemeEx.SelectionBackgroundColor, (grid, o, n) => grid.UpdateActualCursorBackground());
		public static readonly BindableProperty SelectionTextColorProperty = 
			BindablePropertyEx.Register<GridBase, Color>(nameof(SelectionTextColor),
				ThemeEx.SelectionForegroundColor, (grid, o, n) => grid.Refresh());
		public static readonly BindableProperty SelectionAdornerColorProperty = 
			BindablePropertyEx.Register<GridBase, Color>(nameof(SelectionAdornerColor),
				ThemeEx.EditorBackgroundColor, (grid, o, n) => grid.UpdateSelectionAdornersColors());
		public static readonly BindableProperty SelectionAdornerBorderColorProperty = 
			BindablePropertyEx.Register<GridBase, Color>(nameof(SelectionAdornerBorderColor),
				ThemeEx.EditorForegroundColor, (grid, o, n) => grid.UpdateSelectionAdornersColors());
		public static readonly BindableProperty TextColorProperty = 
			BindablePropertyEx.Register<GridBase, Color>(nameof(TextColor),
				ThemeEx.ForegroundColor, (grid, o, n) => grid.Refresh());
		public static readonly BindableProperty ColumnHeaderTextColorProperty = 
			BindablePropertyEx.Register<GridBase, Color>(nameof(ColumnHeaderTextColor),
				ThemeEx.HeaderForegroundColor, (grid, o, n) => grid.Refresh());
		public static readonly BindableProperty RowHeaderTextColorProperty =
			BindablePropertyEx.Register<GridBase, Color>(nameof(RowHeaderTextColor),
				ThemeEx.HeaderForegroundColor, (grid, o, n) => grid.Refresh());
		public static readonly BindableProperty EditorBackgroundColorProperty = 
			BindablePropertyEx.Register<GridBase, Color>(nameof(EditorBackgroundColor), ThemeEx.EditorBackgroundColor, (grid, o, n) => grid.Refresh());
		public static readonly BindableProperty EditorTextColorProperty = 
			BindablePropertyEx.Register<GridBase, Color>(nameof(EditorTextColor), ThemeEx.EditorForegroundColor, (grid, o, n) => grid.Refresh());
		public static readonly BindableProperty TopLeftCellBackgroundColorProperty =
			BindablePropertyEx.Register<GridBase, Color>(nameof(TopLeftCellBackgroundColor), ColorEx.Default,
				(grid, o, n) => grid.Refresh());
		public static readonly BindableProperty RowHeaderSelectedBackgroundColorProperty =
			BindablePropertyEx.Register<GridBase, Color>(nameof(RowHeaderSelectedBackgroundColor), ColorEx.Default,
				(grid, o, n) => grid.Refresh());
		public static readonly BindableProperty ColumnHeaderSelectedBackgroundColorProperty =
			BindablePropertyEx.Register<GridBase, Color>(nameof(ColumnHeaderSelectedBackgroundColor), ColorEx.Default,
				(grid, o, n) => grid.Refresh());
		public static readonly BindableProperty RowHeaderSelectedTextColorProperty =
			BindablePropertyEx.Register<GridBase, Color>(nameof(RowHeaderSelectedTextColor), ColorEx.Default,
				(grid, o, n) => grid.Refresh());
		public static readonly BindableProperty ColumnHeaderSelectedTextColorProperty =
			BindablePropertyEx.Register<GridBase, Color>(nameof(ColumnHeaderSelectedTextColor), ColorEx.Default,
				(grid, o, n) => grid.Refresh());
		public static readonly BindableProperty FontSizeProperty =
		  BindablePropertyEx.Register<GridBase, double>(nameof(FontSize), double.NaN,
			  (grid, o, n) => grid.Refresh());
		public static readonly BindableProperty FontFamilyProperty =
		  BindablePropertyEx.Register<GridBase, string>(nameof(FontFamily),
			  null, (grid, o, n) => grid.Refresh());
		public static readonly BindableProperty FontAttributesProperty =
		  BindablePropertyEx.Register<GridBase, FontAttributes>(nameof(FontAttributes),
			  FontAttributes.None, (grid, o, n) => grid.Refresh());
		public static readonly BindableProperty ColumnHeaderFontSizeProperty =
		  BindablePropertyEx.Register<GridBase, double>(nameof(ColumnHeaderFontSize), double.NaN,
			  (grid, o, n) => grid.Refresh());
		public static readonly BindableProperty ColumnHeaderFontFamilyProperty =
		  BindablePropertyEx.Register<GridBase, string>(nameof(ColumnHeaderFontFamily),
			  null, (grid, o, n) => grid.Refresh());
		public static readonly BindableProperty ColumnHeaderFontAttributesProperty =
		  BindablePropertyEx.Register<GridBase, FontAttributes>(nameof(ColumnHeaderFontAttributes),
			  FontAttributes.None, (grid, o, n) => grid.Refresh());
		public static readonly BindableProperty RowHeaderFontSizeProperty =
		  BindablePropertyEx.Register<GridBase, double>(nameof(RowHeaderFontSize), double.NaN,
			  (grid, o, n) => grid.Refresh());
		public static readonly BindableProperty RowHeaderFontFamilyProperty =
		  BindablePropertyEx.Register<GridBase, string>(nameof(RowHeaderFontFamily),
			  null, (grid, o, n) => grid.Refresh());
		public static readonly BindableProperty RowHeaderFontAttributesProperty =
		  BindablePropertyEx.Register<GridBase, FontAttributes>(nameof(RowHeaderFontAttributes),
			  FontAttributes.None, (grid, o, n) => grid.Refresh());

		#endregion object model

		/// <summary>
		/// Owned parts. Each setter below detaches the previous instance by clearing its Grid
		/// before attaching the new one.
		/// </summary>
		private GridCellFactoryBase _cellFactory;
		private GridMergeManagerBase _mergeManager;
		private GridKeyboardHandlerBase _keyboardHandler;

		/// <summary>
		/// Message used by every forwarding member that throws when its delegate has not yet been
		/// assigned.
		/// </summary>
		private const string RENDERER_NOT_INITIALIZED = "Renderer has not been initialized yet, avoid calling methods from page constructor, instead handle Appearing event and call method from there.";

		/// <summary>
		/// Colour actually used for data-cell grid lines. It starts at the static default and is
		/// replaced only by UpdateGridLinesBrush.
		/// </summary>
		internal Color ActualGridLinesBrush
		{
			get;
			private set;
		} = DefaultGridLinesColor;

		/// <summary>
		/// Colour used for header grid lines, kept apart from the data-cell brush so the two can
		/// differ.
		/// </summary>
		internal Color ActualHeaderGridLinesBrush
		{
			get;
			private set;
		} = DefaultHeaderGridLinesColor;

		public GridBase()
		{
			Initialize();
		}

		/// <summary>
		/// Runs once from the constructor. The part setters call Refresh, which does nothing at
		/// this point because RefreshAction is still null.
		/// </summary>
		private void Initialize()
		{
			CellFactory = new GridCellFactoryBase();
			MergeManager = new GridMergeManagerBase();
			KeyboardHandler = new GridKeyboardHandlerBase();

			// Default update animation: 500 ms with CircleOut easing.
			UpdateAnimation = new GridUpdateAnimation
			{
				Duration = TimeSpan.FromMilliseconds(500),
				Easing = C1Easing.CircleOut
			};

			// Seeds ActualCursorBackground and ActualGridLinesWidth from the default property
			// values, because the change callbacks that normally set them have not run.
			UpdateActualCursorBackground();
			ActualGridLinesWidth = DefaultGridLinesWidth;

			// These flags must match what UpdateGridLinesVisibility,
			// UpdateHeadersGridLinesVisibility and OnHeadersVisibilityChanging would derive from
			// the registered defaults (Horizontal lines only, Column headers only). Change them
			// together with those defaults.
			this.ShowVerticalGridLines = false;
			this.ShowHorizontalGridLines = true;
			this.ShowColumnHeaderVerticalGridLines = false;
			this.ShowColumnHeaderHorizontalGridLines = true;
			this.ShowRowHeaderVerticalGridLines = false;
			this.ShowRowHeaderHorizontalGridLines = true;
			this.ShowTopLeftHeaderVerticalGridLines = false;
			this.ShowTopLeftHeaderHorizontalGridLines = true;
			this.ShowColumnHeaders = true;
			this.ShowRowHeaders = false;
		}

		private void FinalizeUI()
		{
		}

		#region public API

		/// <summary>
		/// Assigning null installs a fresh GridCellFactoryBase, so the getter does not return null
		/// after construction. The old factory's Grid is cleared, the new one points back at this
		/// grid, and the cells are redrawn.
		/// </summary>
		public GridCellFactoryBase CellFactory
		{
			get
			{
				return _cellFactory;
			}
			set
			{
				if (_cellFactory != null)
				{
					_cellFactory.Grid = null;
				}
				_cellFactory = value ?? new GridCellFactoryBase();
				_cellFactory.Grid = this;
				Refresh();
			}
		}
		
		/// <summary>
		/// Same detach, replace and attach pattern as CellFactory. ExpandToMergedRanges queries
		/// whichever manager is installed here.
		/// </summary>
		public GridMergeManagerBase MergeManager
		{
			get
			{
				return _mergeManager;
			}
			set
			{
				if (_mergeManager != null)
				{
					_mergeManager.Grid = null;
				}
				_mergeManager = value ?? new GridMergeManagerBase();
				_mergeManager.Grid = this;
				Refresh();
			}
		}

		/// <summary>
		/// Same pattern again, but unlike the other two setters it does not call Refresh.
		/// </summary>
		internal GridKeyboardHandlerBase KeyboardHandler
		{
			get
			{
				return _keyboardHandler;
			}
			set
			{
				if (_keyboardHandler != null)
				{
					_keyboardHandler.Grid = null;
				}
				_keyboardHandler = value ?? new GridKeyboardHandlerBase();
				_keyboardHandler.Grid = this;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return (bool)GetValue(IsReadOnlyProperty);
			}
			set
			{
				SetValue(IsReadOnlyProperty, value);
			}
		}

		public GridSelectionMode SelectionMode
		{
			get
			{
				return (GridSelectionMode)GetValue(SelectionModeProperty);
			}
			set
			{
				SetValue(SelectionModeProperty, value);
			}
		}

		public GridHeadersVisibility HeadersVisibility
		{
			get
			{
				return (GridHeadersVisibility)GetValue(HeadersVisibilityProperty);
			}
			set
			{
				SetValue(HeadersVisibilityProperty, value);
			}
		}

		public GridAllowResizing AllowResizing
		{
			get
			{
				return (GridAllowResizing)GetValue(AllowResizingProperty);
			}
			set
			{
				SetValue(AllowResizingProperty, value);
			}
		}

		public GridAllowDragging AllowDragging
		{
			get
			{
				return (GridAllowDragging)GetValue(AllowDraggingProperty);
			}
			set
			{
				SetValue(AllowDraggingProperty, value);
			}
		}

		public bool AllowRefreshing
		{
			get
			{
				return (bool)GetValue(AllowRefreshingProperty);
			}
			set
			{
				SetValue(AllowRefreshingProperty, value);
			}
		}

		public GridAllowMerging AllowMerging
		{
			get
			{
				return (GridAllowMerging)GetValue(AllowMergingProperty);
			}
			set
			{
				SetValue(AllowMergingProperty, value);
			}
		}

		public int FrozenRows
		{
			get
			{
				return (int)GetValue(FrozenRowsProperty);
			}
			set
			{
				SetValue(FrozenRowsProperty, value);
			}
		}

		public int FrozenColumns
		{
			get
			{
				return (int)GetValue(FrozenColumnsProperty);
			}
			set
			{
				SetValue(FrozenColumnsProperty, value);
			}
		}

		public GridLinesVisibility GridLinesVisibility
		{
			get
			{
				return (GridLinesVisibility)GetValue(GridLinesVisibilityProperty);
			}
			set
			{
				SetValue(GridLinesVisibilityProperty, value);
			}
		}

		public GridLinesVisibility ColumnHeaderGridLinesVisibility
		{
			get
			{
				return (GridLinesVisibility)GetValue(ColumnHeaderGridLinesVisibilityProperty);
			}
			set
			{
				SetValue(ColumnHeaderGridLinesVisibilityProperty, value);
			}
		}

		public GridLinesVisibility RowHeaderGridLinesVisibility
		{
			get
			{
				return (GridLinesVisibility)GetValue(RowHeaderGridLinesVisibilityProperty);
			}
			set
			{
				SetValue(RowHeaderGridLinesVisibilityProperty, value);
			}
		}

		public GridLinesVisibility TopLeftHeaderGridLinesVisibility
		{
			get
			{
				return (GridLinesVisibility)GetValue(TopLeftHeaderGridLinesVisibilityProperty);
			}
			set
			{
				SetValue(TopLeftHeaderGridLinesVisibilityProperty, value);
			}
		}

		public Color BorderColor
		{
			get
			{
				return (Color)GetValue(BorderColorProperty);
			}
			set
			{
				SetValue(BorderColorProperty, value);
			}
		}

		public double BorderWidth
		{
			get
			{
				return (double)GetValue(BorderWidthProperty);
			}
			set
			{
				SetValue(BorderWidthProperty, value);
			}
		}

		public Color GridLinesColor
		{
			get
			{
				return (Color)GetValue(GridLinesColorProperty);
			}
			set
			{
				SetValue(GridLinesColorProperty, value);
			}
		}

		public Color HeaderGridLinesColor
		{
			get
			{
				return (Color)GetValue(HeaderGridLinesColorProperty);
			}
			set
			{
				SetValue(HeaderGridLinesColorProperty, value);
			}
		}

		public Color FrozenLinesColor
		{
			get
			{
				return (Color)GetValue(FrozenLinesColorProperty);
			}
			set
			{
				SetValue(FrozenLinesColorProperty, value);
			}
		}

		public double GridLinesWidth
		{
			get
			{
				return (double)GetValue(GridLinesWidthProperty);
			}
			set
			{
				SetValue(GridLinesWidthProperty, value);
			}
		}

		public Thickness CellPadding
		{
			get
			{
				return (Thickness)GetValue(CellPaddingProperty);
			}
			set
			{
				SetValue(CellPaddingProperty, value);
			}
		}

		public bool IsAnimated
		{
			get
			{
				return (bool)GetValue(IsAnimatedProperty);
			}
			set
			{
				SetValue(IsAnimatedProperty, value);
			}
		}

		/// <summary>
		/// Created in Initialize. The private setter means outside code can adjust the existing
		/// animation's settings but cannot replace the instance.
		/// </summary>
		public GridUpdateAnimation UpdateAnimation
		{
			get;
			private set;
		}

		public Color RowBackgroundColor
		{
			get
			{
				return (Color)GetValue(RowBackgroundColorProperty);
			}
			set
			{
				SetValue(RowBackgroundColorProperty, value);
			}
		}

		public Color RowTextColor
		{
			get
			{
				return (Color)GetValue(RowTextColorProperty);
			}
			set
			{
				SetValue(RowTextColorProperty, value);
			}
		}

		public Color RowHeaderBackgroundColor
		{
			get
			{
				return (Color)GetValue(RowHeaderBackgroundColorProperty);
			}
			set
			{
				SetValue(RowHeaderBackgroundColorProperty, value);
			}
		}

		public Color ColumnHeaderBackgroundColor
		{
			get
			{
				return (Color)GetValue(ColumnHeaderBackgroundColorProperty);
			}
			set
			{
				SetValue(ColumnHeaderBackgroundColorProperty, value);
			}
		}

		public Color CursorBackgroundColor
		{
			get
			{
				return (Color)GetValue(CursorBackgroundColorProperty);
			}
			set
			{
				SetValue(CursorBackgroundColorProperty, value);
			}
		}

		public Color CursorTextColor
		{
			get
			{
				return (Color)GetValue(CursorTextColorProperty);
			}
			set
			{
				SetValue(CursorTextColorProperty, value);
			}
		}

		public Color SelectionBackgroundColor
		{
			get
			{
				return (Color)GetValue(SelectionBackgroundColorProperty);
			}
			set
			{
				SetValue(SelectionBackgroundColorProperty, value);
			}
		}

		public Color SelectionTextColor
		{
			get
			{
				return (Color)GetValue(SelectionTextColorProperty);
			}
			set
			{
				SetValue(SelectionTextColorProperty, value);
			}
		}

		public Color SelectionAdornerColor
		{
			get
			{
				return (Color)GetValue(SelectionAdornerColorProperty);
			}
			set
			{
				SetValue(SelectionAdornerColorProperty, value);
			}
		}

		public Color SelectionAdornerBorderColor
		{
			get
			{
				return (Color)GetValue(SelectionAdornerBorderColorProperty);
			}
			set
			{
				SetValue(SelectionAdornerBorderColorProperty, value);
			}
		}

		public Color TextColor
		{
			get
			{
				return (Color)GetValue(TextColorProperty);
			}
			set
			{
				SetValue(TextColorProperty, value);
			}
		}

		public Color ColumnHeaderTextColor
		{
			get
			{
				return (Color)GetValue(ColumnHeaderTextColorProperty);
			}
			set
			{
				SetValue(ColumnHeaderTextColorProperty, value);
			}
		}

		public Color RowHeaderTextColor
		{
			get
			{
				return (Color)GetValue(RowHeaderTextColorProperty);
			}
			set
			{
				SetValue(RowHeaderTextColorProperty, value);
			}
		}

		public Color EditorBackgroundColor
		{
			get
			{
				return (Color)GetValue(EditorBackgroundColorProperty);
			}
			set
			{
				SetValue(EditorBackgroundColorProperty, value);
			}
		}

		public Color EditorTextColor
		{
			get
			{
				return (Color)GetValue(EditorTextColorProperty);
			}
			set
			{
				SetValue(EditorTextColorProperty, value);
			}
		}


		public Color TopLeftCellBackgroundColor
		{
			get
			{
				return (Color)GetValue(TopLeftCellBackgroundColorProperty);
			}
			set
			{
				SetValue(TopLeftCellBackgroundColorProperty, value);
			}
		}

		public Color RowHeaderSelectedBackgroundColor
		{
			get
			{
				return (Color)GetValue(RowHeaderSelectedBackgroundColorProperty);
			}
			set
			{
				SetValue(RowHeaderSelectedBackgroundColorProperty, value);
			}
		}

		public Color ColumnHeaderSelectedBackgroundColor
		{
			get
			{
				return (Color)GetValue(ColumnHeaderSelectedBackgroundColorProperty);
			}
			set
			{
				SetValue(ColumnHeaderSelectedBackgroundColorProperty, value);
			}
		}

		public Color RowHeaderSelectedTextColor
		{
			get
			{
				return (Color)GetValue(RowHeaderSelectedTextColorProperty);
			}
			set
			{
				SetValue(RowHeaderSelectedTextColorProperty, value);
			}
		}

		public Color ColumnHeaderSelectedTextColor
		{
			get
			{
				return (Color)GetValue(ColumnHeaderSelectedTextColorProperty);
			}
			set
			{
				SetValue(ColumnHeaderSelectedTextColorProperty, value);
			}
		}

		public double FontSize
		{
			get
			{
				return (double)GetValue(FontSizeProperty);
			}
			set
			{
				SetValue(FontSizeProperty, value);
			}
		}
		public string FontFamily
		{
			get
			{
				return (string)GetValue(FontFamilyProperty);
			}
			set
			{
				SetValue(FontFamilyProperty, value);
			}
		}
		public FontAttributes FontAttributes
		{
			get
			{
				return (FontAttributes)GetValue(FontAttributesProperty);
			}
			set
			{
				SetValue(FontAttributesProperty, value);
			}
		}

		public double ColumnHeaderFontSize
		{
			get
			{
				return (double)GetValue(ColumnHeaderFontSizeProperty);
			}
			set
			{
				SetValue(ColumnHeaderFontSizeProperty, value);
			}
		}
		public string ColumnHeaderFontFamily
		{
			get
			{
				return (string)GetValue(ColumnHeaderFontFamilyProperty);
			}
			set
			{
				SetValue(ColumnHeaderFontFamilyProperty, value);
			}
		}
		public FontAttributes ColumnHeaderFontAttributes
		{
			get
			{
				return (FontAttributes)GetValue(ColumnHeaderFontAttributesProperty);
			}
			set
			{
				SetValue(ColumnHeaderFontAttributesProperty, value);
			}
		}

		public double RowHeaderFontSize
		{
			get
			{
				return (double)GetValue(RowHeaderFontSizeProperty);
			}
			set
			{
				SetValue(RowHeaderFontSizeProperty, value);
			}
		}
		public string RowHeaderFontFamily
		{
			get
			{
				return (string)GetValue(RowHeaderFontFamilyProperty);
			}
			set
			{
				SetValue(RowHeaderFontFamilyProperty, value);
			}
		}
		public FontAttributes RowHeaderFontAttributes
		{
			get
			{
				return (FontAttributes)GetValue(RowHeaderFontAttributesProperty);
			}
			set
			{
				SetValue(RowHeaderFontAttributesProperty, value);
			}
		}

		public bool ShowMarquee
		{
			get
			{
				return (bool)GetValue(ShowMarqueeProperty);
			}
			set
			{
				SetValue(ShowMarqueeProperty, value);
			}
		}

		public bool ShowSelectionMenu
		{
			get
			{
				return (bool)GetValue(ShowSelectionMenuProperty);
			}
			set
			{
				SetValue(ShowSelectionMenuProperty, value);
			}
		}

		public GridTabAction KeyActionTab
		{
			get
			{
				return (GridTabAction)GetValue(KeyActionTabProperty);
			}
			set
			{
				SetValue(KeyActionTabProperty, value);
			}
		}

		public GridZoomMode ZoomMode
		{
			get
			{
				return (GridZoomMode)GetValue(ZoomModeProperty);
			}
			set
			{
				SetValue(ZoomModeProperty, value);
			}
		}

		public event EventHandler<GridInputEventArgs> CellTapped;

		public event EventHandler<GridInputEventArgs> CellDoubleTapped;

		public event EventHandler<GridInputEventArgs> CellLongPressed;

		public event EventHandler<GridCellRangeEventArgs> CursorChanging;
		public event EventHandler<GridCellRangeEventArgs> CursorChanged;
		public event EventHandler<GridCellRangeEventArgs> SelectionChanging;
		public event EventHandler<GridCellRangeEventArgs> SelectionChanged;
		public event EventHandler<GridCellEditEventArgs> BeginningEdit;
		public event EventHandler<GridCellEditEventArgs> PrepareCellForEdit;
		public event EventHandler<GridCellEditEventArgs> CellEditEnding;
		public event EventHandler<GridCellEditEventArgs> CellEditEnded;
		public event EventHandler ScrollPositionChanged;
		public event EventHandler<GridCellRangeEventArgs> ResizingColumn;
		public event EventHandler<GridCellRangeEventArgs> ResizingRow;
		public event EventHandler<GridCellRangeEventArgs> ResizedColumn;
		public event EventHandler<GridCellRangeEventArgs> ResizedRow;
		public event EventHandler<GridRefreshEventArgs> Refreshing;
		public event EventHandler<GridSelectionMenuEventArgs> CreatingSelectionMenu;

		/// <summary>
		/// These raisers invoke the event with this grid as sender. The internal overloads further
		/// down build the event args and act on Cancel.
		/// </summary>
		protected void OnCursorChanging(GridCellRangeEventArgs e)
		{
			CursorChanging?.Invoke(this, e);
		}

		protected void OnCursorChanged(GridCellRangeEventArgs e)
		{
			CursorChanged?.Invoke(this, e);
		}

		protected internal void OnSelectionChanging(GridCellRangeEventArgs e)
		{
			SelectionChanging?.Invoke(this, e);
		}

		protected internal void OnSelectionChanged(GridCellRangeEventArgs e)
		{
			SelectionChanged?.Invoke(this, e);
		}

		protected void OnCellTapped(GridInputEventArgs e)
		{
			CellTapped?.Invoke(this, e);
		}

		protected void OnCellDoubleTapped(GridInputEventArgs e)
		{
			CellDoubleTapped?.Invoke(this, e);
		}

		protected void OnCellLongPressed(GridInputEventArgs e)
		{
			CellLongPressed?.Invoke(this, e);
		}

		protected void OnBeginningEdit(GridCellEditEventArgs e)
		{
			BeginningEdit?.Invoke(this, e);
		}

		protected void OnPrepareCellForEdit(GridCellEditEventArgs e)
		{
			PrepareCellForEdit?.Invoke(this, e);
		}

		protected void OnCellEditEnding(GridCellEditEventArgs e)
		{
			CellEditEnding?.Invoke(this, e);
		}

		protected void OnCellEditEnded(GridCellEditEventArgs e)
		{
			CellEditEnded?.Invoke(this, e);
		}

		protected internal void OnScrollPositionChanged(EventArgs e)
		{
			ScrollPositionChanged?.Invoke(this, new EventArgs());
		}

		protected internal void OnResizingColumn(GridCellRangeEventArgs e)
		{
			ResizingColumn?.Invoke(this, e);
		}

		protected internal void OnResizingRow(GridCellRangeEventArgs e)
		{
			ResizingRow?.Invoke(this, e);
		}

		protected internal void OnResizedColumn(GridCellRangeEventArgs e)
		{
			ResizedColumn?.Invoke(this, e);
		}

		protected internal void OnResizedRow(GridCellRangeEventArgs e)
		{
			ResizedRow?.Invoke(this, e);
		}

		protected internal void OnCreatingSelectionMenu(GridSelectionMenuEventArgs e)
		{
			CreatingSelectionMenu?.Invoke(this, e);
		}

		/// <summary>
		/// Until this delegate is assigned, reading ViewRange throws.
		/// </summary>
		internal Func<GridCellRange> GetViewRangeAction
		{
			get;
			set;
		}

		public GridCellRange ViewRange
		{
			get
			{
				if (GetViewRangeAction == null)
				{
					throw new Exception(RENDERER_NOT_INITIALIZED);
				}
				return GetViewRangeAction();
			}
		}

		/// <summary>
		/// ChangeView passes the nullable offsets and zoom through unchanged; what a null component
		/// means is left to the assigned delegate.
		/// </summary>
		internal Action<double?, double?,double?, bool> ChangeViewAction
		{
			get;
			set;
		}

		internal Action<GridCellRange, double, bool> ScrollIntoViewAction
		{
			get;
			set;
		}

		internal Func<Point> GetScrollPositionAction
		{
			get;
			set;
		}

		internal Action<Point> SetScrollPositionAction
		{
			get;
			set;
		}

		/// <summary>
		/// The getter and the setter each check their own delegate, so one direction can fail while
		/// the other works.
		/// </summary>
		public Point ScrollPosition
		{
			get
			{
				if (this.GetScrollPositionAction == null)
				{
					throw new Exception(RENDERER_NOT_INITIALIZED);
				}
				return GetScrollPositionAction();
			}
			set
			{
				if (this.SetScrollPositionAction == null)
				{
					throw new Exception(RENDERER_NOT_INITIALIZED);
				}
				SetScrollPositionAction(value);
			}
		}

		/// <summary>
		/// Wraps a single cell in a GridCellRange. Padding defaults to 8.
		/// </summary>
		public void ScrollIntoView(int row, int col, double padding = 8, bool disableAnimation = false)
		{
			ScrollIntoView(new GridCellRange(row, col), padding, disableAnimation);
		}

		public void ScrollIntoView(GridCellRange range, double padding = 8, bool disableAnimation = false)
		{
			if (ScrollIntoViewAction == null)
			{
				throw new Exception(RENDERER_NOT_INITIALIZED);
			}
			ScrollIntoViewAction(range, padding, disableAnimation);
		}

		/// <summary>
		/// Unlike the other forwarding members, this does nothing, rather than throwing, when
		/// ChangeViewAction is unset.
		/// </summary>
		public void ChangeView(double? horizontalOffset, double? verticalOffset, double? zoomScale, bool disableAnimation)
		{
			ChangeViewAction?.Invoke(horizontalOffset, verticalOffset, zoomScale, disableAnimation);
		}

		internal void UpdateRefreshControl()
		{
		}

		/// <summary>
		/// Subclasses may add conditions; the base answer is just AllowRefreshing.
		/// </summary>
		protected internal virtual bool CanRefresh()
		{
			return this.AllowRefreshing;
		}

		/// <summary>
		/// Handlers run synchronously first. The returned task completes only after
		/// e.WaitDeferralsAsync() has been awaited.
		/// </summary>
		protected internal virtual async Task OnRefreshAsync(GridRefreshEventArgs e)
		{
			Refreshing?.Invoke(this, e);
			await e.WaitDeferralsAsync();
		}

		/// <summary>
		/// Receives an optional cell type and range. The parameterless Refresh passes null for
		/// both.
		/// </summary>
		internal Action<GridCellType?, GridCellRange> RefreshAction
		{
			get;
			set;
		}

		public void Refresh()
		{
			Refresh(null);
		}

		/// <summary>
		/// Does nothing until RefreshAction is assigned. This is what lets property callbacks and
		/// the part setters call Refresh at any time, including during construction.
		/// </summary>
		public void Refresh(GridCellType? cellType = null, GridCellRange range = null)
		{
			if (RefreshAction != null)
			{
				RefreshAction(cellType, range);
			}
		}

		/// <summary>
		/// The arguments are the range, whether to scroll it into view, and whether to hide
		/// selection adorners, in the same order as Select's parameters.
		/// </summary>
		internal Action<GridCellRange, bool, bool> SelectAction
		{
			get;
			set;
		}

		internal Func<GridCellRange, GridSelectedState> GetSelectedStateAction
		{
			get;
			set;
		}

		internal Func<GridCellRange> GetSelectionAction
		{
			get;
			set;
		}

		internal Action<GridCellRange> SetSelectionAction
		{
			get;
			set;
		}

		/// <summary>
		/// Invoked only through ShowGridSelectionMenu, which checks ShowSelectionMenu first.
		/// </summary>
		internal Action<bool> ShowSelectionMenuAction
		{
			get;
			set;
		}

		public GridCellRange Selection
		{
			get
			{
				if (GetSelectionAction == null)
				{
					throw new Exception(RENDERER_NOT_INITIALIZED);
				}
				return GetSelectionAction();
			}
			set
			{
				if (SetSelectionAction == null)
				{
					throw new Exception(RENDERER_NOT_INITIALIZED);
				}
				SetSelectionAction(value);
			}
		}

		public void Select(GridCellRange range, bool scrollIntoView, bool hideSelectionAdorners = false)
		{
			if (SelectAction == null)
			{
				throw new Exception(RENDERER_NOT_INITIALIZED);
			}
			SelectAction(range, scrollIntoView, hideSelectionAdorners);
		}

		/// <summary>
		/// Selects from (0,0) to the last cell without scrolling. With 10 rows and 4 columns the
		/// range is (0,0)-(9,3). If either count is zero the grid is left untouched, so no range
		/// ending at -1 is built.
		/// </summary>
		public void SelectAll()
		{
			if (CellFactory.CellsRowsCount > 0 && CellFactory.CellsColumnsCount > 0)
			{
				Select(new GridCellRange(0, 0, CellFactory.CellsRowsCount - 1, CellFactory.CellsColumnsCount - 1), false);
			}
		}

		/// <summary>
		/// Public single-cell form; the range overload stays internal.
		/// </summary>
		public GridSelectedState GetSelectedState(int row, int col)
		{
			return GetSelectedState(new GridCellRange(row, col));
		}

		internal GridSelectedState GetSelectedState(GridCellRange range)
		{
			if (GetSelectedStateAction == null)
			{
				throw new Exception(RENDERER_NOT_INITIALIZED);
			}
			return GetSelectedStateAction(range);
		}

		// Written from the renderers that set it (203's iOS and 204's UWP FlexGridRenderer): whether the native
		// grid is editing the cells of the range.
		internal Func<GridCellRange, bool> GetEditingStateAction
		{
			get;
			set;
		}

		internal bool GetEditingState(GridCellRange range)
		{
			if (GetEditingStateAction == null)
			{
				throw new Exception(RENDERER_NOT_INITIALIZED);
			}
			return GetEditingStateAction(range);
		}

		/// <summary>
		/// Returns true when the tap was not already handled and is one of three cases. The cases
		/// are a mouse right tap, a pen tap with the barrel button down, or a touch tap that left
		/// CursorRange equal to prevCursor, the cursor captured before the tap. Because &amp;&amp;
		/// binds tighter than ||, each device check pairs only with its own condition.
		/// </summary>
		internal bool IsTapToShowMenu(GridInputEventArgs e, GridCellRange prevCursor)
		{
			return !e.Event.Handled &&
				(e.Event.PointerDeviceType == C1PointerDeviceType.Mouse && e.Event.IsRightTapped ||
					e.Event.PointerDeviceType == C1PointerDeviceType.Pen && e.Event.IsBarrelButtonDown ||
					e.Event.PointerDeviceType == C1PointerDeviceType.Touch && this.CursorRange == prevCursor);
		}

		/// <summary>
		/// Honours ShowSelectionMenu, and does nothing if ShowSelectionMenuAction is unset.
		/// </summary>
		internal void ShowGridSelectionMenu(bool visible)
		{
			if (this.ShowSelectionMenu)
			{
				this.ShowSelectionMenuAction?.Invoke(visible);
			}
		}

		/// <summary>
		/// Adds items in a fixed order. Select All is added when ShouldShowSelectAllMenu allows it,
		/// Cut when any cell in the range is editable, and Copy always. Paste is added when a cell
		/// is editable and the clipboard holds text. The finished menu goes into the
		/// CreatingSelectionMenu event args before it is returned.
		/// </summary>
		protected internal virtual GridSelectionMenu CreateSelectionMenu(GridCellRange range)
		{
			var menu = new GridSelectionMenu();

			if (this.ShouldShowSelectAllMenu())
			{
				menu.Items.Add(this.CreateSelectAllMenuItem());
			}

			if (this.CanPaste(range))
			{
				menu.Items.Add(this.CreateCutMenuItem());
			}

			menu.Items.Add(this.CreateCopyMenuItem());

			if (this.CanPaste(range) && ClipboardEx.HasText())
			{
				menu.Items.Add(this.CreatePasteMenuItem());
			}

			var e = new GridSelectionMenuEventArgs(menu, GridCellType.Cell, range);
			this.OnCreatingSelectionMenu(e);

			return menu;
		}

		/// <summary>
		/// Because &amp;&amp; binds tighter than ||, RowRange mode always offers Select All, while
		/// CellRange mode offers it only when the selection is not already the whole grid. With 5
		/// rows and 3 columns, a selection of (0,0)-(4,2) hides the item. Reading Selection throws
		/// if its delegate is unset.
		/// </summary>
		internal bool ShouldShowSelectAllMenu()
		{
			return this.SelectionMode == GridSelectionMode.RowRange || 
				this.SelectionMode == GridSelectionMode.CellRange && this.Selection != new GridCellRange(0, 0, this.CellFactory.CellsRowsCount - 1, this.CellFactory.CellsColumnsCount - 1);
		}

		/// <summary>
		/// Each menu item pairs a caption from GridResource with a callback into the matching
		/// public method and an icon.
		/// </summary>
		internal GridMenuItem CreateSelectAllMenuItem()
		{
			var item = new GridMenuItem(GridResource.SelectAll, () => this.SelectAll());
			item.Icon = GridMenuItemIcon.SelectAll;

			return item;
		}

		internal GridMenuItem CreateCutMenuItem()
		{
			var item = new GridMenuItem(GridResource.Cut, () => this.Cut());
			item.Icon = GridMenuItemIcon.Cut;

			return item;
		}

		internal GridMenuItem CreateCopyMenuItem()
		{
			var item = new GridMenuItem(GridResource.Copy, () => this.Copy());
			item.Icon = GridMenuItemIcon.Copy;

			return item;
		}

		internal GridMenuItem CreatePasteMenuItem()
		{
			var item = new GridMenuItem(GridResource.Paste, () => this.Paste());
			item.Icon = GridMenuItemIcon.Paste;

			return item;
		}

		internal Func<GridCellRange> GetCursorAction
		{
			get;
			set;
		}

		internal Func<GridCellRange, bool, bool> SetCursorAction
		{
			get;
			set;
		}

		/// <summary>
		/// Returns null rather than throwing when GetCursorAction is unset.
		/// </summary>
		public GridCellRange CursorRange
		{
			get
			{
				return GetCursorAction?.Invoke();
			}
		}

		/// <summary>
		/// Public cursor moves are always cancellable. The method returns the delegate's answer, or
		/// false when no delegate is set.
		/// </summary>
		public bool SetCursor(int row, int column)
		{
			return SetCursor(new GridCellRange(row, column), true);
		}

		internal bool SetCursor(GridCellRange range, bool cancellable)
		{
			return SetCursorAction?.Invoke(range, cancellable) ?? false;
		}

		/// <summary>
		/// Returns true unless a CursorChanging handler set Cancel. The cancellable flag is only
		/// passed along in the args, not checked here.
		/// </summary>
		internal virtual bool OnCursorChanging(bool cancellable, GridCellRange range)
		{
			var e = new GridCellRangeEventArgs(cancellable, GridCellType.Cell, range);
			OnCursorChanging(e);
			return !e.Cancel;
		}

		internal virtual void OnCursorChanged(GridCellRange range)
		{
			this.OnCursorChanged(new GridCellRangeEventArgs(false, GridCellType.Cell, range));
		}

		public View ActiveEditor
		{
			get
			{
				return GetActiveEditorAction?.Invoke();
			}
		}

		public GridCellRange EditorRange
		{
			get
			{
				return GetEditorRangeAction?.Invoke();
			}
		}

		/// <summary>
		/// False when no delegate is assigned.
		/// </summary>
		internal bool FullEdit
		{
			get
			{
				return GetFullEditAction?.Invoke() ?? false;
			}
		}

		internal Func<int, int, bool, bool> StartEditingAction
		{
			get;
			set;
		}

		internal Func<bool, bool, bool> FinishEditingAction
		{
			get;
			set;
		}

		internal Func<View> GetActiveEditorAction
		{
			get;
			set;
		}

		internal Func<GridCellRange> GetEditorRangeAction
		{
			get;
			set;
		}

		internal Func<bool> GetFullEditAction
		{
			get;
			set;
		}

		/// <summary>
		/// Overridable. fullEdit defaults to true here, while the double-tap path passes false.
		/// </summary>
		public virtual bool StartEditing(int row, int col, bool fullEdit = true)
		{
			if (StartEditingAction == null)
			{
				throw new Exception(RENDERER_NOT_INITIALIZED);
			}
			return StartEditingAction(row, col, fullEdit);
		}

		/// <summary>
		/// The public finish is never cancellable. The internal overload lets callers such as the
		/// top-left tap request a cancellable finish and act on its result.
		/// </summary>
		public bool FinishEditing(bool cancelEdits = false)
		{
			return FinishEditing(cancelEdits, false);
		}

		internal bool FinishEditing(bool cancelEdits, bool cancellable)
		{
			if (FinishEditingAction == null)
			{
				throw new Exception(RENDERER_NOT_INITIALIZED);
			}
			return FinishEditingAction(cancelEdits, cancellable);
		}

		/// <summary>
		/// Always cancellable; returns false when a BeginningEdit handler sets Cancel.
		/// </summary>
		internal virtual bool OnBeginningEdit(GridCellRange range)
		{
			var e = new GridCellEditEventArgs(true, GridCellType.Cell, range, null, false);
			OnBeginningEdit(e);
			return !e.Cancel;
		}

		/// <summary>
		/// Carries the editor view to PrepareCellForEdit handlers; it cannot be cancelled.
		/// </summary>
		internal virtual void OnPrepareCellForEdit(GridCellRange range, View editor)
		{
			var e = new GridCellEditEventArgs(false, GridCellType.Cell, range, editor, false);
			OnPrepareCellForEdit(e);
		}

		/// <summary>
		/// Handlers see the active editor and whether edits are being discarded. Cancel counts only
		/// when cancellable is true. With cancellable false the result is always true; with
		/// cancellable true it is false when a handler cancels.
		/// </summary>
		internal virtual bool OnCellEditEnding(GridCellRange range, bool cancelEdits, bool cancellable)
		{
			var e = new GridCellEditEventArgs(cancellable, GridCellType.Cell, range, this.ActiveEditor, cancelEdits);
			OnCellEditEnding(e);
			return !cancellable || !e.Cancel;
		}

		/// <summary>
		/// Raised after editing ends, with no editor view and the same cancelEdits flag.
		/// </summary>
		internal virtual void OnCellEditEnded(GridCellRange range, bool cancelEdits)
		{
			var e = new GridCellEditEventArgs(false, GridCellType.Cell, range, null, cancelEdits);
			OnCellEditEnded(e);
		}

		private void OnFreezingSeparatorsChanged()
		{
		}

		private void UpdateSelectionAdornersColors()
		{
		}

		private void OnShowMarqueeChanged()
		{
		}

		/// <summary>
		/// Raises CellTapped first and acts only if no handler cancels. A top-left tap finishes
		/// editing cancellably, selects everything and puts the cursor on the selection's first
		/// cell. A row-header tap moves the cursor to the row, keeping its column, then scrolls and
		/// selects whole rows. A cell tap moves the cursor, then selects the cell and scrolls to
		/// it. Other cell types do nothing here.
		/// </summary>
		protected internal virtual void OnCellTapped(GridCellType cellType, GridCellRange range, C1TappedEventArgs te)
		{
			var e = new GridInputEventArgs(true, cellType, range, te);
			this.OnCellTapped(e);
			if (!e.Cancel)
			{
				if (e.CellType == GridCellType.TopLeft)
				{
					// select all
					if (this.FinishEditing(false, true))
					{
						this.SelectAll();
						// Guards against a null selection before reading its Row and Column.
						if (this.Selection != null)
						{
							this.SetCursor(this.Selection.Row, this.Selection.Column);
						}
					}
				}
				else if (e.CellType == GridCellType.RowHeader)
				{
					// select row
					if (this.CellFactory.CellsColumnsCount > 0)
					{
						var prevCursor = this.CursorRange;
						// Keeps the cursor's current column, or column 0 when there is no cursor.
						var cursorColumn = this.CursorRange != null ? this.CursorRange.Column : 0;
						// Every later step depends on this move succeeding. A vetoed
						// CursorChanging leaves scrolling, selection and the menu untouched.
						if (this.SetCursor(e.CellRange.Row, cursorColumn))
						{
							// Scrolls by rows only; both column ends are -1.
							var scrollRange = new GridCellRange(e.CellRange.Row, -1, e.CellRange.Row2, -1);
							this.ScrollIntoView(scrollRange, 8, false);

							// Spans every column of the tapped rows. With 4 columns, a tap on row
							// 7 gives (7,0)-(7,3).
							var selectRange = new GridCellRange(e.CellRange.Row, 0, e.CellRange.Row2, this.CellFactory.CellsColumnsCount - 1);
							if (this.SelectionMode == GridSelectionMode.CellRange || this.SelectionMode == GridSelectionMode.RowRange)
							{
								// In range selection modes, the rectangle grows to take in any
								// merged cells that cross it. Item2 keeps the panel range and
								// drops the returned cell type.
								selectRange = this.ExpandToMergedRanges(GridCellType.Cell, selectRange).Item2;
							}
							this.Select(selectRange, false, false);

							// Opens the selection menu right after the rows are selected, subject
							// to ShowSelectionMenu.
							this.ShowGridSelectionMenu(true);
						}

					}
				}
				else if (e.CellType == GridCellType.Cell)
				{
					var prevCursor = this.CursorRange;
					// Selection follows only if the cursor move was allowed. Here scrollIntoView
					// is true, unlike the row-header path, which scrolls separately.
					if (this.SetCursor(e.CellRange.Row, e.CellRange.Column))
					{
						this.Select(e.CellRange, true, false);
					}
				}
			}
		}

		/// <summary>
		/// A double tap on a data cell starts a non-full edit; other cell types are ignored.
		/// </summary>
		protected internal virtual void OnCellDoubleTapped(GridCellType cellType, GridCellRange range, C1TappedEventArgs te)
		{
			var e = new GridInputEventArgs(true, cellType, range, te);
			this.OnCellDoubleTapped(e);
			if (!e.Cancel)
			{
				if (e.CellType == GridCellType.Cell)
				{
					this.StartEditing(e.CellRange.Row, e.CellRange.Column, false);
				}
			}
		}

		/// <summary>
		/// A long press on a cell that is not already Selected moves the cursor there and selects
		/// the cell without scrolling. A long press inside the current selection leaves it as it
		/// is.
		/// </summary>
		protected internal virtual void OnCellLongPressed(GridCellType cellType, GridCellRange range, C1TappedEventArgs te)
		{
			var e = new GridInputEventArgs(true, cellType, range, te);
			OnCellLongPressed(e);
			if (!e.Cancel)
			{
				if (!e.Cancel && e.CellType == GridCellType.Cell && this.GetSelectedState(e.CellRange) != GridSelectedState.Selected)
				{
					if (this.SetCursor(e.CellRange.Row, e.CellRange.Column))
					{
						this.Select(e.CellRange, false);
					}
				}
			}
		}

		/// <summary>
		/// Converts the range to grid-wide coordinates through the cell factory, expands it there,
		/// then converts it back. The tuple carries a nullable cell type and the range within that
		/// panel.
		/// </summary>
		internal Tuple<GridCellType?, GridCellRange> ExpandToMergedRanges(GridCellType cellType, GridCellRange range)
		{
			var globalRange = CellFactory.ConvertToGlobalRange(cellType, range);

			globalRange = ExpandToMergedRanges(globalRange);

			return CellFactory.ConvertToPanelRange(globalRange);
		}

		/// <summary>
		/// Grows the range until it stops changing. Each pass unions in the merged range of every
		/// cell of the previous result, and if the union grew, the next pass also visits the newly
		/// added cells. Example: rows 2-2 where a cell merges rows 2-3 grows to 2-3; if a row-3
		/// cell merges rows 3-5, the next pass gives 2-5. A pass that adds nothing, as judged by
		/// !=, ends the loop.
		/// </summary>
		internal GridCellsPanelRange ExpandToMergedRanges(GridCellsPanelRange range)
		{
			var oldSel = range;
			var newSel = oldSel;
			while (true)
			{
				foreach (var cell in oldSel.Cells)
				{
					var mergedSel = MergeManager.GetMergedRange(cell);
					// newSel keeps accumulating across passes, so each pass can only add cells.
					newSel = newSel.Union(mergedSel);
				}

				if (newSel != oldSel)
				{
					oldSel = newSel;
				}
				else
				{
					break;
				}
			}

			return oldSel;
		}

		internal Action CutAction
		{
			get;
			set;
		}

		internal Action CopyAction
		{
			get;
			set;
		}

		internal Action PasteAction
		{
			get;
			set;
		}

		/// <summary>
		/// Cut, Copy and Paste are overridable, and each throws until its delegate is assigned.
		/// </summary>
		public virtual void Cut()
		{
			if (CutAction == null)
			{
				throw new Exception(RENDERER_NOT_INITIALIZED);
			}
			CutAction();
		}

		public virtual void Copy()
		{
			if (CopyAction == null)
			{
				throw new Exception(RENDERER_NOT_INITIALIZED);
			}
			CopyAction();
		}

		/// <summary>
		/// True when the cell factory allows editing for at least one cell of the range; an empty
		/// range gives false. It gates both the Cut and the Paste items.
		/// </summary>
		internal bool CanPaste(GridCellRange range)
		{
			return range.Cells.Any(r => this.CellFactory.AllowEditing(r));
		}

		public virtual void Paste()
		{
			if (PasteAction == null)
			{
				throw new Exception(RENDERER_NOT_INITIALIZED);
			}
			PasteAction();
		}

		#endregion public API

		#region design-time

		private void UpdateVerticalScrollBarVisibility()
		{
		}

		private void UpdateHorizontalScrollBarVisibility()
		{
		}

		#endregion design-time

		/// <summary>
		/// Text colour used for drawing; it is the plain TextColor with no fallback.
		/// </summary>
		internal Color ActualForeground
		{
			get
			{
				return TextColor;
			}
		}

		#region object model implementation

		/// <summary>
		/// Uses ColorEx.Cascade with the explicit CursorBackgroundColor first, then a fallback. The
		/// fallback is the theme cursor colour while SelectionBackgroundColor is still the theme
		/// default; otherwise it is the custom selection colour with its alpha set to 207.
		/// Initialize calls this, and so do both colour properties' callbacks.
		/// </summary>
		private void UpdateActualCursorBackground()
		{
			ActualCursorBackground = ColorEx.Cascade(
				() => this.CursorBackgroundColor,
				() => this.SelectionBackgroundColor == ThemeEx.SelectionBackgroundColor ? ThemeEx.CursorBackgroundColor : ColorEx.WithAlpha(this.SelectionBackgroundColor, 207));
		}

		/// <summary>
		/// Each flag tests its bit of the relevant mask: Vertical|Horizontal sets both flags, None
		/// clears both. Only the flags are updated; no redraw is requested here.
		/// </summary>
		private void UpdateHeadersGridLinesVisibility()
		{
			this.ShowColumnHeaderVerticalGridLines = (this.ColumnHeaderGridLinesVisibility & GridLinesVisibility.Vertical) == GridLinesVisibility.Vertical;
			this.ShowColumnHeaderHorizontalGridLines = (this.ColumnHeaderGridLinesVisibility & GridLinesVisibility.Horizontal) == GridLinesVisibility.Horizontal;
			this.ShowRowHeaderVerticalGridLines = (this.RowHeaderGridLinesVisibility & GridLinesVisibility.Vertical) == GridLinesVisibility.Vertical;
			this.ShowRowHeaderHorizontalGridLines = (this.RowHeaderGridLinesVisibility & GridLinesVisibility.Horizontal) == GridLinesVisibility.Horizontal;
			this.ShowTopLeftHeaderVerticalGridLines = (this.TopLeftHeaderGridLinesVisibility & GridLinesVisibility.Vertical) == GridLinesVisibility.Vertical;
			this.ShowTopLeftHeaderHorizontalGridLines = (this.TopLeftHeaderGridLinesVisibility & GridLinesVisibility.Horizontal) == GridLinesVisibility.Horizontal;
		}

		/// <summary>
		/// Same bit test for the data-cell mask. The default Horizontal gives vertical false and
		/// horizontal true, as seeded in Initialize.
		/// </summary>
		private void UpdateGridLinesVisibility()
		{
			this.ShowVerticalGridLines = (this.GridLinesVisibility & GridLinesVisibility.Vertical) == GridLinesVisibility.Vertical;
			this.ShowHorizontalGridLines = (this.GridLinesVisibility & GridLinesVisibility.Horizontal) == GridLinesVisibility.Horizontal;
		}

		/// <summary>
		/// Readers get the cascaded value from UpdateActualCursorBackground, not
		/// CursorBackgroundColor itself.
		/// </summary>
		internal Color ActualCursorBackground
		{
			get;
			private set;
		}

		/// <summary>
		/// Written by Initialize and by the GridLinesWidth callback.
		/// </summary>
		internal double ActualGridLinesWidth
		{
			get;
			private set;
		}

		/// <summary>
		/// Redraws only header cells: the top-left cell, column headers and row headers.
		/// </summary>
		private void UpdateHeaderGridLinesBrush()
		{
			ActualHeaderGridLinesBrush = HeaderGridLinesColor;
			Refresh(GridCellType.TopLeft, null);
			Refresh(GridCellType.ColumnHeader, null);
			Refresh(GridCellType.RowHeader, null);
		}

		/// <summary>
		/// Redraws only data cells, since header lines use ActualHeaderGridLinesBrush.
		/// </summary>
		private void UpdateGridLinesBrush()
		{
			ActualGridLinesBrush = GridLinesColor;
			UpdateFrozenLinesBrush();
			Refresh(GridCellType.Cell, null);
		}

		private void UpdateFrozenLinesBrush()
		{
		}

		/// <summary>
		/// Derived flags, written only by Initialize and the update methods above.
		/// </summary>
		internal bool ShowVerticalGridLines
		{
			get;
			private set;
		}

		internal bool ShowHorizontalGridLines
		{
			get;
			private set;
		}

		internal bool ShowColumnHeaderVerticalGridLines
		{
			get;
			private set;
		}

		internal bool ShowColumnHeaderHorizontalGridLines
		{
			get;
			private set;
		}

		internal bool ShowRowHeaderVerticalGridLines
		{
			get;
			private set;
		}

		internal bool ShowRowHeaderHorizontalGridLines
		{
			get;
			private set;
		}

		internal bool ShowTopLeftHeaderVerticalGridLines
		{
			get;
			private set;
		}

		internal bool ShowTopLeftHeaderHorizontalGridLines
		{
			get;
			private set;
		}

		/// <summary>
		/// With Column|Row both flags are true. With Column alone, row headers are hidden.
		/// </summary>
		private void OnHeadersVisibilityChanging(GridHeadersVisibility value)
		{
			this.ShowColumnHeaders = (value & GridHeadersVisibility.Column) == GridHeadersVisibility.Column;
			this.ShowRowHeaders = (value & GridHeadersVisibility.Row) == GridHeadersVisibility.Row;
		}

		internal bool ShowColumnHeaders
		{
			get;
			private set;
		}

		internal bool ShowRowHeaders
		{
			get;
			private set;
		}

		private void UpdateHeadersVisibility()
		{
		}

		private void UpdateBackground()
		{
		}

		private void UpdateZoomMode()
		{
		}

		protected virtual void OnIsReadOnlyChanged()
		{
		}

		private void OnSelectionModeChanged()
		{
		}

		private void UpdateBorder()
		{
			Refresh();
		}

		/// <summary>
		/// Sends one change object to the cell factory's columns-changing notification and then its
		/// columns-changed notification, then redraws. InvalidateAllRowsDimensions does the same
		/// for rows.
		/// </summary>
		internal void InvalidateAllColumnsDimensions()
		{
			var change = GridCellFactoryNotifyChange.CreateDimensionChange(false, -1);
			CellFactory.OnColumnsChanging(change);
			CellFactory.OnColumnsChanged(change);
			Refresh();
		}

		internal void InvalidateAllRowsDimensions()
		{
			var change = GridCellFactoryNotifyChange.CreateDimensionChange(false, -1);
			CellFactory.OnRowsChanging(change);
			CellFactory.OnRowsChanged(change);
			Refresh();
		}

		/// <summary>
		/// Follows AllowMerging through its property callback.
		/// </summary>
		internal GridAllowMerging ActualAllowMerging { get; private set; }

		#endregion object model implementation

		#region IComponent

		public ISite Site
		{
			get;
			set;
		}

		public event EventHandler Disposed;

		private bool IsDisposed
		{
			get;
			set;
		}

		/// <summary>
		/// Marks the grid disposed, runs FinalizeUI, then raises Disposed for subscribers.
		/// </summary>
		public void Dispose()
		{
			IsDisposed = true;

			FinalizeUI();
			Disposed?.Invoke(this, new EventArgs());
		}

		#endregion IComponent

		#region desinger and XAML
		
		protected virtual void LoadDesignTimeData()
		{
		}

		#endregion desinger and XAML

		#region deprecated API
		/// <summary>
		/// Obsolete. Reads always return None and writes are ignored, so this property has no
		/// effect on grid lines.
		/// </summary>
		[System.Obsolete("HeadersGridLinesVisibility is no longer supported, use ColumnHeaderGridLinesVisibility, RowHeaderGridLinesVisibility or TopLeftHeaderGridLinesVisibility instead.")]
		public GridLinesVisibility HeadersGridLinesVisibility
		{
			get
			{
				return GridLinesVisibility.None;
			}
			set
			{
			}
		}

		[System.Obsolete("Renamed to DefaultColumnHeaderRowHeight")]
		public GridLength DefaultColumnHeadersRowHeight { get; set; }

		[System.Obsolete("Use CellTapped.Event.IsRightTapped instead.")]
		public event EventHandler<GridInputEventArgs> CellRightTapped;
		#endregion
	}
}
