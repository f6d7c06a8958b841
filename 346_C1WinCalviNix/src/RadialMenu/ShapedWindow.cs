/*
 * Creates a borderless popup tool window that never takes activation and paints it with per-pixel
 * alpha: subclasses draw into an ARGB bitmap through DrawContent, and Redraw pushes that bitmap to
 * the layered window. One process-wide message filter forwards every message on the application's
 * message loop to all live instances through a shared static event. An AutoHide instance shuts
 * itself down on a mouse press outside its own window, and when its owner closes, deactivates,
 * loses focus, moves or resizes. Other instances shut down only when the owner closes, and
 * otherwise follow the owner by the owner's movement delta. Shutdown removes every hook, destroys
 * the handle and raises Closed.
 */
namespace C1.Win.CalviNix.RadialMenu
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using C1.Util.Win;

	internal abstract class ShapedWindow : NativeWindow
	{
		/// <summary>
		/// Raised as the last step of Shutdown, after the handle has been destroyed.
		/// </summary>
		public EventHandler Closed;

		#region * fields

		/// <summary>
		/// Creating this instance runs MessageHandler's static constructor, which registers a
		/// separate filter instance with Application.
		/// </summary>
		private static MessageHandler s_msgHandler;
		/// <summary>
		/// True while a TME_LEAVE request is outstanding, so TrackMouseEvent is called only once
		/// for each time the mouse enters; WM_MOUSELEAVE resets it.
		/// </summary>
		bool _trackingMouseEvent = false;

		#endregion

		#region * construction and disposal

		static ShapedWindow()
		{
			s_msgHandler = new MessageHandler();
		}

		/// <summary>
		/// Hooks the global message event and the owner's events, then creates and shows the window
		/// without activating it. Nothing is painted until Redraw is called. With a null owner
		/// there is no owner window and no owner subscriptions.
		/// </summary>
		public ShapedWindow(Form owner, Rectangle bounds, bool autoHide)
		{
			AutoHide = autoHide;
			Owner = owner;
			
			ShapedWindow.MessageHandler.MessageEvent += new EventHandler<ShapedWindow.MessageHandler.MessageEventArgs>(
				this.MessageEventHandler);
			Bounds = bounds;
			CreateParams cp = new CreateParams();
			if (Owner != null){
				// For a WS_POPUP window this handle becomes the owner window, not a child parent.
				cp.Parent = Owner.Handle;
				// Baseline for the movement deltas computed in OnOwnerRelocated.
				LastOwnerLocation = Owner.Location;
			}
			SubscribeToOwnerEvents();
			cp.X = Bounds.X;
			cp.Y = Bounds.Y;
			cp.Width = Bounds.Width;
			cp.Height = Bounds.Height;
			cp.Style = unchecked((int)Win32.WS_POPUP);
			// Only AutoHide windows are made topmost.
			cp.ExStyle = 0x08080000 /* WS_EX_NOACTIVATE | WS_EX_LAYERED */ | unchecked((int)(Win32.WS_EX_TOOLWINDOW | (AutoHide ? Win32.WS_EX_TOPMOST : 0)));
			CreateHandle(cp);
			Win32.ShowWindow(Handle, (int)Win32.ShowWindowCommands.SW_SHOWNOACTIVATE);
		}

		/// <summary>
		/// Unhooks before hiding so that no filter or owner event re-enters during teardown. Owner
		/// is cleared only after UnsubscribeFromOwnerEvents, which needs it to remove the handlers.
		/// </summary>
		public void Shutdown()
		{
			ShapedWindow.MessageHandler.MessageEvent -= new EventHandler<ShapedWindow.MessageHandler.MessageEventArgs>(
				this.MessageEventHandler);
			UnsubscribeFromOwnerEvents();
			Owner = null;
			Win32.ShowWindow(Handle, (int)Win32.ShowWindowCommands.SW_HIDE);
			DestroyHandle();
			if (Closed != null)
				Closed(this, EventArgs.Empty);
		}

		#endregion

		#region * message handling

		/// <summary>
		/// Handled is always false, so every message still reaches normal dispatch. For a button
		/// press anywhere in the application, the window under the cursor is compared with this
		/// one, and a press on any other window closes this one.
		/// </summary>
		private void MessageEventHandler(object sender, MessageHandler.MessageEventArgs e)
		{
			e.Handled = false;
			if (!this.AutoHide)
				return;
			switch (e.Message.Msg)
			{
				case 0xA1: // WM_NCLBUTTONDOWN
				case 0xA4: // WM_NCRBUTTONDOWN
				case 0xA7: // WM_NCMBUTTONDOWN
				case Win32.WM_LBUTTONDOWN:
				case Win32.WM_RBUTTONDOWN:
				case Win32.WM_MBUTTONDOWN:
					// hide on external click
					Win32.POINT pt = new Win32.POINT();
					pt.x = Cursor.Position.X;
					pt.y = Cursor.Position.Y;
					IntPtr hWnd = Win32.WindowFromPoint(pt);
					if (this.Handle != hWnd)
						this.Shutdown();
					break;
			}
		}

		#endregion

		#region * event dispatch and handlers

		// subscription

		private void SubscribeToOwnerEvents()
		{
			// With no owner, nothing is subscribed, which matches the early return in
			// UnsubscribeFromOwnerEvents.
			if (this.Owner == null)
				return;
			this.Owner.Closed += new EventHandler(this.Owner_Closed);
			this.Owner.SizeChanged += new EventHandler(this.Owner_SizeChanged);
			this.Owner.LocationChanged += new EventHandler(this.Owner_LocationChanged);
			this.Owner.Deactivate += new EventHandler(this.Owner_Deactivate);
			this.Owner.LostFocus += new EventHandler(this.Owner_LostFocus);
			// Deactivation of the owner's parent form is routed to the same handler as the owner's
			// own deactivation.
			if (this.Owner.ParentForm != null)
				this.Owner.ParentForm.Deactivate += new EventHandler(this.Owner_Deactivate);
		}

		private void UnsubscribeFromOwnerEvents()
		{
			if (this.Owner == null)
				return;
			this.Owner.Closed -= new EventHandler(this.Owner_Closed);
			this.Owner.SizeChanged -= new EventHandler(this.Owner_SizeChanged);
			this.Owner.LocationChanged -= new EventHandler(this.Owner_LocationChanged);
			this.Owner.Deactivate -= new EventHandler(this.Owner_Deactivate);
			this.Owner.LostFocus -= new EventHandler(this.Owner_LostFocus);
			if (this.Owner.ParentForm != null)
				this.Owner.ParentForm.Deactivate -= new EventHandler(this.Owner_Deactivate);
		}

		// actual event handling

		private void Owner_LostFocus(object sender, EventArgs e)
		{
			this.OnOwnerEvent(OwnerEvent.LostFocus);
		}

		private void Owner_Deactivate(object sender, EventArgs e)
		{
			this.OnOwnerEvent(OwnerEvent.Deactivate);
		}

		private void Owner_LocationChanged(object sender, EventArgs e)
		{
			this.OnOwnerEvent(OwnerEvent.LocationChanged);
		}

		private void Owner_SizeChanged(object sender, EventArgs e)
		{
			this.OnOwnerEvent(OwnerEvent.SizeChanged);
		}

		private void Owner_Closed(object sender, EventArgs e)
		{
			this.OnOwnerEvent(OwnerEvent.Closed);
		}

		private enum OwnerEvent {
			Closed = 0,
			Deactivate,
			LostFocus,
			SizeChanged,
			LocationChanged
		}

		/// <summary>
		/// Closed shuts down every instance. The other events shut down only AutoHide instances,
		/// and for a window that does not auto-hide, an owner move is followed instead.
		/// </summary>
		private void OnOwnerEvent(OwnerEvent oe)
		{
			switch (oe)
			{
				case OwnerEvent.Closed:
					this.Shutdown();
					break;
				case OwnerEvent.Deactivate:
					if (this.AutoHide)
					{
						this.Shutdown();
					}
					break;
				case OwnerEvent.LostFocus:
					if (this.AutoHide)
					{
						this.Shutdown();
					}
					break;
				case OwnerEvent.SizeChanged:
					if (this.AutoHide)
					{
						this.Shutdown();
					}
					break;
				case OwnerEvent.LocationChanged:
					if (this.AutoHide)
					{
						this.Shutdown();
					}
					else
					{
						this.OnOwnerRelocated();
					}
					break;
			}
		}

		private void Shutdown(object sender, EventArgs e)
		{
			this.Shutdown();
		}

		/// <summary>
		/// For example, if the owner moves from (100,100) to (130,90), then dx=30 and dy=-10. The
		/// baseline is updated before Move, so the next move is measured from the new position.
		/// </summary>
		private void OnOwnerRelocated()
		{ 
			if (this.Owner == null)
				return;
			int dx = this.Owner.Location.X - LastOwnerLocation.X;
			int dy = this.Owner.Location.Y - LastOwnerLocation.Y;
			LastOwnerLocation = this.Owner.Location;
			this.Move(dx, dy);
		}

		#endregion

		#region * properties

		public Form Owner
		{ 
			get; 
			private set; 
		}

		public bool AutoHide
		{ 
			get; 
			set; 
		}

		protected Rectangle Bounds
		{ 
			get; 
			set;
		}

		private Point LastOwnerLocation
		{ 
			get; 
			set; 
		}

		#endregion

		#region * methods

		/// <summary>
		/// Offsets Bounds and then repaints. Redraw is what actually repositions the window,
		/// because UpdateLayeredWindow takes its position from Bounds. Subclasses are then told the
		/// delta.
		/// </summary>
		public void Move(int dx, int dy)
		{
			Rectangle rc = Bounds;
			rc.Offset(dx, dy);
			Bounds = rc;
			Redraw();
			OnWindowMoved(dx, dy);
		}

		/// <summary>
		/// The cookie is passed unchanged to DrawContent. The screen position and size come from
		/// Bounds, so this call also moves or resizes the window. ULW_ALPHA with AC_SRC_ALPHA and a
		/// constant alpha of 255 gives per-pixel transparency from the bitmap's alpha channel.
		/// </summary>
		public void Redraw(object cookie = null)
		{
			Bitmap image = new Bitmap(Bounds.Width, Bounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			Graphics g = Graphics.FromImage(image);
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			DrawContent(g, cookie);

			IntPtr screenDC = Win32.GetDC(IntPtr.Zero);
			IntPtr memDC = Win32.CreateCompatibleDC(screenDC);
			// Transparent black is the background colour used when converting the bitmap to a GDI
			// handle.
			IntPtr hBitmap = image.GetHbitmap(Color.FromArgb(0));
			IntPtr oldBitmap = Win32.SelectObject(memDC, hBitmap);

			Win32.SIZE size;
			size.cx = Bounds.Width;
			size.cy = Bounds.Height;
			Win32.POINT point;
			point.x = Bounds.Left;
			point.y = Bounds.Top;

			Win32.POINT pointSource;
			pointSource.x = 0;
			pointSource.y = 0;
			Win32.BLENDFUNCTION blend = new Win32.BLENDFUNCTION();
			blend.BlendOp = Win32.AC_SRC_OVER;
			blend.BlendFlags = 0;
			blend.SourceConstantAlpha = 255;
			blend.AlphaFormat = Win32.AC_SRC_ALPHA;

			Win32.UpdateLayeredWindow(Handle, screenDC, ref point, ref size, memDC,
				ref pointSource, 0, ref blend, Win32.ULW_ALPHA);

			// The previous bitmap is selected back into the memory DC before hBitmap is deleted,
			// because a bitmap still selected into a DC cannot be deleted.
			Win32.SelectObject(memDC, oldBitmap);
			Win32.ReleaseDC(IntPtr.Zero, screenDC);

			Win32.DeleteObject(hBitmap);
			Win32.DeleteDC(memDC);
			image.Dispose();
			g.Dispose();
		}

		protected abstract void OnWindowMoved(int dx, int dy);

		protected abstract void DrawContent(Graphics g, Object cookie = null);

		#endregion

		#region * overrides

		/// <summary>
		/// Mouse coordinates given to the abstract handlers are screen coordinates from
		/// Cursor.Position, not client coordinates. The mouse and erase messages handled here are
		/// not passed to base.WndProc.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case (int)Win32.WM_MOUSEACTIVATE:
					// Clicking the window does not activate it, so the owner keeps focus and does
					// not raise Deactivate.
					m.Result = (IntPtr)Win32.MA_NOACTIVATE;
					break;
				case (int)Win32.WM_MOUSEMOVE:
					if (!_trackingMouseEvent)
					{
						Win32.TRACKMOUSEEVENT tme = new Win32.TRACKMOUSEEVENT();
						tme.cbSize = Marshal.SizeOf(typeof(Win32.TRACKMOUSEEVENT));
						tme.dwFlags = Win32.TME_LEAVE;
						tme.hwndTrack = this.Handle;
						tme.dwHoverTime = 300;
						Win32.TrackMouseEvent(ref tme);
						_trackingMouseEvent = true;
					}
					this.OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, Cursor.Position.X, Cursor.Position.Y, 0));
					break;
				case (int)Win32.WM_MOUSELEAVE:
					_trackingMouseEvent = false;
					this.OnMouseLeave(EventArgs.Empty);
					return;
				case Win32.WM_LBUTTONDOWN:
					this.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, Cursor.Position.X, Cursor.Position.Y, 0));
					break;
				case (int)Win32.WM_LBUTTONUP:
					this.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, Cursor.Position.X, Cursor.Position.Y, 0));
					m.Result = IntPtr.Zero;
					break;
				case 0x14: // WM_ERASEBKGND
					break;
				default:
					base.WndProc(ref m);
					break;
			}
			return;
		}

		protected abstract void OnMouseDown(MouseEventArgs me);
		protected abstract void OnMouseUp(MouseEventArgs me);
		protected abstract void OnMouseMove(MouseEventArgs me);
		protected abstract void OnMouseLeave(EventArgs me);

		#endregion

		/// <summary>
		/// Publishes every pre-filtered message to all ShapedWindow instances through one static
		/// event. All listeners receive the same args object, and its final Handled value decides
		/// whether the message is consumed.
		/// </summary>
		private class MessageHandler : IMessageFilter
		{
			public class MessageEventArgs : EventArgs {
				public Message Message { get; set; }
				public bool Handled { get; set; }
			}

			public static EventHandler<MessageEventArgs> MessageEvent;
			private static MessageHandler s_messageHandler;

			static MessageHandler()
			{
				s_messageHandler = new MessageHandler();
				Application.AddMessageFilter(s_messageHandler);
			}

			#region IMessageFilter Members

			public bool PreFilterMessage(ref Message m)
			{
				try
				{
					if (MessageEvent != null)
					{
						// notify listeners
						MessageEventArgs me = new MessageEventArgs() { Message = m, Handled = false };
						MessageEvent(this, me);
						return me.Handled;
					}
					else
						return false;
				}
				catch (Exception e)
				{
					// An exception from a listener is reported as a thread exception, and the
					// message is then dispatched normally.
					Application.OnThreadException(e);
					return false;
				}
			}

			#endregion
		}
	}
}
