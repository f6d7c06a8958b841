/*
 * Combines an editor-like content control and a list-like dropdown control into one combo box,
 * drawing the border and arrow button itself and placing the content control in the strip beside
 * the button. In SimpleCombo style the dropdown control is a permanent child laid out under the
 * content. In the other styles it belongs to a DropDownContainer popup that PerformDropDown shows
 * at the point GetPopupLocation computes and PerformCloseUp hides. Once the content control has a
 * window handle, that window is subclassed with this control as the handler, and HandleMsg replays
 * its mouse, wheel and focus messages here in this control's own coordinates. UpdateLayoutRects
 * rebuilds _contentRect, _buttonRect and _controlRect during layout, and painting and hit testing
 * then read them.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Util.Win;
using C1.Win.C1List.Localization;
using C1.Win.VisualStyles;

using C1.Win.C1List.Util;

namespace C1.Win.C1List
{
	#region ComboBoxContainer

	/// <summary>
	/// Kept off the toolbox. The IMsgHandler members PrefilterMsg and HandleMsg are the callbacks
	/// this control offers when it subclasses the content control's window.
	/// </summary>
	[ToolboxItem( false )]
	public class ComboBoxContainer : Control, C1.Win.C1List.Util.IMsgHandler
	{

		internal DropDownContainer _dropDownContainer;
		/// <summary>
		/// Default button width is one pixel wider than a vertical scroll bar, so 18 when the
		/// scroll bar is 17. ButtonWidth ignores this field and returns 14 for the Office visual
		/// styles.
		/// </summary>
		private int _buttonWidth = SystemInformation.VerticalScrollBarWidth + 1;
		private bool _autoSize  = true;
		private ComboStyleEnum _comboStyle = ComboStyleEnum.DropdownCombo;
		private BorderStyle _borderStyle = BorderStyle.Fixed3D;
		private string _tooltip = string.Empty;
		private FlatModeEnum _flatStyle = FlatModeEnum.System;
		private bool _droppedDown = false;
		private ButtonStateEnum _buttonState;
		/// <summary>
		/// Used twice: as the blank strip between content and list in SimpleCombo layout, and as
		/// the distance between the control's edge and the popup in GetPopupLocation.
		/// </summary>
		private int _gapHeight = 2;
		private int _dropDownHeight = 100;
		/// <summary>
		/// Zero means the popup takes the combo's own Width (see GetDropDownWidth).
		/// </summary>
		private int _dropDownWidth = 0;
		private DropdownPositionEnum _dropdownPosition = DropdownPositionEnum.DefaultPosition;
		private bool _readOnly = false;
		/// <summary>
		/// Filled by UpdateLayoutRects. _buttonRect is empty in SimpleCombo style, and _controlRect
		/// is the gap strip that DrawBlind paints.
		/// </summary>
		private Rectangle _buttonRect = Rectangle.Empty;
		private Rectangle _contentRect = Rectangle.Empty;
		private Rectangle _controlRect = Rectangle.Empty;

		private C1.Win.C1List.Util.Subclasser _subclasser;
		internal C1XpTheme _theme;
		internal bool _themeMode;
		private VisualStyle _visualStyle;
		private Office2007Renderer _office2007Renderer;
		private ToolTip _ttip;
		/// <summary>
		/// Set by _OnKeyDown when Tab or Escape has just closed the list and cleared on the next
		/// key. IsInputKey and PreProcessMessage read it so the Enter or Escape that follows is
		/// kept by this control.
		/// </summary>
		private bool cancelDropDown;
		/// <summary>
		/// Gates the base MouseEnter event. It is cleared once MouseEnter is raised and set again
		/// only when the pointer really leaves the client area, so moving between this control and
		/// its content child does not raise another enter and leave pair.
		/// </summary>
		private bool _mouseEnterSent = true;

		[C1Description("ComboBoxContainer.BeforeOpen", "Fires before the list is dropped down.")]
		public event System.ComponentModel.CancelEventHandler BeforeOpen;

		[C1Description("ComboBoxContainer.Open", "Fires when the user opens the list portion of the control by clicking the dropdown button or by pressing ALT + DOWN ARROW while the control is closed.")]
		public event OpenEventHandler Open;

		[C1Description("ComboBoxContainer.Close", "Fires when the user closes the list portion of the control by clicking the dropdown button or by pressing ALT + Down Arrow while the control is open.")]
		public event CloseEventHandler Close;

		[C1Description("ComboBoxContainer.ComboStyleChanged", "Fires when the user changes the ComboStyle property.")]
		public event System.EventHandler ComboStyleChanged;

		[C1Description("ComboBoxContainer.BorderStyleChanged", "Fires when BorderStyle property is changed.")]
		public event System.EventHandler BorderStyleChanged;

		private Control _contentControl;
		private Control _dropDownControl;

		/// <summary>
		/// Button and border colors used only while _themeMode is set. Otherwise the system
		/// defaults are used.
		/// </summary>
		internal Color _buttonBackColor = SystemColors.Control;
		internal Color _buttonForeColor = SystemColors.ControlText;
		internal Color _buttonBorderColor = SystemColors.ControlText;
		internal Color _themedBorderColor = SystemColors.WindowFrame;
		internal Color _borderColor = SystemColors.WindowFrame;
		internal Color _borderHotColor = SystemColors.WindowFrame;

		#region ** constructor: initializing We

		/// <summary>
		/// Double buffering keeps the self-drawn border and button from flickering. The popup
		/// container is created up front so that DropDownControl assignments in the other styles
		/// have somewhere to go even before the first drop down.
		/// </summary>
		public ComboBoxContainer()
		{	
			SetStyle(ControlStyles.StandardClick, true);
			SetStyle(ControlStyles.StandardDoubleClick, true);
			SetStyle(ControlStyles.UserMouse, true);
			SetStyle(ControlStyles.DoubleBuffer, true);

			_subclasser = new C1.Win.C1List.Util.Subclasser();

			_dropDownContainer = new DropDownContainer( this );
			C1XpTheme.Create( this, ref _theme );
		}

		/// <summary>
		/// The content is attached before the dropdown. The style is still the default
		/// DropdownCombo at this point, so the dropdown control is handed to the popup container
		/// and does not become a child.
		/// </summary>
		public ComboBoxContainer( Control contentCtrl, Control dropDownCtrl ) : this()
		{
			ContentControl = contentCtrl;
			DropDownControl = dropDownCtrl;
		}

		#endregion

		/// <summary>
		/// The dropdown control owned by the popup is disposed and detached before the popup
		/// closes. Exceptions from that block and from base disposal are swallowed, so the
		/// subclasser and theme handle are still released afterwards.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// if called from finalizer, assume objects we access may be disposed already
			try
			{
				if (_dropDownContainer != null)
				{
					if (_dropDownContainer.DropDownControl != null)
					{
						_dropDownContainer.DropDownControl.Dispose();
						_dropDownContainer.DropDownControl = null;
					}
					_dropDownContainer.Close();
				}

				Controls.Clear();
				base.Dispose( disposing  );
			}
			catch { } // don't raise exception when called from finalizer

			_subclasser.Dispose();
			if (_theme != null)
			{
				_theme.Close();
			}
		}

		#region ** IMessageFilter

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool PrefilterMsg(ref Message m)
		{
			switch (m.Msg)
			{
				case Win32.WM_KEYDOWN:
				case Win32.WM_KEYUP:
				case Win32.WM_CHAR:
				case Win32.WM_SYSKEYDOWN:
				case Win32.WM_SYSKEYUP:
				case Win32.WM_SYSCHAR:
				case Win32.WM_IME_CHAR: 
					return this.PreProcessMessage(ref m);
			}
			return false;
		}

		/// <summary>
		/// The wheel is allowed when neither Shift nor Ctrl is held, or at any time while the list
		/// is open. Ctrl plus the wheel on a closed combo is therefore ignored, but the same
		/// gesture on an open list goes through.
		/// </summary>
		protected internal bool allowMouseWheel
		{
			get
			{
				return (Control.ModifierKeys & (Keys.Shift | Keys.Control)) == 0 || _droppedDown;
			}
		}
		#endregion

		/// <summary>
		/// Receives messages from the subclassed content window. A double-click message is replayed
		/// as a one-click call followed by a two-click call, because HandleMouseDown raises
		/// MouseDown only for one click and raises DoubleClick only for two.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void HandleMsg(ref Message m)
		{
			switch (m.Msg)
			{
				case Win32.WM_LBUTTONDOWN:
					HandleMouseDown(ref m, MouseButtons.Left, 1);
					break;
				case Win32.WM_RBUTTONDOWN:
					HandleMouseDown(ref m, MouseButtons.Right, 1);
					break;
				case Win32.WM_MBUTTONDOWN:
					HandleMouseDown(ref m, MouseButtons.Middle, 1);
					break;
				case Win32.WM_LBUTTONDBLCLK:
					HandleMouseDown(ref m, MouseButtons.Left, 1);
					HandleMouseDown(ref m, MouseButtons.Left, 2);
					break;
				case Win32.WM_RBUTTONDBLCLK:
					HandleMouseDown(ref m, MouseButtons.Right, 1);
					HandleMouseDown(ref m, MouseButtons.Right, 2);
					break;
				case Win32.WM_MBUTTONDBLCLK:
					HandleMouseDown(ref m, MouseButtons.Middle, 1);
					HandleMouseDown(ref m, MouseButtons.Middle, 2);
					break;
				case Win32.WM_LBUTTONUP:
					HandleMouseUp(ref m, MouseButtons.Left);
					break;
				case Win32.WM_RBUTTONUP:
					HandleMouseUp(ref m, MouseButtons.Right);
					break;
				case Win32.WM_MBUTTONUP:
					HandleMouseUp(ref m, MouseButtons.Middle);
					break;
				case Win32.WM_MOUSEMOVE:
					HandleMouseMove(ref m);
					break;
				case Win32.WM_MOUSEHOVER:
					HandleMouseHover(ref m);
					break;
                case Win32.WM_MOUSEWHEEL:
					if (allowMouseWheel)
						HandleMouseWheel(ref m);
					break;
				case Win32.WM_SETFOCUS:
					HandleSetFocus(ref m);
					break;
				case Win32.WM_KILLFOCUS:
					HandleLostFocus(ref m);
					break;
				case Win32.WM_MOUSELEAVE:
					// A mouse leave on the content only refreshes its back color here. The hover
					// bit of the button is cleared in OnMouseLeave.
					UpdateContentCtrl();
					break;
			}
		}

		/// <summary>
		/// The three 2010 styles count as Office styles too, so all six share the renderer drawing
		/// paths and the fixed 14-pixel button.
		/// </summary>
		internal bool IsOffice2007Style
		{
			get
			{
				return _visualStyle == VisualStyle.Office2007Black ||
					_visualStyle == VisualStyle.Office2007Blue ||
					_visualStyle == VisualStyle.Office2007Silver ||
					_visualStyle == VisualStyle.Office2010Black ||
					_visualStyle == VisualStyle.Office2010Blue ||
					_visualStyle == VisualStyle.Office2010Silver;
			}
		}
		#region ** VisualStyle

		[
		Browsable(true),
		C1Description("ComboBoxContainer.VisualStyle", "Gets or sets a value that determines the overall appearance of the control."),
		Category("Appearance")
		]
		public virtual VisualStyle VisualStyle
		{
			get
			{
				return _visualStyle;
			}
			set
			{
				// The 2010 variants reuse the Blue, Black and Silver schemes of the 2007 renderer.
				// Layout runs afterwards because ButtonWidth depends on the style, and
				// UpdateContentCtrl picks the new back color.
				if (value != _visualStyle)
				{
					_visualStyle = value;

					switch (_visualStyle)
					{
						case VisualStyle.Office2007Blue:
							Renderer.ColorScheme = VisualStyles.Office2007ColorScheme.Blue;
							break;
						case VisualStyle.Office2007Black:
							Renderer.ColorScheme = VisualStyles.Office2007ColorScheme.Black;
							break;
						case VisualStyle.Office2007Silver:
							Renderer.ColorScheme = VisualStyles.Office2007ColorScheme.Silver;
							break;
						case VisualStyle.Office2010Blue:
							Renderer.ColorScheme = VisualStyles.Office2007ColorScheme.Blue;
							break;
						case VisualStyle.Office2010Black:
							Renderer.ColorScheme = VisualStyles.Office2007ColorScheme.Black;
							break;
						case VisualStyle.Office2010Silver:
							Renderer.ColorScheme = VisualStyles.Office2007ColorScheme.Silver;
							break;
					}

					OnVisualStyleChanged(EventArgs.Empty);

					PerformLayout();

					UpdateContentCtrl();
				}
			}
		}

		[C1Description("ComboBoxContainer.VisualStyleChanged", "Occurs when the VisualStyle property changes.")]
		public event EventHandler VisualStyleChanged;

		protected void OnVisualStyleChanged(EventArgs e)
		{
			if ( VisualStyleChanged != null )
				VisualStyleChanged(this, e);
		}

		/// <summary>
		/// Returns null for Custom and System. For any other style it creates one renderer on first
		/// use and keeps it. Callers in this file reach it only inside the VisualStyle switch or
		/// after an IsOffice2007Style check.
		/// </summary>
		internal Office2007Renderer Renderer
		{
			get
			{
				if (_visualStyle == VisualStyle.Custom || _visualStyle == VisualStyle.System)
					return null;

				if (_office2007Renderer == null)
					_office2007Renderer = new Office2007Renderer();

				return _office2007Renderer;
			}
		}
		#endregion

		#region ** ReadOnly
		[C1Description("ComboBoxContainer.ReadOnly", "Controls whether the text in the control can be changed or not.")]
		public bool ReadOnly
		{
			get
			{
				return _readOnly;
			}
			set
			{
				// Turning ReadOnly on closes an open list. The mouse handlers then ignore clicks,
				// and painting uses the Control color and the inactive button.
				if (value != _readOnly)
				{
					_readOnly = value;

					if (_readOnly)
					{
						if (DroppedDown)
							DroppedDown = false;
					}

					this.Refresh();
				}	
			}
		}
		#endregion

		#region ** default combo size
		protected override Size DefaultSize
		{
			get
			{
				return new Size( 121,  21 );
			}
		}
		#endregion
		
		#region ** ContentControl
		/// <summary>
		/// Empty hook for derived controls. It is called when a content control is attached and
		/// when the style switches to or from DropdownList.
		/// </summary>
		internal virtual void AjustContentStyle( Control control )
		{
		}

		/// <summary>
		/// Swapping content first un-subclasses the old control if its window exists, because
		/// HandleDestroyed will not fire for it once it is detached. A new control that already has
		/// a handle is subclassed immediately for the same reason. TabStop is turned off so tabbing
		/// stops on this control and not on the inner one.
		/// </summary>
		internal Control ContentControl
		{
			get
			{
				return _contentControl;
			}
			set
			{
				if ( _contentControl != null )
				{
					this.SuspendLayout();

					if ( _contentControl.IsHandleCreated )
						contentHandleDestroyed( _contentControl, EventArgs.Empty );
					_contentControl.HandleCreated -= new EventHandler( contentHandleCreated );
					_contentControl.HandleDestroyed -= new EventHandler( contentHandleDestroyed );
					this.Controls.Remove( _contentControl );

					this.ResumeLayout( false );
				}

				_contentControl = value;

				if ( _contentControl != null )
				{
					if	(	_contentControl.IsHandleCreated )
						contentHandleCreated( _contentControl,	EventArgs.Empty );
					_contentControl.HandleCreated += new EventHandler( contentHandleCreated );
					_contentControl.HandleDestroyed += new EventHandler( contentHandleDestroyed );
					_contentControl.TabStop = false;
					this.Controls.Add( _contentControl );
					AjustContentStyle( _contentControl );
				}

				UpdateTooltip();
			}
		}

		// forward mouse down from the dropdown control
		private void dropDownMouseDown(object sender, MouseEventArgs e)
		{
			if (this.DesignMode)
			{
				Point contentPt = new Point(e.X, e.Y);
				contentPt = _dropDownControl.PointToScreen(contentPt);
				contentPt = this.PointToClient(contentPt);
				IntPtr lParam = Win32.IntPtrFromPoint(contentPt);
				Win32.SendMessage(this.Handle, Win32.WM_LBUTTONDOWN, IntPtr.Zero, lParam);
			}
			else if (_comboStyle != ComboStyleEnum.DropdownList)
			{
				if ( _contentControl != null )
					_contentControl.Focus();
			}
			else
			{
				this.Focus();
			}
		}

		private void dropdownClick(object sender, System.EventArgs e)
		{
			OnClick(e);
		}
		#endregion

		#region ** DropDown control

		/// <summary>
		/// Empty hook that lets derived controls restyle any dropdown control before it is
		/// attached.
		/// </summary>
		internal virtual void AjustDropDownStyle( Control control )
		{
		}

		internal Control DropDownControl
		{
			get
			{
				if (_dropDownControl != null)
				{
					return _dropDownControl;
				}

				if (_dropDownContainer != null)
				{
					return _dropDownContainer.DropDownControl;
				}

				return null;
			}
			// In SimpleCombo the control becomes a child of this combo with its MouseDown and
			// Click hooked. In every other style the field is cleared and the control goes to the
			// popup container, which also gets this control's Site. ComboStyle relies on assigning
			// null before and the saved control after a style change so the control moves between
			// these two homes.
			set
			{
				if (value != null)
				{
					AjustDropDownStyle(value);
				}

				if (_comboStyle == ComboStyleEnum.SimpleCombo)
				{
					if ( _dropDownControl != null )
					{
						this.SuspendLayout();
						_dropDownControl.MouseDown -= new MouseEventHandler(dropDownMouseDown);
						_dropDownControl.Click		-= new EventHandler( dropdownClick );
						this.Controls.Remove( _dropDownControl );
						this.ResumeLayout( false );
					}

					_dropDownControl = value;
					if ( _dropDownControl != null )
					{
						_dropDownControl.MouseDown += new MouseEventHandler(dropDownMouseDown);
						_dropDownControl.Click += new EventHandler( dropdownClick);
						this.Controls.Add( _dropDownControl );
					}
				}
				else
				{
					_dropDownControl = null;

					if (_dropDownContainer != null)
					{
						_dropDownContainer.DropDownControl = value;
						_dropDownContainer.Site = this.Site;
					}
				}
			}
		}

		#endregion

		#region **AutoSize

		[
		Browsable(true),
		DefaultValue(true),
		C1Description("ComboBoxContainer.AutoSize", "Determines whether or not the combo height can be resized."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		EditorBrowsable(EditorBrowsableState.Always),
		C1Category("Behavior")
		]
		public override bool AutoSize
		{
			get
			{
				return _autoSize;
			}
			// Changing AutoSize recomputes Height at once. While AutoSize is on, SetBoundsCore
			// also overrides any height set from outside.
			set
			{
				if (value!=_autoSize)
				{
					_autoSize=value;
					AjustSize();
				}
			}
		}
		#endregion

		#region ** RightToLeft

		[
		C1Description("ComboBoxContainer.RightToLeft", "When True, applies right to left text functionality."),
		C1Category("Appearance")
		]
		public override RightToLeft RightToLeft
		{
			get
			{
				return base.RightToLeft;
			}
			// The setting is copied to both inner controls. The new layout then moves the button
			// to the left edge for RightToLeft.Yes.
			set
			{
				base.RightToLeft = value;

				Control dropDownCtrl = this.DropDownControl;
				if ( _contentControl != null )
				{
					_contentControl.RightToLeft = value;
				}

				if (dropDownCtrl != null)
				{
					dropDownCtrl.RightToLeft = value;
				}

				this.PerformLayout();
			}
		}
		#endregion

		#region ** BorderStyle

		[
		C1Description("ComboBoxContainer.BorderStyle", "Returns or sets the border style for the control."),
		C1Category("Appearance"),
		DefaultValue(BorderStyle.Fixed3D)
		]
		public BorderStyle BorderStyle
		{
			get
			{
				return _borderStyle;
			}
			// The border width changes the insets, so the height is recomputed. Without AutoSize,
			// bounds are set again with Height specified so that SetBoundsCore derives a new
			// content height from the unchanged outer height. Example: height 21 going from
			// Fixed3D to FixedSingle gives a content height of 21 - 4 = 17. The repaint runs even
			// when the value did not change.
			set
			{
				if ( value != _borderStyle )
				{
					_borderStyle = value;
					OnBorderStyleChanged( EventArgs.Empty );
					if ( _autoSize )
						AjustSize();
					else
					{
						this.SetBoundsCore( this.Bounds.X, this.Bounds.Y, this.Bounds.Width, this.Bounds.Height, BoundsSpecified.Height );
						PerformLayout();
					}
				}
				Invalidate();
			}
		}
		#endregion

		#region ** ButtonWidth

		[
		Browsable(false),
		C1Description("ComboBoxContainer.ButtonWidth", "Gets the width for the combo button."),
		DesignerSerializationVisibility(	DesignerSerializationVisibility.Hidden )
		]
		public int ButtonWidth
		{
			get
			{
				if (IsOffice2007Style)
					return 14;

				return _buttonWidth;
			}
			set
			{
				// Widths under 4 are ignored without an error. Layout runs directly so the content
				// strip shrinks or grows to make room.
				if ( value < 4 )
					return;

				if ( value != _buttonWidth )
				{
					_buttonWidth = value;
					OnLayout( new LayoutEventArgs( null, "" ) );
				}
			}
		}
		#endregion

		#region ** ComboStyle
		[
		DefaultValue(ComboStyleEnum.DropdownCombo),
		C1Category("Appearance"),
		C1Description("ComboBoxContainer.ComboStyle", "Returns or sets a value indicating the display type and behavior of the control.")
		]
		public ComboStyleEnum ComboStyle
		{
			get
			{
				return _comboStyle;
			}
			// Switching to or from SimpleCombo detaches the dropdown while the old style is still
			// in force, then reattaches it under the new style so it moves between child and
			// popup, and finally recomputes the height. Switching to or from DropdownList lets the
			// content hook restyle the editor. Any exception during the switch is swallowed.
			set
			{
				if ( value != _comboStyle )
				{
					try
					{
						Control targetCtrl = DropDownControl;
						ComboStyleEnum oldComboStyle = _comboStyle;
						if	( value == ComboStyleEnum.SimpleCombo || ( oldComboStyle == ComboStyleEnum.SimpleCombo ))
							// save before change to simple combo
							DropDownControl = null;

						_comboStyle = value;

						if	( value == ComboStyleEnum.SimpleCombo ||( oldComboStyle == ComboStyleEnum.SimpleCombo ))
						{
							// re-set after change to simple combo
							this.SuspendLayout();
							DropDownControl = targetCtrl;
							this.ResumeLayout( false );
							AjustSize();
						}

						if	(	value == ComboStyleEnum.DropdownList ||( oldComboStyle == ComboStyleEnum.DropdownList ))
							AjustContentStyle( _contentControl );

						OnComboBoxStyleChanged( EventArgs.Empty );
					}
					catch {}
				}
			}
		}
		#endregion

		#region ** override ContextMenuStrip

		[C1Description("ComboBoxContainer.ContextMenuStrip", "Gets or sets the ContextMenuStrip associated with this control.")]
		public override ContextMenuStrip ContextMenuStrip
		{
			// When content is present the getter returns the content's menu. The setter stores the
			// menu on both, so right clicks replayed from the content show the same menu.
			get
			{
				if ( _contentControl != null )
				{
					return _contentControl.ContextMenuStrip;
				}
				else
				{
					return base.ContextMenuStrip;
				}
			}
			set
			{
				if ( _contentControl != null )
				{
					_contentControl.ContextMenuStrip = value;
				}
				base.ContextMenuStrip = value;
			}
		}
		#endregion

		#region ** DroppedDown
		[
		Browsable(false),
		C1Category("Display"),
		C1Description("ComboBoxContainer.DroppedDown", "Returns or sets whether the drop-down window is visible."),
		DefaultValue(false)
		]
		public bool DroppedDown
		{
			get
			{
				return _droppedDown;
			}
			// In SimpleCombo only the flag changes. Otherwise PerformDropDown and PerformCloseUp
			// set the flag themselves, and a BeforeOpen handler can cancel the drop down, so the
			// property may still read false after it was set to true.
			set
			{
				if (value != _droppedDown)
				{
					if ( _comboStyle == ComboStyleEnum.SimpleCombo )
					{
						_droppedDown = value;
					}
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
		#endregion

		#region ** Focused
		/// <summary>
		/// Uses the ContainsFocus defined below, so focus inside the popup also counts as focused.
		/// </summary>
		public override bool Focused 
		{
			get
			{
				return ContainsFocus;
			}
		}
		#endregion

		#region ** FlatStyle
		[
		C1Description("ComboBoxContainer.FlatStyle", "Controls the 3D look of the combo box."),
		DefaultValue(FlatModeEnum.System),
		C1Category("Appearance")
		]
		public FlatModeEnum FlatStyle
		{
			get
			{
				return _flatStyle;
			}
			set
			{
				if ( value != _flatStyle )
				{
					_flatStyle = value;
					Invalidate();
				}
			}
		}
		#endregion

		#region ** GapHeight

		[
		DefaultValue(2),
		C1Category("Display"),
		C1Description("ComboBoxContainer.GapHeight", "Returns or sets the length between the edit portion and the dropdown portion of the combo box.")
		]
		public int GapHeight
		{
			get
			{
				return _gapHeight;
			}
			set
			{
				// A negative gap throws. Other new values trigger layout, which moves the
				// SimpleCombo list and the blind strip.
				if ( value < 0 )
					throw new ArgumentNullException();

				if ( value != _gapHeight )
				{
					_gapHeight = value;
					PerformLayout();
				}
			}
		}
		#endregion

		#region ** ContainsFocus
		/// <summary>
		/// Hides the base member so that focus held inside the dropdown popup also counts.
		/// </summary>
		public bool ContainsFocus
		{
			get
			{
				if ( base.ContainsFocus )
					return true;
				if ( _dropDownContainer != null && _dropDownContainer.ContainsFocus )
					return true;				
				return false;
			}
		}
		#endregion

		#region ** unit: pixel
		/// <summary>
		/// Starts at 15, which is a 13-pixel font height plus 2 in the getter's formula.
		/// </summary>
		int _contentHeight = 15;
		/// <summary>
		/// Returns height of the content portion of the combo box.
		/// </summary>
		public virtual int ContentHeight
		{
			// While AutoSize is on and content exists, the getter recomputes and stores the font
			// height plus 2 on every read, so a font change is picked up without a setter call.
			get
			{
				if ( _autoSize && _contentControl != null )
				{
					_contentHeight = _contentControl.Font.Height + 2;
				}
				return _contentHeight;	
			}
			// Ignored while AutoSize is on outside SimpleCombo, because the height then follows
			// the content font.
			set
			{
				if (AutoSize && ComboStyle != ComboStyleEnum.SimpleCombo)
					return;

				if ( value != _contentHeight )
				{
					_contentHeight = value;
					AjustSize();
				}
			}
		}

		/// <summary>
		/// The value is serialized only when it differs from the font-derived height. With no
		/// content control or font it is always serialized. ResetContentHeight restores the
		/// font-derived value.
		/// </summary>
		protected virtual bool ShouldSerializeContentHeight()
		{
			bool ret = true;
			if ( _contentControl!= null && _contentControl.Font != null )
			{
				ret = _contentHeight != ( _contentControl.Font.Height + 2 );
			}
			return ret;
		}

		protected virtual void ResetContentHeight()
		{
			if ( _contentControl!= null && _contentControl.Font != null )
			{
				_contentHeight = _contentControl.Font.Height + 2;
			}
		}
		#endregion

		#region ** DropDownHeight

		[
		DefaultValue(100),
		C1Description("ComboBoxContainer.Display", "Returns or sets the height of the dropped down."),
		C1Category("Display")
		]
		public virtual int DropDownHeight
		{
			// Read-only here and fixed at 100 unless a derived class overrides it. PerformDropDown
			// applies it as the dropdown control's height each time the list opens.
			get
			{
				return _dropDownHeight;
			}
		}
		#endregion

		#region ** DropDownWidth
		[
		DefaultValue(0),
		C1Category("Display"),
		C1Description("ComboBoxContainer.Display", "Returns or sets the width of the dropped down.")
		]
		public virtual int DropDownWidth
		{
			get
			{
				return _dropDownWidth;
			}
			set
			{
				if ( value != _dropDownWidth )
				{
					_dropDownWidth = value;
				}
			}
		}
		#endregion

		#region ** DropdownPosition
		[
		C1Category("Display"),
		DefaultValue(DropdownPositionEnum.DefaultPosition),
		C1Description("ComboBoxContainer.DropdownPosition", "Returns or sets the dropdown position.")
		]
		public DropdownPositionEnum DropdownPosition
		{
			get
			{
				return _dropdownPosition;
			}
			// Values outside the enum throw InvalidEnumArgumentException. If the popup is open it
			// is moved to the new position at once.
			set
			{
				if (!Enum.IsDefined( typeof( DropdownPositionEnum), value ))
					throw new System.ComponentModel.InvalidEnumArgumentException( "value", (int)value, typeof( DropdownPositionEnum));

				if (value != _dropdownPosition)
				{
					_dropdownPosition = value;

					if ( _comboStyle != ComboStyleEnum.SimpleCombo && DroppedDown )
						_dropDownContainer.Location = GetPopupLocation();
				}
			}
		}
		#endregion

		#region ** ToolTip
		/// <summary>
		/// Skipped in design mode. The same text goes on both the content control and this control,
		/// so hovering over either one shows it.
		/// </summary>
		private void UpdateTooltip()
		{
			if (DesignMode)
				return;

			if (string.IsNullOrEmpty(ToolTip))
			{
				// An empty tooltip drops the ToolTip object and the text it set on the controls.
				if (_ttip != null)
				{
					_ttip.RemoveAll();
					_ttip.Dispose();
					_ttip = null;
				}
			}
			else
			{
				if (_ttip == null)
					_ttip = new ToolTip();

				if ( _contentControl != null )
					_ttip.SetToolTip(_contentControl, ToolTip);
				_ttip.SetToolTip(this, ToolTip);
			}
		}

		[
		C1Category("Behavior"),
		DefaultValue(""),
		C1Description("ComboBoxContainer.ToolTip", "Gets or sets the tooltip text.")
		]
		public string ToolTip
		{
			get
			{
				return _tooltip;
			}
			// The tooltip is reapplied on every assignment, even when the text is the same.
			set
			{
				_tooltip = value;
				UpdateTooltip();
			}
		}
		#endregion

		#region ** processing keyboard interesting keys
		// remmember that the cursor is in the dropdown control in this case
		// bubble all key events to the dropdown keydown hanlder
		protected override bool ProcessKeyPreview(ref Message m)
		{
			// Returning false leaves every previewed key to the control that received it.
			return false;
		}

		// VB6 handles this mostly in KeyDown event. Since KeyDown method cannot call
		// Focus() method in this case, we are forced to do it here.
		public override bool PreProcessMessage(ref Message m)
		{
			// Keys reach here directly or through PrefilterMsg from the content window. In the
			// editable styles a key down whose Result is still zero is processed as a key message,
			// raising the key events, and then passed to _OnKeyDown to close the list on Tab or
			// Escape. DropdownList key downs, and keys that are not input keys, go to _OnKeyDown
			// and then to normal preprocessing for dialog keys and mnemonics.
			switch ( m.Msg )
			{
				case Win32.WM_KEYDOWN:
				case Win32.WM_SYSKEYDOWN:{

					// The key code is combined with the modifiers held at this moment, so Alt plus
					// Down arrives as Keys.Down | Keys.Alt.
					KeyEventArgs ke = new KeyEventArgs( (Keys)(int)m.WParam | Control.ModifierKeys );
					Keys	keyData = (Keys)(int)m.WParam | Control.ModifierKeys;

					if ( _comboStyle != ComboStyleEnum.DropdownList
						&& m.Result == IntPtr.Zero							// keydown is consumed by dropdown control and edit windows
						)
					{
						switch ( keyData & Keys.KeyCode )
						{
							case Keys.Enter:
								break;
							case Keys.Escape:
								break;
							default:
								if ( !IsInputKey( keyData ))
									goto case_default;
								break;
						}
						bool ret = base.ProcessKeyMessage( ref m );
						this._OnKeyDown( ke );
						return ret;
					}

			// Shared path for DropdownList, for messages whose Result is already set, and for
			// non-input keys: the list-closing check runs before normal preprocessing.
			case_default:
					this._OnKeyDown( ke );
					goto default;
				}
				case Win32.WM_KEYUP:
				case Win32.WM_SYSKEYUP:
					// A key up is raised here only when the dropdown control has not already set
					// Result. Otherwise it falls to base preprocessing.
					if ( m.Result == IntPtr.Zero )			// keyup not consumed by dropdown control
						return base.ProcessKeyMessage( ref m );
					goto default;

				case Win32.WM_CHAR:
				case Win32.WM_SYSCHAR:
				case Win32.WM_IME_CHAR: {

					// Returning true marks the Escape character as handled, after the Escape key
					// down has already closed the list.
					char c = (char)(int)m.WParam;
					//escape key has to be processed by dropdown control in drop down list mode if cancelDropDown is true
					if ((int)c == (int)Keys.Escape && cancelDropDown)
						return true;

					// In the editable styles, characters accepted by IsInputChar are raised here
					// as key events. An Escape while the list is open is not an input char, so it
					// falls to base preprocessing.
					if ( _comboStyle != ComboStyleEnum.DropdownList
						&& IsInputChar( c )
						&& m.Result == IntPtr.Zero
						)					// keydown is consumed by dropdown control and edit windows
					{
						return base.ProcessKeyMessage( ref m );
					}
			
					goto default;
				}
				default:
					return base.PreProcessMessage( ref m );
			}
		}

		#endregion

		#region ** re-handle event

		protected virtual void OnOpen( EventArgs e )
		{
			if ( this.Open != null )
				Open(this,e);
		}

		/// <summary>
		/// A handler that sets Cancel stops PerformDropDown before the popup is sized or shown.
		/// </summary>
		protected virtual void OnBeforeOpen( CancelEventArgs e )
		{
			if ( this.BeforeOpen != null )
				BeforeOpen( this, e );
		}

		protected virtual void OnClose( EventArgs e )
		{
			if ( this.Close != null )
				Close(this,e);
		}

		protected virtual void OnBorderStyleChanged( EventArgs e )
		{
			if ( this.BorderStyleChanged != null )
				BorderStyleChanged(this,e);
		}

		protected virtual void OnComboBoxStyleChanged( EventArgs e )
		{
			if ( this.ComboStyleChanged != null )
				ComboStyleChanged(this,e);
		}

		#endregion

		#region ** private methods

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated (e);
			// Runs AjustSize once the handle exists so the AutoSize height takes effect with the
			// real font.
			AjustSize();
		}

		// handle size change for:	SimpleCombo style
		//							AutoHeight
		protected override void OnLayout(LayoutEventArgs levent)
		{
			// When layout comes from a Size change of the content control, that control's height
			// is adopted as the content height. The ContentHeight setter ignores it under AutoSize
			// outside SimpleCombo. The rects are then rebuilt and the children placed in them.
			base.OnLayout (levent);
			SuspendLayout();
			if ( _contentControl != null
				&& levent.AffectedControl == (Control)_contentControl	// content control's Size changed
				&& levent.AffectedProperty == "Size"
				)
			{
				ContentHeight = _contentControl.Height;
			}
			UpdateLayoutRects();

			if ( _contentControl != null )
				_contentControl.Bounds = _contentRect;

			if ( _comboStyle == ComboStyleEnum.SimpleCombo && _dropDownControl != null )
			{
				// The SimpleCombo list sits under the content and gap and fills the rest of the
				// inner area. Example: Height 150, Fixed3D border 3, content 15, gap 2 puts it at
				// y = 3 + 15 + 2 = 20 with height 150 - 6 - 15 - 2 = 127 and width Width - 6.
				Rectangle rect = _contentRect;
				rect.Offset( 0, _contentRect.Height + _gapHeight );
				rect.Width = this.Width - BorderWidth*2;
				rect.Height = this.Height - BorderWidth*2 - _contentRect.Height - _gapHeight;
				_dropDownControl.Bounds = rect;
				_dropDownControl.Show();
			}
			Refresh();
			ResumeLayout(false);
		}

		private bool _processDialogKey = false;
		/// <summary>
		/// _processDialogKey stays true while base dialog-key processing runs, so a WM_SETFOCUS
		/// that arrives during it does not push focus into the content control (see WndProc). For
		/// one exact key combination, with the content visible, base processing is called an extra
		/// time before the call whose result is returned.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			_processDialogKey = true;
			if (keyData == (Keys.LButton | Keys.Back | Keys.Shift ) && 
				_contentControl != null && 
				_contentControl.Visible == true)
			{
				base.ProcessDialogKey(keyData);
			}
			bool processed = base.ProcessDialogKey(keyData);
			_processDialogKey = false;
			return processed;
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// Tab is an input key in the editable styles, so it reaches the content instead of
			// moving focus. Enter and Escape are input keys only in DropdownList right after Tab
			// or Escape closed the list. Every other key is an input key.
			switch ( keyData & Keys.KeyCode )
			{
				case Keys.Tab:
					return _comboStyle != ComboStyleEnum.DropdownList;
				case Keys.Enter:
				case Keys.Escape:
					return _comboStyle == ComboStyleEnum.DropdownList && cancelDropDown == true;
				default:
					return true;
			}
		}

		protected override bool IsInputChar(char charCode)
		{
			// An Escape character while the list is open is not an input char, so
			// PreProcessMessage sends it to base preprocessing and not to the character handlers.
			if ( (int)charCode == (int)Keys.Escape && DroppedDown )
				return  false;
			return true;
		}

		// consume all keyevents from dropdown control and send them back to us
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e );
			_OnKeyDown( e );
		}

		/// <summary>
		/// cancelDropDown is reset on every key. It becomes true only when an unhandled Tab or
		/// Escape closes an open non-simple list. Masking KeyData with 0xFFFF strips the modifiers,
		/// so Shift+Tab closes the list as well. Any other key assigns true to DroppedDown, which
		/// changes nothing because the list is already open.
		/// </summary>
		internal void _OnKeyDown( KeyEventArgs e )
		{
			cancelDropDown = false;

			if (_comboStyle == ComboStyleEnum.SimpleCombo || !DroppedDown || e.Handled )
				return;

			bool cancel = false;
			int code = (int)e.KeyData & 0xFFFF;
            if (code == (int)Keys.Tab)
			    cancel = true;
            if (code == (int)Keys.Escape)
                cancel = true;

			cancelDropDown = cancel;
			DroppedDown = !cancel;
		}
		#endregion
		
		#region ** mouse event related
		protected override void OnMouseEnter(EventArgs e)
		{
			// The hover bit is set only when the pointer enters over the button rect. This is
			// tested with the current cursor position, not with event coordinates.
			if	( IsButtonBounds())
			{
				ButtonStateEnum state = _buttonState;
				state |= ButtonStateEnum.Hover;
				ButtonState = state;
			}

			if ( _mouseEnterSent )
			{
				_mouseEnterSent = false;
				base.OnMouseEnter  (e);
			}

			UpdateContentCtrl();
		}

		/// <summary>
		/// In the Office styles the content back color comes from the renderer: one state while the
		/// combo is hovered or focused and another otherwise. All other styles use the Window
		/// color. The combo is invalidated so border and button follow the new state.
		/// </summary>
		internal virtual void UpdateContentCtrl()
		{
			if ( _contentControl == null )
				return;
			if ( this.IsOffice2007Style )
			{
				bool focused = IsHover() || Focused;
				_contentControl.BackColor = Renderer.GetTextBoxBackColor( (TxtState) ( focused ? 3 : 0 ) );
			}
			else
				_contentControl.BackColor = SystemColors.Window;
			this.Invalidate();
		}

		internal Color GetDefaultBackColor()
		{
			if ( IsOffice2007Style )
				return Renderer.GetTextBoxBackColor( TxtState.Inactive );

			return SystemColors.Window;
		}

		internal Color GetDefaultForeColor()
		{
			return SystemColors.WindowText;
		}

		/// <summary>
		/// In theme mode the border color comes from _themedBorderColor instead of the system frame
		/// color.
		/// </summary>
		internal Color GetDefaultBorderColor()
		{
			if ( _themeMode )
				return _themedBorderColor;
			return SystemColors.WindowFrame;
		}

		/// <summary>
		/// The hover bit is always cleared. Base MouseLeave is raised only when the cursor is
		/// really outside the client rect, since moving onto the content child also triggers a
		/// leave here.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			ButtonStateEnum state = _buttonState;
			state &= ~ButtonStateEnum.Hover;
			ButtonState = state;

			Point pt = Control.MousePosition;
			pt = this.PointToClient( pt );
			if (!this.ClientRectangle.Contains(pt))
			{
				_mouseEnterSent = true;
				base.OnMouseLeave (e);
			}

			UpdateContentCtrl();
		}

		/// <summary>
		/// Ignored in SimpleCombo, when disabled or read-only, and when IsParentProcessed says the
		/// parent handles the click. A left press outside the hit area, or any left press while the
		/// list is open, closes the list. A press inside it captures the mouse and opens the list.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

			if ( _comboStyle == ComboStyleEnum.SimpleCombo )
				return;

			if ( !this.Enabled || _readOnly )
				return;

			if ( IsParentProcessed() )
				return;

			// Handling button mousedown
			if ((e.Button & MouseButtons.Left ) != 0 )
			{
				Rectangle rectr = _buttonRect;

				if (	_contentControl == null || !_contentControl.Visible)
				{
					// With no visible content the whole strip of content and button is clickable.
					// Math.Min covers a right-to-left layout: content at x 21 width 97 and button
					// at x 2 width 18 give a rect from x 2 that is 115 wide.
					rectr = new Rectangle( Math.Min( _contentRect.Left, _buttonRect.Left ), _contentRect.Top, _contentRect.Width + _buttonRect.Width, _contentRect.Height );
				}

				if (!rectr.Contains( e.X, e.Y ) || DroppedDown)
				{
					if (DroppedDown)
						DroppedDown = false;
				}
				else
				{
					if ( _buttonRect.Contains( e.X, e.Y ))
						ButtonState = ButtonStateEnum.Pushed | ButtonStateEnum.Hover;

					// capture the mouse cursor so that we can respond to MouseUp, MouseMove events
					// even if the mouse is moved away from our combo.
					Capture = true;
					DroppedDown = true;
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Pushed and hover are cleared only when a left release lands on the button. While the
			// list is open, capture is then handed to the dropdown control.
			base.OnMouseUp (e);

			if ( _comboStyle == ComboStyleEnum.SimpleCombo )
				return;

			if ( !Enabled || _readOnly )
				return;

			if ( IsParentProcessed() )
				return;

			if ( ( e.Button & MouseButtons.Left ) != 0  && _buttonRect.Contains( e.X, e.Y ))
			{
				ButtonStateEnum state = _buttonState;
				state &= ~ButtonStateEnum.Pushed;
				state &= ~ButtonStateEnum.Hover;
				ButtonState = state;
			}

			// release the lock on mouse events by the dropdown control
			if (DroppedDown && DropDownControl != null )
				DropDownControl.Capture = true;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Any move counts as being inside, so the next MouseEnter is not passed to base.
			_mouseEnterSent = false;
			base.OnMouseMove (e);

			if ( _comboStyle == ComboStyleEnum.SimpleCombo )
				return;

			if ( !Enabled || _readOnly )
				return;

			bool	isHover = IsButtonBounds();
			ButtonStateEnum	state = _buttonState;

			if ( isHover )
				state |= ButtonStateEnum.Hover;
			else
				state &= ~ButtonStateEnum.Hover;	

			// While the mouse is captured after a press on the button, dragging off the button
			// clears Pushed and dragging back sets it again. Once the pointer enters the open
			// list's client area, capture moves to the list control.
			if ( Capture )
			{
				if (( e.Button & MouseButtons.Left ) != 0 )
				{
					if (isHover)
						state |= ButtonStateEnum.Pushed;
					else
						state &= ~ButtonStateEnum.Pushed;
				}
				ButtonState = state;

				Control dropDownCtrl = DropDownControl;
				if	( dropDownCtrl != null && _comboStyle != ComboStyleEnum.SimpleCombo && DroppedDown )
				{
					// put cursor over the dropdown control when pressing mouse button
					Point scrPt = PointToScreen( new Point(e.X, e.Y) );
					Point pt = dropDownCtrl.PointToClient( scrPt );
					if	(	dropDownCtrl.ClientRectangle.Contains( pt ) )
						dropDownCtrl.Capture = true;
				}
			}
			else
			{
				ButtonState = state;
			}

			UpdateContentCtrl();
		}

		/// <summary>
		/// The themed painting paths are used only when FlatStyle is System and the theme API
		/// reports it is available.
		/// </summary>
		internal bool XpTheme { get{ return _flatStyle == FlatModeEnum.System && C1XpTheme.Available; } }
		#endregion

		#region ** open/close dropdown
		// Even if the combobox is not a container, it should behave like a container in a sense that
		// controls on dropdown control container should be able to gain a focus.
		internal bool _droppingDown = false;
		/// <summary>
		/// DefaultPosition is treated as RightDown, and RightToLeft.Yes mirrors left and right. The
		/// Down styles open below, flip above if the bottom would pass the screen's working area,
		/// and go back below if above would pass the top. The Up styles do the reverse. The result
		/// is converted to screen coordinates and clamped horizontally into the working area.
		/// </summary>
		protected virtual Point GetPopupLocation()
		{
			Control dropDownControl = DropDownControl;
			if ( dropDownControl == null )
				return Point.Empty;

			// handle the RightToLeft settings first
			DropdownPositionEnum posStyle = _dropdownPosition;

			if (posStyle == DropdownPositionEnum.DefaultPosition)
				posStyle = DropdownPositionEnum.RightDown;
		
			if (RightToLeft == RightToLeft.Yes)
			{
				switch (posStyle)
				{
					case DropdownPositionEnum.RightDown:
						posStyle = DropdownPositionEnum.LeftDown;
						break;
					case DropdownPositionEnum.RightUp:
						posStyle = DropdownPositionEnum.LeftUp;
						break;
					case DropdownPositionEnum.LeftDown:
						posStyle = DropdownPositionEnum.RightDown;
						break;
					case DropdownPositionEnum.LeftUp:
						posStyle = DropdownPositionEnum.RightUp;
						break;
				}
			}
			// make sure that the dropdown list window doesn't go outside of screen

			Rectangle rectScreen = Screen.GetWorkingArea( this );

			Point ptLocation = Point.Empty;
			if (posStyle == DropdownPositionEnum.RightDown ||
				posStyle == DropdownPositionEnum.LeftDown)
			{
				ptLocation = new Point( 0, this.Height + GapHeight );

				if( this.PointToScreen( ptLocation ).Y + dropDownControl.Height > rectScreen.Bottom )
				{
					ptLocation = Point.Empty;
					ptLocation.Offset( 0, - ( dropDownControl.Height + GapHeight ) );

					if( this.PointToScreen( ptLocation ).Y < rectScreen.Top )
					{
						ptLocation = new Point( 0, this.Height + GapHeight);
					}
				}

				if ( posStyle == DropdownPositionEnum.RightDown )
					ptLocation.Offset( this.Width - dropDownControl.Width, 0 );
					
			}
			else
			{
				ptLocation = new Point( 0, - ( dropDownControl.Height + GapHeight ) );
				if( this.PointToScreen( ptLocation ).Y < rectScreen.Top )
				{
					ptLocation = new Point( 0, this.Height + GapHeight );

					if( this.PointToScreen( ptLocation ).Y + dropDownControl.Height > rectScreen.Bottom )
					{
						ptLocation = new Point( 0, - ( dropDownControl.Height + GapHeight ) );
					}
				}

				if ( posStyle == DropdownPositionEnum.RightUp )
					ptLocation.Offset( this.Width - dropDownControl.Width, 0 );
			}

			ptLocation = PointToScreen( ptLocation );
			if	( ptLocation.X + dropDownControl.Width > rectScreen.Right )
				ptLocation.X = rectScreen.Right - dropDownControl.Width;

			if	( ptLocation.X < rectScreen.Left )
				ptLocation.X = rectScreen.Left;

			return ptLocation;
		}

		/// <summary>
		/// Does nothing unless a popup with a dropdown control exists and the list is closed. A
		/// disposed popup is replaced by a new one wrapping the same control, and the old one
		/// releases it. After BeforeOpen, the control is sized from GetDropDownWidth and
		/// DropDownHeight and shown at GetPopupLocation, and then focus moves and Open is raised.
		/// </summary>
		protected virtual void PerformDropDown()
		{
			if	(	_dropDownContainer != null && 
				_dropDownContainer.DropDownControl != null && 
				!DroppedDown )
			{
				if (_dropDownContainer.IsDisposed)
				{
					DropDownContainer oldContainer = _dropDownContainer;
					_dropDownContainer = new DropDownContainer( this, this.DropDownControl );
					_dropDownContainer.Size = this.DropDownControl.Size;

					oldContainer.DropDownControl = null;

				}
				// include event BeforeOpen et. al.
				CancelEventArgs ce = new CancelEventArgs(false);
				this.OnBeforeOpen( ce );
				if (ce.Cancel)
					return;

				_dropDownContainer.DropDownControl.Width = GetDropDownWidth();
				_dropDownContainer.DropDownControl.Height = this.DropDownHeight;
				_dropDownContainer.ShowDropDown( GetPopupLocation() );
				// Setting GWL_HWNDPARENT makes this combo's window the owner of the popup window.
				Win32.SetWindowLong( _dropDownContainer.Handle, Win32.GWL_HWNDPARENT , this.Handle );
				_droppedDown = true;
				// _droppingDown is true only while focus moves and Open handlers run, then cleared
				// below.
				_droppingDown = true;
			
				if ( ComboStyle != ComboStyleEnum.DropdownList )
				{
					if ( _contentControl != null )
						_contentControl.Focus();
				}
				else
				{
					this.Focus();
				}

				OnOpen(EventArgs.Empty);
				Invalidate();
				_droppingDown = false;
			}
		}

		/// <summary>
		/// Releases mouse capture on the dropdown control and on this control before hiding the
		/// popup, so later clicks go to their normal targets, then raises Close. Does nothing if
		/// the list is not open.
		/// </summary>
		protected virtual void PerformCloseUp() 
		{
			if	(	_dropDownContainer != null && 
				_dropDownContainer.DropDownControl != null && 
				DroppedDown )
			{ 
				if ( _dropDownContainer.DropDownControl.Capture )
					_dropDownContainer.DropDownControl.Capture = false;

				if (Capture)
					Capture = false;

				_droppedDown = false;
				_dropDownContainer.Hide();

				OnClose(EventArgs.Empty);		
				Invalidate();
			}
		}
		#endregion

		#region ** painting
		private void DrawComboBorder( Graphics g )
		{
			// The Office styles draw a renderer border in hover or inactive state. FixedSingle
			// uses the hot color while hovered or focused. Fixed3D draws a themed edit border when
			// themes apply, adding a sunken outer frame and an edit border around only the content
			// in SimpleCombo, and a plain sunken border otherwise. None draws nothing.
			if ( IsOffice2007Style )
			{
				TxtState state2007 = TxtState.Inactive;
				if ( IsHover() )
					state2007 = TxtState.Hover;
				Renderer.DrawComboBoxBorder( g, ClientRectangle, state2007 );

				return;
			}

			if ( _borderStyle == BorderStyle.FixedSingle )
			{
				Color color = IsHover() || Focused ? _borderHotColor : _borderColor;
				ControlPaint.DrawBorder( g, ClientRectangle, color, ButtonBorderStyle.Solid );
			}
			else if ( _borderStyle == BorderStyle.Fixed3D )
			{
				if (XpTheme)
				{
					bool disabled = ( !this.Enabled || this._readOnly );

					if ( _comboStyle == ComboStyleEnum.SimpleCombo )
					{
						ControlPaint.DrawBorder3D( g, ClientRectangle, Border3DStyle.Sunken );
						_theme.DrawEditBorder( g, _contentRect, !disabled );
					}
					else
					{
						_theme.DrawEditBorder( g, ClientRectangle, !disabled );
					}
				}
				else
				{
					ControlPaint.DrawBorder3D( g, ClientRectangle, Border3DStyle.Sunken );
				}
			}
		}

		#region ** linking state

		private bool IsButtonBounds()
		{
			// Hit testing uses the live cursor position, so it works from handlers that have no
			// usable coordinates.
			if ( _comboStyle == ComboStyleEnum.SimpleCombo )
				return false;

			Point pt = Control.MousePosition;
			pt = this.PointToClient( pt );
			return _buttonRect.Contains( pt );
		}

		internal bool IsHover()
		{
			if ( _comboStyle == ComboStyleEnum.SimpleCombo )
				return false;

			Point pt = Control.MousePosition;
			pt = this.PointToClient( pt );
			// Hover requires no mouse button held, so pressing and dragging inside the control
			// does not count as hover.
			return this.ClientRectangle.Contains( pt ) && Control.MouseButtons == MouseButtons.None;
			
		}

		private bool HasFocus()
		{
			// True when the container's active control is this combo or its content control.
			IContainerControl ct = this.GetContainerControl();
			if (ct != null && ct.ActiveControl != null)
			{
				if( ct.ActiveControl == _contentControl || ct.ActiveControl == this )
				{
					return true;
				}
			}
			return false;
		}
		#endregion

		internal Rectangle GetButtonRect()
		{
			if ( _comboStyle == ComboStyleEnum.SimpleCombo )
			{
				return Rectangle.Empty;
			}

			return _buttonRect;
		}

		internal Rectangle GetContentRect()
		{
			return	_contentRect;
		}

		private void DrawButton( Graphics g )
		{
			if ( _comboStyle == ComboStyleEnum.SimpleCombo )
				return;

			if ( _buttonRect.Width <= 0 || _buttonRect.Height <= 0 )
				return;

			ButtonStateEnum state = _buttonState;
			if (!Enabled)
				state |= ButtonStateEnum.Inactive;
			// Flat style never shows hover. A disabled control adds the Inactive bit that the
			// themed path maps to Disabled.
			if ( _flatStyle == FlatModeEnum.Flat )
				state &= ~ButtonStateEnum.Hover;

			if ( IsOffice2007Style )
			{
				Rectangle rect = _buttonRect;
				rect.Inflate( 1, 2 );
				rect.Offset( RightToLeft == RightToLeft.Yes ? -1 : 1, 0 );

				// Read-only always gets the plain window fill and inactive arrow. Otherwise the
				// plain look is used only when the combo is neither hovered nor focused. The rect
				// grows by 1 and 2 pixels and shifts 1 pixel toward the outer edge.
				if ( !IsHover() && !HasFocus() || _readOnly )
				{
					g.FillRectangle( SystemBrushes.Window, _buttonRect );
					Renderer.DrawButtonArrow( g, rect, true, BtnState.InActive );
				}
				else
				{
					BtnState state2007 = BtnState.InActive; ;

					// Later tests win, so the precedence is Hover, then Pushed, then DroppedDown.
					if ( (state & ButtonStateEnum.Hover) != 0)
						state2007 = BtnState.Hover;

					if ( (state & ButtonStateEnum.Pushed) != 0)
						state2007 = BtnState.Pressed;

					if ( DroppedDown )
						state2007 = BtnState.DroppedDown;

					Renderer.DrawComboBoxButton( g, rect, state2007);
				}

				return;
			}

			if ( XpTheme )
			{
				// Disabled outranks everything, and Pressed outranks Hot.
				ThemeStateEnum themeState = ThemeStateEnum.Normal;
				if ( (state & ButtonStateEnum.Inactive) > 0 )
					themeState = ThemeStateEnum.Disabled;
				else
				{
					if ( (state & ButtonStateEnum.Hover) > 0 )
						themeState = ThemeStateEnum.Hot;

					if ( (state & ButtonStateEnum.Pushed) > 0 )
						themeState = ThemeStateEnum.Pressed;
				}
				
				int bw = BorderWidth;
				Rectangle rcThemeButton = _buttonRect;
				// With the 3-pixel Fixed3D border the themed button grows one pixel above and
				// below.
				if ( bw>1 )
					rcThemeButton.Inflate( 0, 1 );
				_theme.DrawComboButton( g, rcThemeButton, themeState );
			}
			else
			{
				ColorScheme	buttonColorScheme;
				// Outside theme mode a default ColorScheme is used. In theme mode the button's
				// fore, back and border colors are passed in.
				if ( !_themeMode )
					buttonColorScheme = new ColorScheme();
				else
					buttonColorScheme = new ColorScheme(  _buttonForeColor, 
						_buttonBackColor, 
						_buttonBorderColor );

				ArrowButtonPainter.DrawArrowButton( g, _flatStyle, _buttonRect, state, buttonColorScheme );
			}
		}

		// draw blind for simple mode editing control
		private void DrawBlind( Graphics g )
		{
			// Paints the gap strip between content and list in SimpleCombo with the parent's back
			// color. It needs a parent to read that color from.
			if ( _comboStyle != ComboStyleEnum.SimpleCombo )
				return;
			if ( _controlRect.Width <= 0 || _controlRect.Height <= 0 )
				return;

			// Alter the painting of the blind for DDL-simple ComboBoxc style, to have color of parent, instead of always default color.
			System.Drawing.SolidBrush brush = new SolidBrush(this.Parent.BackColor);
			g.FillRectangle(brush, _controlRect);
			brush.Dispose();
		}

		internal virtual void OnPaintContent( Graphics graphics, Rectangle rect, bool focused )
		{
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			// The background is cleared first, to the content's back color or to the Control color
			// when disabled or read-only. Blind, border, button and the content hook then paint on
			// top in that order.
			base.OnPaint (e);
			if ( _contentControl != null )
			{
				Color selBackColor = _contentControl.BackColor;
				if	( !Enabled || _readOnly )
					selBackColor = Color.FromKnownColor( KnownColor.Control );
				e.Graphics.Clear( selBackColor );
			}
			else
			{
				e.Graphics.Clear( Enabled ? Color.FromKnownColor( KnownColor.Window )
					: Color.FromKnownColor( KnownColor.Control )  );
			}

			DrawBlind( e.Graphics );
			DrawComboBorder( e.Graphics );
			DrawButton( e.Graphics );
			OnPaintContent( e.Graphics, _contentRect, Focused );
		}

		#region ** misc

		protected override void OnRightToLeftChanged(EventArgs e)
		{
			base.OnRightToLeftChanged (e);
			PerformLayout();
		}

		private int BorderWidth
		{
			// Pixel inset per side for each border style, used by layout, AjustSize and
			// SetBoundsCore.
			get
			{
				switch ( BorderStyle )
				{
					case BorderStyle.FixedSingle:
						return 2;
					case BorderStyle.Fixed3D:
						return 3;
					default:
						return 0;
				}
			}
		}

		// caculate layout of button and edit parts
		void UpdateLayoutRects()
		{
			// content part
			int bw = BorderWidth;
			_contentRect = this.ClientRectangle;
			_contentRect.Inflate( -bw, -bw);
			_contentRect.Height = _contentHeight;

			// button part
			_buttonRect = _contentRect;
			_buttonRect.Inflate( 1, 1 );
			_buttonRect.Width = ButtonWidth;

			// blind part
			_controlRect = _contentRect;
			_controlRect.Offset( 0, _contentRect.Height );
			_controlRect.Height = _gapHeight;
			if ( _comboStyle == ComboStyleEnum.SimpleCombo)
			{
				_buttonRect = Rectangle.Empty;
			}
			else
			{
				_contentRect.Width -= ButtonWidth;
			}

			if ( this.RightToLeft == RightToLeft.Yes )
			{
				_contentRect.Offset( _buttonRect.Width, 0 );
				_buttonRect.Location = new Point(bw-1, bw-1);
			}
			else
			{
				_buttonRect.Location = new Point( ClientRectangle.Width - ButtonWidth - bw+1, bw-1);
			}
		}

		private ButtonStateEnum ButtonState
		{
			get
			{
				return _buttonState;
			}
			set
			{
				// Repaints only on a real change and only when a button exists, so SimpleCombo
				// does not repaint on mouse moves.
				if ( value != _buttonState )
				{
					_buttonState = value;
					if ( !_buttonRect.IsEmpty)
						Invalidate();
				}
			}
		}

		internal virtual int GetDropDownWidth()
		{
			// Zero means the popup matches the combo's width.
			if (_dropDownWidth == 0) return Width;
			return _dropDownWidth;
		}

		#endregion

		/// <summary>
		/// Example: content 15 with Fixed3D gives 15 + 6 = 21, the default height. In SimpleCombo a
		/// 100-pixel list and a gap of 2 make it 123.
		/// </summary>
		internal void AjustSize()
		{
			// compute height according to content control and border
			int desiredHeight = ContentHeight + BorderWidth*2;

			if ( _comboStyle == ComboStyleEnum.SimpleCombo && _dropDownControl != null )
			{
				desiredHeight += _dropDownControl.Height;
				desiredHeight += _gapHeight;
			}
			Height = desiredHeight;
		}

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			// Outside SimpleCombo, any call that sets the height, or a call with None, ties height
			// to content: AutoSize forces ContentHeight plus the borders, and otherwise the
			// content height follows. Example: AutoSize off, height 30, Fixed3D gives a content
			// height of 24. A full bounds change then triggers layout directly.
			if ( _comboStyle != ComboStyleEnum.SimpleCombo
				&& ( BoundsSpecified.Height == ( specified & BoundsSpecified.Height ) ||
				(specified == BoundsSpecified.None ) ) ) // .NET WinForm designer uses None for all dimensions 
			{
				if ( this._autoSize )
				{
					height = ContentHeight + BorderWidth*2;
				}
				else
				{
					_contentHeight = height - BorderWidth*2;
				}
			}
			base.SetBoundsCore (x, y, width, height, specified );
			if (specified == BoundsSpecified.All)
				OnLayout( new LayoutEventArgs( this, "Size" ) );
		}

		#endregion

		#region ** contentControl subclass

		/// <summary>
		/// Outside design mode the new content window is subclassed with this combo as its message
		/// handler. With RightToLeft.Yes it also gets 2-pixel inner margins.
		/// </summary>
		private void contentHandleCreated(object sender, System.EventArgs e)
		{
			if (!this.DesignMode)
			{
				// start subclassing
				_subclasser.Subclass(((Control)sender).Handle, this);

				if (this.RightToLeft == RightToLeft.Yes)
				{
					ExtraMargin.Set((Control)sender, 2);
				}
			}
		}

		private void contentHandleDestroyed(object sender, System.EventArgs e)
		{
			if (!this.DesignMode)
			{
				// stop subclassing
				_subclasser.UnSubclass();
			}
		}

		// _justMDown test is for Enter event filterring
		private bool	_justMDown = false;


		/// <summary>
		/// The message coordinates are in the content's client space and are mapped through screen
		/// coordinates into this control's client space. A right press also shows the
		/// ContextMenuStrip, which is the content's menu when content exists.
		/// </summary>
		private void HandleMouseDown( ref Message m, MouseButtons button, int clicks)
		{
			// re-compute back position
			int X = Win32.GET_X_LPARAM(m.LParam) ;
			int Y = Win32.GET_Y_LPARAM(m.LParam);
			Point pt = new Point(X,Y);

			// get screen position and translate into self-client
			Point screenPt = this._contentControl.PointToScreen(pt);
			Point myPt = this.PointToClient( screenPt );

			if (clicks == 1)
			{
				OnMouseDown( new MouseEventArgs( button, clicks, myPt.X, myPt.Y, 0));
			}

			if (button == MouseButtons.Right && this.ContextMenuStrip != null)
			{
				this.ContextMenuStrip.Show(this, myPt);
			}

			_justMDown = false;
			if ( clicks == 2 && this.GetStyle( ControlStyles.StandardDoubleClick ))
			{
				this.OnDoubleClick(EventArgs.Empty);
				_justMDown = true;
			}
		}

		/// <summary>
		/// Click is raised only for a release inside the client area that does not end a
		/// double-click. MouseUp is always replayed, with a click count of 0.
		/// </summary>
		private void HandleMouseUp(ref Message m, MouseButtons button)
		{
			// re-compute back position
			int X = Win32.GET_X_LPARAM(m.LParam) ;
			int Y = Win32.GET_Y_LPARAM(m.LParam);
			Point pt = new Point(X,Y);

			// get screen position and translate into self-client
			Point screenPt = this._contentControl.PointToScreen(pt);
			Point myPt = this.PointToClient( screenPt );

			if( this.GetStyle( ControlStyles.StandardClick ) )
			{
				if( ClientRectangle.Contains( myPt ) && !_justMDown )
				{
					this.OnClick(EventArgs.Empty);
				}
			}
			this.OnMouseUp( new MouseEventArgs(button, 0, myPt.X, myPt.Y, 0 ));
		}

		private void HandleMouseHover( ref Message m )
		{
			OnMouseHover( EventArgs.Empty );
		}

		/// <summary>
		/// The current mouse buttons are passed with the move, so a drag that started on the button
		/// keeps its Pushed state in OnMouseMove.
		/// </summary>
		private void HandleMouseMove( ref Message m )
		{
			int X = Win32.GET_X_LPARAM(m.LParam) ;
			int Y = Win32.GET_Y_LPARAM(m.LParam);
			Point pt = new Point(X,Y);

			// get screen position and translate into self-client
			Point screenPt = this._contentControl.PointToScreen(pt);
			Point myPt = this.PointToClient( screenPt );

			OnMouseMove(new MouseEventArgs(MouseButtons, 0, myPt.X, myPt.Y, 0));
		}

		/// <summary>
		/// The short casts sign-extend the packed values, so a backward wheel turn stays negative.
		/// While the list is open the delta is multiplied by the scroll-lines setting: 120 with 3
		/// lines becomes 360.
		/// </summary>
		private void HandleMouseWheel( ref Message m )
		{
			if ( allowMouseWheel )
			{
				int X = (short)Win32.GET_X_LPARAM(m.LParam) ;
				int Y = (short)Win32.GET_Y_LPARAM(m.LParam);
				int delta = (short)Win32.GET_WHEEL_DELTA_WPARAM(m.WParam);
				if (_droppedDown) delta *= SystemInformation.MouseWheelScrollLines;
				Point pt = new Point(X,Y);

				// get screen position and translate into self-client
				Point screenPt = this._contentControl.PointToScreen(pt);
				Point myPt = this.PointToClient( screenPt );

				OnMouseWheel(new HandledMouseEventArgs(MouseButtons, 0, myPt.X, myPt.Y, delta));
			}
		}

		/// <summary>
		/// Depth-first search of the control and all its descendants for a created window with the
		/// given handle.
		/// </summary>
		private bool IsTargetFocused( Control parentCtrl, IntPtr handle )
		{
			if ( parentCtrl.IsHandleCreated && parentCtrl.Handle == handle )
				return true;
			
			foreach ( Control ctrl in parentCtrl.Controls )
			{
				if ( IsTargetFocused( ctrl, handle ) == true)
					return true;
			}
			return false;
		}

		/// <summary>
		/// For focus messages, WParam is the window that is losing or gaining focus. When that
		/// window is this combo, the content, the popup or the dropdown, focus is only moving
		/// between parts of the combo and is ignored.
		/// </summary>
		internal virtual bool _InternalFocus( IntPtr handle )
		{
			if (handle == Handle)
				return true;

			if ( _contentControl != null && IsTargetFocused( _contentControl, handle ) )
				return true;
			if ( _dropDownContainer != null && IsTargetFocused( _dropDownContainer, handle ) )
				return true;
			if ( _dropDownControl != null && IsTargetFocused( _dropDownControl, handle ) )
				return true;

			return false;
		}

		private void HandleSetFocus( ref Message m )
		{
			// GotFocus is raised only when focus arrives from outside the combo and
			// IsParentProcessed allows it.
			if ( _InternalFocus( m.WParam ))
				return;

			if ( !IsParentProcessed() )
				OnGotFocus( EventArgs.Empty );
		}

		private void HandleLostFocus( ref Message m )
		{
			// When focus leaves to a window outside the combo, an open list closes, the button
			// drops its pushed and hover state, and LostFocus is raised.
			if ( _InternalFocus( m.WParam ))
				return;

			if ( this._comboStyle != ComboStyleEnum.SimpleCombo )
			{
				if ( DroppedDown )
				{	
					DroppedDown = false;

					ButtonStateEnum state = _buttonState;
					state &= ~ButtonStateEnum.Pushed;
					state &= ~ButtonStateEnum.Hover;
					ButtonState = state;
				}
			}

			OnLostFocus( EventArgs.Empty );
			UpdateContentCtrl();
		}

		private bool IsParentProcessed()
		{
			return IsParentProcessed( false );
		}

		/// <summary>
		/// Design mode always returns false. When asigned is true, CausesValidation on this control
		/// also returns true, as does CausesValidation on the content. Otherwise the result is
		/// false only while the container's active control is this combo or its content.
		/// </summary>
		private bool IsParentProcessed( bool asigned )
		{
			if ( this.DesignMode )
				return false;

			// when NOT assigned, follow the CausesValidation of the One
			// when assigned, follow both self and the One
			if ( ( asigned ? CausesValidation : false )  || (_contentControl != null && _contentControl.CausesValidation) )
				return true;

			IContainerControl ct = this.GetContainerControl();
			if (ct != null && ct.ActiveControl != null)
			{
				if(	ct.ActiveControl == _contentControl || ct.ActiveControl == this )
				{
					return false;
				}
			}

			return true;
		}		
		#endregion

		#region ** WndProc

		/// <summary>
		/// On WM_SETFOCUS the content hook paints focused, and in the editable styles focus moves
		/// on to the content unless a dialog key is being processed. On WM_KILLFOCUS the hook
		/// paints unfocused and an open list closes when focus leaves the combo. Clipboard and undo
		/// messages are sent on to the content window with zero parameters and then still reach
		/// base processing. An allowed wheel message is consumed here.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			Graphics g = null;
			switch (m.Msg)
			{
				case Win32.WM_SETFOCUS:
					g = Graphics.FromHwnd( Handle );
					OnPaintContent( g, _contentRect, true);
					g.Dispose();

					// set focus to the content control
					if ( _comboStyle != ComboStyleEnum.DropdownList )
					{
						if ( _contentControl != null && !_processDialogKey )
							_contentControl.Focus();
					}
					if ( IsParentProcessed() )
						return;
					if ( _InternalFocus( m.WParam ) )
						return;
					break;
				case Win32.WM_KILLFOCUS:
					g = Graphics.FromHwnd( Handle );
					OnPaintContent( g, _contentRect, false);
					g.Dispose();
					if ( _InternalFocus( m.WParam ) )
						return;
					if ( this._comboStyle != ComboStyleEnum.SimpleCombo && DroppedDown )
						DroppedDown = false;
					break;

				case Win32.WM_CUT:
				case Win32.WM_COPY:
				case Win32.WM_PASTE:
				case Win32.WM_CLEAR:
				case Win32.WM_UNDO:
					if (_contentControl != null && _contentControl.IsHandleCreated)
					{
						// forward clipboard and undo commands to the content control
						Win32.SendMessage(_contentControl.Handle, m.Msg, IntPtr.Zero, IntPtr.Zero);
						break;
					}
					break;

                case Win32.WM_MOUSEWHEEL:
					if (allowMouseWheel)
					{
						HandleMouseWheel(ref m);
						return;
					}
					break;
			}
			base.WndProc( ref m );
		}
		#endregion

		internal bool IsDesignMode
		{
			get { return this.DesignMode; }
		}

		internal object GetService(Type service)
		{
			return base.GetService(service);
		}

		/// <summary>
		/// Wraps the Win32 EM_SETMARGINS message so the inner left and right margins of an edit
		/// window can be set.
		/// </summary>
		static class ExtraMargin
		{
			[System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SendMessage", CharSet = System.Runtime.InteropServices.CharSet.Unicode)] 
			public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam); 

			private const int EM_SETMARGINS = 0xD3; 
			private const int EC_LEFTMARGIN = 0x1;
			private const int EC_RIGHTMARGIN = 0x2;

			/// <summary>
			/// Set general right and left inner margins
			/// </summary> 
			/// <param name="control">The edit control</param>
			/// <param name="value">number of margin pixels at this point</param>
			public static void Set(Control control, int value)
			{
				// The lParam carries the left margin in its low word and the right margin in its
				// high word, so a value of 2 packs as 0x20002.
				SendMessage(control.Handle, EM_SETMARGINS, (IntPtr)( EC_LEFTMARGIN | EC_RIGHTMARGIN ), (IntPtr) ( value << 16 | value )); 
			}
		}
	}
	#endregion
}
