/*
 * Extends a text box with input handling for plain, masked, editor-driven and date/time-field
 * editing, plus hooks that let a host embed it as a cell editor. Keyboard input goes through a
 * fixed chain of helpers (keyboardHandler, keyMapper, maskInfo, editorCore, dateTimeFieldState),
 * and the chain stops at the first helper that marks the event handled. WndProc intercepts
 * clipboard, non-client, IME and UI Automation messages before the native control sees them, and
 * redraws the placeholder and focus rectangle afterwards. Focus, validation and Escape handling
 * share the fields detachedValue, TextByteUtils and enforceMaxLength to decide when text is
 * committed to, or reloaded from, the bound value. The NormeRel methods configure the control from
 * an attribute dictionary and answer the host's questions about value, bounds and which keys end
 * editing.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.GaldaZo
{
	public partial class C1TextBox : global::System.Windows.Forms.TextBox, global::System.ComponentModel.ISupportInitialize, global::System.ComponentModel.ICustomTypeDescriptor, global::IInputBehavior, global::IComparerProvider, global::IVisualStyled, IEmbeddedEditor, global::C1.Win.Themes.Shared.IC1ThemeControl, global::IRootPathHost, global::IThemeHost
	{
		/// <summary>
		/// A wheel notch up increments the active date/time part and a notch down decrements it.
		/// Nothing happens if another handler already marked the wheel event handled.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			HandledMouseEventArgs handledArgs = e as HandledMouseEventArgs;
			if (handledArgs != null && handledArgs.Handled)
			{
				return;
			}
			if (!isDisposed && dateTimeFieldState.Active)
			{
				if (e.Delta > 0)
				{
					dateTimeFieldState.IncrementPart();
					return;
				}
				dateTimeFieldState.DecrementPart();
			}
		}

		/// <summary>
		/// FormatStateChecker pairs this down with the next OnMouseUp, so an up without a matching
		/// down on this control is ignored. A double or multi click selects all, and
		/// clickSelectedAll makes OnMouseUp select all again. A single click in date/time mode
		/// selects the part under the caret, unless the value is DBNull and fewer than
		/// doubleClickTicks ticks have passed since lastClickTicks.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			FormatStateChecker = true;
			base.OnMouseDown(e);
			clickSelectedAll = false;
			lastClickTicks2 = DateTime.Now.Ticks;
			if (isDisposed || !(editorCore.Active || dateTimeFieldState.Active) || e.Button != MouseButtons.Left)
			{
				return;
			}
			if (e.Clicks > 1)
			{
				if (dateTimeFieldState.Active && base.Text.Length == 0)
				{
					dateTimeFieldState.UpdateDisplay();
				}
				SelectAll();
				clickSelectedAll = true;
				return;
			}
			if (dateTimeFieldState.Active && (!(currentValue is DBNull) || lastClickTicks2 >= lastClickTicks + doubleClickTicks))
			{
				dateTimeFieldState.SelectPartAtPosition(SelectionStart);
			}
		}

		/// <summary>
		/// Only runs after a down recorded by OnMouseDown, and clears that flag so one down serves
		/// one up.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (!FormatStateChecker)
			{
				return;
			}
			FormatStateChecker = false;
			base.OnMouseUp(e);
			if (isDisposed || !(editorCore.Active || dateTimeFieldState.Active) || e.Button != MouseButtons.Left)
			{
				return;
			}
			if (clickSelectedAll)
			{
				SelectAll();
				clickSelectedAll = false;
				return;
			}
			if (dateTimeFieldState.Active && (!(currentValue is DBNull) || lastClickTicks2 >= lastClickTicks + doubleClickTicks))
			{
				dateTimeFieldState.UpdateDisplay();
			}
		}

		/// <summary>
		/// Hover starts AccessorProxy watching, and OnMouseLeave stops it, so watching only runs
		/// while the pointer is over the control.
		/// </summary>
		protected override void OnMouseEnter(EventArgs e)
		{
			controlTracker.DrawTextBorder(this);
			base.OnMouseEnter(e);
			AccessorProxy.StartWatching();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			controlTracker.DrawTextFocus(this);
			base.OnMouseLeave(e);
			RefreshNonClientFrame();
			AccessorProxy.StopWatching();
		}

		/// <summary>
		/// Tab without Ctrl or Alt becomes an input key when embedded, or when AcceptsTab is set in
		/// masked or date/time mode. OnKeyPress then receives it and can move focus itself.
		/// Shift+Tab qualifies too, because Shift is not excluded.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			bool isInput = base.IsInputKey(keyData);
			if (!isInput && !isDisposed && (keyData & Keys.KeyCode) == Keys.Tab && (keyData & (Keys.Control | Keys.Alt)) == Keys.None)
			{
				isInput = m_c1embedded || AcceptsTab && (maskInfo.IsMaskedMode() || dateTimeFieldState.Active);
			}
			return isInput;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (!isDisposed)
			{
				base.OnKeyDown(e);
				ProcessKeyDown(e);
			}
		}

		/// <summary>
		/// The order matters: each later helper sees the key only if every earlier one left Handled
		/// false, so keyboardHandler has first claim and dateTimeFieldState has last.
		/// </summary>
		protected virtual void ProcessKeyDown(KeyEventArgs e)
		{
			if (e.Handled || isDisposed)
			{
				return;
			}
			keyboardHandler.HandleKeyDown(e);
			if (e.Handled)
			{
				return;
			}
			keyMapper.m_a(e);
			if (e.Handled)
			{
				return;
			}
			maskInfo.HandleKeyDown(e);
			if (e.Handled)
			{
				return;
			}
			editorCore.HandleKeyDown(e);
			if (e.Handled)
			{
				return;
			}
			dateTimeFieldState.ProcessKeyDown(e);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			if (!isDisposed)
			{
				base.OnKeyUp(e);
				ProcessKeyUp(e);
			}
		}

		protected virtual void ProcessKeyUp(KeyEventArgs e)
		{
			keyMapper.m_b(e);
		}

		/// <summary>
		/// Brackets a key press. isDrawingCaret is cleared here, and if something sets it during
		/// the press, EndValueUpdate raises a single ValueChanged.
		/// </summary>
		private void BeginValueUpdate()
		{
			isTextSelected = true;
			isDrawingCaret = false;
		}

		private void EndValueUpdate()
		{
			isTextSelected = false;
			if (isDrawingCaret)
			{
				OnValueChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Sends EM_GETLINECOUNT through DefWndProc, so the message skips this control's WndProc
		/// override and reads the native count directly.
		/// </summary>
		private int NativeLineCount
		{
			get
			{
				// EM_GETLINECOUNT
				Message message = Message.Create(Handle, 0x00BA, IntPtr.Zero, IntPtr.Zero);
				base.DefWndProc(ref message);
				return message.Result.ToInt32();
			}
		}

		/// <summary>
		/// A MaxLineCount of 0 means no limit. With MaxLineCount 3 and three lines, the limit is
		/// reached, which blocks another Enter, but IsLineLimitExceeded stays false.
		/// </summary>
		private bool IsLineLimitReached()
		{
			if (MaxLineCount == 0)
			{
				return false;
			}
			return Lines.Length >= MaxLineCount;
		}

		private bool IsLineLimitExceeded()
		{
			if (MaxLineCount == 0)
			{
				return false;
			}
			return Lines.Length > MaxLineCount;
		}

		/// <summary>
		/// Enter is dropped once the line limit is reached. A key rejected by keyMapper raises
		/// InvalidInput.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (isDisposed)
			{
				return;
			}
			if (e.KeyChar == '\r' && IsLineLimitReached())
			{
				e.Handled = true;
				return;
			}
			keyMapper.m_c(e);
			if (e.Handled)
			{
				RaiseInvalidInput(new EventArgs());
				return;
			}
			// In masked or date/time mode, a non-embedded Tab is consumed here. A nonzero
			// ControlStartup first moves focus forward (positive) or backward (negative), and the
			// value is reset to 0 even if that move throws.
			if (e.KeyChar == '\t' && !m_c1embedded && (maskInfo.IsMaskedMode() || dateTimeFieldState.Active))
			{
				if (ControlStartup != 0)
				{
					try
					{
						SelectNextParentControl(ControlStartup > 0, false);
					}
					finally
					{
						ControlStartup = 0;
					}
				}
				e.Handled = true;
			}
			if (e.Handled)
			{
				return;
			}
			BeginValueUpdate();
			try
			{
				if (!isDisposed)
				{
					base.OnKeyPress(e);
				}
				if (!isDisposed)
				{
					ProcessKeyPress(e);
				}
				// When embedded, Escape and Tab are always marked handled, and so is Enter unless
				// a multiline box is used with Shift. The host then handles these keys instead of
				// the text box.
				if (!e.Handled && m_c1embedded)
				{
					if ((!Multiline || Control.ModifierKeys != Keys.Shift) && e.KeyChar == '\r' || e.KeyChar == '\u001B' || e.KeyChar == '\t')
					{
						e.Handled = true;
					}
				}
			}
			finally
			{
				EndValueUpdate();
			}
		}

		/// <summary>
		/// In byte mode, remaining is MaxLength minus the selection length. When exactly one unit
		/// is left after the current text width, a full-width character is refused. For example,
		/// MaxLength 10, no selection and text width 9 leave 1, so the character is blocked.
		/// </summary>
		protected virtual void ProcessKeyPress(KeyPressEventArgs e)
		{
			int remaining = MaxLength - SelectionLength;
			if (MaxLengthUnit == LengthUnit.Byte && remaining - WidthHelper.GetWidth(Text) == 1 && WidthHelper.IsFullWidth(e.KeyChar))
			{
				e.Handled = true;
			}
			if (e.Handled)
			{
				return;
			}
			switch (e.KeyChar)
			{
				// The control codes for Ctrl+C, Ctrl+V and Ctrl+X return unhandled and skip the
				// helper chain, so default handling still applies to them.
				case '\u0003':
				case '\u0016':
				case '\u0018':
					return;
				// Ctrl+A arrives as 0x01, selects all text and is consumed.
				case '\u0001':
					SelectAll();
					e.Handled = true;
					return;
				case '\u001B':
					e.Handled = true;
					return;
			}
			maskInfo.HandleKeyPress(e);
			if (!e.Handled)
			{
				editorCore.HandleKeyPress(e);
				if (!e.Handled)
				{
					dateTimeFieldState.ProcessKeyPress(e);
				}
			}
		}

		/// <summary>
		/// For numeric types, colors are refreshed only when the leading minus sign appears or
		/// disappears, not on every edit.
		/// </summary>
		[SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
		protected override void OnTextChanged(EventArgs e)
		{
			if (IsNumericType(DataType))
			{
				bool negative = Text.Trim().StartsWith("-");
				if (isNegative != negative)
				{
					isNegative = negative;
					UpdateColors();
				}
			}
			// EM_GETLINECOUNT
			if (Multiline && verticalAlignment != VerticalAlignEnum.Top && IsHandleCreated && leftMargin != (int)SendWindowMessage(0x00BA, IntPtr.Zero, IntPtr.Zero))
			{
				AlignTextVertically();
			}
			// TextChanged is raised only when editorCore validates and the date/time field can be
			// left. It is also held back while isPaintSuspended is set, which SendCharacters uses
			// to raise one event for a whole string.
			if (editorCore.Validate() && dateTimeFieldState.CanLeave())
			{
				if (!IsFormatPending && enforceMaxLength)
				{
					Modified = true;
				}
				if (!isPaintSuspended)
				{
					base.OnTextChanged(e);
				}
				if (!IsFormatPending && enforceMaxLength && valueChangedBehavior == ValueChangedBehaviorEnum.FireOnAnyChange)
				{
					OnValueChanged(e);
				}
			}
			UpdateOpaqueStyles(false);
			RefreshNonClientFrame();
			keyboardHandler.CheckAutoExit();
			UpdateMaxLength();
		}

		/// <summary>
		/// Turning read-only reloads from data when enforceMaxLength is set, and otherwise resets
		/// the data state. Turning editable while focused commits the current value.
		/// </summary>
		protected override void OnReadOnlyChanged(EventArgs e)
		{
			base.OnReadOnlyChanged(e);
			UpdateColors();
			RefreshNonClientFrame();
			maskInfo.SetEditingState(!isFormatting || ReadOnly);
			if (ReadOnly)
			{
				if (enforceMaxLength)
				{
					ReloadFromData();
				}
				else
				{
					ResetDataState();
				}
			}
			else if (Focused)
			{
				CommitValue(true, true);
			}
			controlTracker.ApplyTheme(this);
		}

		/// <summary>
		/// isSelectionVisible is set here in placeholder state and consumed by OnGotFocus.
		/// inEnabledChange guards against re-entry while the handle is being created below.
		/// </summary>
		protected override void OnEnabledChanged(EventArgs e)
		{
			if (IsDisposed)
			{
				return;
			}
			if (DesignMode)
			{
				base.OnEnabledChanged(e);
				return;
			}
			UpdateOpaqueStyles(false);
			if (ShowsPlaceholderState())
			{
				isSelectionVisible = true;
			}
			if (inEnabledChange)
			{
				return;
			}
			// When the control is disabled before it has a handle, one is created now. If Enabled
			// differs from IsCreatingHandle, the object in parentField is detached during
			// CreateHandle and put back afterwards. A resulting font change under AutoSize resets
			// layout. Any exception is swallowed so the rest of the enabled change still runs.
			if (!Enabled && !IsHandleCreated)
			{
				try
				{
					inEnabledChange = true;
					object savedParent = null;
					bool creating = IsCreatingHandle;
					if (Enabled != creating)
					{
						savedParent = parentField.GetValue(this);
						parentField.SetValue(this, null);
					}
					if (!creating)
					{
						IsCreatingHandle = true;
					}
					CreateHandle();
					if (!creating)
					{
						IsCreatingHandle = false;
					}
					if (savedParent != null)
					{
						Font font = Font;
						parentField.SetValue(this, savedParent);
						if (font != Font && AutoSize)
						{
							ResetLayoutState();
						}
					}
				}
				catch
				{
				}
				finally
				{
					inEnabledChange = false;
				}
			}
			base.OnEnabledChanged(e);
			UpdateStyles();
			UpdateColors();
			RefreshNonClientFrame();
			controlTracker.ApplyTheme(this);
			// Disabling with enforceMaxLength reloads from data. Enabling without enforceMaxLength
			// and without TextByteUtils forces a commit.
			if (!Enabled && enforceMaxLength)
			{
				ReloadFromData();
			}
			if (Enabled && !enforceMaxLength && !TextByteUtils)
			{
				ForceCommit();
			}
			if (IsTabLinkActive())
			{
				overlayLabel.Enabled = Enabled;
			}
			if (IsHandleCreated)
			{
				SafeRecreateHandle();
			}
			if (ShowsDisabledState())
			{
				Invalidate();
			}
		}

		/// <summary>
		/// Focus events are skipped entirely while focusSuppressed is set.
		/// </summary>
		protected override void OnEnter(EventArgs e)
		{
			if (!focusSuppressed)
			{
				base.OnEnter(e);
				EndEditSession();
			}
		}

		/// <summary>
		/// TextByteUtils marks that focus has left the control. OnGotFocus then ends the edit
		/// session, OnValidated reloads, and a cancelled OnValidating clears the mark again.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			if (!focusSuppressed)
			{
				base.OnLeave(e);
				TextByteUtils = true;
			}
		}

		/// <summary>
		/// Recreates the handle once after a placeholder state flagged isSelectionVisible, clearing
		/// the flag first. Base GotFocus is not raised during auto-sizing, handle recreation or
		/// suppressed focus.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			if (TextByteUtils)
			{
				EndEditSession();
			}
			UpdateOpaqueStyles(false);
			if (IsHandleCreated && !focusSuppressed && !RecreatingHandle && !isAutoSizing && isSelectionVisible)
			{
				isSelectionVisible = false;
				SafeRecreateHandle();
			}
			UpdateColors();
			controlTracker.DrawTextBackground(this);
			if (!isAutoSizing && !RecreatingHandle && !focusSuppressed)
			{
				base.OnGotFocus(e);
			}
			RefreshIfVisible();
		}

		/// <summary>
		/// Mirrors OnGotFocus: styles and colors are refreshed on every call, but base LostFocus is
		/// raised only outside auto-sizing, handle recreation and suppressed focus.
		/// </summary>
		protected override void OnLostFocus(EventArgs e)
		{
			UpdateOpaqueStyles(false);
			UpdateColors();
			controlTracker.DrawTextSelection(this);
			if (!isAutoSizing && !RecreatingHandle && !focusSuppressed)
			{
				base.OnLostFocus(e);
			}
			RefreshIfVisible();
		}

		/// <summary>
		/// Does nothing while isLayoutPending is set. detachedValue is saved so it can be restored
		/// if validation is cancelled.
		/// </summary>
		protected override void OnValidating(CancelEventArgs e)
		{
			if (isLayoutPending)
			{
				return;
			}
			object savedValue = detachedValue;
			if (!e.Cancel && enforceMaxLength && isBound)
			{
				// For a bound control that enforces the limit, the text is committed first, except
				// when detachedValue is the integer 0 and the text is a lone "-". A failed commit
				// sets isAnimating and cancels.
				if (!0.Equals(detachedValue) || base.Text != "-")
				{
					if (!UpdateValueWithCurrentText())
					{
						isAnimating = true;
						e.Cancel = true;
					}
				}
			}
			bool wasCancelled = e.Cancel;
			base.OnValidating(e);
			bool canLeave = false;
			object value = Value;
			ErrorInfo errorInfo = this.ErrorInfo.Clone();
			// If a Validating subscriber cancelled but the commit did not, CheckValidationResult
			// decides on a clone of ErrorInfo. When that clone allows losing focus, its result
			// overrides the cancel and its possibly adjusted value is assigned.
			if (e.Cancel && !wasCancelled)
			{
				canLeave = CheckValidationResult(ErrorReasonEnum.PreValidationError, ref value, errorInfo);
			}
			// On cancel, the saved value is restored, and another focused C1TextBox on the same
			// form that enforces the limit reloads its own data.
			if (e.Cancel)
			{
				if (errorInfo.CanLoseFocus)
				{
					e.Cancel = !canLeave;
					Value = value;
				}
				detachedValue = savedValue;
				TextByteUtils = false;
				Form form = FindForm();
				C1TextBox activeTextBox = form != null ? form.ActiveControl as C1TextBox : null;
				if (activeTextBox != null && activeTextBox.enforceMaxLength && activeTextBox != this)
				{
					activeTextBox.ReloadFromData();
				}
			}
		}

		/// <summary>
		/// After validation that follows leaving the control, enforced boxes reload their display
		/// from data, and the selection is refreshed when HideSelection is on.
		/// </summary>
		protected override void OnValidated(EventArgs e)
		{
			if (!isLayoutPending && !focusSuppressed)
			{
				base.OnValidated(e);
				if (TextByteUtils && enforceMaxLength)
				{
					ReloadFromData();
					if (HideSelection)
					{
						UpdateSelection();
					}
				}
			}
		}

		/// <summary>
		/// Virtual hook: a subclass returning false leaves Escape to the normal preprocessing.
		/// </summary>
		protected virtual bool ShouldHandleEscape()
		{
			return true;
		}

		/// <summary>
		/// Plain Escape reverts edits when the value still equals detachedValue, an escape is
		/// pending, or a DBNull value still shows text. Enforced boxes restore detachedValue and
		/// commit it. With acceptsEscape the key is swallowed; otherwise it goes to base
		/// preprocessing.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public override bool PreProcessMessage(ref Message m)
		{
			// WM_KEYDOWN with Escape
			if (!isDisposed && ShouldHandleEscape() && m.Msg == 0x0100 && (int)m.WParam == (int)Keys.Escape && Control.ModifierKeys == Keys.None)
			{
				if (AreValuesEqual(Value, detachedValue) || escapePending || ValueIsDbNull && !string.IsNullOrEmpty(Text))
				{
					hasError = false;
					if (enforceMaxLength)
					{
						ResetDataState();
						Value = detachedValue;
						CommitValue(true, true);
					}
					SelectAll();
				}
				if (acceptsEscape)
				{
					return true;
				}
			}
			return base.PreProcessMessage(ref m);
		}

		protected virtual void OnTextDetachedChanged()
		{
		}

		/// <summary>
		/// Feeds each character as WM_CHAR to the base window procedure, so it goes through
		/// key-press handling as if typed; carriage returns are dropped. Auto-tab, auto-advance and
		/// skip-optional are turned off during the loop so inserted text stays in place, and the
		/// finally block restores them.
		/// </summary>
		internal void SendCharacters(string text)
		{
			bool changed = text != base.Text;
			if (text == null)
			{
				return;
			}
			if (!Focused)
			{
				EndEditSession();
			}
			bool autoTab = maskInfo.AutoTabWhenFilled;
			maskInfo.AutoTabWhenFilled = false;
			bool autoAdvance = dateTimeFieldState.AutoAdvance;
			dateTimeFieldState.AutoAdvance = false;
			bool skipOptional = maskInfo.SkipOptional;
			maskInfo.SkipOptional = false;
			isPaintSuspended = true;
			try
			{
				for (int i = 0; i < text.Length; i++)
				{
					char c = text[i];
					if (c != '\r')
					{
						// WM_CHAR
						Message message = Message.Create(Handle, 0x0102, new IntPtr(c), IntPtr.Zero);
						base.WndProc(ref message);
					}
				}
			}
			finally
			{
				isPaintSuspended = false;
				maskInfo.AutoTabWhenFilled = autoTab;
				dateTimeFieldState.AutoAdvance = autoAdvance;
				maskInfo.SkipOptional = skipOptional;
			}
			// changed compares the incoming string with the text before insertion, and one
			// TextChanged covers all the suppressed per-character changes.
			if (changed)
			{
				base.OnTextChanged(new EventArgs());
			}
		}

		/// <summary>
		/// Before the base call, clipboard commands go to the active editor or the mask instead of
		/// the native control. Single-line non-client calculation and painting are handled entirely
		/// here.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			if (!Disposing)
			{
				switch (m.Msg)
				{
					case 0x031A: // WM_THEMECHANGED
						UpdateWindowRegion();
						break;
					case 0x000F: // WM_PAINT
						if (isDesignTimeLoaded)
						{
							isDesignTimeLoaded = false;
							UpdateOpaqueStyles(false);
						}
						break;
					case 0x000A: // WM_ENABLE
						if (controlTracker.ProcessTextMessage(this, ref m))
						{
							return;
						}
						break;
					case 0x0084: // WM_NCHITTEST
						if (HitTestNonClient(ref m))
						{
							return;
						}
						break;
					case 0x0085: // WM_NCPAINT
						if (!Multiline)
						{
							WmNCPaintSingleline(ref m);
							return;
						}
						break;
					case 0x0083: // WM_NCCALCSIZE
						CalculateNonClientSize(ref m);
						if (!Multiline)
						{
							return;
						}
						break;
					case 0x00C2: // EM_REPLACESEL
						ProcessStringMessage(ref m);
						break;
					case 0x0302: // WM_PASTE
						PasteFromClipboard();
						return;
					case 0x0303: // WM_CLEAR
						if (editorCore != null && editorCore.Active)
						{
							editorCore.Editor.m_v();
							return;
						}
						if (maskInfo != null && maskInfo.IsMaskedMode())
						{
							maskInfo.DeleteSelectedText();
							return;
						}
						break;
					case 0x0300: // WM_CUT
						if (editorCore != null && editorCore.Active)
						{
							editorCore.Editor.m_w();
							return;
						}
						if (maskInfo != null && maskInfo.IsMaskedMode())
						{
							maskInfo.CutSelection();
							return;
						}
						break;
					case 0x0301: // WM_COPY
						if (editorCore != null && editorCore.Active)
						{
							editorCore.Editor.m_x();
							return;
						}
						if (maskInfo != null && maskInfo.IsMaskedMode())
						{
							maskInfo.CopySelection();
							return;
						}
						break;
					// A context-menu point on the border, outside the client rectangle, is clamped
					// inside it. The point is converted from screen to control coordinates and
					// back, then packed into LParam as signed 16-bit x and y. For example, with
					// clientBounds.left at 2, an X of 0 becomes 2.
					case 0x007B: // WM_CONTEXTMENU
						if (!contextMenuEnabled)
						{
							return;
						}
						Point point = new Point(Win32.GET_X_LPARAM(m.LParam), Win32.GET_Y_LPARAM(m.LParam));
						point = Parent.PointToClient(point);
						point.Offset(-Left, -Top);
						if (outerBounds.ToRectangle().Contains(point) && !clientBounds.ToRectangle().Contains(point))
						{
							if (point.X < clientBounds.left)
							{
								point.X = clientBounds.left;
							}
							else if (point.X > clientBounds.right)
							{
								point.X = clientBounds.right - 1;
							}
							if (point.Y < clientBounds.top)
							{
								point.Y = clientBounds.top;
							}
							else if (point.Y > clientBounds.bottom)
							{
								point.Y = clientBounds.bottom - 1;
							}
							point.Offset(Left, Top);
							point = Parent.PointToScreen(point);
							short x = (short)point.X;
							short y = (short)point.Y;
							int lParam = x & 0xFFFF | (y & 0xFFFF) << 16;
							m.LParam = (IntPtr)lParam;
						}
						break;
					// caretWidth counts IME characters still to arrive as WM_CHAR. It starts at 0
					// for each composition, rises with each WM_IME_CHAR and falls with each
					// WM_CHAR. The auto-exit check after WM_CHAR waits until it is back to 0.
					case 0x010D: // WM_IME_STARTCOMPOSITION
						maskInfo.DeferredCommit = true;
						caretWidth = 0;
						break;
					case 0x010E: // WM_IME_ENDCOMPOSITION
						maskInfo.DeferredCommit = false;
						break;
					case 0x0317: // WM_PRINT
						if (((int)m.LParam & 2) != 0) // PRF_NONCLIENT
						{
							if (Multiline)
							{
								PaintToDeviceContext2(m.WParam, false);
							}
							else
							{
								PaintToDeviceContext(m.WParam, false);
							}
						}
						break;
					case 0x0286: // WM_IME_CHAR
						caretWidth++;
						break;
					case 0x0102: // WM_CHAR
						if (caretWidth > 0)
						{
							caretWidth--;
						}
						break;
					// A UI Automation root request outside design mode is answered with
					// UiaElement, and the native control never sees it.
					case 0x003D: // WM_GETOBJECT
						if (m.LParam == (IntPtr)(-25) && !DesignMode) // UiaRootObjectId
						{
							m.Result = AutomationInteropProvider.ReturnRawElementProvider(Handle, m.WParam, m.LParam, UiaElement);
							return;
						}
						break;
				}
			}
			base.WndProc(ref m);
			if (Disposing)
			{
				return;
			}
			// After the native control processes input or painting, the placeholder and the
			// optional focus rectangle are drawn again on top.
			switch (m.Msg)
			{
				case 0x0102: // WM_CHAR
					if (focusRectangleVisible)
					{
						DrawFocusRectangle();
					}
					if (caretWidth == 0)
					{
						keyboardHandler.CheckAutoExit();
					}
					break;
				// Keeps RightToLeft in step when the extended style's RTL-reading bit is toggled
				// from outside.
				case 0x007D: // WM_STYLECHANGED
					if (!DesignMode)
					{
						Win32.STYLESTRUCT styleStruct = (Win32.STYLESTRUCT)m.GetLParam(typeof(Win32.STYLESTRUCT));
						// GWL_EXSTYLE, WS_EX_RTLREADING
						if ((int)m.WParam == -20 && ((styleStruct.styleNew ^ styleStruct.styleOld) & 0x2000u) == 0x2000u)
						{
							if ((styleStruct.styleNew & 0x2000u) == 0x2000u)
							{
								RightToLeft = RightToLeft.Yes;
							}
							else
							{
								RightToLeft = RightToLeft.No;
							}
						}
					}
					break;
				case 0x0111: // WM_COMMAND
					if ((int)m.WParam >> 16 == 0x0300) // EN_CHANGE
					{
						DrawPlaceholder();
						if (focusRectangleVisible)
						{
							DrawFocusRectangle();
						}
					}
					break;
				case 0x0085: // WM_NCPAINT
					if (Multiline)
					{
						PaintNonClientArea(ref m);
					}
					DrawPlaceholder();
					if (focusRectangleVisible)
					{
						DrawFocusRectangle();
					}
					break;
				case 0x000F: // WM_PAINT
					DrawPlaceholder();
					if (focusRectangleVisible)
					{
						DrawFocusRectangle();
					}
					break;
				case 0x00B1: // EM_SETSEL
				case 0x0100: // WM_KEYDOWN
				case 0x0101: // WM_KEYUP
				case 0x0104: // WM_SYSKEYDOWN
				case 0x0105: // WM_SYSKEYUP
				case 0x0200: // WM_MOUSEMOVE
				case 0x0201: // WM_LBUTTONDOWN
				case 0x02A3: // WM_MOUSELEAVE
					if (focusRectangleVisible)
					{
						DrawFocusRectangle();
					}
					break;
			}
		}

		/// <summary>
		/// Only an EM_REPLACESEL whose WParam is -1 is rewritten. Its string passes through
		/// keyMapper and is trimmed to the length limit, then placed in a newly allocated buffer
		/// for the native control to insert.
		/// </summary>
		private void ProcessStringMessage(ref Message m)
		{
			if ((int)m.WParam == -1)
			{
				if (!Focused)
				{
					Focus();
				}
				string text = Marshal.PtrToStringUni(m.LParam);
				if (text == null)
				{
					text = string.Empty;
				}
				text = keyMapper.m_e(text);
				m.LParam = Marshal.StringToHGlobalUni(TrimToMaxLength(text));
			}
		}

		/// <summary>
		/// Unicode text is preferred over ANSI text. A read-only control or an empty clipboard
		/// pastes nothing, and a missing string is treated as empty.
		/// </summary>
		private void PasteFromClipboard()
		{
			IDataObject dataObject = Clipboard.GetDataObject();
			if (ReadOnly || dataObject == null)
			{
				return;
			}
			if (!Focused)
			{
				Focus();
			}
			string text = string.Empty;
			if (dataObject.GetDataPresent(DataFormats.UnicodeText))
			{
				text = (string)dataObject.GetData(DataFormats.UnicodeText);
			}
			else if (dataObject.GetDataPresent(DataFormats.Text))
			{
				text = (string)dataObject.GetData(DataFormats.Text);
			}
			if (text == null)
			{
				text = string.Empty;
			}
			text = keyMapper.m_e(text);
			SetClipboardText(text);
		}

		/// <summary>
		/// Masked and non-string types replay the text through SendCharacters so mask and type
		/// rules apply per character. Plain string boxes replace the selection directly.
		/// </summary>
		internal virtual void SetClipboardText(string text)
		{
			if (maskInfo.IsMaskedMode() || DataType != typeof(string))
			{
				SendCharacters(text);
				return;
			}
			base.SelectedText = TrimToMaxLength(text);
		}

		/// <summary>
		/// A single-line box keeps only the text before the first newline. A MaxLength of 0 or less
		/// means no truncation. In character mode, room is MaxLength minus the text length plus the
		/// selection length: for MaxLength 10, eight characters and three selected, that is 5.
		/// </summary>
		private string TrimToMaxLength(string text)
		{
			int newLineIndex = text.IndexOf(Environment.NewLine);
			if (!Multiline && newLineIndex != -1)
			{
				text = text.Substring(0, newLineIndex);
			}
			if (MaxLength > 0)
			{
				int textLength = Text.Length;
				int selectedLength = SelectedText.Length;
				int allowedWidth = WidthHelper.GetWidthInRange(text, 0, MaxLength - textLength + selectedLength);
				// In byte mode, widths are used instead of lengths. For MaxLength 10, a text width
				// of 8 and a selection width of 2, the allowed width is 4.
				if (MaxLengthUnit == LengthUnit.Byte)
				{
					textLength = WidthHelper.GetWidth(Text);
					selectedLength = WidthHelper.GetWidth(SelectedText);
					allowedWidth = MaxLength - textLength + selectedLength;
				}
				text = WidthHelper.TruncateToWidth(text, allowedWidth);
			}
			return text;
		}

		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged(e);
			RecreateBuffer();
			RefreshNonClientFrame();
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			UpdateWindowRegion();
			RecreateBuffer();
			RefreshNonClientFrame();
		}

		/// <summary>
		/// True while IME characters are still counted in caretWidth.
		/// </summary>
		protected internal bool ImeCharComposition
		{
			get
			{
				return caretWidth != 0;
			}
		}

		/// <summary>
		/// Base resize handling runs only when the size differs from the last recorded designWidth
		/// and designHeight.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			if (designWidth != Width || designHeight != Height)
			{
				base.OnResize(e);
			}
			designWidth = Width;
			designHeight = Height;
		}

		/// <summary>
		/// Turns the control into a borderless, non-auto-sized, non-tab-stop embedded editor. Each
		/// attribute is optional and leaves its property unchanged when absent, except
		/// EndOnArrowsWhenAllSelected, which defaults to false. A value of the wrong type fails the
		/// cast.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void NormeRelInitialize(object value, IDictionary attrs)
		{
			BorderStyle = BorderStyle.None;
			AutoSize = false;
			TabStop = false;
			if (attrs.Contains("EndOnArrowsWhenAllSelected"))
			{
				m_c1embedEndOnSideArrows = (bool)attrs["EndOnArrowsWhenAllSelected"];
			}
			else
			{
				m_c1embedEndOnSideArrows = false;
			}
			if (attrs.Contains("AcceptEscape"))
			{
				AcceptsEscape = (bool)attrs["AcceptEscape"];
			}
			if (attrs.Contains("AcceptReturn"))
			{
				AcceptsReturn = (bool)attrs["AcceptReturn"];
			}
			if (attrs.Contains("AcceptTab"))
			{
				AcceptsTab = (bool)attrs["AcceptTab"];
			}
			if (attrs.Contains("BackColor"))
			{
				BackColor = (Color)attrs["BackColor"];
			}
			if (attrs.Contains("ContentAlignment"))
			{
				ApplyContentAlignment((ContentAlignment)attrs["ContentAlignment"]);
			}
			if (attrs.Contains("DataType"))
			{
				DataType = (Type)attrs["DataType"];
			}
			if (attrs.Contains("EditMask"))
			{
				EditMask = (string)attrs["EditMask"];
			}
			if (attrs.Contains("Font"))
			{
				Font = (Font)attrs["Font"];
			}
			if (attrs.Contains("ForeColor"))
			{
				ForeColor = (Color)attrs["ForeColor"];
			}
			if (attrs.Contains("DisabledForeColor"))
			{
				DisabledForeColor = (Color)attrs["DisabledForeColor"];
			}
			// A non-empty Format selects custom formatting. An empty one falls back to default
			// formatting unless event-driven formatting is already chosen.
			if (attrs.Contains("Format"))
			{
				CustomFormat = (string)attrs["Format"];
				if (CustomFormat != null && CustomFormat.Length > 0)
				{
					FormatType = FormatTypeEnum.CustomFormat;
				}
				else if (FormatType != FormatTypeEnum.UseEvent)
				{
					FormatType = FormatTypeEnum.DefaultFormat;
				}
			}
			if (attrs.Contains("Margins"))
			{
				Margins.Set((System.Drawing.Printing.Margins)attrs["Margins"]);
			}
			if (attrs.Contains("MaxLength"))
			{
				MaxLength = (int)attrs["MaxLength"];
			}
			if (attrs.Contains("ReadOnly"))
			{
				ReadOnly = (bool)attrs["ReadOnly"];
			}
			if (attrs.Contains("WordWrap"))
			{
				WordWrap = (bool)attrs["WordWrap"];
			}
			// Value is assigned only after the mask, type and format are applied, so it is shown
			// with those settings.
			Value = value;
			m_c1embedded = true;
			ValueChangedBehavior = ValueChangedBehaviorEnum.FireOnAnyChange;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object NormeRelGetValue()
		{
			return Value;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void NormeRelSetValue(object value)
		{
			Value = value;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool NormeRelValueIsValid()
		{
			return PostValidation.Validate(Value, this.ErrorInfo);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual UITypeEditorEditStyle NormeRelGetStyle()
		{
			return UITypeEditorEditStyle.None;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void NormeRelUpdateBounds(Rectangle rc)
		{
			Bounds = rc;
		}

		/// <summary>
		/// With all text selected, moving is allowed only when endWhenAllSelected is false. In
		/// date/time mode the answer depends on whether an earlier part exists. Otherwise the caret
		/// must not be at the start, or text must be selected, and ignoreCaret forces false.
		/// </summary>
		private bool CanMoveLeft(bool ignoreCaret, bool endWhenAllSelected)
		{
			if (SelectionLength > 0 && SelectionLength == TextLength)
			{
				return !endWhenAllSelected;
			}
			if (dateTimeFieldState != null && dateTimeFieldState.Active)
			{
				return dateTimeFieldState.HasPreviousPart();
			}
			return !ignoreCaret && (SelectionStart > 0 || SelectionLength > 0);
		}

		private bool CanMoveRight(bool ignoreCaret, bool endWhenAllSelected)
		{
			if (SelectionLength > 0 && SelectionLength == TextLength)
			{
				return !endWhenAllSelected;
			}
			if (dateTimeFieldState != null && dateTimeFieldState.Active)
			{
				return dateTimeFieldState.HasNextPart();
			}
			return !ignoreCaret && (SelectionStart < TextLength || SelectionLength > 0);
		}

		/// <summary>
		/// Tab under AcceptsTab ends editing unless date/time mode has a next or previous part,
		/// because ignoreCaret makes the caret check false. Return ends editing unless a multiline
		/// box is used with Ctrl or Shift. Shifted arrows never end editing.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool NormeRelKeyDownFinishEdit(KeyEventArgs e)
		{
			bool finish;
			switch (e.KeyCode)
			{
				case Keys.Tab:
					if (!AcceptsTab)
					{
						finish = true;
					}
					else if (e.Modifiers == Keys.None)
					{
						finish = !CanMoveRight(true, true);
					}
					else if (e.Modifiers == Keys.Shift)
					{
						finish = !CanMoveLeft(true, true);
					}
					else
					{
						finish = true;
					}
					break;
				case Keys.Prior:
				case Keys.Next:
					finish = true;
					break;
				case Keys.Return:
					finish = !Multiline || e.Modifiers != Keys.Control && e.Modifiers != Keys.Shift;
					break;
				case Keys.Escape:
					finish = true;
					break;
				case Keys.Left:
					finish = !e.Shift && !CanMoveLeft(false, m_c1embedEndOnSideArrows);
					break;
				case Keys.Right:
					finish = !e.Shift && !CanMoveRight(false, m_c1embedEndOnSideArrows);
					break;
				case Keys.Up:
					// EM_LINEFROMCHAR
					finish = !Multiline || Win32.SendMessage(Handle, 0x00C9, (IntPtr)SelectionStart, IntPtr.Zero) == 0;
					break;
				case Keys.Down:
					// EM_LINEFROMCHAR
					finish = !Multiline || Win32.SendMessage(Handle, 0x00C9, (IntPtr)SelectionStart, IntPtr.Zero) >= leftMargin - 1;
					break;
				default:
					finish = false;
					break;
			}
			return finish;
		}

		/// <summary>
		/// Formats by building a throwaway C1TextBox, applying the mask before the value and
		/// reading its Text. The using block disposes the box afterwards.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string NormeRelFormat(object value, string mask)
		{
			using (C1TextBox textBox = new C1TextBox())
			{
				textBox.EditMask = mask;
				textBox.Value = value;
				return textBox.Text;
			}
		}
	}
}
