/*
 * Handles keyboard, mouse, focus, validation, clipboard and native window messages for a text box
 * that can edit in plain, masked, binding or date-time mode, and exposes the NormeRel members a
 * host uses when the control is embedded as an editor. Key events pass through a chain of helpers
 * (shortcutHandler, editingState, maskInfo, bindingHelper, dateTimeEditor), and each helper runs
 * only while the event is still unhandled. A typed character is wrapped in
 * BeginValueUpdate/EndValueUpdate so ValueChanged is raised at most once per press. Pasted text
 * and EM_REPLACESEL text pass through editingState.FilterInput and TrimToMaxLength before the
 * native control sees them. WndProc intercepts some messages before the base handler and redraws
 * the focus rectangle after others.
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
namespace C1.Win.GaldaZo
{
	public partial class C1TextBox
	{
		#region Embedded editor

		/// <summary>
		/// Sets the control up as a borderless, fixed-size editor that is not a tab stop, using a
		/// dictionary of attributes. Each key is applied only when it is present, so absent keys
		/// leave the current property untouched, except EndOnArrowsWhenAllSelected, which falls
		/// back to false. Values are cast directly, so a key holding the wrong type throws
		/// InvalidCastException. Value is assigned after the mask, data type and format are
		/// applied, so it is shown under the new settings.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void NormeRelInitialize(object value, IDictionary attrs)
		{
			this.BorderStyle = BorderStyle.None;
			this.AutoSize = false;
			this.TabStop = false;

			if(attrs.Contains("EndOnArrowsWhenAllSelected"))
			{
				m_c1embedEndOnSideArrows = (bool)attrs["EndOnArrowsWhenAllSelected"];
			}
			else
			{
				m_c1embedEndOnSideArrows = false;
			}

			if(attrs.Contains("AcceptEscape"))
				this.AcceptsEscape = (bool)attrs["AcceptEscape"];
			if(attrs.Contains("AcceptReturn"))
				this.AcceptsReturn = (bool)attrs["AcceptReturn"];
			if(attrs.Contains("AcceptTab"))
				this.AcceptsTab = (bool)attrs["AcceptTab"];
			if(attrs.Contains("BackColor"))
				this.BackColor = (Color)attrs["BackColor"];
			if(attrs.Contains("ContentAlignment"))
				ApplyContentAlignment((ContentAlignment)attrs["ContentAlignment"]);
			if(attrs.Contains("DataType"))
				this.DataType = (Type)attrs["DataType"];
			if(attrs.Contains("EditMask"))
				this.EditMask = (string)attrs["EditMask"];
			if(attrs.Contains("Font"))
				this.Font = (Font)attrs["Font"];
			if(attrs.Contains("ForeColor"))
				this.ForeColor = (Color)attrs["ForeColor"];
			if(attrs.Contains("DisabledForeColor"))
				this.DisabledForeColor = (Color)attrs["DisabledForeColor"];
			if(attrs.Contains("Format"))
			{
				// A non-empty Format switches to CustomFormat; a null or empty one reverts to
				// DefaultFormat unless the format type is UseEvent, which is kept.
				this.CustomFormat = (string)attrs["Format"];

				if (this.CustomFormat != null && this.CustomFormat.Length > 0)
					this.FormatType = FormatTypeEnum.CustomFormat;
				else if (FormatType != FormatTypeEnum.UseEvent)
					this.FormatType = FormatTypeEnum.DefaultFormat;
			}
			if(attrs.Contains("Margins"))
				Margins.Set((System.Drawing.Printing.Margins)attrs["Margins"]);
			if(attrs.Contains("MaxLength"))
				this.MaxLength = (int)attrs["MaxLength"];
			if(attrs.Contains("ReadOnly"))
				this.ReadOnly = (bool)attrs["ReadOnly"];
			if(attrs.Contains("WordWrap"))
				this.WordWrap = (bool)attrs["WordWrap"];
			// The value is loaded before the embedded flag and FireOnAnyChange are set, so this
			// initial assignment runs under the previous settings.
			this.Value = value;
			// Once set, the embedded flag makes IsInputKey claim Tab and makes OnKeyPress swallow
			// Enter, Escape and Tab.
			this.m_c1embedded = true;
			this.ValueChangedBehavior = ValueChangedBehaviorEnum.FireOnAnyChange;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual object NormeRelGetValue()
		{
			return Value;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void NormeRelSetValue(object value)
		{
			this.Value = value;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual bool NormeRelValueIsValid()
		{
			// The result comes from PostValidation, which checks the current Value and records
			// details in ErrorInfo.
			return PostValidation.Validate(Value, ErrorInfo);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual UITypeEditorEditStyle NormeRelGetStyle()
		{
			// None means the host shows no drop-down or dialog button for this editor.
			return UITypeEditorEditStyle.None;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void NormeRelUpdateBounds(Rectangle rc)
		{
			Bounds = rc;
		}
		/// <summary>
		/// Reports whether Left (or Shift+Tab) can still be handled inside the control. When the
		/// whole text is selected, the answer is just the inverse of bDeletekeyConflictFix. An
		/// active date-time editor decides by its segment position. Otherwise, movement needs
		/// bTopLayer false and either a caret past position 0 or a selection. Example: with text
		/// "abc", the caret at 0, no selection and bTopLayer false, the result is false, so Left
		/// ends the edit.
		/// </summary>
		bool CanMoveLeft(bool bTopLayer,bool bDeletekeyConflictFix)
		{
			if (SelectionLength > 0 && SelectionLength == this.TextLength)
			{
				return !bDeletekeyConflictFix;
			}

			if (dateTimeEditor != null && dateTimeEditor.Active)
			{
				return dateTimeEditor.CanMovePrevious();
			}
			return !bTopLayer && (SelectionStart > 0 || SelectionLength > 0);
		}

		/// <summary>
		/// Mirror of CanMoveLeft for the right direction. Example: with text "abc", the caret at 3
		/// and no selection, the plain case returns false.
		/// </summary>
		bool CanMoveRight(bool bTopLayer,bool bDeletekeyConflictFix)
		{
			if (SelectionLength > 0 && SelectionLength == this.TextLength)
			{
				return !bDeletekeyConflictFix;
			}

			if (dateTimeEditor != null && dateTimeEditor.Active)
			{
				return dateTimeEditor.CanMoveNext();
			}
			return !bTopLayer && (SelectionStart < this.TextLength || SelectionLength > 0);
		}

		/// <summary>
		/// Returns true when a key should end embedded editing and go to the host, and false when
		/// the control keeps it. Tab is called with bTopLayer true, so outside an active date-time
		/// editor it ends the edit; inside one, it ends the edit only when no next or previous
		/// segment remains. PageUp, PageDown and Escape end the edit. Keys not listed stay in the
		/// control.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual bool NormeRelKeyDownFinishEdit(KeyEventArgs e)
		{
			bool trans;
			switch(e.KeyCode)
			{
				case Keys.Tab:
					if (!AcceptsTab)
						trans = true;
					else if(e.Modifiers == 0)
						trans = !CanMoveRight(true,true);
					else if(e.Modifiers == System.Windows.Forms.Keys.Shift)
						trans = !CanMoveLeft(true,true);
					else 
						trans = true;
					break;
				case Keys.PageDown:
				case Keys.PageUp:
					trans = true;
					break;
				case Keys.Enter:
					// Example: in a multiline box, Shift+Enter or Ctrl+Enter gives false and stays
					// as a newline; in a single-line box, Enter gives true.
					trans = !Multiline || (e.Modifiers != System.Windows.Forms.Keys.Control && e.Modifiers != System.Windows.Forms.Keys.Shift);
					break;
				case Keys.Escape:
					trans = true;
					break;
				case Keys.Left:
					// Shift+Left extends the selection, so it never ends the edit. Plain Left ends
					// the edit only when the caret cannot move further left.
					if (!e.Shift)
						trans = !CanMoveLeft(false, m_c1embedEndOnSideArrows);
					else
						trans = false;
					break;
				case Keys.Right: 
					if (!e.Shift)
						trans = !CanMoveRight(false, m_c1embedEndOnSideArrows);
					else
						trans = false;
					break;
				case Keys.Up:
					if (!this.Multiline)
						trans = true;
					else
						trans = C1.Util.Win.Win32.SendMessage(this.Handle, 0x00C9 /* EM_LINEFROMCHAR */, new IntPtr(this.SelectionStart), IntPtr.Zero) == 0;
					break;
				case Keys.Down:
					if (!this.Multiline)
						trans = true;
					else
						trans = C1.Util.Win.Win32.SendMessage(this.Handle, 0x00C9 /* EM_LINEFROMCHAR */, new IntPtr(this.SelectionStart), IntPtr.Zero) >= lineCount - 1;
					break;
				default:
					trans = false;
					break;
			}
			return trans;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual string NormeRelFormat(object value, string mask)
		{
			// A temporary C1TextBox applies the mask and value and yields the formatted Text. The
			// using block disposes it, and each call creates a new control.
			using (C1TextBox formatter = new C1TextBox())
			{
				formatter.EditMask = mask;
				formatter.Value = value;
				return formatter.Text;
			}
		}

		#endregion

		#region Events
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			// Only when the control is shown at run time is the binding state refreshed and the
			// returned binding manager subscribed. Hiding it does nothing here.
			if (Visible && !DesignMode)
			{
				BindingManagerBase bmb = UpdateBindingState();
				if (bmb != null)
					SubscribeBindingManager(bmb);
			}
		}
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel (e);
            HandledMouseEventArgs e1 = e as HandledMouseEventArgs;
            // A wheel event that a handler already marked handled does not step the date-time
            // segment. Otherwise a positive Delta increments the current segment and any other
            // value decrements it.
            if (e1 != null && e1.Handled)
            {
                return;
            }

			if (!isDisposed && dateTimeEditor.Active)
			{
				if (e.Delta > 0)
					dateTimeEditor.IncrementSegment();
				else
					dateTimeEditor.DecrementSegment();
			}
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// OnMouseUp does its work only when this flag was set by a preceding mouse down, and
			// clears it.
			isPropertyChanging = true;

			base.OnMouseDown (e);
			hasPendingValue = false;

			// Ticks are in 100-nanosecond units. They are compared with lastClickTicks +
			// DoubleClickTicks to tell a fresh click from the tail of a double-click.
			baseTicks = DateTime.Now.Ticks;

			if (!isDisposed && (bindingHelper.Active || dateTimeEditor.Active))
			{
				if (e.Button == MouseButtons.Left)
				{
					// On a double-click, everything is selected and hasPendingValue is set, so the
					// following mouse up selects all again after native handling changes the
					// selection.
					if (e.Clicks > 1)
					{
						if (dateTimeEditor.Active && (base.Text.Length == 0))
							dateTimeEditor.RefreshText();

						SelectAll();
						hasPendingValue = true;
						return;
					}

					if (dateTimeEditor.Active)
					{
						// A single click selects the date-time segment at the caret, unless the
						// value is DBNull and the click falls inside the double-click interval.
						if (!(currentValue is System.DBNull) || (baseTicks >= lastClickTicks + DoubleClickTicks))
						{
							dateTimeEditor.SelectAtPosition(SelectionStart);
						}
					}
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
            if (!isPropertyChanging) return;
            
			isPropertyChanging = false;

			base.OnMouseUp(e);
			if (!isDisposed && (bindingHelper.Active || dateTimeEditor.Active))
			{
				if (e.Button == MouseButtons.Left)
				{
					// Completes the double-click started in OnMouseDown by restoring the full
					// selection, then clears the pending flag.
					if (hasPendingValue)
					{
						SelectAll();
						hasPendingValue = false;
						return;
					}


					if (dateTimeEditor.Active)
					{
						// Uses the same DBNull and interval test as OnMouseDown, here to refresh
						// the date-time text after a single click.
						if (!(currentValue is System.DBNull) || (baseTicks >= lastClickTicks + DoubleClickTicks))
						{
							dateTimeEditor.RefreshText();
						}
					}
				}
			}
		}
		protected override void OnMouseEnter(System.EventArgs e)
		{
			// Themer hover state and the RegexState timer follow the mouse: both start on enter
			// and both stop on leave.
			controlThemer.HandleMouseEnter(this);

			base.OnMouseEnter(e);
			RegexState.StartTimer();
		}

		protected override void OnMouseLeave(System.EventArgs e)
		{
			controlThemer.HandleMouseLeave(this);

			base.OnMouseLeave (e);
			RefreshFrame();
			RegexState.StopTimer();
		}

		protected override bool IsInputKey(Keys keyData)
		{
			bool val = base.IsInputKey (keyData);
			// Tab without Ctrl or Alt (Shift is allowed) is claimed as an input key when embedded,
			// or when AcceptsTab holds in masked or date-time mode. This stops dialog navigation
			// from taking the key and lets OnKeyPress handle it.
			if (val == false && !isDisposed &&
				(keyData & Keys.KeyCode) == Keys.Tab &&
				((keyData & (Keys.Control | Keys.Alt)) == 0))
			{
				val = m_c1embedded || (AcceptsTab && (maskInfo.IsMaskedMode() || dateTimeEditor.Active));
			}
			return val;
		}
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if(isDisposed) return;

			base.OnKeyDown(e);
			ProcessKeyDown(e);
		}
		/// <summary>
		/// Handler order matters: the first helper that sets Handled stops every later one, so
		/// shortcuts take precedence over editing state, the mask, binding and the date-time
		/// editor.
		/// </summary>
		protected virtual void ProcessKeyDown(KeyEventArgs e)
		{
			if(isDisposed) return;

			if(e.Handled == false)
				shortcutHandler.HandleKeyDown(e);

			if(e.Handled == false)
				editingState.HandleKeyDown(e);

			if(e.Handled == false)
				maskInfo.HandleKeyDown(e);

			if(e.Handled == false)
				bindingHelper.HandleKeyDown(e);

			if(e.Handled == false)
				dateTimeEditor.HandleKeyDown(e);
		}
		protected override void OnKeyUp(KeyEventArgs e)
		{
			if(isDisposed) return;

			base.OnKeyUp(e);
			ProcessKeyUp(e);
		}
		protected virtual void ProcessKeyUp(KeyEventArgs e)
		{
			// Key up goes only to editingState, with no Handled chain.
			editingState.HandleKeyUp(e);
		}
		#region OnKeyPress
		private void BeginValueUpdate()
		{
			// isKeyHandled starts false for each press; EndValueUpdate raises ValueChanged only if
			// it was set during the press.
			isBatchingValue = true;
			isKeyHandled = false;
		}

		private void EndValueUpdate()
		{
			isBatchingValue = false;
			if (isKeyHandled)
				OnValueChanged(EventArgs.Empty);
		}

		private int NativeLineCount
		{
			get
			{
				// EM_GETLINECOUNT is sent through DefWndProc, so this class's WndProc handling is
				// bypassed. Reading Handle creates the window if it does not exist yet.
				Message msg = Message.Create(this.Handle, 0x00BA /* EM_GETLINECOUNT */, IntPtr.Zero, IntPtr.Zero);
				base.DefWndProc(ref msg);
				return msg.Result.ToInt32();
			}
		}

		bool IsLineLimitReached()
		{
			// A MaxLineCount of 0 means no limit. Example: with MaxLineCount 3 and 3 lines, the
			// limit is reached (Enter is refused) but not exceeded.
			if (MaxLineCount == 0)
				return false;
			return Lines.Length >= MaxLineCount;
		}

		bool IsLineLimitExceeded()
		{
			if (MaxLineCount == 0)
				return false;
			return Lines.Length > MaxLineCount;
		}
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if(isDisposed) return;

			// Character 13 is Enter. Once the line limit is reached, Enter is swallowed, so a
			// 3-line limit with 3 lines blocks a fourth.
			if (e.KeyChar == 13 && IsLineLimitReached())
			{
				e.Handled = true;
				return;
			}

			// editingState gets the first chance. If it consumes the character, OnTextInputHandled
			// is raised and nothing else runs.
			editingState.HandleKeyPress(e);
			if (e.Handled)
			{    
				OnTextInputHandled(new EventArgs());
				return;
			}

			if (e.KeyChar == '\t')
			{
				// In masked or date-time mode outside a host, the Tab character is consumed here.
				// A nonzero savedLeft moves focus in the direction its sign gives, and finally
				// clears savedLeft even if the move throws.
				if (!m_c1embedded && (maskInfo.IsMaskedMode() || dateTimeEditor.Active)) 
				{
					if (savedLeft != 0)
					{
						try
						{
							MoveFocusAcrossParents(savedLeft > 0, false);
						}
						finally
						{
							savedLeft = 0;
						}
					}
			
					e.Handled = true;
				}
			}
			
			if (!e.Handled)
			{
				BeginValueUpdate();
				try
				{
					// base.OnKeyPress raises KeyPress to subscribers, and a subscriber may dispose
					// the control, so isDisposed is checked again before each step.
					if (!isDisposed) base.OnKeyPress(e);
					if (!isDisposed) ProcessKeyPress(e);

					// When embedded, Enter (except Shift+Enter in multiline), Escape and Tab are
					// swallowed so the host, not the native control, acts on them.
					if (!e.Handled && m_c1embedded)
					{
						if ((!Multiline || Control.ModifierKeys != Keys.Shift) && e.KeyChar == '\r' ||
						     e.KeyChar == 27 || e.KeyChar == '\t')
						{
							e.Handled = true;
						}
					}
				}
				finally
				{
					// The finally clears the batching flag and raises any pending ValueChanged
					// even if a handler throws.
					EndValueUpdate();
				}
			}
		}
		protected virtual void ProcessKeyPress(KeyPressEventArgs e)
		{
			// take to account an input text
			int maxLengthUpdated = MaxLength - SelectionLength;

			// Byte-length mode refuses a double-byte character when exactly one byte is left.
			// Example: with MaxLength 10, no selection and text using 9 bytes, 10 - 9 = 1, so the
			// character is refused.
			if (MaxLengthUnit == C1.Win.GaldaZo.LengthUnit.Byte &&
				maxLengthUpdated - CharClassifier.GetByteLength(Text) == 1 &&
				CharClassifier.IsDoubleByte(e.KeyChar))
			{
				// refuse to write the 2nd byte character  if one free byte is left
				e.Handled = true;
			}
			if (e.Handled)
				return;

			switch (e.KeyChar)
			{
				// Copy, paste and cut control characters return unhandled, so the native control
				// processes them and WndProc routes the resulting messages.
				case '\u0003': // Ctrl+C
				case '\u0016': // Ctrl+V
				case '\u0018': // Ctrl+X
					return;
				case '\u0001': // Ctrl+A
					SelectAll();
					e.Handled = true;
					return;
				// Escape is consumed here so it goes no further down the chain. Reverting on
				// Escape happens in PreProcessMessage.
				case '\u001B': // Escape
					e.Handled = true;
					return;
			}

			// Other characters go to the mask, then binding, then the date-time editor, each only
			// while still unhandled.
			maskInfo.HandleKeyPress(e);
			if(e.Handled == false)
				bindingHelper.HandleKeyPress(e);
			if(e.Handled == false)
				dateTimeEditor.HandleKeyPress(e);
		}
		#endregion

		/// <summary>
		/// Raises the TextChanged event.
		/// </summary>
		/// <param name="e"></param>
		[SecurityPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, Unrestricted=true)]
		protected override void OnTextChanged(EventArgs e)
		{
			// For text data types, whether the trimmed text starts with "-" is kept in isHovering,
			// and colors are refreshed only when that state flips.
			if (IsTextTypeCode(DataType))
			{
				bool negatived = Text.Trim().StartsWith("-");
				if (isHovering != negatived)
				{
					isHovering = negatived;
					RefreshColors();
				}
			}
			// Vertically aligned multiline layout is recomputed only when the native line count
			// differs from the cached lineCount.
			if (Multiline && verticalAlign != VerticalAlignEnum.Top && IsHandleCreated &&
				lineCount != SendNative(0x00BA /* EM_GETLINECOUNT */, IntPtr.Zero, IntPtr.Zero).ToInt32())
			{
				UpdateMultilineLayout();
			}

			// TextChanged is raised only when both the binding helper and the date-time editor
			// allow it. It is also suppressed while isCaptured is set, so InsertText's
			// per-character messages do not each raise it.
			if (bindingHelper.CanRaiseTextChanged() && dateTimeEditor.CanLeave())
			{
				if(!IsUpdatingValue && enforceMaxLength) 
					Modified = true;

				if(isCaptured == false)
					base.OnTextChanged(e);

				// ValueChanged follows every text change only in FireOnAnyChange mode and outside
				// programmatic value updates.
				if (!IsUpdatingValue && enforceMaxLength && valueChangedBehavior == ValueChangedBehaviorEnum.FireOnAnyChange)
					OnValueChanged(e);
			}

			UpdateControlStyles(false);
			RefreshFrame();
			shortcutHandler.UpdateState();
			ApplyMaxLength();
		}

		protected override void OnReadOnlyChanged(System.EventArgs e)
		{
			base.OnReadOnlyChanged(e);
			
			RefreshColors();
			RefreshFrame();
			
			// The mask is suspended whenever the box is read-only, or whenever allowReadOnlyEdit
			// is false. Becoming editable while focused reapplies the edit value at once.
			maskInfo.SetSuspended(!allowReadOnlyEdit || ReadOnly);
			if(ReadOnly)
			{
				if(enforceMaxLength)
					ResetAndRefresh();
				else
					ResetEditState();
			}
			else
			{
				if(Focused)
					ApplyEditValue(true, true);
			}
			controlThemer.UpdateState(this);
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			if(IsDisposed) return;

			if (DesignMode)
			{
				base.OnEnabledChanged(e);
				return;
			}
			
			UpdateControlStyles(false);

			// An empty-marked box is flagged dirty so that OnGotFocus recreates its handle once.
			if(IsEmptyMarked())
				isBufferDirty = true;
			// isChangingEnabled blocks re-entry, since creating the handle below can raise this
			// event again.
			if(isChangingEnabled) return;
			
			// A box disabled before its handle exists gets its handle forced into existence, with
			// ReflectionBoundFlag temporarily true. The value held in parentField is detached
			// during creation and put back afterward, and layout is reset when that changes Font
			// under AutoSize.
			if (Enabled == false && IsHandleCreated == false)
			{
				try
				{
					isChangingEnabled = true;
					object origValue = null;
					bool wasEnabled = ReflectionBoundFlag;
					if (Enabled != wasEnabled)
					{
						origValue = parentField.GetValue(this);
						parentField.SetValue(this, null);
					}

					if(!wasEnabled) ReflectionBoundFlag = true;
					CreateHandle(); 
					if(!wasEnabled) ReflectionBoundFlag = false;
                
					if (origValue != null)
					{
						Font origFont = Font;
						parentField.SetValue(this, origValue);
						if (origFont != Font && AutoSize)
                        {
							ResetLayout();
                        }
					}
				}
				catch{}
				finally
				{
					isChangingEnabled = false;
				}
			}

			base.OnEnabledChanged (e);
			UpdateStyles();
			RefreshColors();
			RefreshFrame();
			controlThemer.UpdateState(this);

			// A disabled box in enforceMaxLength mode resets its display. An enabled one outside
			// that mode, before the first leave, applies its edit value immediately.
			if(Enabled == false && enforceMaxLength)
				ResetAndRefresh();
			if(Enabled && enforceMaxLength == false && isDesignerLoaded == false)
				ApplyEditValueNow();
			
			if (HasLabelLink())
				this.placeholderLabel.Enabled = this.Enabled;

			// The handle is recreated at the end so the new enabled state and styles take effect
			// natively.
			if(IsHandleCreated)
				SafeRecreateHandle();
		}
		protected override void OnEnter(EventArgs e)
		{
			// Enter and Leave raised by SafeRecreateHandle are ignored, so recreating the handle
			// does not look like a focus move.
			if (inSafeRecreate) return;

			base.OnEnter (e);
			CommitOnLeave();
		}
		protected override void OnLeave(EventArgs e)
		{
			if (inSafeRecreate) return;

			base.OnLeave(e);
			// isDesignerLoaded becomes true after the first leave; OnGotFocus, OnValidating and
			// OnValidated check it.
			isDesignerLoaded = true;
		}
		protected override void OnGotFocus(EventArgs e)
		{
			if (isDesignerLoaded)
			{
				CommitOnLeave();
			}

			UpdateControlStyles(false);
			// A dirty buffer triggers one handle recreation on focus, but only outside a
			// recreation in progress and outside ByteLengthHelper.
			if (IsHandleCreated && !inSafeRecreate && !RecreatingHandle && !ByteLengthHelper && isBufferDirty)
			{
				isBufferDirty = false;

				SafeRecreateHandle();
			}

			RefreshColors();

			controlThemer.HandleGotFocus(this);

			// The base GotFocus is withheld during handle recreation or ByteLengthHelper, so
			// subscribers see no spurious focus events.
			if (!ByteLengthHelper && !RecreatingHandle && !inSafeRecreate)
			{
				base.OnGotFocus (e);
			}
			RefreshMultilineLayout();
		}
		protected override void OnLostFocus(EventArgs e)
		{
			UpdateControlStyles(false);
			RefreshColors();

			controlThemer.HandleLostFocus(this);

			if (!ByteLengthHelper && !RecreatingHandle && !inSafeRecreate)
			{
				base.OnLostFocus (e);
			}
			RefreshMultilineLayout();
		}

		protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
		{
			if(disabledByBinding) 
				return;

			object origvalue = defaultValue;
			// Pending text is committed through UpdateValueWithCurrentText unless the default
			// value is 0 and the text is a lone "-". A failed commit cancels validation.
			if (e.Cancel == false && enforceMaxLength && hasPendingChange)
			{
				if((0.Equals(defaultValue) && base.Text == "-") == false)
				{
					if (UpdateValueWithCurrentText() == false)
					{
						isDrawing = true;
						e.Cancel = true;
					}
				}
			}

			#region If validation is cancelled
            bool cancel = e.Cancel;
            // cancel records the state before subscribers run. A cancel that first appears after
            // base.OnValidating came from a subscriber, and CheckValidationResult with
            // PreValidationError then decides whether it stands.
            base.OnValidating(e);
			bool accepted = false;
			object value = Value;
			ErrorInfo info = ErrorInfo.Clone();
			if (e.Cancel && !cancel)
			{
				accepted = CheckValidationResult(ErrorReasonEnum.PreValidationError, ref value, info);
			}
			if (e.Cancel == true)
			{
				// When the cloned ErrorInfo allows losing focus, the cancel is kept only if the
				// value was not accepted, and the possibly adjusted value is written back.
				if (info.CanLoseFocus)
				{
					e.Cancel = !accepted;
					Value = value;
				}

				defaultValue = origvalue;
				isDesignerLoaded = false;

				// If another C1TextBox in enforceMaxLength mode already became active, it is
				// reset, because focus stays here.
				System.Windows.Forms.Form thisparent = this.FindForm();
				C1TextBox newactiveControl = thisparent != null ? thisparent.ActiveControl as C1TextBox : null;

				if(thisparent != null && newactiveControl != null)
				{
					if(newactiveControl.enforceMaxLength && newactiveControl != this)
					{
						newactiveControl.ResetAndRefresh();
					}
				}
			}
			#endregion
		}
		protected override void OnValidated(System.EventArgs e)
		{
			if(disabledByBinding) 
				return;

			if (inSafeRecreate == false)
			{
				base.OnValidated(e);
				// After successful validation and once the first leave has happened, the edit
				// display is reset and the selection is refreshed if HideSelection is on.
				if(isDesignerLoaded == true && enforceMaxLength == true)
				{
					ResetAndRefresh();
					if(HideSelection)
						UpdateSelection();
				}
			}
		}

		/// <summary>
		/// Possibility to disable Escape.
		/// </summary>
		protected virtual bool ShouldHandleEscape()
		{
			return true;
		}

		/// <summary>
		/// Reverts the value when the Escape key is pressed.
		/// </summary>
		[SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		public override bool PreProcessMessage(ref System.Windows.Forms.Message m)
		{
			if (!isDisposed && ShouldHandleEscape())
			{
				// Only an unmodified Escape key-down is intercepted. It reverts when the value
				// differs from defaultValue, when the mouse is inside, or when a DBNull value
				// still shows text.
				if(m.Msg == 0x0100 /* WM_KEYDOWN */ && (int)m.WParam == 0x1B /* VK_ESCAPE */ &&
					(int)System.Windows.Forms.Control.ModifierKeys == 0)
				{
					if (ValuesDiffer(Value, defaultValue) ||
					    isMouseInside || (ValueIsDbNull && !string.IsNullOrEmpty(Text)))
					{
						hasError = false;
						if (enforceMaxLength) 
						{
							ResetEditState();
							Value = defaultValue;
							ApplyEditValue(true, true);
						}
						SelectAll();
					}

					// Returning true marks the message as processed, so with acceptsEscape the
					// form does not act on this Escape.
					if (acceptsEscape)
					    return true;
				}
			}
			return base.PreProcessMessage (ref m);
		}

		#endregion

		#region Extension extendibility

		/// <summary>
		/// 
		/// </summary>
		protected virtual void OnTextDetachedChanged()
		{
		}

		#endregion

		#region Methods

		internal void InsertText(string text)
		{
			// bModified compares the whole inserted string with the old text, so inserting text
			// equal to the current text raises no TextChanged.
			bool bModified = text != base.Text;

			if (text != null)
			{
				if (!Focused)
					CommitOnLeave();

				// Auto-tab, auto-advance and skip-optional are turned off during insertion so
				// inserted characters cannot move focus or skip mask positions; the finally
				// restores them.
				bool hold1 = maskInfo.AutoTabWhenFilled;
				maskInfo.AutoTabWhenFilled = false;
				bool hold2 = dateTimeEditor.AutoAdvance;
				dateTimeEditor.AutoAdvance = false;
				bool hold3 = maskInfo.SkipOptional;
				maskInfo.SkipOptional = false;
				isCaptured = true;
				try
				{
					// Each character except carriage return (13) is sent as WM_CHAR straight to
					// base.WndProc. This skips this class's WndProc handling, such as IME buffer
					// counting and focus-rectangle redraws.
					for (int i=0; i<text.Length; ++i)
					{
						int ch2 = text[i];
						if (ch2 != 13)
						{
							Message m = Message.Create(Handle, 0x0102 /* WM_CHAR */, new IntPtr(ch2), (IntPtr)0);
							base.WndProc(ref m);
						}
					}
				}
				finally
				{
					isCaptured = false;
					maskInfo.AutoTabWhenFilled = hold1;
					dateTimeEditor.AutoAdvance = hold2;
					maskInfo.SkipOptional = hold3;
				}

				if (bModified)
					base.OnTextChanged(new EventArgs());
			}
		}

		[SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc (ref System.Windows.Forms.Message m) 
		{
			// Both switch blocks are skipped while the control is disposing; the base handler
			// still runs.
			if(!Disposing)
			{

				switch(m.Msg)
				{
					case 0x031A: // WM_THEMECHANGED
						UpdateRegion();
						break;
					case 0x000F: // WM_PAINT
						// The first paint after handle creation reapplies control styles once.
						if (isCreatingHandle)
						{
							isCreatingHandle = false;
							UpdateControlStyles(false);
						}
						break;
					case 0x000A: // WM_ENABLE
						if (controlThemer.PreFilterMessage(this, ref m)) return;
						break;
					case 0x0084: // WM_NCHITTEST
						if (HandleNcHitTest(ref m)) return;
						break;
					case 0x0085: // WM_NCPAINT
						// Single-line non-client painting is fully custom and skips the base
						// handler. Multiline paints through the base handler and then
						// HandleNcPaint afterward.
						if(Multiline == false)
						{
							WmNCPaintSingleline(ref m);
							return;
						}
						break;
					case 0x0083: // WM_NCCALCSIZE
						HandleNcCalcSize(ref m);
						if(Multiline == false) return;
						break;
					case 0x00C2: // EM_REPLACESEL
						// If HandleStringMessage replaced LParam with a filtered unmanaged copy,
						// the base handler uses that copy. The finally frees it and restores the
						// original pointer.
						IntPtr origLParam = m.LParam;
						HandleStringMessage(ref m);
						if (m.LParam != origLParam)
						{
							IntPtr replacedText = m.LParam;
							try
							{
								base.WndProc(ref m);
							}
							finally
							{
								Marshal.FreeHGlobal(replacedText);
								m.LParam = origLParam;
							}
							return;
						}
						break;
					case 0x0302: // WM_PASTE
						// Paste never reaches the native control; PasteFromClipboard filters and
						// inserts the text instead.
						PasteFromClipboard();
						return;
					case 0x0303: // WM_CLEAR
						// Clear, cut and copy go to the binding editor first, then to the mask;
						// only plain mode falls through to the native handler.
						if (bindingHelper != null && bindingHelper.Active)
						{
							bindingHelper.Editor.Clear();
							return;
						}
						if (maskInfo != null && maskInfo.IsMaskedMode())
						{
							maskInfo.DeleteSelection();
							return;
						}
						break;
					case 0x0300: // WM_CUT
						if (bindingHelper != null && bindingHelper.Active)
						{
							bindingHelper.Editor.Cut();
							return;
						}
						if (maskInfo != null && maskInfo.IsMaskedMode())
						{
							maskInfo.CutSelection();
							return;
						}
						break;
					case 0x0301: // WM_COPY
						if (bindingHelper != null && bindingHelper.Active)
						{
							bindingHelper.Editor.Copy();
							return;
						}
						if (maskInfo != null && maskInfo.IsMaskedMode())
						{
							maskInfo.CopySelection();
							return;
						}
						break;
					case 0x007B: // WM_CONTEXTMENU
						// With allowContextMenu off, the menu is suppressed. Otherwise, a click
						// point inside clientRect but outside contentBounds is clamped into the
						// content area and repacked as two signed 16-bit screen coordinates.
						// Example: with contentBounds.left 3 and a point at x 0, x becomes 3.
						if (!allowContextMenu)
							return;
						// keep the menu position inside the text area
						Point pnt = new Point(C1.Util.Win.Win32.GET_X_LPARAM(m.LParam), C1.Util.Win.Win32.GET_Y_LPARAM(m.LParam));
						pnt = Parent.PointToClient(pnt);
						pnt.Offset(-Left, -Top);
						if (clientRect.ToRectangle().Contains(pnt) && !contentBounds.ToRectangle().Contains(pnt))
						{
							if (pnt.X < contentBounds.left)
								pnt.X = contentBounds.left;
							else if (pnt.X > contentBounds.right)
								pnt.X = contentBounds.right - 1;
							if (pnt.Y < contentBounds.top)
								pnt.Y = contentBounds.top;
							else if (pnt.Y > contentBounds.bottom)
								pnt.Y = contentBounds.bottom - 1;
							pnt.Offset(Left, Top);
							pnt = Parent.PointToScreen(pnt);
							short x = (short)pnt.X;
							short y = (short)pnt.Y;
							m.LParam = (IntPtr)((x & 0xFFFF) | ((y & 0xFFFF) << 16));
						}
						break;
					// bufferLimit counts IME characters not yet delivered: it is reset when
					// composition starts, incremented per WM_IME_CHAR and decremented per WM_CHAR.
					// Shortcut state updates only when it is back at zero.
					case 0x010D: // WM_IME_STARTCOMPOSITION
						maskInfo.HasFocus = true;
						bufferLimit = 0;
						break;
					case 0x010E: // WM_IME_ENDCOMPOSITION
						maskInfo.HasFocus = false;
						break;
					case 0x0317: // WM_PRINT
						// With PRF_NONCLIENT, WM_PRINT also renders the custom frame into the
						// device context passed in WParam.
						if (((int)m.LParam & 0x0002 /* PRF_NONCLIENT */) != 0)
						{
							if (Multiline)
								PaintNonClient(m.WParam, false);
							else
								PaintNonClientSingleline(m.WParam, false);
						}
						break;
					case 0x0286: // WM_IME_CHAR
						bufferLimit++;
						break;
					case 0x0102: // WM_CHAR
						if (bufferLimit > 0)
							bufferLimit--;
						break;
					case 0x003D: // WM_GETOBJECT
						// UIAccess
                        if (m.LParam == (IntPtr)(-25) /* UiaRootObjectId */ && !DesignMode)
                        {
                            // Outside design mode, a UI Automation root request is answered with
                            // UiaElement's provider instead of the native one.
                            m.Result = AutomationInteropProvider.ReturnRawElementProvider(Handle, m.WParam, m.LParam, UiaElement);
                            return;
                        }
						break;
				}
			} 
			
			base.WndProc (ref m);

			if(!Disposing)
			{
				switch(m.Msg)
				{
					case 0x0102: // WM_CHAR
						if (isPainting)
							DrawFocusRectangle();
						if (bufferLimit == 0)
							shortcutHandler.UpdateState();
						break;
					case 0x007D: // WM_STYLECHANGED
						if (DesignMode) break;
						//If WS_EX_RTLREADING style changed then change the RTL mode.
						C1.Util.Win.Win32.STYLESTRUCT sm = (C1.Util.Win.Win32.STYLESTRUCT)m.GetLParam(typeof(C1.Util.Win.Win32.STYLESTRUCT));
						// When an extended-style change flips WS_EX_RTLREADING, RightToLeft is
						// synchronised with the new style bit.
						if ((int)m.WParam == -20 /* GWL_EXSTYLE */ &&
							((sm.styleNew ^ sm.styleOld) & 0x2000u /* WS_EX_RTLREADING */) == 0x2000u)
						{
							if ((sm.styleNew & 0x2000u) == 0x2000u)
								RightToLeft = RightToLeft.Yes;
							else
								RightToLeft = RightToLeft.No;
						}
						break;
					case 0x0111: // WM_COMMAND
						// The high word of WParam carries the notification code. On EN_CHANGE, the
						// label is moved and the focus rectangle redrawn.
						if (((int)m.WParam >> 16) == 0x0300 /* EN_CHANGE */)
						{
							UpdateLabelBounds();
							if (isPainting)
								DrawFocusRectangle();
						}
						break;
					case 0x0085: // WM_NCPAINT
						if(Multiline)
						{
							HandleNcPaint(ref m);
						}
						UpdateLabelBounds();
						if (isPainting)
							DrawFocusRectangle();
						break;
					case 0x000F: // WM_PAINT
						UpdateLabelBounds();
						if (isPainting)
							DrawFocusRectangle();
						break;
					case 0x00B1: // EM_SETSEL
					case 0x0100: // WM_KEYDOWN
					case 0x0101: // WM_KEYUP
					case 0x0104: // WM_SYSKEYDOWN
					case 0x0105: // WM_SYSKEYUP
					case 0x0200: // WM_MOUSEMOVE
					case 0x0201: // WM_LBUTTONDOWN
					case 0x02A3: // WM_MOUSELEAVE
						// These messages can repaint the text area, so the focus rectangle is
						// drawn again afterward.
						if (isPainting)
							DrawFocusRectangle();
						break;
				}
			}
		}

		private void HandleStringMessage(ref Message key)
		{
			// Only wParam -1 is handled. The control takes focus, and a null string pointer
			// becomes empty text. The new LParam is an unmanaged allocation that WndProc frees.
			if ((int) key.WParam == -1)
			{
				if (!Focused)
				{
					Focus();
				}
				string notify = Marshal.PtrToStringUni(key.LParam);
				if (notify == null) notify = string.Empty;

				notify = editingState.FilterInput(notify);
				key.LParam = Marshal.StringToHGlobalUni(TrimToMaxLength(notify));
			}
		}

		private void PasteFromClipboard()
		{
			// Nothing happens when the box is read-only or the clipboard holds no data object.
			// Unicode text is preferred over ANSI, and non-text data inserts an empty string.
			IDataObject data = Clipboard.GetDataObject();
			if (!ReadOnly && data != null)
			{
				if (!Focused)
				{
					Focus();
				}
				string text = string.Empty;
				if (data.GetDataPresent(DataFormats.UnicodeText))
					text = (string)data.GetData(DataFormats.UnicodeText);
				else if (data.GetDataPresent(DataFormats.Text))
					text = (string)data.GetData(DataFormats.Text);
				if (text == null) text = string.Empty;

				text = editingState.FilterInput(text);
				SetClipboardText(text);
			}
		}

		internal virtual void SetClipboardText(string s)
		{
			// Masked and non-string modes insert character by character so every character passes
			// mask or type handling. Plain string mode replaces the selection with the trimmed
			// text.
			if (maskInfo.IsMaskedMode() || DataType != typeof(string))
				InsertText(s);
			else
				base.SelectedText = TrimToMaxLength(s);
		}

		string TrimToMaxLength(string s1)
		{
			// Single-line boxes keep only the text before the first newline.
			int k = s1.IndexOf(System.Environment.NewLine);
			if (!Multiline && k != -1)
			{
				s1 = s1.Substring(0, k);
			}
			if (MaxLength > 0)
			{
				int originalLength = Text.Length;
				int originalSelectionLength = SelectedText.Length;
				// The selection will be replaced, so its length counts as free room. Example: with
				// MaxLength 10, 8 characters of text and 2 selected, the limit is 10 - 8 + 2 = 4.
				// Byte mode does the same sum in bytes. A MaxLength of 0 clips nothing.
				int maxLengthUpdated = CharClassifier.GetFittingLength(s1, 0, MaxLength - originalLength + originalSelectionLength);
				if( MaxLengthUnit == C1.Win.GaldaZo.LengthUnit.Byte )
				{
					originalLength = CharClassifier.GetByteLength(Text);
					originalSelectionLength = CharClassifier.GetByteLength(SelectedText);
					maxLengthUpdated = MaxLength - originalLength + originalSelectionLength;
				}
				s1 = CharClassifier.Clip(s1, maxLengthUpdated);
			}
			return s1;
		}

		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged(e);
			UpdateBufferedGraphics();
			RefreshFrame();
		}

		protected override void OnSizeChanged(EventArgs e)
		{
            base.OnSizeChanged(e);
            UpdateRegion();
            UpdateBufferedGraphics();
            RefreshFrame();
		}
		protected internal bool ImeCharComposition
		{
			get
			{
				// True while IME characters are still expected, that is while bufferLimit is
				// nonzero.
				return bufferLimit != 0;
			}
		}

		protected override void OnResize(EventArgs e)
		{
            // Resize is raised only when the size differs from the last recorded one; the recorded
            // size is updated either way.
            if (lastWidth != this.Width || lastHeight != this.Height)
            {
                base.OnResize(e);
            }

			lastWidth = this.Width;
			lastHeight = this.Height;
		}
		#endregion
	}
}
