using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win;
using C1.Win.Accessibility;
using C1.Win.Touch;
using C1.Win.Util;
using System.ComponentModel;

namespace C1.Framework
{
	/// <summary>
	/// Provides base implementation to design and display UI elements that are managed by XView.
	/// </summary>
	[ToolboxItem(false)]
	public abstract class XViewLight : Control, IView, ISupportUia
	{
		private readonly FocusNavigator _impl;
		private Cursor _cursor;
		private readonly HostedElement _hostedElement;
		private Element _focusedElement, _disabledElment;
		/// <summary>
		/// UTC ticks of the last cancelled validation.
		/// </summary>
		private long _nextValidationTime;
		/// <summary>
		/// BeginUpdate nesting depth; painting is suppressed while above zero.
		/// </summary>
		private int _beginUpdateCount;
		/// <summary>
		/// Keeps enter and leave paired, since touch input raises them synthetically.
		/// </summary>
		private bool _mouseEntered;
		private C1.Win.SuperTooltip.C1SuperTooltipBase _tooltip;
		private C1.Win.SuperTooltip.C1SuperTooltipBase _externalTooltip;
		private bool _showToolTips;
		/// <summary>
		/// True while element validation handlers run; Focus(Element) refuses changes then.
		/// </summary>
		private bool _isValidating;
		private bool _isPaintProcessing;

		#region Superclass

		/// <summary>
		/// Initializes a new instance of the <see cref="XViewLight"/> class.
		/// </summary>
		protected XViewLight()
		{
			_hostedElement = new HostedElement(this);
			DoubleBuffered = true;
			_impl = new FocusNavigator(this);
		}

		/// <summary>
		/// Gets or sets the <see cref="C1.Framework.Element"/> being displayed.
		/// </summary>
		protected Element Element
		{
			get
			{
				var result = _hostedElement?.Element;
				return result;
			}
			set
			{
				// An unchanged element is ignored, so hover, capture and focus survive.
				if (_hostedElement.Element != value)
				{
					// reset width in case if the control changed its size with attached element set to slave
					_hostedElement.Width = -1;

					_hostedElement.Element = value;

					// make sure that hovered element is reseted even if the new one has IsHot == false
					// applies for Ribbon authoring when a couple of ribbon groups have to be shown (#239751)
					if (HoveredElement != null && HoveredElement.IsHot)
						HoveredElement.IsHot = false;

					// Clean all previous element references by setting their fields to null
					CapturedElement = null;
					// References into the old element tree are dropped so no events reach those
					// elements.
					_disabledElment = null;
					HoveredElement = null;
					_focusedElement = null;

					// Initialize new bounds only if new element is valid
					if (value != null)
					{
						// Sizing, cursor and repaint happen only for a new non-null element.
						UpdateElementBounds();

						// this properly makes sure that proper cursor is displayed when switching between ribbon tabs
						UpdateMouseCursor();

						Invalidate();
					}
				}
			}
		}

		/// <summary>
		/// Invalidates the specified element.
		/// </summary>
		/// <param name="e">The element.</param>
		protected void Invalidate(Element e)
		{
			// Nothing is invalidated between BeginUpdate and EndUpdate. EndUpdate repaints
			// everything when the count reaches zero.
			if (e != null && Element != null && _beginUpdateCount <= 0)
			{
				// A dirty element repaints the whole control.
				if (e.IsDirty)
				{
					Invalidate();
				}
				else
				{
					Rectangle elementBounds = GetBounds(e);
					if (e.RenderStyle.HasShadow()) // take shadow into account
					{
						// An element of 100x20 repaints 104x24, covering the shadow on the right
						// and bottom.
						elementBounds.Width += 4;
						elementBounds.Height += 4;
					}
					Invalidate(elementBounds);
				}

			}
		}

		/// <summary>
		/// Signals the control not to re-paint itself until <see cref="EndUpdate"/> is called.
		/// </summary>
		protected void BeginUpdate()
		{
			// Calls nest: two BeginUpdate calls need two EndUpdate calls.
			_beginUpdateCount++;
		}

		/// <summary>
		/// Resumes re-painting the control after painting is suspended by a
		/// previous call to <see cref="BeginUpdate"/>.
		/// </summary>
		protected void EndUpdate()
		{
			_beginUpdateCount--;
			// Only the call that brings the count back to zero repaints.
			if (_beginUpdateCount == 0)
			{
				Invalidate();
			}
		}

		/// <remarks>
		/// Removes all hosted controls that are no longer accessible or visible.
		/// </remarks>
		private void RemoveUnuseHostedControls()
		{
			var coll = Controls;

			for (int i = 0; i < coll.Count; i++)
			{
				var hc = coll[i].Tag as ControlHostElement;
				if (hc == null)
					continue;

				// Controls whose host element is applying a font are left alone.
				if (hc.SettingFont)
					continue;

				var c = hc.Control;
				if (c == null || !hc.IsVisible || hc.HostControl != this)
				{
					coll.RemoveAt(i);
					// Stepping back after RemoveAt keeps the item that shifted into this index
					// from being skipped.
					i--;
					continue;
				}

				if (c.Visible)
				{
					var r = GetBounds(hc, true, true);
					// Translates the bounds into each ancestor's coordinates and clips to it,
					// leaving the visible part. The loop stops before the topmost ancestor, whose
					// bounds are not applied.
					for (Control p = this; p.Parent != null; p = p.Parent)
					{
						var parentBounds = p.Bounds;

						// in the mdi child, the title bar height is not included.
						// so exclude it.
						if ((p is Form) && (p as Form).IsMdiChild)
						{
							// For an MDI child, the height not in the client area is cut off the
							// top. Bounds height 400 with client height 370 moves Y down by 30 and
							// shrinks Height by 30.
							var di = p.Bounds.Height - p.ClientRectangle.Height;
							parentBounds.Y += di;
							parentBounds.Height -= di;
						}

						r.Offset(parentBounds.X, parentBounds.Y);
						r.Intersect(parentBounds);
					}
					// Less than 2 pixels in either direction counts as not visible.
					if (r.Width < 2 || r.Height < 2)
					{
						// If control is in partial removal may cause focus issue, even though it is not in when checking ContainsFocus (#145209)

						// issue: hosted control's focus is lost when it is moved into out of the view.
						// we need to check focus and do extra handling.
						if (c.ContainsFocus)
						{
							// A focused control is kept in Controls and parked off-screen at zero
							// size. EdgeMode makes this happen only once.
							if (!hc.EdgeMode)
							{
								// move the control out-of-screen regardless of it's removed or not
								// because par visible changes is ignored when parent control is not visible
								c.Bounds = new Rectangle(-32000, -32000, 0, 0);
								hc.EdgeMode = true; // the control is moved out of screen.
							}
						}
						else
						{
							// An unfocused control with no visible area is removed from Controls.
							coll.RemoveAt(i);
							i--;
						}
					}
				}
			}
		}

