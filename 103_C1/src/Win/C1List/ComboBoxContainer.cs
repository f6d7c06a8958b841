/*
 * Builds a combo box from two hosted controls: a content control that fills the edit strip, and a
 * list that either sits below it as a child (SimpleCombo) or appears in a popup DropDownContainer.
 * CalcSize splits the client area into content, button and gap rectangles, and OnLayout and
 * OnPaint use them. Once the content control's handle exists it is subclassed, and its mouse,
 * wheel and focus messages come back through HandleMsg, converted to container coordinates.
 * Clicks, keys and focus loss set DroppedDown, which calls PerformDropDown or PerformCloseUp;
 * those raise BeforeOpen, Open and Close. Size, style and visual-style setters all feed back into
 * CalcSize and AjustSize.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using C1.Util.Localization;
using C1.Win.C1List.Util;
using C1.Win.VisualStyles;
using C1.Util;

namespace C1.Win.C1List
{
    /// <summary>
    /// Hidden from the toolbox; implements IMsgHandler because the subclasser is given this
    /// instance as the handler of the content control's messages.
    /// </summary>
    [ToolboxItem(false)]
	public class ComboBoxContainer : Control, IMsgHandler
	{
		/// <summary>
		/// Stored button width, defaulting to the system vertical scroll bar width plus one;
		/// ButtonWidth ignores it and returns 14 under the Office styles.
		/// </summary>
		private int					_buttonWidth            = SystemInformation.VerticalScrollBarWidth + 1;	
		private bool				_bAutoSize				= true;
		/// <summary>
		/// Drives BorderWidth (FixedSingle 2, Fixed3D 3, otherwise 0), which insets every rectangle
		/// and adds twice its value to computed heights.
		/// </summary>
		private BorderStyle			_borderStyle			= BorderStyle.Fixed3D;
		private string				_toolTipText			= string.Empty;

		private FlatModeEnum		_flatMode				= FlatModeEnum.System;
		/// <summary>
		/// Pixels between the content strip and the embedded list in SimpleCombo; GetPopupLocation
		/// also uses it as the vertical distance between the control and the popup.
		/// </summary>
		private int 				_gapHeight				= 2;	
		/// <summary>
		/// Only read; PerformDropDown applies it as the list height each time the popup opens.
		/// </summary>
		private int					_dropDownHeight			= 100;	
		/// <summary>
		/// Height of the content strip. Under AutoSize the ContentHeight getter recomputes it from
		/// the content font; otherwise SetBoundsCore derives it from the requested control height.
		/// </summary>
		private int					_contentHeight			= 15;

		/// <summary>
		/// Rebuilt by CalcSize on every layout, in client coordinates; painting, mouse hit tests
		/// and child placement all read these three rectangles.
		/// </summary>
		private Rectangle			_rectButton				= Rectangle.Empty;
		private Rectangle			_rectContent			= Rectangle.Empty;
		private Rectangle			_rectGap				= Rectangle.Empty;

		/// <summary>
		/// Used only by classic (non-themed, non-Office) button painting, and only when _themeMode
		/// is set.
		/// </summary>
		internal Color				_buttonBackColor		= SystemColors.Control;
		internal Color				_buttonForeColor		= SystemColors.ControlText;

		/// <summary>
		/// Set only in SimpleCombo, where the list is a direct child; in the popup styles it stays
		/// null and the list belongs to _dropDownContainer.
		/// </summary>
		private Control				_dropDownCtrl;
		internal DropDownContainer	_dropDownContainer;
		private ComboStyleEnum		_comboStyle;
		/// <summary>
		/// Written by PerformDropDown and PerformCloseUp, or directly by the DroppedDown setter in
		/// SimpleCombo.
		/// </summary>
		private bool				_droppedDown;
		private ButtonStateEnum		_buttonState;
		internal C1XpTheme			_theme;
		internal bool				_themeMode;
		private System.Windows.Forms.ToolTip _toolTip;

		/// <summary>
		/// Win32 message ids: WndProc drops WM_HELP and forwards the five edit commands to the
		/// content control's window.
		/// </summary>
		private const int WM_HELP	= 0x0053;
		private const int WM_CUT	= 0x0300;
		private const int WM_COPY	= 0x0301;
		private const int WM_PASTE	= 0x0302;
		private const int WM_CLEAR	= 0x0303;
		private const int WM_UNDO	= 0x0304;

		#region Events

		/// <summary>
		/// Raised by PerformDropDown before the popup is sized and shown; setting Cancel keeps the
		/// list closed and Open is not raised.
		/// </summary>
		[C1Description("Fires before the list is dropped down.")]
		public event System.ComponentModel.CancelEventHandler BeforeOpen;

		[C1Description("Fires when the user opens the list portion of the control by clicking the dropdown button or by pressing ALT + DOWN ARROW while the control is closed.")]
		public event OpenEventHandler Open;

		[C1Description("Fires when the user closes the list portion of the control by clicking the dropdown button or by pressing ALT + Down Arrow while the control is open.")]
		public event CloseEventHandler Close;

		[C1Description("Fires when the user changes the ComboStyle property.")]
		public event EventHandler ComboStyleChanged;

		[C1Description("Fires when BorderStyle property is changed.")]
		public event EventHandler BorderStyleChanged;

		#endregion

		/// <summary>
		/// Standard click and double-click styles let WmMouseDown and WmMouseUp raise Click and
		/// DoubleClick themselves. Double buffering matters because OnPaint clears the whole
		/// surface before drawing. The subclasser must exist before any content control is
		/// attached, since ContentCtrl_OnHandleCreated uses it.
		/// </summary>
		public ComboBoxContainer() 
		{ 
			SetStyle(ControlStyles.StandardClick,		true);
			SetStyle(ControlStyles.StandardDoubleClick,	true);
			SetStyle(ControlStyles.UserMouse,			true);
			SetStyle(ControlStyles.DoubleBuffer,		true);

			_cSubclasser = new Subclasser();
			_dropDownContainer = new DropDownContainer(this);
			C1XpTheme.Create(this, ref _theme);
		}

		/// <summary>
		/// Sets the content control first, then the list. The list is routed into the popup or
		/// embedded as a child according to ComboStyle at this moment; changing ComboStyle later
		/// moves it.
		/// </summary>
		public ComboBoxContainer( Control contentCtrl, Control dropDownCtrl ) : this()
		{
			ContentControl = contentCtrl;
			DropDownControl = dropDownCtrl;
		}

		/// <summary>
		/// Closes the popup and removes the children before base disposal, and swallows any
		/// exception from those steps. The subclasser and theme are released after the try block,
		/// so they are released even if that part throws.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			try
			{
				if (_dropDownContainer != null)
					_dropDownContainer.Close();
				Controls.Clear();
				base.Dispose( disposing );
			}
			catch{}
			_cSubclasser.Dispose();
			if (_theme != null)
				_theme.Close();
		}

		/// <summary>
		/// Only keyboard messages are passed to PreProcessMessage, whose result says whether the
		/// message was consumed; every other message is reported as not handled.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool PrefilterMsg(ref Message m) 
		{ 
			switch (m.Msg) 
			{
				case NativeMethods.WM_KEYFIRST:
				case NativeMethods.WM_KEYUP:
				case NativeMethods.WM_SYSKEYDOWN:
				case NativeMethods.WM_CHAR:
				case NativeMethods.WM_SYSKEYUP:
				case NativeMethods.WM_SYSCHAR:
				case NativeMethods.WM_IME_CHAR:
					return PreProcessMessage(ref m);
			}
			return false;
		}

		#region IMsgHandler implementation

		/// <summary>
		/// True when neither Shift nor Control is held, or at any time while the list is open. For
		/// example, Ctrl+wheel with the list closed gives false and the wheel is ignored by the
		/// container.
		/// </summary>
		protected internal bool allowMouseWheel
		{
			get { return (ModifierKeys & (Keys.Shift | Keys.Control)) == 0 || _droppedDown; }
		}

		/// <summary>
		/// Receives the subclassed content control's messages. Mouse coordinates are converted to
		/// container coordinates by the Wm helpers. A double-click is replayed as a press with one
		/// click and then one with two, so OnMouseDown sees a normal press before DoubleClick
		/// fires. Leaving the content area refreshes its hover colors.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void HandleMsg(ref Message m) 
		{
			switch (m.Msg) 
			{
				case NativeMethods.WM_LBUTTONDOWN:
					WmMouseDown(ref m, MouseButtons.Left,1); 
					break;
				case NativeMethods.WM_RBUTTONDOWN:
					WmMouseDown(ref m, MouseButtons.Right,1); 
					break;
				case NativeMethods.WM_MBUTTONDOWN:
					WmMouseDown(ref m, MouseButtons.Middle,1); 
					break;
				case NativeMethods.WM_LBUTTONDBLCLK:
					WmMouseDown(ref m, MouseButtons.Left,1); 
					WmMouseDown(ref m, MouseButtons.Left,2); 
					break;
				case NativeMethods.WM_RBUTTONDBLCLK:
					WmMouseDown(ref m, MouseButtons.Right,1); 
					WmMouseDown(ref m, MouseButtons.Right,2); 
					break;
				case NativeMethods.WM_MBUTTONDBLCLK:
					WmMouseDown(ref m, MouseButtons.Middle,1); 
					WmMouseDown(ref m, MouseButtons.Middle,2); 
					break;
				case NativeMethods.WM_LBUTTONUP:
					WmMouseUp(ref m,MouseButtons.Left); 
					break;
				case NativeMethods.WM_RBUTTONUP :
					WmMouseUp(ref m,MouseButtons.Right); 
					break;
				case NativeMethods.WM_MBUTTONUP :
					WmMouseUp(ref m,MouseButtons.Middle); 
					break;
				case NativeMethods.WM_MOUSEMOVE:
					WmMouseMove(ref m);
					break;
				case NativeMethods.WM_MOUSEHOVER:
					WmMouseHover(ref m);
					break;
				case NativeMethods.WM_MOUSEWHEEL:
					if( allowMouseWheel)
						WmMouseWheel(ref m);
					break;
				case NativeMethods.WM_SETFOCUS:
					WmSetFocus(ref m);
					break;
				case NativeMethods.WM_KILLFOCUS:
					WmKillFocus(ref m);
					break;
				case NativeMethods.WM_MOUSELEAVE:
					UpdateContentCtrl();
					break;
			}
		}

		#endregion

		/// <summary>
		/// True for the three Office 2007 and three Office 2010 styles. This gates renderer
		/// painting, the fixed 14-pixel button and hover-dependent content back colors.
		/// </summary>
		internal bool IsOffice2007Style
		{
			get { return _visualStyle == VisualStyle.Office2007Black || _visualStyle == VisualStyle.Office2007Blue ||
				_visualStyle == VisualStyle.Office2007Silver || _visualStyle == VisualStyle.Office2010Black || 
				_visualStyle == VisualStyle.Office2010Blue || _visualStyle == VisualStyle.Office2010Silver; }
		}

		#region VisualStyle

		private VisualStyle _visualStyle;
		/// <summary>
		/// Gets or sets a value that determines 
		/// the overall appearance of the control.
		/// </summary>
		[C1Description("Gets or sets a value that determines the overall appearance of the control.")]
		[Category("Appearance")]
		[Browsable(true)]
		public virtual VisualStyle VisualStyle
		{
			get 
			{ 
				return _visualStyle; 
			}
			// The Office 2010 values map to the same three Office2007 color schemes as the 2007
			// values. The renderer is non-null for these six styles. Layout is redone because
			// ButtonWidth switches between 14 and the stored width, and the content back color is
			// then refreshed.
			set
			{
				if (value != _visualStyle)
				{
					_visualStyle = value;
					switch (_visualStyle)
					{
						case VisualStyle.Office2007Blue:
							Renderer.ColorScheme = C1.Win.VisualStyles.Office2007ColorScheme.Blue;
							break;

						case VisualStyle.Office2007Black:
							Renderer.ColorScheme = C1.Win.VisualStyles.Office2007ColorScheme.Black;
							break;

						case VisualStyle.Office2007Silver:
							Renderer.ColorScheme = C1.Win.VisualStyles.Office2007ColorScheme.Silver;
							break;

						case VisualStyle.Office2010Blue:
							Renderer.ColorScheme = Office2007ColorScheme.Blue;
							break;
						case VisualStyle.Office2010Black:
							Renderer.ColorScheme = Office2007ColorScheme.Black;
							break;
						case VisualStyle.Office2010Silver:
							Renderer.ColorScheme = Office2007ColorScheme.Silver;
							break;
					}
					OnVisualStyleChanged(EventArgs.Empty);

					PerformLayout();
					UpdateContentCtrl();
				}
			}
		}

		[C1Description("Occurs when the VisualStyle property changes.")]
		public event System.EventHandler VisualStyleChanged;

		protected void OnVisualStyleChanged(EventArgs e)
		{
			if (VisualStyleChanged != null) VisualStyleChanged(this, e);
		}

		private Office2007Renderer _renderer;
		/// <summary>
		/// Created on first use and kept across style changes. Returns null for Custom and System;
		/// code in this class calls it only when IsOffice2007Style holds.
		/// </summary>
		internal Office2007Renderer Renderer
		{
			get
			{
				if (_visualStyle == VisualStyle.Custom || _visualStyle == VisualStyle.System)
					return null;

				if (_renderer == null)
					_renderer = new Office2007Renderer();

				return _renderer;
			}
		}
	
		#endregion VisualStyle

		#region ReadOnly

		private bool _readOnly;
		/// <summary>
		/// Gets or sets a value whether the text
		/// of the control can be changed.
		/// </summary>
		[C1Description("Controls whether the text in the control can be changed or not.")]
		public bool ReadOnly
		{
			get { return _readOnly; }
			// Turning read-only on closes an open list first. Refresh follows because background
			// and button painting depend on ReadOnly.
			set
			{
				if (value != _readOnly)
				{
					_readOnly = value;
					if (_readOnly && DroppedDown)
						DroppedDown = false;
					Refresh();
				}
			}
		}
		#endregion ReadOnly

		#region boundaries

		/// <summary>
		/// Under AutoSize the height part is overridden by SetBoundsCore; 21 equals a font height
		/// of 13 plus 2, plus 6 for Fixed3D borders.
		/// </summary>
		protected override Size DefaultSize
		{
			get
			{
				return new Size(121, 21);
			}
		}

		/// <summary>
		/// Empty hook. It runs after a content control is attached and when ComboStyle changes to
		/// or from DropdownList.
		/// </summary>
		internal virtual void AjustContentStyle(Control control){}

		#endregion boundaries

		#region content
		private Control _contentCtrl;
		/// <summary>
		/// Before an old content control is detached, a simulated HandleDestroyed unsubclasses it.
		/// A new control whose handle already exists is subclassed at once, because HandleCreated
		/// will not fire for it. TabStop is turned off so tab navigation stops at the container
		/// rather than the child. The tooltip is then reattached to the new control.
		/// </summary>
		internal Control ContentControl
		{
			get { return _contentCtrl; }
			set
			{
				if( _contentCtrl != null )
				{
					SuspendLayout();
					if( _contentCtrl.IsHandleCreated )
						ContentCtrl_OnHandleDestroyed(_contentCtrl, EventArgs.Empty);
					_contentCtrl.HandleCreated  -= new EventHandler(ContentCtrl_OnHandleCreated);
					_contentCtrl.HandleDestroyed -= new EventHandler(ContentCtrl_OnHandleDestroyed);
					Controls.Remove(_contentCtrl);
					ResumeLayout(false);
				}
				
				_contentCtrl = value;
				
				if( _contentCtrl != null )
				{
					if( _contentCtrl.IsHandleCreated )
						ContentCtrl_OnHandleCreated(_contentCtrl, EventArgs.Empty);
					_contentCtrl.HandleCreated += new EventHandler(ContentCtrl_OnHandleCreated);
					_contentCtrl.HandleDestroyed += new EventHandler(ContentCtrl_OnHandleDestroyed);
					_contentCtrl.TabStop = false;
					
					Controls.Add(_contentCtrl);

					AjustContentStyle(_contentCtrl);
				}
				AssociateToolTip();
			}
		}
		#endregion

		#region drop-down

		/// <summary>
		/// Hooked only to the embedded SimpleCombo list. In design mode the click point is
		/// converted from list coordinates to container coordinates through the screen and sent to
		/// the container as a left-button press. Otherwise focus goes to the content control in
		/// editable styles, or to the container in DropdownList, as in PerformDropDown.
		/// </summary>
		private void _OnDropDownMouseDown(object sender, MouseEventArgs e)
		{
			if( DesignMode )
			{
				Point dropDownPoint = new Point(e.X, e.Y);
				dropDownPoint = _dropDownCtrl.PointToScreen(dropDownPoint);
				dropDownPoint = PointToClient(dropDownPoint);
				IntPtr lParam = Win32.IntPtrFromPoint(dropDownPoint);
				Win32.SendMessage(Handle, NativeMethods.WM_LBUTTONDOWN, IntPtr.Zero, lParam);
				return;
			}
			
			if( ComboStyle != ComboStyleEnum.DropdownList )
			{
				if( _contentCtrl != null)
					_contentCtrl.Focus();
			}
			else
				Focus();
		}

		/// <summary>
		/// Clicks on the embedded list surface as the container's own Click.
		/// </summary>
		private void _OnDropDownClick(object sender, EventArgs e)
		{
			OnClick(e);
		}

		/// <summary>
		/// Empty hook, called with each non-null list before it is attached.
		/// </summary>
		internal virtual void AjustDropDownStyle(Control control){}

		/// <summary>
		/// Prefers the embedded SimpleCombo list, falling back to the list held by the popup
		/// container.
		/// </summary>
		internal Control DropDownControl
		{
			get
			{
				if( _dropDownCtrl != null)
					return _dropDownCtrl;
				if( _dropDownContainer != null)
					return _dropDownContainer.DropDownControl;
				return null;
			}
			// In SimpleCombo the old child is unhooked and removed and the new one hooked and
			// added. Otherwise the embedded slot is cleared and the list goes to the popup, which
			// also receives this control's Site for design-time services. ComboStyle relies on
			// this split: it clears the list under the old style and reassigns it under the new
			// one.
			set
			{
				if( value != null ) AjustDropDownStyle(value);

				if( ComboStyle == ComboStyleEnum.SimpleCombo )
				{
					if( _dropDownCtrl != null )
					{
						SuspendLayout();
						_dropDownCtrl.MouseDown -= new MouseEventHandler(_OnDropDownMouseDown);
						_dropDownCtrl.Click -= new EventHandler(_OnDropDownClick);
						Controls.Remove(_dropDownCtrl);
						ResumeLayout(false);
					}

					_dropDownCtrl = value;
					if( _dropDownCtrl != null )
					{
						_dropDownCtrl.MouseDown += new MouseEventHandler(_OnDropDownMouseDown);
						_dropDownCtrl.Click += new EventHandler(_OnDropDownClick);
						Controls.Add(_dropDownCtrl);
					}
				}
				else
				{
					_dropDownCtrl = null;
					if( _dropDownContainer != null )
					{
						_dropDownContainer.DropDownControl = value;
						_dropDownContainer.Site = this.Site;
					}
				}
			}
		}
		#endregion drop-down

		#region properties


		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("Determines whether or not the combo height can be resized.")]
		[DefaultValue(true)]
		[Browsable(true)]
		[C1Category("Behavior")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public override bool AutoSize
		{
			// A change resizes the height immediately through AjustSize.
			set
			{
				if( value != _bAutoSize )
				{
					_bAutoSize = value;
					AjustSize();
				}
			}
			get
			{
				return _bAutoSize;
			}
		}

		[C1Category("Appearance")]
		[C1Description("When True, applies right to left text functionality.")]
		public override RightToLeft RightToLeft 
		{ 
			get 
			{ 
				return base.RightToLeft; 
			} 
			// Both children are mirrored as well, and layout reruns because CalcSize puts the
			// button on the left under RightToLeft.Yes.
			set 
			{ 
				base.RightToLeft = value;
				Control dropDownCtrl = DropDownControl;
				if( _contentCtrl != null )
					_contentCtrl.RightToLeft = value;
				if( dropDownCtrl != null )
					dropDownCtrl.RightToLeft = value;
				PerformLayout();
			} 
		}

		[C1Description("Returns or sets the border style for the control.")]
		[DefaultValue(BorderStyle.Fixed3D)]
		[C1Category("Appearance")]
		public BorderStyle BorderStyle
		{
			get 
			{ 
				return _borderStyle; 
			}
			// Without AutoSize, SetBoundsCore is rerun with the current bounds and Height
			// specified, so the content height is recomputed from the unchanged height and the new
			// border. For example, height 21 gives content 15 with Fixed3D and 17 after switching
			// to FixedSingle. The control is invalidated even when the value is unchanged.
			set
			{
				if( value != _borderStyle )
				{
					_borderStyle = value;
					OnBorderStyleChanged(EventArgs.Empty);
					
					if( _bAutoSize )
						AjustSize();
					else
					{
						SetBoundsCore(Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height, BoundsSpecified.Height);
						PerformLayout();
					}					
				}
				Invalidate();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[C1Description("Gets the width for the combo button.")]
		public int ButtonWidth
		{
			// Under the Office styles the getter always returns 14, whatever is stored. The setter
			// ignores values below 4 and calls OnLayout directly with no affected control.
			get 
			{
				if (IsOffice2007Style)
					return 14;

				return _buttonWidth; 
			}
			set
			{
				if (value < 4)
					return;

				if( value != _buttonWidth )
				{
					_buttonWidth = value;
					OnLayout(new LayoutEventArgs(null,""));
				}
			}
		}

		[C1Category("Appearance")]
		[C1Description("Returns or sets a value indicating the display type and behavior of the control.")]
		[DefaultValue(ComboStyleEnum.DropdownCombo)]
		public ComboStyleEnum ComboStyle
		{
			get 
			{ 
				return _comboStyle; 
			}
			// The current list is read first. If the old or new style is SimpleCombo, the list is
			// cleared under the old style and reassigned under the new one, which moves it between
			// embedded child and popup; height is then recomputed because SimpleCombo height
			// includes the list and gap. Any exception during the switch is caught, in which case
			// ComboStyleChanged may not be raised.
			set
			{
				if( value != _comboStyle )
				{
					try
					{
						Control dropDownCtrl = DropDownControl;
						ComboStyleEnum comboStyle = _comboStyle;

						if( value == ComboStyleEnum.SimpleCombo || comboStyle == ComboStyleEnum.SimpleCombo )
							DropDownControl = null;
						_comboStyle = value;
						if( value == ComboStyleEnum.SimpleCombo || comboStyle == ComboStyleEnum.SimpleCombo )
						{
							SuspendLayout();
							DropDownControl = dropDownCtrl;
							ResumeLayout(false);
							AjustSize();
						}
						if( value == ComboStyleEnum.DropdownList || comboStyle == ComboStyleEnum.DropdownList )
							AjustContentStyle(_contentCtrl);
						OnComboBoxStyleChanged(EventArgs.Empty);
					}
					catch{}
				}
			}
		}

		/// <summary>
		/// The menu is also given to the content control, so right-clicking the text shows the same
		/// menu; the getter prefers the content control's menu.
		/// </summary>
		[C1Description("Gets or sets the shortcut menu associated with the control.")]
		public override ContextMenu ContextMenu
		{
			get 
			{ 
				if( _contentCtrl != null )
					return _contentCtrl.ContextMenu;
				return base.ContextMenu; 
			} 
			set
			{
				if( _contentCtrl != null )
					_contentCtrl.ContextMenu = value;
				base.ContextMenu = value;
			}
		}

		/// <summary>
		/// Mirrors ContextMenu: the strip is also set on the content control, and the getter
		/// prefers the content control's strip.
		/// </summary>
		[C1Description("Gets or sets the ContextMenuStrip associated with this control.")]
		public override ContextMenuStrip ContextMenuStrip
		{
			get 
			{ 
				if( _contentCtrl != null )
					return _contentCtrl.ContextMenuStrip;
				return base.ContextMenuStrip; 
			} 
			set
			{
				if( _contentCtrl != null )
					_contentCtrl.ContextMenuStrip = value;
				base.ContextMenuStrip = value;
			}
		}

		[C1Description("Returns or sets whether the drop-down window is visible.")]
		[Browsable(false)]
		[DefaultValue(false)]
		[C1Category("Display")]
		public bool DroppedDown
		{
			// In SimpleCombo only the flag changes, since the list is always shown. Otherwise
			// PerformDropDown or PerformCloseUp set the flag themselves and can leave it
			// unchanged, for example when BeforeOpen cancels or there is no list.
			set
			{
				if( value != _droppedDown )
				{
					if( ComboStyle == ComboStyleEnum.SimpleCombo )
						_droppedDown = value;
					else
					{
						if( value == true )
							PerformDropDown();
						else
							PerformCloseUp();
					}
				}
			}
			get
			{
				return _droppedDown;
			}
		}

		/// <summary>
		/// Reports the ContainsFocus below, so focus inside the content control or the popup counts
		/// as focused.
		/// </summary>
		public override bool Focused 
		{ 
			get 
			{ 
				return ContainsFocus; 
			} 
		}

		[C1Category("Appearance")]
		[DefaultValue(FlatModeEnum.Standard)]
		[C1Description("Controls the 3D look of the combo box.")]
		public FlatModeEnum FlatStyle
		{
			get {return _flatMode;}
			// Affects only painting: Flat removes hover highlighting and draws a bare arrow, and
			// System enables XP-themed drawing.
			set
			{
				if ( value != _flatMode )
				{
					_flatMode = value;
					Invalidate();
				}
			}
		}
		
		[DefaultValue(2)]
		[C1Description("Returns or sets the length between the edit portion and the dropdown portion of the combo box.")]
		[C1Category("Display")]
		public int GapHeight
		{
			get 
			{ 
				return _gapHeight; 
			}
			// Negative values throw before anything changes; other changes rerun layout.
			set
			{
				if( value < 0 )
					throw (new ArgumentNullException());
				
				if( value != _gapHeight )
				{
					_gapHeight = value;
					PerformLayout();
				}
			}
		}

		/// <summary>
		/// Hides the base member; also true when focus is inside the popup container, which is not
		/// a child of this control.
		/// </summary>
		public bool ContainsFocus
		{
			get
			{
				if( base.ContainsFocus )
					return true;
				if( _dropDownContainer != null && _dropDownContainer.ContainsFocus )
					return true;
				return false;
			}
		}
		/// <summary>
		/// Under AutoSize with a content control, the field is recomputed on every read as font
		/// height plus 2, e.g. 13 gives 15. The setter is ignored under AutoSize except in
		/// SimpleCombo.
		/// </summary>
		public virtual int ContentHeight
		{
			get 
			{ 
				if( _bAutoSize && _contentCtrl != null ) 
					_contentHeight = _contentCtrl.Font.Height + 2;
				return _contentHeight; 
			}
			set
			{
				if( AutoSize && ComboStyle != ComboStyleEnum.SimpleCombo )
					return;

				if( value != _contentHeight )
				{
					_contentHeight = value;
					AjustSize();
				}
			}
		}
		/// <summary>
		/// The designer serializes the height only when it differs from the font-derived value;
		/// without a content control or font it always serializes. ResetContentHeight restores the
		/// font-derived value.
		/// </summary>
		protected virtual bool ShouldSerializeContentHeight()
		{
			bool serializeContentHeight = true;
			if( _contentCtrl != null && _contentCtrl.Font != null)
			{
				serializeContentHeight = (_contentHeight != (_contentCtrl.Font.Height + 2));
			}
			return serializeContentHeight;
		}
		protected virtual void ResetContentHeight()
		{
			if( _contentCtrl != null && _contentCtrl.Font != null)
			{
				_contentHeight = _contentCtrl.Font.Height + 2;
			}
		}

		/// <summary>
		/// Read-only here; read when the popup opens.
		/// </summary>
		[C1Description("Returns or sets the height of the dropped down.")]
		[C1Category("Display")]
		[DefaultValue(100)]
		public virtual int DropDownHeight
		{
			get 
			{ 
				return _dropDownHeight; 
			}
		}

		/// <summary>
		/// Zero means "match the control's width" through GetDropDownWidth. The value is only
		/// stored and takes effect at the next open.
		/// </summary>
		private int _dropDownWidth;
		[DefaultValue(0)]
		[C1Category("Display")]
		[C1Description("Returns or sets the width of the dropped down.")]
		public virtual int DropDownWidth
		{
			get { return _dropDownWidth; }
			set
			{
				if( value != _dropDownWidth )
				{					
					_dropDownWidth = value;
				}
			}
		}

		private DropdownPositionEnum _dropDownPos;
		[C1Category("Display")]
		[C1Description("Returns or sets the dropdown position.")]
		[DefaultValue(DropdownPositionEnum.DefaultPosition)]
		public DropdownPositionEnum DropdownPosition
		{
			get
			{
				return _dropDownPos;
			}
			// Values outside the enum throw InvalidEnumArgumentException. If the popup is open it
			// is moved at once to the newly computed location.
			set
			{
				if( !Enum.IsDefined(typeof(DropdownPositionEnum), value) )
					throw new System.ComponentModel.InvalidEnumArgumentException("value", (int)value, typeof(DropdownPositionEnum) );

				if( value != _dropDownPos )
				{
					_dropDownPos = value;
					if( ComboStyle != ComboStyleEnum.SimpleCombo && DroppedDown )
					{
						_dropDownContainer.Location = GetPopupLocation();
					}
				}
			}
		}

		/// <summary>
		/// Does nothing in design mode. Empty text removes and disposes the ToolTip component.
		/// Otherwise the ToolTip is created on first use and set on both the container and the
		/// content control, so hovering either shows the text.
		/// </summary>
		private void AssociateToolTip()
		{
			if( this.DesignMode )
				return;
			
			if( String.IsNullOrEmpty(ToolTip) )
			{
				if( _toolTip != null )
				{
					_toolTip.RemoveAll();
					_toolTip.Dispose();
					_toolTip = null;
				}
			}
			else
			{
				if( _toolTip == null )
					_toolTip = new System.Windows.Forms.ToolTip();
				if( _contentCtrl != null )
					_toolTip.SetToolTip(_contentCtrl, ToolTip);
				_toolTip.SetToolTip(this, ToolTip);
			}
		}

		[C1Description("Gets or sets the tooltip text.")]
		[C1Category("Behavior")]
		[DefaultValue("")]
		public string ToolTip
		{
			set 
			{ 
				_toolTipText = value;
				AssociateToolTip();
			}
			get { return _toolTipText; }
		}

		#endregion properties

		#region overrides

		/// <summary>
		/// Returning false means the container never handles its children's key messages in the
		/// preview stage.
		/// </summary>
		protected override bool ProcessKeyPreview(ref Message m)
		{
			return false;
		}

		/// <summary>
		/// Set during ProcessDialogKey so that WM_SETFOCUS in WndProc does not push focus into the
		/// content control during tab navigation.
		/// </summary>
		bool _processingDialogKey;
		/// <summary>
		/// Set by _OnKeyDown when Tab or Escape closed the list. PreProcessMessage uses it to
		/// swallow the Escape character that follows, and IsInputKey uses it for Enter and Escape
		/// in DropdownList.
		/// </summary>
		bool _preview;

		/// <summary>
		/// For key-down in editable styles with no result yet, Enter, Escape and input keys go
		/// straight to ProcessKeyMessage and skip dialog-key processing; _OnKeyDown then applies
		/// the close rules. DropdownList key-downs run _OnKeyDown and then base processing.
		/// Unhandled key-ups go to ProcessKeyMessage. An Escape character right after an Escape or
		/// Tab close is consumed.
		/// </summary>
		public override bool PreProcessMessage(ref Message m)
		{
			switch (m.Msg)
			{
				case NativeMethods.WM_KEYDOWN:
				case NativeMethods.WM_SYSKEYDOWN:

					Keys key;
					Keys keyData;
					KeyEventArgs kea = new KeyEventArgs((Keys)(int)m.WParam | ModifierKeys);
					key = (Keys)(int)m.WParam | ModifierKeys;
					if( ComboStyle != ComboStyleEnum.DropdownList && m.Result == IntPtr.Zero)
					{
						keyData = key & Keys.KeyCode;
						switch (keyData)
						{
							case Keys.Enter:
							case Keys.Escape:
								bool ret = ProcessKeyMessage(ref m);
								_OnKeyDown(kea);
								return ret;
						}
						if( IsInputKey(key) )
						{
							bool ret = ProcessKeyMessage(ref m);
							_OnKeyDown(kea);
							return ret;
						}
					}

					_OnKeyDown(kea);
					return base.PreProcessMessage(ref m);

				case NativeMethods.WM_KEYUP:
				case NativeMethods.WM_SYSKEYUP:
					if( m.Result == IntPtr.Zero )
						return ProcessKeyMessage(ref m);
					return base.PreProcessMessage(ref m);

				case NativeMethods.WM_CHAR:
				case NativeMethods.WM_SYSCHAR:
				case NativeMethods.WM_IME_CHAR:
				{
					char c = ((char)(int)m.WParam);
					if( c == (char)Keys.Escape && _preview )
						return true;

					if( ComboStyle != ComboStyleEnum.DropdownList )
					{
						if( IsInputChar(c) )
						{
							if( m.Result == IntPtr.Zero )
								return ProcessKeyMessage(ref m);
						}
					}
					return base.PreProcessMessage(ref m);
				}

				default:
					return base.PreProcessMessage(ref m);
			}
		}

		protected virtual void OnOpen(EventArgs e)
		{
			if( Open != null )
				Open(this, e);
		}

		protected virtual void OnBeforeOpen(System.ComponentModel.CancelEventArgs e)
		{
			if( BeforeOpen != null )
				BeforeOpen(this, e);
		}

		protected virtual void OnClose(EventArgs e)
		{
			if( Close != null )
				Close(this, e);
		}

		protected virtual void OnBorderStyleChanged(EventArgs e)
		{
			if( BorderStyleChanged != null )
				BorderStyleChanged(this, e);
		}

		protected virtual void OnComboBoxStyleChanged(EventArgs e)
		{
			if( ComboStyleChanged != null )
				ComboStyleChanged(this, e);
		}

		/// <summary>
		/// Once the handle exists, the height is recomputed so it matches the content font and
		/// border.
		/// </summary>
		protected override void OnHandleCreated( EventArgs e )
		{
			base.OnHandleCreated (e);
			AjustSize();
		}

		/// <summary>
		/// When the content control's own Size changed, its height is adopted as ContentHeight.
		/// That setter is ignored under AutoSize except in SimpleCombo.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout (levent);
			SuspendLayout();	
			
			if( _contentCtrl != null && 
				levent.AffectedControl == _contentCtrl &&
				levent.AffectedProperty == "Size" )
				ContentHeight = _contentCtrl.Height;

			// In SimpleCombo the list fills the area below the content strip and gap. For example,
			// height 120, Fixed3D border 3, content 15 and gap 2 put the list at y 20 with height
			// 120 - 6 - 15 - 2 = 97 and width Width - 6.
			CalcSize();

			if( _contentCtrl != null )
			{
				_contentCtrl.Bounds = _rectContent;	
			}
			if( ComboStyle == ComboStyleEnum.SimpleCombo && _dropDownCtrl != null )
			{
				Rectangle rect = _rectContent;
				rect.Offset(0, _rectContent.Height+_gapHeight);

				rect.Width = Width - BorderWidth*2;
				rect.Height = Height - BorderWidth*2 - _rectContent.Height - _gapHeight;
				_dropDownCtrl.Bounds = rect;

				_dropDownCtrl.Show();
			}

			// Refresh repaints synchronously before layout resumes.
			Refresh();
			ResumeLayout(false);
		}

		/// <summary>
		/// For Shift+Tab with a visible content control, base dialog-key processing runs once extra
		/// before the regular call. The flag is cleared after the regular call.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			_processingDialogKey = true;
			if( keyData == (Keys.Shift | Keys.Tab) )
			{
				if( _contentCtrl != null && _contentCtrl.Visible )
					base.ProcessDialogKey(keyData);
			}
			bool res = base.ProcessDialogKey (keyData);
			_processingDialogKey = false;

			return res;
		}

		/// <summary>
		/// Tab counts as an input key in editable styles. Enter and Escape count only in
		/// DropdownList right after a Tab or Escape close. Every other key counts as input, so
		/// arrows and similar keys reach the control instead of dialog navigation.
		/// </summary>
		protected override bool IsInputKey( Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Tab:
					return ComboStyle != ComboStyleEnum.DropdownList;
				case Keys.Enter:
				case Keys.Escape:
					return (ComboStyle == ComboStyleEnum.DropdownList && _preview);

			}
			return true;
		}

		/// <summary>
		/// Escape is not an input character while the list is open, so it is left to the closing
		/// logic.
		/// </summary>
		protected override bool IsInputChar(char charCode)
		{
			return !(charCode == (char)Keys.Escape && DroppedDown);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);
			_OnKeyDown(e);
		}

		/// <summary>
		/// _preview is cleared on every key-down. In popup styles with the list open, Tab or Escape
		/// closes it and sets _preview. Any other key assigns true to DroppedDown, which is already
		/// true and so does nothing.
		/// </summary>
		internal void _OnKeyDown(KeyEventArgs e)
		{
			_preview = false;
			if( ComboStyle != ComboStyleEnum.SimpleCombo )
			{
				if( DroppedDown )
				{
					bool close = false;
					Keys keyData = e.KeyData & Keys.KeyCode;
					if( keyData == Keys.Tab )
						close = true;

					if (keyData == Keys.Escape)
						close = true;

					_preview = close;
					DroppedDown = !close;
				}
			}
		}

		/// <summary>
		/// Base MouseEnter is raised only when leaveFlag is set, and OnMouseLeave sets it only when
		/// the pointer is really outside the client area. Moving between the container and its
		/// content child therefore raises no paired leave and enter.
		/// </summary>
		protected override void OnMouseEnter(EventArgs e)
		{
			if( IsHoverButton() )
				ButtonState |= ButtonStateEnum.Hover;
			if( leaveFlag )
			{
				leaveFlag = false;
				base.OnMouseEnter(e);
			}
			UpdateContentCtrl();
		}

		/// <summary>
		/// Under Office styles the content back color comes from the renderer: the hover state
		/// while the pointer is over the control or it has focus, otherwise the inactive state.
		/// Other styles use the window color.
		/// </summary>
		internal virtual void UpdateContentCtrl()
		{
			if( _contentCtrl == null )
				return;

			if( IsOffice2007Style )
			{
				bool isHover = IsHover() || Focused;
				_contentCtrl.BackColor = Renderer.GetTextBoxBackColor(isHover ? TxtState.Hover : TxtState.Inactive);
			}
			else
				_contentCtrl.BackColor = SystemColors.Window;
			Invalidate();
		}

		private bool leaveFlag = true;
		protected override void OnMouseLeave( EventArgs e)
		{
			ButtonState &= ~ButtonStateEnum.Hover;

			// The pointer is checked against the client rectangle because a leave also arrives
			// when it moves onto the content child.
			Point p = MousePosition;
			p = PointToClient(p);
			if (!ClientRectangle.Contains(p))
			 {
				 leaveFlag = true;	
				 base.OnMouseLeave(e);
			}
			UpdateContentCtrl();
		}

		/// <summary>
		/// Ignored in SimpleCombo, when disabled or read-only, or while IsValidating reports true.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

			if(ComboStyle == ComboStyleEnum.SimpleCombo || !Enabled || ReadOnly )
				return;

			if (IsValidating())
				return;

			if( (e.Button & MouseButtons.Left) != 0 )
			{
				// A left press inside the hit area opens the list and captures the mouse. A press
				// anywhere while the list is open, or outside the hit area, closes it. When the
				// content control is absent or hidden, the hit area is the whole strip; Math.Min
				// keeps it correct when RightToLeft puts the button on the left.
				Rectangle rect = _rectButton;

				if( _contentCtrl == null || !_contentCtrl.Visible )
					rect = new Rectangle(Math.Min(_rectContent.Left, _rectButton.Left), 
						_rectContent.Top, 
						_rectContent.Width + _rectButton.Width, 
						_rectContent.Height);
					
				if( !rect.Contains(e.X, e.Y) || DroppedDown )
				{
					if( DroppedDown )
						DroppedDown = false;
				}
				else
				{
					if( _rectButton.Contains(e.X, e.Y) )
						ButtonState = ButtonStateEnum.Pushed | ButtonStateEnum.Hover;

					Capture = true;

					DroppedDown = true;
				}
			}
		}

		/// <summary>
		/// Releasing on the button clears its pushed and hover states.
		/// </summary>
		protected override void OnMouseUp( MouseEventArgs e)
		{
			base.OnMouseUp (e);

			if(ComboStyle == ComboStyleEnum.SimpleCombo || !Enabled || ReadOnly )
				return;

			if (IsValidating())
				return;

			if( (e.Button & MouseButtons.Left) != 0 )
			{
				if( _rectButton.Contains(e.X, e.Y) )
				{
					ButtonState &= ~(ButtonStateEnum.Pushed | ButtonStateEnum.Hover);
				}
			}

			// Keep capturing when the mouse moves out
			if (DroppedDown && DropDownControl != null)
			{
				DropDownControl.Capture = true;
			}
		}

		/// <summary>
		/// Hover follows the pointer. While captured with the left button held, the pushed state
		/// also follows whether the pointer is over the button.
		/// </summary>
		protected override void OnMouseMove( MouseEventArgs e)
		{
			leaveFlag = false;
			base.OnMouseMove (e);

			if(ComboStyle == ComboStyleEnum.SimpleCombo || !Enabled || ReadOnly )
				return;

			bool isHover = IsHoverButton();
			ButtonStateEnum button = ButtonState;
			if( isHover )
				button |= ButtonStateEnum.Hover;
			else
				button &= ~ButtonStateEnum.Hover;

			if( Capture )
			{
				if( (e.Button & MouseButtons.Left) != 0 )
				{
					if( isHover )
						button |= ButtonStateEnum.Pushed;
					else
						button &= ~(ButtonStateEnum.Pushed);
				}
				ButtonState = button;

				// Move Capture to drop-down control
				Control dropDownControl = DropDownControl;
				if (dropDownControl != null && ComboStyle != ComboStyleEnum.SimpleCombo && DroppedDown)
				{
					Point mousePos = PointToScreen(new Point(e.X, e.Y));
					Point dropPos = dropDownControl.PointToClient(mousePos);
					if (dropDownControl.ClientRectangle.Contains(dropPos))
					{
						dropDownControl.Capture = true;
					}
				}
			}
			else
				ButtonState = button;

			UpdateContentCtrl();
		}

		#endregion overrides

		#region protected methods

		/// <summary>
		/// True only when FlatStyle is System and visual styles are available.
		/// </summary>
		internal bool XpTheme
		{
			get
			{
				return (FlatStyle == FlatModeEnum.System && C1XpTheme.Available);
			}
		}

		/// <summary>
		/// DefaultPosition acts as RightDown, and RightToLeft mirrors left and right. "Down" places
		/// the popup below the control plus the gap, flips above when it would pass the working
		/// area's bottom, and drops back below if above would pass the top. "Up" does the reverse.
		/// Right variants align right edges, e.g. control width 121 and list 200 shift it by -79.
		/// The screen point is then clamped horizontally.
		/// </summary>
		protected virtual Point GetPopupLocation()
		{
			Control dropDownCtrl = DropDownControl;
			if( dropDownCtrl == null )
				return new Point(0,0);

			DropdownPositionEnum dropDownPosition = _dropDownPos;
			if( dropDownPosition == DropdownPositionEnum.DefaultPosition )
				dropDownPosition = DropdownPositionEnum.RightDown;
			
			if( RightToLeft == RightToLeft.Yes )
			{
				switch( dropDownPosition )
				{
					case DropdownPositionEnum.RightDown:
						dropDownPosition = DropdownPositionEnum.LeftDown;	break;
					case DropdownPositionEnum.RightUp:
						dropDownPosition = DropdownPositionEnum.LeftUp;		break;
					case DropdownPositionEnum.LeftDown:
						dropDownPosition = DropdownPositionEnum.RightDown;	break;
					case DropdownPositionEnum.LeftUp:
						dropDownPosition = DropdownPositionEnum.RightUp;	break;
				}
			}

			Rectangle scrn = Screen.GetWorkingArea(this);
			Point popupPoint = Point.Empty;

			if( dropDownPosition == DropdownPositionEnum.RightDown || 
				dropDownPosition == DropdownPositionEnum.LeftDown )
			{
				popupPoint = new Point(0, Height + GapHeight);
				Point tmpPoint = PointToScreen(popupPoint);
				int bottom = tmpPoint.Y + dropDownCtrl.Height;
				if( bottom > scrn.Bottom )
				{
					popupPoint = Point.Empty;
					popupPoint.Offset(0, -(dropDownCtrl.Height + GapHeight));
					Point popupPoint2 = PointToScreen(popupPoint);
					if( popupPoint2.Y < scrn.Top )
						popupPoint = new Point(0, Height + GapHeight);
				}

				if( dropDownPosition == DropdownPositionEnum.RightDown )
					popupPoint.Offset(Width - dropDownCtrl.Width, 0);
			}
			else
			{
				popupPoint = new Point(0, -(dropDownCtrl.Height + GapHeight) );
				Point tmpPoint = PointToScreen(popupPoint);
				int top = tmpPoint.Y;
				if( top < scrn.Top )
				{
					popupPoint = new Point(0, Height + GapHeight);
					if( PointToScreen(popupPoint).Y + dropDownCtrl.Height > scrn.Bottom )
						popupPoint = new Point(0, -(dropDownCtrl.Height + GapHeight) );
				}

				if( dropDownPosition == DropdownPositionEnum.RightUp )
					popupPoint.Offset(Width - dropDownCtrl.Width, 0);
			}
			popupPoint = PointToScreen(popupPoint);
			if( popupPoint.X + dropDownCtrl.Width > scrn.Right )
				popupPoint.X = scrn.Right - dropDownCtrl.Width;
			if( popupPoint.X < scrn.Left )
				popupPoint.X = scrn.Left;
			return popupPoint;
		}

		/// <summary>
		/// Runs only when the popup has a list and is closed. The list is sized before
		/// GetPopupLocation because placement uses its width and height. The popup's owner window
		/// is set to this control through GWLP_HWNDPARENT. _droppingDown is true while focus moves
		/// and Open is raised.
		/// </summary>
		protected virtual void PerformDropDown()
		{
			if( _dropDownContainer != null &&
				_dropDownContainer.DropDownControl != null &&
				!DroppedDown )
			{
				System.ComponentModel.CancelEventArgs ce = new System.ComponentModel.CancelEventArgs(false);
				OnBeforeOpen( ce );
				if( ce.Cancel )
					return;

				_dropDownContainer.DropDownControl.Width = GetDropDownWidth();
				_dropDownContainer.DropDownControl.Height = DropDownHeight;
				_dropDownContainer.ShowDropDown(GetPopupLocation());
				Win32.SetWindowLong(_dropDownContainer.Handle,
					NativeMethods.GWLP_HWNDPARENT,(uint)(int)Handle);
				_droppedDown = true;

				_droppingDown = true;
				if( ComboStyle != ComboStyleEnum.DropdownList )
				{
					if( _contentCtrl != null )
						_contentCtrl.Focus();
				}
				else
					Focus();
				OnOpen(EventArgs.Empty);
				Invalidate();
				_droppingDown = false;
			}
		}

		/// <summary>
		/// Mouse capture is released on both the list and the container before hiding, so input
		/// does not stay routed to a hidden window. Close is raised after the popup is hidden.
		/// </summary>
		protected virtual void PerformCloseUp()
		{
			if( _dropDownContainer != null &&
				_dropDownContainer.DropDownControl != null &&
				DroppedDown )
			{
				if( _dropDownContainer.DropDownControl.Capture )
					_dropDownContainer.DropDownControl.Capture = false;

				if( Capture )
					Capture = false;

				_droppedDown = false;
				_dropDownContainer.Hide();
				OnClose(EventArgs.Empty);
				Invalidate();
			}
		}

		/// <summary>
		/// Office styles use the renderer with a hover or inactive state. FixedSingle draws a solid
		/// dark line. Fixed3D draws a themed edit border when XpTheme holds, or a sunken 3D frame
		/// otherwise. In SimpleCombo the themed border surrounds only the content strip inside a
		/// sunken outer frame. No border is drawn for None.
		/// </summary>
		private void DrawBorder(Graphics graphics)
		{
			if (IsOffice2007Style)
			{
				TxtState state = TxtState.Inactive;

				if (IsHover())
				{
					state = TxtState.Hover;
				}
					
				Renderer.DrawComboBoxBorder(graphics, ClientRectangle, state);

				return;
			}

			if( BorderStyle == BorderStyle.FixedSingle )
			{	
				ControlPaint.DrawBorder(graphics, ClientRectangle, 
					SystemColors.ControlDarkDark, ButtonBorderStyle.Solid);
			}
			else if( BorderStyle == BorderStyle.Fixed3D )
			{
				if( XpTheme )
				{
					bool isReadOnly = (!Enabled || ReadOnly);
					if( _comboStyle == ComboStyleEnum.SimpleCombo )
					{
						ControlPaint.DrawBorder3D(graphics, ClientRectangle, Border3DStyle.Sunken);
						_theme.DrawEditBorder(graphics, _rectContent, !isReadOnly);
					}
					else
						_theme.DrawEditBorder(graphics, ClientRectangle, !isReadOnly);
				}
				else
					ControlPaint.DrawBorder3D(graphics, ClientRectangle, Border3DStyle.Sunken);
			}
		}

		/// <summary>
		/// Both hover tests read the current cursor position instead of event arguments, so paint
		/// code can call them; both return false in SimpleCombo.
		/// </summary>
		private bool IsHoverButton()
		{
			if( _comboStyle == ComboStyleEnum.SimpleCombo )
				return false;

			Point p = Control.MousePosition;
			p = PointToClient(p);
			return _rectButton.Contains(p);
		}

		internal bool IsHover()
		{
			if( _comboStyle == ComboStyleEnum.SimpleCombo )
				return false;

			Point p = Control.MousePosition;
			p = PointToClient(p);
			return ClientRectangle.Contains(p);
		}

		/// <summary>
		/// True when the containing control's active control is this container or its content
		/// control.
		/// </summary>
		private bool IsActive()
		{
			IContainerControl c = GetContainerControl();
			if( c != null )
			{
				if( c.ActiveControl != null )
				{
					if( c.ActiveControl == _contentCtrl || c.ActiveControl == this )
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Empty in SimpleCombo; otherwise the button rectangle from the last CalcSize.
		/// </summary>
		internal Rectangle GetButtonRect()
		{
			if( ComboStyle == ComboStyleEnum.SimpleCombo )
				return Rectangle.Empty;

			return _rectButton;
		}

		internal Rectangle GetContentRect()
		{
			return _rectContent;
		}

		/// <summary>
		/// The effective state adds Inactive when disabled and removes Hover in Flat mode.
		/// </summary>
		private void DrawButton(Graphics graphics)
		{
			if( ComboStyle == ComboStyleEnum.SimpleCombo )
				return;

			if( _rectButton.Width <= 0 || _rectButton.Height <= 0 )
				return;

			ButtonStateEnum buttonState = _buttonState;

			if( !Enabled )
				buttonState |= ButtonStateEnum.Inactive;

			if( _flatMode == FlatModeEnum.Flat )
				buttonState &= ~ButtonStateEnum.Hover;

			// The Office button rectangle is grown by 1 horizontally and 2 vertically and shifted
			// right 1. A plain arrow on a window-colored fill is drawn when the control is neither
			// hovered nor active, or is read-only. Otherwise priority runs DroppedDown, then
			// Pressed, then Hover.
			if (IsOffice2007Style)
			{
				Rectangle buttonRect = _rectButton;
				buttonRect.Inflate(1, 2);
				buttonRect.Offset(1,0);

				if( !IsHover() && !IsActive() || ReadOnly )
				{
					graphics.FillRectangle(SystemBrushes.Window, _rectButton);
					Renderer.DrawButtonArrow(graphics, buttonRect, true, BtnState.InActive);
				}
				else
				{
					BtnState state =  BtnState.InActive;

					if ((buttonState & ButtonStateEnum.Hover) != 0)
						state = BtnState.Hover;

					if ((buttonState & ButtonStateEnum.Pushed) != 0)
						state = BtnState.Pressed;

					if (DroppedDown)
						state = BtnState.DroppedDown;

					Renderer.DrawComboBoxButton(graphics, buttonRect, state);
				}
				return;
			}

			// The flag bits are tested directly. The disabled bit wins, and the pressed bit is
			// checked after the hot bit so it overrides it. Under Fixed3D borders the themed
			// button is made one pixel taller at top and bottom.
			if (XpTheme)
			{
				ThemeStateEnum state = ThemeStateEnum.Normal;

				if( ((int)buttonState & 0x100) > 0 )
					state = ThemeStateEnum.Disabled;
				else
				{
					if( ((int)buttonState & 0x1000) > 0 )
						state = ThemeStateEnum.Hot;
					if( ((int)buttonState & 0x200) > 0 )
						state = ThemeStateEnum.Pressed;
				}
				int borderWidth = BorderWidth;
				Rectangle rcButton = _rectButton;
				if( borderWidth > 1 )
					rcButton.Inflate(0,1);

				_theme.DrawComboButton(graphics, rcButton, state);
			}
			else
			{
				// Classic drawing uses default colors unless _themeMode supplies the button
				// colors. Flat mode draws only an arrow head inset 2 pixels and shifted 1,1, in
				// ControlDark when inactive.
				ColorScheme color;
				if( !_themeMode )
					color = new ColorScheme();
				else
					color = new ColorScheme(_buttonForeColor, _buttonBackColor);
			
				if( _flatMode == FlatModeEnum.Flat )
				{
					Color fore = color.ForeColor;
					if( (buttonState & ButtonStateEnum.Inactive) == ButtonStateEnum.Inactive )
						fore = SystemColors.ControlDark;

					Rectangle rc = _rectButton;
					rc.Inflate(-2,-2);
					rc.Offset(1,1);
					ArrowButtonPainter.DrawArrowHead(graphics, rc, fore);
				}
				else
					ArrowButtonPainter.DrawArrowButton(graphics, _flatMode,
						_rectButton, buttonState, color);
			}
		}

		/// <summary>
		/// Only in SimpleCombo: the gap is filled with the parent's back color so it reads as a
		/// break between text and list.
		/// </summary>
		private void DrawGap(Graphics graphics)
		{
			if( ComboStyle != ComboStyleEnum.SimpleCombo )
				return;

			if( _rectGap.Width <= 0 || _rectGap.Height <= 0 )
				return;

			SolidBrush gapBrush = new SolidBrush(Parent.BackColor);
			graphics.FillRectangle(gapBrush, _rectGap);
			gapBrush.Dispose();
		}

		/// <summary>
		/// Empty hook, called from OnPaint with Focused and from WndProc focus messages with true
		/// or false.
		/// </summary>
		internal virtual void OnPaintContent(Graphics graphics, Rectangle rect, bool focused)
		{
		}

		/// <summary>
		/// The background matches the content control's back color, or the Control color when
		/// disabled or read-only, so the area around the child blends in. Gap, border, button and
		/// then the content hook are drawn in that order, each over the last.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			
			if (_contentCtrl != null)
			{
				Color backColor = _contentCtrl.BackColor;
				if (!Enabled || ReadOnly)
				{
					backColor = SystemColors.Control;
				}
								
				e.Graphics.Clear(backColor);
			}
			else
			{
				e.Graphics.Clear(Enabled ? SystemColors.Window : SystemColors.Control);
			}

			DrawGap(e.Graphics);
			DrawBorder(e.Graphics);
			DrawButton(e.Graphics);
			OnPaintContent(e.Graphics, _rectContent, Focused);
		}

		#endregion protected methods

		/// <summary>
		/// Inset in pixels applied to each edge of the client area.
		/// </summary>
		private int BorderWidth
		{
			get
			{
				switch( BorderStyle )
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
		/// Worked example: client 121x21, Fixed3D and ButtonWidth 18. Content starts at
		/// (3,3,115,15) and the button at (2,2,18,17); the gap is (3,18,115,2). Outside SimpleCombo
		/// the content width becomes 97 and the button moves to x = 121 - 18 - 3 + 1 = 101. Under
		/// RightToLeft the content shifts right 18 to x 21 and the button sits at (2,2). Only the
		/// field _contentHeight is used, so the font is not consulted here.
		/// </summary>
		private void CalcSize()
		{
			int borderWidth = BorderWidth;
			_rectContent = ClientRectangle;
			_rectContent.Inflate(-borderWidth, -borderWidth);
			_rectContent.Height = _contentHeight;

			_rectButton = _rectContent;
			_rectButton.Inflate(1, 1);
			_rectButton.Width = ButtonWidth;

			_rectGap = _rectContent;
			_rectGap.Offset(0, _rectContent.Height);
			_rectGap.Height = _gapHeight;

			if( ComboStyle == ComboStyleEnum.SimpleCombo )
				_rectButton = Rectangle.Empty;
			else
				_rectContent.Width -= ButtonWidth;

			if( RightToLeft == RightToLeft.Yes )
			{
				_rectContent.Offset(_rectButton.Width , 0);
				_rectButton.Location = new Point(borderWidth-1, borderWidth-1);
			}
			else
				_rectButton.Location = new Point(ClientRectangle.Width-ButtonWidth-borderWidth+1, 
					borderWidth-1);
		}

		/// <summary>
		/// Repaints only when the state changes and a button rectangle exists.
		/// </summary>
		private ButtonStateEnum ButtonState
		{
			get { return _buttonState; }
			set
			{
				if( value != _buttonState )
				{
					_buttonState = value;
					if( !_rectButton.IsEmpty )
						Invalidate();
				}
			}
		}

		/// <summary>
		/// Zero means the popup matches the control's current width.
		/// </summary>
		internal virtual int GetDropDownWidth()
		{
			if( _dropDownWidth == 0 )
				return Width;
			return _dropDownWidth;
		}

		/// <summary>
		/// Height is content plus both borders, e.g. 15 + 2 * 3 = 21 with Fixed3D. SimpleCombo adds
		/// the embedded list height and the gap. Assigning Height goes back through SetBoundsCore.
		/// </summary>
		internal void AjustSize()
		{
			int height = ContentHeight + BorderWidth*2;
			if( ComboStyle == ComboStyleEnum.SimpleCombo && _dropDownCtrl != null )
			{
				height += _dropDownCtrl.Height;
				height += GapHeight;
			}
			Height = height;

		}

		/// <summary>
		/// Outside SimpleCombo, whenever Height is specified or nothing is specified, AutoSize
		/// replaces the requested height with content plus borders. Without AutoSize the request
		/// sets the content height instead, e.g. 30 with Fixed3D gives 24. SimpleCombo heights pass
		/// unchanged. After a full bounds change, layout is forced as a Size change of this
		/// control.
		/// </summary>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			if( ComboStyle != ComboStyleEnum.SimpleCombo )
			{
				if (((int)(specified & BoundsSpecified.Height)) > 0 || (int) specified == 0 )
				{
					if( _bAutoSize )
						height = ContentHeight + BorderWidth*2;
					else
						_contentHeight = height-BorderWidth*2;
				}
			}

			base.SetBoundsCore (x, y, width, height, specified);

			if( specified == BoundsSpecified.All )
				OnLayout(new LayoutEventArgs(this, "Size"));				
		}

		#region ComboContainer control subclassing
		/// <summary>
		/// Holds the subclass for one content control window at a time. It is attached when that
		/// control's handle is created, with this container as the message handler, and removed
		/// when the handle is destroyed; neither happens in design mode. Under RightToLeft the edit
		/// also gets 2-pixel margins.
		/// </summary>
		private Subclasser _cSubclasser;
		private void ContentCtrl_OnHandleCreated(object sender, EventArgs e)
		{
			if( DesignMode )
				return;
			_cSubclasser.Subclass(((Control)sender).Handle, this);

			if (RightToLeft == RightToLeft.Yes)
			{
				ExtraMargin.Set(((Control)sender), 2);
			}
		}

		private void ContentCtrl_OnHandleDestroyed(object sender, EventArgs e)
		{
			if( DesignMode )
				return;
			_cSubclasser.UnSubclass();
		}
		#endregion

		internal bool _droppingDown;

		#region window messages
		/// <summary>
		/// lParam holds coordinates in the content control's client space. They are converted
		/// through the screen to container coordinates so hit tests against _rectButton work; this
		/// expects a content control to be attached. A second click raises DoubleClick and sets
		/// _dblclicked so the following release raises no Click. A right press shows ContextMenu at
		/// that point.
		/// </summary>
		private void WmMouseDown(ref Message m, MouseButtons button, int clicks) 
		{
			int x = Win32.LOWORD(m.LParam);
			int y = Win32.HIWORD(m.LParam);
			Point p = new Point(x,y);
			Point sp = _contentCtrl.PointToScreen(p);
			Point pp = PointToClient(sp);
			if( clicks == 1 )
				OnMouseDown(new MouseEventArgs(button, clicks, pp.X, pp.Y, 0));
			if( button == MouseButtons.Right && ContextMenu != null )
				ContextMenu.Show (this, pp);
			_dblclicked = false;
			if( clicks == 2 && GetStyle(ControlStyles.StandardDoubleClick) )
			{
				OnDoubleClick(EventArgs.Empty);
				_dblclicked = true;
			}
		}

		bool _dblclicked;

		/// <summary>
		/// Click is raised only when the release lies inside the container's client area and does
		/// not end a double-click.
		/// </summary>
		private void WmMouseUp(ref Message m, MouseButtons button) 
		{
			int x = Win32.LOWORD(m.LParam);
			int y = Win32.HIWORD(m.LParam); 
			Point p = new Point(x,y);
			Point sp = _contentCtrl.PointToScreen(p);
			Point pp = PointToClient(sp);

			if( GetStyle(ControlStyles.StandardClick) )
			{
				if (ClientRectangle.Contains(pp) && !_dblclicked)
				{
					OnClick(EventArgs.Empty);
				}
			}
			OnMouseUp(new MouseEventArgs(button, 0, pp.X, pp.Y, 0));
		}

		private void WmMouseHover(ref Message m) 
		{
			OnMouseHover(EventArgs.Empty);
		}
				
		/// <summary>
		/// Buttons are read from the current mouse state because the move message is not decoded
		/// for them.
		/// </summary>
		private void WmMouseMove(ref Message m) 
		{
			int x = Win32.LOWORD(m.LParam);
			int y = Win32.HIWORD(m.LParam);  
			Point p = new Point(x,y);
			Point sp = _contentCtrl.PointToScreen(p);
			Point pp = PointToClient(sp);
			OnMouseMove(new MouseEventArgs(Control.MouseButtons, 0, pp.X, pp.Y, 0));
		}

		/// <summary>
		/// The casts to short sign-extend the packed words so negative coordinates and downward
		/// wheel deltas keep their sign. While the list is open the delta is multiplied by the
		/// system scroll-line count, e.g. 120 with 3 lines gives 360.
		/// </summary>
		private void WmMouseWheel(ref Message m)
		{
			if( allowMouseWheel )
			{
				int x = (int)(short)Win32.LOWORD(m.LParam);
				int y = (int)(short)Win32.HIWORD(m.LParam);
				int z = (int)(short)Win32.HIWORD(m.WParam);

				if( _droppedDown )
					z *= SystemInformation.MouseWheelScrollLines;

				Point p = new Point(x,y);
				Point sp = _contentCtrl.PointToScreen(p);
				Point pp = PointToClient(sp);
				OnMouseWheel(new MouseEventArgs(Control.MouseButtons, 0, pp.X, pp.Y, z));
			}
		}

		/// <summary>
		/// Searches the control tree depth-first for a window handle; controls without a created
		/// handle never match.
		/// </summary>
		private bool _ContainsFocus(Control control, IntPtr handle)
		{
			if (control.IsHandleCreated && control.Handle == handle)
				return true;

			bool isHover;
			bool backValue;
			foreach (Control c in control.Controls)
			{
				
				isHover = _ContainsFocus(c, handle);
				if(isHover)
				{
					backValue = true;
					return backValue;
				}
			}
			return false;
		}

		/// <summary>
		/// The handle is the other window in a focus change. It returns true when that window is
		/// this control, or is inside the content control, the popup or the embedded list, so focus
		/// moving within the composite raises no GotFocus or LostFocus.
		/// </summary>
		internal virtual bool _InternalFocus(IntPtr handle)
		{
			if (handle == Handle)
				return true;
			if (_contentCtrl != null && _ContainsFocus(_contentCtrl, handle))
				return true;
			if (_dropDownContainer != null && _ContainsFocus(_dropDownContainer, handle))
				return true;
			if (_dropDownCtrl != null && _ContainsFocus(_dropDownCtrl, handle))
				return true;
			return false;
		}
		
		/// <summary>
		/// Focus came to the content control from outside the composite; GotFocus is raised unless
		/// IsValidating reports true.
		/// </summary>
		private void WmSetFocus(ref Message m) 
		{
			if (_InternalFocus(m.WParam))
				return;
			if (!IsValidating())
				OnGotFocus(EventArgs.Empty);
		}

		/// <summary>
		/// Focus left the composite entirely, so an open popup is closed, LostFocus is raised and
		/// the content colors are refreshed.
		/// </summary>
		private void WmKillFocus(ref Message m) 
		{
			if (_InternalFocus(m.WParam))
				return;

			if( ComboStyle != ComboStyleEnum.SimpleCombo && DroppedDown )
				DroppedDown = false;

			OnLostFocus(EventArgs.Empty);

			UpdateContentCtrl();
		}

		#endregion

		private bool IsValidating()
		{
			return IsValidating(false);
		}

		/// <summary>
		/// True when the content control causes validation, or the container does and checkme is
		/// set, or when another control is the active control of the containing control. Outside
		/// design mode it reads the content control, so one must be attached.
		/// </summary>
		private bool IsValidating(bool checkme)
		{
			if (DesignMode)
				return false;

			bool valid = (checkme ? CausesValidation : false) || _contentCtrl.CausesValidation;
			if (valid)
				return true;
			IContainerControl cc = GetContainerControl();
			if (cc != null && cc.ActiveControl != null && 
				cc.ActiveControl != _contentCtrl && cc.ActiveControl != this)
				return true;
			return false;
		}

		#region WndProcTransparent
		/// <summary>
		/// The container's own focus messages first call the content paint hook with the new focus
		/// state. On WM_SETFOCUS, editable styles pass focus on to the content control unless tab
		/// navigation is in progress. The set-focus message returns early when IsValidating or
		/// _InternalFocus hold, and kill-focus returns early when focus stays inside. Edit commands
		/// are forwarded with zero parameters and then also passed to base. An allowed wheel
		/// message is consumed.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			Graphics g = null;
			switch(m.Msg)
			{
				case NativeMethods.WM_SETFOCUS:
					g = Graphics.FromHwnd(Handle);
					OnPaintContent(g, _rectContent, true);
					g.Dispose();

					if( ComboStyle != ComboStyleEnum.DropdownList && _contentCtrl != null 
						&& !_processingDialogKey )
					{
						_contentCtrl.Focus();
					}
					
					if( IsValidating() )
						return;
					if( _InternalFocus(m.WParam) )
						return;
					break;
				case NativeMethods.WM_KILLFOCUS:
					g = Graphics.FromHwnd(Handle);
					OnPaintContent(g, _rectContent, false);
					g.Dispose();

					if( _InternalFocus(m.WParam) )
						return;

					if( ComboStyle != ComboStyleEnum.SimpleCombo )
					{
						if(DroppedDown)
							DroppedDown = false;
					}
					break;
				case WM_HELP:
					return;
				case WM_CUT:
				case WM_COPY:
				case WM_PASTE:
				case WM_CLEAR:
				case WM_UNDO:
					if( _contentCtrl != null && _contentCtrl.IsHandleCreated )
						Win32.SendMessage(_contentCtrl.Handle, m.Msg, IntPtr.Zero, IntPtr.Zero);
					break;
				case NativeMethods.WM_MOUSEWHEEL:
					if( allowMouseWheel )
					{
						WmMouseWheel(ref m);
						return;
					}
					break;
			}
			base.WndProc(ref m);
		}
		#endregion

		/// <summary>
		/// Expose the protected DesignMode and GetService to other classes in the assembly.
		/// </summary>
		internal bool IsDesignMode
		{
			get { return DesignMode; }
		}

		internal new object GetService(Type service)
		{
			return base.GetService(service);
		}

		/// <summary>
		/// EM_SETMARGINS with both the left and right flags. lParam carries the right margin in the
		/// high word and the left in the low word, so a value of 2 packs as 0x00020002.
		/// </summary>
		private static class ExtraMargin
		{
			private const int EM_SETMARGINS		= 0x00D3;
			private const int EC_LEFTMARGIN		= 0x0001;
			private const int EC_RIGHTMARGIN	= 0x0002;

			[DllImport("User32.dll", EntryPoint="SendMessage", CharSet=CharSet.Unicode)]
			public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

			public static void Set(Control control, int value)
			{
				SendMessage(control.Handle, EM_SETMARGINS, (IntPtr)(EC_LEFTMARGIN | EC_RIGHTMARGIN), (IntPtr)(value << 16 | value));
			}
		}
	}
}
