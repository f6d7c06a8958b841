/*
 * Combines a content control and a drop-down control into one bordered Windows Forms control with
 * a drop-down button, whose content, button and gap rectangles come from ComputeBounds and whose
 * height comes from AdjustHeight and SetBoundsCore. In the drop-down styles the drop-down control
 * lives in a DropDownForm popup that PerformDropDown sizes, places with GetPopupLocation and
 * shows, and PerformCloseUp hides; in SimpleCombo it becomes a direct child laid out below the
 * content. A MessageHook is given the content control's handle and this control, and mouse, focus
 * and key messages reach the IMsgHandler members, which replay them as this control's own events
 * in its client coordinates. Painting clears the background, then draws gap, border, glyph and
 * content in Office 2007, themed or flat modes. The open flag, button state flags and computed
 * rectangles are shared by the mouse, keyboard, layout and paint paths.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using C1.Util;
using C1.Util.Localization;
using C1.Win.C1List.Util;
using System.Security.Permissions;
using VS = C1.Win.VisualStyles;

namespace C1.Win.C1List
{
	/// <summary>
	/// Contains a content control and a drop-down control.
	/// </summary>
	[ToolboxItem(false)]
	public partial class ComboBoxContainer : Control, IMsgHandler
	{
		#region events

		/// <summary>
		/// Event. Fires just before the list is 
		/// displayed (dropped down) either by clicking 
		/// on the drop-down arrow button or by pressing ALT+DOWN ARROW.
		/// </summary>
		[C1Description( "Fires before the list is dropped down." )]
		public event CancelEventHandler BeforeOpen;

		/// <summary>
		/// Event. Fires when the user opens the list portion of the control 
		/// by clicking the drop-down button or by pressing ALT+DOWN ARROW
		/// while the control has focus and is closed.
		/// </summary>
		[C1Description( "Fires when the user opens the list portion of the control by clicking the dropdown button or by pressing ALT + DOWN ARROW while the control is closed." )]
		public event OpenEventHandler Open;

		/// <summary>
		/// Event. Fires when the user closes the list portion of the control 
		/// by clicking the drop-down button  or by pressing
		/// ALT+DOWN ARROW while the control has focus and is open.
		/// </summary>
		[C1Description( "Fires when the user closes the list portion of the control by clicking the dropdown button or by pressing ALT + Down Arrow while the control is open." )]
		public event CloseEventHandler Close;

		/// <summary>
		/// Event. Fires when the user changes the ComboStyle property.
		/// </summary>
		[C1Description( "Fires when the user changes the ComboStyle property." )]
		public event EventHandler ComboStyleChanged;

		/// <summary>
		/// Event. Fires when the user changes the BorderStyle property.
		/// </summary>
		[C1Description( "Fires when BorderStyle property is changed." )]
		public event EventHandler BorderStyleChanged;

		#endregion

		#region constructors

		/// <summary>
		/// Creates a <see cref="ComboBoxContainer"/>.
		/// </summary>
		public ComboBoxContainer()
		{
			// The button starts one pixel wider than the system vertical scroll bar; ButtonWidth
			// replaces it with 14 while an Office 2007 style is active.
			_buttonWidth = SystemInformation.VerticalScrollBarWidth + 1;
			_autoSize = true;
			_borderStyle = BorderStyle.Fixed3D;
			_toolTip = string.Empty;
			_flatStyle = FlatModeEnum.System;
			gapHeight = 2;
			_dropDownHeight = 100;
			// Starting content height only; while AutoSize is on and a content control is
			// attached, the ContentHeight getter overwrites it with the font height plus 2.
			_contentHeight = 15;
			_buttonRectangle = Rectangle.Empty;
			_contentRectangle = Rectangle.Empty;
			_gapRect = Rectangle.Empty;
			// Starting true lets the first OnMouseEnter raise the base MouseEnter event.
			bSkipMouseEnterLeave = true;

			// OnContentCtrlMouseDownEvent and OnContentMouseUpEvent read these two styles through
			// GetStyle to decide whether to raise DoubleClick and Click for clicks made inside the
			// content control.
			SetStyle(ControlStyles.StandardClick, true);
			SetStyle(ControlStyles.StandardDoubleClick, true);
			SetStyle(ControlStyles.UserMouse, true);
			SetStyle(ControlStyles.DoubleBuffer, true);

			// The hook is created once here; it is attached to the content control's handle in
			// HandleCreated and released in HandleDestroyed.
			_msgHandler = new MessageHook();
			// The popup form is created up front with this control as its owner, so the
			// DropDownControl setter can move a control into it in the drop-down styles.
			_popContainer = new DropDownForm( this );

			// The helper is filled in by reference and later used for themed borders and combo
			// buttons; Dispose releases it.
			ControlThemeHelper.Initialize(this, ref _themeHelper);
		}

		/// <summary>
		/// Creates a <see cref="ComboBoxContainer"/>.
		/// </summary>
		/// <param name="contentCtrl">Content control.</param>
		/// <param name="dropDownCtrl">Drowdown control.</param>
		public ComboBoxContainer(Control contentCtrl, Control dropDownCtrl)
			: this()
		{
			// The content control is attached first; the drop-down control is then routed to the
			// popup form or to this control's children according to the current ComboStyle.
			this.ContentControl = contentCtrl;
			this.DropDownControl = dropDownCtrl;
		}

		#endregion

		#region dispose

		/// <summary>
		/// The popup form is closed and the children cleared before base disposal, all inside a
		/// catch that drops any exception; the hook and theme helper are disposed afterwards,
		/// outside the try, so they run even when base disposal throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (_popContainer != null)
					_popContainer.Close();

				this.Controls.Clear();
				base.Dispose(disposing);
			}
			catch
			{
			} // ignore Exceptions
			 _msgHandler.Dispose();

			if (_themeHelper != null)
				_themeHelper.Dispose();
		}

		#endregion

		#region IMsgHandler Members

		/// <summary>
		/// Receives messages forwarded by the hook; the keyboard and character messages that
		/// PreProcessMessage handles are passed to it and its result returned, and every other
		/// message returns false.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		bool IMsgHandler.HandleMessage(ref Message m)
		{
			switch (m.Msg)
			{
				case 0x0100:
				case 0x0101:
				case 0x0102:
				case 0x0104:
				case 0x0105:
				case 0x0106:
				case 0x0286:
					return PreProcessMessage( ref m );
			}

			return false;
		}

		/// <summary>
		/// Replays mouse messages from the content control as this control's events, maps focus
		/// messages to WmSetFocus and WmKillFocus, and answers 0x02A3 by refreshing the content
		/// colors.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void IMsgHandler.ProcessMessage(ref Message m)
		{
			switch (m.Msg)
			{
				// LBUTTON
				case 0x0201:
					OnContentCtrlMouseDownEvent(ref m, System.Windows.Forms.MouseButtons.Left, 1);
					break;

				//RBUTTON
				case 0x0204:
					OnContentCtrlMouseDownEvent(ref m, System.Windows.Forms.MouseButtons.Right, 1);
					break;

				//MBUTTON
				case 0x0207:
					OnContentCtrlMouseDownEvent(ref m, System.Windows.Forms.MouseButtons.Middle, 1);
					break;

				//LBUTTON
				case 0x0203:
					// Double-click messages are replayed as a single press and then a clicks=2
					// call, so OnMouseDown runs first and DoubleClick is raised by the second
					// call.
					OnContentCtrlMouseDownEvent(ref m, System.Windows.Forms.MouseButtons.Left, 1);
					OnContentCtrlMouseDownEvent(ref m, System.Windows.Forms.MouseButtons.Left, 2);
					break;
				case 0x0206:
					OnContentCtrlMouseDownEvent(ref m, System.Windows.Forms.MouseButtons.Right, 1);
					OnContentCtrlMouseDownEvent(ref m, System.Windows.Forms.MouseButtons.Right, 2);
					break;

				//MBUTTON
				case 0x0209:
					OnContentCtrlMouseDownEvent(ref m, System.Windows.Forms.MouseButtons.Middle, 1);
					OnContentCtrlMouseDownEvent(ref m, System.Windows.Forms.MouseButtons.Middle, 2);
					break;

				case 0x0202:
					OnContentMouseUpEvent(ref m, System.Windows.Forms.MouseButtons.Left);
					break;

				//RBUTTON
				case 0x0205:
					OnContentMouseUpEvent(ref m, System.Windows.Forms.MouseButtons.Right);
					break;

				//MBUTTON
				case 0x0208:
					OnContentMouseUpEvent(ref m, System.Windows.Forms.MouseButtons.Middle);
					break;

				case 0x0200:
					OnContentMouseMoveEvent(ref m);
					break;

				case 0x02A1:
					OnContentMouseHoverEvent(ref m);
					break;

				case 0x0007:
					WmSetFocus(ref m);
					break;
				case 0x0008:
					WmKillFocus(ref m);
					break;

				case 0x02A3:
					UpdateContentCtrl();
					break;
			}
		}

		/// <summary>
		/// True for the three Office 2007 styles only; it switches ButtonWidth to 14, content
		/// colors to the renderer and painting to the renderer paths.
		/// </summary>
		internal bool IsOffice2007Style
		{
			get
			{
				return visualStyle == VisualStyle.Office2007Black ||
					visualStyle == VisualStyle.Office2007Blue ||
					visualStyle == VisualStyle.Office2007Silver;
			}
		}

		#endregion

		#region VisualStyle

		/// <summary>
		/// Gets or sets a value that determines the overall appearance of
		/// the control.
		/// </summary>
		[Browsable(true), 
		C1Description("VisualStyle", "Gets or sets a value that determines the overall appearance of the control."), Category("Appearance")]
		public virtual VisualStyle VisualStyle
		{
			get
			{
				return this.visualStyle;
			}
			set
			{
				if ( value != this.visualStyle )
				{
					// The field is assigned before the switch so the Renderer getter sees an
					// Office style and returns a renderer instead of null.
					this.visualStyle = value;

					// Only the Office 2007 styles load a color palette; the other styles leave any
					// existing renderer untouched.
					switch ( this.visualStyle )
					{
						case C1.Win.C1List.VisualStyle.Office2007Blue:
							Renderer.Initialize( VS.OfficeColors.Blue );
							break;

						case C1.Win.C1List.VisualStyle.Office2007Black:
							Renderer.Initialize( VS.OfficeColors.Black );
							break;

						case C1.Win.C1List.VisualStyle.Office2007Silver:
							Renderer.Initialize( VS.OfficeColors.Silver );
							break;
					}

					this.OnVisualStyleChanged( EventArgs.Empty );
					
					// Layout is redone because ButtonWidth depends on the style, then the content
					// back color is recomputed for the new style.
					PerformLayout();
					UpdateContentCtrl();
				}
			}
		}

		/// <summary>
		/// Occurs when the VisualStyle property changes.
		/// </summary>
		[C1Description("Occurs when the VisualStyle property changes.")]
		public event EventHandler VisualStyleChanged;

		/// <summary>
		/// Called when VisualStyle Changed.
		/// </summary>
		/// <param name="e">A System.EventArgs containing the event data.</param>
		protected void OnVisualStyleChanged( EventArgs e )
		{
			if ( VisualStyleChanged != null )
				VisualStyleChanged( this, e );
		}

		/// <summary>
		/// Created lazily and reused; returns null for Custom and System, and the painting code
		/// here calls it only after IsOffice2007Style is true.
		/// </summary>
		internal VS.OfficeRenderer Renderer
		{
			get
			{
				if ( this.visualStyle == C1.Win.C1List.VisualStyle.Custom || this.visualStyle == C1.Win.C1List.VisualStyle.System )
					return null;

				if ( this.renderer == null )
					this.renderer = new VS.OfficeRenderer();

				return renderer;
			}
		}

		#endregion

		/// <summary>
		/// Controls whether the text in the control can be changed or not.
		/// </summary>
		[C1Description("Controls whether the text in the control can be changed or not.")]
		public bool ReadOnly
		{
			get { return readOnly; }
			set
			{
				if (value != readOnly)
				{
					// Turning read-only on closes an open drop-down; Refresh repaints because
					// OnPaint uses the Control color for a read-only background, and the mouse
					// handlers ignore clicks while read-only.
					readOnly = value;
					if (readOnly && DroppedDown)
						DroppedDown = false;

					Refresh();
				}
			}
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		protected override Size DefaultSize
		{
			get { return new Size(121, 21); }
		}

		/// <summary>
		/// Empty hook for derived classes, called when a content control is attached and when
		/// ComboStyle switches to or from DropdownList.
		/// </summary>
		internal virtual void AjustContentStyle(Control control)
		{

		}

		internal Control ContentControl
		{
			get
			{
				return ctrl;
			}
			set
			{
				// The old control is detached first: its hook is released while its handle still
				// exists, its handle events are unsubscribed and it leaves the child collection.
				if (ctrl != null)
				{
					SuspendLayout();
					if (ctrl.IsHandleCreated)
						HandleDestroyed(ctrl, EventArgs.Empty);
					ctrl.HandleCreated -= new EventHandler(HandleCreated);
					ctrl.HandleDestroyed -= new EventHandler(HandleDestroyed);
					this.Controls.Remove(ctrl);
					ResumeLayout(false);
				}
				ctrl = value;
				if (ctrl != null)
				{
					// A control whose handle already exists gets the hook at once; otherwise
					// HandleCreated attaches it later.
					if (ctrl.IsHandleCreated)
						HandleCreated(ctrl, EventArgs.Empty);
					ctrl.HandleCreated += new EventHandler(HandleCreated);
					ctrl.HandleDestroyed += new EventHandler(HandleDestroyed);

					// The content control is kept out of the tab order so tabbing stops at the
					// container, whose WndProc forwards focus to it.
					ctrl.TabStop = false;
					this.Controls.Add(ctrl);
					AjustContentStyle(ctrl);
				}
				// Reapplies the tooltip so the new content control shows the same text.
				DoToolTip();
			}
		}

		internal virtual void AjustDropDownStyle(Control control)
		{

		}

		internal Control DropDownControl
		{
			get
			{
				// The SimpleCombo child takes priority; otherwise the control held by the popup
				// form is returned, or null when there is none.
				if (popupCtrl != null)
					return popupCtrl;
				else if (_popContainer != null)
					return _popContainer.GetControl();
				return null;
			}
			set
			{
				// The style hook runs before the control is placed, so derived classes adjust it
				// under either host.
				if (value != null)
					AjustDropDownStyle(value);

				// In SimpleCombo the control becomes a direct child with its mouse-down and click
				// forwarded; removal happens only here, so ComboStyle detaches it by assigning
				// null before the style changes.
				if (ComboStyle == ComboStyleEnum.SimpleCombo)
				{
					if (popupCtrl != null)
					{
						SuspendLayout();
						popupCtrl.MouseDown -= new System.Windows.Forms.MouseEventHandler(popupCtrl_OnMouseDown);
						popupCtrl.Click -= new EventHandler(popupCtrl_OnClick);
						this.Controls.Remove(popupCtrl);

						ResumeLayout(false);
					}

					popupCtrl = value;

					if ( popupCtrl != null )
					{
						popupCtrl.MouseDown += new System.Windows.Forms.MouseEventHandler(popupCtrl_OnMouseDown);
						popupCtrl.Click += new EventHandler(popupCtrl_OnClick);
						this.Controls.Add(popupCtrl);
					}
				}
				else
				{
					// In the drop-down styles the control goes into the popup form, which takes
					// this control's site for design-time services.
					popupCtrl = null;
					if (_popContainer != null)
					{
						_popContainer.SetControl(value);
						_popContainer.Site = this.Site;
					}
				}
			}
		}

		#region properties

		/// <summary>
		/// Clicks in the SimpleCombo child surface as this control's Click.
		/// </summary>
		private void popupCtrl_OnClick(object sender, EventArgs e)
		{
			OnClick(e);
		}

		/// <summary>
		/// In design mode the click point is converted from the child's coordinates to this
		/// control's client coordinates and posted here as a left-button-down message, so the
		/// designer sees a click on the container; at run time focus goes to the content control,
		/// or to the container in DropdownList.
		/// </summary>
		private void popupCtrl_OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (this.DesignMode)
			{
				Point p = new Point(e.X, e.Y);
				p = popupCtrl.PointToScreen(p);
				p = this.PointToClient(p);

				IntPtr lParam = Win32Native.MAKELPARAM(p);
				Win32Native.SendMessage(this.Handle, 0x0201, IntPtr.Zero, lParam);
				return;
			}

			if (ComboStyle != ComboStyleEnum.DropdownList)
			{
				if (ctrl != null)
				{
					ctrl.Focus();
				}
			}
			else
			{
				Focus();
			}

		}

		/// <summary>
		/// This property does not impact this control.
		/// </summary>
		#region AutoSize
		[Browsable(true)
		, C1Description("Determines whether or not the combo height can be resized.")
		, C1Category("Behavior")
		, DefaultValue(true)
		, EditorBrowsable(EditorBrowsableState.Always)
		, DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override bool AutoSize
		{
			// Changing AutoSize recalculates height at once through AdjustHeight.
			get
			{
				return _autoSize;
			}
			set
			{
				if (value != _autoSize)
				{
					_autoSize = value;
					AdjustHeight();
				}
			}
		} 
		#endregion

		/// <summary>
		/// Determines the reading order of the text.
		/// </summary>
		[C1Description("When True, applies right to left text functionality.")
		, C1Category("Appearance")]
		public override System.Windows.Forms.RightToLeft RightToLeft
		{
			get { return base.RightToLeft; }
			set
			{
				// The value is copied to the content and drop-down controls, and layout is redone
				// because ComputeBounds moves the button to the left edge for right-to-left.
				base.RightToLeft = value;
				Control c = DropDownControl;
				if (ctrl != null)
				{
					ctrl.RightToLeft = value;
				}
				if (c != null)
				{
					c.RightToLeft = value;
				}
				PerformLayout();
			}
		}

		/// <summary>
		/// Gets or sets the border
		/// styles for the control.
		/// </summary>
		#region BorderStyle
		[C1Description("Returns or sets the border style for the control.")
		, C1Category("Appearance")
		, DefaultValue(BorderStyle.Fixed3D)]
		public BorderStyle BorderStyle
		{
			get
			{
				return _borderStyle;
			}
			set
			{
				if (value != _borderStyle)
				{
					// With AutoSize the height is recomputed from the content height; without it
					// the current height is kept and the content height is derived from it
					// instead.
					_borderStyle = value;
					OnBorderStyleChanged(EventArgs.Empty);
					if (_autoSize)
                    {
						AdjustHeight();
                    }
					else
					{
						// For example, a height of 21 under Fixed3D (border 3) gives content
						// height 15, while switching to FixedSingle (border 2) gives 17.
						SetBoundsCore(Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height, BoundsSpecified.Height);
						PerformLayout();
					}
				}
				// Runs on every assignment, even when the style did not change.
				this.Invalidate();
			}
		} 
		#endregion

		/// <summary>
		/// Gets the width of the drop-down button, in pixels.
		/// </summary>
		#region ButtonWidth
		[C1Description("Gets the width for the combo button.")
		, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		, Browsable(false)]
		public int ButtonWidth
		{
			get 
			{ 
				// Office 2007 styles always report 14, whatever value was stored.
				if (IsOffice2007Style)
					return 14;
				return _buttonWidth; 
			}
			set
			{
				// Values below 4 are silently ignored; a stored value still changes in Office
				// styles but shows only after the style changes.
				if (value < 4)
					return;
				if (value != _buttonWidth)
				{
					_buttonWidth = value;
					// OnLayout is called directly with no affected control, so the content-height
					// resize branch there is skipped.
					OnLayout(new LayoutEventArgs(null, ""));
				}
			}
		}
		#endregion

		#region ComboStyle
		/// <summary>
		/// Returns or sets a value indicating the dislpay 
		/// type and behavior of the control.
		/// </summary>
		[C1Description("Returns or sets a value indicating the display type and behavior of the control.")
		, C1Category("Appearance")
		, DefaultValue(ComboStyleEnum.DropdownCombo)]
		public ComboStyleEnum ComboStyle
		{
			get
			{
				return _comboStyle;
			}
			set
			{
				if (value != _comboStyle)
				{
					try
					{
						// This local hides the content control field; it captures the drop-down
						// control so it can be moved to its new host.
						Control ctrl = DropDownControl;
						ComboStyleEnum tmpCombo = _comboStyle;
						// Switching into or out of SimpleCombo needs the control detached under
						// the old style, because the DropDownControl setter removes a child only
						// when the current style is SimpleCombo.
						if (value == ComboStyleEnum.SimpleCombo || tmpCombo == ComboStyleEnum.SimpleCombo)
							DropDownControl = null;

						_comboStyle = value;
						if (value == ComboStyleEnum.SimpleCombo || tmpCombo == ComboStyleEnum.SimpleCombo)
						{
							SuspendLayout();
							// Reassigned after the style field changes, so the setter places it
							// under the new host; the height is then adjusted because SimpleCombo
							// includes the list height.
							DropDownControl = ctrl;
							ResumeLayout(false);
							AdjustHeight();
						}
						// Uses the field, not the local above, so derived classes re-style the
						// content control when DropdownList is entered or left.
						if (value == ComboStyleEnum.DropdownList || tmpCombo == ComboStyleEnum.DropdownList)
							AjustContentStyle(this.ctrl);

						OnComboBoxStyleChanged(EventArgs.Empty);
					}
					catch
					{
					} // ignore Exceptions
				}
			}
		}
		#endregion

		/// <summary>
		/// Gets or sets the shortcut menu associated with the control.
		/// </summary>
		[C1Description("Gets or sets the shortcut menu associated with the control.")]
		public override ContextMenu ContextMenu
		{
			get
			{
				// With a content control the menu is read from it; the setter stores the menu on
				// both, so either control carries it.
				if (ctrl != null)
					return ctrl.ContextMenu;
				return base.ContextMenu;
			}
			set
			{
				if (ctrl != null)
					ctrl.ContextMenu = value;
				base.ContextMenu = value;
			}
		}

		/// <summary>
		/// Gets or sets the ContextMenuStrip associated with this control.
		/// </summary>
		[C1Description("Gets or sets the ContextMenuStrip associated with this control.")]
		public override ContextMenuStrip ContextMenuStrip
		{
			get
			{
				if (ctrl != null)
					return ctrl.ContextMenuStrip;
				return base.ContextMenuStrip;
			}
			set
			{
				if (ctrl != null)
					ctrl.ContextMenuStrip = value;
				base.ContextMenuStrip = value;
			}
		}


		#region DroppedDown
		/// <summary>
		/// Returns or sets whether the drop-down window is visible.
		/// </summary>
		[Browsable(false)
		, C1Description("Returns or sets whether the drop-down window is visible.")
		, C1Category("Display")
		, DefaultValue(false)]
		public bool DroppedDown
		{
			get
			{
				return _dropped;
			}
			set
			{
				if (value != _dropped)
				{
					// SimpleCombo only records the flag; otherwise PerformDropDown and
					// PerformCloseUp set the field, and an open that is canceled or has no
					// drop-down control leaves it false.
					if (ComboStyle == ComboStyleEnum.SimpleCombo)
					{
						_dropped = value;
						return;
					}
					if (value)
						PerformDropDown();
					else
						PerformCloseUp();

				}
			}
		}
		#endregion

		/// <summary>
		/// Gets a value indicating whether the control has input focus.
		/// </summary>
		public override bool Focused
		{
			get
			{
				// Uses this class's ContainsFocus, so focus inside the popup form also counts.
				return ContainsFocus;
			}
		}

		/// <summary>
		/// Controls the 3D look of the combo box.
		/// </summary>
		[C1Category("Appearance")
		, DefaultValue(FlatModeEnum.Standard)
		, C1Description("Controls the 3D look of the combo box.")]
		public FlatModeEnum FlatStyle
		{
			get
			{
				return _flatStyle;
			}
			set 
			{
				if (value != _flatStyle)
				{
					_flatStyle = value;
					this.Invalidate();
				}
			}
		}

		#region GapHeight
		/// <summary>
		/// Gets or sets the length between the edit portion and the drop-down portion of the combo box.
		/// </summary>
		[C1Description("Returns or sets the length between the edit portion and the dropdown portion of the combo box.")
		, C1Category("Display")
		, DefaultValue(2)]
		public int GapHeight
		{
			get
			{
				return gapHeight;
			}
			set
			{
				// Negative values are rejected; the gap separates content and list in SimpleCombo
				// and the control from its popup in GetPopupLocation.
				if (value < 0)
					throw new ArgumentNullException();

				if (value != gapHeight)
				{
					gapHeight = value;
					PerformLayout();
				}
			}
		} 
		#endregion

		/// <summary>
		/// Gets a value indicating whether the control or one 
		/// of its child controls currently has focus.
		/// </summary>
		public bool ContainsFocus
		{
			get
			{
				// Extends the base check to the popup form, so focus moved into the open drop-down
				// still counts as inside this control.
				if (base.ContainsFocus)
					return true;
				if (_popContainer != null &&
					_popContainer.ContainsFocus)
					return true;

				return false;
			}
		}

		/// <summary>
		/// Controls may override this property to change the visible content area height.
		/// Recommended height is <see cref="System.Windows.Forms.Control.Font"/>.Height+2
		/// </summary>
		public virtual int ContentHeight
		{
			get
			{
				// Recomputed on every read while AutoSize is on; a content font height of 13 gives
				// 15.
				if (this.AutoSize && this.ctrl != null)
				{
					_contentHeight = ctrl.Font.Height + 2;
				}
				return _contentHeight;
			}
			set
			{
				// With AutoSize in the drop-down styles, assignments are ignored because the font
				// decides the height.
				if (AutoSize && ComboStyle != ComboStyleEnum.SimpleCombo)
					return;
				if (value != _contentHeight)
				{
					_contentHeight = value;
					AdjustHeight();
				}
			}
		}

		/// <summary>
		/// Gets the length (in pixels) of the list portion of the control.
		/// </summary>
		[C1Description("Returns or sets the height of the dropped down.")
		, DefaultValue(100)
		, C1Category("Display")]
		public virtual int DropDownHeight
		{
			// Read-only here and fixed at 100 by the constructor unless overridden;
			// PerformDropDown applies it as the drop-down control's height.
			get
			{
				return _dropDownHeight;
			}
		}

		/// <summary>
		/// Gets the width of the dropped down area in pixels.
		/// </summary>
		[C1Description("Returns or sets the width of the dropped down.")
		, C1Category("Display")
		, DefaultValue(0)]
		public virtual int DropDownWidth
		{
			get 
			{ 
				return _dropDownWidth; 
			}
			set
			{
				// No layout follows; the new width is used at the next PerformDropDown, and 0
				// means matching this control's width.
				if (value != _dropDownWidth)
				{
					_dropDownWidth = value;
				}
			}
		}

		#region DropdownPosition
		/// <summary>
		/// Gets or sets the dropdown position.
		/// </summary>
		[C1Category("Display")
		, DefaultValue(DropdownPositionEnum.DefaultPosition)
		, C1Description("Returns or sets the dropdown position.")]
		public DropdownPositionEnum DropdownPosition
		{
			get
			{
				return _dropdownPosition;
			}
			set
			{
				// Undefined enum values throw; a change while the drop-down is open moves the
				// popup immediately.
				if (!Enum.IsDefined(typeof(DropdownPositionEnum), value))
					throw new InvalidEnumArgumentException("value", (int)value, typeof(DropdownPositionEnum));
				if (value != _dropdownPosition)
				{
					_dropdownPosition = value;
					if (ComboStyle != ComboStyleEnum.SimpleCombo && DroppedDown)
						_popContainer.Location = GetPopupLocation();
				}
			}
		}
		#endregion

		private void DoToolTip()
		{
			// Does nothing in design mode; empty text only drops the ToolTip object reference,
			// while non-empty text creates one on first use and sets the text on both the content
			// control and the container.
			if (DesignMode)
				return;
			if (String.IsNullOrEmpty(ToolTip))
			{
				if (_toolTipObj != null)
				{
					_toolTipObj = null;
				}
			}
			else
			{
				if (_toolTipObj == null)
				{
					_toolTipObj = new ToolTip();
				}
				if (ctrl != null)
				{
					_toolTipObj.SetToolTip(ctrl, ToolTip);
				}
				_toolTipObj.SetToolTip(this, ToolTip);
			}
		}

		#region ToolTip
		/// <summary>
		/// Gets or sets the text to be displayed in the control's
		/// tooltip when the user hovers the mouse pointer over
		/// the control.
		/// </summary>
		/// <value>The text to be displayed in the tooltip.
		/// </value>
		[C1Description("Gets or sets the tooltip text.")
		, DefaultValue("")
		, C1Category("Behavior")]
		public string ToolTip
		{
			get
			{
				return _toolTip;
			}
			set
			{
				// Applied at once; ContentControl reapplies it when the content control changes.
				_toolTip = value;
				DoToolTip();
			}
		} 
		#endregion
		#endregion properties

		#region functions

		/// <summary>
		/// ProcessKeyPreview event handler, 
		/// </summary>
		protected override bool ProcessKeyPreview(ref Message m)
		{
            // Key messages are not preprocessed here.
			return false; 
		}

		/// <summary>
		/// Keystroke messages are processed here, including
		/// the keystrokes used to control drop-down visibility.
		/// </summary>
		public override bool PreProcessMessage(ref Message m)
		{
			switch (m.Msg)
			{
				case /*WM_KEYDOWN=*/0x100:
				case /*WM_SYSKEYDOWN=*/0x104:
					// The virtual key from wParam is combined with the modifier keys held now,
					// giving the full key data.
					KeyEventArgs e = new KeyEventArgs(  (Keys)(int)m.WParam | ModifierKeys );
					Keys key = (Keys)(int)m.WParam | ModifierKeys;
					
					if (ComboStyle != ComboStyleEnum.DropdownList)
					{
						if (m.Result == IntPtr.Zero)
						{
							Keys keyCode = key & Keys.KeyCode;
							// IsInputKey is false only for Return, Escape and, in DropdownList,
							// Tab; since this branch excludes DropdownList and lists Return and
							// Escape explicitly, every key down with an unset result takes it and
							// skips the base preprocessing.
							if (keyCode == Keys.Return || keyCode == Keys.Escape || IsInputKey(key) )
							{
								bool ret = ProcessKeyMessage(ref m);
								ProcessDropDownKey(e);
								return ret;
							}
						}
					}
					// In DropdownList, or when the message result is already set, only the
					// drop-down keys are checked before base processing.
					ProcessDropDownKey(e);
					break;

				case /*WM_KEYUP=*/0x101:
				case /*WM_SYSKEYUP=*/0x105:
					if (m.Result == IntPtr.Zero)
						return ProcessKeyMessage(ref m);
					break;

				case 0x102://WM_CHAR = 0x102
				case 0x106://WM_SYSCHAR=0x106
				case/*WM_IMECHAR=0x286*/0x286:
					char charCode = (char)(int)m.WParam;
					// Character code 27 (escape) is consumed when the preceding key down closed
					// the drop-down, so the escape that closed it goes no further.
					if (charCode == 27)
					{
						if (bContinueEsc)
							return true;
					}
					// IsInputChar refuses only 27 while the drop-down is open; other characters go
					// to the key handlers outside DropdownList.
					if (ComboStyle != ComboStyleEnum.DropdownList && IsInputChar(charCode))
					{
						if (m.Result == IntPtr.Zero)
							return ProcessKeyMessage(ref m);
					}
					break;
			}
			return base.PreProcessMessage(ref m);
		}

		/// <summary>
		/// Occurs when the drop-down portion of a C1Combo is shown.
		/// </summary>
		protected virtual void OnOpen( EventArgs e)
		{
			if (Open != null)
			{
				Open(this, e);
			}
		}

		/// <summary>
		/// Handlers may set Cancel, which makes PerformDropDown return before anything is sized or
		/// shown.
		/// </summary>
		protected virtual void OnBeforeOpen(CancelEventArgs e)
		{
			if (BeforeOpen != null)
			{
				this.BeforeOpen(this, e);
			}
		}

		/// <summary>
		/// Occurs when the drop-down portion of a C1Combo is no longer displayed.
		/// </summary>
		protected virtual void OnClose( EventArgs e)
		{
			if (Close != null)
			{
				Close(this, e);
			}
		}

		/// <summary>
		/// Occurs when the BorderStyle property is changed.
		/// </summary>
		protected virtual void OnBorderStyleChanged( EventArgs e)
		{
			if ( BorderStyleChanged != null )
			{
				BorderStyleChanged( this, e );
			}
		}

		/// <summary>
		/// Occurs when the ComboStyle property is changed.
		/// </summary>
		protected virtual void OnComboBoxStyleChanged(EventArgs e)
		{
			if (ComboStyleChanged != null)
			{
				ComboStyleChanged(this, e);
			}
		}

		/// <summary>
		/// The height is set once a handle exists, so AutoSize reflects the content control's font.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			AdjustHeight();
		}

		/// <summary>
		/// OnLayout event handler,
		/// </summary>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			this.SuspendLayout();
			// When the content control itself was resized, its new height becomes ContentHeight,
			// an assignment that is ignored under AutoSize in the drop-down styles.
			if (this.ctrl != null)
				if (levent.AffectedControl == ctrl)
					if (levent.AffectedProperty == "Size")
						ContentHeight = ctrl.Height;
			ComputeBounds();
			if (ctrl != null)
			{
				ctrl.Bounds = _contentRectangle;
			}
			// In SimpleCombo the list takes the inner width and the height left below the content
			// and gap.
			if (ComboStyle == ComboStyleEnum.SimpleCombo && popupCtrl != null)
			{
				Rectangle r = _contentRectangle;
				// For example, with Height 121, Fixed3D border 3, content height 15 and gap 2, the
				// list starts at y 20 with height 121-6-15-2 = 98.
				r.Offset(0, this._contentRectangle.Height + gapHeight);
				r.Width = Width - BorderWidth * 2;
				r.Height = Height - BorderWidth * 2 - _contentRectangle.Height - gapHeight;
				popupCtrl.Bounds = r;
				popupCtrl.Show();
			}
			Refresh();
			this.ResumeLayout(false);
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// While set, the WM_SETFOCUS branch of WndProc does not push focus on to the content
			// control; it is cleared before returning.
			bFocusContent = true;

			// With Shift+Tab and a visible content control, base dialog-key processing runs an
			// extra time before the normal call.
			if (keyData == (Keys.Tab | Keys.Shift) && ctrl != null && ctrl.Visible)
			{
				base.ProcessDialogKey(keyData);
			}

			bool ret = base.ProcessDialogKey(keyData);
			bFocusContent = false;
			return ret;
		}

		protected override bool IsInputKey(Keys keyData)
		{
			Keys key = keyData & Keys.KeyCode;
			if (key == Keys.Tab && ComboStyle == ComboStyleEnum.DropdownList)
				return false;
			if (key == Keys.Return)
				return false;
			if (key == Keys.Escape)
				return false;
			return true;
		}

		protected override bool IsInputChar(char charCode)
		{
			// Escape is not treated as input while the drop-down is open, leaving it to close the
			// drop-down.
			if (charCode == 27 && DroppedDown)
				return false;
			return true;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown( e );
			ProcessDropDownKey( e );
		}

		/// <summary>
		/// Set when the last key closed the drop-down; PreProcessMessage then consumes the escape
		/// character that follows.
		/// </summary>
		private bool bContinueEsc;
		internal void ProcessDropDownKey(KeyEventArgs e)
		{
			// Reset on every call; only Tab or Escape while open in a drop-down style sets it
			// again.
			bContinueEsc = false;
			if (ComboStyle == ComboStyleEnum.SimpleCombo)
				return;
			if (!DroppedDown)
				return;

			bool stop = false;
			Keys key = e.KeyData & Keys.KeyCode;
			if (key == Keys.Tab)
				stop = true;
			if (key == Keys.Escape)
				stop = true;

			bContinueEsc = stop;
			// Tab and Escape close the drop-down; any other key assigns true, which changes
			// nothing because it is already open.
			DroppedDown = !stop;
		}

		/// <summary>
		/// OnMouseEnter event handler.
		/// </summary>
		protected override void OnMouseEnter(EventArgs e)
		{
			if (MouseOverButton())
			{
				// Hover is set only when the pointer is over the button rectangle at this moment.
				ButtonStateFlags state = _buttonState;
				state |= ButtonStateFlags.Hover;
				ButtonState = state;
			}
			// The base event fires only while the flag is set, which happens at start and after a
			// leave with the pointer outside the client area; OnMouseMove clears it, so moving
			// between the container and its content control raises no repeat enters.
			if (this.bSkipMouseEnterLeave)
			{
				bSkipMouseEnterLeave = false;
				base.OnMouseEnter(e);
			}
			UpdateContentCtrl();
		}

		internal virtual void UpdateContentCtrl()
		{
			if (ctrl == null)
				return;
			// Office styles color the content hot when the pointer is inside or the control is
			// focused; other styles use the window color.
			if (IsOffice2007Style)
			{
				bool mouseOver = IsMouseInside() || Focused;
				ctrl.BackColor = Renderer.GetColor(mouseOver ? VS.OfficeItemState.Hot : VS.OfficeItemState.Normal);
			}
			else
				ctrl.BackColor = System.Drawing.SystemColors.Window;
			Invalidate();
		}

		/// <summary>
		/// OnMouseLeave event handler.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			ButtonStateFlags state = _buttonState;
			state &= ~ButtonStateFlags.Hover;
			ButtonState = state;

			Point pt = Control.MousePosition;
			pt = PointToClient(pt);
			// The base leave event and the flag reset happen only when the pointer has truly left
			// the client area, not when it moves onto the content control.
			if (!ClientRectangle.Contains(pt))
			{
				bSkipMouseEnterLeave = true;
				base.OnMouseLeave(e);
			}
			UpdateContentCtrl();
		}

		/// <summary>
		/// OnMouseDown event handler.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// SimpleCombo, disabled and read-only states ignore clicks, as does a pending
			// focus-related action.
			if (ComboStyle == ComboStyleEnum.SimpleCombo || !Enabled || ReadOnly)
				return;
			if (SkipFocusRelatedAction())
				return;

			if ((e.Button & MouseButtons.Left) != 0)
			{
				Rectangle r = _buttonRectangle;
				if (ctrl == null || !ctrl.Visible)
					r = new Rectangle(Math.Min(_contentRectangle.Left, _buttonRectangle.Left), _contentRectangle.Top, _contentRectangle.Width + _buttonRectangle.Width, _contentRectangle.Height);
				// A click outside the hit area or while open closes the drop-down; a click inside
				// while closed captures the mouse and opens it.
				if (!r.Contains(e.X, e.Y) || (DroppedDown))
				{
					if (DroppedDown)
						DroppedDown = false;
				}
				else
				{
					if (_buttonRectangle.Contains(e.X, e.Y))
						ButtonState = ButtonStateFlags.LeftButtonDown | ButtonStateFlags.Hover;

					Capture = true;
					DroppedDown = true;
				}

			}
		}

		/// <summary>
		/// OnMouseUp event handler.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (ComboStyle == ComboStyleEnum.SimpleCombo || !Enabled || ReadOnly)
				return;
			if (SkipFocusRelatedAction())
				return;

			if ((e.Button & MouseButtons.Left) != 0)
			{
				// Releasing over the button clears both the pressed and hover flags.
				if (_buttonRectangle.Contains(e.X, e.Y))
				{
					ButtonStateFlags state = _buttonState;
					state &= ~ButtonStateFlags.LeftButtonDown;
					state &= ~ButtonStateFlags.Hover;
					ButtonState = state;
				}
			}
			// While open, capture passes to the drop-down control so it receives the next mouse
			// input.
			if (DroppedDown)
				if (DropDownControl != null)
					DropDownControl.Capture = true;
		}

		/// <summary>
		/// OnMouseMove event handler.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Any move clears the enter gate, so a later OnMouseEnter does not raise the base
			// event again until a real leave.
			bSkipMouseEnterLeave = false;
			base.OnMouseMove(e);
			if (ComboStyle == ComboStyleEnum.SimpleCombo || !Enabled || ReadOnly)
				return;

			bool btnHover = MouseOverButton();
			ButtonStateFlags state = _buttonState;
			if (btnHover)
				state |= ButtonStateFlags.Hover;
			else
				state &= ~ButtonStateFlags.Hover;

			if (Capture)
			{
				if ((e.Button & MouseButtons.Left) != 0)
				{
					// While captured with the left button held, the pressed look follows whether
					// the pointer is over the button.
					if (btnHover)
						state |= ButtonStateFlags.LeftButtonDown;
					else
						state &= ~ButtonStateFlags.LeftButtonDown;
				}
				ButtonState = state;

				// make sure that the drop-down has mouse capture 
				// when the mouse moves over it
				Control ctrl = DropDownControl;
				if (ctrl != null &&
					ComboStyle != ComboStyleEnum.SimpleCombo &&
					DroppedDown)
				{
					// The point is converted through screen coordinates to the drop-down control's
					// client area to decide whether it should take capture.
					Point pt = PointToScreen(new Point(e.X, e.Y));
					Point pt2 = ctrl.PointToClient(pt);
                    if ( ctrl.ClientRectangle.Contains( pt2 ) )
                        ctrl.Capture = true;
				}
			}
			else
			{
				ButtonState = state;
			}

			UpdateContentCtrl();
		}

		internal bool XpTheme
		{
			// Themed drawing is used only with the System flat style and an active visual theme.
			get { return _flatStyle == FlatModeEnum.System && ControlThemeHelper.IsThemeActive(); }
		}


		/// <summary>
		/// Handler to get calculate client rectangle for pops up.
		/// </summary>
		protected virtual Point GetPopupLocation()
		{
			Control ctrl = DropDownControl;
			if (ctrl == null)
				return Point.Empty;

			// DefaultPosition means RightDown; right-to-left then swaps left and right.
			DropdownPositionEnum pos = _dropdownPosition;
			if (pos == DropdownPositionEnum.DefaultPosition)
				pos = DropdownPositionEnum.RightDown;

			if (RightToLeft == RightToLeft.Yes)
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

			Rectangle idealRect;
			// Bounds come from the working area of the screen showing this control.
			idealRect = Screen.GetWorkingArea(this);

			Point retP = Point.Empty;

            if (pos == DropdownPositionEnum.RightDown || pos == DropdownPositionEnum.LeftDown)
            {
				// A down position first tries just below the control plus the gap; if the popup's
				// bottom passes the working area, it tries above, and falls back to below when
				// above passes the top.
				retP = new Point(0, Height + GapHeight);

				Point p = PointToScreen(retP);

				int dw = p.Y + ctrl.Height;
				if (dw > idealRect.Bottom)
				{
					retP = Point.Empty;
					retP.Offset(0, -(ctrl.Height + GapHeight));

					Point p2 = PointToScreen(retP);
					if (p2.Y < idealRect.Top)
						retP = new Point(0, Height + GapHeight);
				}

				// Right positions align the popup's right edge with the control's: a 121-wide
				// control and a 200-wide popup give an x offset of -79.
				if (pos == DropdownPositionEnum.RightDown)
					retP.Offset(Width - ctrl.Width, 0);
			}
			else
			{
				// Up positions mirror the down logic: above first, then below, and above again
				// when below also overflows.
				retP = new Point(0, -(ctrl.Height + GapHeight));
 
				Point p = PointToScreen(retP);

				int dw = p.Y;
				if ( dw < idealRect.Top )
				{
					retP = new Point(0, Height + GapHeight);

					if ( PointToScreen(retP).Y + ctrl.Height > idealRect.Bottom )
						retP = new Point(0, -(ctrl.Height + GapHeight));
				}

				if (pos == DropdownPositionEnum.RightUp)
					retP.Offset(Width - ctrl.Width, 0);
			}
			// Offsets are client-relative until here; horizontal clamping then keeps the popup
			// inside the working area, with the left edge winning when the popup is wider than it.
			retP = PointToScreen(retP);
			if (retP.X + ctrl.Width > idealRect.Right)
				retP.X = idealRect.Right - ctrl.Width;

			if (retP.X < idealRect.Left)
				retP.X = idealRect.Left;

			return retP;
		}

		/// <summary>
		/// Handles the drop-down from the combo mouse click .
		/// </summary>
		protected virtual void PerformDropDown()
		{
			// Opens only with a popup form holding a control while closed; BeforeOpen can cancel
			// before any sizing.
			if (_popContainer != null && _popContainer.GetControl() != null && !DroppedDown)
			{
				CancelEventArgs e = new CancelEventArgs(false);
				OnBeforeOpen(e);
				if (e.Cancel)
					return;

				// Width comes from GetDropDownWidth (this width when DropDownWidth is 0) and
				// height from DropDownHeight.
				_popContainer.GetControl().Width = GetDropDownWidth();
				_popContainer.GetControl().Height = DropDownHeight;
				_popContainer.ShowAt(GetPopupLocation());

				// Setting the window's parent index to this control's handle makes this control
				// the owner of the popup window.
				Win32Native.SetWindowLong(_popContainer.Handle, GWL_HWNDPARENT, (uint)(int)Handle);

				// The open flag is set before focus moves and Open is raised, so handlers read
				// DroppedDown as true.
				_dropped = true;
				bFocusing = true;
				if (ComboStyle != ComboStyleEnum.DropdownList)
				{
					if (ctrl != null)
						ctrl.Focus();
				}
				else
					this.Focus();
				OnOpen(EventArgs.Empty);
				Invalidate();
				bFocusing = false;
			}
		}

		/// <summary>
		/// Handles the click up.
		/// </summary>
		protected virtual void PerformCloseUp()
		{
			if (_popContainer != null)
				if (_popContainer.GetControl() != null)
					if (DroppedDown)
					{
						// Capture is released from the drop-down control and the container before
						// the popup hides, then the flag clears and Close is raised.
						if (_popContainer.GetControl().Capture)
							_popContainer.GetControl().Capture = false;
						if (Capture)
							Capture = false;
						_dropped = false;
						_popContainer.Hide();
						OnClose(EventArgs.Empty);
						Invalidate();
					}
		}

		void DrawButton(Graphics g)
		{
			// Draws the border or background, not the glyph: Office styles use the renderer over
			// the whole client area, FixedSingle a solid dark border, and Fixed3D a themed edit
			// background or a sunken border; None draws nothing.
			if (IsOffice2007Style)
			{
				VS.OfficeItemState state = VS.OfficeItemState.Normal;
				if (IsMouseInside())
					state = VS.OfficeItemState.Hot;
				Renderer.DrawDropDownButton(g, ClientRectangle, state);
				return;
			}
			
			if (_borderStyle == BorderStyle.FixedSingle)
			{
				ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDarkDark, ButtonBorderStyle.Solid);
			}
			else
				if (_borderStyle == BorderStyle.Fixed3D)
			{
				if (XpTheme)
				{
					bool disabled = !Enabled || ReadOnly; 
                    // In SimpleCombo the themed path draws a sunken border and fills only the
                    // content area, leaving the list area alone.
                    if (_comboStyle == ComboStyleEnum.SimpleCombo)
                    {
                        ControlPaint.DrawBorder3D(g, ClientRectangle, Border3DStyle.Sunken);
                        _themeHelper.DrawEditBackground(g, _contentRectangle, !disabled);
                    }
                    else
                    {
                        _themeHelper.DrawEditBackground(g, ClientRectangle, !disabled);
                    }
				}
				else
					ControlPaint.DrawBorder3D(g, ClientRectangle, Border3DStyle.Sunken);
			}
		}

		/// <summary>
		/// Uses the current cursor position rather than event coordinates; always false in
		/// SimpleCombo.
		/// </summary>
		private bool MouseOverButton()
		{
			if (ComboStyle == ComboStyleEnum.SimpleCombo)
				return false;
			Point p = Control.MousePosition;
			p = PointToClient(p);
			return _buttonRectangle.Contains(p);
		}

		/// <summary>
		/// Returns false in SimpleCombo even with the pointer inside, so Office hot coloring never
		/// applies there.
		/// </summary>
		internal bool IsMouseInside()
		{
			if (ComboStyle == ComboStyleEnum.SimpleCombo)
				return false;
			Point p = Control.MousePosition;
			p = PointToClient(p);
			return ClientRectangle.Contains(p);
		}

		/// <summary>
		/// True when the containing control's active control is this control or its content
		/// control.
		/// </summary>
		private bool IsFocused()
		{
			IContainerControl c = GetContainerControl();
			if (c != null)
				if (c.ActiveControl != null)
				{
					if (c.ActiveControl == ctrl || c.ActiveControl == this)
						return true;
				}
			return false;
		}

		internal Rectangle GetButtonBounds()
		{
			if (ComboStyle == ComboStyleEnum.SimpleCombo)
				return Rectangle.Empty;
			return _buttonRectangle;
		}

		internal Rectangle GetContentBounds()
		{
			return _contentRectangle;
		}

		private void DrawGlyph(Graphics g)
		{
			if (ComboStyle == ComboStyleEnum.SimpleCombo)
				return;
			if (_buttonRectangle.Width <= 0 || _buttonRectangle.Height <= 0)
				return;

			// Disabled is added from Enabled, and Flat mode drops the hover flag.
			ButtonStateFlags state = _buttonState;
			if (!Enabled)
			{
				state |= ButtonStateFlags.Disabled;
			}
			if ( _flatStyle == FlatModeEnum.Flat )
				state &= ~ButtonStateFlags.Hover;

			if (IsOffice2007Style)
			{
				Rectangle glyphRect = _buttonRectangle;
				// Grows the rectangle by 1 pixel on each side and 2 above and below, then shifts
				// it 1 right, so a 14x17 button becomes 16x21 with its left edge unchanged.
				glyphRect.Inflate(1, 2);
				glyphRect.Offset(1, 0);
                // Neither hovered nor focused, the button area is filled with the window color and
                // a normal glyph drawn.
                if (!IsMouseInside() && !IsFocused())
                {
                    g.FillRectangle(SystemBrushes.Window, _buttonRectangle);
                    Renderer.FillForeground(g, glyphRect, true, VS.OfficeComboState.Normal);
                    return;
                }
				// Later checks override earlier ones, so the precedence is Active (open), then
				// Pressed, then Hot, then Normal.
				VS.OfficeComboState comboState = VS.OfficeComboState.Normal;
                if ((state & ButtonStateFlags.Hover) != 0)
                    comboState = VS.OfficeComboState.Hot;
                if ((state & ButtonStateFlags.LeftButtonDown) != 0)
                    comboState = VS.OfficeComboState.Pressed;
                if (DroppedDown)
                    comboState = VS.OfficeComboState.Active;
				Renderer.FillForeground(g, glyphRect, comboState);
				return;
			}
			
			if (XpTheme)
			{
				ThemeButtonState _state = ThemeButtonState.Normal;
				// Disabled wins; otherwise Pressed overrides Hot.
				if ((state & ButtonStateFlags.Disabled) != 0)
					_state = ThemeButtonState.Disabled;
				else
				{
					if ((state & ButtonStateFlags.Hover) != 0)
						_state = ThemeButtonState.Hot;
					if ((state & ButtonStateFlags.LeftButtonDown) != 0)
						_state = ThemeButtonState.Pressed;
				}

				int w = BorderWidth;
				Rectangle rect = _buttonRectangle;
				// FixedSingle and Fixed3D borders are wider than 1, so the themed button grows one
				// pixel up and down.
				if (w > 1)
					rect.Inflate(0, 1);
				
                _themeHelper.DrawComboButton(g, rect, _state);
				return;
			}
			FlatDropDownColors colors = new FlatDropDownColors();
			if (_flatStyle == FlatModeEnum.Flat)
			{
				Color color1 = colors.BorderColor;
				if ((state & ButtonStateFlags.Disabled) == ButtonStateFlags.Disabled)
					color1 = SystemColors.ControlDark;
				Rectangle r = _buttonRectangle;
				// Shrinks 2 pixels per side and moves 1 right and down, so an 18x17 button becomes
				// a 14x13 frame starting 3 pixels in.
				r.Inflate(-2, -2);
				r.Offset(1, 1);
				FlatButtonPainter.Draw3DRectangle(g, r, color1);
			}
			else
			{
				FlatButtonPainter.DrawNormalComboButton(g, _flatStyle, _buttonRectangle, state, colors);
			}
		}

		private void DrawGap(Graphics g)
		{
			if (ComboStyle != ComboStyleEnum.SimpleCombo)
				return;

			if (_gapRect.Width <= 0 || _gapRect.Height <= 0)
				return;
			// Only SimpleCombo has a gap; filling it with the parent's back color makes it look
			// empty between content and list.
			SolidBrush backgroundColor = new SolidBrush(this.Parent.BackColor);
			g.FillRectangle(backgroundColor, _gapRect);
			backgroundColor.Dispose();
		}

		/// <summary>
		/// Empty hook for derived classes; OnPaint passes Focused, while WndProc passes true on
		/// WM_SETFOCUS and false on WM_KILLFOCUS.
		/// </summary>
		internal virtual void OnPaintContent(Graphics graphics, Rectangle rect, bool focused)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (ctrl != null)
			{
				// The content control's back color is used unless the control is disabled or
				// read-only, which uses the Control color.
				var backColor = ctrl.BackColor;
				if ( !this.Enabled || this.readOnly )
					backColor = SystemColors.Control;
				e.Graphics.Clear(backColor);
			}
			else
			{
				e.Graphics.Clear(Enabled ? SystemColors.Window : SystemColors.Control);
			}
			
			// Order matters: border and glyph paint over the cleared background, and content
			// painting comes last.
			DrawGap(e.Graphics);
			DrawButton(e.Graphics);
			DrawGlyph(e.Graphics);
			OnPaintContent(e.Graphics, _contentRectangle, Focused);
		}

		/// <summary>
		/// Gets the width of the border, in pixels.
		/// </summary>
		private int BorderWidth
		{
			get
			{
				// FixedSingle gives 2, Fixed3D gives 3 and any other style 0; the value is used
				// both as the inset and, doubled, in height sums.
				switch (_borderStyle)
				{
					case BorderStyle.FixedSingle:
						return 2;
					case BorderStyle.Fixed3D:
						return 3;
				}
				return 0;
			}
		}

		/// <summary>
		/// Example with client 121x21, Fixed3D, content height 15 and button width 18: content
		/// (3,3,97,15), button at (101,2) size 18x17, gap (3,18,115,2); in right-to-left the
		/// content moves to x 21 and the button to (2,2). The field height is used, so the
		/// font-based getter is not consulted here.
		/// </summary>
		private void ComputeBounds()
		{
			int borderWidth = BorderWidth;

			this._contentRectangle = ClientRectangle;
			this._contentRectangle.Inflate(-borderWidth, -borderWidth);
			this._contentRectangle.Height = _contentHeight;

			this._buttonRectangle = _contentRectangle;
			this._buttonRectangle.Inflate(1, 1);
			this._buttonRectangle.Width = ButtonWidth;

			this._gapRect = this._contentRectangle;
			this._gapRect.Offset(0, this._contentRectangle.Height);
			this._gapRect.Height = gapHeight;

			// SimpleCombo has no button, so the content keeps the full inner width.
			if (ComboStyle == ComboStyleEnum.SimpleCombo)
				this._buttonRectangle = Rectangle.Empty;
			else
				this._contentRectangle.Width -= ButtonWidth;

			if (RightToLeft == System.Windows.Forms.RightToLeft.Yes)
			{
				this._contentRectangle.Offset(this._buttonRectangle.Width, 0);
				this._buttonRectangle.Location = new Point(borderWidth - 1, borderWidth - 1);
			}
			else
				this._buttonRectangle.Location = new Point(ClientRectangle.Width - ButtonWidth - borderWidth + 1, borderWidth - 1);

		}

		private ButtonStateFlags ButtonState
		{
			get
			{
				return _buttonState;
			}
			set
			{
				if (value != _buttonState)
				{
					_buttonState = value;
					// Repaints only when the state changes and a button exists.
					if (!_buttonRectangle.IsEmpty)
						this.Invalidate();
				}
			}
		}

		internal virtual int GetDropDownWidth()
		{
			if (_dropDownWidth == 0)
				return Width;
			return _dropDownWidth;
		}
		internal void AdjustHeight()
		{
			// With content 15 and Fixed3D this gives 21; in SimpleCombo a list 80 high and gap 2
			// give 103. Setting Height passes through SetBoundsCore.
			int height = ContentHeight + BorderWidth * 2;
			if (ComboStyle == ComboStyleEnum.SimpleCombo && popupCtrl != null)
			{
				height += popupCtrl.Height;
				height += gapHeight;
			}
			Height = height;
		}

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			// In the drop-down styles, whenever height is specified or nothing is specified,
			// AutoSize forces the height from ContentHeight, while otherwise the content height
			// follows the requested height; a request of 30 under Fixed3D gives content height 24.
			// SimpleCombo passes heights through unchanged.
			if (ComboStyle != ComboStyleEnum.SimpleCombo)
				if ((((int)specified & (int)BoundsSpecified.Height) > 0) || (int)specified == 0)
					if (_autoSize)
						height = ContentHeight + BorderWidth * 2;
					else
						_contentHeight = height - BorderWidth * 2;
			base.SetBoundsCore(x, y, width, height, specified);
			// Only a full bounds change triggers a layout marked as a size change.
			if (specified == BoundsSpecified.All)
				OnLayout(new LayoutEventArgs(this, "Size"));
		}

		private void HandleCreated(object sender, EventArgs e)
		{
			// At run time only, the hook is given the content control's handle and this control,
			// so the content control's messages reach the IMsgHandler members.
			if (!this.DesignMode)
				_msgHandler.Initialize(((Control)sender).Handle, this);
		}

		private void HandleDestroyed(object sender, EventArgs e)
		{
			if (!this.DesignMode)
				_msgHandler.Release();
		}

		internal void OnContentCtrlMouseDownEvent( ref Message m, MouseButtons button, int clicks )
		{
			// Coordinates are read from the low and high words of lParam in the content control's
			// client space, then converted through screen coordinates to this control's.
			int x = Win32Native.LOWORD(m.LParam);
			int y = Win32Native.HIWORD(m.LParam);
			Point p = new Point(x, y);
			p = ctrl.PointToScreen(p);
			p = PointToClient(p);
			if ( clicks == 1 )
				OnMouseDown( new System.Windows.Forms.MouseEventArgs( button, clicks, p.X, p.Y, 0 ) );

			// A right button shows the ContextMenu at the converted point.
			if ( button == MouseButtons.Right )
			{
				if ( ContextMenu != null )
					ContextMenu.Show( this, p );
			}

			// Reset on every call, so in a double-click sequence the first call clears it and the
			// clicks=2 call sets it, suppressing Click on the following release.
			bSkipNextClick = false;
			if ((clicks == 2) && GetStyle(ControlStyles.StandardDoubleClick))
			{
				OnDoubleClick(EventArgs.Empty);
				bSkipNextClick = true;
			}
		}

		internal void OnContentMouseUpEvent( ref Message m, MouseButtons button )
		{
			int x = Win32Native.LOWORD(m.LParam);
			int y = Win32Native.HIWORD(m.LParam);
			Point p = new Point(x, y);
			p = ctrl.PointToScreen(p);
			p = PointToClient(p);

			if (GetStyle(ControlStyles.StandardClick))
			{
				// Click fires only for a release inside the client area that does not end a double
				// click; OnMouseUp always follows.
				if (ClientRectangle.Contains(p) && !bSkipNextClick)
					OnClick(EventArgs.Empty);
			}
			OnMouseUp( new System.Windows.Forms.MouseEventArgs( button, 0, p.X, p.Y, 0 ) );
		}

		internal void OnContentMouseHoverEvent(ref Message m)
		{
			OnMouseHover(EventArgs.Empty);
		}

		internal void OnContentMouseMoveEvent( ref Message m )
		{
			int x = Win32Native.LOWORD(m.LParam);
			int y = Win32Native.HIWORD(m.LParam);
			Point p = new Point(x, y);
			p = ctrl.PointToScreen(p);
			p = PointToClient(p);

			// Button state comes from the live Control.MouseButtons, not from the message.
			OnMouseMove( new System.Windows.Forms.MouseEventArgs(
				System.Windows.Forms.Control.MouseButtons, 0, p.X, p.Y, 0 ) );
		}

		internal void OnContentMouseWheelEvent( ref Message m )
		{
			int x = Win32Native.LOWORD(m.LParam);
			int y = Win32Native.HIWORD(m.LParam);
			// The wheel delta is taken from the high word of wParam.
			int delta = Win32Native.HIWORD(m.WParam);

			Point p = new Point(x, y);
			p = ctrl.PointToScreen(p);
			p = PointToClient(p);

			OnMouseWheel(new System.Windows.Forms.MouseEventArgs(
				System.Windows.Forms.Control.MouseButtons, 0, p.X, p.Y, delta));
		}

		/// <summary>
		/// Depth-first search of a control and all its descendants for the handle; a control
		/// without a handle is not matched but its children are still searched.
		/// </summary>
		private bool CheckForFocusedChild(Control ctrl, IntPtr handle)
		{
			if (ctrl.IsHandleCreated)
				if (ctrl.Handle == handle)
					return true;

			foreach (Control child in ctrl.Controls)
			{
				if (CheckForFocusedChild(child, handle))
					return true;
			}

			return false;
		}

		/// <summary>
		/// True when the handle belongs to this control, anything inside the content control, the
		/// popup form or the SimpleCombo child, so focus moving within the combo is ignored.
		/// </summary>
		internal virtual bool _InternalFocus( IntPtr handle )
		{
			if (handle == Handle)
				return true;
			
			if (ctrl != null)
				if (this.CheckForFocusedChild(ctrl, handle))
					return true;
			if (_popContainer != null)
				if (this.CheckForFocusedChild(_popContainer, handle))
					return true;
			if (popupCtrl != null)
				if (this.CheckForFocusedChild(popupCtrl, handle))
					return true;
			return false;
		}

		internal void WmSetFocus( ref Message m )
		{
			// For WM_SETFOCUS, wParam holds the window that lost focus; focus arriving from inside
			// the combo raises nothing.
			if (_InternalFocus(m.WParam))
			{
				return;
			}
			if ( !SkipFocusRelatedAction() )
			{
				OnGotFocus( System.EventArgs.Empty );
			}
		}

		internal void WmKillFocus( ref Message m )
		{
			// For WM_KILLFOCUS, wParam holds the window gaining focus; a move inside the combo
			// keeps the drop-down open and raises nothing.
			if (_InternalFocus(m.WParam))
			{
				return;
			}

			if ( ComboStyle != ComboStyleEnum.SimpleCombo )
				if (DroppedDown)
					DroppedDown = false;

			OnLostFocus( EventArgs.Empty );
			UpdateContentCtrl();
		}

		private bool SkipFocusRelatedAction()
		{
			return SkipFocusRelatedAction( false );
		}

		private bool SkipFocusRelatedAction( bool skipAcceptsTabBit )
		{
			if (DesignMode)
				return false;
			// The parameterless overload passes false, so only the content control's
			// CausesValidation is consulted; when it is true, the action is skipped.
			bool acceptsTab = ( skipAcceptsTabBit ? CausesValidation : false ) || (ctrl != null && ctrl.CausesValidation);
			if (acceptsTab)
				return true;
			// Also skips when the container's active control is something other than this control
			// or its content control.
			IContainerControl c = GetContainerControl();
			if (c != null)
				if (c.ActiveControl != null)
					if (c.ActiveControl != ctrl)
						if (c.ActiveControl != this)
							return true;
			return false;
		}
		#endregion functions

		#region WndProc

		protected override void WndProc(ref Message m)
		{
			Graphics g=null;
			switch (m.Msg)
			{
				case 0x7: // WM_SETFOCUS

					// Content is painted in its focused state at once using a Graphics created
					// from the handle.
					g = Graphics.FromHwnd(Handle);
					OnPaintContent(g, _contentRectangle, true);
					g.Dispose();

					// Focus is handed on to the content control except in DropdownList or during
					// ProcessDialogKey.
					if (ComboStyle != ComboStyleEnum.DropdownList && ctrl != null && !bFocusContent)
					{
						ctrl.Focus();
					}

					// Returning here skips base processing, so the base focus handling does not
					// run for skipped actions or focus coming from inside the combo.
					if (SkipFocusRelatedAction())
						return;
					if (_InternalFocus(m.WParam))
						return;

					break;

				case 0x8: //WM_KILLFOCUS
					g = Graphics.FromHwnd(Handle);
					OnPaintContent(g, _contentRectangle, false);
					g.Dispose();
					
					// Focus moving inside the combo returns without base processing and without
					// closing the drop-down.
					if (_InternalFocus(m.WParam))
						return;

					if (ComboStyle != ComboStyleEnum.SimpleCombo )
						if (DroppedDown)
							DroppedDown = false;

					break;
                case 0x0300:        //WM_CUT
                case 0x0301:        //WM_COPY
                case 0x0302:        //WM_PASTE
                case 0x0303:        //WM_CLEAR
                case 0x0304:        //WM_UNDO
                    if (ctrl != null && ctrl.IsHandleCreated)
                    {
                        // Clipboard and undo messages are resent to the content control with zero
                        // parameters; base processing still follows.
                        Win32Native.SendMessage(ctrl.Handle, m.Msg, System.IntPtr.Zero, System.IntPtr.Zero);
                    }
                    break;
				case 0x0053: //WM_HELP
					// Help requests are swallowed without base processing.
					return ;

			}
			base.WndProc(ref m);
		}
		#endregion

		#region private properties

        /// <summary>
        /// Window-long index used with SetWindowLong in PerformDropDown to set the popup's owner
        /// window.
        /// </summary>
        private const int GWL_HWNDPARENT = -8;

        // drop-down button state flags
        private ButtonStateFlags _buttonState;
        private int _buttonWidth;
        private int _contentHeight;
        private int _dropDownHeight;
        /// <summary>
        /// 0 means the drop-down takes this control's width.
        /// </summary>
        private int _dropDownWidth = 0;
        /// <summary>
        /// Resolved to RightDown by GetPopupLocation.
        /// </summary>
        private DropdownPositionEnum _dropdownPosition = DropdownPositionEnum.DefaultPosition;
        private int gapHeight;
        private ControlThemeHelper _themeHelper;

		/// <summary>
		/// Exposes the protected DesignMode to code outside this class.
		/// </summary>
		internal bool IsDesignMode
		{
			get
			{
				return DesignMode;
			}
		}

		/// <summary>
		/// Exposes the protected GetService to code outside this class.
		/// </summary>
		internal object GetServiceObject(Type type)
		{
			return base.GetService(type);
		}
		#endregion
	}
}
