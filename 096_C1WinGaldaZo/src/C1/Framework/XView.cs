using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Security.Permissions;

namespace C1.Framework
{
	#region [XView]

	/// <summary>
	/// Represents the control that displays another element.
	/// </summary>
	[ToolboxItem(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]	
	public class XView : ScrollableControl
	{
		#region [Fields]
		// visual element that should be displayed
		private ScrollableElementHolder _elementHolder;
		// element that should handle keyboard
		private Element _elementFocus = null;
		// element that mouse pointer is currently captured by
		private Element _elementCapture = null;
		// enabled element that currently holds the mouse
		private Element _elementHold = null;
		// element that current mouse pointer is over
		private Element _elementHover = null; 
		private bool _hoverState;
		private bool _handleFocus;
		private AutoSizeMode _autoSizeMode;
		private bool _showFocusRect;
		private bool _showToolTips;
		private SmoothingMode _smoothingMode;
		private TextRenderingHint _textRenderingHint;
		private int _territoryCount;
		private DeferredInvalidator _invalidator;
		private ToolTip _toolTip;
		#endregion

		public XView()
		{
			_elementHolder = new ScrollableElementHolder(this);
			_invalidator = new DeferredInvalidator(this);
			_showFocusRect = true;
		}

		#region [Properties]

		/// <summary>
		/// Gets or sets the element displayed by this control.
		/// </summary>
		[DefaultValue(null)]
		internal Element Element
		{
			get { return _elementHolder.Element; }
			set
			{
				if (_elementHolder.Element != value)
				{
					// Children are hidden before the swap so the outgoing element stops showing;
					// the edit is ended, then all element references are dropped so none still
					// points into the old tree.
					_elementHolder.SetChildVisibility(-1);
					_elementHolder.Element = value;
					if (_elementFocus != null && _elementFocus.IsEditing)
					{
						_elementFocus.EndEdit(false);
					}
					_elementCapture = null;
					_elementHold = null;
					_elementFocus = null;
					_elementHover = null;
					PerformElementAutoSize();
					EnsureCursor();
					// Scrolling resets to the origin because an offset kept from the previous
					// element can fall outside the new element's extent.
					ScrollPosition = Point.Empty;
					Invalidate();
				}
			}
		}

		[DefaultValue(AutoSizeMode.None)]
		internal AutoSizeMode AutoSizeElement
		{
			get
			{
				return _autoSizeMode;
			}
			set
			{
				if (_autoSizeMode != value)
				{
					_autoSizeMode = value;
					PerformElementAutoSize();
				}
			}
		}

		/// <summary>
		/// Gets or sets a flag indicating whether a focus rectangle is drawn around the focused element.
		/// </summary>
		[DefaultValue(true)]
		internal bool ShowFocusRectangle
		{
			get
			{
				return _showFocusRect;
			}
			set
			{
				if (_showFocusRect != value)
				{
					_showFocusRect = value;
					if (_elementFocus != null)
					{
						// Only the focused element carries a focus frame, so only its bounds need
						// repainting when the flag changes.
						InvalidateElementCore(_elementFocus);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a flag indicating whether tool-tips should be shown or not.
		/// </summary>
		[DefaultValue(false)]
		internal bool ShowToolTips
		{
			get
			{
				return _showToolTips;
			}
			set
			{	
				if (_showToolTips != value)
				{
					_showToolTips = value;
					// Turning tooltips off releases the component; the ToolTip getter creates a
					// fresh one on the next request.
					if (!_showToolTips && _toolTip != null)
					{
						_toolTip.RemoveAll();
						_toolTip.Dispose();
						_toolTip = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of the smoothing.
		/// </summary>
		[DefaultValue(SmoothingMode.Default)]
		internal SmoothingMode SmoothingMode
		{
			get { return _smoothingMode; }
			set { _smoothingMode = value; }
		}

		/// <summary>
		/// Gets or sets the text rendering hint.
		/// </summary>
		[DefaultValue(TextRenderingHint.SystemDefault)]
		internal TextRenderingHint TextRenderingHint
		{
			get { return _textRenderingHint; }
			set { _textRenderingHint = value; }
		}

		/// <summary>
		/// Gets the control components.
		/// </summary>
		internal virtual ICollection Components
		{
			get
			{
				return null;
			}
		}
		#endregion

		public new Graphics CreateGraphics()
		{
			Graphics g = base.CreateGraphics();
			g.SmoothingMode = SmoothingMode;
			g.TextRenderingHint = TextRenderingHint;
			return g;
		}

		#region [InValidate]

		/// <summary>
		/// Invalidates the specified element.
		/// </summary>
		/// <param name="element">The element.</param>
		internal void InvalidateElementCore(Element element)
		{
			// While _territoryCount is above zero, requests are dropped; EndInvalidation repaints
			// the whole control once the count returns to zero.
			if (element != null
				&& Element != null
				&& _territoryCount <= 0)
			{
				if (element.ShouldInvalidate())
				{
					Invalidate();
				}
				else
				{
					Rectangle chr = GetElementBounds(element);
					// Complex geometry can paint past the element bounds, so the invalidated area
					// grows by 4 pixels, e.g. 100x20 becomes 104x24.
					if (element.StyleInternal.HasComplexGeometry)
					{
						chr.Width += 4;
						chr.Height += 4;
					}
					Invalidate(chr);
				}
			}
		}

		/// <summary>
		/// Invalidates the specified element, deferring the invalidation while the owning form is active.
		/// </summary>
		/// <param name="element">The element.</param>
		internal void InvalidateElement(Element element)
		{
			if (_invalidator != null && !IsDisposed && !DesignMode)
			{
				Form form = TopLevelControl as Form;
				// While the owning form is active, invalidations are queued in the deferred
				// invalidator rather than applied at once; otherwise they go straight through.
				if (form != null && !form.IsDisposed && Form.ActiveForm == form)
				{
					_invalidator.Add(element);
					return;
				}
			}
			InvalidateElementCore(element);
		}

		/// <summary>
		/// Suspends invalidation.
		/// </summary>
		internal void BeginInvalidation()
		{
			_territoryCount++;
		}

		/// <summary>
		/// Resumes invalidation and repaints the control when it is no longer suspended.
		/// </summary>
		internal void EndInvalidation()
		{
			_territoryCount--;
			// Begin and End calls must pair up; an unmatched End makes the count negative, and
			// nothing repaints until it climbs back to zero.
			if (_territoryCount == 0)
			{
				Invalidate();
			}
		}

		#endregion

		#region [Coordinate translations]

		/// <summary>
		/// Retrieves element's bounds for given element.
		/// </summary>
		/// <param name="element">Element to retrieve bounds for.</param>
		/// <returns>Element's bounds.</returns>
		internal Rectangle GetElementBounds(Element element)
		{
			return GetElementBounds(element, false, false);
		}

		/// <summary>
		/// Retrieves element's bounds for given element.
		/// </summary>
		/// <param name="element">Element to retrieve bounds for.</param>
		/// <param name="contentBounds">true to get only content bounds. false otherwise.</param>
		/// <param name="absoluteBounds">true to get absolute element's bounds.</param>
		/// <returns>Element's bounds.</returns>
		internal Rectangle GetElementBounds(Element element, bool contentBounds, bool absoluteBounds)
		{
			Rectangle chr = element.GetBounds(null, contentBounds, absoluteBounds);
			Point chl = ScrollPosition;
			// An element that reaches past the frozen extent on an axis is shifted by the scroll
			// offset on that axis. One wholly inside the frozen band keeps its place.
			if (chl != Point.Empty)
			{
				Point chp = GetFrozenExtents();
				if (chr.Right > chp.X)
				{
					chr.X += chl.X;
				}
				if (chr.Bottom > chp.Y)
				{
					chr.Y += chl.Y;
				}
				if (IsElementScrollable(element))
				{
					// Scrollable elements are clipped to the scrollable rectangle so their bounds
					// never reach into the frozen band.
					chr.Intersect(ScrollableRectangle);
				}
			}
			return chr;
		}

		internal bool IsElementScrollable(Element element)
		{
			bool scrollable = false;
			Element ownerElement = Element;
			if (ownerElement != null)
			{
				Point fizPoint = ownerElement.GetFreezeExtents();
				// With no frozen extents, this returns false for every element.
				if (fizPoint != Point.Empty)
				{
					Rectangle chuRect = element.GetRelativeBounds(ownerElement);
					// An element counts as scrollable only when it starts past the frozen extent
					// on both axes.
					scrollable = chuRect.X >= fizPoint.X && chuRect.Y >= fizPoint.Y;
				}
			}
			return scrollable;
		}

		/// <summary>
		/// Returns the element located under the current mouse pointer position.
		/// </summary>
		internal Element HitTest()
		{
			Point pt = PointToClient(Control.MousePosition);
			return HitTest(pt);
		}

		/// <summary>
		/// Returns the element located at the given client point.
		/// </summary>
		/// <param name="pt">Point in client coordinates.</param>
		internal Element HitTest(Point pt)
		{
			if (Element == null)
			{
				return null;
			}
			Point scroll = ScrollPosition;
			Point frozen = GetFrozenExtents();
			// Points past the frozen extent are moved by the scroll offset, the inverse of
			// GetElementBounds; points on the frozen band stay put. For example, with frozen
			// (50,20), scroll (-30,0) and a click at (80,10), the element sees (110,10).
			if (frozen != Point.Empty)
			{
				if (pt.X > frozen.X)
				{
					pt.Offset(-scroll.X, 0);
				}
				if (pt.Y > frozen.Y)
				{
					pt.Offset(0, -scroll.Y);
				}
			}
			else
			{
				pt.Offset(-scroll.X, -scroll.Y);
			}
			return Element.HitTest(pt);
		}
		#endregion

		#region [Miscelaneous helpers]

		internal bool SetFocusedElement(Element item)
		{
			if (item != null)
			{
				// An element that is not focusable stops the request outright, even if a parent
				// could take focus.
				if (!item.IsFocusable())
				{
					return false;
				}
				// move up to the nearest element able to receive focus
				while (item != null && (!item.IsVisible() || !item.IsEnabled || !item.IsSelectable()))
				{
					item = item.ParentElement;
				}
				if (item == null)
				{
					return false;
				}
			}
			if (_elementFocus != item)
			{
				if (_elementFocus != null)
				{
					// notify ourselfes
					CancelEventArgs canceler = new CancelEventArgs();
					// The current element may veto the change; when validation cancels, focus does
					// not move and false is returned.
					_elementFocus.OnValidating(canceler);
					if (canceler.Cancel)
					{
						return false;
					}
					// Validating handlers may clear focus again, so the field is checked once more
					// before Validated.
					if (_elementFocus != null)
					{
						_elementFocus.OnValidated(EventArgs.Empty);
					}
				}

				// perform job - change focus
				Element old = _elementFocus;
				_elementFocus = item;
				if (old != null)
				{
					old.OnFocusChanged(EventArgs.Empty);
					InvalidateElementCore(old);
				}

				if (_elementFocus != null)
				{
					// HandleElementFocus is cleared during Focus() so OnGotFocus does not pick a
					// first element of its own while this call sets one; the flag is restored
					// afterwards.
					bool handle = HandleElementFocus;
					HandleElementFocus = false;

					// notify windows control
					Focus();
					HandleElementFocus = handle;

					// notify ourselfes
					if (_elementFocus != null)
					{
						_elementFocus.OnFocus(EventArgs.Empty);
						InvalidateElementCore(_elementFocus);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Gets the element that has the focus.
		/// </summary>
		internal Element FocusedElement
		{
			get
			{
				return _elementFocus;
			}
		}

		/// <summary>
		/// Ensures that given element is visible to end-user. Actually ensures visibility of element bounds.
		/// </summary>
		/// <param name="element">Element to ensure visibility for.</param>
		internal void EnsureElementVisible(Element element)
		{
			if (element != null)
			{
				// get target visible element bounds
				Rectangle chr = GetElementBounds(element);

				// ensure visibility
				ScrollIntoView(chr);
			}
		}

		#endregion

		#region [Scroll To]

		/// <summary>
		/// Scrolls the control so that the given point becomes visible.
		/// </summary>
		/// <param name="pt">Point to make visible.</param>
		public void ScrollIntoView(Point pt)
		{
			Rectangle chr = new Rectangle(pt, Size.Empty);
			ScrollIntoView(chr);
		}

		/// <summary>
		/// Scrolls the control so that the given rectangle becomes visible.
		/// </summary>
		/// <param name="r">Rectangle to make visible.</param>
		public void ScrollIntoView(Rectangle r)
		{
			if (Element == null)
			{
				return;
			}
			Rectangle chClient = ClientRectangle;
			bool scrollVertical = true;
			bool scrollHorizontal = true;
			Point frozen = GetFrozenExtents();
			if (frozen != Point.Empty)
			{
				if (r.Bottom > frozen.Y)
				{
					// A rectangle reaching past the frozen extent is fitted into the area beyond
					// it. One lying wholly in the frozen band does not scroll on that axis.
					chClient.Y = frozen.Y;
					chClient.Height -= frozen.Y;
				}
				else
				{
					scrollVertical = false;
				}
				if (r.Right > frozen.X)
				{
					chClient.X = frozen.X;
					chClient.Width -= frozen.X;
				}
				else
				{
					scrollHorizontal = false;
				}
			}
			Point delta = Point.Empty;
			if (scrollVertical)
			{
				// The bottom is aligned first and the top second, so a rectangle taller than the
				// view ends up showing its top edge.
				if (r.Bottom > chClient.Bottom)
				{
					delta.Y = chClient.Bottom - r.Bottom;
				}
				if (r.Top + delta.Y < chClient.Top)
				{
					delta.Y = chClient.Top - r.Top;
				}
			}
			if (scrollHorizontal)
			{
				if (r.Right > chClient.Right)
				{
					delta.X = chClient.Right - r.Right;
				}
				if (r.Left + delta.X < chClient.Left)
				{
					delta.X = chClient.Left - r.Left;
				}
			}
			if (delta != Point.Empty)
			{
				// The delta is relative to the current scroll position, so the position is added
				// before it is applied.
				delta.Offset(ScrollPosition);
				ScrollPosition = delta;
			}
		}

		#endregion

		#region [Frozen elements support]
		/// <summary>
		/// Returns extents of frozen cells on grid
		/// </summary>
		/// <returns>Point value indication horizontal and vertical extents.</returns>
		private Point GetFrozenExtents()
		{
			if (Element != null)
			{
				return Element.GetFreezeExtents();
			}
			return Point.Empty;
		}
		#endregion

		#region [Auto sizing support]
		private void PerformElementAutoSize()
		{
			if (Element != null)
			{
				switch (AutoSizeElement)
				{
					case AutoSizeMode.ResizeElementWidth:
						Element.SetPreferredWidth(ClientSize.Width);
						break;
					case AutoSizeMode.ResizeElementHeight:
						Element.SetPreferredHeight(ClientSize.Height);
						break;
					case AutoSizeMode.ResizeElementSize:
						Element.SetPreferredSize(ClientSize);
						break;
					default:
						break;
				}
			}
		}
		#endregion

		#region [ToolTip support]
		/// <summary>
		/// Gets the tool-tip component used by this control.
		/// </summary>
		internal ToolTip ToolTip
		{
			get
			{
				if (_toolTip == null)
				{
					_toolTip = new ToolTip();
				}
				return _toolTip;
			}
		}

		/// <summary>
		/// Updates tool-tip text pending on hover-ed element.
		/// </summary>
		internal void UpdateToolTipText()
		{
			if (ShowToolTips)
			{
				// determine tooltip text
				string text = String.Empty;
				for (Element item = _elementHover; item != null; item = item.ParentElement)
				{
					ToolTipElement ext = item as ToolTipElement;
					if (ext != null)
					{
						text = ext.GetToolTip();
						if (text != null && text.Length > 0)
						{
							break;
						}
					}
				}
				if (text == null)
				{
					text = String.Empty;
				}
				string old = _toolTip != null ? _toolTip.GetToolTip(this) : String.Empty;

				// set tooltip if different
				if (text != old)
				{
					ToolTip.SetToolTip(this, text);
				}
			}
		}
		#endregion

		#region [Freeze elements support]
		/// <summary>
		/// Repositions hosted controls of the elements.
		/// </summary>
		private void PositionCellElements()
		{
			for (int i = 0; i < Controls.Count; i++)
			{
				Control c = Controls[i];
				Element item = c.Tag as Element;
				if (item != null)
				{
					// Controls of elements that are hidden or hosted elsewhere are removed; i
					// steps back so the next control is not skipped after the removal.
					if (!item.IsVisible() || item.HostControl != this)
					{
						Controls.RemoveAt(i);
						i--;
					}
					else
					{
						if (c.Visible)
						{ 
							Rectangle chr = GetElementBounds(item, true, true);
							// When a control's cell shrinks below 2 pixels it is detached. If it
							// holds focus, it is moved off-screen instead so focus stays put.
							if (chr.Width < 2 || chr.Height < 2)
							{
								if (!c.ContainsFocus)
								{
									c.Parent = null;
								}
								else
								{
									chr = new Rectangle(-32000, -32000, 0, 0);
									c.Bounds = chr;
								}
							}
							else
							{
								c.Bounds = chr;
							}
						}
					}
				}
			}
		}

		private void PositionElements()
		{
			for (int i = 0; i < Controls.Count; i++)
			{
				Element item = Controls[i].Tag as Element;
				if (item != null)
				{
					if (!item.IsDisplayed() || item.HostControl != this)
					{
						Controls.RemoveAt(i);
						i--;
					}
				}
			}
		}
		#endregion

		#region [IDisposable implementation]
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing)
			{
				if (_toolTip != null)
				{
					_toolTip.RemoveAll();
					_toolTip.Dispose();
					_toolTip = null;
				}
			}
		}
		#endregion

		/// <summary>
		/// Gets or sets a flag indicating that focus should be supported by this instance.
		/// </summary>
		[DefaultValue(true)]
		internal bool HandleElementFocus
		{
			get { return _handleFocus; }
			set { _handleFocus = value; }
		}

		/// <summary>
		/// Determines whether the specified key is a regular input key.
		/// </summary>
		/// <param name="keyData">One of the <see cref="T:System.Windows.Forms.Keys"/> values.</param>
		/// <returns>
		/// true if the specified key is a regular input key; otherwise, false.
		/// </returns>
		protected override bool IsInputKey(Keys keyData)
		{
			if (!HandleElementFocus)
			{
				// When element focus is off, every key except Tab and Shift+Tab counts as input,
				// which leaves Tab to the form's own navigation.
				return keyData != Keys.Tab && keyData != (Keys.Shift | Keys.Tab);
			}
			// The focused element gets the first say over a key, ahead of the navigation keys.
			if (FocusedElement != null && FocusedElement.IsInputKey(keyData))
			{
				return true;
			}
			switch (keyData)
			{
				case Keys.Down:
				case Keys.Tab:
					return NavigateBy(true);
				case Keys.Up:
				case Keys.Shift | Keys.Tab:
					return NavigateBy(false);
				default:
					return base.IsInputKey(keyData);

			}
		}

		/// <summary>
		/// Performs navigation within element using given TAB-like key.
		/// </summary>
		/// <param name="forward">true to navigate forward; false to navigate backward.</param>
		/// <returns>true if navigation was performed. false otherwise.</returns>
		private bool NavigateBy(bool forward)
		{
			// check for focused element
			if (FocusedElement != null)
			{
				// try navigation within element first
				Element next = GetNextElement(FocusedElement, forward, true, false, false);
				if (next != null)
				{
					next.SetFocused();
					return true;
				}
				// allow TAB to traverse focusables
				if (Parent != null && Parent.SelectNextControl(this, forward, true, true, true) && !ContainsFocus)
				{
					return true;
				}
				// try navigation within element again, wrapping around
				next = GetNextElement(FocusedElement, forward, true, false, true);
				if (next != null)
				{
					next.SetFocused();
					return true;
				}
			}
			// do nothing otherwise
			return false;
		}

		internal virtual bool IsInputKey(Control ctl, Keys keyData)
		{
			return IsInputKey(keyData);
		}

		#region [GetNextTabStop]

		internal virtual Element GetNextElement(Element e, bool forward, bool tabStopOnly, bool nested, bool wrap)
		{
			Element next = null;
			if (e != null
				&& e.ParentElement != null
				&& e.ParentElement.HasChildren)
			{
				ElementCollection parent = e.ParentElement.ChildrenInternal;
				// The search covers only siblings of e; with no parent, or a parent without
				// children, the result is null.
				int index = parent.IndexOf(e);
				if (forward)
				{
					// search within this element's children
					if (nested && e.HasChildren)
					{
						next = FindNextElementForward(e.ChildrenInternal, 0, e.ChildrenInternal.Count - 1, tabStopOnly, nested);
					}
					// find element starting from this element
					if (next == null)
					{
						// When index is the last position, first goes past last, the loop body
						// never runs, and null comes back.
						next = FindNextElementForward(parent, index + 1, parent.Count - 1, tabStopOnly, nested);
					}
					// wrap to the elements before this one
					if (next == null)
					{
						if (wrap)
						{
							next = FindNextElementForward(parent, 0, index - 1, tabStopOnly, nested);
						}
					}
				}
				else
				{
					// search within this element's children from the end
					if (nested && e.HasChildren)
					{
						next = FindNextElementBackward(e.ChildrenInternal, e.ChildrenInternal.Count - 1, 0, tabStopOnly, nested);
					}
					if (next == null)
					{
						next = FindNextElementBackward(parent, index - 1, 0, tabStopOnly, nested);
					}
					// wrap to the elements after this one
					if (next == null)
					{
						if (wrap)
						{
							next = FindNextElementBackward(parent, parent.Count - 1, index + 1, tabStopOnly, nested);
						}
					}
				}
			}
			return next;
		}
		private static Element FindNextElementForward(ElementCollection elements, int first, int last, bool tabStopOnly, bool nested)
		{
			for (int i = first; i <= last; i++)
			{
				Element e = elements[i];
				if (e != null)
				{
					if (e.IsDisplayed() && e.IsAvailable() && e.IsSelectable())
					{
						if (!tabStopOnly || e.HasStyle(Style.TabStop))
						{
							return e;
						}
					}
					// Children are searched only when nested is true and the element itself was
					// not picked, depth first.
					if (nested && e.HasChildren)
					{
						e = FindNextElementForward(e.ChildrenInternal, 0, e.ChildrenInternal.Count - 1, tabStopOnly, nested);
						if (e != null)
						{
							return e;
						}
					}
				}
			}
			return null;
		}
		private static Element FindNextElementBackward(ElementCollection elements, int first, int last, bool tabStopOnly, bool nested)
		{
			for (int i = first; i >= last; i--)
			{
				Element e = elements[i];
				if (e != null)
				{
					if (e.IsDisplayed() && e.IsAvailable() && e.IsSelectable())
					{
						if (!tabStopOnly || e.HasStyle(Style.TabStop))
						{
							return e;
						}
					}
					if (nested && e.HasChildren)
					{
						e = FindNextElementBackward(e.ChildrenInternal, e.ChildrenInternal.Count - 1, 0, tabStopOnly, nested);
						if (e != null)
						{
							return e;
						}
					}
				}
			}
			return null;
		}
		#endregion

		#region [Events]

		protected override void OnGotFocus(EventArgs e)
		{
			if (HandleElementFocus)
			{
				if (FocusedElement == null && Element != null && Element.HasChildren)
				{
					// Despite its name, this flag is true when Shift is NOT held, so a plain focus
					// starts from the first child and Shift+Tab starts from the last.
					bool shift = (ModifierKeys & Keys.Shift) == 0;

					ElementCollection items = Element.ChildrenInternal;
					Element first = shift ? items[0] : items[items.Count - 1];
					// The first or last child is only a starting point; the nested search picks
					// the first tab-stop element after it.
					first = GetNextElement(first, shift, true, true, false);
					if (first != null)
					{
						SetFocusedElement(first);
					}
				}
				else if (FocusedElement != null)
				{
					// Coming back to the control, the element focused before receives OnFocus
					// again.
					FocusedElement.OnFocus(e);
					if (FocusedElement != null)
					{
						InvalidateElementCore(FocusedElement);
					}
				}
			}
			base.OnGotFocus(e);
		}

		protected override void OnLeave(EventArgs e)
		{
			SetFocusedElement(null);
			base.OnLeave(e);
		}

		protected override void OnValidating(CancelEventArgs e)
		{
			if (FocusedElement != null)
			{
				FocusedElement.OnValidating(e);
			}
			base.OnValidating(e);
		}

		protected override void OnValidated(EventArgs e)
		{
			if (FocusedElement != null)
			{
				FocusedElement.OnValidated(e);
			}
			base.OnValidated(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (_elementFocus != null)
			{
				_elementFocus.OnKeyDownInternal(e);
				// These handlers assume Element is set whenever an element has focus.
				if (Element.ShouldInvalidate())
				{
					Invalidate();
				}
			}
			if (!e.Handled)
			{
				base.OnKeyDown(e);
			}
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			if (_elementFocus != null)
			{
				_elementFocus.OnKeyUpInternal(e);
				if (Element.ShouldInvalidate())
				{
					Invalidate();
				}
			}
			if (!e.Handled)
			{
				base.OnKeyUp(e);
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (_elementFocus != null)
			{
				_elementFocus.OnKeyPress(e);
				if (Element.ShouldInvalidate())
				{
					Invalidate();
				}
			}
			if (!e.Handled)
			{
				base.OnKeyPress(e);
			}
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			Element target = HitTest();
			if (target != null && target.IsEnabled)
			{
				while (target != null)
				{
					// The wheel goes up the parent chain until an available element handles it.
					if (target.IsAvailable() && target.OnMouseWheelInternal(e))
					{
						return;
					}
					target = target.ParentElement;
				}
			}
			base.OnMouseWheel(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// While an element holds the capture, it receives every move, even when the pointer is
			// outside it.
			Element target = (_elementCapture == null) ? HitTest() : _elementCapture;
			if (target != null && target.IsEnabled)
			{
				target.OnMouseMoveInternal(e);
				if (Element.ShouldInvalidate())
				{
					Invalidate();
				}
			}
			EnsureState();
			base.OnMouseMove(e);
		}

		protected override void OnClick(EventArgs e)
		{
			if (_elementCapture != null)
			{
				Element target = HitTest();
				// A click reaches an element only when the button comes up over the same element
				// that took the press.
				if (target == _elementCapture && target.IsEnabled)
				{
					target.OnClickInternal(e);
					if (Element.ShouldInvalidate())
					{
						Invalidate();
					}
				}
			}
			base.OnClick(e);
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			Element target = HitTest();
			if (target != null && target.IsEnabled)
			{
				target.OnDoubleClickInternal(e);
				if (Element.ShouldInvalidate())
				{
					Invalidate();
				}
			}
			base.OnDoubleClick(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Element target = HitTest();
			if (target != null)
			{
				if (target.IsEnabled)
				{
					// In a control that cannot be selected, a press clears element focus rather
					// than moving it.
					bool focusable = GetStyle(ControlStyles.Selectable);
					if (focusable && !ContainsFocus && !DesignMode)
					{
						Focus();
					}
					_elementCapture = target;
					SetFocusedElement(focusable ? _elementCapture : null);
					if (_elementCapture != null)
					{
						_elementCapture.OnMouseDownInternal(e);
						if (Element.ShouldInvalidate())
						{
							Invalidate();
						}
					}
				}
				else if (_elementCapture == null && e.Button == MouseButtons.Right)
				{
					target.OnMouseDownInternal(e);
				}
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			Element target = (_elementCapture != null) ? _elementCapture : HitTest();
			if (target != null)
			{
				if (target.IsEnabled)
				{
					target.OnMouseUpInternal(e);
					// The element's handler can dispose this control, and then nothing after it
					// may run.
					if (IsDisposed)
					{
						return;
					}
					if (Element.ShouldInvalidate())
					{
						Invalidate();
					}
				}
				else if (_elementCapture == null && e.Button == MouseButtons.Right)
				{
					target.OnMouseUpInternal(e);
				}
			}
			_elementCapture = null;
			EnsureState();
			base.OnMouseUp(e);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			_hoverState = true;
			EnsureState();
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			// Hover ends only when the mouse has really left; the base here always returns false,
			// so every leave clears hover and capture.
			if (!IsMouseInsideXView())
			{
				_hoverState = false;
				CapturedElement = null;
			}
			EnsureState();
			base.OnMouseLeave(e);
		}

		protected virtual bool IsMouseInsideXView()
		{
			return false;
		}
		#endregion

		#region [Capture and Hover]
		internal Element CapturedElement
		{
			get { return _elementCapture; }
			set { _elementCapture = value; }
		}
		internal Element HoveredElement
		{
			get  { return _elementHover; }
		}
		#endregion

		#region [Mouse state handolig ]
		internal void EnsureState()
		{
			if (IsDisposed)
			{
				return;
			}
			Element hover = _hoverState ? HitTest() : null;
			Element active = _elementCapture;
			// Without a capture, the hold goes to the nearest enabled element at or above the
			// hovered one.
			if (active == null)
			{
				for (Element item = hover; item != null; item = item.ParentElement)
				{
					if (item.IsEnabled)
					{
						active = item;
						break;
					}
				}
			}
			// Leave is raised before enter, and both reach enabled elements only.
			if (hover != _elementHover)
			{
				if (_elementHover != null && _elementHover.IsEnabled)
				{
					_elementHover.OnMouseLeaveInternal(EventArgs.Empty);
				}
				_elementHover = hover;
				if (_elementHover != null && _elementHover.IsEnabled)
				{
					_elementHover.OnMouseEnterInternal(EventArgs.Empty);
				}
				UpdateToolTipText();
			}
			if (active != _elementHold)
			{
				if (_elementHold != null && _elementHold.IsEnabled)
				{
					_elementHold.OnMouseUnholdInternal(EventArgs.Empty);
				}
				_elementHold = active;
				if (_elementHold != null && _elementHold.IsEnabled)
				{
					_elementHold.OnMouseHoldInternal(EventArgs.Empty);
				}
				EnsureCursor();
			}
		}
		private void EnsureCursor()
		{
			Cursor cursor = null;
			// The cursor comes from the nearest ancestor with a cursor set; when none has one,
			// null is assigned.
			for (Element item = _elementHold; item != null; item = item.ParentElement)
			{
				Cursor c = item.StyleInternal.Cursor;
				if (c != null)
				{
					cursor = c;
					break;
				}
			}
			if (CursorInternal != cursor)
			{
				CursorInternal = cursor;
			}
		}
		#endregion

		#region [Drawing routines]

		protected override void OnPaint(PaintEventArgs e)
		{
			// Measuring and state updates come before drawing so the scroll size and hover match
			// the current layout.
			PerformElementAutoSize();
			e.Graphics.SmoothingMode = SmoothingMode;
			e.Graphics.TextRenderingHint = TextRenderingHint;
			if (Element != null)
			{
				_elementHolder.Measure(e.Graphics);

				EnsureState();

				// get client area
				Rectangle chClient = Element.GetContentBounds();
				chClient.Location = Point.Empty;
				ScrollSize = chClient.Size;
				Graphics chGraphics = e.Graphics;
				{
					Point chFrozen = GetFrozenExtents();
					// With frozen extents and a scroll offset, the element is drawn up to four
					// times, once per clip region: the fixed corner, the top band scrolled on X,
					// the left band scrolled on Y, and the rest scrolled on both axes.
					if (ScrollPosition != Point.Empty && chFrozen != Point.Empty)
					{
						// create proper client areas
						Region chClipSave = chGraphics.Clip;
						if (chFrozen.X > 0 && chFrozen.Y > 0)
						{
							Rectangle chLeftTop = chClient;
							chLeftTop.Size = new Size(chFrozen.X, chFrozen.Y);
							chGraphics.IntersectClip(chLeftTop);
							Element.Draw(chGraphics, chClient);
							chGraphics.Clip = chClipSave;
						}
						// put column corner
						if (chFrozen.Y > 0)
						{
							Rectangle chHeader = chClient;
							chHeader.X = chFrozen.X;
							chHeader.Height = chFrozen.Y;
							chGraphics.IntersectClip(chHeader);
							Point chScrollPosition = ScrollPosition;
							Rectangle chBounds = chClient;
							chBounds.Offset(chScrollPosition.X, 0);
							Element.Draw(chGraphics, chBounds);
							chGraphics.Clip = chClipSave;
						}
						// put row corner
						if (chFrozen.X > 0)
						{
							Rectangle chHeader = chClient;
							chHeader.Y = chFrozen.Y;
							chHeader.Width = chFrozen.X;
							chGraphics.IntersectClip(chHeader);
							Rectangle chBounds = chClient;
							chBounds.Offset(0, ScrollPosition.Y);
							Element.Draw(chGraphics, chBounds);
							chGraphics.Clip = chClipSave;
						}
						// put rest
						{
							Rectangle chRest = chClient;
							chRest.Location = chFrozen;
							chGraphics.IntersectClip(chRest);
							Rectangle chBounds = chClient;
							chBounds.Offset(ScrollPosition);
							Element.Draw(chGraphics, chBounds);
							chGraphics.Clip = chClipSave;
						}
					}
					else
					{
						chClient.Offset(ScrollPosition);

						Element.Draw(chGraphics, chClient);
					}
					if (Element != null)
					{
						// This call only clears the pending-invalidation state after painting; its
						// result is not used.
						Element.ShouldInvalidate();
					}
					// draw focusable frame around focused element if necessary
					if (ShowFocusRectangle && Focused && _elementFocus != null && _elementFocus.ShouldShowFocusRectangle())
					{
						chClient = GetElementBounds(_elementFocus, false, true);
						if (chGraphics.IsVisible(chClient))
						{
							Region chClipSave = chGraphics.Clip;
							chGraphics.IntersectClip(chClient);
							ControlPaint.DrawFocusRectangle(chGraphics, GetElementBounds(_elementFocus, true, false));
							chGraphics.Clip = chClipSave;
						}
					}
				}
			}
			if (_elementFocus != null)
			{
				// A focused element that has become hidden or lost its host drops focus once
				// painting ends.
				if (_elementFocus.IsVisible() == false || _elementFocus.HostControl == null)
				{
					_elementFocus = null;
					SetFocusedElement(null);
				}
			}

			// position graphical element
			PositionCellElements();

			base.OnPaint(e);
		}

		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			PositionElements();
			base.OnInvalidated(e);
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			PositionElements();
			base.OnHandleDestroyed(e);
		}
		#endregion

		#region [ScrollableControl Overrides]
		/// <summary>
		/// Returns a course representation of scrollable area.
		/// </summary>
		/// <param name="dx">
		/// Value of 0 indicates no horizontal scrolling, 
		/// values less than 0 indicate leftward scrolling, 
		/// and values greater than 0 indicate rightward scrolling.
		/// </param>
		/// <param name="dy">
		/// Value of 0 indicates no vertical scrolling, value less than 0 indicate upward scrolling, 
		/// and values greater than 0 indicate downward scrolling.
		/// </param>
		/// <returns>Course representation of scrollable area.</returns>
		protected override Rectangle BuildScrollableRectangle(int dx, int dy)
		{
			Rectangle chClient = ClientRectangle;
			// exclude frozen area from the scrollable rectangle
			if (Element != null)
			{
				Point chFrozen = GetFrozenExtents();
				// The frozen band is removed only on the axes being scrolled, so the band itself
				// never moves.
				if (dx != 0)
				{
					chClient.X += chFrozen.X;
					chClient.Width -= chFrozen.X;
				}
				if (dy != 0)
				{
					chClient.Y += chFrozen.Y;
					chClient.Height -= chFrozen.Y;
				}
			}
			return chClient;
		}
		#endregion

		#region [Implementation of the ISite interface]
		/// <summary>
		/// Holds the displayed element as its only child and acts as the site the elements reach
		/// the owning control through.
		/// </summary>
		private class ScrollableElementHolder : ScrollableElement, ISite
		{
			private Control _owner;

			public ScrollableElementHolder(Control owner)
			{
				_owner = owner;
			}

			public Element Element
			{
				get
				{
					// The first child is the displayed element; with no children, there is none.
					return HasChildren ? ChildrenInternal[0] : null;
				}
				set
				{
					if (value != Element)
					{
						ChildrenInternal.Clear();
						if (value != null)
						{ 
							ChildrenInternal.Add(value);
						}
					}
				}
			}

			#region [ISite Members]

			public IComponent Component
			{
				get { return _owner; }
			}

			public IContainer Container
			{
				get { return _owner.Container; }
			}

			public bool DesignMode
			{
				get { return false; }
			}

			public string Name
			{
				get { return null; }
				set { }
			}

			public object GetService(Type serviceType)
			{
				return null;
			}

			#endregion
		}
		#endregion
	}
	#endregion [XView]
}
