using System;
using System.Collections;
using System.Collections.Generic;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using System.Linq;
using System.Windows;
using Windows.Foundation;
using Windows.UI.Xaml.Input;
using Windows.UI.Core;
using System.ComponentModel;
using Windows.Devices.Input;
using System.Reflection;

namespace C1.Xaml.Schedule
{
	/// <summary>
	/// Represents the visual control that prepares the surface for covering by <see cref="CoverElement"/>.
	/// </summary>
	[TemplatePart(Name = "PART_ElementsCanvas", Type = typeof(Canvas))]
	public partial class CoverElementsPane : Control, ICoverElementsPane
	{
		const double DEFAULT_COVER_ELEMENT_SIZE = 36;
		#region Fields
		/// <summary>
		/// Identifies the PaneName attached property.
		/// </summary>
		public static readonly DependencyProperty PaneNameProperty = DependencyProperty.
			RegisterAttached("PaneName", typeof(string), typeof(CoverElementsPane), new PropertyMetadata(null));
		/// <summary>
		/// Identifies the Orientation attached property.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.
			RegisterAttached("Orientation", typeof(object), typeof(CoverElementsPane), new PropertyMetadata(null));

		/// <summary>
		/// Identifies the CoverElementsSize dependency property.
		/// </summary>
		public static readonly DependencyProperty CoverElementsSizeProperty = DependencyProperty.
			Register("CoverElementsSize", typeof(double), typeof(CoverElementsPane), new PropertyMetadata(DEFAULT_COVER_ELEMENT_SIZE));

		/// <summary>
		/// Identifies the CoverElementsMargin dependency property.
		/// </summary>
		public static readonly DependencyProperty CoverElementsMarginProperty = DependencyProperty.
			Register("CoverElementsMargin", typeof(double), typeof(CoverElementsPane), new PropertyMetadata(5d));

		/// <summary>
		/// Identifies the CoverElementsOverflow attached property.
		/// </summary>
		public static readonly DependencyProperty CoverElementsOverflowProperty = DependencyProperty.
			RegisterAttached("CoverElementsOverflow", typeof(bool), typeof(CoverElementsPane), new PropertyMetadata(false));
		/// <summary>
		/// Identifies the <see cref="IsDragDropDisabled"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsDragDropDisabledProperty = DependencyProperty.
			Register("IsDragDropDisabled", typeof(bool), typeof(CoverElementsPane), new PropertyMetadata(false));
		/// <summary>
		/// Identifies the <see cref="Owner"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty OwnerProperty = DependencyProperty.
			Register("Owner", typeof(object), typeof(CoverElementsPane), new PropertyMetadata(null));

		private static Vector HorzVector = new Vector(1, 0);
		private static Vector VertVector = new Vector(0, 1);
		private static double VertDragLimit = 4;
		private static double HorzDragLimit = 4;
		private Canvas _elementsCanvas;
		private ICoverPaneHostControl _hostControl;
		private ICoverPaneHost _host;
		private readonly CoverElementCollection _dataCoverElements;
		private double _chunkBreakingAngle;
		private bool _extendOnOverflow;
		private object _contentKind;
		private SizingType _sizingType;
		private readonly Dictionary<FrameworkElement, FrameworkElement> _overflowElementsCache;
		private readonly CoveredElementsCollection _coveredElements;
		private CoverPaneChunkActionEnum _activeCoverElementAction;
		private CoverElement _coverElementInAction;
		private bool _isProcessMouseMoveInAction;
		private CoreCursor _cachedCursor;
		private CoreCursor _moveCursor;
		private bool _isDirty;
		private Point _lastPoint;
		private bool _tryStartDraging;
		private List<FrameworkElement> _hostElementsList;
		[CLSCompliant(false)]
		protected bool _needSort;
		[CLSCompliant(false)]
		protected DateTime _lastStart;
		[CLSCompliant(false)]
		protected bool _isAboutToUnload;
		internal static Point probePoint = new Point(2, 2);
		private bool _leftButtonDown;
		private DateTime _lastTime;
		#endregion Fields

		#region Public Properties
		/// <summary>
		/// Gets or sets whether a drag-n-drop action is disabled.
		/// </summary>
		public bool IsDragDropDisabled
		{
			get => (bool)GetValue(IsDragDropDisabledProperty);
			set => SetValue(IsDragDropDisabledProperty, value);
		}

		/// <summary>
		/// Gets or sets an arbitrary object value that can be used to store <see cref="CoverElementsPane"/>-specific information.
		/// </summary>
		[DefaultValue(null)]
		public object Owner { get => GetValue(OwnerProperty); set => SetValue(OwnerProperty, value); }
		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Returns the value of the <see cref="PaneNameProperty"/> attached property for a specified <see cref="FrameworkElement"/>.
		/// </summary>
		/// <param name="element">The element from which the property value is read.</param>
		/// <returns>The value of the <see cref="PaneNameProperty"/> attached property for the specified <see cref="FrameworkElement"/>.</returns>
		public static string GetPaneName(FrameworkElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			return (string)element.GetValue(PaneNameProperty);
		}

		/// <summary>
		/// Sets the value of the <see cref="PaneNameProperty"/> attached property to a specified <see cref="FrameworkElement"/>.
		/// </summary>
		/// <param name="element">The element to which the attached property is written.</param>
		/// <param name="value">The value to set.</param>
		public static void SetPaneName(FrameworkElement element, string value)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			element.SetValue(PaneNameProperty, value);
		}