		/// <summary>
		/// Removes child controls tagged with an element that is hidden or hosted by another view.
		/// This runs on every invalidation and when the handle is destroyed.
		/// </summary>
		private void RemoveUnuseElements()
		{
			var coll = Controls;

			for (var i = 0; i < coll.Count; i++)
			{
				var host = coll[i].Tag as Element;
				if (host == null)
					continue;

				if (!host.Visible || host.HostControl != this)
				{
					coll.RemoveAt(i);
					i--;
					continue;
				}
			}
		}

		/// <summary>Releases the unmanaged resources used by this 
		/// <see cref="T:System.Windows.Forms.Control" /> and its child controls and optionally releases
		/// the managed resources.</summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Only the inner tooltip is disposed here; an external SuperTooltip is not.
			if (disposing)
			{
				// dispose the inner tooltip
				ResetTooltip();

				// Dispose Uia item
				_uiaItem?.Uninitialize();

				_impl.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Overriden Methods

		/// <summary>
		/// Raises the Invalidated event. 
		/// Inheriting classes should call the base class's method.
		/// </summary>
		/// <param name="e">
		/// An <see cref="InvalidateEventArgs"/> that contains the event data.
		/// </param>
		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			RemoveUnuseElements();
			base.OnInvalidated(e);
		}

		/// <summary>
		/// Raises the HandleDestroyed event. 
		/// Inheriting classes should call the base class's method.
		/// </summary>
		/// <param name="e">
		/// An <see cref="EventArgs"/> that contains the event data.
		/// </param>
		protected override void OnHandleDestroyed(EventArgs e)
		{
			RemoveUnuseElements();
			base.OnHandleDestroyed(e);
		}

		/// <summary>
		/// Raises the EnabledChanged event. 
		/// Inheriting classes should call the base class's method.
		/// </summary>
		/// <param name="e">
		/// An <see cref="EventArgs"/> that contains the event data.
		/// </param>
		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);

