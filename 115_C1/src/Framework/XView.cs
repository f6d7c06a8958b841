/*
 * Shows a tree of Element objects inside a scrollable control and routes painting, hit testing,
 * mouse, keyboard, focus, tooltips and cursors to them. The displayed root element is the only
 * child of a private OwnerElement. Replacing the root resets the captured, hovered and focused
 * state and scrolls back to the origin. The root's VisibleAreaOrigin marks a fixed top row and
 * left column that do not scroll, and hit testing, bounds, ScrollIntoView and painting all exclude
 * that strip from the scroll offset. Keyboard input goes to the focused element first, and arrow
 * or Tab keys move focus among sibling elements before handing focus to the next control. Child
 * controls whose Tag is an Element are removed, moved away or unparented after each paint and
 * invalidation.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
	#region XView
	/// <summary>
	/// Hidden from editor browsing and the toolbox. Subclasses can override Components,
	/// IsMouseInsideXView, GetNextElement and IsInputKey(Control, Keys).
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[ToolboxItem(false)]
	public class XView : ScrollableControl
	{
		/// <summary>
		/// Invisible root that holds the displayed element as its only child. It is created once in
		/// the constructor and never replaced.
		/// </summary>
		private OwnerElement _owner;
		private XMenuManager _xmenuManager;
		private XToolTip _toolTip;
		/// <summary>
		/// Element that received the last enabled mouse down. It gets the moves and the mouse up
		/// even when the cursor leaves its bounds, and OnMouseUp clears it.
		/// </summary>
		private Element _capturedElement;
		/// <summary>
		/// The hot element: the captured element, or else the first enabled element on the path
		/// from the hovered element up to the root. It drives OnHotEnter/OnHotLeave and the cursor.
		/// </summary>
		private Element _capturedElementExt;
		/// <summary>
		/// Raw hit-test result under the cursor. It may be disabled, and it only receives enter and
		/// leave events while enabled.
		/// </summary>
		private Element _hoveredElement;
		/// <summary>
		/// Set on mouse enter and cleared on mouse leave unless IsMouseInsideXView says otherwise.
		/// While false, the hovered element resolves to null.
		/// </summary>
		private bool _mouseIsInside;

		public XView()
		{
			_owner = new OwnerElement(this);
			_xmenuManager = new XMenuManager(this);
			ShowFocusRectangle = true;
		}

		[DefaultValue(null)]
		internal Element Element
		{
			get
			{
				return _owner.Element;
			}
			set
			{
				if (_owner.Element != value)
				{
					_owner.Width = -1;
					_owner.Element = value;

					// Clears the hot flag so the outgoing element is not left highlighted after it
					// is detached.
					if (_hoveredElement != null && _hoveredElement.IsHot)
					{
						_hoveredElement.IsHot = false;
					}

					// Drops every reference into the old tree so that no event is routed to an
					// element that is no longer shown.
					_capturedElement = null;
					_capturedElementExt = null;
					_hoveredElement = null;
					_focusedElement = null;

					UpdateElementSize();
					UpdateCursor();

					// New content always starts unscrolled.
					ScrollPosition = Point.Empty;
					Invalidate();
				}
			}
		}


		private AutoSizeElement _autoSizeElement;

		[DefaultValue(AutoSizeElement.None)]
		internal AutoSizeElement AutoSizeElement
		{
			get
			{
				return _autoSizeElement;
			}
			set
			{
				if (_autoSizeElement != value)
				{
					_autoSizeElement = value;
					UpdateElementSize();
				}
			}
		}

		private bool _showFocusRectangle;

		[DefaultValue(true)]
		internal bool ShowFocusRectangle
		{
			get
			{
				return _showFocusRectangle;
			}
			set
			{
				if (_showFocusRectangle != value)
				{
					_showFocusRectangle = value;
					// Only the focused element draws a focus rectangle, so only its area needs
					// repainting.
					if (_focusedElement != null)
					{
						Invalidate(_focusedElement);
					}
				}
			}
		}


		private bool _showToolTips;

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
					// Turning tooltips off disposes the tooltip. The ToolTip property recreates it
					// lazily the next time UpdateToolTip needs to set a text.
					if (!_showToolTips && _toolTip != null)
					{
						_toolTip.Reset();
						_toolTip.Dispose();
						_toolTip = null;
					}
				}
			}
		}


		private System.Drawing.Drawing2D.SmoothingMode _smoothingMode;

		[DefaultValue(System.Drawing.Drawing2D.SmoothingMode.Default)]
		internal System.Drawing.Drawing2D.SmoothingMode SmoothingMode
		{
			get
			{
				return _smoothingMode;
			}
			set
			{
				_smoothingMode = value;
			}
		}

		private System.Drawing.Text.TextRenderingHint _textRenderingHint;

		[DefaultValue(System.Drawing.Text.TextRenderingHint.SystemDefault)]
		internal System.Drawing.Text.TextRenderingHint TextRenderingHint
		{
			get
			{
				return _textRenderingHint;
			}
			set
			{
				_textRenderingHint = value;
			}
		}

		/// <summary>
		/// Hides the base method so that graphics created outside painting use the same smoothing
		/// and text hint that OnPaint applies.
		/// </summary>
		public new Graphics CreateGraphics()
		{
			Graphics g = base.CreateGraphics();
			g.SmoothingMode = SmoothingMode;
			g.TextRenderingHint = TextRenderingHint;
			return g;
		}


		/// <summary>
		/// Does nothing for null, with no root, or while updates are suppressed. A dirty element
		/// repaints the whole control; otherwise only its client bounds repaint, grown by 4 pixels
		/// when it has a render style set, e.g. 10,10,50,20 becomes 10,10,54,24.
		/// </summary>
		internal void Invalidate(Element e)
		{
			if (e != null)
			{
				if (Element != null && _updateSuppressed <= 0)
				{
					if (e.IsDirty)
					{
						Invalidate();
					}
					else
					{
						Rectangle rect = GetElementClientBounds(e);

						if (e.RenderStyle.IsSet())
						{
							rect.Width += 4;
							rect.Height += 4;
						}

						base.Invalidate(rect);
					}
				}
			}
		}

		/// <summary>
		/// Nesting counter for SuppressUpdate/ResumeUpdate pairs. Element repaints are skipped
		/// while it is positive, and one full repaint runs when it returns to zero.
		/// </summary>
		private int _updateSuppressed;

		internal void SuppressUpdate()
		{
			_updateSuppressed++;
		}

		internal void ResumeUpdate()
		{
			_updateSuppressed--;
			if (_updateSuppressed == 0)
			{
				Invalidate();
			}
		}

		internal Rectangle GetElementClientBounds(Element e)
		{
			return GetElementClientBounds(e, false, false);
		}

		/// <summary>
		/// Converts base-relative bounds to client coordinates. The scroll offset is applied per
		/// axis only when the element reaches past the fixed area: with fixed width 30 and
		/// ScrollPosition (-40,0), an element at X=100 of width 50 moves to X=60, while one at X=0
		/// of width 20 stays put.
		/// </summary>
		internal Rectangle GetElementClientBounds(Element e, bool visibleAreaOnly, bool withoutOffsetDragger)
		{
			Rectangle ab = e.GetBoundsFromBase(null, visibleAreaOnly, withoutOffsetDragger);

			// adjust element position to the scroll position
			Point pt = ScrollPosition;
			if (pt != Point.Empty)
			{
				// elements inside the fixed area are not scrolled
				Point ptSB = ScrollBarsWidth;
				if (ab.Right > ptSB.X) ab.X += pt.X;
				if (ab.Bottom > ptSB.Y) ab.Y += pt.Y;

				// Elements in the scrolling region are clipped to it so that they never overlap
				// the fixed strip.
				if (IsElementInVisibleArea(e))
				{
					ab.Intersect(ScrollableRectangle);
				}
			}

			return ab;
		}


		/// <summary>
		/// True only when the root has a nonzero VisibleAreaOrigin and the element's origin,
		/// ignoring the offset dragger, lies at or past it on both axes. With an empty origin it is
		/// always false.
		/// </summary>
		internal bool IsElementInVisibleArea(Element element)
		{
			bool canScroll = false;

			Element root = Element;
			if (root != null)
			{
				Point visibleAreaOrigin = root.VisibleAreaOrigin;
				if (visibleAreaOrigin != Point.Empty)
				{
					Rectangle elementClientOrigin = element.ClientOriginInRoot_NoOffsetDragger(root);
					canScroll = elementClientOrigin.X >= visibleAreaOrigin.X && elementClientOrigin.Y >= visibleAreaOrigin.Y;
				}
			}

			return canScroll;
		}


		#region Focus

		/// <summary>
		/// Despite its name, this moves element focus and returns whether the request was accepted.
		/// Null clears focus. A non-focusable element returns false at once. A focusable one that
		/// is hidden, disabled or not Focusable is replaced by its first ancestor that passes, and
		/// false is returned if none does. Returns true without events when the target is already
		/// focused.
		/// </summary>
		internal bool IsFocusable(Element element)
		{
			if (element != null)
			{
				if (element.IsFocusable)
				{
					while (element != null && (!element.IsVisible || !element.IsEnabled || !element.Focusable)) element = element.Parent;
					if (element == null) return false;
				}
				else return false; //< non-focusable element
			}

			if (!object.ReferenceEquals(element, _focusedElement))
			{
				CancelEventArgs e;

				// validate the old focused element
				if (_focusedElement != null)
				{
					e = new CancelEventArgs();
					_focusedElement.OnValidating(e);
					// A cancelled Validating keeps the old element focused and leaves the view
					// unchanged.
					if (e.Cancel) return false; //< the event was cancelled
					// The Validating handler may itself have cleared focus, so the field is
					// checked again.
					if (_focusedElement != null) _focusedElement.OnValidated(EventArgs.Empty);
				}

				// change the focus
				Element el = _focusedElement;
				_focusedElement = element;

				// update the old focused element
				if (el != null)
				{
					el.OnLeave(EventArgs.Empty);
					Invalidate(el);
				}

				// if the element is focusable...
				if (_focusedElement != null)
				{
					// give the focus to the control without handling the element focus
					bool hef = HandleElementFocus;
					// Turned off around Focus() so that OnGotFocus does not choose its own element
					// or raise OnEnter twice. The caller's setting is restored afterwards.
					HandleElementFocus = false;
					Focus();
					HandleElementFocus = hef;

					// notify the Focused event
					if (_focusedElement != null)
					{
						_focusedElement.OnEnter(EventArgs.Empty);
						Invalidate(_focusedElement);
					}
				}
			}

			return true;
		}

		internal Element FocusedElement
		{
			get
			{
				return _focusedElement;
			}
		}

		private Element _focusedElement;

		#endregion


		#region DisplayRectangle

		/// <summary>
		/// Width and height of the fixed, unscrolled top row and left column, taken from the root's
		/// VisibleAreaOrigin. It is empty when there is no root.
		/// </summary>
		private Point ScrollBarsWidth
		{
			get
			{
				if (Element != null)
				{
					return Element.VisibleAreaOrigin;
				}
				return Point.Empty;
			}
		}

		#endregion


		#region Hit test

		internal Element HitTestElement()
		{
			Point pt = PointToClient(MousePosition);
			return HitTestElement(pt);
		}

		/// <summary>
		/// Maps a client point to content coordinates by undoing the scroll offset, per axis only
		/// past the fixed area. With fixed (30,20), ScrollPosition (-40,-10) and a click at
		/// (50,10), X becomes 90 and Y stays 10 because it lies in the top strip.
		/// </summary>
		internal Element HitTestElement(Point pt)
		{
			if (Element == null)
			{
				return null;
			}

			Point pos = ScrollPosition;

			// compensate the hit test with the scrolling position
			Point szSB = ScrollBarsWidth;
			if (szSB != Point.Empty)
			{
				if (pt.X > szSB.X) pt.Offset(-pos.X, 0);
				if (pt.Y > szSB.Y) pt.Offset(0, -pos.Y);
			}
			else
			{
				pt.Offset(-pos.X, -pos.Y);
			}

			return Element.HitTest(pt);
		}

		/// <summary>
		/// Scrolls the element's client bounds into view. It does not change drawing order.
		/// </summary>
		internal void MakeTopMost(Element element)
		{
			if (element != null)
			{
				Rectangle r = GetElementClientBounds(element);
				ScrollIntoView(r);
			}
		}

		public void ScrollIntoView(Point pt)
		{
			Rectangle r = new Rectangle(pt, System.Drawing.Size.Empty);
			ScrollIntoView(r);
		}

		/// <summary>
		/// Applies the smallest scroll change that brings r into the client area minus the fixed
		/// strip. An axis on which r lies entirely inside the fixed strip is not scrolled. When r
		/// is larger than the view, aligning its top or left edge wins over its bottom or right
		/// edge.
		/// </summary>
		public void ScrollIntoView(Rectangle r)
		{
			if (Element == null)
			{
				return;
			}

			Rectangle rc = ClientRectangle;

			// exclude the fixed area from the client area
			bool v = true;
			bool h = true;
			Point szSB = ScrollBarsWidth;
			if (szSB != Point.Empty)
			{
				if (r.Bottom > szSB.Y)
				{
					rc.Y = szSB.Y;
					rc.Height -= szSB.Y;
				}
				else
				{
					v = false;
				}
				
				if (r.Right > szSB.X)
				{
					rc.X = szSB.X;
					rc.Width -= szSB.X;
				}
				else
				{
					h = false;
				}
			}

			// determine if the entirely rectangle is in the view
			szSB = Point.Empty;
			if (v)
			{
				if (r.Bottom > rc.Bottom)
					szSB.Y = rc.Bottom - r.Bottom;

				if (r.Top + szSB.Y < rc.Top)
					szSB.Y = rc.Top - r.Top;
			}

			if (h)
			{
				if (r.Right > rc.Right)
					szSB.X = rc.Right - r.Right;

				if (r.Left + szSB.X < rc.Left)
					szSB.X = rc.Left - r.Left;
			}

			// scroll the element if nessessary
			if (szSB != Point.Empty)
			{
				szSB.Offset(ScrollPosition);
				ScrollPosition = szSB;
			}
		}

		#endregion


		#region Popup

		/// <summary>
		/// Hands the element to the menu manager only when the control is live, not in design mode,
		/// and its top-level form is the active form. Otherwise it only repaints the element.
		/// </summary>
		internal void SchedulePopup(Element element)
		{
			if (_xmenuManager != null && !IsDisposed && !DesignMode)
			{
				Form f = TopLevelControl as Form;
				if (f != null && !f.IsDisposed && Form.ActiveForm == f)
				{
					_xmenuManager.ScheduleContextMenu(element);
					return;
				}
			}
			Invalidate(element);
		}
		#endregion

		#region ToolTip

		/// <summary>
		/// Created on first use; Dispose and turning ShowToolTips off release it again.
		/// </summary>
		internal XToolTip ToolTip
		{
			get
			{
				if (_toolTip == null)
				{
					_toolTip = new XToolTip();
					_toolTip.ShowAlways = true;
					_toolTip.Style = BackgroundGradient.Automatic;
				}
				return _toolTip;
			}
		}
		#endregion

		#region Components hosting

		internal virtual ICollection Components
		{
			get { return null; }
		}

		/// <summary>
		/// Copies the client size to the root per AutoSizeElement. It also runs at the start of
		/// every paint, so resizing the control takes effect.
		/// </summary>
		private void UpdateElementSize()
		{
			if (Element != null)
			{
				switch(AutoSizeElement)
				{
					case AutoSizeElement.None:
						break;
						
					case AutoSizeElement.Width:
						Element.Width = ClientSize.Width;
						break;
						
					case AutoSizeElement.Height:
						Element.Height = ClientSize.Height;
						break;

					case AutoSizeElement.Both:
						Element.Size = ClientSize;
						break;
				}
			}
		}

		/// <summary>
		/// Walks from the hovered element up the ancestors and takes the first TooltippedElement
		/// with non-empty text. If none has text, the tip becomes empty. The current text is read
		/// without creating the tooltip, and SetToolTip runs only on a change.
		/// </summary>
		internal void UpdateToolTip()
		{
			if (ShowToolTips)
			{
				// obtain the hovered element tip
				string text = string.Empty;
				for (Element e = _hoveredElement; e != null; e = e.Parent)
				{
					TooltippedElement te = e as TooltippedElement;
					if (te != null)
					{
						text = te.Text;
						if (text != null && text.Length > 0)
						{
							break;
						}
					}
				}
				if (text == null) text = string.Empty;

				// get the current tip text
				string current = _toolTip != null ? _toolTip.GetToolTip(this) : string.Empty;

				// change the tip if new one is different
				if (text != current)
				{
					ToolTip.SetToolTip(this, text);
				}
			}
		}

		/// <summary>
		/// Looks only at child controls whose Tag is an Element. Those whose element is hidden or
		/// hosted by another control are removed, with i decremented to keep the index valid. A
		/// visible control whose visible bounds are under 2 pixels wide or high is moved off screen
		/// if it holds focus, and unparented otherwise.
		/// </summary>
		private void UpdateHostArea()
		{
			// update the host area
			for (int i = 0; i < Controls.Count; i++)
			{
				Control c = Controls[i];
				Element e = c.Tag as Element;
				if (e != null)
				{
					if (!e.IsVisible || !ReferenceEquals(e.HostControl, this))
					{
						Controls.RemoveAt(i); i--;
					}
					else if (c.Visible)
					{
						Rectangle rect = GetElementClientBounds(e, true, true);
						if (rect.Width < 2 || rect.Height < 2)
						{
							if (c.ContainsFocus)
							{
								// we can't unparent a focused control
								rect = new Rectangle(-32000, -32000, 0, 0);
								c.Bounds = rect;
							}
							else
							{
								c.Parent = null;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Same removal rule as UpdateHostArea, but it tests the element's own Visible flag. It
		/// runs on every invalidation and when the handle is destroyed.
		/// </summary>
		private void HideHostArea()
		{
			// remove the controls of hidden or foreign elements
			for (int i = 0; i < Controls.Count; i++)
			{
				Control c = Controls[i];
				Element e = c.Tag as Element;
				if (e != null)
				{
					if (!e.Visible || !ReferenceEquals(e.HostControl, this))
					{
						Controls.RemoveAt(i); i--;
					}
				}
			}
		}
		#endregion

		#region Dispose

		/// <summary>
		/// The tooltip is not a child control, so it is reset and disposed here after the base
		/// disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing)
			{
				if (_toolTip != null)
				{
					_toolTip.Reset();
					_toolTip.Dispose();
					_toolTip = null;
				}
			}
		}
		#endregion

		#region Focus support

		private bool _handleElementFocus;

		[DefaultValue(true)]
		internal bool HandleElementFocus
		{
			get { return _handleElementFocus; }
			set { _handleElementFocus = value; }
		}

		/// <summary>
		/// With element focus handling off, every key except Tab and Shift+Tab counts as input, so
		/// Tab still leaves the control. Otherwise keys the focused element uses come first.
		/// Down/Tab and Up/Shift+Tab move focus as a side effect and report input only if focus
		/// stayed inside the view.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			if (!_handleElementFocus)
			{
				return keyData != Keys.Tab && keyData != (Keys.Tab | Keys.Shift);
			}

			if (FocusedElement != null && FocusedElement.IsUsedKey(keyData))
			{
				return true;
			}

			switch (keyData)
			{
				case Keys.Down:
				case Keys.Tab:
					return MoveFocus(true);

				case Keys.Up:
				case Keys.Tab | Keys.Shift:
					return MoveFocus(false);

				default:
					return base.IsInputKey(keyData);
			}
		}

		/// <summary>
		/// Searches the siblings of e in its parent's collection. Forward: e's own children when
		/// nested, then the siblings after e, then, with wrap, those before it; backward mirrors
		/// this. With four siblings and e at index 2, a forward wrapping search tries index 3, then
		/// 0..1. Returns null when e has no parent or the parent has no children.
		/// </summary>
		internal virtual Element GetNextElement(Element e, bool forward, bool tabStopOnly, bool nested, bool wrap)
		{
			Element found = null;

			if (e != null && e.Parent != null && e.Parent.HasChildren)
			{
				ElementCollection ec = e.Parent.Children;
				int index = ec.IndexOf(e);

				if (forward)
				{
					if (nested && e.HasChildren)
					{
						found = GetNextTabStopForward(e.Children, 0, e.Children.Count - 1, tabStopOnly, nested);
					}

					if (found == null)
					{
						found = GetNextTabStopForward(ec, index + 1, ec.Count - 1, tabStopOnly, nested);
					}

					if (found == null)
					{
						if (wrap)
						{
							found = GetNextTabStopForward(ec, 0, index - 1, tabStopOnly, nested);
						}
					}
				}
				else
				{
					if (nested && e.HasChildren)
					{
						found = GetNextTabStopBackward(e.Children, e.Children.Count - 1, 0, tabStopOnly, nested);
					}

					if (found == null)
					{
						found = GetNextTabStopBackward(ec, index - 1, 0, tabStopOnly, nested);
					}

					if (found == null)
					{
						if (wrap)
						{
							found = GetNextTabStopBackward(ec, ec.Count - 1, index + 1, tabStopOnly, nested);
						}
					}
				}
			}

			return found;
		}

		/// <summary>
		/// Scans indices first..last in ascending order; the scan is empty when first &gt; last.
		/// Returns the first visible, enabled, Focusable element, which must also carry s_isTabStop
		/// when tabStopOnly is set. When nested, it descends depth-first into an element that fails
		/// the test; an element that passes is returned without looking at its children.
		/// </summary>
		private static Element GetNextTabStopForward(ElementCollection ec, int first, int last, bool tabStopOnly, bool nested)
		{
			for (int i = first; i <= last; i++)
			{
				Element e = ec.GetElementInFront(i);
				if (e != null)
				{
					if (e.Visible &&
						e.Enabled && e.Focusable && 
						(!tabStopOnly || e.GetState(s_isTabStop)))
					{
						return e;
					}

					if (nested && e.HasChildren)
					{
						e = GetNextTabStopForward(e.Children, 0, e.Children.Count - 1, tabStopOnly, true);
						if (e != null)
						{
							return e;
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Mirror of GetNextTabStopForward, scanning from first down to last.
		/// </summary>
		private static Element GetNextTabStopBackward(ElementCollection ec, int first, int last, bool tabStopOnly, bool nested)
		{
			for (int i = first; i >= last; i--)
			{
				Element e = ec.GetElementInFront(i);
				if (e != null)
				{
					if (e.Visible &&
						e.Enabled && e.Focusable && 
						(!tabStopOnly || e.GetState(s_isTabStop)))
					{
						return e;
					}

					if (nested && e.HasChildren)
					{
						e = GetNextTabStopBackward(e.Children, e.Children.Count - 1, 0, tabStopOnly, true);
						if (e != null)
						{
							return e;
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Tries the next sibling without wrapping, then lets the parent select its next control.
		/// If that left this view, the move is done; otherwise the siblings are searched again with
		/// wrapping. Returns false when nothing is focused or no target is found.
		/// </summary>
		private bool MoveFocus(bool forward)
		{
			if (FocusedElement != null)
			{
				Element e = GetNextElement(FocusedElement, forward, true, false, false);

				if (e != null)
				{
					e.FocusFirstChild();
					return true;
				}
				else if (Parent != null && Parent.SelectNextControl(this, forward, true, true, true))
				{
					// do not return 'true' if another control was navigated inside the XView
					if (!ContainsFocus) return true;
				}

				e = GetNextElement(FocusedElement, forward, true, false, true);

				if (e != null)
				{
					e.FocusFirstChild();
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Overridable hook that ignores ctl and applies this view's own key rules.
		/// </summary>
		internal virtual bool IsInputKey(Control ctl, Keys keyData)
		{
			return IsInputKey(keyData);
		}

		/// <summary>
		/// On arrival with no focused element, focuses the first nested tab stop, or the last one
		/// when Shift is held, as with Shift+Tab. If an element is already focused, its OnEnter is
		/// raised again and it is repainted to show its focus rectangle.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			if (_handleElementFocus)
			{
				if (FocusedElement == null && Element != null && Element.HasChildren)
				{
					bool forward = (ModifierKeys & Keys.Shift) == 0;
					ElementCollection ec = Element.Children;
					Element start = forward ? ec.GetElementInFront(0) : ec.GetElementInFront(ec.Count - 1);
					Element next = forward ? GetNextTabStopForward(ec, 0, ec.Count - 1, true, true) : GetNextTabStopBackward(ec, ec.Count - 1, 0, true, true);
					if (next != null)
						IsFocusable(next);
				}
				else if (FocusedElement != null)
				{
					FocusedElement.OnEnter(e);
					if (FocusedElement != null) Invalidate(FocusedElement);
				}
			}
			base.OnGotFocus(e);
		}

		/// <summary>
		/// Leaving the control clears element focus, which runs the focused element's validation
		/// and leave events.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			IsFocusable((Element)null);
			base.OnLeave(e);
		}

		/// <summary>
		/// The focused element validates first, so its cancel flag reaches the control's own
		/// Validating handlers.
		/// </summary>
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

		/// <summary>
		/// The focused element sees the key first, and the base handlers run only if it did not
		/// handle it. This relies on a root being set whenever an element has focus; the Element
		/// setter keeps that true by clearing focus.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (_focusedElement != null)
			{
				_focusedElement.OnKeyDown(e);
				if (Element.IsDirty)
					Invalidate();
			}
			if (!e.Handled)
				base.OnKeyDown(e);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			if (_focusedElement != null)
			{
				_focusedElement.OnKeyUp(e);
				if (Element.IsDirty)
					Invalidate();
			}
			if (!e.Handled)
				base.OnKeyUp(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (_focusedElement != null)
			{
				_focusedElement.OnKeyPress(e);
				if (Element.IsDirty)
					Invalidate();
			}
			if (!e.Handled)
				base.OnKeyPress(e);
		}
		#endregion

		#region Mouse support

		/// <summary>
		/// Bubbles the wheel from the hit element up through its ancestors until an enabled one
		/// reports it handled. Nothing bubbles when the hit element itself is not IsEnabled.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			Element e2 = HitTestElement();
			if (e2 != null && e2.IsEnabled)
			{
				while (e2 != null)
				{
					if (e2.Enabled && e2.OnMouseWheel(e))
						return;

					e2 = e2.Parent;
				}
			}

			base.OnMouseWheel(e);
		}

		/// <summary>
		/// A captured element gets moves even outside its bounds. Hover and hot state are
		/// recalculated after the element has reacted.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			Element e2 = _capturedElement != null ? _capturedElement : HitTestElement();
			if (e2 != null && e2.IsEnabled)
			{
				e2.OnMouseMove(e);
				if (Element.IsDirty)
					Invalidate();
			}

			UpdateHoveredElement();
			base.OnMouseMove(e);
		}

		/// <summary>
		/// WinForms raises Click before MouseUp, so the pressed element is still captured here. The
		/// inner click fires only when the cursor is still over that same element.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			if (_capturedElement != null)
			{
				Element e2 = HitTestElement();
				if (ReferenceEquals(e2, _capturedElement) && e2.IsEnabled)
				{
					e2.OnInnerClick(e);
					if (Element.IsDirty)
						Invalidate();
				}
			}
			base.OnClick(e);
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			Element e2 = HitTestElement();
			if (e2 != null && e2.IsEnabled)
			{
				e2.OnDoubleClick(e);
				if (Element.IsDirty)
					Invalidate();
			}
			base.OnDoubleClick(e);
		}

		/// <summary>
		/// An enabled hit focuses the control if it is selectable, captures the element and moves
		/// element focus to it, clearing it on a non-selectable control. Capture proceeds even if
		/// validation refuses the focus change. Disabled elements receive only right-button downs,
		/// and only when nothing is captured.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			Element e2 = HitTestElement();

			if (e2 != null)
			{
				if (e2.IsEnabled)
				{
					bool selectable = GetStyle(ControlStyles.Selectable);
					if (selectable && !ContainsFocus && !DesignMode)
					{
						Focus();
					}

					_capturedElement = e2;
					IsFocusable(selectable ? _capturedElement : null);

					if (_capturedElement != null)
					{
						_capturedElement.OnMouseDown(e);
						if (Element.IsDirty)
							Invalidate();
					}
				}
				else if (_capturedElement == null && e.Button == MouseButtons.Right)
				{
					e2.OnMouseDown(e);
				}
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			Element e2 = _capturedElement != null ? _capturedElement : HitTestElement();
			if (e2 != null)
			{
				if (e2.IsEnabled)
				{
					e2.OnMouseUp(e);
					//check if XView was disposed, do not do anything futher
					if (IsDisposed)
						return;
					if (Element.IsDirty)
						Invalidate();
				}
				else if (_capturedElement == null && e.Button == MouseButtons.Right)
				{
					e2.OnMouseUp(e);
				}
			}
			// Capture is always released. The following hover update can then move the hot element
			// to whatever now lies under the cursor.
			_capturedElement = null;
			UpdateHoveredElement();
			base.OnMouseUp(e);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			_mouseIsInside = true;
			UpdateHoveredElement();
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			// The base IsMouseInsideXView always returns false, so a leave clears the inside flag
			// and the capture unless a subclass reports the cursor still inside.
			if (!IsMouseInsideXView())
			{
				_mouseIsInside = false;
				CapturedElement = null;
			}
			UpdateHoveredElement();
			base.OnMouseLeave(e);
		}

		protected virtual bool IsMouseInsideXView()
		{
			return false;
		}

		internal Element CapturedElement
		{
			get
			{
				return _capturedElement;
			}
			set
			{
				_capturedElement = value;
			}
		}


		internal Element HoveredElement
		{
			get
			{
				return _hoveredElement;
			}
		}


		/// <summary>
		/// Tracks two things. The hovered element gets MouseEnter/MouseLeave and refreshes the
		/// tooltip. The hot element gets HotEnter/HotLeave and refreshes the cursor. Disabled
		/// elements can be hovered but receive no events.
		/// </summary>
		internal void UpdateHoveredElement()
		{
			// updates the hovered element and the tip (tooltip)

			// do nothing when the xview control is disposed
			if (IsDisposed)
			{
				return;
			}

			// retrieve current cursor position and find the element under it
			Element he = _mouseIsInside ? HitTestElement() : null;

			// if an element has captured the mouse, it is the active element;
			// otherwise use the first enabled element under the cursor
			Element ce = _capturedElement;
			if (ce == null)
			{
				for (Element p = he; p != null; p = p.Parent)
				{
					if (p.IsEnabled)
					{
						ce = p;
						break;
					}
				}
			}

			// notify the elements that got mouse-move or mouse-hover
			if (!ReferenceEquals(he, _hoveredElement))
			{
				// MouseLeave event
				if (_hoveredElement != null && _hoveredElement.IsEnabled)
				{
					_hoveredElement.OnMouseLeave(EventArgs.Empty);
				}

				// MouseEnter event
				_hoveredElement = he;
				if (_hoveredElement != null && _hoveredElement.IsEnabled)
				{
					_hoveredElement.OnMouseEnter(EventArgs.Empty);
				}

				// update the tip text
				UpdateToolTip();
			}

			if (!ReferenceEquals(ce, _capturedElementExt))
			{
				if (_capturedElementExt != null && _capturedElementExt.IsEnabled)
				{
					_capturedElementExt.OnHotLeave(EventArgs.Empty);
				}

				_capturedElementExt = ce;
				if (_capturedElementExt != null && _capturedElementExt.IsEnabled)
				{
					_capturedElementExt.OnHotEnter(EventArgs.Empty);
				}

				// update cursor
				UpdateCursor();
			}
		}

		/// <summary>
		/// Takes the first RenderStyle cursor found from the hot element up through its ancestors,
		/// or null if none has one. CursorInternal is assigned only when the cursor changes.
		/// </summary>
		private void UpdateCursor()
		{
			Cursor cursor = null;

			// find the cursor that will be shown for the captured element
			for (Element e = _capturedElementExt; e != null; e = e.Parent)
			{
				Cursor c = e.RenderStyle.Cursor;
				if (c != null)
				{
					cursor = c;
					break;
				}
			}

			// apply the cursor
			if (CursorInternal != cursor)
			{
				CursorInternal = cursor;
			}
		}
		#endregion

		#region Painting

		protected override void OnPaint(PaintEventArgs e)
		{
			// update the element size
			UpdateElementSize();

			// set rendering graphic flags
			e.Graphics.SmoothingMode = SmoothingMode;
			e.Graphics.TextRenderingHint = TextRenderingHint;

			// paint the presentation
			if (Element != null)
			{
				_owner.PerformLayout(e.Graphics);
				// Layout may have moved elements under a still cursor, so hover and hot state are
				// refreshed before drawing.
				UpdateHoveredElement();

				// compute the content size
				Rectangle r = Element.Bounds;
				r.Location = System.Drawing.Point.Empty;
				// The scroll size follows the root's laid-out size on every paint.
				ScrollSize = r.Size;

				// obtain the graphic that will draw into the scrollable area
				Graphics g = e.Graphics;

				// when scrolled with a fixed area, draw each area separately
				Point szSB = ScrollBarsWidth;
				// With a fixed strip and a nonzero scroll, the whole tree is drawn up to four
				// times, each pass clipped to one region with its own offset. With fixed (30,20)
				// and scroll (-40,-10), the top strip is drawn shifted (-40,0), the left strip
				// (0,-10) and the main area (-40,-10).
				if (ScrollPosition != Point.Empty && szSB != Point.Empty)
				{
					Region clip;
					Rectangle rc, rc2;

					// draw the unscrollable scrollable screen
					if (szSB.X > 0 && szSB.Y > 0)
					{
						clip = g.Clip;
						rc = rc2 = r;
						rc2.Size = new Size(szSB.X, szSB.Y);
						g.IntersectClip(rc2);
						this.Element.Draw(g, rc);
						g.Clip = clip;
					}

					// draw the horizontal unscrollable screen
					if (szSB.Y > 0)
					{
						clip = g.Clip;
						rc = rc2 = r;
						rc2.X = szSB.X;
						rc2.Height = szSB.Y;
						g.IntersectClip(rc2);
						Point p = ScrollPosition;
						rc.Offset(p.X, 0);
						this.Element.Draw(g, rc);
						g.Clip = clip;
					}

					// draw the vertical unscrollable screen
					if (szSB.X > 0)
					{
						clip = g.Clip;
						rc = rc2 = r;
						rc2.Y = szSB.Y;
						rc2.Width = szSB.X;
						g.IntersectClip(rc2);
						rc.Offset(0, ScrollPosition.Y);
						this.Element.Draw(g, rc);
						g.Clip = clip;
					}

					// draw the scrollable screen
					clip = g.Clip;
					rc = rc2 = r;
					rc2.Location = szSB;
					g.IntersectClip(rc2);
					rc.Offset(ScrollPosition);
					this.Element.Draw(g, rc);
					g.Clip = clip;
				}
				else
				{
					r.Offset(ScrollPosition);
					this.Element.Draw(g, r);
				}

				// if there is an element with focus
				if (ShowFocusRectangle && Focused && 
					_focusedElement != null && _focusedElement.ShowFocusRectangle)
				{
					// The clip uses bounds without the offset dragger, while the rectangle drawn
					// uses visible-area bounds, so the dotted frame never spills past the element.
					r = GetElementClientBounds(_focusedElement, false, true);

					if (g.IsVisible(r))
					{
						Region oldClip = g.Clip;
						g.IntersectClip(r);

						Rectangle r2 = GetElementClientBounds(_focusedElement, true, false);
						ControlPaint.DrawFocusRectangle(g, r2);

						g.Clip = oldClip;
					}
				}
			}

			// release unused objects
			if (_focusedElement != null)
			{
				// A focused element that is hidden or detached is cleared before hosted controls
				// are updated. IsFocusable(null) runs the leave and validation steps as
				// usual, and the field is cleared even if validation is cancelled.
				if (!_focusedElement.IsVisible || _focusedElement.HostControl == null)
				{
					if (!this.IsFocusable((Element)null))
						_focusedElement = null;
				}
			}

			UpdateHostArea();

			base.OnPaint(e);
		}

		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			// Any invalidation first removes host controls whose elements are hidden or hosted by
			// another control, before they can be painted over.
			HideHostArea();
			base.OnInvalidated(e);
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			HideHostArea();
			base.OnHandleDestroyed(e);
		}


		/// <summary>
		/// Shrinks the client rectangle by the fixed strip on each axis whose argument is nonzero.
		/// A 200x100 client with fixed (30,20), dx nonzero and dy zero gives 30,0,170,100.
		/// </summary>
		protected override Rectangle BuildScrollableRectangle(int dx, int dy)
		{
			Rectangle rc = this.ClientRectangle;

			if (Element != null)
			{
				Point ptSB = ScrollBarsWidth;

				// exclude the fixed area from the scrollable area
				if (dx != 0)
				{
					rc.X += ptSB.X;
					rc.Width -= ptSB.X;
				}

				if (dy != 0)
				{
					rc.Y += ptSB.Y;
					rc.Height -= ptSB.Y;
				}
			}

			return rc;
		}
		#endregion


		#region Owning element
		
		/// <summary>
		/// Root container whose front child is the displayed element. As an ISite it returns the
		/// control as its component and the control's container, has no name, never reports design
		/// mode and provides no services.
		/// </summary>
		private class OwnerElement : ContainerElement, ISite
		{
			private Control _owner;

			public OwnerElement(Control c)
			{
				_owner = c;
			}

			public Element Element
			{
				get
				{
					return (this.HasChildren ? this.Children.GetElementInFront(0) : null);
				}
				// Replacing the element clears every child first, so the owner never holds more
				// than one.
				set
				{
					if (!ReferenceEquals(value, this.Element))
					{
						this.Children.Clear();

						if (value != null)
							this.Children.Add(value);
					}
				}
			}

			IComponent ISite.Component
			{
				get
				{
					return _owner;
				}
			}

			IContainer ISite.Container
			{
				get
				{
					return _owner.Container;
				}
			}

			bool ISite.DesignMode
			{
				get
				{
					return false;
				}
			}

			string ISite.Name
			{
				get
				{
					return null;
				}
				set
				{
				}
			}

			public object GetService(Type serviceType)
			{
				return null;
			}
		}

		#endregion
	}
	#endregion


	#region XView enumerations

	public enum Alignment : byte
	{
		NotSet,
		Near,
		Far,
		Center,
		Spread
	}

    /// <summary>
    /// Automatic is the style given to the lazily created tooltip.
    /// </summary>
    internal enum BackgroundGradient
    {
        None,
        Automatic,
        Silver,
        Blue,
        Gold,
        Olive,
        Vista
    }

	public enum GradientMode : byte
	{
		None,
		Horizontal,
		Vertical,
		DiagonalDown,
		DiagonalUp,
		Radial
	}

	public enum ImageAlignment : byte
	{
		LeftTop,
		CenterTop,
		RightTop,
		LeftCenter,
		CenterCenter,
		RightCenter,
		LeftBottom,
		CenterBottom,
		RightBottom
	}

	public enum ImageScaling : byte
	{
		Clip,
		Stretch,
		Scale,
		Tile,
		TileStretch,
		TileStretchHorizontal,
		TileStretchVertical,
		Hide
	}

	/// <summary>
	/// Bit flags that can be combined: PageBreakBefore | PageBreakAfter has the value 3.
	/// </summary>
	[Flags]
	public enum StyleFlags : byte
	{
		None = 0,
		PageBreakBefore = 1,
		PageBreakAfter = 2,
	}

	public enum TextDirection : byte
	{
		Normal,
		Up,
		Down
	}
	#endregion
}
