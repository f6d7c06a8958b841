/*
 * Hosts radial-menu popups as layered, non-activating native windows and holds the theme values
 * they draw with. RadialMenuWindow creates its handle in the constructor. It hooks the owner
 * form's events and a thread-wide message filter, and closes itself on outside clicks or owner
 * changes. Subclasses paint into a bitmap that RenderLayeredWindow pushes to the screen with
 * per-pixel alpha. The ThemeStore family keeps settings in a dictionary under path-like key
 * prefixes, and each store falls back to a parent store when a key is absent; RadialMenuTheme
 * builds those stores with system defaults.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.Util.Win;
using C1.Win.C1Themes.Shared;

namespace C1.Win.CalviNix.RadialMenu
{
	#region NativeWindow Subclasses
	/// <summary>
	/// Subclasses supply painting and mouse handling through the abstract hooks, while this base
	/// owns the handle, the owner-form hooks and dismissal; Close undoes everything the constructor
	/// set up.
	/// </summary>
	internal abstract class RadialMenuWindow : NativeWindow
	{
		private const int WS_EX_LAYERED = 0x00080000;
		private const int WS_EX_NOACTIVATE = 0x08000000;
		private const int WS_EX_TOPMOST = 0x00000008;
		private const int WS_EX_TOOLWINDOW = 0x00000080;
		private const int SW_HIDE = 0;
		private const int SW_SHOWNA = 4;
		private const int ULW_ALPHA = 2;
		private const int WM_ERASEBKGND = 0x0014;
		private const int WM_MOUSEACTIVATE = 0x0021;
		private const int MA_NOACTIVATE = 3;
		private const int WM_MOUSEMOVE = 0x0200;
		private const int WM_LBUTTONDOWN = 0x0201;
		private const int WM_LBUTTONUP = 0x0202;
		private const int WM_MOUSELEAVE = 0x02A3;
		private const uint TME_LEAVE = 2;
		private const int HOVER_TIME = 300;

		/// <summary>
		/// Application-level filter that forwards each message pumped through Application to the
		/// MessageFiltered subscribers, so every open window can see clicks aimed at other windows.
		/// </summary>
		private class RadialMenuMessageFilter : IMessageFilter
		{
			private static RadialMenuMessageFilter _instance;

			public static EventHandler<FilterMessageEventArgs> MessageFiltered;

			/// <summary>
			/// Runs once, on first use of the type, and registers the filter with Application for
			/// the thread that first touches the type, however many windows subscribe later.
			/// </summary>
			static RadialMenuMessageFilter()
			{
				_instance = new RadialMenuMessageFilter();
				Application.AddMessageFilter(_instance);
			}

			/// <summary>
			/// Wraps the message in event args, lets subscribers mark it handled and returns that
			/// flag; true would stop the message from being dispatched. An exception from a
			/// subscriber goes to Application.OnThreadException and the message passes on
			/// unhandled.
			/// </summary>
			public bool PreFilterMessage(ref Message m)
			{
				try
				{
					if (MessageFiltered != null)
					{
						FilterMessageEventArgs ex = new FilterMessageEventArgs();
						ex.Message = m;
						ex.Handled = false;
						FilterMessageEventArgs e = ex;

						MessageFiltered(this, e);

						return e.Handled;
					}
				}
				catch (Exception ex)
				{
					Application.OnThreadException(ex);
				}
				return false;
			}

			public class FilterMessageEventArgs : EventArgs
			{
				private Message _m;
				private bool _handled;

				public Message Message
				{
					get { return _m; }
					set { _m = value; }
				}

				public bool Handled
				{
					get { return _handled; }
					set { _handled = value; }
				}
			}
		}

		/// <summary>
		/// Owner-form notifications, all funneled into HandleOwnerFormEvents.
		/// </summary>
		private enum OwnerEventKind
		{
			Closed = 0,
			Deactivated = 1,
			LostFocus = 2,
			SizeChanged = 3,
			LocationChanged = 4,
		}

		/// <summary>
		/// Creating this instance forces the nested type's static constructor to run, which is what
		/// registers the filter.
		/// </summary>
		private static RadialMenuMessageFilter _messageFilter = new RadialMenuMessageFilter();

		/// <summary>
		/// Raises when the window is closed (triggered by <see cref="Form.Deactivate"/>,
		/// <see cref="Control.LostFocus"/> etc.).
		/// </summary>
		public EventHandler Dismissed;

		private Form _ownerForm;
		private bool _topmost;
		private Rectangle _bounds;
		/// <summary>
		/// Owner location at the last move, used by MoveSub to compute how far the owner has
		/// shifted.
		/// </summary>
		private Point _formLocation;
		/// <summary>
		/// True while a TrackMouseEvent leave request is armed; cleared on WM_MOUSELEAVE so the
		/// next move re-arms it.
		/// </summary>
		private bool _track;

		/// <summary>
		/// Called after Move has offset Bounds and redrawn, with the same offsets.
		/// </summary>
		protected abstract void OnMoved(int dx, int dy);
		/// <summary>
		/// Draws the content into a Bounds-sized ARGB bitmap whose origin is the window's top-left
		/// corner; argument is passed through unchanged from RenderLayeredWindow.
		/// </summary>
		protected abstract void OnPaint(Graphics g, object argument = null);
		/// <summary>
		/// The mouse hooks receive screen coordinates read from Cursor.Position, not client
		/// coordinates from the message.
		/// </summary>
		protected abstract void OnMouseDown(MouseEventArgs e);
		protected abstract void OnMouseUp(MouseEventArgs e);
		protected abstract void OnMouseMove(MouseEventArgs e);
		protected abstract void OnMouseLeave(EventArgs e);

		#region Properties

		/// <summary>
		/// The owner <see cref="Form"/>.
		/// </summary>
		public Form Owner { get { return _ownerForm; } private set { _ownerForm = value; } }

		/// <summary>
		/// The window's top most z-index flag.
		/// </summary>
		public bool IsShown { get { return _topmost; } private set { _topmost = value; } }

		/// <summary>
		/// The window's boundary region.
		/// </summary>
		protected Rectangle Bounds { get { return _bounds; } set { _bounds = value; } }

		/// <summary>
		/// Gets the initialized location of the form.
		/// </summary>
		private Point FormLocation { get { return _formLocation; } set { _formLocation = value; } }

		#endregion

		#region Methods
		/// <summary>
		/// Owner must be assigned before InitOwnerForm, which hooks its events. IsShown takes the
		/// topmost argument and nothing in this class changes it afterwards, not even Close.
		/// </summary>
		public RadialMenuWindow(Form ownerForm, Rectangle bounds, bool topmost)
		{
			// Set properties prior to initialize methods.
			IsShown = topmost;
			Owner = ownerForm;

			// Initialize and handle owner form.
			InitOwnerForm();

			// Subscribed before the handle exists; Close removes this subscription.
			RadialMenuMessageFilter.MessageFiltered += MessageReceived;
			Bounds = bounds;

			CreateParams cp = new CreateParams();
			if (Owner != null)
			{
				cp.Parent = Owner.Handle;
				// Recorded so the first MoveSub can measure the owner's shift from this point.
				FormLocation = Owner.Location;
			}
			cp.X = Bounds.X;
			cp.Y = Bounds.Y;
			cp.Width = Bounds.Width;
			cp.Height = Bounds.Height;
			cp.Style = unchecked((int)0x80000000);
			// Layered means the content comes only from UpdateLayeredWindow in
			// RenderLayeredWindow; the tool-window style keeps it off the taskbar, and the topmost
			// flag is added only when IsShown is true.
			cp.ExStyle = (WS_EX_NOACTIVATE | WS_EX_LAYERED) | (IsShown ? WS_EX_TOPMOST : 0) | WS_EX_TOOLWINDOW;
			CreateHandle(cp);
			// SW_SHOWNA shows the window without activating it, so the owner keeps focus and its
			// Deactivate and LostFocus handlers do not close the menu at once.
			NativeMethods.ShowWindow(Handle, SW_SHOWNA);
		}

		/// <summary>
		/// Leaves the filter and the owner events first, so no later message or owner event calls
		/// back into this instance, then hides and destroys the handle and finally raises
		/// Dismissed.
		/// </summary>
		public void Close()
		{
			RadialMenuMessageFilter.MessageFiltered -= MessageReceived;
			// Must run before Owner is cleared, since it unsubscribes through Owner.
			RemoveOwnerForm();
			// Reset properties.
			Owner = null;

			NativeMethods.ShowWindow(Handle, SW_HIDE);
			DestroyHandle();
			if (Dismissed != null)
				Dismissed(this, EventArgs.Empty);
		}

		/// <summary>
		/// Closes the window when any mouse button goes down, in a client or non-client area, while
		/// the cursor is over another window. Handled stays false so the click still reaches its
		/// target. Example: a left click on the owner's title bar arrives as WM_NCLBUTTONDOWN,
		/// WindowFromPoint returns the owner's handle, which differs from Handle, so Close runs. A
		/// window whose IsShown is false ignores every message here.
		/// </summary>
		private void MessageReceived(object sender, RadialMenuMessageFilter.FilterMessageEventArgs e)
		{
			e.Handled = false;
			if (!IsShown)
				return;

			Message m = e.Message;
			const int WM_LBUTTONDOWN = 0x0201;
			const int WM_RBUTTONDOWN = 0x0204;
			const int WM_MBUTTONDOWN = 0x0207;
			const int WM_NCLBUTTONDOWN = 0x00A1;
			const int WM_NCRBUTTONDOWN = 0x00A4;
			const int WM_NCMBUTTONDOWN = 0x00A7;
			// Determine if active window was one of ours
			if (m.Msg == WM_LBUTTONDOWN ||
				m.Msg == WM_RBUTTONDOWN ||
				m.Msg == WM_MBUTTONDOWN ||
				m.Msg == WM_NCLBUTTONDOWN ||
				m.Msg == WM_NCRBUTTONDOWN ||
				m.Msg == WM_NCMBUTTONDOWN)
			{
				// Uses the current cursor position rather than the message's lParam, which for
				// client-area messages holds client coordinates.
				NativeMethods.POINTAPI pt;
				pt.x = Cursor.Position.X;
				pt.y = Cursor.Position.Y;
				IntPtr hwnd = NativeMethods.WindowFromPoint(pt);
				if (Handle != hwnd)
					Close();
			}
		}

		/// <summary>
		/// Hooks the owner events that can move or dismiss the window, plus the parent form's
		/// Deactivate when there is one; RemoveOwnerForm undoes exactly these subscriptions and
		/// must see the same Owner.
		/// </summary>
		private void InitOwnerForm()
		{
			if (Owner == null)
				return;

			Owner.Closed += OwnerForm_Closed;
			Owner.SizeChanged += OwnerForm_WindowStateChanged;
			Owner.LocationChanged += OwnerForm_LocationChanged;
			Owner.Deactivate += OwnerForm_Deactivate;
			Owner.LostFocus += OwnerForm_LostFocus;
			//MdiParent forward to close sub forms.
			if (Owner.ParentForm != null)
			{
				Owner.ParentForm.Deactivate += OwnerForm_Deactivate;
			}
		}

		private void RemoveOwnerForm()
		{
			if (Owner == null)
				return;

			Owner.Closed -= OwnerForm_Closed;
			Owner.SizeChanged -= OwnerForm_WindowStateChanged;
			Owner.LocationChanged -= OwnerForm_LocationChanged;
			Owner.Deactivate -= OwnerForm_Deactivate;
			Owner.LostFocus -= OwnerForm_LostFocus;
			//MdiParent forward to close sub forms.
			if (Owner.ParentForm != null)
			{
				Owner.ParentForm.Deactivate -= OwnerForm_Deactivate;
			}
		}

		private void OwnerForm_LostFocus(object sender, EventArgs e)
		{
			HandleOwnerFormEvents(OwnerEventKind.LostFocus);
		}

		private void OwnerForm_Deactivate(object sender, EventArgs e)
		{
			HandleOwnerFormEvents(OwnerEventKind.Deactivated);
		}

		private void OwnerForm_LocationChanged(object sender, EventArgs e)
		{
			HandleOwnerFormEvents(OwnerEventKind.LocationChanged);
		}

		private void OwnerForm_WindowStateChanged(object sender, EventArgs e)
		{
			HandleOwnerFormEvents(OwnerEventKind.SizeChanged);
		}

		private void OwnerForm_Closed(object sender, EventArgs e)
		{
			HandleOwnerFormEvents(OwnerEventKind.Closed);
		}

		/// <summary>
		/// Owner closing always closes the window. Resizing, deactivation and focus loss close it
		/// only when IsShown is true. On a move, an IsShown window closes, while any other follows
		/// the owner through MoveSub.
		/// </summary>
		private void HandleOwnerFormEvents(OwnerEventKind eventType)
		{
			switch (eventType)
			{
				case OwnerEventKind.Closed:
					Close();
					break;

				case OwnerEventKind.SizeChanged:
					if (IsShown)
						Close();
					break;
				case OwnerEventKind.LocationChanged:
					if (!IsShown)
					{
						MoveSub();
					}
					else
						Close();
					break;
				case OwnerEventKind.Deactivated:
					if (IsShown)
						Close();
					break;
				case OwnerEventKind.LostFocus:
					if (IsShown) Close();
					break;
			}
		}

		/// <summary>
		/// Example: owner recorded at (100, 100) moves to (130, 90); dx is 30, dy is -10,
		/// FormLocation becomes (130, 90) and Move shifts Bounds by that amount. Resetting
		/// FormLocation keeps the next delta relative to this position.
		/// </summary>
		private void MoveSub()
		{
			if (Owner == null)
				return;

			int dx = Owner.Location.X - FormLocation.X;
			int dy = Owner.Location.Y - FormLocation.Y;

			// Reset FormLocation
			FormLocation = Owner.Location;
			Move(dx, dy);
		}

		/// <summary>
		/// Re-rendering is needed because UpdateLayeredWindow also sets the window's screen
		/// position from Bounds; OnMoved then lets the subclass shift its own geometry.
		/// </summary>
		public void Move(int dx, int dy)
		{
			Rectangle rc = Bounds;
			rc.Offset(dx, dy);
			Bounds = rc;
			// Update the dx and dy of all handles
			RenderLayeredWindow(null);
			OnMoved(dx, dy);
		}

		/// <summary>
		/// Full redraw on each call: the subclass paints into a fresh bitmap sized to Bounds (a
		/// zero width or height makes the Bitmap constructor throw), which is converted to a GDI
		/// bitmap, selected into a memory DC compatible with the screen and handed to
		/// UpdateLayeredWindow. That one call sets position, size and per-pixel-alpha content
		/// together.
		/// </summary>
		public void RenderLayeredWindow(object argument = null)
		{
			Bitmap bitmap = new Bitmap(Bounds.Width, Bounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			Graphics g = Graphics.FromImage(bitmap);
			g.SmoothingMode = SmoothingMode.AntiAlias;

			OnPaint(g, argument);

			IntPtr screenContext = NativeMethods.GetDC(IntPtr.Zero); // the screen DC
			IntPtr memContext = NativeMethods.CreateCompatibleDC(screenContext); // a memory DC set to screen DC
			IntPtr intPtrBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
			// The previously selected object is kept so it can be selected back before the bitmap
			// is deleted; a GDI bitmap still selected into a DC cannot be deleted.
			IntPtr ptrBitmap = NativeMethods.SelectObject(memContext, intPtrBitmap);
			// Initial window and brush size.
			NativeMethods.SIZE s;
			s.cx = Bounds.Width;
			s.cy = Bounds.Height;
			NativeMethods.POINTAPI cp;
			// Destination is the window's top-left in screen coordinates taken from Bounds; the
			// source starts at the bitmap's origin.
			cp.x = Bounds.Left;
			cp.y = Bounds.Top;
			NativeMethods.POINTAPI pp;
			pp.x = 0;
			pp.y = 0;
			NativeMethods.BLENDFUNCTION bf;
			bf = new NativeMethods.BLENDFUNCTION();
			bf.BlendOp = 0;
			bf.BlendFlags = 0;
			// Constant alpha 255 leaves opacity entirely to the bitmap's own alpha channel.
			bf.SourceConstantAlpha = 255;
			bf.AlphaFormat = 1;
			NativeMethods.UpdateLayeredWindow(Handle, screenContext, ref cp, ref s, memContext, ref pp, 0, ref bf, ULW_ALPHA);

			// Restore
			NativeMethods.SelectObject(memContext, ptrBitmap);

			// Restore the screenContext
			NativeMethods.ReleaseDC(IntPtr.Zero, screenContext);
			// The GDI and GDI+ objects created above are released here so that repeated renders on
			// every move and repaint do not accumulate handles.
			NativeMethods.DeleteObject(intPtrBitmap);
			NativeMethods.DeleteDC(memContext);
			bitmap.Dispose();
			g.Dispose();
		}
		#endregion

		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				// Clicks must not activate this window: activation would deactivate the owner, and
				// its Deactivate handler closes an IsShown window.
				case WM_MOUSEACTIVATE:
					m.Result = (IntPtr)MA_NOACTIVATE;
					break;
				case WM_MOUSEMOVE:
					// Arms a leave notification on the first move after the cursor enters; without
					// it WM_MOUSELEAVE never arrives and OnMouseLeave would not run.
					if (!_track)
					{
						NativeMethods.TRACKMOUSEEVENT tme;
						tme = new NativeMethods.TRACKMOUSEEVENT();
						tme.cbSize = Marshal.SizeOf(typeof(NativeMethods.TRACKMOUSEEVENT));
						tme.dwFlags = TME_LEAVE;
						tme.hwnd = Handle;
						tme.dwHoverTime = HOVER_TIME;
						NativeMethods.TrackMouseEvent(ref tme);
						_track = true;
					}

					OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, Cursor.Position.X, Cursor.Position.Y, 0));
					break;
				case WM_MOUSELEAVE:
					_track = false;
					OnMouseLeave(EventArgs.Empty);
					break;
				case WM_LBUTTONDOWN:
					OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, Cursor.Position.X, Cursor.Position.Y, 0));
					break;
				case WM_LBUTTONUP:
					OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, Cursor.Position.X, Cursor.Position.Y, 0));
					m.Result = IntPtr.Zero;
					break;
				// Background erase is swallowed, since the visible content comes only from
				// UpdateLayeredWindow.
				case WM_ERASEBKGND:
					break;
				default:
					base.WndProc(ref m);
					break;
			}
		}
	}

	/// <summary>
	/// Typed view over a dictionary that can be shared by many stores; each store reads and writes
	/// keys under its own prefix and falls back to a parent store for keys it lacks. Example: with
	/// prefix "/Button/Top/Hot/", Image reads "/Button/Top/Hot/Image", and if that is absent the
	/// parent looks up the key under its own prefix.
	/// </summary>
	internal class ThemeStore
	{
		private Dictionary<string, object> _colorTable;
		private string _keyPrefix;
		private ThemeStore _parentColor;

		public ThemeStore(Dictionary<string, object> colorTable, string keyPrefix, ThemeStore parentColor)
		{
			_colorTable = colorTable;
			_keyPrefix = keyPrefix;
			_parentColor = parentColor;
		}

		/// <summary>
		/// Keeps the parent's prefix but uses a separate dictionary, so keys can be overridden
		/// locally while unset ones still read through to the parent.
		/// </summary>
		protected ThemeStore(Dictionary<string, object> colorTable, ThemeStore parentColor)
		{
			_colorTable = colorTable;
			_keyPrefix = parentColor._keyPrefix;
			_parentColor = parentColor;
		}

		/// <summary>
		/// Loads a gradient definition from the theme into keyName. When this store has no own
		/// entry and the inherited brush already has an equal definition, nothing is stored and the
		/// value stays inherited; otherwise a local GradientBrushCache is created if needed and
		/// updated in place. A missing definition removes the local entry, restoring inheritance.
		/// </summary>
		public void ApplyElement(string keyName, IStyleStore theme, string key)
		{
			var result = GradientBrushCache.LoadGradient(theme, key);

			if (result != null)
			{
				if (!HasValue(keyName))
				{
					GradientBrushCache brush = (GradientBrushCache)GetValue(keyName);
					if (brush != null && result.Equals((brush.Definition)))
						return;

					SetValue(keyName, new GradientBrushCache());
				}
				((GradientBrushCache)GetValue(keyName)).Set(result);
			}
			else
				SetValue(keyName, null);
		}

		/// <summary>
		/// Stores a SolidBrush for a non-empty theme color unless this store has no own entry and
		/// the inherited brush already has that color. Unlike ApplyElement, an empty color leaves
		/// any existing entry untouched.
		/// </summary>
		public void ApplyColor(string keyName, IStyleStore theme, string key)
		{
			var result = theme.GetColor(key, Color.Empty);

			if (!result.IsEmpty)
			{
				if (!HasValue(keyName))
				{
					SolidBrush brush = GetValue(keyName) as SolidBrush;
					if (brush != null && result == brush.Color)
						return;
				}

				SetValue(keyName, new SolidBrush(result));
			}
		}

		/// <summary>
		/// Same pattern as ApplyColor for images; an inherited image counts as equal only when it
		/// is the same instance.
		/// </summary>
		public void ApplyImage(string keyName, IStyleStore theme, string key)
		{
			var result = theme.GetImage(key, null);

			if (result != null)
			{
				if (!HasValue(keyName))
				{
					Image image = GetValue(keyName) as Image;
					if (image != null && image == result)
						return;
				}

				SetValue(keyName, result);
			}
		}

		private string KeyName(string key)
		{
			return _keyPrefix + key;
		}

		/// <summary>
		/// Own key first, then the parent chain; null when no store in the chain has the key.
		/// </summary>
		protected object GetValue(string keyName)
		{
			object value;
			if (_colorTable.TryGetValue(KeyName(keyName), out value))
				return value;

			if (_parentColor != null)
				return _parentColor.GetValue(keyName);

			return null;
		}

		/// <summary>
		/// Null removes the own entry instead of storing null, which lets GetValue fall back to the
		/// parent again; the nullable value-type properties below rely on this when assigned null.
		/// </summary>
		protected void SetValue(string keyName, object brush)
		{
			string key = KeyName(keyName);
			if (brush != null)
				_colorTable[key] = brush;
			else
				_colorTable.Remove(key);
		}

		/// <summary>
		/// Checks only this store's own key; inherited values do not count.
		/// </summary>
		protected bool HasValue(string keyName)
		{
			return _colorTable.ContainsKey(KeyName(keyName));
		}
	}

	/// <summary>
	/// Per-state item appearance whose background, border and image each inherit through the parent
	/// chain.
	/// </summary>
	internal class ItemStateStyle : ThemeStore
	{
		public ItemStateStyle(Dictionary<string, object> colorTable, string keyPrefix, ItemStateStyle parentColor)
			: base(colorTable, keyPrefix, (ThemeStore)parentColor)
		{
		}

		public GradientBrushCache Background
		{
			get { return GetValue("TbhBackground") as GradientBrushCache; }
			set { SetValue("TbhBackground", value); }
		}

		public Brush Border
		{
			get { return GetValue("Border") as Brush; }
			set { SetValue("Border", value); }
		}

		public Image Image
		{
			get { return GetValue("Image") as Image; }
			set { SetValue("Image", value); }
		}

		/// <summary>
		/// Loaded once when the type initializes and shared by every theme.
		/// </summary>
		public static readonly Image DefaultImage = Resources.Load("rm_back0.png");
	}

	/// <summary>
	/// Builds four state stores with fallback chains: Normal falls back to the parent's Normal or
	/// to the default state, Hot to the parent's Hot or to its own Normal, Pressed to its own Hot
	/// and Disabled to its own Normal.
	/// </summary>
	internal class ButtonStateStyle
	{
		/// <summary>
		/// Static, so the first ButtonStateStyle constructed creates it and later ones reuse it;
		/// its entries live in that first colorTable under that first prefix plus "Default/".
		/// </summary>
		private static ItemStateStyle _stateDefault;
		private ItemStateStyle _stateNormal;
		private ItemStateStyle _stateHot;
		private ItemStateStyle _statePressed;
		private ItemStateStyle _stateDisabled;

		public ButtonStateStyle(Dictionary<string, object> colorTable, string keyPrefix, ButtonStateStyle parentColor)
		{
			// Initialize up top level default color state.
			if (_stateDefault == null)
			{
				ItemStateStyle stateDefault = new ItemStateStyle(colorTable, keyPrefix + "Default/", null);
				stateDefault.Background = new GradientBrushCache { Complex = SystemBrushes.ControlDark };
				stateDefault.Border = SystemBrushes.ControlDarkDark;
				_stateDefault = stateDefault;
			}

			// Initialize color state
			_stateNormal = new ItemStateStyle(colorTable, keyPrefix + "Normal/", parentColor != null ? parentColor.Normal : _stateDefault);
			_stateHot = new ItemStateStyle(colorTable, keyPrefix + "Hot/", parentColor != null ? parentColor.Hot : _stateNormal);
			_statePressed = new ItemStateStyle(colorTable, keyPrefix + "Pressed/", _stateHot);
			_stateDisabled = new ItemStateStyle(colorTable, keyPrefix + "Disabled/", _stateNormal);
		}

		public ItemStateStyle Normal { get { return _stateNormal; } }
		public ItemStateStyle Hot { get { return _stateHot; } }
		public ItemStateStyle Pressed { get { return _statePressed; } }
		public ItemStateStyle Disabled { get { return _stateDisabled; } }
	}

	/// <summary>
	/// Example chain: Nested.Hot falls back to Top.Hot, then Collapsed.Hot, Collapsed.Normal and
	/// the default state, so a value set on Collapsed reaches every class that does not override
	/// it.
	/// </summary>
	internal class ButtonStyles
	{
		private ButtonStateStyle _colorClassCollapsed;
		private ButtonStateStyle _colorClassTop;
		private ButtonStateStyle _colorClassNested;

		public ButtonStyles(Dictionary<string, object> colorTable)
		{
			_colorClassCollapsed = new ButtonStateStyle(colorTable, "/Button/Collapsed/", null);
			_colorClassTop = new ButtonStateStyle(colorTable, "/Button/Top/", _colorClassCollapsed);
			_colorClassNested = new ButtonStateStyle(colorTable, "/Button/Nested/", _colorClassTop);
		}

		public ButtonStateStyle Collapsed { get { return _colorClassCollapsed; } }
		public ButtonStateStyle Top { get { return _colorClassTop; } }
		public ButtonStateStyle Nested { get { return _colorClassNested; } }
	}

	/// <summary>
	/// Numeric settings are stored boxed and cast back on read; an unset key yields null, and
	/// assigning null removes the own entry.
	/// </summary>
	internal class WindowStyle : ThemeStore
	{
		public WindowStyle(Dictionary<string, object> colorTable, string keyPrefix, WindowStyle parentColor)
			: base(colorTable, keyPrefix, (ThemeStore)parentColor)
		{
		}

		public GradientBrushCache Background
		{
			get { return GetValue("TbhBackground") as GradientBrushCache; }
			set { SetValue("TbhBackground", value); }
		}

		public GradientBrushCache Border
		{
			get { return GetValue("TbhBorder") as GradientBrushCache; }
			set { SetValue("TbhBorder", value); }
		}

		public int? ButtonBorderWidth
		{
			get { return (int?)GetValue("ButtonBorderWidth"); }
			set { SetValue("ButtonBorderWidth", value); }
		}

		public int? OuterPadding
		{
			get { return (int?)GetValue("OuterPadding"); }
			set { SetValue("OuterPadding", value); }
		}

		public int? InnerPadding
		{
			get { return (int?)GetValue("InnerPadding"); }
			set { SetValue("InnerPadding", value); }
		}

		public float? BorderGapAngle
		{
			get { return (float?)GetValue("BorderGapAngle"); }
			set { SetValue("BorderGapAngle", value); }
		}

		public float? StartAngle
		{
			get { return (float?)GetValue("StartAngle"); }
			set { SetValue("StartAngle", value); }
		}
	}

	/// <summary>
	/// Tooltip text, background and border settings, with the same boxing and null-removal rules as
	/// WindowStyle.
	/// </summary>
	internal class TooltipStyle : ThemeStore
	{
		public TooltipStyle(Dictionary<string, object> colorTable, string keyPrefix, TooltipStyle parentColor)
			: base(colorTable, keyPrefix, parentColor)
		{
		}

		public Font Font
		{
			get { return GetValue("Font") as Font; }
			set { SetValue("Font", value); }
		}

		public Brush TextBrush
		{
			get { return GetValue("TextBrush") as Brush; }
			set { SetValue("TextBrush", value); }
		}

		public GradientBrushCache Background
		{
			get { return GetValue("TbhBackground") as GradientBrushCache; }
			set { SetValue("TbhBackground", value); }
		}

		public int? BorderWidth
		{
			get { return (int?)GetValue("BorderWidth"); }
			set { SetValue("BorderWidth", value); }
		}

		public Color? BorderColor
		{
			get { return (Color?)GetValue("BorderColor"); }
			set { SetValue("BorderColor", value); }
		}

		public int? PaddingHorizontal
		{
			get { return (int?)GetValue("PaddingHorizontal"); }
			set { SetValue("PaddingHorizontal", value); }
		}

		public int? PaddingVertical
		{
			get { return (int?)GetValue("PaddingVertical"); }
			set { SetValue("PaddingVertical", value); }
		}
	}

	/// <summary>
	/// All stores share colorTable, and their distinct prefixes keep the keys apart.
	/// </summary>
	internal class RadialMenuTheme
	{
		private Dictionary<string, object> colorTable = new Dictionary<string, object>();
		private ButtonStyles _button;
		private WindowStyle _window;
		private TooltipStyle _tooltip;
		private RadialMenuStateStyles _item;

		public RadialMenuTheme()
		{
			ButtonStyles = new ButtonStyles(colorTable);

			// Initialize Button color state.
			ButtonStyles.Collapsed.Normal.Image = ItemStateStyle.DefaultImage;
			// Through the button fallback chains these Collapsed images are also what the Top and
			// Nested states show until they set their own.
			ButtonStyles.Collapsed.Hot.Image = ItemStateStyle.DefaultImage;
			ButtonStyles.Collapsed.Pressed.Image = ItemStateStyle.DefaultImage;
			ButtonStyles.Collapsed.Disabled.Image = ItemStateStyle.DefaultImage;

			// Initialize Form Color.
			WindowStyle win = new WindowStyle(colorTable, "/Window/", null);
			// StartAngle is left unset here, so its getter returns null.
			win.Background = new GradientBrushCache { Complex = SystemBrushes.Control };
			win.ButtonBorderWidth = 1;
			win.OuterPadding = 1;
			win.InnerPadding = 2;
			win.BorderGapAngle = 1.4f;
			WindowStyle = win;

			// Initialize Tooltip text.
			TooltipStyle tooltip = new TooltipStyle(colorTable, "/Tooltip/", null);
			tooltip.Font = SystemFonts.DefaultFont;
			tooltip.TextBrush = SystemBrushes.InfoText;
			tooltip.Background = new GradientBrushCache { Complex = SystemBrushes.Info };
			tooltip.BorderWidth = 1;
			tooltip.BorderColor = SystemColors.InfoText;
			tooltip.PaddingHorizontal = 4;
			tooltip.PaddingVertical = 4;
			TooltipStyle = tooltip;

			// Initialize item styles.
			ItemStyle = new RadialMenuStateStyles(colorTable, "/Items/");
		}

		public ButtonStyles ButtonStyles { get { return _button; } private set { _button = value; } }
		public WindowStyle WindowStyle { get { return _window; } private set { _window = value; } }
		public TooltipStyle TooltipStyle { get { return _tooltip; } private set { _tooltip = value; } }
		public RadialMenuStateStyles ItemStyle { get { return _item; } private set { _item = value; } }
	}

	/// <summary>
	/// Menu item appearance; besides the shared-table constructor it can be cloned into a private
	/// overlay.
	/// </summary>
	internal class MenuItemStyle : ThemeStore
	{
		public MenuItemStyle(Dictionary<string, object> colorTable, string keyPrefix, MenuItemStyle parentColor)
			: base(colorTable, keyPrefix, (ThemeStore)parentColor)
		{
		}
		private MenuItemStyle(MenuItemStyle parentColor)
			: base(new Dictionary<string, object>(), parentColor)
		{
		}

		public Brush Highlight
		{
			get { return GetValue("Highlight") as Brush; }
			set { SetValue("Highlight", value); }
		}

		public int? HighlightWidth
		{
			get { return (int?)GetValue("HighlightWidth"); }
			set { SetValue("HighlightWidth", value); }
		}

		public GradientBrushCache Background
		{
			get { return GetValue("TbhBackground") as GradientBrushCache; }
			set { SetValue("TbhBackground", value); }
		}

		public GradientBrushCache Border
		{
			get { return GetValue("TbhBorder") as GradientBrushCache; }
			set { SetValue("TbhBorder", value); }
		}

		public GradientBrushCache ExpandableBorder
		{
			get { return GetValue("TbhExpandableBorder") as GradientBrushCache; }
			set { SetValue("TbhExpandableBorder", value); }
		}

		public GradientBrushCache HotExpandableBorder
		{
			get { return GetValue("TbhHotExpandableBorder") as GradientBrushCache; }
			set { SetValue("TbhHotExpandableBorder", value); }
		}

		public Brush SubmenuArrowBrush
		{
			get { return GetValue("SubmenuArrowBrush") as Brush; }
			set { SetValue("SubmenuArrowBrush", value); }
		}

		public Brush HotSubmenuArrowBrush
		{
			get { return GetValue("HotSubmenuArrowBrush") as Brush; }
			set { SetValue("HotSubmenuArrowBrush", value); }
		}

		public Font Font
		{
			get { return GetValue("Font") as Font; }
			set { SetValue("Font", value); }
		}

		public Brush TextBrush
		{
			get { return GetValue("TextBrush") as Brush; }
			set { SetValue("TextBrush", value); }
		}

		public int? TextImagePadding
		{
			get { return (int?)GetValue("TextImagePadding"); }
			set { SetValue("TextImagePadding", value); }
		}

		public Brush CheckMarkBrush
		{
			get { return GetValue("CheckMarkBrush") as Brush; }
			set { SetValue("CheckMarkBrush", value); }
		}

		public int? CheckMarkWidth
		{
			get { return (int?)GetValue("CheckMarkWidth"); }
			set { SetValue("CheckMarkWidth", value); }
		}

		/// <summary>
		/// Returns a store with an empty private dictionary and the same prefix whose reads fall
		/// through to color; setting properties on the clone leaves color unchanged.
		/// </summary>
		public static MenuItemStyle Clone(MenuItemStyle color)
		{
			return new MenuItemStyle(color);
		}
	}
	#endregion
}