			if (Element != null)
				Element.Enabled = Enabled;
		}

		/// <summary>
		/// Raises the RightToLeftChanged event. 
		/// Inheriting classes should call the base class's method.
		/// </summary>
		/// <param name="e">
		/// An <see cref="EventArgs"/> that contains the event data.
		/// </param>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			base.OnRightToLeftChanged(e);

			// Only RightToLeft.Yes turns right-to-left on.
			if (Element != null)
				Element.RightToLeft = RightToLeft == RightToLeft.Yes;
		}

		/// <summary>
		/// Performs scaling actions when DPI changes.
		/// </summary>
		/// <param name="deviceDpiOld">Old DPI value.</param>
		/// <param name="deviceDpiNew">New DPI value.</param>
		protected override void RescaleConstantsForDpi(int deviceDpiOld, int deviceDpiNew)
		{
			base.RescaleConstantsForDpi(deviceDpiOld, deviceDpiNew);

			// rescale AutoSized control
			_hostedElement?.RescaleForDpi(deviceDpiOld, deviceDpiNew);
		}

		/// <summary>
		/// Routed through a virtual method so subclasses can supply the DPI.
		/// </summary>
		int IView.DeviceDpi => GetDeviceDpi();

		/// <summary>
		/// Gets the device DPI value.
		/// </summary>
		/// <returns>The device DPI value.</returns>
		protected virtual int GetDeviceDpi()
		{
			return DeviceDpi;
		}

		/// <summary>
		/// Gets element on which input focus rests.
		/// </summary>
		protected Element FocusedElement => _focusedElement;

		/// <summary>
		/// Set the input focus to specified element.
		/// </summary>
		/// <remarks>When setting the focus to <c>null</c> uses this control to get the input focus.</remarks>
		/// <param name="e">The element to get the input focus.</param>
		/// <returns><c>true</c> if the element successfully receives the input focus, <c>false</c> if element is not focusable or when switching of the focus is prevented during Validation.</returns>
		protected bool Focus(Element e)
		{
			// A null argument skips these checks and means no element focus: the old element is
			// validated and loses focus, and the control itself is not focused.
			if (e != null)
			{
				// A disabled or hidden element refuses focus before the ancestor walk, so it never
				// hands focus to an enabled parent.
				if (!e.IsEnabled || !e.IsVisible)
					return false;

				// Focus goes to the nearest focusable ancestor. If there is none, the call returns
				// false and focus is unchanged.
				while (e != null && !e.Focusable)
					e = e.Parent;

				if (e == null)
					return false;
			}

			// if focus has changed:
			if (e != _focusedElement)
			{
				// L: close old, deactivate:
				Element oldFocusEl = _focusedElement;
				// The 1000000-tick window is 100 ms (a tick is 100 ns). If validation is cancelled
				// at T, a focus request at T+50 ms is refused, and one at T+150 ms validates the
				// old element again.
				if (oldFocusEl != null)
				{
					// while validating, or shortly after a cancelled validation, the focus stays on the old element
					if (_isValidating || (!oldFocusEl.Validated && DateTime.UtcNow.Ticks - _nextValidationTime < 1000000))
					{
						// Keyboard focus goes back to the old element's hosted control so it stays
						// where validation held it. The Parent and CanFocus checks keep a detached
						// or hidden control from being focused.
						Control hostedControl = oldFocusEl.HostedControl;
						if (hostedControl != null && hostedControl.Parent != null && hostedControl.CanFocus)
							hostedControl.Focus();

						return false;
					}

					CancelEventArgs _cea = new CancelEventArgs();

					// L: #239637: mark the element as being validated so setting input focus to this element will not result in casuing stuck focus (i.e. calling Validated code path)
					oldFocusEl.Validated = true;

					// L>: validate - may prevent element from losing focus:
					_isValidating = true;
					try
					{
						oldFocusEl.OnValidating(_cea);
					}
					finally
					{
						// The flag is cleared in finally so a throwing handler does not leave
						// every later Focus call refused.
						_isValidating = false;
					}

					if (_cea.Cancel)
					{
						// Validated is cleared so the next focus attempt runs validation again
						// instead of passing straight through.
						oldFocusEl.Validated = false;

						// Starts the 100 ms window in which further focus changes are refused
						// without validating again.
						_nextValidationTime = DateTime.UtcNow.Ticks;
						return false;
					}

					_isValidating = true;
					try
					{
						oldFocusEl.OnValidated(EventArgs.Empty);
					}
					finally
					{
						_isValidating = false;
					}

					// #247864 filtering the element events            
					if (oldFocusEl == _focusedElement)
					{
						// Validating and Validated handlers can re-enter Focus and move the focus.
						// LostFocus is raised only if the old element still holds it.
						oldFocusEl.OnLostFocus(EventArgs.Empty);
						Invalidate(oldFocusEl);
					}
				}

				// make sure that focus element hasnt changed since we verified the event
				if (oldFocusEl == _focusedElement)
				{
					// If a handler already moved the focus, it is not overwritten here, yet the
					// call still returns true.
					_focusedElement = e;

					// request focus:
					if (e != null)
					{
						bool oldValue = HandleElementFocus;
						// Focus handling is switched off around base.Focus so OnGotFocus does not
						// pick a first or last element and re-enter Focus(Element).
						HandleElementFocus = false;
						base.Focus(); // do not use Focus() - it turns execution flow into at the infinite recursion loop of calls to Focus()
						HandleElementFocus = oldValue;

						// #247864 filtering the element events
						if (_focusedElement != null)
						{
							// Handlers run by base.Focus can clear the focused element, so it is
							// checked again before GotFocus is raised.
							_focusedElement.OnGotFocus(EventArgs.Empty);
							Invalidate(_focusedElement);
						}
					}
				}
			}

			// Also returned when the element already had focus, in which case no events are
			// raised.
			return true;
		}

		/// <summary>
		/// Gets or sets whether focus handling between consumer and elements is enabled (default = true).
		/// When enabled, focused element is updated automatically when parent control gets or losts focus (such as when switching between between applications).
		/// Tab/shift-tab navigation is enabled.
		/// </summary>
		protected bool HandleElementFocus { get; set; } = true;
		bool IView.HandleElementFocus
		{
			get { return HandleElementFocus; }
			set { HandleElementFocus = value; }
		}

		Element IView.FocusedElement => _focusedElement;

		/// <summary>
		/// Raises the Got Focus event.
		/// </summary>
		/// <param name="e">Supplied event arguments.</param>
		protected override void OnGotFocus(EventArgs e)
		{
			if (IsDisposed)
			{
				return;
			}

			// D93830: set focus to the first or last element
			if (HandleElementFocus)
			{
				if (_focusedElement == null && Element != null && Element.HasChildren)
				{
					// Shift held means focus arrived by Shift+Tab, so the search starts at the
					// last child and runs backward.
					bool forward = (ModifierKeys & (Keys.Shift)) == 0;
					// 246635: using firt/last element instead of Default or HitTest() for correct element selection
					var coll = Element.Children;
					Element enext = forward ? coll[0] : coll[coll.Count - 1];
					enext = GetNextElement(enext, forward, true, true, false);
					if (enext != null)
					{
						Focus(enext);
					}
				}
				else if (_focusedElement != null)
				{
					if (!_focusedElement.IsVisible || _focusedElement.HostControl == null)
					{
						// L: avoid any potential Focus() calls (esp. on 2nd call) - 
						// otherwise initial focus appear to be stuck on ribbon
						_focusedElement = null;
						Focus(null);
					}
					else
					{
						// Raised again when the control regains focus, for example after switching
						// applications, with the element kept.
						_focusedElement.OnGotFocus(e);
						// #247864 filtering the element events
						if (_focusedElement != null)
							Invalidate(_focusedElement);
					}

				}
			}

			base.OnGotFocus(e);
		}

		/// <summary>
		/// Raises the Leave event.
		/// </summary>
		/// <param name="e">Supplied event arguments.</param>
		protected override void OnLeave(EventArgs e)
		{
			// Leaving the control validates and clears element focus.
			Focus(null);
			base.OnLeave(e);
		}

		/// <summary>
		/// Raises the Validating event.
		/// </summary>
		/// <param name="e">Supplied event arguments.</param>
		protected override void OnValidating(CancelEventArgs e)
		{
			Element fel = _focusedElement;
			if (fel != null)
			{
				// An element that is not yet validated means its focus is still being set, so
				// control-level validation is cancelled to keep focus here.
				if (!fel.Validated)
				{
					// L> our focus is being set. Cancel this validation.
					// Focus hasn't been set yet but will be set very shortly, 
					// and hopefully it won't go beyond our boundary
					e.Cancel = true;
				}
				else
				{
					// The previous flag is restored rather than cleared, since this can run inside
					// the validation of Focus(Element).
					bool wasValidating = _isValidating;
					_isValidating = true;
					try
					{
						fel.OnValidating(e);
					}
					finally
					{
						_isValidating = wasValidating;
					}
				}
			}
			base.OnValidating(e);
		}

		/// <summary>
		/// Raises the Validated event.
		/// </summary>
		/// <param name="e">Supplied event arguments.</param>
		protected override void OnValidated(EventArgs e)
		{
			Element fel = _focusedElement;
			if (fel != null)
			{
				bool wasValidating = _isValidating;
				_isValidating = true;
				try
				{
					fel.OnValidated(e);
				}
				finally
				{
					_isValidating = wasValidating;
				}
			}
			base.OnValidated(e);
		}

		/// <summary>
		/// Raises the KeyDown event.
		/// </summary>
		/// <param name="e">Supplied event arguments.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (_focusedElement != null)
			{
				_focusedElement.OnKeyDown(e);
				// A key handler may dispose the control, so stop before touching Element.
				if (IsDisposed)
				{
					return;
				}
				if (Element.IsDirty)
				{
					Invalidate();
				}
			}
			// Only unhandled keys reach base processing.
			if (!e.Handled)
			{
				base.OnKeyDown(e);
			}
		}

		/// <summary>
		/// Raises the KeyUp event.
		/// </summary>
		/// <param name="e">Supplied event arguments.</param>
		protected override void OnKeyUp(KeyEventArgs e)
		{
			if (_focusedElement != null)
			{
				_focusedElement.OnKeyUp(e);
				if (IsDisposed)
				{
					return;
				}
				if (Element.IsDirty)
				{
					Invalidate();
				}
			}
			if (!e.Handled)
			{
				base.OnKeyUp(e);
			}
		}

		/// <summary>
		/// Raises the KeyPress event.
		/// </summary>
		/// <param name="e">Supplied event arguments.</param>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (_focusedElement != null)
			{
				_focusedElement.OnKeyPress(e);
				if (IsDisposed)
				{
					return;
				}
				if (Element.IsDirty)
				{
					Invalidate();
				}
			}
			if (!e.Handled)
			{
				base.OnKeyPress(e);
			}
		}

		/// <summary>
		/// Determines whether the specified key is a regular input key or a special key that requires preprocessing.
		/// </summary>
		/// <param name="keyData">The key to check.</param>
		/// <returns><c>true</c> if the specified key is a regular input key; otherwise, <c>false</c>.</returns>
		protected override bool IsInputKey(Keys keyData)
		{
			// With focus handling off, every key except Tab and Shift+Tab is an input key, so the
			// form keeps tab navigation.
			if (!HandleElementFocus)
			{
				// old behavior: compatibility with other aps:
				return keyData != Keys.Tab && keyData != (Keys.Tab | Keys.Shift);
			}

			// The focused element gets the first claim on any key.
			if (_focusedElement != null && _focusedElement.IsInputKey(keyData))
				return true;

			// Down and Up act like Tab and Shift+Tab. They count as input keys only when
			// ProcessTab actually moved focus, so this query moves focus as a side effect.
			// Otherwise the key is left to the form.
			switch (keyData)
			{
				case Keys.Down:
				case Keys.Tab:
					return ProcessTab(true);
				case Keys.Up:
				case Keys.Tab | Keys.Shift:
					return ProcessTab(false);
				default:
					return base.IsInputKey(keyData);

			}
		}

		/// <summary>
		/// Handles tabbing/shift tabbing.
		/// </summary>
		/// <return>return true if the focused element is changed, otherwise false for the focused element isn't changed</return>
		/// <param name="forward"><c>true</c> to move the focus forward; <c>false</c> to move it backward.</param>
		private bool ProcessTab(bool forward)
		{
			Element focusedElement = _focusedElement;

			if (focusedElement != null)
			{
				// First try the next element inside this control, without wrapping.
				Element e = GetNextElement(focusedElement, forward, true, false, false);
				if (e != null)
				{
					e.Focus();
					return true;
				}

				Control ctrl = Parent;
				if (ctrl != null)
				{
					// This tabbing is allowed in the cases that our control is
					// - control within parent user control
					// - pane within mdi child form

					focusedElement.Validated = true;
					Control ctrlCur = this; // L: control which contains current (or last focused) but may be => untill we find hosting form.   
					Control ctrlPar;      // L> control that hosts others, may be NULL
					// Climb the parent chain up to the first Form, asking each container to select
					// the control after the one that holds us.
					for (ctrlPar = ctrl.Parent; ctrlPar != null && !(ctrl is Form); ctrl = ctrlPar, ctrlPar = ctrlPar.Parent)
					{
						// A selection counts only if focus really left, or if element validation
						// was cancelled and reset Validated. That keeps focus here while still
						// consuming the key.
						if (ctrl.SelectNextControl(ctrlCur, forward, true, true, false))
						{
							// L: focus stays within our control since focus validation is cancelled (see df#200747)
							if (!ctrlCur.ContainsFocus || !focusedElement.Validated)
							{
								return true;
							}
						}

						ctrlCur = ctrl;
					}

					// L> if parent is ApplicationForm (the only form which matters), try to tab within it if this option exists
					if (ctrl.SelectNextControl(ctrlCur, forward, true, true, true))
					{
						if (!ctrlCur.ContainsFocus || !focusedElement.Validated)
						{
							return true;
						}
					}

					if (ctrl is Form ctrlAsForm)
					{
						// L> tabbing besides nested forms - to support tabbing between mdi children
						// allow tabbing when
						//   - we are hosted by MDI (<ctrlPar>)
						//   - ctrlPar is null (we reached the root control) since we are hosted by tabbed/top-level pane
						if (ctrlAsForm.IsMdiChild || ctrlAsForm.ParentForm == null)
						{
							// An MDI child or top-level form searches from its first or last
							// control.
							if (ctrlAsForm.SelectNextControl(null, forward, true, true, false))
							{
								if (!this.ContainsFocus || !focusedElement.Validated)
								{
									return true;
								}
							}
						}
					}
				}

				// Do not check validity of an element and stay in the focus (after failed SelectNextControl, etc) - switch to our another element
				e = GetNextElement(focusedElement, forward, true, false, true);
				// As a last resort, wrap around within this control's own elements.
				if (e != null)
				{
					e.Focus();
					return true;
				}
			}
			// False leaves focus unchanged and the key to default processing.
			return false;
		}

		/// <summary>
		/// Gets next element to which focus is moved. Can be overriden in subclasses to define custom behavior
		/// </summary>
		/// <param name="e">The element to start from.</param>
		/// <param name="forward"><c>true</c> to search forward; <c>false</c> to search backward.</param>
		/// <param name="tabStopOnly"><c>true</c> to consider only elements that are tab stops.</param>
		/// <param name="nested"><c>true</c> to include nested elements.</param>
		/// <param name="wrap"><c>true</c> to continue from the other end when the last element is reached.</param>
		/// <returns>The next element to get the focus, or <c>null</c> if there is none.</returns>
		protected virtual Element GetNextElement(Element e, bool forward, bool tabStopOnly, bool nested, bool wrap)
		{
			return _impl.GetNextFocusable(e, forward, tabStopOnly, wrap);
		}

		/// <summary>
		/// Gets or sets the captured element.
		/// </summary>
		protected Element CapturedElement { get; set; }

		/// <summary>
		/// Gets the hovered element.
		/// </summary>
		protected Element HoveredElement { get; private set; }

		/// <summary>
		/// Raises the MouseWheel event.
		/// </summary>
		/// <param name="e">Supplied event arguments.</param>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// Get the topmost element under the mouse pointer
			Element el = HitTest(e.Location);
			if (el != null && el.IsEnabled)
			{
				// The wheel bubbles from the hit element up through its ancestors until an enabled
				// one handles it. Disabled ancestors are skipped, not a stop.
				for (; el != null; el = el.Parent)
				{
					if (el.Enabled)
					{
						bool handled = el.OnMouseWheel(e);

						// in case if the element handled the mouse wheel
						if (handled)
						{
							// Handled is set only when the arguments support it. Base is skipped,
							// so the control's MouseWheel event is not raised.
							HandledMouseEventArgs m = e as HandledMouseEventArgs;
							if (m != null)
								m.Handled = true;

							return;
						}
					}
				}
			}

			base.OnMouseWheel(e);
		}

		/// <summary>
		/// Raises the MouseMove event.
		/// </summary>
		/// <param name="e">Supplied event arguments.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (IsDisposed)
			{
				return;
			}

			// The captured element receives moves even when the pointer is outside it.
			Element el = CapturedElement != null ? CapturedElement : HitTest(e.Location);
			if (el != null && el.IsEnabled)
			{
				el.OnMouseMove(e);
				if (Element.IsDirty)
				{
					Invalidate();
				}
			}

			CheckHover();

			base.OnMouseMove(e);
		}

		/// <summary>
		/// Raises the Click event.
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the event data.</param>
		protected override void OnClick(EventArgs e)
		{
			// DF#106290: layout the element if the client size has changed:
			UpdateClientSize();

			if (CapturedElement != null)
			{
				// fire Click only if the mouse pointer is over the captured element, #124086
				var elem = HitTest();
				// Click fires only if the pointer is released over the captured element.
				if (elem == CapturedElement && elem.IsEnabled)
				{
					CapturedElement.OnClick(e);
					if (IsDisposed)
					{
						return;
					}
					if (Element.IsDirty)
					{
						Invalidate();
					}
				}
			}
			base.OnClick(e);
		}

		/// <summary>
		/// Raises the DoubleClick event.
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the event data.</param>
		protected override void OnDoubleClick(EventArgs e)
		{
			// DF#106290: layout the element if the client size has changed:
			UpdateClientSize();

			Element el = HitTest();
			if (el != null && el.IsEnabled)
			{
				el.OnDoubleClick(e);
				if (IsDisposed)
				{
					return;
				}
				if (Element.IsDirty)
				{
					Invalidate();
				}
			}

			base.OnDoubleClick(e);
		}

		/// <summary>
		/// Raises the MouseDown event.
		/// </summary>
		/// <param name="e">Supplied event arguments.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// DF#106290: layout the element if the client size has changed:
			UpdateClientSize();

			// if touch behavior is enabled we need to send mouse move to update "hover" area to respone mouse right button down
			var enterLikeHover = !TouchProcessor.IsCursorVisible();
			// Without a visible cursor no mouse move precedes the press, so an enter is
			// synthesized to set up hover state. _mouseEntered keeps it from being raised twice.
			if (enterLikeHover)
				OnMouseEnter(null);

			Element el = HitTest(e.Location);
			// While another element holds capture, a second press is not routed to elements.
			if (el != null && CapturedElement == null)
			{
				if (el.IsEnabled)
				{
					var isSelectable = GetStyle(ControlStyles.Selectable);

					if (isSelectable && !ContainsFocus && !DesignMode)
					{
						// If the control is not focused, we need to focus host control before MouseDown/Click.
						// To keep compatibility with apps, avoid element-focus setting initiated from Focus of consumer control.
						// This way maintains old focus behavior when HandleElementFocus is off.

						// focus the control in its scope to get focus on MouseDown.
						bool focused = false;
						// Records whether the pressed button is still down before focusing. If it
						// has been released by the time base.Focus returns, the element never gets
						// the press, since no MouseUp would release its capture.
						if ((e.Button == MouseButtons.Left && (MouseButtons & MouseButtons.Left) == MouseButtons.Left)
							|| (e.Button == MouseButtons.Right && (MouseButtons & MouseButtons.Right) == MouseButtons.Right))
						{
							// mouse button was down.
							focused = true;
						}

						var oldValue = HandleElementFocus;
						HandleElementFocus = false;
						// focus the control itself
						base.Focus();
						HandleElementFocus = oldValue;

						if (focused)
						{
							// check button down status. if the buton was up, we cannot set cature because mouse up will not be happened.
							if ((e.Button == MouseButtons.Left && (MouseButtons & MouseButtons.Left) != MouseButtons.Left)
								|| (e.Button == MouseButtons.Right && (MouseButtons & MouseButtons.Right) != MouseButtons.Right))
							{
								// don't pass down the event to the element
								// otherwise, element will have captured and not released .
								return;
							}
						}
					}

					CapturedElement = el;
					// Focus may be refused by validation, but the capture stays. A non-selectable
					// control drops element focus instead.
					Focus(isSelectable ? CapturedElement : null);
					// A handler that replaces Element clears CapturedElement, so it is checked
					// again.
					if (CapturedElement != null)
					{
						if (enterLikeHover)
							CapturedElement.OnMouseEnter(null);

						CapturedElement.OnMouseDown(e);
						if (IsDisposed)
						{
							return;
						}
						if (Element.IsDirty)
						{
							Invalidate();
						}
					}
				}
				else
				{
					// if element is disabled, we only capture the mouse event to display the hightlightted hit area
					CapturedElement = el;
					// A disabled element is captured for the hit highlight. It is pressed only
					// with the right button, so a context menu can open.
					if (e.Button == MouseButtons.Right)
					{
						// if touch behavior is enabled we need to send mouse move to update "hover" area to respone mouse right button down
						if (enterLikeHover)
							el.OnMouseEnter(null);

						// if element is disabled, raise OnMouseDown so a context menu can be shown for the disabled element
						el.OnMouseDown(e);
					}
				}
			}

			base.OnMouseDown(e);
		}

		/// <summary>
		/// Raises the MouseUp event.
		/// </summary>
		/// <param name="e">Supplied event arguments.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// DF#106290: layout the element if the client size has changed:

			UpdateClientSize();

			// if touch behavior is enabled we need to send mouse move to update "hover" area to respone mouse right button down
			var leaveLikeHover = !TouchProcessor.IsCursorVisible();

			Element el = CapturedElement != null ? CapturedElement : HitTest(e.Location);
			if (el != null)
			{
				if (el.IsEnabled)
				{
					el.OnMouseUp(e);
					if (leaveLikeHover)
						el.OnMouseLeave(null);

					if (IsDisposed)
					{
						return;
					}
					if (Element.IsDirty)
					{
						Invalidate();
					}
				}
				else if (e.Button == MouseButtons.Right)
				{
					// call MouseUp so that a context menu can be shown
					el.OnMouseUp(e);
					if (leaveLikeHover)
						el.OnMouseLeave(null);
				}
				else if (e.Button == MouseButtons.Left)
				{
					// if left button-up event and element is disabled we make sure the focus is not shifted
					el.OnMouseLostCapture(e);
					if (leaveLikeHover)
						el.OnMouseLeave(null);

					if (IsDisposed)
					{
						return;
					}
					if (Element.IsDirty)
					{
						Invalidate();
					}
				}
			}

			// Capture is always released on mouse up, and hover is then recomputed.
			CapturedElement = null;
			CheckHover();

			base.OnMouseUp(e);
			// In touch mode a leave follows every release so hover does not stick.
			if (leaveLikeHover)
				OnMouseLeave(null);
		}

		/// <summary>
		/// Raises the MouseEnter event.
		/// </summary>
		/// <param name="e">
		/// An <see cref="EventArgs"/> that contains the event data.
		/// </param>
		protected override void OnMouseEnter(EventArgs e)
		{
			if (!_mouseEntered)
			{
				_mouseEntered = true;

				// Check hovered element:
				CheckHover();
				base.OnMouseEnter(e);
			}
		}

		/// <summary>
		/// Raises the MouseLeave event.
		/// </summary>
		/// <param name="e">
		/// An <see cref="EventArgs"/> that contains the event data.
		/// </param>
		protected override void OnMouseLeave(EventArgs e)
		{
			if (_mouseEntered)
			{
				_mouseEntered = false;

				// Leaving the control drops any capture.
				CapturedElement = null;

				// Check hovered element:
				CheckHover();
				base.OnMouseLeave(e);
			}
		}

		/// <summary>
		/// Determines element to hover.
		/// Disables all element's "hovered" members.
		/// </summary>
		protected void CheckHover()
		{
			// Hover is not recomputed while the hosted element is dirty. OnPaint calls CheckHover
			// again after layout.
			if (IsDisposed || _hostedElement.IsDirty || DesignMode)
			{
				return;
			}

			Element hovered = null;
			if (_mouseEntered)
			{
				// With the pointer outside, hovered stays null, so hover clears on leave.
				hovered = HitTest();
			}

			// While capture is active, the captured element keeps the enter state and cursor.
			// Otherwise the nearest enabled ancestor of the hovered element takes them.
			Element mouseDown = CapturedElement;
			if (CapturedElement == null)
			{
				// Determine enabled mouse-down element:
				for (Element enabledElement = hovered; enabledElement != null; enabledElement = enabledElement.Parent)
				{
					// check enabled state only - hitTest() can return invisible element in some cases (df#200496)
					if (enabledElement.IsEnabled)
					{
						mouseDown = enabledElement;
						break;
					}
				}
			}

			// Check hovered element:
			if (hovered != HoveredElement)
			{
				// Disabled elements get no hover events but still become HoveredElement, so
				// tooltips still resolve for them.
				if (HoveredElement != null && HoveredElement.IsEnabled)
				{
					HoveredElement.OnMouseLeaveHover(EventArgs.Empty);
				}
				HoveredElement = hovered;
				if (HoveredElement != null && HoveredElement.IsEnabled)
				{
					HoveredElement.OnMouseEnterHover(EventArgs.Empty);
				}

				UpdateToolTip();
			}

			// Check mouse-down element:
			if (mouseDown != _disabledElment)
			{
				if (_disabledElment != null && _disabledElment.IsEnabled)
				{
					_disabledElment.OnMouseLeave(EventArgs.Empty);
				}
				_disabledElment = mouseDown;
				if (_disabledElment != null && _disabledElment.IsEnabled)
				{
					_disabledElment.OnMouseEnter(EventArgs.Empty);
				}

				// The cursor is recomputed only when this element changes.
				UpdateMouseCursor();
			}
		}

		/// <summary>
		/// Raises the Paint event.
		/// </summary>
		/// <param name="e">Supplied event arguments.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// L: do not attempt to repaint the control (causes "delay" in focus processing)
			// after it was disposed.

			if (IsDisposed)
			{
				base.OnPaint(e);
				return;
			}

			// do not paint while the element is being laid out
			if (_isPaintProcessing)
			{
				// Paint requests arriving during Layout are dropped.
				return;
			}


			UpdateElementBounds();

			// Check that focused element is visible.
			// This is important - in some scenario we may have non-visible focused element first before
			// it could be validated (in OnGotFocus)
			if (_focusedElement != null)
			{
				if (!_focusedElement.IsVisible || _focusedElement.HostControl == null)
				{
					// A hidden or detached focused element is replaced by the first tab stop
					// (wrapping) when focus handling is on, and by nothing otherwise. The field is
					// cleared first so that element is not validated.
					Element enext = HandleElementFocus ? GetNextElement(Element, true, true, false, true) : null;
					// L: avoid any potential Focus() calls (esp. on 2nd call) - 
					// otherwise initial focus appear to be stuck on ribbon
					_focusedElement = null;
					Focus(enext);
				}
			}

			if (Element != null)
			{
				_impl.MarkDirty();

				// Set around Layout so a nested paint returns early.
				_isPaintProcessing = true;
				_hostedElement.Layout(e.Graphics);
				_isPaintProcessing = false;

				// D92937
				CheckHover();

				//render client area:
				Rectangle rr = Element.Bounds;
				// The element's full size, placed at the origin.
				rr.Location = Point.Empty;
				Graphics graph = e.Graphics;
				Point ptOrg = GetScrollOrigin();
				using (Region oldClip = graph.Clip)
				{
					// issue: The element may be removed when it is out of screen
					// We need to move them to inside to render correctly.
					//
					// +---------------+
					// |+----+         |
					// ||    |         |
					// || XX +-+ hosted|control is out of screen.but it should be displayed
					// |+---|-+ |       |inside the area where is shaded with 'XX'
					// |    +---+       |
					// |               |
					// +---------------+
					//
					//

					// the above case, the element is cliped at up-left
					if (ptOrg.X > 0 && ptOrg.Y > 0)
					{
						Rectangle renderRect = rr;
						renderRect.Size = new Size(ptOrg.X, ptOrg.Y);
						// Each pass draws the full element at the origin, clipped to its own
						// region, so content scrolled above or to the left of the origin still
						// shows. For a 300x200 element with origin (20,10), the passes clip to a
						// 20x10 corner at (0,0), a 300x10 top strip at (20,0), a 20x200 left strip
						// at (0,10), and the 300x200 main area at (20,10).
						DoRender(rr, graph, renderRect, Point.Empty, ptOrg, oldClip);
					}
					
          // some elements may be cliped at up, set the renderRect's height to ptOrg.Y (df#298396)
					if (ptOrg.Y > 0)
					{
						Rectangle renderRect = rr;
						renderRect.X = ptOrg.X;
						renderRect.Height = ptOrg.Y;
						DoRender(rr, graph, renderRect, new Point(0, 0), ptOrg, oldClip);
					}

					// the above case, the element is cliped at left
					if (ptOrg.X > 0)
					{
						Rectangle renderRect = rr;
						renderRect.Y = ptOrg.Y; //ptOrg.Y-1 will make grid row not aligned when X is -1, so assign Y , reported in #279468
            renderRect.Width = ptOrg.X; 
						DoRender(rr, graph, renderRect, new Point(0, 0), ptOrg, oldClip);
					}

					// render the element at basic position
					{
						Rectangle renderRect = rr;
						renderRect.Location = ptOrg;
						// render needs FULL size in case when element is partially clipped at the bottom-right area of the client area (#247580)
						// hence pass the full rect as client area and use its offset instead
						DoRender(rr, graph, renderRect, Point.Empty, Point.Empty, oldClip);
					}
				}
			}

			// D84274: update when layout changed (captured elements probably).            
			RemoveUnuseHostedControls();
			base.OnPaint(e);
		}

		private void DoRender(Rectangle clientRect, Graphics graph, Rectangle renderRect, Point point, Point scrollOrigin, Region oldRegion)
		{
			var rr2 = renderRect;
			// The clip is narrowed for this pass only and then reset to the clip saved before all
			// passes, so the passes never compound each other's clipping.
			graph.IntersectClip(rr2);
			var lrr2 = clientRect;
			lrr2.Offset(point);
			Element.Render(graph, lrr2);
			graph.Clip = oldRegion;
		}

		/// <summary>
		/// Gets or sets the horizontal and vertical position of the virtual client area for a specified element.
		/// </summary>
		/// <param name="e">The element.</param>
		/// <param name="contentArea"><c>true</c> to get the absolute positions within the virtual client area, <c>false</c> - use location of the client area.</param>
		/// <param name="clip"><c>true</c> to clip the bounds.</param>
		/// <returns>The bounds of the element.</returns>
		protected Rectangle GetBounds(Element e, bool contentArea = false, bool clip = false)
		{
			return e.GetBounds(null, contentArea, clip);
		}

		/// <summary>
		/// Updates the associated element's bounds.
		/// </summary>
		protected virtual void UpdateElementBounds()
		{
			if (Element != null)
			{
				// The root element is always sized to the client area unless a subclass overrides
				// this.
				Element.Size = ClientSize;
			}
		}

		private void UpdateClientSize()
		{
			if (Element != null)
			{
				// Layout runs only when the size differs, so mouse handlers hit-test current
				// bounds.
				if (ClientSize != Element.Size)
				{
					UpdateElementBounds();
					Element.Layout();
				}
			}
		}

		private Point GetScrollOrigin()
		{
			if (Element != null)
				return Element.GetScrollOrigin();
			return Point.Empty;
		}

		/// <summary>
		/// Determines the topmost child element at the current pointer's position.
		/// </summary>
		protected Element HitTest()
		{
			var pt = PointToClient(MousePosition);
			return HitTest(pt);
		}

		/// <summary>
		/// Determines the topmost child element at the specified point.
		/// </summary>
		protected Element HitTest(Point pt)
		{
			if (Element == null)
				return null;

			return Element.HitTest(pt);
		}

		#endregion

		#region Mouse Cursor
		/// <summary>
		/// Gets the current active cursor
		/// </summary>
		public override System.Windows.Forms.Cursor Cursor
		{
			get => base.Cursor;
			set
			{
				// Remembers the control's own cursor. Element cursors replace base.Cursor
				// temporarily, and UpdateMouseCursor falls back to this one.
				_cursor = value;

				// Restore "active" cursor, if necessary:
				if (value != base.Cursor)
				{
					base.Cursor = value;
				}
			}
		}

		// forces the mouse cursor to update
		private void UpdateMouseCursor()
		{
			Cursor ref_c = null;
			// The nearest ancestor whose render style has a cursor wins.
			for (Element enabledElement = _disabledElment; enabledElement != null; enabledElement = enabledElement.Parent)
			{
				Cursor c = enabledElement.RenderStyle.Cursor;
				if (c != null)
				{
					ref_c = c;
					break;
				}
			}

			if (Cursor != ref_c)
			{
				if (ref_c == null)
					ref_c = _cursor;
				base.Cursor = ref_c;
			}
		}

		#endregion

		#region Tooltips

		/// <summary>
		/// Gets or sets the external instance of <see cref="C1SuperTooltip"/> class
		/// used to display tooltips for inner elements.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("XView.SuperTooltip", "The external instance of C1SuperTooltip class used to display tooltips for inner elements.")]
		[TypeConverter(typeof(SuperTooltipBaseConverter))]
		[DefaultValue(null)]
		protected C1.Win.SuperTooltip.C1SuperTooltipBase SuperTooltip
		{
			get
			{
				return _externalTooltip;
			}
			set
			{
				if (_externalTooltip != value)
				{
					// move tooltips from the previous instance to the new one:
					var oldValue = _externalTooltip ?? InnerTooltip;
					_externalTooltip = value;
					var newValue = _externalTooltip ?? InnerTooltip;
					if (ShowToolTips)
					{
						oldValue.TransferToolTips(this, newValue);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the internal instance of <see cref="C1SuperTooltip"/> class
		/// used to display tooltips for inner elements.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected C1.Win.SuperTooltip.C1SuperTooltipBase InnerTooltip
		{
			get
			{
				// make sure internal tooltip instance used to display
				// tooltips for inner elements exists
				if (_tooltip == null)
				{
					_tooltip = new C1.Win.SuperTooltip.C1SuperTooltipBase();
					_tooltip.RoundedCorners = true;
					_tooltip.BackgroundGradient = C1.Win.SuperTooltip.BackgroundGradient.Automatic;
				}

				return _tooltip;
			}
		}

		/// <summary>
		/// Gets the effective instance of <see cref="C1SuperTooltip"/> class
		/// used to display tooltips for inner elements.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected C1.Win.SuperTooltip.C1SuperTooltipBase EffectiveTooltip
		{
			get
			{
				return _externalTooltip ?? InnerTooltip;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if tooltips are visible or not.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(false)]
		protected bool ShowToolTips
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
					if (!value)
					{
						// Tips are cleared on whichever instance is in use. The inner one is not
						// created just to clear it.
						if (_externalTooltip != null)
							_externalTooltip.RemoveToolTipsForView(this);
						else if (_tooltip != null)
							_tooltip.RemoveToolTipsForView(this);
					}
				}
			}
		}

		/// <summary>
		/// Sets the tooltip string for the specified control.
		/// </summary>
		protected void SetToolTip(Control control, string text)
		{
			// Always uses the inner instance, even when an external one is set.
			InnerTooltip.SetToolTipInt(control, text);
		}

		/// <summary>
		/// Gets the tooltip string for the specified control.
		/// </summary>
		protected string GetToolTip(Control control)
		{
			return InnerTooltip.GetToolTipInt(control);
		}

		/// <summary>
		/// Updates tooltip for the control so that tooltip is assigned
		/// according to the tooltip text of the hovered XView element.
		/// </summary>
		protected void UpdateToolTip()
		{
			// update tooltip information for hovered element
			var _tt = _externalTooltip ?? _tooltip;
			if (ShowToolTips)
			{
				if (_tt == null || !_tt.TrackingMode)
				{
					string sNewTooltip = string.Empty;
					// Walks from the hovered element up. The first non-empty text wins, and an
					// element with empty text does not hide its parent's text.
					for (Element tooltipElement = HoveredElement;
							 tooltipElement != null;
							 tooltipElement = tooltipElement.Parent)
					{
						var toolTipElement = tooltipElement as IToolTipElement;
						if (toolTipElement != null)
						{
							sNewTooltip = toolTipElement.ToolTipText;
							if (sNewTooltip != null && sNewTooltip.Length > 0)
								break;
						}
					}
					if (sNewTooltip == null)
						sNewTooltip = string.Empty;

					string sOldTooltip = _tt != null ?
						_tt.GetToolTipInt((Control)this) : string.Empty;

					// L: compare string values instead of references:
					if (sNewTooltip != sOldTooltip)
					{
						// The inner tooltip is created only when there is a change to apply. Empty
						// text with no tooltip creates none.
						if (_tt == null)
							_tt = InnerTooltip;

						_tt.SetToolTipInt((Control)this, sNewTooltip);
					}
				}
			}
		}

		/// <summary>
		/// Hides tooltip.
		/// </summary>
		protected void HideToolTip()
		{
			var _tt = _externalTooltip ?? _tooltip;
			_tt?.Hide();
		}

		private void ResetTooltip()
		{
			if (_tooltip != null)
			{
				// revomove all associated infromation
				_tooltip.RemoveAll();
				_tooltip.Dispose();
				// The next InnerTooltip access creates a fresh instance.
				_tooltip = null; // to be uninitialized in the getter
			}
		}
		#endregion

		#region IView
		bool IView.Focus(Element element)
		{
			return Focus(element);
		}

		Element IView.Element
		{
			get
			{
				return Element;
			}
			set
			{
				Element = value;
			}
		}

		System.Drawing.Rectangle IView.GetBounds(Element element)
		{
			return GetBounds(element);
		}

		System.Drawing.Rectangle IView.GetBounds(Element element, bool contentArea, bool clip)
		{
			return GetBounds(element, contentArea, clip);
		}

		void IView.CheckHover()
		{
			CheckHover();
		}

		/// <summary>
		/// References are cleared without leave events, so the next CheckHover raises enter events
		/// again.
		/// </summary>
		void IView.ResetDisabledElement()
		{
			// #270296 as HoveredElement is != null, OnMouseEnterHover is not called
			if (HoveredElement != null && !HoveredElement.Enabled)
				HoveredElement = null;

			if (_disabledElment != null && !_disabledElment.Enabled)
				_disabledElment = null;
		}

		bool IView.IsInputKey(Control control, Keys keyData)
		{
			return IsInputKey(keyData);
		}

		Element IView.HitTest()
		{
			return HitTest();
		}

		void IView.Invalidate(Element element)
		{
			Invalidate(element);
		}
		#endregion

		#region IView
		/// <summary>
		/// Performs the work of setting the specified bounds of this control.
		/// </summary>
		/// <param name="x">The new left position.</param>
		/// <param name="y">The new top position.</param>
		/// <param name="width">The new width.</param>
		/// <param name="height">The new height.</param>
		/// <param name="specified">The bounds to use.</param>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			var oldValue = Bounds;
			base.SetBoundsCore(x, y, width, height, specified);
			// The old bounds are captured before the base call. The event is raised on every call,
			// even when the bounds are unchanged.
			BoundsChangedEvent?.Invoke(this, new BoundsChangedEventArgs(oldValue, Bounds));
		}
		#endregion

		/// <summary>
		/// Occurs when control's bounds changing.
		/// </summary>
		internal event EventHandler<BoundsChangedEventArgs> BoundsChangedEvent;

		#region ISupportUiaPeer implementation

		/// <summary>
		/// Gets a value indicating whether all elements of this item are hidden to UIA.
		/// </summary>
		bool ISupportUia.IsOffscreen => false;

		/// <summary>
		/// Gets the parent object supporting UIA.
		/// Re-implementation of standard implementation of this property.
		/// </summary>
		ISupportUia ISupportUia.Parent => null;

		/// <summary>
		/// The Name property is normally used for fundamental, human - readable text
		/// that is mainly used to distinguish one instance of a control from another.
		/// If the sibling instances have no particular reason to distinguish one from another,
		/// then the same name can be used on each instance.
		/// </summary>
		string ISupportUia.UiaName => Name;

		/// <summary>
		/// Occurs when the bounds are changed.
		/// </summary>
		event EventHandler<BoundsChangedEventArgs> ISupportUia.BoundsChanged
		{
			add { BoundsChangedEvent += value; }
			remove { BoundsChangedEvent -= value; }
		}

		/// <summary>
		/// Sets the keyboard input focus on the control.
		/// </summary>
		void ISupportUia.SetFocus()
		{
			if (CanFocus)
				Focus();
		}

		#endregion

		#region Uia support

		private const int UiaRootObjectId = -25;

		private UiaItem _uiaItem;

		/// <summary>
		/// Returns UIA item instance.
		/// </summary>
		/// <param name="create">Specifies whether it's necessary to create <see cref="UiaItem"/> instance if it does not exist.</param>
		/// <param name="uiaParent">UIA item, which represents the parent object in UIA hierarchy.</param>
		/// <returns><see cref="UiaItem"/> instance.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual UiaItem GetUiaItem(bool create = false, UiaItem uiaParent = null)
		{
			// Create new UIA item if it doesn't exist.
			if (_uiaItem == null & create)
			{
				// Created once, on demand. The base CreateUiaItem returns null, so WM_GETOBJECT
				// falls back to base handling.
				_uiaItem = CreateUiaItem(uiaParent);
				_uiaItem?.Initialize();
			}
			return _uiaItem;
		}

		/// <summary>
		/// Processes Windows messages.
		/// </summary>
		/// <param name="m">The Windows Message to process</param>
		protected override void WndProc(ref Message m)
		{
			// WM_GETOBJECT - The message that UIA sends when it looks for an implementation of IRawElementProviderSimple on the UI element.
			if (m.Msg == 0x003D && m.LParam == (IntPtr)UiaRootObjectId && !DesignMode && GetUiaItem(true) != null)
				m.Result = System.Windows.Automation.Provider.AutomationInteropProvider.ReturnRawElementProvider(this.Handle, m.WParam, m.LParam, GetUiaItem());
			else
				base.WndProc(ref m);
		}

		/// <summary>
		/// Creates <see cref="UiaItem"/> instance for further UIA support.
		/// </summary>
		/// <param name="uiaParent"><see cref="UiaItem"/> instance, which represents parent object in the automation hierarchy.</param>
		/// <returns>New <see cref="UiaItem"/> instance.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual UiaItem CreateUiaItem(UiaItem uiaParent = null) => null;

		/// <summary>
		/// Refreshes inner UIA items.
		/// </summary>
		/// <param name="cachedObject">Object which created inner UIA items.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RefreshInnerUiaItems(object cachedObject = null)
		{
			// With a cached object, the item found in the cache for it is refreshed instead of the
			// root item.
			if (cachedObject == null)
				GetUiaItem()?.RefreshInnerItems();
			else
				UiaItem.FindUiaItemInCache(cachedObject)?.RefreshInnerItems();
		}

		#endregion
	}
}
