/*
 * Builds a combo-box style control out of two hosted controls: a content (edit) control laid over
 * the edit area, and a drop-down control. The drop-down is shown either in a popup window or, in
 * SimpleCombo style, as a child docked below a gap. calcLayout turns the border width, content
 * height, button width and RightToLeft into the edit, button and gap rectangles. OnLayout places
 * the children in those rectangles, and SetBoundsCore and resizeControl keep the height tied to
 * the content height. Mouse and focus messages from the content control's window arrive through a
 * message-filter hook and are re-raised as events of this control. Opening and closing go through
 * DroppedDown into PerformDropDown and PerformCloseUp.
 */
namespace C1.Win.C1List
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using C1.Util;
	using C1.Win.C1List.Util;
	using C1.Util.Localization;

	#region ComboBoxContainer
	/// <summary>
	/// Used as base control for C1Combo and C1DropDownList.
	/// </summary>
	[ToolboxItem(false)]
	public class ComboBoxContainer : Control, Util.IMessageFilter
	{
		#region Ctor
		public ComboBoxContainer()
		{
			// The button is one pixel wider than a vertical scroll bar; a scroll-bar width of 17
			// gives an 18-pixel button.
			buttonWidth = SystemInformation.VerticalScrollBarWidth + 1;
			autoSize = true;
			borderStyle = BorderStyle.Fixed3D;
			gapHeight = 2;
			dropDownHeight = 100;
			// With the default Fixed3D border (3 per side), a content height of 15 gives 15 + 6 =
			// 21, the same as the DefaultSize height.
			contentHeight = 15;
			rectPopup = Rectangle.Empty;
			rectEdit = Rectangle.Empty;
			rectGap = Rectangle.Empty;
			// Starting true lets the first OnMouseEnter raise the base MouseEnter event.
			mouseEnter = true;

			// UserMouse makes the control handle mouse input itself, and the OnMouse overrides
			// below rely on it.
			SetStyle(ControlStyles.StandardClick, true);
			SetStyle(ControlStyles.StandardDoubleClick, true);
			SetStyle(ControlStyles.UserMouse, true);
			SetStyle(ControlStyles.DoubleBuffer, true);

			// The hook is not installed here; contentCtrl_HandleCreated installs it once a content
			// control has a window handle.
			popupMsgFilter = new C1.Win.C1List.Util.MessageFilter();
			// The popup window gets this control as its owner and later hosts the drop-down
			// control in every style except SimpleCombo.
			popupParent = new PopupControl(this);

			// Create fills xpTheme by reference, and Dispose allows for it being null.
			C1.Win.C1List.Util.C1VisualStyle.Create(this, ref xpTheme);
		}

		/// <summary>
		/// The DropDownControl setter picks its host from the current ComboStyle, so at this point
		/// the field's initial style decides where the drop-down lives; a later ComboStyle change
		/// moves it.
		/// </summary>
		public ComboBoxContainer(Control contentCtrl, Control dropDownCtrl) : this()
		{
			ContentControl = contentCtrl;
			DropDownControl = dropDownCtrl;
		}
		
		/// <summary>
		/// The message filter and the theme object are released only on an explicit dispose, never
		/// from a finalizer.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				popupMsgFilter.Dispose();
				if (xpTheme != null)
					xpTheme.Dispose();
			}
			
			base.Dispose( disposing );
		} 
		#endregion
	
		#region IMessageFilter Members

		/// <summary>
		/// Only keyboard and character messages from the hooked content window are passed to
		/// PreProcessMessage, and its result tells the filter whether the message was consumed;
		/// every other message returns false.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		bool Util.IMessageFilter.PreFilterMessage(ref Message m) 
		{
			switch (m.Msg)
			{
				case (int)Win32.WM.WM_KEYDOWN:
				case (int)Win32.WM.WM_SYSKEYDOWN:
				case (int)Win32.WM.WM_KEYUP:
				case (int)Win32.WM.WM_SYSKEYUP:
				case (int)Win32.WM.WM_CHAR:
				case 0x106: // WM_SYSCHAR
				case (int)Win32.WM.WM_IME_CHAR:
				return PreProcessMessage(ref m);
			}
			return false;
		}

		/// <summary>
		/// Each mouse and focus message from the content window is translated into this control's
		/// events; the helpers convert coordinates from the content control to this control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void Util.IMessageFilter.FilterMessage(ref Message m) 
		{
			switch (m.Msg)
			{
				case (int)Win32.WM.WM_LBUTTONDOWN:
					OnContentMouseMessage(ref m, MouseButtons.Left, 1);
					break;
				case (int)Win32.WM.WM_RBUTTONDOWN:
					OnContentMouseMessage(ref m, MouseButtons.Right, 1);
					break;
				case (int)Win32.WM.WM_MBUTTONDOWN:
					OnContentMouseMessage(ref m, MouseButtons.Middle, 1);
					break;
				// A double-click first produces a one-click call, which raises MouseDown, and then
				// a two-click call, which raises DoubleClick and blocks the Click on the following
				// button-up.
				case (int)Win32.WM.WM_LBUTTONDBLCLK:
					OnContentMouseMessage(ref m, MouseButtons.Left, 1);
					OnContentMouseMessage(ref m, MouseButtons.Left, 2);
					break;
				case (int)Win32.WM.WM_RBUTTONDBLCLK:
					OnContentMouseMessage(ref m, MouseButtons.Right, 1);
					OnContentMouseMessage(ref m, MouseButtons.Right, 2);
					break;
				case (int)Win32.WM.WM_MBUTTONDBLCLK:
					OnContentMouseMessage(ref m, MouseButtons.Middle, 1);
					OnContentMouseMessage(ref m, MouseButtons.Middle, 2);
					break;
				// Button-up messages use the overload that raises Click (when allowed) and then
				// MouseUp.
				case (int)Win32.WM.WM_LBUTTONUP:
					OnContentMouseMessage(ref m, MouseButtons.Left);
					break;
				case (int)Win32.WM.WM_RBUTTONUP:
					OnContentMouseMessage(ref m, MouseButtons.Right);
					break;
				case (int)Win32.WM.WM_MBUTTONUP:
					OnContentMouseMessage(ref m, MouseButtons.Middle);
					break;
				case (int)Win32.WM.WM_MOUSEMOVE:
					OnContentMouseMove(ref m);
					break;
				case (int)Win32.WM.WM_MOUSEHOVER:
					OnContentMouseHover(ref m);
					break;
				case (int)Win32.WM.WM_MOUSEWHEEL:
					OnContentMouseWheel(ref m);
					break;
				// Focus messages are compared against the other window in WParam, so focus moving
				// inside the composite does not raise events.
				case (int)Win32.WM.WM_SETFOCUS:
					OnContentGotFocus(ref m);
					break;
				case (int)Win32.WM.WM_KILLFOCUS:
					OnContentLostFocus(ref m);
					break;
			}
		}
		#endregion
	
		#region ReadOnly

		/// <summary>
		/// Controls whether the text in the edit portion of the combo box
		///     can be changed or not.
		/// </summary>
		[C1Description("Controls whether the text in the control can be changed or not.")]
		public bool ReadOnly
		{
			// Turning ReadOnly on while the list is open closes it first. Refresh repaints at once
			// because the background, border and button all check ReadOnly.
			get { return readOnly; }
			set
			{
				if (value != readOnly)
				{
					readOnly = value;
					if (readOnly && DroppedDown)
					{
						DroppedDown = false;
					}
					Refresh();
				}
			}
		}
		#endregion

		#region Creating
		/// <summary>
		/// Gets the default <see cref="System.Drawing.Size"/> of the control.
		/// </summary>
		protected override Size DefaultSize
		{
			get { return new Size(121, 21); }
		}

		/// <summary>
		/// Hook for derived classes. It runs when a content control is attached and whenever
		/// ComboStyle changes to or from DropdownList.
		/// </summary>
		internal virtual void AjustContentStyle(Control control)
		{
		}
		
		/// <summary>
		/// Replacing the content control detaches the old one before the new one is attached, so
		/// only one content control is hooked at a time.
		/// </summary>
		internal Control ContentControl
		{
			get { return contentCtrl; }
			set
			{
				if (contentCtrl != null)
				{
					SuspendLayout();
					// If the old control already has a handle, the destroy handler is called
					// directly to remove the hook, since no HandleDestroyed event will come after
					// unsubscribing.
					if (contentCtrl.IsHandleCreated)
						this.contentCtrl_HandleDestroyed(contentCtrl, EventArgs.Empty);
					contentCtrl.HandleCreated -= new EventHandler(this.contentCtrl_HandleCreated);
					contentCtrl.HandleDestroyed -= new EventHandler(this.contentCtrl_HandleDestroyed);
					Controls.Remove(contentCtrl);
					ResumeLayout(false);
				}

				contentCtrl = value;

				if (contentCtrl != null)
				{
					// A control that already has a handle will not raise HandleCreated again, so
					// the hook is installed now.
					if (contentCtrl.IsHandleCreated)
						this.contentCtrl_HandleCreated(contentCtrl, EventArgs.Empty);
					contentCtrl.HandleCreated += new EventHandler(this.contentCtrl_HandleCreated);
					contentCtrl.HandleDestroyed += new EventHandler(this.contentCtrl_HandleDestroyed);
					// The content control is left out of tab order so that tabbing stops on this
					// container, which then passes focus on to it.
					contentCtrl.TabStop = false;
					Controls.Add(contentCtrl);

					AjustContentStyle(contentCtrl);
				}
			}
		}
	
		/// <summary>
		/// Handles MouseDown on the SimpleCombo drop-down panel. At design time the point is moved
		/// from panel coordinates to this control's coordinates and sent back to this control as a
		/// left-button-down message. At run time it focuses the content control, or this control
		/// itself in DropdownList style.
		/// </summary>
		private void OnEditPortionPaintMouseDown(object sender, MouseEventArgs e)
		{
			if (DesignMode)
			{
				Point p = new Point(e.X, e.Y);
				p = splitPanel.PointToScreen(p);
				p = PointToClient(p);
				IntPtr lParam = C1Common.MakeLong(p);
				C1Common.SendMessage(Handle, (int)Win32.WM.WM_LBUTTONDOWN, IntPtr.Zero, lParam);
			}
			else
			{
				if (ComboStyle != ComboStyleEnum.DropdownList)
				{
					if (contentCtrl != null)
						contentCtrl.Focus();
				}
				else
					Focus();
			}
		}
		#endregion

		#region Internal Setters

		/// <summary>
		/// Set AjustStyle for drop down control.
		/// </summary>
		/// <param name="control"></param>
		internal virtual void AjustDropDownStyle(Control control)
		{
		}

		/// <summary>
		/// Gets or sets the drop down control.
		/// </summary>
		internal Control DropDownControl
		{
			// The docked SimpleCombo panel takes precedence, then the control hosted in the popup
			// window; the result is null when neither exists.
			get 
			{
				if (splitPanel != null)
					return splitPanel;
				if (popupParent != null)
					return popupParent.GetPopupChildControl();
				return null;
			}
			// In SimpleCombo style the value becomes a docked child with a MouseDown handler. In
			// the other styles it is given to the popup window, which also takes this control's
			// Site.
			set
			{
				if (value != null) 
					AjustDropDownStyle(value);

				if (ComboStyle == ComboStyleEnum.SimpleCombo)
				{
					if (splitPanel != null)
					{
						SuspendLayout();
						splitPanel.MouseDown -= new MouseEventHandler(OnEditPortionPaintMouseDown);
						Controls.Remove(splitPanel);
						ResumeLayout(false);
					}

					splitPanel = value;

					if (splitPanel != null)
					{
						splitPanel.MouseDown += new MouseEventHandler(OnEditPortionPaintMouseDown);
						Controls.Add(splitPanel);
					}
				}
				else
				{
					// splitPanel is only dropped from the field here. The ComboStyle setter clears
					// the drop-down while the style is still SimpleCombo, and that is the step
					// that removes an old panel from Controls.
					splitPanel = null;
					if (popupParent != null) 
					{
						popupParent.Host(value);
						popupParent.Site = Site;
					}
				}
			}
		}
		#endregion

		#region Setters Properties
		/// <summary>
		/// Determines whether or not the control's height can be resized.
		/// </summary>
		[C1Category("Behavior")]
		[DefaultValue(true)]
		[C1Description("Determines whether or not the combo height can be resized.")]
		public virtual bool AutoSize
		{
			// resizeControl recomputes the height at once, so turning AutoSize on snaps the
			// control to its content height.
			get{ return autoSize; }
			set
			{
				if (value != autoSize)
				{
					autoSize = value;
					resizeControl();
				}
			}
		}

		/// <summary>
		/// When True, applies right to left text functionality.
		/// </summary>
		[C1Description("When True, applies right to left text functionality.")]
		[C1Category("Appearance")]
		public new RightToLeft RightToLeft
		{
			// The new direction is copied to both hosted controls, and PerformLayout reruns
			// calcLayout, which swaps the edit and button rectangles.
			get { return base.RightToLeft; }
			set
			{
				base.RightToLeft = value;
				
				Control dropDown = DropDownControl;

				if (contentCtrl != null)
					contentCtrl.RightToLeft = value;

				if (dropDown != null)
					dropDown.RightToLeft = value;

				PerformLayout();
			}
		}

		/// <summary>
		/// Returns or sets the border style for the control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Returns or sets the border style for the control.")]
		[DefaultValue(BorderStyle.Fixed3D)]
		public BorderStyle BorderStyle
		{
			// Invalidate runs even when the value is unchanged.
			get { return borderStyle; }
			set
			{
				if (value != borderStyle)
				{
					borderStyle = value;
					// With AutoSize on, the height is recomputed for the new border width.
					// Otherwise the current bounds are reapplied with Height specified, so
					// SetBoundsCore keeps the outer height and derives a new content height: 21
					// pixels switched to FixedSingle gives 21 - 4 = 17.
					OnBorderStyleChanged(EventArgs.Empty);
					if (autoSize)
						resizeControl();
					else
					{
						SetBoundsCore(Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height, BoundsSpecified.Height);
						PerformLayout();
					}
				}
				Invalidate();
			}
		}

		/// <summary>
		/// Gets the width of the drop-down button for the combo.
		/// </summary>
		[Browsable(false)]
		[C1Description("Gets the width for the combo button.")]
		public int ButtonWidth
		{
			get { return buttonWidth; }
		}

		/// <summary>
		/// Returns or sets a value indicating the display type and behavior of the control.
		/// </summary>
		[DefaultValue(ComboStyleEnum.DropdownCombo)]
		[C1Category("Appearance")]
		[C1Description("Returns or sets a value indicating the display type and behavior of the control.")]
		public ComboStyleEnum ComboStyle
		{
			// Entering or leaving SimpleCombo moves the drop-down between the docked panel and the
			// popup. The control is captured, cleared under the old style, the style is switched,
			// and the control is assigned again under the new style before the height is
			// recomputed.
			get { return dropdownComboStyle; }
			set
			{
				if (value != dropdownComboStyle)
				{
					try
					{
						Control ctrl = DropDownControl;
						ComboStyleEnum oldStyle = dropdownComboStyle;
						if (value == ComboStyleEnum.SimpleCombo || oldStyle == ComboStyleEnum.SimpleCombo)
							DropDownControl = null;

						dropdownComboStyle = value;

						if (value == ComboStyleEnum.SimpleCombo || oldStyle == ComboStyleEnum.SimpleCombo)
						{
							SuspendLayout();
							DropDownControl = ctrl;
							ResumeLayout(false);
							resizeControl();
						}

						if (value == ComboStyleEnum.DropdownList || oldStyle == ComboStyleEnum.DropdownList)
							AjustContentStyle(contentCtrl);

						OnComboBoxStyleChanged(EventArgs.Empty);
					}catch{;}
				}
			}
		}

		/// <summary>
		/// Gets or sets the shortcut menu associated with the control.
		/// </summary>
		[C1Description("Gets or sets the shortcut menu associated with the control.")]
		public override ContextMenu ContextMenu
		{
			// When a content control exists, its menu is returned, and the setter stores the menu
			// on both that control and this one.
			get 
			{
				if (contentCtrl != null)
					return contentCtrl.ContextMenu;
				else
					return base.ContextMenu;
			} 
			set
			{ 
				if (contentCtrl != null)
					contentCtrl.ContextMenu = value;
				base.ContextMenu = value;
			}
		}

		/// <summary>
		/// Returns or sets whether the drop-down portion of the
		///     combo box is currently dropped down on the screen.
		/// </summary>
		[DefaultValue(false)]
		[Browsable(false)]
		[C1Category("Display")]
		[C1Description("Returns or sets whether the drop-down window is visible.")]
		public bool DroppedDown
		{
			// For SimpleCombo only the flag changes. For the other styles PerformDropDown and
			// PerformCloseUp set the flag themselves, and they leave it unchanged when there is no
			// hosted popup child or BeforeOpen cancels.
			get{ return isDroppedDown; }
			set
			{
				if (value != isDroppedDown)
				{
					if (ComboStyle == ComboStyleEnum.SimpleCombo)
						isDroppedDown = value;
					else
					{
						if (value)
							PerformDropDown();
						else
							PerformCloseUp();
					}
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether focus is within the popup control.
		/// </summary>
		public override bool Focused
		{
			// Reports focus anywhere in the composite, the popup window included, through the
			// ContainsFocus property below.
			get {return ContainsFocus;}
		}

		/// <summary>
		/// Controls the 3D look of the combo box.
		/// </summary>
		[DefaultValue(FlatModeEnum.Standard)]
		[C1Category("Appearance")]
		[C1Description("Controls the 3D look of the combo box.")]
		public FlatModeEnum FlatStyle
		{
			get {return flatMode;}
			set
			{
				if (value != flatMode)
				{
					flatMode = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the length between the edit portion and the dropdown portion of the combo box.
		/// </summary>
		[C1Description("Returns or sets the length between the edit portion and the dropdown portion of the combo box.")]
		[C1Category("Display")]
		public int GapHeight
		{
			get { return gapHeight; }
			set
			{
				// A negative gap throws, and a change triggers a relayout.
				if (value < 0)
					throw new System.ArgumentNullException();
				if (value != gapHeight)
				{
					gapHeight = value;
					PerformLayout();
				}
			}
		}

		/// <summary>
		/// Determine whether this control or its child controls contains the focus.
		/// </summary>
		public bool ContainsFocus
		{
			// Hides the base property so that focus inside the separate popup window also counts
			// as focus in this control.
			get
			{
				if (base.ContainsFocus) 
					return true;
				if (popupParent != null && popupParent.ContainsFocus)
					return true;
				return false;
			}
		}

		/// <summary>
		/// Returns or sets the height of the edit portion of the combo box.
		/// </summary>
		public virtual int ContentHeight
		{
			// With AutoSize on and a content control present, the stored height is recomputed on
			// every read as the content font height plus 2; a 13-pixel font gives 15.
			get
			{ 
				if (this.autoSize && contentCtrl != null)
				{
					contentHeight = contentCtrl.Font.Height + 2;
				}
				return contentHeight;
			}
			set
			{	
				// Assignments are ignored while AutoSize is on, except in SimpleCombo style.
				if (AutoSize && ComboStyle != ComboStyleEnum.SimpleCombo) return;
				
				if (value != contentHeight)
				{
					contentHeight = value;
					resizeControl();
				}
			}
		}

		/// <summary>
		/// Returns or sets the height of the dropped down.
		/// </summary>
		[C1Description("Returns or sets the height of the dropped down.")]
		[C1Category("Display")]
		[DefaultValue(100)]
		public virtual int DropDownHeight
		{
			// Read when the popup opens, to set the drop-down control's height.
			get { return dropDownHeight; }
		}

		/// <summary>
		/// Returns or sets the width of the dropped down.
		/// </summary>
		[DefaultValue(0)]
		[C1Description("Returns or sets the width of the dropped down.")]
		[C1Category("Display")]
		public virtual int DropDownWidth
		{
			// Zero means the popup matches the control's width (see GetDropDownWidth). A change
			// takes effect the next time the list opens.
			get { return dropDownWidth; }
			set
			{
				if (value != dropDownWidth)
				{
					dropDownWidth = value;
				}
			}
		}

		/// <summary>
		/// Returns or sets the dropdown position.
		/// </summary>
		[C1Category("Display")]
		[C1Description("Returns or sets the dropdown position.")]
		[DefaultValue(DropdownPositionEnum.DefaultPosition)]
		public DropdownPositionEnum DropdownPosition
		{
			get { return position; }
			set
			{
				// Undefined enum values are rejected. An open popup is moved to the new position
				// at once.
				if (!Enum.IsDefined(typeof(DropdownPositionEnum), value))
					throw new InvalidEnumArgumentException("value", (int)value, typeof(DropdownPositionEnum));

				if (value != position)
				{
					position = value;

					if (ComboStyle != ComboStyleEnum.SimpleCombo && DroppedDown)
					{
						popupParent.Location = GetPopupLocation();
					}
				}
			}
		}
		#endregion

		#region Keyboard and mouse processing
		/// <summary>
		/// Always returns false, so no key messages are handled here in the preview step.
		/// </summary>
		protected override bool ProcessKeyPreview(ref Message m)
		{
			return false;
		}
		
		/// <summary>
		/// Preprocesses keyboard or input messages within the message loop before they are dispatched.
		/// </summary>
		public override bool PreProcessMessage(ref Message m)
		{
			switch(m.Msg)
			{
				case 0x100: // WM_KEYDOWN
				case 0x104: // WM_SYSKEYDOWN
				{
					Keys keyData;
					KeyEventArgs ea = new KeyEventArgs((Keys)(int)m.WParam | ModifierKeys);
					keyData = (Keys)(int)m.WParam | ModifierKeys;
					
					if (ComboStyle != ComboStyleEnum.DropdownList && m.Result == IntPtr.Zero)
					{
						Keys key = keyData & Keys.KeyCode;
						
						if (key == Keys.Return || IsInputKey(keyData))
						{
							bool ret = ProcessKeyMessage(ref m);
							OnKeyDownInternal(ea);
							return ret;
						}
					}

					OnKeyDownInternal(ea);

					break;
				}
				case 0x101: // WM_KEYUP
				case 0x105: // WM_SYSKEYUP
				{
					if (m.Result == IntPtr.Zero) 
						return ProcessKeyMessage(ref m);

					break;
				}
				case 0x102: // WM_CHAR
				case 0x106: // WM_SYSCHAR
				case 0x286: // WM_IME_CHAR:

					if (!(m.Result == IntPtr.Zero)) break;

					char charCode = (char)(int)m.WParam;
					
					// IsInputChar accepts every character, so outside DropdownList every character
					// message is handled as input.
					if (ComboStyle != ComboStyleEnum.DropdownList && IsInputChar(charCode))
					{
						return ProcessKeyMessage(ref m);
					}

					break;
			}
			return base.PreProcessMessage(ref m);
		}

		/// <summary>
		/// Occurs before the drop-down window is shown but has no parameters 
		///     and cannot be canceled. 
		/// </summary>
		[C1Description("Fires when the user opens the list portion of the control by clicking the dropdown button or by pressing ALT + DOWN ARROW while the control is closed.")]
		public event OpenEventHandler Open;
		
		/// <summary>
		/// Raised by PerformDropDown after the popup is shown and focus has moved.
		/// </summary>
		protected virtual void OnOpen(EventArgs e)
		{
			if (Open != null)
				Open(this, e);
		}

		/// <summary>
		/// Occurs before the drop-down window is shown; can be canceled. 
		/// </summary>
		[C1Description("Fires before the list is dropped down.")]
		public event CancelEventHandler BeforeOpen;
		
		/// <summary>
		/// Raised by PerformDropDown before anything is sized or shown; setting Cancel stops the
		/// drop-down, and Open is not raised.
		/// </summary>
		protected virtual void OnBeforeOpen(CancelEventArgs e)
		{
			if (BeforeOpen != null)
				BeforeOpen(this, e);
		}

		/// <summary>
		/// Occurs when the drop-down window is closed and has no parameters 
		///     and cannot be canceled. 
		/// </summary>
		[C1Description("Fires when the user closes the list portion of the control by clicking the dropdown button or by pressing ALT + Down Arrow while the control is open.")]
		public event CloseEventHandler Close;

		/// <summary>
		/// Raised by PerformCloseUp after the popup window is hidden.
		/// </summary>
		protected virtual void OnClose(EventArgs e)
		{
			if (Close != null)
				Close(this, e);
		}
		
		/// <summary>
		/// Occurs when the control's border style is changed.
		/// </summary>
		[C1Description("Fires when BorderStyle property is changed.")]
		public event EventHandler BorderStyleChanged;

		protected virtual void OnBorderStyleChanged(EventArgs e) 
		{
			if (BorderStyleChanged != null)
				BorderStyleChanged(this, e);
		}

		/// <summary>
		/// Occurs when the control's style is changed.
		/// </summary>
		[C1Description("Fires when the user changes the ComboStyle property.")]
		public event EventHandler ComboStyleChanged;

		protected virtual void OnComboBoxStyleChanged(EventArgs e) 
		{
			if (ComboStyleChanged != null)
				ComboStyleChanged(this, e);
		}
		#endregion

		#region Layout and painting stuff

		/// <summary>
		/// The height is corrected as soon as a handle exists, because ContentHeight can depend on
		/// the content control's font.
		/// </summary>
		protected override void OnHandleCreated(System.EventArgs e)
		{
			base.OnHandleCreated(e);
			resizeControl();
		}

		/// <summary>
		/// When the content control itself was resized, its new height is taken as ContentHeight;
		/// the setter ignores it while AutoSize is on outside SimpleCombo. The rectangles are then
		/// recomputed and the content control is placed on the edit rectangle.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs levent) 
		{
			base.OnLayout(levent);

			SuspendLayout();
			if (contentCtrl != null && levent.AffectedControl == contentCtrl && levent.AffectedProperty == "Size")
			{
				ContentHeight = contentCtrl.Height;
			}
			calcLayout();
			if (contentCtrl != null)
				contentCtrl.Bounds = rectEdit;

			// The SimpleCombo panel fills what is left below the edit area and the gap. A height
			// of 150 with a Fixed3D border, content 15 and gap 2 gives a panel at y = 20, height
			// 150 - 6 - 15 - 2 = 127.
			if (ComboStyle == ComboStyleEnum.SimpleCombo && splitPanel != null)
			{
				Rectangle rectCtrl = rectEdit;
				rectCtrl.Offset(0, rectEdit.Height + gapHeight);
				rectCtrl.Width = this.Width - BorderWidth * 2;
				rectCtrl.Height = this.Height - this.BorderWidth * 2 - rectEdit.Height - this.gapHeight;
				splitPanel.Bounds = rectCtrl;
				splitPanel.Show();
			}
			
			Refresh();
			ResumeLayout(false);
		}

		/// <summary>
		/// True only while ProcessDialogKey runs. WndProc checks it so that focus arriving through
		/// dialog navigation is not redirected to the content control.
		/// </summary>
		internal bool _display6;
		
		/// <summary>
		/// For Shift+Tab with a visible content control, the base dialog-key handling runs once
		/// before the regular call below, so it runs twice in that case.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData) 
		{
			_display6 = true;
			if (keyData == (Keys.Tab | Keys.Shift))
			{
				if (this.contentCtrl != null && contentCtrl.Visible)
					base.ProcessDialogKey(keyData);
			}
			bool res = base.ProcessDialogKey(keyData);
			_display6 = false;
			return res;
		}

		/// <summary>
		/// Every key except Tab and Return counts as input, whatever modifiers are held.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			Keys key = keyData & Keys.KeyCode;

			if (key == Keys.Tab) 
				return false;

			if (key == Keys.Return)
				return false;

			return true;
		}

		protected override bool IsInputChar(char charCode)
		{
			return true;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);
			OnKeyDownInternal(e);
		}

		/// <summary>
		/// Only an open list outside SimpleCombo style is affected. Tab or Escape closes it. Any
		/// other key assigns true, which makes no change because the list is already open.
		/// </summary>
		internal void OnKeyDownInternal(KeyEventArgs e)
		{
			if (ComboStyle == ComboStyleEnum.SimpleCombo)
				return;

			if (!this.DroppedDown)
				return;

			bool needCloseup = false;
			Keys keys = e.KeyData & Keys.KeyCode;
			if (keys == Keys.Tab) needCloseup = true;
			if (keys == Keys.Escape) needCloseup = true;
			this.DroppedDown = !needCloseup;
		}

		/// <summary>
		/// Hover is set when the pointer enters over the button. The mouseEnter flag lets the base
		/// event fire once per real entry, since moving across the hosted content control can call
		/// this again.
		/// </summary>
		protected override void OnMouseEnter(EventArgs e)
		{
			Point mousePt = Control.MousePosition;
			mousePt = this.PointToClient(mousePt);
			if (IsMouseOverPopupCtrl(mousePt))
			{
				DropdownState s = buttonState;
				s |= DropdownState.Hover;
				ButtonState = s;
			}
			if (mouseEnter)
			{
				mouseEnter = false;
				base.OnMouseEnter(e);
			}
		}

		/// <summary>
		/// The base MouseLeave is raised only when the pointer is really outside the client area,
		/// not when it has moved onto a child, and only then is the next MouseEnter allowed.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			DropdownState s = buttonState;
			s &= ~DropdownState.Hover;
			ButtonState = s;

			Point mousePt = Control.MousePosition;
			mousePt = this.PointToClient(mousePt);
			if (!ClientRectangle.Contains(mousePt))
			{
				mouseEnter = true;
				base.OnMouseLeave(e);
			}
		}

		/// <summary>
		/// Disabled, ReadOnly and SimpleCombo controls ignore the press, and so does a press where
		/// NeedSetFocus reports that focus or validation is still pending.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			if (ComboStyle == ComboStyleEnum.SimpleCombo || !Enabled || ReadOnly)
				return;
			
			if (NeedSetFocus())
				return;

			if ((e.Button & MouseButtons.Left) != 0)
			{
				Rectangle rectBtn = rectPopup;
				// Without a visible content control, the whole edit area plus the button opens the
				// list. Math.Min covers RightToLeft, where the button is on the left: an edit at
				// 3..100 and a button at 101..118 give 3..118.
				if (contentCtrl == null || !contentCtrl.Visible) 
					rectBtn = new Rectangle(Math.Min(rectEdit.Left, rectPopup.Left), rectEdit.Top, rectEdit.Width + rectPopup.Width, rectEdit.Height);
				// A press outside the hit area, or any press while the list is open, closes it. A
				// press inside while closed captures the mouse and opens the list, and the button
				// is shown pushed only if the press was on it.
				if (!rectBtn.Contains(e.X, e.Y) || DroppedDown)
				{
					if (DroppedDown)
					{
						DroppedDown = false;
					}
				}
				else
				{
					if (rectPopup.Contains(e.X, e.Y))
						ButtonState = DropdownState.Pushed | DropdownState.Hover;
					Capture = true;
					DroppedDown = true;
				}
			}
		}

		/// <summary>
		/// Releasing over the button clears its pushed and hover states. An open list then takes
		/// the mouse capture so that further moves and clicks go to it.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			
			if (ComboStyle == ComboStyleEnum.SimpleCombo || !Enabled || ReadOnly) return;
			
			if (NeedSetFocus())
				return;
			
			if ((e.Button & MouseButtons.Left) != 0 && rectPopup.Contains(e.X, e.Y))
			{
				DropdownState s = buttonState;
				s &= ~DropdownState.Pushed;
				s &= ~DropdownState.Hover;
				ButtonState = s;
			}
			if (DroppedDown && DropDownControl != null)
			{
				DropDownControl.Capture = true;
			}
		}

		/// <summary>
		/// Hover follows the pointer over the button. While the mouse is captured with the left
		/// button down, the pushed look also follows it, and once the pointer reaches the open
		/// drop-down that control takes the capture.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			mouseEnter = false;
			base.OnMouseMove(e);
			if (ComboStyle == ComboStyleEnum.SimpleCombo || !Enabled || ReadOnly) return;
			
			bool isMouseOver = IsMouseOverPopupCtrl(new Point(e.X, e.Y));
			DropdownState s = buttonState;
			if (isMouseOver)
				s |= DropdownState.Hover;
			else
				s &= ~DropdownState.Hover;

			if (Capture)
			{
				if ((e.Button & MouseButtons.Left) != 0)
				{
					if (isMouseOver)
						s |= DropdownState.Pushed;
					else
						s &= ~DropdownState.Pushed;
				}
				ButtonState = s;

				Control ctrl = DropDownControl;
				if (ctrl != null && ComboStyle != ComboStyleEnum.SimpleCombo && DroppedDown)
				{
					Point pt = PointToScreen(new Point(e.X, e.Y));
					Point direct = ctrl.PointToClient(pt);
					if (ctrl.ClientRectangle.Contains(direct))
					{
						ctrl.Capture = true;
						return;
					}
				}
			}
			else
			{
				ButtonState = s;
			}
		}
		#endregion

		#region Paint area
		/// <summary>
		/// Themed drawing is used only when FlatStyle is System and visual styles are enabled.
		/// </summary>
		internal bool XpTheme 
		{ 
			get 
			{
				return (this.flatMode == FlatModeEnum.System && C1.Win.C1List.Util.C1VisualStyle.IsEnabled()); 
			}
		}
		#endregion
	
		#region Popup
		/// <summary>
		/// Gets the corner point where the dropdown will appear.
		/// </summary>
		protected virtual Point GetPopupLocation()
		{
			Control ctrl = DropDownControl;
			if (ctrl == null)
				return Point.Empty;

			DropdownPositionEnum pos = position;
			if (pos == DropdownPositionEnum.DefaultPosition) pos = DropdownPositionEnum.RightDown;

			if (this.RightToLeft == RightToLeft.Yes)
			{
				switch (pos)
				{
					case DropdownPositionEnum.RightDown:
						pos = DropdownPositionEnum.LeftDown;
						break;
					case DropdownPositionEnum.RightUp:
						pos = DropdownPositionEnum.LeftUp;
						break;
					case DropdownPositionEnum.LeftDown:
						pos = DropdownPositionEnum.RightDown;
						break;
					case DropdownPositionEnum.LeftUp:
						pos = DropdownPositionEnum.RightUp;
						break;
				}
			}

			Point pt = Point.Empty;
			if (pos == DropdownPositionEnum.RightDown || pos == DropdownPositionEnum.LeftDown)
			{
				pt = new Point(0, Height + gapHeight);
				if (PointToScreen(pt).Y + ctrl.Height > Screen.PrimaryScreen.Bounds.Height)
				{
					pt = Point.Empty;
					pt.Offset(0, -(ctrl.Height + gapHeight));
					if (PointToScreen(pt).Y < Screen.PrimaryScreen.Bounds.Top)
						pt = new Point(0, Height + gapHeight);
				}
				if (pos == DropdownPositionEnum.RightDown)
					pt.Offset(Width - ctrl.Width, 0);
			}
			else
			{
				pt = new Point(0, -(ctrl.Height + gapHeight));
				if (PointToScreen(pt).Y < Screen.PrimaryScreen.Bounds.Top)
				{
					pt = new Point(0, Height + gapHeight);
					if (PointToScreen(pt).Y + ctrl.Height > Screen.PrimaryScreen.Bounds.Height)
						pt = new Point(0, -(ctrl.Height + gapHeight));
				}
				if (pos == DropdownPositionEnum.RightUp)
					pt.Offset(Width - ctrl.Width, 0);
			}
			return PointToScreen(pt);
		}

		/// <summary>
		/// Shows the popup editor and turns the dropdown button state to pushed.
		/// </summary>
		protected virtual void PerformDropDown()
		{
			if (popupParent != null && popupParent.GetPopupChildControl() != null && !DroppedDown)
			{
				CancelEventArgs ce = new CancelEventArgs(false);
				OnBeforeOpen(ce);
				if (ce.Cancel)
					return;
				popupParent.GetPopupChildControl().Width = GetDropDownWidth();
				popupParent.GetPopupChildControl().Height = DropDownHeight;
				popupParent.Show(GetPopupLocation());
				C1Common.SetWindowLong(popupParent.Handle, -8, (uint)(int)Handle);
				isDroppedDown = true;
				inPerformDropDown = true;
				if (ComboStyle != ComboStyleEnum.DropdownList)
				{	
					if (contentCtrl != null)
					{
						contentCtrl.Focus();
					}
				}
				else
					Focus();
				OnOpen(EventArgs.Empty);
				inPerformDropDown = false;
			}
		}

		/// <summary>
		/// Hides the popup editor and set the dropdown button state up.
		/// </summary>
		protected virtual void PerformCloseUp()
		{
			if (popupParent != null && popupParent.GetPopupChildControl() != null && DroppedDown)
			{
				// release mouse capture of popup control
				if (popupParent.GetPopupChildControl().Capture)
					popupParent.GetPopupChildControl().Capture = false;
				
				// release mouse capture of us
				if (Capture)
					Capture = false;
				
				isDroppedDown = false;
				popupParent.Hide();
				OnClose(EventArgs.Empty);
			}
		}
		#endregion
		
		#region DrawingEditPart
		/// <summary>
		/// FixedSingle draws a solid dark frame. Fixed3D draws a themed text-box frame when theming
		/// applies, otherwise a sunken 3D frame; the None style draws nothing. ReadOnly is drawn
		/// like disabled.
		/// </summary>
		private void DrawBorder(Graphics dc)
		{
			if (this.BorderStyle == BorderStyle.FixedSingle)
				ControlPaint.DrawBorder(dc, ClientRectangle, SystemColors.ControlDarkDark, ButtonBorderStyle.Solid);
			
			else if (this.BorderStyle == BorderStyle.Fixed3D)
			{
				if (XpTheme) 
				{
					bool disabled = !Enabled || ReadOnly;

					// In SimpleCombo the theme frame surrounds only the edit area, and a sunken
					// frame surrounds the whole control.
					if (this.dropdownComboStyle == ComboStyleEnum.SimpleCombo)
					{
						ControlPaint.DrawBorder3D(dc, ClientRectangle, Border3DStyle.Sunken);
						xpTheme.DrawTextBox(dc, rectEdit, !disabled);
					}
					else
						xpTheme.DrawTextBox(dc, ClientRectangle, !disabled);
					return;
				}
				ControlPaint.DrawBorder3D(dc, ClientRectangle, Border3DStyle.Sunken);
			}
		}
		#endregion

		#region DrawingPopupPart
		private bool IsMouseOverPopupCtrl(Point pt)
		{
			if (this.dropdownComboStyle == ComboStyleEnum.SimpleCombo)
				return false;
			return rectPopup.Contains(pt);
		}

		/// <summary>
		/// Not drawn in SimpleCombo style or when the button rectangle is empty.
		/// </summary>
		private void DrawPopup(Graphics dc)
		{
			if (ComboStyle == ComboStyleEnum.SimpleCombo)
				return;

			if (rectPopup.Width <= 0 || rectPopup.Height <= 0) 
				return;

			DropdownState s = buttonState;
			
			if (!Enabled) s |= DropdownState.Disabled;

			if (XpTheme) 
			{
				// Disabled wins over everything; otherwise Pushed wins over Hover.
				PopupButtonState state = PopupButtonState.Normal;
				if (((int)s & (int)DropdownState.Disabled) > 0)
				{
					state = PopupButtonState.Disabled;
				}
				else
				{
					if (((int)s & (int)DropdownState.Hover) > 0) 
						state = PopupButtonState.Hover;
					if (((int)s & (int)DropdownState.Pushed) > 0)
						state = PopupButtonState.Pushed;
				}
				int borderWidth = BorderWidth;
				Rectangle rectPopupButton = rectPopup;
				// With a border thicker than 1 pixel, the themed button grows one pixel at the top
				// and bottom.
				if (borderWidth > 1) rectPopupButton.Inflate(0, 1);
				xpTheme.DrawPopupButton(dc, rectPopupButton, state);
				return;
			}

			ButtonTheme b = new ButtonTheme();
			Win32.DrawComboBoxRectangle(dc, flatMode, rectPopup, s | (this.Enabled? 0: DropdownState.Disabled), b);
		}
		#endregion

		#region DrawingGap
		/// <summary>
		/// In SimpleCombo the gap between the edit area and the panel is filled with the parent's
		/// background colour.
		/// </summary>
		private void DrawGapPart(Graphics dc)
		{
			if (ComboStyle != ComboStyleEnum.SimpleCombo)
				return;

			if (rectGap.Width <= 0 || rectGap.Height <= 0)
				return;

			SolidBrush brush = new SolidBrush(Parent.BackColor);
			dc.FillRectangle(brush, rectGap);
			brush.Dispose();
		}
		#endregion

		#region Drawing whole
		/// <summary>
		/// Hook for derived classes to draw the edit area. It runs at the end of OnPaint and from
		/// WndProc on focus changes, with the focus flag.
		/// </summary>
		internal virtual void OnPaintContent(Graphics graphics, Rectangle rect, bool focused)
		{

		}
		
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			
			if (contentCtrl != null)
			{
				// The background follows the content control's colour, or the system control
				// colour when disabled or read-only; without a content control it uses the window
				// or control colour by Enabled.
				Color backColor = contentCtrl.BackColor;
				 if (!Enabled || ReadOnly) backColor = SystemColors.Control;
				e.Graphics.Clear(backColor);
			}
			else
				e.Graphics.Clear(Enabled ? SystemColors.Window : SystemColors.Control);
			
			// The content is drawn last, so it appears above the gap, border and button.
			DrawGapPart(e.Graphics);
			DrawBorder(e.Graphics);
			DrawPopup(e.Graphics);
			OnPaintContent(e.Graphics, rectEdit, this.Focused);
		}
		#endregion

		#region Layout calculation
		/// <summary>
		/// The inset used both for layout and for height: FixedSingle 2, Fixed3D 3, anything else
		/// 0.
		/// </summary>
		private int BorderWidth
		{
			get 
			{
				switch (this.BorderStyle)
				{
					case (BorderStyle.FixedSingle): return 2;
					case (BorderStyle.Fixed3D): return 3;
				}
				return 0;
			}
		}

		/// <summary>
		/// For a 121x21 control with a Fixed3D border, content height 15 and an 18-pixel button
		/// (left to right): the edit area starts as (3,3,115,15). The button is that area grown by
		/// 1 with width 18, the gap lies below the edit area at full width, and the edit area then
		/// shrinks to width 97. The button lands at x = 121 - 18 - 3 + 1 = 101, y = 2. With
		/// RightToLeft the edit area moves 18 to the right and the button goes to (2,2).
		/// </summary>
		private void calcLayout()
		{
			int border = BorderWidth;
			
			rectEdit = this.ClientRectangle;
			rectEdit.Inflate(-border, -border);
			rectEdit.Height = contentHeight;

			rectPopup = rectEdit;
			rectPopup.Inflate(1, 1);
			rectPopup.Width = this.buttonWidth;

			// The gap is taken before the edit area loses the button width, so it spans the full
			// inner width.
			rectGap = rectEdit;
			rectGap.Offset(0, rectEdit.Height);
			rectGap.Height = gapHeight;
			
			if (ComboStyle == ComboStyleEnum.SimpleCombo)
				rectPopup = Rectangle.Empty;
			else
				rectEdit.Width -= this.buttonWidth;

			if (RightToLeft == RightToLeft.Yes)
			{
				rectEdit.Offset(rectPopup.Width, 0);
				rectPopup.Location = new Point(border - 1, border - 1);
			}
			else
			{
				rectPopup.Location = new Point(ClientRectangle.Width - buttonWidth - border + 1, border - 1);
			}
		}
		#endregion

		#region Dropdown buttonstate stuff
		/// <summary>
		/// A change repaints only the button rectangle.
		/// </summary>
		private DropdownState ButtonState
		{
			get { return buttonState; }
			set 
			{
				if (value != buttonState)
				{
					buttonState = value;
					if (!rectPopup.IsEmpty)
						Invalidate(rectPopup);
				}
			}
		}
		#endregion

		#region Dropdown Width
		internal virtual int GetDropDownWidth()
		{
			if (dropDownWidth == 0) return this.Width;
			return dropDownWidth;
		}
		#endregion

		#region Resizing stuff
		/// <summary>
		/// Height is the content height plus both borders, with the panel height and the gap added
		/// in SimpleCombo; 15 + 2 * 3 = 21. The assignment passes through SetBoundsCore.
		/// </summary>
		internal void resizeControl()
		{
			int height = ContentHeight + BorderWidth * 2;
			if (ComboStyle == ComboStyleEnum.SimpleCombo && splitPanel != null)
			{
				height += this.splitPanel.Height;
				height += GapHeight;
			}
			Height = height;
		}
		
		/// <summary>
		/// Outside SimpleCombo, a height change is either overridden by the auto-size height or
		/// turned into a new content height: a requested 40 with Fixed3D and AutoSize off stores
		/// 34. SimpleCombo heights pass through unchanged.
		/// </summary>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			if (ComboStyle != ComboStyleEnum.SimpleCombo && ((specified & BoundsSpecified.Height) > 0 || specified == BoundsSpecified.None))
			{
				if (autoSize)
				{
					height = ContentHeight + BorderWidth * 2;
				}
				else
					contentHeight = height - BorderWidth * 2;
			}
			base.SetBoundsCore (x, y, width, height, specified);
		}
		#endregion
		
		#region Custom window procedure stuff
		/// <summary>
		/// The hook on the content window is what feeds PreFilterMessage and FilterMessage; it is
		/// not installed at design time.
		/// </summary>
		private void contentCtrl_HandleCreated(object sender, System.EventArgs e)
		{
			if (!DesignMode)
				popupMsgFilter.SetHook(((Control)sender).Handle, this);
		}

		private void contentCtrl_HandleDestroyed(object sender, System.EventArgs e)
		{
			if (!DesignMode)
				popupMsgFilter.RemoveHook();
		}

		/// <summary>
		/// LParam holds content-client coordinates, which go through screen coordinates to this
		/// control's coordinates. A right click also shows the ContextMenu, which is the content
		/// control's menu when one exists.
		/// </summary>
		private void OnContentMouseMessage(ref Message m, MouseButtons button, int clicks)
		{
			int x = C1Common.LOWORD(m.LParam);
			int y = C1Common.HIWORD(m.LParam);
			Point pt = new Point(x, y);
			Point ptCtl = this.contentCtrl.PointToScreen(pt);
			Point ptCmb = PointToClient(ptCtl);

			if (clicks == 1)
				OnMouseDown(new MouseEventArgs(button, clicks, ptCmb.X, ptCmb.Y, 0));

			if (button == MouseButtons.Right && ContextMenu != null)
			{
				ContextMenu.Show(this, ptCmb);
			}

			// Reset on every press and set only after a DoubleClick, so the following button-up
			// does not also raise Click.
			m_dblClickHappens = false;
			if (clicks == 2 && GetStyle(ControlStyles.StandardDoubleClick))
			{
				OnDoubleClick(EventArgs.Empty);
				m_dblClickHappens = true;
			}
		}
		
		private void OnContentMouseMessage(ref Message m, MouseButtons button)
		{
			int x = C1Common.LOWORD(m.LParam);
			int y = C1Common.HIWORD(m.LParam);
			Point pt = new Point(x, y);
			Point ptCtl = this.contentCtrl.PointToScreen(pt);
			Point ptCmb = PointToClient(ptCtl);

			if (GetStyle(ControlStyles.StandardClick))
			{
				// Click needs the release to be inside this control and not to end a double-click;
				// MouseUp is raised either way.
				if (ClientRectangle.Contains(ptCmb) && !m_dblClickHappens)
					OnClick(EventArgs.Empty);
			}

			OnMouseUp(new MouseEventArgs(button, 0, ptCmb.X, ptCmb.Y, 0));
		}

		private void OnContentMouseHover(ref Message m)
		{
			OnMouseHover(EventArgs.Empty);
		}

		private void OnContentMouseMove(ref Message m)
		{
			int x = C1Common.LOWORD(m.LParam);
			int y = C1Common.HIWORD(m.LParam);
			Point pt = new Point(x, y);
			Point ptCtl = this.contentCtrl.PointToScreen(pt);
			Point ptCmb = PointToClient(ptCtl);

			// The button state comes from the current static MouseButtons, because the forwarded
			// message is not decoded for buttons.
			OnMouseMove(new MouseEventArgs(MouseButtons, 0, ptCmb.X, ptCmb.Y, 0));
		}

		private void OnContentMouseWheel(ref Message m)
		{
			int x = C1Common.LOWORD(m.LParam);
			int y = C1Common.HIWORD(m.LParam);
			int delta = C1Common.HIWORD(m.WParam);

			// Wheel deltas beyond ±1024 are dropped without raising MouseWheel.
			if (delta > 1024 || delta < -1024) return;
			
			Point pt = new Point(x, y);
			Point ptCtl = this.contentCtrl.PointToScreen(pt);
			Point ptCmb = PointToClient(ptCtl);

			OnMouseWheel(new MouseEventArgs(MouseButtons, 0, ptCmb.X, ptCmb.Y, delta));
		}

		/// <summary>
		/// Depth-first search for the handle in the control and all its descendants.
		/// IsHandleCreated is checked first so that reading Handle does not create a window.
		/// </summary>
		private bool IsPopupChild(Control parent, IntPtr childHandle)
		{
			if (parent.IsHandleCreated && parent.Handle == childHandle)
				return true;
			foreach (Control child in parent.Controls)
			{
				if (IsPopupChild(child, childHandle))
					return true;
			}

			return false;
		}

		/// <summary>
		/// In focus messages WParam is the other window taking part in the change. True means focus
		/// is moving within this composite, so callers skip focus events and leave the list open.
		/// </summary>
		internal virtual bool _InternalFocus(IntPtr handle)
		{
			if (handle == Handle)
				return true;

			if (contentCtrl != null && IsPopupChild(contentCtrl, handle)) 
				return true;
			if (popupParent != null && IsPopupChild(popupParent, handle)) 
				return true;
			if (this.splitPanel != null && IsPopupChild(this.splitPanel, handle)) 
				return true;
			return false;
		}

		/// <summary>
		/// GotFocus is raised only when focus comes from outside the composite and no focus or
		/// validation step is pending.
		/// </summary>
		private void OnContentGotFocus(ref Message m)
		{
			if (_InternalFocus(m.WParam))
				return;
			if (!NeedSetFocus(true))
				OnGotFocus(EventArgs.Empty);
		}
		
		/// <summary>
		/// When focus leaves the composite, an open popup list is closed before LostFocus is
		/// raised.
		/// </summary>
		private void OnContentLostFocus(ref Message m)
		{
			if (_InternalFocus(m.WParam))
				return;
			
			if (ComboStyle != ComboStyleEnum.SimpleCombo && DroppedDown)
				DroppedDown = false;
			OnLostFocus(EventArgs.Empty);
		}

		private bool NeedSetFocus()
		{
			return NeedSetFocus(false);
		}
		
		/// <summary>
		/// Never true at design time. True when validation applies, or when the container's active
		/// control is still some other control; callers then leave the message to normal focus
		/// handling.
		/// </summary>
		private bool NeedSetFocus(bool triggerValidation)
		{
			if (DesignMode)
				return false;

			// The combo's own CausesValidation is considered only for got-focus messages. The
			// content control's setting always counts when a content control is present.
			bool needSetFocus = (triggerValidation ? this.CausesValidation : false) || (this.contentCtrl != null && this.contentCtrl.CausesValidation);
				
			if (needSetFocus)
				return true;

			IContainerControl cont = GetContainerControl();
			if (cont != null && cont.ActiveControl != null && cont.ActiveControl != contentCtrl && cont.ActiveControl != this)
				return true;

			return false;
		}

		/// <summary>
		/// Focus changes repaint the edit area at once with the new focus flag. Returning early
		/// skips base processing, so the base GotFocus or LostFocus is not raised for focus moving
		/// inside the composite.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			Graphics g = null;
			switch (m.Msg)
			{
				case (int) Win32.WM.WM_SETFOCUS:
					g = Graphics.FromHwnd(this.Handle);
					OnPaintContent(g, rectEdit, true);
					g.Dispose();

					// Focus arriving at the container is passed on to the content control, except
					// in DropdownList style or during ProcessDialogKey.
					if (ComboStyle != ComboStyleEnum.DropdownList && contentCtrl != null && !_display6)
						contentCtrl.Focus();

					if (NeedSetFocus())
						return;

					if (_InternalFocus(m.WParam))
						return;

					break;
				
				case (int) Win32.WM.WM_KILLFOCUS:
					g = Graphics.FromHwnd(this.Handle);
					OnPaintContent(g, rectEdit, false);
					g.Dispose();
					
					if (_InternalFocus(m.WParam))
						return;

					if (ComboStyle != ComboStyleEnum.SimpleCombo && DroppedDown)
						DroppedDown = false;

					break;

				
				// Clipboard and undo messages are forwarded to the content window, then also given
				// to base processing.
				case 0x300: // WM_CUT
				case 0x301: // WM_COPY
				case 0x302: // WM_PASTE
				case 0x303: // WM_CLEAR
				case 0x304: // WM_UNDO
					if (contentCtrl != null && contentCtrl.IsHandleCreated)
						C1Common.SendMessage(contentCtrl.Handle, m.Msg, IntPtr.Zero, IntPtr.Zero);
					break;

				default:
					break;
			}
			base.WndProc (ref m);
		}
		
		/// <summary>
		/// Gets a value indicating whether the control is in design mode.
		/// </summary>
		internal bool IsDesignMode { get { return DesignMode; } }

		/// <summary>
		/// Gets the service object of the specified type.
		/// </summary>
		/// <param name="service">An object that specifies the type of service object to get.</param>
		/// <returns>A service object of type serviceType, or null if there is no service object of type serviceType.</returns>
		internal object IGetService(Type service)
		{
			return GetService(service);
		}
		#endregion

		#region Private stuffs
		// primary child
		private Control contentCtrl;

		// auxiliary child
		private Control splitPanel;
		/// <summary>
		/// Hosts the drop-down in every style except SimpleCombo; it is created in the constructor
		/// and kept for the control's lifetime.
		/// </summary>
		private PopupControl popupParent;

		private int buttonWidth;
		private bool autoSize;
		private bool mouseEnter;
		private bool readOnly; //ReadOnly

		/// <summary>
		/// Read directly by calcLayout, while the ContentHeight getter can refresh it from the
		/// content font first.
		/// </summary>
		private int contentHeight; // Height of the EditArea
		private int dropDownHeight;
		private int gapHeight;
		private int dropDownWidth;

		// ComboBox state
		private DropdownPositionEnum position;
		private BorderStyle	borderStyle;
		private ComboStyleEnum dropdownComboStyle;
		private FlatModeEnum flatMode = FlatModeEnum.Standard;
		private DropdownState buttonState;
		private bool		inPerformDropDown;
		private bool		isDroppedDown;

		// Edit Area Rect
		Rectangle rectEdit;
		// Popup Button Rect
		Rectangle rectPopup;
		// Gap Rect
		Rectangle rectGap;

		// Used for Windows procedure
		C1.Win.C1List.Util.MessageFilter popupMsgFilter;
		/// <summary>
		/// Set by a double-click and read by the next button-up to suppress Click.
		/// </summary>
		private bool m_dblClickHappens = false;
		/// <summary>
		/// Filled by C1VisualStyle.Create and used for themed borders and buttons when XpTheme is
		/// true.
		/// </summary>
		private C1VisualStyle xpTheme;
		#endregion
	}
	#endregion
}