		/// <summary>
		/// Returns the value of the <see cref="OrientationProperty"/> attached property for a specified <see cref="FrameworkElement"/>.
		/// </summary>
		/// <param name="element">The element from which the property value is read.</param>
		/// <returns>The value of the <see cref="OrientationProperty"/> attached property for the specified <see cref="FrameworkElement"/>.</returns>
		public static object GetOrientation(FrameworkElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			object value = element.ReadLocalValue(OrientationProperty);
			if (value is string)
			{
				string val = (string)value;
				if (val == "Horizontal")
				{
					value = Orientation.Horizontal;
				}
				if (val == "Vertical")
				{
					value = Orientation.Vertical;
				}
			}
			return value as Orientation?;
		}

		/// <summary>
		/// Sets the value of the <see cref="OrientationProperty"/> attached property to a specified <see cref="FrameworkElement"/>.
		/// </summary>
		/// <param name="element">The element to which the attached property is written.</param>
		/// <param name="value">The value to set.</param>
		public static void SetOrientation(FrameworkElement element, object value)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			element.SetValue(OrientationProperty, value);
		}

		/// <summary>
		/// Returns the value of the <see cref="CoverElementsOverflowProperty"/> attached property for a specified <see cref="FrameworkElement"/>.
		/// </summary>
		/// <param name="element">The element from which the property value is read.</param>
		/// <returns>The value of the <see cref="CoverElementsOverflowProperty"/> attached property for the specified <see cref="FrameworkElement"/>.</returns>
		public static bool GetCoverElementsOverflow(FrameworkElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			return (bool)element.GetValue(CoverElementsOverflowProperty);
		}

		/// <summary>
		/// Sets the value of the <see cref="CoverElementsOverflowProperty"/> attached property to a specified <see cref="FrameworkElement"/>.
		/// </summary>
		/// <param name="element">The element to which the attached property is written.</param>
		/// <param name="value">The value to set.</param>
		public static void SetCoverElementsOverflow(FrameworkElement element, bool value)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			element.SetValue(CoverElementsOverflowProperty, value);
		}

		/// <summary>
		/// When overridden in a derived class, this method is invoked whenever application code 
		/// or internal processes (such as a rebuilding layout pass) call ApplyTemplate().
		/// </summary>
		protected override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			AttachToHost();
		}

		internal Canvas ElementsCanvas
		{
			get { return _elementsCanvas ?? (_elementsCanvas = GetTemplateChild("PART_ElementsCanvas") as Canvas); }
		}

		internal CoreCursor Cursor
		{
			get => this.GetCursor();
			set => this.SetCursor(value);
		}
		#endregion Properties

		#region Protected Methods

		/// <summary>
		/// Gets or sets a type of content of the given pane.
		/// </summary>
		public virtual object ContentKind { get => _contentKind; set => _contentKind = value; }

		/// <summary>
		/// Gets or sets the type of sizing covered elements in a cover pane.
		/// </summary>
		[DefaultValue(SizingType.Fixed)]
		public SizingType SizingType { get => _sizingType; set => _sizingType = value; }

		/// <summary>
		/// Gets data in the form of a collection of CoverElements.
		/// </summary>
		/// <value>The control's CoverElements collection.</value>
		public CoverElementCollection DataCoverElements
		{
			get { return _dataCoverElements; }
		}

		/// <summary>
		/// Gets or sets the angle between two covering elements that defines when a new chunk will start drawing.
		/// </summary>
		[DefaultValue(10d)]
		public double ChunkBreakingAngle
		{
			get { return _chunkBreakingAngle; }
			set { _chunkBreakingAngle = Math.Abs(value); }
		}
		/// <summary>
		/// Gets or sets a value indicating whether to extend overflowed cover element elements or divide it to parts.
		/// </summary>
		[DefaultValue(false)]
		public bool ExtendOnOverflow
		{
			get { return _extendOnOverflow; }
			set { _extendOnOverflow = value; }
		}
		/// <summary>
		/// Gets or sets a margin between cover elements.
		/// </summary>
		public double CoverElementsMargin
		{
			get => (double)GetValue(CoverElementsMarginProperty);
			set => SetValue(CoverElementsMarginProperty, value);
		}
		/// <summary>
		/// Gets or sets the size of the cover element.
		/// Setting the value to <see langword="double.NaN"/> causes the value of
		/// this property to be ignored on a keep <see cref="GetMinElementSize"/> value. 
		/// </summary>
		public double CoverElementsSize
		{
			get => (double)GetValue(CoverElementsSizeProperty);
			set => SetValue(CoverElementsSizeProperty, value);
		}
		#endregion Public Methods

		#region Internal Properties
		internal ICoverPaneHost Host
		{
			get
			{
				ValidateHost();
				return _host;
			}
		}
		internal ICoverPaneHostControl HostControl
		{
			get
			{
				ValidateHost();
				return _hostControl;
			}
		}
		#endregion Internal Properties

		#region Private and Internal Methods

		private ICoverPaneHost GetHost()
		{
			if (Parent == null)
			{
				return null;
			}
			try
			{
				_hostControl = VTreeHelper.GetParentOfType(this, typeof(ICoverPaneHostControl)) as ICoverPaneHostControl;
				var host = DataContext as ICoverPaneHost;
				if (host == null && _hostControl != null)
				{
					host = _hostControl.GetDefaultHost();
				}
				return host;
			}
			catch
			{
				return null;
			}
		}
		private void ValidateHost()
		{
			var host = GetHost();
			if (_host != null &&
			(host == null || !(host is Control) && _hostControl == null))
			{
				CoverElementsPane_Unloaded(null, null);
			}
		}
		/// <summary>
		/// Called before the PointerMoved event occurs.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnPointerMoved(PointerRoutedEventArgs e)
		{
			base.OnPointerMoved(e);
			if (IsDragDropDisabled || Host == null)
			{
				return;
			}
			var point = e.GetCurrentPoint(this).Position;
			if (InCoverElementAction)
			{
				// Moves of up to 4 px on both axes since the last processed point are ignored,
				// which keeps tiny jitter from driving the host action.
				if (Math.Abs(point.X - _lastPoint.X) <= HorzDragLimit && Math.Abs(point.Y - _lastPoint.Y) <= VertDragLimit)
				{
					return;
				}
				_lastPoint = point;
				_tryStartDraging = false;
				// Validity is tested in host-control coordinates, matching the coordinates later
				// passed to ProcessDataObjectAction.
				var probePoint = e.GetCurrentPoint((UIElement)HostControl).Position;
				if (!Host.IsValidDragPoint(probePoint, this, _activeCoverElementAction))
				{
					// A move that leaves the valid area may become an external drag; the local
					// action is then cancelled so the host owns the object.
					if (_activeCoverElementAction == CoverPaneChunkActionEnum.Move && Host.CheckForExternalDragging(e, _coverElementInAction.DataObject))
					{
						((ICoverElementsPane)this).CancelDataObjectAction();
						return;
					}
					// The cursor in effect before the "no" cursor is saved once, so repeated
					// invalid moves do not overwrite it with the "no" cursor itself.
					if (_cachedCursor == null)
					{
						_cachedCursor = Cursor;
						Cursor = new CoreCursor(CoreCursorType.UniversalNo, 5);
					}
				}
				else
				{
					if (_cachedCursor == null)
					{
						if (_activeCoverElementAction == CoverPaneChunkActionEnum.Move)
						{
							Cursor = _moveCursor;
						}
					}
					else
					{
						Cursor = _cachedCursor;
						_cachedCursor = null;
					}
				}
				ProcessMouseMoveInAction(e);
			}
			else
			{
				var origSource = e.OriginalSource;
				// Moves whose source is a TextBox or one of its base types are skipped, leaving
				// their cursors alone.
				if (origSource == null || origSource.GetType().GetTypeInfo().IsAssignableFrom(typeof(TextBox).GetTypeInfo()))
					return;
				var chunk = VTreeHelper.GetParentOfType((DependencyObject)origSource, typeof(CoverElementChunk), this) as CoverElementChunk;
				if (chunk != null)
				{
					CoreCursor cursor = null;
					var hitpoint = e.GetCurrentPoint(chunk).Position;
					var act = chunk.GetMouseAction(hitpoint, out cursor);
					if (act != CoverPaneChunkActionEnum.None)
					{

						//workaround for defect in Cursor in touch mode
						if (e.Pointer.PointerDeviceType == PointerDeviceType.Touch && (chunk).DataContext is IntervalAppointment)
						{
							var appChunk = VTreeHelper.GetChildOfType(chunk, typeof(IntervalAppointmentPresenter)) as IntervalAppointmentPresenter;
							if (appChunk != null && !appChunk.IsSelected)
							{
								return;
							}
						}
						Cursor = cursor;

						if (!_leftButtonDown)
							return;

						// Still within 4 px of the press: the action target is recorded and
						// capture taken, but dragging only starts once the pointer moves further,
						// so a plain tap stays a tap.
						if (Math.Abs(point.X - _lastPoint.X) <= HorzDragLimit && Math.Abs(point.Y - _lastPoint.Y) <= VertDragLimit)
						{
							_coverElementInAction = chunk.Owner;
							_activeCoverElementAction = act;
							Capture(e.Pointer);
							_tryStartDraging = true;
							return;
						}
						_lastPoint = point;
						_coverElementInAction = chunk.Owner;
						_activeCoverElementAction = act;
						Capture(e.Pointer);
						ProcessMouseMoveInAction(e);
						return;
					}
				}
				// Reached when the pointer is over no chunk or the chunk reports no action;
				// clearing restores the default cursor.
				Cursor = null;
			}
		}
		/// <summary>
		/// Called before the PointerPressed event occurs.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnPointerPressed(PointerRoutedEventArgs e)
		{
			var ptime = DateTime.Now;
			Point point = e.GetCurrentPoint(this).Position;
			_leftButtonDown = false;
			var deltax = _lastPoint.X - point.X;
			var deltay = _lastPoint.Y - point.Y;
			// A second press within 400 ms and 2 px (squared distance 4, e.g. dx 1, dy 1) of the
			// previous one is left unhandled and does not arm a drag, so double-tap handling
			// further up the tree still sees it.
			if (ptime.Subtract(_lastTime).TotalMilliseconds <= 400 && ((deltax * deltax + deltay * deltay) <= 4))
			{
				base.OnPointerPressed(e);
			}
			else
			{
				// A first press is marked handled, focuses the host control and captures the
				// pointer so later moves and the release arrive here even outside the pane.
				e.Handled = true;
				base.OnPointerPressed(e);
				if (HostControl != null && HostControl is Control &&
					!(HostControl as Control).HasFocus())
				{
					(HostControl as Control).Focus();
				}
				_leftButtonDown = true;
				Capture(e.Pointer);
			}
			_lastTime = ptime;
			_lastPoint = point;
		}
		/// <summary>
		/// Called before the PointerReleased event occurs.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnPointerReleased(PointerRoutedEventArgs e)
		{
			// Capture is released first so a return below cannot leave the pointer captured.
			ReleaseCaptures();
			base.OnPointerReleased(e);
			if (!InCoverElementAction || IsDragDropDisabled)
			{
				return;
			}
			try
			{
				// Only process tap; do not do drag
				var point = e.GetCurrentPoint(this).Position;
				// A release near the press with the drag never started is a tap: the pending
				// action is cancelled instead of finished.
				if (this._tryStartDraging && Math.Abs(point.X - _lastPoint.X) <= HorzDragLimit && Math.Abs(point.Y - _lastPoint.Y) <= VertDragLimit)
				{
					((ICoverElementsPane)this).CancelDataObjectAction();
					return;
				}
				ProcessMouseMoveInAction(e, true);
			}
			finally
			{
				_coverElementInAction = null;
				_activeCoverElementAction = CoverPaneChunkActionEnum.None;
			}
		}

		private void ProcessMouseMoveInAction(PointerRoutedEventArgs e, bool finish = false)
		{
			// Guards against re-entry while the host is processing an action, since host work can
			// raise further pointer events.
			if (_isProcessMouseMoveInAction || IsDragDropDisabled)
			{
				return;
			}
			if (_coverElementInAction == null)
			{
				this.ReleaseCaptures();
				return;
			}
			_isProcessMouseMoveInAction = true;
			try
			{
				var point = e.GetCurrentPoint((UIElement)_hostControl).Position;
				// For vertical resizing the point is shifted left by the first chunk's
				// resize-thumb margin before going to the host.
				if (Cursor != null && Cursor.Type == (CoreCursorType.SizeNorthSouth))
				{
					point = new Point(point.X - _coverElementInAction.Chunks[0].ResizeThumbLeftMargin, point.Y);
				}
				_host.ProcessDataObjectAction(this, _coverElementInAction.DataObject, _activeCoverElementAction, point, finish, e.Pointer);
			}
			finally
			{
				_isProcessMouseMoveInAction = false;
			}
		}

		private bool InCoverElementAction { get { return _coverElementInAction != null; } }

		void ICoverElementsPane.ContinueDataObjectAction(object dataObject, ICoverElementsPane oldPane, ICoverElementsPane newPane, Windows.UI.Xaml.Input.Pointer pointer)
		{
			// Hands an action in progress from one pane to another: the new pane inherits cursor,
			// target and action, and the old pane drops its copy of the data object and rebuilds
			// without it.
			var oldcep = (CoverElementsPane)oldPane;
			var newcep = (CoverElementsPane)newPane;
			newcep.Cursor = oldcep.Cursor;
			newcep._coverElementInAction = oldcep._coverElementInAction;
			newcep._tryStartDraging = false;
			newcep._activeCoverElementAction = oldcep._activeCoverElementAction;
			oldPane.FinishDataObjectAction();
			if (oldcep.DataCoverElements.Contains(dataObject))
			{
				var elemDel = oldcep.DataCoverElements[dataObject];
				oldcep.DataCoverElements.Remove(dataObject);
				oldPane.CoveredElements.ClearLanes();
				elemDel.CoveredElements.Clear();
				oldcep.RebuildUI();
			}
			// The pointer is captured by the new pane so the rest of the gesture reaches it.
			newcep.Capture(pointer);
		}

		CoveredElementsCollection ICoverElementsPane.CoveredElements { get { return _coveredElements; } }

		string ICoverElementsPane.PaneName { get { return Name; } }

		object ICoverElementsPane.ContentKind { get { return ContentKind; } }

		object ICoverElementsPane.Owner { get { return Owner; } set { Owner = value; } }

		UIElement ICoverElementsPane.CoordinatesRoot { get { return this; } }

		bool ICoverElementsPane.IsDirty
		{
			get { return _isDirty; }
			set { _isDirty = value; }
		}

		void ICoverElementsPane.SetData(System.Collections.Generic.IList<KeyValuePair<object, IList<FrameworkElement>>> data)
		{
			// Without template, parent, host or host elements, or when the canvas and host control
			// share no visual ancestor, data is not applied; the pane is only marked dirty for a
			// later retry.
			if (ElementsCanvas == null || Parent == null || Host == null ||
				_hostElementsList == null || _hostElementsList.Count == 0 || ElementsCanvas.FindCommonVisualAncestor((FrameworkElement)_hostControl) == null)
			{
				_isDirty = true;
				return;
			}
			// Overflow flags set by the previous layout are cleared before the new data is laid
			// out.
			ClearOverflowElementsCache();
			ClearCoveredElementsCache();
			_dataCoverElements.Clear();
			int n;
			if (data != null)
			{

				n = data.Count;
				for (var i = 0; i < n; i++)
				{
					var p = data[i];
					if (p.Key != null && p.Value != null && p.Value.Count > 0)
					{
						var coverElement = GetCoverElement(p.Key);
						coverElement.AddCoveredElements(this, p.Value);
						// An element that covers nothing is skipped; later entries are still
						// loaded.
						if (coverElement.CoveredElements.Count == 0)
						{
							continue;
						}
						_dataCoverElements.Add(coverElement);
					}
				}
			}
			RebuildUI();
			n = _coveredElements.Count;
			for (var i = 0; i < n; i++)
			{
				var el = _coveredElements[i].Owner;
				// Size changes of covered cells mark the pane dirty and ask the host for a
				// refresh, because draw rectangles depend on cell bounds.
				el.SizeChanged += el_SizeChanged;
			}
		}

		void ICoverElementsPane.UpdateObjectUI(object dataObject, IList<FrameworkElement> coveredElements)
		{
			if (dataObject == null)
			{
				return;
			}
			// Lanes are cleared first so the next rebuild recomputes them; an unchanged object
			// returns without a rebuild.
			_coveredElements.ClearLanes();
			CoverElement coverElement;
			if (_dataCoverElements.Contains(dataObject))
			{
				coverElement = _dataCoverElements[dataObject];
				if (coverElement.CoveredElements.IsEqualCollection(coveredElements))
				{
					return;
				}
				coverElement.CoveredElements.Clear();
				coverElement.AddCoveredElements(this, coveredElements);
				if (coverElement.CoveredElements.Count == 0)
				{
					_dataCoverElements.Remove(dataObject);
				}
			}
			else
			{
				coverElement = GetCoverElement(dataObject);
				coverElement.AddCoveredElements(this, coveredElements);
				if (coverElement.CoveredElements.Count == 0)
				{
					return;
				}
				_dataCoverElements.Add(coverElement);
			}
			RebuildUI();
		}

		System.Collections.IList ICoverElementsPane.GetChunksDataContexts()
		{
			List<object> dataContexts = new List<object>();
			var n1 = _dataCoverElements.Count;
			for (var i1 = 0; i1 < n1; i1++)
			{
				var chunks = _dataCoverElements[i1].Chunks;
				var n2 = chunks.Count;
				for (var i2 = 0; i2 < n2; i2++)
				{
					var dc = ((FrameworkElement)chunks[i2]).DataContext;
					if (dc != null)
					{
						dataContexts.Add(dc);
					}
				}
			}
			return dataContexts;
		}

		void ICoverElementsPane.FinishDataObjectAction()
		{
			ReleaseCaptures();
			_cachedCursor = null;
			Cursor = null;
			_coverElementInAction = null;
			_activeCoverElementAction = CoverPaneChunkActionEnum.None;
			_tryStartDraging = false;
			_isDirty = true;
		}

		void ICoverElementsPane.CancelDataObjectAction()
		{
			if (InCoverElementAction)
			{
				_host.CancelDataObjectAction(_coverElementInAction.DataObject);
				((ICoverElementsPane)this).FinishDataObjectAction();
			}
			_tryStartDraging = false;
			_isDirty = true;
		}

		bool ICoverElementsPane.IsPaneElement(FrameworkElement element)
		{
			var orientation = (Orientation?)CoverElementsPane.GetOrientation(element);
			if (!orientation.HasValue)
			{
				return false;
			}
			return IsPaneElementInternal(element);
		}
		void ICoverElementsPane.UpdateHostElements()
		{
			_hostElementsList.Clear();
			_lastStart = DateTime.MinValue;
			_needSort = false;
		}
		List<FrameworkElement> ICoverElementsPane.HostElementsList
		{
			get
			{
				// The list is filled lazily from every registered pane at once; an empty list
				// triggers collection for all of them.
				if (_hostElementsList.Count == 0 && Host != null)
				{
					var panes = _host.GetRegisteredPanes();
					var n = panes.Count;
					var list = new List<CoverElementsPane>();
					for (var i = 0; i < n; i++)
					{
						var cep = panes[i] as CoverElementsPane;
						if (cep != null)
							list.Add(cep);
					}
					CollectHostElementsForPanes(GetHosts(), list);
					n = list.Count;
					for (var i = 0; i < n; i++)
					{
						if (list[i]._needSort)
						{
							// Only panes that set _needSort have their host elements sorted.
							list[i]._hostElementsList.Sort(ElementWithIntervalComparer.Default);
						}
					}
				}
				return _hostElementsList;
			}
		}

		private static void CollectHostElementsForPanes(FrameworkElement element, List<CoverElementsPane> panes)
		{
			// Hidden or non-hit-testable subtrees are not walked, so their cells never receive
			// cover elements.
			if (element == null || !element.IsHitTestVisible || element.Visibility != Visibility.Visible)
			{
				return;
			}
			// An element with an Orientation value is a host cell and is not searched further;
			// elements without one are walked into.
			if (((Orientation?)GetOrientation(element)).HasValue)
			{
				for (var i = 0; i < panes.Count; i++)
				{
					var pane = panes[i];
					if (pane.IsPaneElementInternal(element))
					{
						pane._hostElementsList.Add(element);
						// The pane that accepted a cell moves to the front so neighbouring cells,
						// which likely belong to the same pane, are tested against it first.
						if (i > 0)
						{
							panes.RemoveAt(i);
							panes.Insert(0, pane);
						}
						break;
					}
					// A pane whose transform failed is dropped from the search for the rest of the
					// walk.
					if (pane._isAboutToUnload)
					{
						panes.RemoveAt(i);
						i--;
					}
				}
			}
			else
			{
				var n = VisualTreeHelper.GetChildrenCount(element);
				for (var i = 0; i < n; i++)
				{
					CollectHostElementsForPanes(VisualTreeHelper.GetChild(element, i) as FrameworkElement, panes);
				}
			}

		}

		private static void CollectHostElementsForPanes(IList<DependencyObject> hostElements, List<CoverElementsPane> panes)
		{
			for (var j = 0; j < hostElements.Count; j++)
			{
				var hostElement = hostElements[j] as FrameworkElement;
				if (hostElement != null && hostElement.IsHitTestVisible &&
					panes[0].IsHostElementInternal(hostElement))
				{
					CollectHostElementsForPanes(hostElement, panes);
				}
			}
		}

		/// <summary>
		/// Gets the <see cref="CoverElement"/> object to which the data object is bind to.
		/// This method is called from the SetData method foreach data object.
		/// </summary>
		/// <param name="dataObject">A data object to be processed.</param>
		/// <returns>An instance of <see cref="CoverElement"/>.</returns>
		protected virtual CoverElement GetCoverElement(object dataObject)
		{
			return new CoverElement(dataObject);
		}

		/// <summary>
		/// Checks that the <paramref name="element"/> belongs to the pane tree ierarchy.
		/// This method determine pane host bounds.
		/// </summary>
		/// <param name="element">An element to be examined.</param>
		/// <returns><see langword="true"/> if element belongs to the pane, in other cases <see langword="false"/>.</returns>
		protected virtual bool IsPaneElementInternal(FrameworkElement element)
		{
			var name = GetPaneName(element);
			// A cell with a non-empty PaneName belongs only to the pane of that Name; an unnamed
			// cell may belong to any pane that geometrically contains it.
			if (!string.IsNullOrEmpty(name) && !name.Equals(Name))
			{
				return false;
			}
			var canvas = ElementsCanvas;
			try
			{
				// The cell counts as inside the pane when its point (2, 2) maps inside the canvas
				// bounds, edges included.
				var point = element.TransformToVisual(canvas).Transform(probePoint);
				if (point.X < 0 || point.X > canvas.ActualWidth || point.Y < 0 || point.Y > canvas.ActualHeight)
				{
					return false;
				}
			}
			catch
			{
				_isAboutToUnload = true;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Retrieves and returns an enumerator for a collection of hosts.
		/// This method is called from IsPaneElement method before verify that it is valid host element
		/// by call to the IsHostElementInternal method.
		/// </summary>
		/// <returns>An enumerator for a collection of DependencyObject host elements.</returns>
		protected virtual IList<DependencyObject> GetHosts()
		{
			IList<DependencyObject> hosts = new List<DependencyObject>();
			if (_hostControl is ICoverPaneHost)
			{
				hosts.Add((DependencyObject)_hostControl);
			}
			else
			{
				VTreeHelper.GetChildrenOfType((DependencyObject)_hostControl, typeof(ICoverPaneHost), ref hosts);
			}
			return hosts;
		}

		/// <summary>
		/// A last predicate before accepting a host element in host elements collection. 
		/// </summary>
		/// <param name="element">hosts element for verifing</param>
		/// <returns>return a <see langword="true"/> if the specified element is valid host element, 
		/// in other cases return <see langword="false"/>. 
		/// </returns>
		protected virtual bool IsHostElementInternal(FrameworkElement element)
		{
			return true;
		}

		/// <summary>
		/// Returns a lane size for a given covered element and taking in account the sizing policy
		/// as well as the already used space.
		/// </summary>
		/// <param name="sizingType">The sizing type.</param>
		/// <param name="dataContext">The data context of the element.</param>
		/// <param name="availableSpace">The remained available space.</param>
		/// <param name="totalLanes">The total lanes.</param>
		/// <returns>The value of the lane size for the given element. </returns>
		protected virtual double GetLaneSize(SizingType sizingType, object dataContext, double availableSpace, int totalLanes)
		{
			double size = double.NaN;
			if (sizingType == SizingType.Proportional)
			{
				// Proportional splits the space evenly, e.g. 100 px over 4 lanes gives 25 px each;
				// zero lanes divides by zero.
				size = availableSpace / totalLanes;
			}
			else
			{
				// ExtendedSingle fills the whole space only with one lane or fewer; otherwise it
				// falls back to the fixed minimum size.
				if (sizingType == SizingType.ExtendedSingle && totalLanes <= 1)
				{
					size = availableSpace;
				}
				if (double.IsNaN(size))
				{
					size = GetMinElementSize();
				}
			}
			return size;
		}
		internal double GetMinElementSize()
		{
			// NaN CoverElementsSize means the 36 px default is used.
			if (!double.IsNaN(this.CoverElementsSize))
			{
				return (double)CoverElementsSize;
			}
			return DEFAULT_COVER_ELEMENT_SIZE;
		}

		#endregion Protected Methods

		#region Private Methods

		private void ReleaseCaptures()
		{
			ReleasePointerCaptures();
			_leftButtonDown = false;
		}
		private void Capture(Windows.UI.Xaml.Input.Pointer pointer)
		{
			CancelDirectManipulations();
			CapturePointer(pointer);
		}

		private void ClearOverflowElementsCache()
		{
			foreach (var val in _overflowElementsCache.Keys)
			{
				SetCoverElementsOverflow(val, false);
			}
			_overflowElementsCache.Clear();
		}

		private void RebuildUI()
		{
			try
			{
				_dataCoverElements.CalculateUI();
				CalculateDrawRects();
				DrawElements();
				_isDirty = false;
			}
			catch (ArgumentException)
			{ // No data was set yet
			}
		}

		private void CalculateDrawRects()
		{
			var coverElementsMargin = CoverElementsMargin;
			var nc = _dataCoverElements.Count;
			for (var i = 0; i < nc; i++)
			{
				var chunks = _dataCoverElements[i].Chunks;
				var v = chunks.Count;
				for (int j = 0; j < v; j++)
				{
					var chunk = chunks[j];
					var drawRect = chunk.TunnelBoundRect;
					var orientation = chunk.Orientation;
					if (orientation == Orientation.Vertical)
					{
						// The margin is kept free at the far edge: with a 100 px cell, margin 5
						// and 3 fixed 36 px lanes, lane 2 starts at 72 px and ends past the 95 px
						// limit.
						double laneWidth = GetLaneSize(_sizingType, ((FrameworkElement)chunk).DataContext, chunk.TunnelBoundRect.Width - coverElementsMargin, chunk.CoveredElements.TotalLanes);
						drawRect.X += laneWidth * chunk.Lane;
						drawRect.Width = Math.Max(laneWidth, 0);
					}
					else
					{
						double laneHeight = GetLaneSize(_sizingType, ((FrameworkElement)chunk).DataContext, chunk.TunnelBoundRect.Height - coverElementsMargin, chunk.CoveredElements.TotalLanes);
						drawRect.Y += laneHeight * chunk.Lane;
						drawRect.Height = Math.Max(laneHeight, 0);
					}
					chunk.DrawRect = drawRect;
				}
			}
			// Proportional lanes always fit their cell, so the overflow handling below is skipped.
			if (this.SizingType == SizingType.Proportional)
			{
				return;
			}
			if (_extendOnOverflow)
			{
				DoExtendOnOverflow();
				return;
			}
			for (int num = 0; num < nc; num++)
			{
				var coverElement = _dataCoverElements[num];
				var chunks = coverElement.Chunks;
				// Chunks are walked backwards because a chunk may be removed or replaced by
				// several at its index.
				for (var c = chunks.Count - 1; c >= 0; c--)
				{
					var chunk = chunks[c];
					var drawRect = chunk.DrawRect;
					var orientation = chunk.Orientation;
					// Despite its name, isVertOrient is true for horizontal chunks, whose lanes
					// stack downward and may overflow at the bottom.
					var isVertOrient = orientation.Value == Orientation.Horizontal;
					var sectors = new List<KeyValuePair<int, int>>();
					var hasUnbound = false;
					var startUnbound = -1;
					var coveredElements = chunk.CoveredElements;
					var n = coveredElements.Count;
					for (int e = 0; e < n; e++)
					{
						var covered = coveredElements[e].Owner;
						var bounds = GetRefBounds(covered);

						// Horizontal chunks overflow below a cell's bottom less the margin;
						// vertical chunks overflow past the cell's right edge, without margin.
						bool gedOverflow = isVertOrient ?
							drawRect.Bottom > (bounds.Bottom - coverElementsMargin) :
							drawRect.Right > bounds.Right;

						if (gedOverflow)
						{
							hasUnbound = true;
							if (startUnbound >= 0)
							{
								// Each run of cells that still fit becomes a sector; overflowing
								// cells are left out and remembered for the overflow flag.
								sectors.Add(new KeyValuePair<int, int>(startUnbound, e - 1));
								startUnbound = -1;
							}
							_overflowElementsCache[covered] = covered;
						}
						else if (startUnbound < 0)
						{
							startUnbound = e;
						}
					}
					if (!hasUnbound)
					{
						continue;
					}
					if (startUnbound >= 0)
					{
						// A trailing run uses n as its end; it is clamped to the last index below.
						sectors.Add(new KeyValuePair<int, int>(startUnbound, n));
					}
					if (sectors.Count == 0)
					{
						// When every covered cell overflows, the chunk is dropped and nothing of
						// it is drawn.
						chunks.RemoveAt(c);
					}
					else
					{
						var newChunks = new List<CoverElementChunk>(sectors.Count);
						foreach (var sector in sectors)
						{
							var begin = Math.Min(sector.Key, coveredElements.Count - 1);
							var end = Math.Min(sector.Value, coveredElements.Count - 1);
							var newChunk = new CoverElementChunk();
							newChunk.Orientation = chunk.Orientation;
							newChunk.Lane = chunk.Lane;
							// Each new chunk spans only its sector's cells, keeping the lane
							// offset of the original draw rectangle across the other axis.
							var sectoredChunkBounds = new Rect(GetStartRefPoint(coveredElements[begin].Owner), GetEndRefPoint(coveredElements[end].Owner));
							if (isVertOrient)
							{
								newChunk.DrawRect = new Rect(
									new Point(sectoredChunkBounds.X, drawRect.Y),
									new Point(sectoredChunkBounds.Right, drawRect.Bottom));
							}
							else
							{
								newChunk.DrawRect = new Rect(
									new Point(drawRect.X, sectoredChunkBounds.Y),
									new Point(drawRect.Right, sectoredChunkBounds.Bottom));
							}

							for (int j = begin; j <= end; j++)
							{
								newChunk.CoveredElements.Add(coveredElements[j]);
								coveredElements[j].AddLane();
							}
							newChunks.Add(newChunk);
						}
						int newPos = c;
						chunks.RemoveAt(newPos);
						foreach (var newChunk in newChunks)
						{
							chunks.Insert(newPos, newChunk);
							// New chunks are inserted at the old chunk's position in order and
							// initialised with the owner data object.
							newChunk.InitUIandData(coverElement.DataObject, this);
							newPos++;
						}
					}
				}
			}
			// The overflow flag is set on every overflowing cell after all chunks are processed,
			// so each appears once in the cache.
			foreach (var val in _overflowElementsCache.Keys)
			{
				SetCoverElementsOverflow(val, true);
			}
		}
		private void DoExtendOnOverflow()
		{
			var coverElementsMargin = CoverElementsMargin;
			var n = _dataCoverElements.Count;
			var maxRequiredHeight = 0d;
			var maxRequiredWidth = 0d;
			for (int k1 = 0; k1 < n; k1++)
			{
				var chunks = _dataCoverElements[k1].Chunks;
				for (var c = chunks.Count - 1; c >= 0; c--)
				{
					var chunk = chunks[c];
					var drawRect = chunk.DrawRect;
					var coveredElements = chunk.CoveredElements;
					var n1 = coveredElements.Count;
					if (chunk.Orientation.Value == Orientation.Horizontal)
					{
						for (int i = 0; i < n1; i++)
						{
							var bounds = GetRefBounds(coveredElements[i].Owner);
							if (drawRect.Bottom > (bounds.Bottom - coverElementsMargin))
							{
								// The required height is the overflowing chunk's bottom measured
								// from the cell's top plus the margin, e.g. bottom 130, top 80,
								// margin 5 gives 55.
								maxRequiredHeight = Math.Max(drawRect.Bottom - bounds.Top + coverElementsMargin, maxRequiredHeight);
							}
						}
					}
					else
					{
						for (int i = 0; i < n1; i++)
						{
							var bounds = GetRefBounds(coveredElements[i].Owner);
							if (drawRect.Right > bounds.Right)
							{
								maxRequiredWidth = Math.Max(drawRect.Right - bounds.Left + coverElementsMargin, maxRequiredWidth);
							}
						}
					}
				}
			}
			if (maxRequiredHeight > 0)
			{
				// One maximum is applied as MinHeight to every smaller covered cell of the pane,
				// so all cells grow to the same size.
				for (int j = 0; j < n; j++)
				{
					var coveredElements = _dataCoverElements[j].CoveredElements;
					for (var ik = coveredElements.Count - 1; ik >= 0; ik--)
					{
						var covered = coveredElements[ik].Owner;
						if (covered.ActualHeight < maxRequiredHeight)
						{
							covered.MinHeight = maxRequiredHeight;
						}
					}
				}
			}
			if (maxRequiredWidth > 0)
			{
				for (int j = 0; j < n; j++)
				{
					var coveredElements = _dataCoverElements[j].CoveredElements;
					for (var ik = coveredElements.Count - 1; ik >= 0; ik--)
					{
						var covered = coveredElements[ik].Owner;
						if (covered.ActualWidth < maxRequiredWidth)
						{
							covered.MinWidth = maxRequiredWidth;
						}
					}
				}
			}
		}

		private void DrawElements()
		{
			var elements = ElementsCanvas.Children;
			// Children are cleared and re-added in chunk order; each chunk is sized and positioned
			// from its DrawRect.
			lock (elements)
			{
				try
				{
					elements.Clear();
				}
				catch (NullReferenceException) // if no template applyed
				{
					return;
				}
				var n1 = _dataCoverElements.Count;
				for (var i1 = 0; i1 < n1; i1++)
				{
					var chunks = _dataCoverElements[i1].Chunks;
					var n2 = chunks.Count;
					for (var i2 = 0; i2 < n2; i2++)
					{
						var chunk = chunks[i2];
						var r = chunk.DrawRect;
						chunk.Width = r.Width;
						chunk.Height = r.Height;
						Canvas.SetTop(chunk, r.Top);
						Canvas.SetLeft(chunk, r.Left);
						elements.Add(chunk);
					}
				}
			}
		}

		internal Point GetStartRefPoint(FrameworkElement element)
		{
			// Start and end points exclude a Border's thickness, so chunks are measured against
			// the cell's inner area.
			var tohost = element.TransformToVisual(ElementsCanvas);
			double offsetX = 0, offsetY = 0;
			var border = element as Border;
			if (border != null)
			{
				offsetX += border.BorderThickness.Left;
				offsetY += border.BorderThickness.Top;
			}
			var point = tohost.Transform(new Point(offsetX, offsetY));
			return point;
		}
		internal Point GetEndRefPoint(FrameworkElement element)
		{
			var tohost = element.TransformToVisual(ElementsCanvas);
			double width = element.ActualWidth;
			double height = element.ActualHeight;
			var border = element as Border;
			if (border != null)
			{
				width -= border.BorderThickness.Right;
				height -= border.BorderThickness.Bottom;
			}
			var point = tohost.Transform(new Point(width, height));
			return point;
		}
		internal Rect GetRefBounds(FrameworkElement element)
		{
			var tohost = element.TransformToVisual(ElementsCanvas);
			double offsetX = 0, offsetY = 0;
			double width = element.ActualWidth;
			double height = element.ActualHeight;
			var border = element as Border;
			if (border != null)
			{
				offsetX += border.BorderThickness.Left;
				offsetY += border.BorderThickness.Top;
				width -= (offsetX + border.BorderThickness.Right);
				height -= (offsetY + border.BorderThickness.Bottom);
			}
			var rectBounds = tohost.TransformBounds(new Rect(offsetX, offsetY, width, height));
			return rectBounds;
		}

		internal Orientation? GetVectorOrientation(Vector vect)
		{
			// The vertical test runs first, so a vector within the angle of both axes counts as
			// vertical; beyond both angles there is no orientation.
			if (Math.Abs(Vector.AngleBetween(vect, VertVector)) <= this.ChunkBreakingAngle)
			{
				return Orientation.Vertical;
			}
			if (Math.Abs(Vector.AngleBetween(vect, HorzVector)) <= this.ChunkBreakingAngle)
			{
				return Orientation.Horizontal;
			}
			return null;
		}

		private void scheduler_TemplateChanged(object sender, EventArgs e)
		{
			ValidateHost();
		}

		private void el_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (Host != null)
			{
				_isDirty = true;
				_host.RequestRefresh(this);
			}
		}

		private void al(object s, RoutedEventArgs e)
		{
			AttachToHost();
		}
		#endregion Private Methods
	}
}
