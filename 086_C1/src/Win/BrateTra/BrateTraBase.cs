/*
 * Abstract base of a grid control that builds the grid's helper objects, applies its default
 * settings and keeps the delegate fields behind many of its public events. InitializeGrid holds
 * InitializingFlag true while it creates GridCore and the helpers, sets defaults through the
 * public properties, and finally subscribes OnGridChanged on the core. BeginInit and EndInit
 * bracket designer-time setup: EndInit applies the stored column string, makes an initial
 * selection and marks a data binding as pending when a DataSource is set. The next
 * OnBindingContextChanged outside initialization then finishes that binding. Dispose releases the
 * helpers and the core subscription and nulls their fields, so a repeated call skips them. Each
 * event uses explicit add/remove over a private delegate field, and a protected On method raises
 * it and does nothing when no handler is attached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Security.Permissions;

using System.Windows.Forms;
using C1.Win.BrateTra;
using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.Util.BaseControls;
using C1.Util.Localization;
using C1.Win.Localization;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// The BrateTraBase class represents the base class for the BrateTra control. 
	/// </summary>
	/// <remarks>
	/// The BrateTraBase is the base class for the <see cref="BrateTra"/> class, which implements 
	/// the actual grid.
	/// </remarks>
	[
	EditorBrowsable(EditorBrowsableState.Never),
	ComplexBindingProperties("DataSource", "DataMember")]
	public abstract partial class BrateTraBase : 
		Util.BaseControls.ScrollableControl, 
		C1.Util.Localization.ILocalizableGrid,
		ISupportInitialize
	{
		//-------------------------------------------------------------------
		#region ** static and private data
		#region ** other internal fields
		internal GridCore			Core;
		/// <summary>
		/// Helper objects built in InitializeGrid, each receiving this grid. Dispose releases and
		/// nulls KeyHandler and HitTester, together with Core, so the null checks there make a
		/// second Dispose call skip them.
		/// </summary>
		internal MouseHandler		HitTester;
		internal KeyNavigator		KeyHandler;
		internal GridEditor			EditState;
		internal DropModeHandler	DragHandler;
		internal DragModeHandler	DragModeSettings;
		internal FilterManager		FilterManager;
		internal GridPrinter		Printer;
		internal CellRange			VisibleRange;
		internal HighLightEnum		HighLightMode;
		internal FocusRectEnum		FocusRect2;
		internal AllowResizingEnum	AllowResizingMode;
		internal AllowFreezingEnum	AllowFreezingMode;
		internal AllowDraggingEnum	AllowDraggingMode;
		internal AllowSortingEnum	AllowSortingMode;
		internal DrawModeEnum		DrawModeState;
		internal ShowButtonsEnum	ShowButtons2;
		internal bool				IsLayoutPending;
		internal bool				ShowErrorGlyph;
		internal bool				EditingAllowedFlag;
		internal bool				ClipboardEnabled;
		internal bool				AutoResizeEnabled;
		internal bool				ExtendLastColFlag;
		/// <summary>
		/// InitializeGrid sets this to true before it applies the default property values.
		/// </summary>
		internal bool				IsButtonPressed;
		internal bool				InOwnerDraw;
		internal bool				InBeforeEdit;
		/// <summary>
		/// True for the whole of InitializeGrid and from BeginInit until EndInit.
		/// OnBindingContextChanged returns at once while it is set, and it raises the flag itself
		/// around the auto-generate-columns call of a pending binding.
		/// </summary>
		internal bool				InitializingFlag;
		internal ShowSortPositionEnum
									SortGlyphPositionMode;
		internal bool				AutoGenerateColumnsEnabled;
		internal CellOverflowLabel	ScrollTip;
		internal FlexGridSerializer	Serializer;
		internal ShowThemedHeadersEnum ShowThemedHeadersMode;
		internal bool				ThemedRows;
		internal bool				ThemedColumns;
		internal bool				ColHeaderStyled;
		internal bool				RefreshFixedCols;

		/// <summary>
		/// Static, so it is shared by every grid instance. It is filled once from
		/// Styles.BuildString(true) by the first InitializeGrid that finds it null, and it is never
		/// rebuilt afterwards.
		/// </summary>
		private static string DefaultStyleInfo;

		// paint
		internal ScrollFlags ScrollFlags;

		/// <summary>
		/// Created in InitializeGrid with the property name "VisualStyle" and the default
		/// VisualStyle.Custom.
		/// </summary>
		private C1.Util.Win.AmbientProperty<VisualStyle>	visualStyleStore;	// visual styles
		private BrateTraRenderer					defaultRenderer;
		private BrateTraRenderer					customRenderer;
		private C1.Util.Localization.Language		language;
		private bool								isLocalized;

		internal bool		IsLoading;
		internal bool		CellChanged2;
		internal bool		SelectionChangedAfter;

		#region ** events

		//------------------------------------------
		// LocalizeStringEventHandler/LocalizeStringEventArgs
		private GetLocalizedStringEventHandler getLocalizedStringHandler;

		/// <summary>
		/// Set by EndInit when DataSource is non-null. The next OnBindingContextChanged that runs
		/// outside initialization clears it before running the auto-generate-columns path with
		/// true, so that path runs only once for each EndInit.
		/// </summary>
		private bool			hasPendingDataBinding;
		//------------------------------------------
		// GridChangedEventHandler/GridChangedEventArgs
		private GridChangedEventHandler GridChangedSubscribers;
		
		//------------------------------------------
		// -EventHandler/-EventArgs
		private BeforeMouseDownEventHandler beforeMouseDownHandler;
		/// <summary>
		/// Uses the same delegate type as beforeMouseDownHandler, so BeforeDoubleClick subscribers
		/// also receive BeforeMouseDownEventArgs.
		/// </summary>
		private BeforeMouseDownEventHandler beforeDoubleClickHandler;

		/// <summary>
		/// Backing lists for the six row and column drag events below. Each stays null until its
		/// first subscriber is added and becomes null again when the last one is removed.
		/// </summary>
		private DragRowColEventHandler	beforeDragRowHandler;
		private DragRowColEventHandler	draggingRowHandler;
		private DragRowColEventHandler	afterDragRowHandler;
		private DragRowColEventHandler	beforeDragColumnHandler;
		private DragRowColEventHandler	draggingColumnHandler;
		private DragRowColEventHandler	afterDragColumnHandler;

		private SortColEventHandler		beforeSortHandler;
		private SortColEventHandler		afterSortHandler;

		/// <summary>
		/// Backing lists for the autosize and resize events below, all of which carry
		/// RowColEventArgs.
		/// </summary>
		private RowColEventHandler		beforeAutosizeRowHandler;
		private RowColEventHandler		beforeAutosizeColumnHandler;
		private RowColEventHandler		beforeResizeRowHandler;
		private RowColEventHandler		afterResizeRowHandler;
		private RowColEventHandler		beforeResizeColumnHandler;
		private RowColEventHandler		afterResizeColumnHandler;
		
		private RowColEventHandler		RowColSubscribers;
		private RowColEventHandler		afterFreezeRowHandler;
		private RowColEventHandler		beforeEditHandler;
		private RowColEventHandler		afterEditHandler;
		private EventHandler			mouseHoverCellHandler;
		private RowColEventHandler		beforeScrollHandler;
		private RowColEventHandler		afterScrollHandler;

		private RangeEventHandler			beforeCopyRangeHandler;
		private RangeEventHandler			afterCopyRangeHandler;
		private RowColToolTipEventHandler	showScrollTipHandler;
		private RangeEventHandler			beforePasteHandler;
		private RangeEventHandler			afterPasteHandler;
		private RangeEventHandler			beforeDeleteHandler;
		private RangeEventHandler			afterDeleteHandler;
		private EventHandler				beforeRefreshHandler;
		private EventHandler				afterRefreshHandler;
		private EventHandler				beforeLoadHandler;
		private EventHandler				afterLoadHandler;
		private RowColEventHandler		beforeEditHandler2;
		private RowColEventHandler		cellDoubleClickHandler;
		private bool						LayoutPending;
		private RowColEventHandler		afterEditHandler2;
		private RowColEventHandler		leaveEditHandler;
		private RowColEventHandler		cellButtonClickHandler;
		private RowColEventHandler		colRemovedHandler;
		private ValidateEditEventHandler		validateEditHandler;
		private RowColEventHandler		cellCheckedHandlers;
		private EventHandler					changeEditHandlers;
		private RowColEventHandler		beforeMoveHandler;
		private RowColEventHandler		afterMoveHandler;
		private KeyEditEventHandler				keyDownEditHandler;
		private KeyEditEventHandler				keyUpEditHandler;
		private KeyPressEditEventHandler				keyPressEditHandler;
		private RowColEventHandler		cellChangedHandler;
		private ListChangedEventHandler		afterDataRefreshHandlers;
		private GridErrorEventHandler		gridErrorHandler;
		private UnboundValueEventHandler		getUnboundValueHandlers;
		private UnboundValueEventHandler		setUnboundValueHandlers;
		private EventHandler				beforeSubtotalHandler;
		private EventHandler				afterSubtotalHandler;
		private EventHandler				dataMemberChangedHandlers;
		private RowColEventHandler		beforeCollapseHandlers;
		private RowColEventHandler		afterCollapseHandlers;
		private OwnerDrawCellEventHandler		ownerDrawCellHandler;
		private RowColEventHandler				afterCellFormatHandler;
		private System.Drawing.Printing.PrintEventHandler				beforePrintHandler;
		private System.Drawing.Printing.PrintEventHandler				afterPrintHandler;
		private System.Drawing.Printing.PrintPageEventHandler			printPageHandler;
		private System.Windows.Forms.DragEventHandler					dragDropHandler;
		private RowColEventHandler		beforeAddRowHandlers;
		private RowColEventHandler		afterAddRowHandlers;
		private RowColEventHandler		beforeFocusHandler;
		private RowColEventHandler		afterFocusHandler;
		private RowColEventHandler		afterCellValueHandler;
		private GetErrorInfoEventHandler			getCellErrorInfo;
		private GetErrorInfoEventHandler			getErrorInfoAltHandler;
		private SubtotalEventHandler beforeSubtotal;
		private SubtotalEventHandler afterSubtotal;
		private CancelEventHandler	 beforeCloseHandler;
		private EventHandler		 BindingCompleteSubscribers;

		private bool	ResizePending;
		/// <summary>
		/// Column layout text kept until EndInit passes it to Cols.ParseString and then sets it to
		/// null, so it is applied once only.
		/// </summary>
		private string	columnInfoText;

		private RowColEventHandler beforeTreeNodeHandler;
		private RowColEventHandler afterTreeNodeHandler;
		private bool	isMouseCaptured;

		// WM_MOUSEMOVE - check if button was pressed and
		// mouse was depressed while outside control
		private MouseButtons lastMouseButtons;

		private bool	 isCursorOverridden;
		private Cursor	 currentCursor;
		private Dictionary<RefreshScope, Cursor> cursorByZone;

		private RowColEventHandler beforeScrollTipHandler;
		private string	clipboardText;
		private ClipboardCopyModeEnum	clipboardCopyMode;

		#endregion
				



		#endregion
		#endregion
		//-------------------------------------------------------------------
		#region ** ctor/Dispose
		/// <summary>
		/// Initializes the internal components and default settings of the grid.
		/// </summary>
		internal void InitializeGrid()
		{
			// Raised before anything is built and lowered only after the core subscription at the
			// end, so all the property assignments in between run while the flag is true.
			this.InitializingFlag = true;

			//
			// cache edited grid
			//
			Core = new GridCore(this, 50, 10, 1, 1);
			// Each helper is constructed with this grid after Core has been assigned.
			HitTester = new MouseHandler(this);
			KeyHandler = new KeyNavigator(this);
			EditState = new GridEditor(this);
			DragHandler = new DropModeHandler(this);
			DragModeSettings = new DragModeHandler(this);
			FilterManager = new FilterManager(this);
			Printer = new GridPrinter(this);
			this.Serializer = new FlexGridSerializer(this);

			// The ambient store is created before any default property values are applied.
			visualStyleStore = new C1.Util.Win.AmbientProperty<VisualStyle>(this, "VisualStyle", VisualStyle.Custom);

			// The Normal style takes the control's Font before default sizes and then scroll sizes
			// are recomputed.
			this.Styles.Normal.Font = this.Font;
			this.UpdateDefaultSizes();

			this.UpdateScrollSizes();

			// The control's own BackColor and ForeColor are synchronised to the Normal style. Each
			// one is assigned only when it differs from the style's value.
			SellaRex cs = this.Styles.Normal;
			if (this.BackColor	!= cs.BackColor)
				BackColor	= cs.BackColor;
			if (this.ForeColor != cs.ForeColor)
				ForeColor = cs.ForeColor;

			this.IsButtonPressed = true;

			// Defaults go through the public setters rather than the backing fields, so any logic
			// those setters contain runs while InitializingFlag is still true.
			AllowEditing = true;

			AllowSorting		= AllowSortingEnum.SingleColumn;
			AllowResizing		= AllowResizingEnum.Columns;
			AllowDragging		= AllowDraggingEnum.Columns;
			AutoResize			= false;
			AutoClipboard		= false;
			
			HighLight			= HighLightEnum.Always;
			FocusRect			= FocusRectEnum.Light;
			this.DrawMode       = DrawModeEnum.Normal;
			ShowButtons			= ShowButtonsEnum.WithFocus;
			ShowCursor			= false;
			ShowSortPosition	= ShowSortPositionEnum.Auto;
			AutoGenerateColumns = true;
			ShowThemedHeaders	= ShowThemedHeadersEnum.Auto;
			//----------------------------------------
			if (DefaultStyleInfo == null)
				DefaultStyleInfo = Styles.BuildString(true);

			// The info object is created before the list view that presents it. Dispose later
			// disposes ColumnPickerView when disposing is true.
			ColumnPickerInfo = new ColumnPickerInfo();
			CreateColumnPickerListView();

			// Dispose removes this subscription with a new delegate for the same target and
			// method. Delegate.Remove matches on that equality, so the two delegates do not need
			// to be the same instance.
			this.Core.SubscribeGridChanged(new GridChangedEventHandler(this.OnGridChanged));
			this.InitializingFlag = false;
		}

		/// <summary>
		/// Displays the about box of the control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ShowAboutBox()
		{
			// Delegates entirely to the licensing helper, passing this control.
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
		}


		/// <summary>
		/// Disposes of the <see cref="BrateTra"/>.
		/// </summary>
		/// <param name="disposing">Indicates whether managed resources should be released.</param>
		protected override void Dispose(bool disposing)
		{
			// The base class is disposed first. The grid's own cleanup below then runs whether
			// disposing is true or false.
			base.Dispose (disposing);
			
			// May be called more than once - watch out!!!

			if (KeyHandler != null)
			{
				KeyHandler.ReleaseTimer();
				KeyHandler = null;
			}

			if (HitTester != null)
			{
				HitTester.ResetToolTip();
				HitTester = null;
			}

			if (Core != null)
			{
				// The unsubscribe and Binding.Detach both run before Core is set to null, while
				// the core is still reachable.
				this.Core.UnsubscribeGridChanged(new GridChangedEventHandler(this.OnGridChanged));
				Core.Binding.Detach();
				Core = null;
			}

			// The column picker view is released only on an explicit dispose. The null-conditional
			// call skips it when no view exists.
			if (disposing)
				((Control)(object)ColumnPickerView)?.Dispose();
		}
		#endregion

		//-------------------------------------------------------------------
		#region ** BeginInit,EndInit

		/// <summary>
		/// Signals the start of run-time initialization of the control.
		/// </summary>
		/// <remarks>
		/// When you call the <see cref="BeginInit"/> method, the <see cref="EndInit"/> method
		/// must be called at the end of the initialization process.
		/// </remarks>
		public virtual void BeginInit()
		{
			// Only raises the flag. EndInit is what lowers it, so a BeginInit without a matching
			// EndInit leaves OnBindingContextChanged returning early.
			this.InitializingFlag = true;
		}

		/// <summary>
		/// Signals the end of run-time initialization of the control.
		/// </summary>
		/// <remarks>
		/// The <see cref="EndInit"/> method lets you know that a call to the <see cref="BeginInit"/> method
		/// has signaled the end of the initialization process. 
		/// </remarks>
		public virtual void EndInit()
		{
			// Parse col style string
			if (columnInfoText != null)
			{
				// Cleared right after parsing, so a second EndInit does not apply the same column
				// layout again.
				this.Cols.ParseString(this, columnInfoText);
				columnInfoText = null;
			}
			
			// Initial selection in case no DataSource is assigned.
			// NOTE: This must be done after parsing the columnInfoText.
			if (this.Rows.Count > this.Rows.Fixed && this.Cols.Count > this.Cols.Fixed)
			{
				// Selects the first scrollable cell. With Rows.Fixed = 1 and Cols.Fixed = 1 in a
				// 50 by 10 grid this becomes Select(1, 1). When only fixed rows or only fixed
				// columns exist, no selection is made.
				this.Select(this.Rows.Fixed, this.Cols.Fixed);
			}

			// check if there is something to bind to
			if (DataSource != null)
			{
				// Binding is not done here. It is left to the next OnBindingContextChanged, which
				// can only proceed once InitializingFlag is cleared below.
				hasPendingDataBinding = true;
			}
			// The flag is lowered before the new-row sync and the scroll update, so those two
			// steps run as normal, non-initializing work.
			this.InitializingFlag = false;

			//------------------------------------------
			// AddNew Template initial apply
			if (this.AllowAddNew)
				this.AddNewHandler.SyncNewRow();

			// Scroll sizes are recomputed last, after the column string, the selection and the
			// new-row template have all been applied.
			this.UpdateScrollSizes();
		}

		#endregion

		#region //ILocalizable
		//------------------------------------------------------------------------
		// ILocalizable interface
			/// <summary>
			/// Provides Language instance from Localizer.
			/// </summary>
			/// <returns>Returns Language instance from Localizer.</returns>
		Language ILocalizableGrid.GetLanguage()
		{
			// Returns the grid's Language property for the localization interface.
			return Language;
		}

		string ILocalizableGrid.GetLocalizedString(string value, string componentName, Control parent, Component component)
		{
			// Wraps the request in event args and raises GetLocalizedString. The caller receives
			// whatever e.Value holds after the handlers run, so a handler replaces the text by
			// setting Value.
			GetLocalizedStringEventArgs e = new GetLocalizedStringEventArgs(
				value, componentName, parent, component);
			this.OnGetLocalizedString(e);
			return e.Value;
		}

		[C1Description(typeof(RuntimeStrings), "GetLocalizedString", "Fires when a string needs to be localized before being displayed.")]
		public event GetLocalizedStringEventHandler GetLocalizedString
		{
			// Delegate.Combine and Delegate.Remove build a new invocation list each time. Removing
			// a handler that is not subscribed leaves the list unchanged, and removing the last
			// one sets the field to null.
			add { getLocalizedStringHandler = (GetLocalizedStringEventHandler)Delegate.Combine(getLocalizedStringHandler, value); }
			remove { getLocalizedStringHandler = (GetLocalizedStringEventHandler)Delegate.Remove(getLocalizedStringHandler, value); }
		}
		protected virtual void OnGetLocalizedString(GetLocalizedStringEventArgs e)
		{
			// When no handler is attached, nothing runs and e is left untouched.
			if (getLocalizedStringHandler != null)
				getLocalizedStringHandler(this, e);
		}


		#endregion

		//-------------------------------------------------------------------
		#region ** Accessibility
		// This method is overriden to enable MSAA in the grid control...
		protected override System.Windows.Forms.AccessibleObject CreateAccessibilityInstance()
		{
			// The grid supplies its own accessible object, built on this control.
			return new GridAccessible(this);
		}

		/// <summary>
		/// Gets accessible object by ID.
		/// </summary>
		/// <param name="objectId">ID of child.</param>
		/// <returns>Accessible object.</returns>
		protected override AccessibleObject GetAccessibilityObjectById(int objectId)
		{
			// Looks up the child of the grid's accessible object at the given id.
			return this.AccessibilityObject.GetChild(objectId);
		}

		#endregion

		//-------------------------------------------------------------------
		#region ** BindingContextChanged
		protected override void OnBindingContextChanged(System.EventArgs e)
		{
			// The base handler runs first. The grid's own work is then skipped during
			// initialization, and also after Dispose has set Core to null.
			base.OnBindingContextChanged(e);
			if (this.InitializingFlag || this.Core == null)
				return;

			if (this.hasPendingDataBinding)
			{
				// The pending flag is cleared before anything else, so a re-entrant binding
				// context change cannot repeat this path.
				this.hasPendingDataBinding = false;
				// The flag is raised around SetAutoGenerateColumns(true) and lowered straight
				// after, before autosizing and the new-row sync.
				this.InitializingFlag = true;
				this.Core.SetAutoGenerateColumns(this, true);

				this.InitializingFlag = false;
				// Columns are autosized to the freshly bound data only when AutoResize is on.
				// InitializeGrid sets AutoResize to false by default.
				if (this.AutoResize)
					this.AutoSizeCols();
				// The new-row sync, scroll update and repaint happen only when UpdateCount is zero
				// or less and an AddNewHandler exists.
				if (this.UpdateCount <= 0 &&
					this.AddNewHandler != null)
				{
					this.AddNewHandler.SyncNewRow();
					this.UpdateScrollSizes();
					Invalidate();
				}
				// Returning here keeps the second branch from also calling SetAutoGenerateColumns
				// with false in the same call.
				return;
			}
			// For later binding context changes with a DataSource set, a non-null BindingContext
			// and outside design mode, the core is refreshed with auto-generation set to false.
			if (this.DataSource != null &&
				this.BindingContext != null &&
				!this.DesignMode)
			{
				this.Core.SetAutoGenerateColumns(this, false);
			}
		}
		#endregion

		//-------------------------------------------------------------------
		#region ** autosize
		protected override Size DefaultSize
		{
			// A new grid is 240 by 150 pixels unless it is sized otherwise.
			get { return new Size(240, 150); }
		}
		#endregion

		//-------------------------------------------------------------------
		#region ** OnGridChanged Event
		/// <summary>
		/// Occurs when the grid or its contents change.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "GridChanged", "Fires when the grid or its contents change.")]
		public event GridChangedEventHandler GridChanged
		{
			// The add and remove accessors only maintain the list. The matching raise method for
			// this event does not appear in this document.
			add { GridChangedSubscribers = (GridChangedEventHandler)Delegate.Combine(GridChangedSubscribers, value); }
			remove { GridChangedSubscribers = (GridChangedEventHandler)Delegate.Remove(GridChangedSubscribers, value); }
		}
		#endregion

		//------------------------------------------------
		#region ** OnBeforeMouseDown
		/// <summary>
		/// Raises the <see cref="BeforeMouseDown" /> event.
		/// </summary>
		/// <param name="e">An <see cref="BeforeMouseDownEventArgs" /> that contains the event data.</param>
		protected internal virtual void OnBeforeMouseDown(BeforeMouseDownEventArgs e)
		{
			// Handlers receive the args object by reference, so anything they change on it is
			// visible to the grid code that raised the event.
			if (beforeMouseDownHandler != null)
			{
				beforeMouseDownHandler(this, e);
			}
		}
		/// <summary>
		/// Occurs before the MouseDown event is handled by the grid.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "BeforeMouseDown", "Fires before the MouseDown event is handled by the grid.")]
		public event BeforeMouseDownEventHandler BeforeMouseDown
		{
			add { beforeMouseDownHandler = (BeforeMouseDownEventHandler)Delegate.Combine(beforeMouseDownHandler, value); }
			remove { beforeMouseDownHandler = (BeforeMouseDownEventHandler)Delegate.Remove(beforeMouseDownHandler, value); }
		}
		#endregion

		//------------------------------------------------
		#region ** OnBeforeDoubleClick
		/// <summary>
		/// Raises the <see cref="BeforeDoubleClick" /> event.
		/// </summary>
		/// <param name="e">An <see cref="BeforeMouseDownEventArgs" /> that contains the event data.</param>
		protected internal virtual void OnBeforeDoubleClick(BeforeMouseDownEventArgs e)
		{
			if (beforeDoubleClickHandler != null)
			{
				this.beforeDoubleClickHandler(this, e);
			}
		}
		/// <summary>
		/// Occurs before the DoubleClick event is handled by the grid.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "BeforeDoubleClick", "Fires before the DoubleClick event is handled by the grid.")]
		public event BeforeMouseDownEventHandler BeforeDoubleClick
		{
			add { beforeDoubleClickHandler = (BeforeMouseDownEventHandler)Delegate.Combine(beforeDoubleClickHandler, value); }
			remove { beforeDoubleClickHandler = (BeforeMouseDownEventHandler)Delegate.Remove(beforeDoubleClickHandler, value); }
		}
		#endregion

		//------------------------------------------------
		#region ** onBeforeDragRow
		/// <summary>
		/// Occurs when the user starts dragging a row.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "BeforeDragRow", "Fires when the user starts dragging a row.")]
		public event DragRowColEventHandler BeforeDragRow
		{
			// Start of the row drag sequence: BeforeDragRow, then DraggingRow, then AfterDragRow,
			// each one backed by its own field.
			add { beforeDragRowHandler = (DragRowColEventHandler)Delegate.Combine(this.beforeDragRowHandler, value); }
			remove { beforeDragRowHandler = (DragRowColEventHandler)Delegate.Remove(this.beforeDragRowHandler, value); }
		}
		protected internal virtual void OnBeforeDragRow(DragRowColEventArgs e)
		{
			if (this.beforeDragRowHandler != null)
			{
				this.beforeDragRowHandler(this, e);
			}
		}
		#endregion

		//------------------------------------------------
		#region ** OnDraggingRow
		/// <summary>
		/// Occurs as the user drags a row to a new position.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "DraggingRow", "Fires as the user drags a row to a new position.")]
		public event DragRowColEventHandler DraggingRow
		{
			add { draggingRowHandler = (DragRowColEventHandler)Delegate.Combine(this.draggingRowHandler, value); }
			remove { draggingRowHandler = (DragRowColEventHandler)Delegate.Remove(this.draggingRowHandler, value); }
		}
		/// <summary>
		/// Raised as a row drag proceeds. The method does nothing when no subscriber is attached.
		/// </summary>
		protected internal virtual void OnDraggingRow(DragRowColEventArgs e)
		{
			if (draggingRowHandler != null)
				draggingRowHandler(this, e);
		}
		#endregion

		//------------------------------------------------
		#region ** OnAfterDragRow
		/// <summary>
		/// Occurs after the user finishes dragging a row.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "AfterDragRow", "Fires after the user finishes dragging a row.")]
		public event DragRowColEventHandler AfterDragRow
		{
			add { afterDragRowHandler = (DragRowColEventHandler)Delegate.Combine(this.afterDragRowHandler, value); }
			remove { afterDragRowHandler = (DragRowColEventHandler)Delegate.Remove(this.afterDragRowHandler, value); }
		}
		/// <summary>
		/// Raised when a row drag ends, with its own handler list separate from the other two drag
		/// row events.
		/// </summary>
		protected internal virtual void OnAfterDragRow(DragRowColEventArgs e)
		{
			if (this.afterDragRowHandler != null)
				this.afterDragRowHandler(this, e);
		}
		#endregion

		//------------------------------------------------
		#region ** onBeforeDragColumn
		/// <summary>
		/// Raised when the user starts dragging a column.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "BeforeDragColumn", "Fires when the user starts dragging a column.")]
		public event DragRowColEventHandler BeforeDragColumn
		{
			// The column drag events mirror the row drag events, with separate handler fields and
			// the same DragRowColEventArgs type.
			add { beforeDragColumnHandler = (DragRowColEventHandler)Delegate.Combine(this.beforeDragColumnHandler, value); }
			remove { beforeDragColumnHandler = (DragRowColEventHandler)Delegate.Remove(this.beforeDragColumnHandler, value); }
		}
		protected internal virtual void OnBeforeDragColumn(DragRowColEventArgs e)
		{
			if (beforeDragColumnHandler != null)
				beforeDragColumnHandler(this, e);
		}
		#endregion

		//------------------------------------------------
		#region ** OnDraggingColumn
		/// <summary>
		/// Raised as the user drags a column to a new position.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "DraggingColumn", "Fires as the user drags a column to a new position.")]
		public event DragRowColEventHandler DraggingColumn
		{
			add { draggingColumnHandler = (DragRowColEventHandler)Delegate.Combine(draggingColumnHandler, value); }
			remove { draggingColumnHandler = (DragRowColEventHandler)Delegate.Remove(draggingColumnHandler, value); }
		}
		/// <summary>
		/// Raised as a column drag proceeds. The method does nothing when no subscriber is
		/// attached.
		/// </summary>
		protected internal virtual void OnDraggingColumn(DragRowColEventArgs e)
		{
			if (this.draggingColumnHandler != null)
				this.draggingColumnHandler(this, e);
		}
		#endregion

		//------------------------------------------------
		#region ** OnAfterDragColumn
		/// <summary>
		/// Raised after the user finishes dragging a column.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "AfterDragColumn", "Fires after the user finishes dragging a column.")]
		public event DragRowColEventHandler AfterDragColumn
		{
			add { this.afterDragColumnHandler = (DragRowColEventHandler)Delegate.Combine(afterDragColumnHandler, value); }
			remove { afterDragColumnHandler = (DragRowColEventHandler)Delegate.Remove(afterDragColumnHandler, value); }
		}
		/// <summary>
		/// Raised when a column drag ends. The method does nothing when no subscriber is attached.
		/// </summary>
		protected internal virtual void OnAfterDragColumn(DragRowColEventArgs e)
		{
			if (afterDragColumnHandler != null)
				this.afterDragColumnHandler(this, e);
		}
		#endregion

		//------------------------------------------------
		/// <summary>
		/// Occurs before a column is sorted by a click on a column header.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "BeforeSort", "Fires before a column is sorted by a click on a column header.")]
		public event SortColEventHandler BeforeSort
		{
			add { beforeSortHandler = (SortColEventHandler)Delegate.Combine(beforeSortHandler, value); }
			remove { beforeSortHandler = (SortColEventHandler)Delegate.Remove(beforeSortHandler, value); }
		}
		/// <summary>
		/// The sort events carry SortColEventArgs. They are declared outside any region but follow
		/// the same null-checked raise pattern as the others.
		/// </summary>
		protected internal virtual void OnBeforeSort(SortColEventArgs e)
		{
			if (this.beforeSortHandler != null)
				this.beforeSortHandler(this, e);
		}

		//------------------------------------------------
		/// <summary>
		/// Occurs after a column is sorted by a click on a column header.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "AfterSort", "Fires after a column is sorted by a click on a column header.")]
		public event SortColEventHandler AfterSort
		{
			add { afterSortHandler = (SortColEventHandler)Delegate.Combine(afterSortHandler, value); }
			remove { afterSortHandler = (SortColEventHandler)Delegate.Remove(afterSortHandler, value); }
		}
		/// <summary>
		/// Raised after a header-click sort. The method does nothing when no subscriber is
		/// attached.
		/// </summary>
		protected internal virtual void OnAfterSort(SortColEventArgs e)
		{
			if (this.afterSortHandler != null)
				this.afterSortHandler(this, e);
		}

		//------------------------------------------------
		#region ** OnBeforeAutosizeRow
		/// <summary>
		/// Occurs before a row is automatically resized by a double-click on a row header.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "BeforeAutosizeRow", "Fires before a row is automatically resized by a double-click on a row header.")]
		public event RowColEventHandler BeforeAutosizeRow
		{
			add { this.beforeAutosizeRowHandler = (RowColEventHandler)Delegate.Combine(beforeAutosizeRowHandler, value); }
			remove { this.beforeAutosizeRowHandler = (RowColEventHandler)Delegate.Remove(beforeAutosizeRowHandler,value); }
		}
		/// <summary>
		/// Autosize events for rows and for columns keep separate lists, so a subscriber to one is
		/// never called for the other.
		/// </summary>
		protected internal virtual void OnBeforeAutosizeRow(RowColEventArgs e)
		{
			if (this.beforeAutosizeRowHandler != null)
				this.beforeAutosizeRowHandler(this, e);
		}
		#endregion

		//------------------------------------------------
		#region ** OnBeforeAutosizeColumn
		/// <summary>
		/// Occurs before a column is automatically resized by a double-click on a column header.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "BeforeAutosizeColumn", "Fires before a column is automatically resized by a double-click on a column header.")]
		public event RowColEventHandler BeforeAutosizeColumn
		{
			add { this.beforeAutosizeColumnHandler = (RowColEventHandler)Delegate.Combine(beforeAutosizeColumnHandler, value); }
			remove { beforeAutosizeColumnHandler = (RowColEventHandler)Delegate.Remove(beforeAutosizeColumnHandler, value); }
		}
		/// <summary>
		/// Raised before a column is autosized. The method does nothing when no subscriber is
		/// attached.
		/// </summary>
		protected internal virtual void OnBeforeAutosizeColumn(RowColEventArgs e)
		{
			if (beforeAutosizeColumnHandler != null)
				beforeAutosizeColumnHandler(this, e);
		}
		#endregion

		//------------------------------------------------
		/// <summary>
		/// Fires before a row is resized by dragging the row header.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "BeforeResizeRow", "Fires before a row is resized by dragging the row header.")]
		public event RowColEventHandler BeforeResizeRow
		{
			add { beforeResizeRowHandler = (RowColEventHandler)Delegate.Combine(beforeResizeRowHandler, value); }
			remove { beforeResizeRowHandler = (RowColEventHandler)Delegate.Remove(beforeResizeRowHandler, value); }
		}
		/// <summary>
		/// The resize events come in before and after pairs for rows and for columns, each backed
		/// by its own field declared among the fields above.
		/// </summary>
		protected internal virtual void OnBeforeResizeRow(RowColEventArgs e)
		{
			if (beforeResizeRowHandler != null)
			{
				beforeResizeRowHandler(this, e);
			}
		}


		//------------------------------------------------
		/// <summary>
		/// Occurs after a row is resized by dragging the row header.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "AfterResizeRow", "Fires after a row is resized by dragging the row header.")]
		public event RowColEventHandler AfterResizeRow
		{
			add { afterResizeRowHandler = (RowColEventHandler)Delegate.Combine(afterResizeRowHandler, value); }
			remove { afterResizeRowHandler = (RowColEventHandler)Delegate.Remove(afterResizeRowHandler, value); }
		}
		/// <summary>
		/// Raised after a row resize. The method does nothing when no subscriber is attached.
		/// </summary>
		protected internal virtual void OnAfterResizeRow(RowColEventArgs e)
		{
			if (afterResizeRowHandler != null)
			{
				afterResizeRowHandler(this, e);
			}
		}

		//------------------------------------------------
		/// <summary>
		/// Occurs before a column is resized by dragging the column header.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "BeforeResizeColumn", "Fires before a column is resized by dragging the column header.")]
		public event RowColEventHandler BeforeResizeColumn
		{
			add { beforeResizeColumnHandler = (RowColEventHandler)Delegate.Combine(beforeResizeColumnHandler, value); }
			remove { beforeResizeColumnHandler = (RowColEventHandler)Delegate.Remove(beforeResizeColumnHandler, value); }
		}
		/// <summary>
		/// Raised before a column resize. The method does nothing when no subscriber is attached.
		/// </summary>
		protected internal virtual void OnBeforeResizeColumn(RowColEventArgs e)
		{
			if (beforeResizeColumnHandler != null)
				beforeResizeColumnHandler(this, e);
		}

		//------------------------------------------------
		/// <summary>
		/// Fires after a column is resized by dragging the column header.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "AfterResizeColumn", "Fires after a column is resized by dragging the column header.")]
		public event RowColEventHandler AfterResizeColumn
		{
			add { this.afterResizeColumnHandler = (RowColEventHandler)Delegate.Combine(this.afterResizeColumnHandler, value); }
			remove { this.afterResizeColumnHandler = (RowColEventHandler)Delegate.Remove(this.afterResizeColumnHandler, value); }
		}
		protected internal virtual void OnAfterResizeColumn(RowColEventArgs e)
		{
			// Like every raise method in this class, this invokes the handler list directly and
			// passes the grid as the sender.
			if (afterResizeColumnHandler != null)
				afterResizeColumnHandler(this, e);
		}
	}
}
