/*
 * Draws a thin shadow around a borderless ribbon form using four separate layered popup windows,
 * one per side, and lets the user resize the form by dragging those shadows. The manager keeps the
 * state the strips share: the owner form, the last painted active flag, colour and opacity, and
 * whether the shadows are shown. Callers position the strips with UpdateShadowBounds, then repaint
 * them through ApplyShadowColor, which hands each strip a cached per-pixel-alpha bitmap pushed
 * with UpdateLayeredWindow. A left-button drag on a strip turns into new owner bounds, clamped to
 * the form's size limits and applied through a short timer or on release.
 */
using System;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using C1.Util.Win;

namespace C1.Win.Ribbon
{
	internal class RibbonShadowManager
	{
		/// <summary>
		/// The form the shadows belong to. ReleaseShadows sets it to null, so no other member may
		/// be called after that.
		/// </summary>
		private C1RibbonForm owner;
		private C1.Win.Ribbon.RibbonShadowManager.ShadowWindow leftShadow;
		private C1.Win.Ribbon.RibbonShadowManager.ShadowWindow rightShadow;
		private C1.Win.Ribbon.RibbonShadowManager.ShadowWindow topShadow;
		private C1.Win.Ribbon.RibbonShadowManager.ShadowWindow bottomShadow;
		/// <summary>
		/// isActive, shadowColor and opacity hold the values the bitmaps were last painted with;
		/// ApplyShadowColor compares them with the owner's live values to decide whether a repaint
		/// is forced.
		/// </summary>
		private bool isActive;
		/// <summary>
		/// True from ShowShadows until HideShadows or ReleaseShadows. ShadowWindow.WndProc reads it
		/// to refuse show requests that did not come from ShowShadows.
		/// </summary>
		private bool shown;
		private double opacity;
		private bool pendingUpdate;
		private System.Drawing.Color shadowColor = System.Drawing.Color.Empty;
		
		/// <summary>
		/// Each strip is created hidden and its window handle does not exist yet;
		/// OnShadowHandleCreated finishes the setup once Windows creates it.
		/// </summary>
		internal RibbonShadowManager(C1.Win.Ribbon.C1RibbonForm form)
		{
			this.owner = form;
			this.opacity = form.Opacity;
			this.leftShadow = new C1.Win.Ribbon.RibbonShadowManager.ShadowWindow(this, C1.Win.Ribbon.RibbonShadowManager.ShadowSide.Left);
			this.rightShadow = new C1.Win.Ribbon.RibbonShadowManager.ShadowWindow(this, C1.Win.Ribbon.RibbonShadowManager.ShadowSide.Right);
			this.topShadow = new C1.Win.Ribbon.RibbonShadowManager.ShadowWindow(this, C1.Win.Ribbon.RibbonShadowManager.ShadowSide.Top);
			this.bottomShadow = new C1.Win.Ribbon.RibbonShadowManager.ShadowWindow(this, C1.Win.Ribbon.RibbonShadowManager.ShadowSide.Bottom);
		}
		
		/// <summary>
		/// Clears the flags first, then disposes each strip once. The null checks make a second
		/// call a no-op for the strips.
		/// </summary>
		internal void ReleaseShadows()
		{
			this.PendingUpdate = false;
			this.shown = false;
			this.owner = null;
			if (this.leftShadow != null)
			{
				this.leftShadow.Dispose();
				this.leftShadow = null;
			}
			if (this.rightShadow != null)
			{
				this.rightShadow.Dispose();
				this.rightShadow = null;
			}
			if (this.topShadow != null)
			{
				this.topShadow.Dispose();
				this.topShadow = null;
			}
			if (this.bottomShadow != null)
			{
				this.bottomShadow.Dispose();
				this.bottomShadow = null;
			}
		}
		
		internal bool IsShown
		{
			get
			{
				return this.shown;
			}
		}
		
		/// <summary>
		/// Plain flag with no logic of its own. ShowShadows, HideShadows and ReleaseShadows all
		/// clear it.
		/// </summary>
		internal bool PendingUpdate
		{
			get
			{
				return this.pendingUpdate;
			}
			set
			{
				this.pendingUpdate = value;
			}
		}
		
		/// <summary>
		/// Converts the cached form opacity (0.0 to 1.0) to a byte, truncating: 1.0 gives 255 and
		/// 0.5 gives 127.
		/// </summary>
		internal byte ShadowAlpha
		{
			get
			{
				return (byte) (this.opacity * (double) 255);
			}
		}
		
		/// <summary>
		/// The order matters. shown must be true before ShowWindow runs, or WndProc swallows the
		/// show message. The bounds must be set before ApplyShadowColor, because
		/// UpdateLayeredWindow places each strip at the windowX/windowY that SetShadowBounds
		/// computes.
		/// </summary>
		internal void ShowShadows(bool active)
		{
			this.PendingUpdate = false;
			this.shown = true;
			this.UpdateShadowBounds();
			this.ApplyShadowColor(active);
			this.leftShadow.ShowWithoutActivating();
			this.rightShadow.ShowWithoutActivating();
			this.topShadow.ShowWithoutActivating();
			this.bottomShadow.ShowWithoutActivating();
		}
		
		/// <summary>
		/// Does nothing but clear PendingUpdate when the shadows are already hidden.
		/// </summary>
		internal void HideShadows()
		{
			this.PendingUpdate = false;
			if (this.shown)
			{
				this.leftShadow.Visible = false;
				this.rightShadow.Visible = false;
				this.topShadow.Visible = false;
				this.bottomShadow.Visible = false;
				this.shown = false;
			}
		}
		
		/// <summary>
		/// Reads the owner bounds once and gives the same rectangle to all four strips; each strip
		/// works out its own outside band.
		/// </summary>
		internal void UpdateShadowBounds()
		{
			System.Drawing.Rectangle bounds = this.owner.Bounds;
			this.leftShadow.SetShadowBounds(bounds);
			this.rightShadow.SetShadowBounds(bounds);
			this.topShadow.SetShadowBounds(bounds);
			this.bottomShadow.SetShadowBounds(bounds);
		}
		
		/// <summary>
		/// Repaints only when the form opacity moved away from the cached value. The unchanged case
		/// costs nothing.
		/// </summary>
		internal void SyncOpacity()
		{
			if (this.opacity != this.owner.Opacity)
			{
				this.ApplyShadowColor(true);
			}
		}
		
		/// <summary>
		/// changed is true when the active state, caption colour or opacity differ from the cache.
		/// It forces every strip to redraw its bitmap. Otherwise a strip repaints only if its size
		/// changed, yet UpdateLayeredWindow still runs so a new position takes effect.
		/// </summary>
		internal void ApplyShadowColor(bool active)
		{
			bool changed = false;
			Color color = this.owner.GetCaptionColor(active);
			if ((active != this.isActive || color != this.shadowColor || this.opacity != this.owner.Opacity))
			{
				this.opacity = this.owner.Opacity;
				this.shadowColor = color;
				this.isActive = active;
				changed = true;
			}
			this.leftShadow.UpdateLayeredBitmap(changed);
			this.rightShadow.UpdateLayeredBitmap(changed);
			this.topShadow.UpdateLayeredBitmap(changed);
			this.bottomShadow.UpdateLayeredBitmap(changed);
		}
		
		/// <summary>
		/// Re-applies the owner's TopMost state to every strip. The SetWindowPos flags keep each
		/// strip's position, size and activation unchanged.
		/// </summary>
		internal void SyncTopMost()
		{
			bool topMost = this.owner.TopMost;
			this.leftShadow.SetTopMost(topMost);
			this.rightShadow.SetTopMost(topMost);
			this.topShadow.SetTopMost(topMost);
			this.bottomShadow.SetTopMost(topMost);
		}
		
		/// <summary>
		/// Checks the cached isActive rather than asking the form, so it relies on ApplyShadowColor
		/// or OnShadowHandleCreated having refreshed that value.
		/// </summary>
		internal void ActivateOwner()
		{
			if (!this.IsOwnerActive)
			{
				this.owner.Activate();
			}
		}
		
		/// <summary>
		/// Private pass-through properties read by the nested ShadowWindow, which can reach private
		/// members of its enclosing class.
		/// </summary>
		private System.Drawing.Color ShadowColor
		{
			get
			{
				return this.shadowColor;
			}
		}
		
		private bool IsOwnerActive
		{
			get
			{
				return this.isActive;
			}
		}
		
		private System.IntPtr OwnerHandle
		{
			get
			{
				return this.owner.Handle;
			}
		}
		
		private bool OwnerHandleCreated
		{
			get
			{
				return this.owner.IsHandleCreated;
			}
		}
		
		private int OwnerWidth
		{
			get
			{
				return this.owner.Width;
			}
		}
		
		private int OwnerHeight
		{
			get
			{
				return this.owner.Height;
			}
		}
		
		private System.Drawing.Rectangle OwnerBounds
		{
			get
			{
				return this.owner.Bounds;
			}
			set
			{
				this.owner.Bounds = value;
			}
		}
		
		private bool OwnerFixedBorder
		{
			get
			{
				return this.owner.IsFixedBorder;
			}
		}

		/// <summary>
		/// Takes the larger of the form's MinimumSize width and the system minimum window width,
		/// raised to the preferred width when AutoSize is on. For example, MinimumSize width 300
		/// with a smaller system minimum gives 300; with AutoSize and a preferred width of 450 it
		/// gives 450.
		/// </summary>
		private int MinimumWidth
		{
			get
			{
                System.Drawing.Size preferredSize = this.owner.PreferredSize;
				int result = Math.Max(this.owner.MinimumSize.Width, SystemInformation.MinimumWindowSize.Width);
				if (this.owner.AutoSize && preferredSize.Width > result)
				{
					return preferredSize.Width;
				}
				return result;
			}
		}

        /// <summary>
        /// Same rule as MinimumWidth, applied to heights.
        /// </summary>
        private int MinimumHeight
		{
			get
			{
				System.Drawing.Size preferredSize = this.owner.PreferredSize;
                int result = Math.Max(this.owner.MinimumSize.Height, SystemInformation.MinimumWindowSize.Height);
				if (this.owner.AutoSize && preferredSize.Height > result)
				{
					return preferredSize.Height;
				}
				return result;
			}
		}

        /// <summary>
        /// A value of 0 means no limit: the drag clamps in OnMouseMove apply a maximum only when it
        /// is greater than 0.
        /// </summary>
        private int MaximumWidth
		{
			get
			{
                return this.owner.MaximumSize.Width;
			}
		}

        private int MaximumHeight
		{
			get
			{
                return this.owner.MaximumSize.Height;
			}
		}

		private bool OwnerTopMost
		{
			get
			{
				return this.owner.TopMost;
			}
		}
		
		/// <summary>
		/// Setting GWLP_HWNDPARENT (-8) makes the form the owner of the shadow window. The cached
		/// active state and colour are refreshed from the form, and a strip created while the
		/// shadows are shown is painted at once.
		/// </summary>
		private void OnShadowHandleCreated(C1.Win.Ribbon.RibbonShadowManager.ShadowWindow shadow)
		{
			Win32.SetWindowLongPtr(shadow.Handle, -8, this.owner.Handle);
			this.isActive = this.owner.IsActive;
			this.shadowColor = this.owner.GetCaptionColor(this.isActive);
			if (this.shown)
			{
				shadow.UpdateLayeredBitmap(true);
			}
		}
		
		private void RefreshKeyTips()
		{
			this.owner.RefreshKeyTipsIfVisible();
		}

		/// <summary>
		/// Which edge of the form a strip covers. It decides the strip's geometry, its hit zones
		/// and what is drawn on it.
		/// </summary>
		private enum ShadowSide
		{
			Left = 0,
			Right = 1,
			Top = 2,
			Bottom = 3
		}


		/// <summary>
		/// One 9-pixel layered popup strip along one side of the owner. It paints itself from a
		/// cached bitmap and turns left-button drags into resize requests for the owner.
		/// </summary>
		private class ShadowWindow : System.Windows.Forms.Control
		{
			/// <summary>
			/// The resize edge or corner under the mouse, chosen by UpdateHitZone from the strip's
			/// side and the pointer position.
			/// </summary>
			private enum HitZone
			{
                None = 0,
                Left = 1,
                TopLeft = 2,
                Top = 3,
                TopRight = 4,
                Right = 5,
                BottomLeft = 6,
                Bottom = 7,
                BottomRight = 8
			}
			
			/// <summary>
			/// The cursor last assigned, kept so the Cursor property is set only when the kind
			/// actually changes.
			/// </summary>
			private enum CursorKind
			{
				None = 0,
				VerticalResize = 1,
				HorizontalResize = 2,
				DiagonalNwse = 3,
				DiagonalNesw = 4
			}
			
			/// <summary>
			/// Thickness of every strip in pixels; the layout and drawing code use the same value 9
			/// as a literal.
			/// </summary>
			private const int ShadowSize = 9;
			
			/// <summary>
			/// Corner zone lengths: 29 px along the left and right strips and 20 px along the top
			/// and bottom strips, matching the literals in UpdateHitZone. CornerWidth also sets the
			/// resize timer interval.
			/// </summary>
			private const int CornerHeight = 29;
			
			private const int CornerWidth = 20;
			
			/// <summary>
			/// Equals the 3-pixel size difference that OnResizeTimerTick requires before it moves
			/// the form.
			/// </summary>
			private const int ResizeThreshold = 3;
			
			private C1.Win.Ribbon.RibbonShadowManager manager;
			
			private C1.Win.Ribbon.RibbonShadowManager.ShadowSide side;
			
			private C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone hitZone;
			
			private C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.CursorKind cursorKind;
			
			/// <summary>
			/// dragStart is the press point in screen coordinates and dragBounds the owner bounds
			/// at that moment. Every move measures from these, not from the previous move.
			/// </summary>
			private System.Drawing.Point dragStart;
			
			private System.Drawing.Rectangle dragBounds;
			
			private System.Drawing.Bitmap bitmap;
			
			/// <summary>
			/// Screen position of the strip, set by SetShadowBounds and used as the
			/// UpdateLayeredWindow destination.
			/// </summary>
			private int windowX;
			
			private int windowY;
			
			/// <summary>
			/// Size of the cached bitmap. It is the size passed to UpdateLayeredWindow, and a
			/// mismatch with the wanted size makes GetShadowBitmap rebuild the bitmap.
			/// </summary>
			private int bitmapWidth;
			
			private int bitmapHeight;
			
			private bool dragging;
			
			/// <summary>
			/// True after OnMouseDown sent WM_ENTERSIZEMOVE to the owner, so exactly one
			/// WM_EXITSIZEMOVE follows.
			/// </summary>
			private bool sizeMoveEntered;
			
			private System.Windows.Forms.Timer resizeTimer;
			
			/// <summary>
			/// The latest clamped bounds from a drag, waiting to be applied; resizePending says
			/// whether they have been applied yet.
			/// </summary>
			private System.Drawing.Rectangle pendingBounds;
			
			private bool resizePending;

			/// <summary>
			/// The timer interval is CornerWidth, that is 20 ms, so the owner is resized at most
			/// once per tick during a drag.
			/// </summary>
			internal ShadowWindow(C1.Win.Ribbon.RibbonShadowManager manager, C1.Win.Ribbon.RibbonShadowManager.ShadowSide side)
			{
				this.resizeTimer = new System.Windows.Forms.Timer();
				this.resizeTimer.Interval = C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.CornerWidth;
				this.resizeTimer.Tick += new System.EventHandler(this.OnResizeTimerTick);
				this.manager = manager;
				this.side = side;
				this.Visible = false;
			}

			/// <summary>
			/// Stops the timer and detaches its handler before disposing it, so no tick can reach a
			/// strip whose bitmap is already gone.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					if (this.bitmap != null)
					{
						this.bitmap.Dispose();
						this.bitmap = null;
					}
					if (this.resizeTimer != null)
					{
						this.resizeTimer.Stop();
						this.resizeTimer.Tick -= new System.EventHandler(this.OnResizeTimerTick);
						this.resizeTimer.Dispose();
						this.resizeTimer = null;
					}
				}
				base.Dispose(disposing);
			}

			/// <summary>
			/// Applies the pending bounds only when their width or height differs from the owner's
			/// by 3 px or more, and stops the timer either way. With the owner at 800x600, a
			/// pending 802x600 is skipped until mouse-up, while 803x600 moves the form now.
			/// </summary>
			private void OnResizeTimerTick(object sender, System.EventArgs e)
			{
				if (Math.Abs(this.manager.OwnerHeight - this.pendingBounds.Height) >= 3 || Math.Abs(this.manager.OwnerWidth - this.pendingBounds.Width) >= 3)
				{
					this.ApplyPendingBounds();
				}
				this.resizeTimer.Stop();
			}

			/// <summary>
			/// Moves and repaints the owner only while a drag result is waiting and the form has a
			/// handle. The flag is cleared in every case, so a second call does nothing.
			/// </summary>
			private void ApplyPendingBounds()
			{

				if (this.resizePending && this.manager.OwnerHandleCreated)
				{
					Win32.MoveWindow(this.manager.OwnerHandle, this.pendingBounds.X, this.pendingBounds.Y, this.pendingBounds.Width, this.pendingBounds.Height, true);
				}
				this.resizePending = false;
			}

			/// <summary>
			/// Puts the strip just outside the owner rectangle. For an owner at (100,50) sized
			/// 800x600: Left is at (91,41) sized 9x618, Right at (900,41) sized 9x618, Top at
			/// (100,41) sized 800x9 and Bottom at (100,650) sized 800x9. The side strips are taller
			/// by 18 px so they also cover the corners.
			/// </summary>
			internal void SetShadowBounds(System.Drawing.Rectangle ownerBounds)
			{
				switch (this.side)
				{
					case C1.Win.Ribbon.RibbonShadowManager.ShadowSide.Left:
						this.windowX = ownerBounds.X - 9;
						this.windowY = ownerBounds.Y - 9;
						this.Bounds = new System.Drawing.Rectangle(this.windowX, this.windowY, 9, ownerBounds.Height + 9 + 9);
						return;
					case C1.Win.Ribbon.RibbonShadowManager.ShadowSide.Right:
						this.windowX = ownerBounds.Right;
						this.windowY = ownerBounds.Y - 9;
						this.Bounds = new System.Drawing.Rectangle(this.windowX, this.windowY, 9, ownerBounds.Height + 9 + 9);
						return;
					case C1.Win.Ribbon.RibbonShadowManager.ShadowSide.Top:
						this.windowX = ownerBounds.X;
						this.windowY = ownerBounds.Y - 9;
						this.Bounds = new System.Drawing.Rectangle(this.windowX, this.windowY, ownerBounds.Width, 9);
						return;
					case C1.Win.Ribbon.RibbonShadowManager.ShadowSide.Bottom:
						this.windowX = ownerBounds.X;
						this.windowY = ownerBounds.Bottom;
						this.Bounds = new System.Drawing.Rectangle(this.windowX, this.windowY, ownerBounds.Width, 9);
						return;
					default:
						return;
				}
			}

			/// <summary>
			/// Inserts after HWND_TOPMOST (-1) when topMost is set and after a zero handle
			/// otherwise. Flags 531 keep size, position, activation and owner order unchanged.
			/// </summary>
			internal void SetTopMost(bool topMost)
			{
				Win32.SetWindowPos(this.Handle, topMost ? new System.IntPtr(-1) : System.IntPtr.Zero, this.Left, this.Top, this.Width, this.Height, 531u);
			}

			/// <summary>
			/// ShowWindow with 4 (SW_SHOWNOACTIVATE) makes the strip visible without taking focus
			/// from the form.
			/// </summary>
			internal void ShowWithoutActivating()
			{
				Win32.ShowWindow(this.Handle, 4);
			}

			/// <summary>
			/// Creates a WS_POPUP window with WS_EX_LAYERED and WS_EX_NOACTIVATE, plus
			/// WS_EX_TOPMOST when the owner is topmost at creation. ClassStyle is cleared to drop
			/// the base class styles.
			/// </summary>
			protected override System.Windows.Forms.CreateParams CreateParams
			{
				[SecurityPermission(SecurityAction.LinkDemand)]
				get
				{
					System.Windows.Forms.CreateParams createParams = base.CreateParams;
					createParams.Style = -2147483648;
					int exStyle = 134742016;
					if (this.manager.OwnerTopMost)
					{
						exStyle |= 8;
					}
					createParams.ExStyle = exStyle;
					createParams.ClassStyle = 0;
					return createParams;
				}
			}

			/// <summary>
			/// The base handler runs first, so the handle exists when the manager assigns the owner
			/// and paints the strip.
			/// </summary>
			protected override void OnHandleCreated(System.EventArgs e)
			{
				base.OnHandleCreated(e);
				this.manager.OnShadowHandleCreated(this);
			}

			[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
			protected override void WndProc(ref System.Windows.Forms.Message m)
			{
				// Blocks WM_SHOWWINDOW (24) show requests while the manager has the shadows
				// hidden, so the strip cannot appear by itself. Hide requests and requests while
				// shown pass through.
				if (m.Msg == 24 && m.WParam.ToInt32() != 0 && !this.manager.IsShown)
				{
					m.Result = System.IntPtr.Zero;
					return;
				}
				// Answers WM_NCHITTEST (132) without the base handler: HTCLIENT (1) when the owner
				// has a fixed border and HTTRANSPARENT (-1) otherwise. The mouse handlers below
				// only receive input when the result is HTCLIENT.
				if (m.Msg == 132)
				{
					m.Result = new System.IntPtr(this.manager.OwnerFixedBorder ? 1 : -1);
					return;
				}
				base.WndProc(ref m);
				// After default handling, WM_MOUSEACTIVATE (33) returns MA_NOACTIVATE (3), so
				// clicking a strip never activates it; OnMouseDown activates the form instead.
				if (m.Msg == 33)
				{
					m.Result = new System.IntPtr(3);
				}
			}

			/// <summary>
			/// Starts a drag. It activates the form, picks the zone under the pointer, records the
			/// start point and the form bounds, and sends WM_ENTERSIZEMOVE (561) so the form acts
			/// as if it were in a system size loop.
			/// </summary>
			protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
			{
				base.OnMouseDown(e);
				if (e.Button == MouseButtons.Left)
				{
					this.manager.ActivateOwner();
					this.manager.RefreshKeyTips();
					this.UpdateHitZone(e);
					this.dragStart = this.PointToScreen(e.Location);
					this.dragBounds = this.manager.OwnerBounds;
					this.dragging = true;
					Win32.SendMessage(this.manager.OwnerHandle, 561, System.IntPtr.Zero, System.IntPtr.Zero);
					this.sizeMoveEntered = true;
				}
			}

			/// <summary>
			/// Flushes any bounds the timer had not applied yet, then closes the size loop with
			/// WM_EXITSIZEMOVE (562).
			/// </summary>
			protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
			{
				base.OnMouseUp(e);
				if (e.Button == MouseButtons.Left)
				{
					this.dragging = false;
					this.ApplyPendingBounds();
					this.sizeMoveEntered = false;
					Win32.SendMessage(this.manager.OwnerHandle, 562, System.IntPtr.Zero, System.IntPtr.Zero);
				}
			}

			/// <summary>
			/// With no button held it only tracks the hover zone and cursor. With the left button
			/// held during a drag, it builds clamped target bounds and queues them for the timer.
			/// </summary>
			protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
			{
				base.OnMouseMove(e);
				if (e.Button == MouseButtons.None)
				{
					this.UpdateHitZone(e);
					this.dragging = false;
					// A press that left a size loop open without a matching release is closed by
					// the first buttonless move.
					if (this.sizeMoveEntered)
					{
						this.sizeMoveEntered = false;
						Win32.SendMessage(this.manager.OwnerHandle, 562, System.IntPtr.Zero, System.IntPtr.Zero);
						return;
					}
				}
				else
				{
					// Resizing also needs the cached active flag set, so drags on an inactive form
					// are ignored.
					if (this.dragging && e.Button == MouseButtons.Left && this.manager.IsOwnerActive)
					{
						System.Drawing.Rectangle bounds = this.dragBounds;
						System.Drawing.Point screenPoint = this.PointToScreen(e.Location);
						int deltaX = screenPoint.X - this.dragStart.X;
						int deltaY = screenPoint.Y - this.dragStart.Y;
						// Left-side zones move the left edge: the width shrinks by deltaX and X
						// moves with it. The maximum is clamped first and the minimum second, so
						// the minimum wins when they conflict. For width 800 dragged 50 px left
						// with MaximumWidth 820, deltaX becomes -20, giving width 820 with X moved
						// 20 left.
						switch (this.hitZone)
						{
						case C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.Left:
						case C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.TopLeft:
						case C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.BottomLeft:
							{
								int limit = this.manager.MaximumWidth;
								if (limit > 0 && bounds.Width - deltaX > limit)
								{
									deltaX = bounds.Width - limit;
								}
								limit = this.manager.MinimumWidth;
								if (bounds.Width - deltaX < limit)
								{
									deltaX = bounds.Width - limit;
								}
								bounds.Width -= deltaX;
								bounds.X += deltaX;
								break;
							}
						// Right-side zones change only the width, with the same clamp order; the
						// left edge stays fixed.
						case C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.TopRight:
						case C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.Right:
						case C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.BottomRight:
							{
								int limit = this.manager.MaximumWidth;
								if (limit > 0 && bounds.Width + deltaX > limit)
								{
									deltaX = limit - bounds.Width;
								}
								limit = this.manager.MinimumWidth;
								if (bounds.Width + deltaX < limit)
								{
									deltaX = limit - bounds.Width;
								}
								bounds.Width += deltaX;
								break;
							}
						}
						// Heights follow the same pattern: bottom zones grow downward, and top
						// zones move Y so the bottom edge stays put. Pure Left and Right zones
						// leave the height alone.
						switch (this.hitZone)
						{
						case C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.BottomLeft:
						case C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.Bottom:
						case C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.BottomRight:
							{
								int limit = this.manager.MaximumHeight;
								if (limit > 0 && bounds.Height + deltaY > limit)
								{
									deltaY = limit - bounds.Height;
								}
								limit = this.manager.MinimumHeight;
								if (bounds.Height + deltaY < limit)
								{
									deltaY = limit - bounds.Height;
								}
								bounds.Height += deltaY;
								break;
							}
						case C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.TopLeft:
						case C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.Top:
						case C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.TopRight:
							{
								int limit = this.manager.MaximumHeight;
								if (limit > 0 && bounds.Height - deltaY > limit)
								{
									deltaY = bounds.Height - limit;
								}
								limit = this.manager.MinimumHeight;
								if (bounds.Height - deltaY < limit)
								{
									deltaY = bounds.Height - limit;
								}
								bounds.Height -= deltaY;
								bounds.Y += deltaY;
								break;
							}
						}
						// The first move of a burst starts the timer. Later moves only replace
						// pendingBounds, so the tick applies the newest bounds.
						if (!this.resizeTimer.Enabled)
						{
							this.resizeTimer.Start();
						}
						this.resizePending = true;
						this.pendingBounds = bounds;
					}
				}
			}

			/// <summary>
			/// Corner zones are at most 29 px on the side strips and 20 px on the top and bottom
			/// strips, and never more than half the strip. A 618 px left strip is TopLeft for y
			/// &lt; 29, BottomLeft for y &gt;= 589 and Left in between. A 40 px strip has corners
			/// of 20 px each and no plain Left zone.
			/// </summary>
			private void UpdateHitZone(System.Windows.Forms.MouseEventArgs e)
			{
				this.hitZone = C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.None;
				switch (this.side)
				{
				case C1.Win.Ribbon.RibbonShadowManager.ShadowSide.Left:
					{
						int cornerSize = System.Math.Min(base.Height / 2, 29);
						if (e.Y < cornerSize)
						{
							this.hitZone = C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.TopLeft;
						}
						else
						{
							if (e.Y >= base.Height - cornerSize)
							{
								this.hitZone = C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.BottomLeft;
							}
							else
							{
								this.hitZone = C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.Left;
							}
						}
						break;
					}
				case C1.Win.Ribbon.RibbonShadowManager.ShadowSide.Right:
					{
						int cornerSize = System.Math.Min(base.Height / 2, 29);
						if (e.Y < cornerSize)
						{
							this.hitZone = C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.TopRight;
						}
						else
						{
							if (e.Y >= base.Height - cornerSize)
							{
								this.hitZone = C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.BottomRight;
							}
							else
							{
								this.hitZone = C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.Right;
							}
						}
						break;
					}
				case C1.Win.Ribbon.RibbonShadowManager.ShadowSide.Top:
					{
						int cornerSize = System.Math.Min(base.Width / 2, 20);
						if (e.X < cornerSize)
						{
							this.hitZone = C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.TopLeft;
						}
						else
						{
							if (e.X >= base.Width - cornerSize)
							{
								this.hitZone = C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.TopRight;
							}
							else
							{
								this.hitZone = C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.Top;
							}
						}
						break;
					}
				case C1.Win.Ribbon.RibbonShadowManager.ShadowSide.Bottom:
					{
						int cornerSize = System.Math.Min(base.Width / 2, 20);
						if (e.X < cornerSize)
						{
							this.hitZone = C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.BottomLeft;
						}
						else
						{
							if (e.X >= base.Width - cornerSize)
							{
								this.hitZone = C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.BottomRight;
							}
							else
							{
								this.hitZone = C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.Bottom;
							}
						}
						break;
					}
				default:
					break;
				}
				// Maps the zone to a resize cursor. A diagonal pair shares one cursor, and None
				// resets it to the default.
				switch (this.hitZone)
				{
				case C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.Top:
				case C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.Bottom:
					if (this.cursorKind != C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.CursorKind.VerticalResize)
					{
						this.cursorKind = C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.CursorKind.VerticalResize;
						base.Cursor = Cursors.SizeNS;
						return;
					}
					break;
				case C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.Left:
				case C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.Right:
					if (this.cursorKind != C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.CursorKind.HorizontalResize)
					{
						this.cursorKind = C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.CursorKind.HorizontalResize;
						base.Cursor = Cursors.SizeWE;
						return;
					}
					break;
				case C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.TopLeft:
				case C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.BottomRight:
					if (this.cursorKind != C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.CursorKind.DiagonalNwse)
					{
						this.cursorKind = C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.CursorKind.DiagonalNwse;
						base.Cursor = Cursors.SizeNWSE;
						return;
					}
					break;
				case C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.TopRight:
				case C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.HitZone.BottomLeft:
					if (this.cursorKind != C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.CursorKind.DiagonalNesw)
					{
						this.cursorKind = C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.CursorKind.DiagonalNesw;
						base.Cursor = Cursors.SizeNESW;
						return;
					}
					break;
				default:
					if (this.cursorKind != C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.CursorKind.None)
					{
						this.cursorKind = C1.Win.Ribbon.RibbonShadowManager.ShadowWindow.CursorKind.None;
						base.Cursor = null;
					}
					break;
				}
			}

			/// <summary>
			/// Gets the strip bitmap, possibly repainted, converts it to a GDI bitmap inside a
			/// memory DC compatible with the screen, and pushes it with UpdateLayeredWindow.
			/// GetShadowBitmap must run first because it sets bitmapWidth and bitmapHeight.
			/// </summary>
			internal void UpdateLayeredBitmap(bool redraw)
			{
				System.Drawing.Bitmap shadowBitmap = this.GetShadowBitmap(redraw);
				System.IntPtr screenDc = Win32.GetDC(System.IntPtr.Zero);
				System.IntPtr memoryDc = Win32.CreateCompatibleDC(screenDc);
				System.IntPtr hBitmap = System.IntPtr.Zero;
				System.IntPtr oldBitmap = System.IntPtr.Zero;
				try
				{
					// The HBITMAP is built over a fully transparent background so the alpha of
					// each pixel survives the copy.
					hBitmap = shadowBitmap.GetHbitmap(System.Drawing.Color.FromArgb(0));
					oldBitmap = Win32.SelectObject(memoryDc, hBitmap);
					Win32.SIZE size = new Win32.SIZE(this.bitmapWidth, this.bitmapHeight);
					Win32.POINT sourcePoint = new Win32.POINT(0, 0);
					Win32.POINT destPoint = new Win32.POINT(this.windowX, this.windowY);
					// AC_SRC_OVER with per-pixel alpha (AlphaFormat 1) and a constant alpha of
					// 255; flag 2 (ULW_ALPHA) tells Windows to blend using that function. The
					// strip bitmap is premultiplied ARGB, as per-pixel alpha requires.
					Win32.BLENDFUNCTION blend = default(Win32.BLENDFUNCTION);
					blend.BlendOp = 0;
					blend.BlendFlags = 0;
					blend.SourceConstantAlpha = byte.MaxValue;
					blend.AlphaFormat = 1;
					Win32.UpdateLayeredWindow(this.Handle, screenDc, ref destPoint, ref size, memoryDc, ref sourcePoint, 0, ref blend, 2);
				}
				finally
				{
					// Cleanup runs even if the update throws. The old bitmap is selected back
					// before the HBITMAP is deleted, because GDI must not delete a bitmap that is
					// still selected into a DC.
					Win32.ReleaseDC(System.IntPtr.Zero, screenDc);
					if (hBitmap != System.IntPtr.Zero)
					{
						Win32.SelectObject(memoryDc, oldBitmap);
						Win32.DeleteObject(hBitmap);
					}
					Win32.DeleteDC(memoryDc);
				}
			}

			/// <summary>
			/// Returns the cached bitmap and repaints it only when redraw is set or its size
			/// changed. Side strips are 9 px wide and as tall as the owner plus 18 px; top and
			/// bottom strips are as wide as the owner and 9 px tall.
			/// </summary>
			private System.Drawing.Bitmap GetShadowBitmap(bool redraw)
			{
				int width = 9;
				int height = 9;
				if (this.side == C1.Win.Ribbon.RibbonShadowManager.ShadowSide.Top || this.side == C1.Win.Ribbon.RibbonShadowManager.ShadowSide.Bottom)
				{
					width = this.manager.OwnerWidth;
				}
				else
				{
					height = this.manager.OwnerHeight + 9 + 9;
				}
				// A size change disposes the old bitmap. The new one is always painted, whatever
				// redraw says.
				if (this.bitmap != null && (this.bitmapWidth != width || this.bitmapHeight != height))
				{
					this.bitmap.Dispose();
					this.bitmap = null;
				}
				if (this.bitmap == null)
				{
					this.bitmap = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
					this.bitmapWidth = width;
					this.bitmapHeight = height;
				}
				else
				{
					if (!redraw)
					{
						return this.bitmap;
					}
				}
				// Every stroke uses the caption colour at the opacity-derived alpha; the fading
				// bands below scale that alpha down further.
				System.Drawing.Color color = System.Drawing.Color.FromArgb((int) this.manager.ShadowAlpha, this.manager.ShadowColor);
				using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(this.bitmap))
				{
					using (Pen pen = new Pen(color))
					{
						// The bitmap is cleared to transparent, then a full-alpha line is drawn
						// along the edge touching the form. On side strips the line runs one pixel
						// past the form's top and bottom, because height was reduced to owner
						// height plus 9.
						graphics.Clear(System.Drawing.Color.Transparent);
						switch (this.side)
						{
						case C1.Win.Ribbon.RibbonShadowManager.ShadowSide.Left:
							height -= 9;
							graphics.DrawLine(pen, 8, 8, 8, height);
							break;
						case C1.Win.Ribbon.RibbonShadowManager.ShadowSide.Right:
							height -= 9;
							graphics.DrawLine(pen, 0, 8, 0, height);
							break;
						case C1.Win.Ribbon.RibbonShadowManager.ShadowSide.Top:
							width--;
							graphics.DrawLine(pen, 0, 8, width, 8);
							break;
						case C1.Win.Ribbon.RibbonShadowManager.ShadowSide.Bottom:
							width--;
							graphics.DrawLine(pen, 0, 0, width, 0);
							break;
						default:
							break;
						}
						// Only an active form gets the eight-pixel fade. An inactive form keeps
						// just the single edge line.
						if (this.manager.IsOwnerActive)
						{
							// The eight band alphas are percentages of the base alpha, rounded,
							// with the band nearest the form the strongest. At alpha 255: shade1
							// is round(2.55 * 25.5) = 65, shade2 is round(2.55 * 18) = 46 and
							// shade8 is round(2.55 * 0.8) = 2.
							double percent = color.A / 100.0;
							Func<double, int> go = delegate(double alpha) 
								{ return (int)Math.Round(percent * alpha); };
							Color shade1 = Color.FromArgb(go(25.5), color);
							Color shade2 = Color.FromArgb(go(18.0), color);
							Color shade3 = Color.FromArgb(go(11.7), color);
							Color shade4 = Color.FromArgb(go(7.4), color);
							Color shade5 = Color.FromArgb(go(4.4), color);
							Color shade6 = Color.FromArgb(go(3.2), color);
							Color shade7 = Color.FromArgb(go(2.0), color);
							Color shade8 = Color.FromArgb(go(0.8), color);
							pen.Color = shade1;
							switch (this.side)
							{
							// Each band draws one column plus two short diagonals that bend it
							// around the top and bottom corners. Bands step one pixel further from
							// the form each time: columns 7 down to 0 on the left strip and 1 up
							// to 8 on the right strip.
							case C1.Win.Ribbon.RibbonShadowManager.ShadowSide.Left:
								graphics.DrawLine(pen, 7, 8, 8, 7);
								graphics.DrawLine(pen, 7, height, 8, height + 1);
								graphics.DrawLine(pen, 7, 9, 7, height - 1);
								pen.Color = shade2;
								graphics.DrawLine(pen, 6, 8, 8, 6);
								graphics.DrawLine(pen, 6, height, 8, height + 2);
								graphics.DrawLine(pen, 6, 9, 6, height - 1);
								pen.Color = shade3;
								graphics.DrawLine(pen, 5, 8, 8, 5);
								graphics.DrawLine(pen, 5, height, 8, height + 3);
								graphics.DrawLine(pen, 5, 9, 5, height - 1);
								pen.Color = shade4;
								graphics.DrawLine(pen, 4, 8, 8, 4);
								graphics.DrawLine(pen, 4, height, 8, height + 4);
								graphics.DrawLine(pen, 4, 9, 4, height - 1);
								pen.Color = shade5;
								graphics.DrawLine(pen, 3, 8, 8, 3);
								graphics.DrawLine(pen, 3, height, 8, height + 5);
								graphics.DrawLine(pen, 3, 9, 3, height - 1);
								pen.Color = shade6;
								graphics.DrawLine(pen, 2, 8, 8, 2);
								graphics.DrawLine(pen, 2, height, 8, height + 6);
								graphics.DrawLine(pen, 2, 9, 2, height - 1);
								pen.Color = shade7;
								graphics.DrawLine(pen, 1, 8, 8, 1);
								graphics.DrawLine(pen, 1, height, 8, height + 7);
								graphics.DrawLine(pen, 1, 9, 1, height - 1);
								pen.Color = shade8;
								graphics.DrawLine(pen, 0, 8, 8, 0);
								graphics.DrawLine(pen, 0, height, 8, height + 8);
								graphics.DrawLine(pen, 0, 9, 0, height - 1);
								break;
							case C1.Win.Ribbon.RibbonShadowManager.ShadowSide.Right:
								graphics.DrawLine(pen, 0, 7, 1, 8);
								graphics.DrawLine(pen, 0, height + 1, 1, height);
								graphics.DrawLine(pen, 1, 9, 1, height - 1);
								pen.Color = shade2;
								graphics.DrawLine(pen, 0, 6, 2, 8);
								graphics.DrawLine(pen, 0, height + 2, 2, height);
								graphics.DrawLine(pen, 2, 9, 2, height - 1);
								pen.Color = shade3;
								graphics.DrawLine(pen, 0, 5, 3, 8);
								graphics.DrawLine(pen, 0, height + 3, 3, height);
								graphics.DrawLine(pen, 3, 9, 3, height - 1);
								pen.Color = shade4;
								graphics.DrawLine(pen, 0, 4, 4, 8);
								graphics.DrawLine(pen, 0, height + 4, 4, height);
								graphics.DrawLine(pen, 4, 9, 4, height - 1);
								pen.Color = shade5;
								graphics.DrawLine(pen, 0, 3, 5, 8);
								graphics.DrawLine(pen, 0, height + 5, 5, height);
								graphics.DrawLine(pen, 5, 9, 5, height - 1);
								pen.Color = shade6;
								graphics.DrawLine(pen, 0, 2, 6, 8);
								graphics.DrawLine(pen, 0, height + 6, 6, height);
								graphics.DrawLine(pen, 6, 9, 6, height - 1);
								pen.Color = shade7;
								graphics.DrawLine(pen, 0, 1, 7, 8);
								graphics.DrawLine(pen, 0, height + 7, 7, height);
								graphics.DrawLine(pen, 7, 9, 7, height - 1);
								pen.Color = shade8;
								graphics.DrawLine(pen, 0, 0, 8, 8);
								graphics.DrawLine(pen, 0, height + 8, 8, height);
								graphics.DrawLine(pen, 8, 9, 8, height - 1);
								break;
							// Top bands run from row 7 up to row 0 and bottom bands from row 1
							// down to row 8, so each strip fades away from the form. Their corners
							// come from the side strips' diagonals.
							case C1.Win.Ribbon.RibbonShadowManager.ShadowSide.Top:
								graphics.DrawLine(pen, 0, 7, width, 7);
								pen.Color = shade2;
								graphics.DrawLine(pen, 0, 6, width, 6);
								pen.Color = shade3;
								graphics.DrawLine(pen, 0, 5, width, 5);
								pen.Color = shade4;
								graphics.DrawLine(pen, 0, 4, width, 4);
								pen.Color = shade5;
								graphics.DrawLine(pen, 0, 3, width, 3);
								pen.Color = shade6;
								graphics.DrawLine(pen, 0, 2, width, 2);
								pen.Color = shade7;
								graphics.DrawLine(pen, 0, 1, width, 1);
								pen.Color = shade8;
								graphics.DrawLine(pen, 0, 0, width, 0);
								break;
							case C1.Win.Ribbon.RibbonShadowManager.ShadowSide.Bottom:
								graphics.DrawLine(pen, 0, 1, width, 1);
								pen.Color = shade2;
								graphics.DrawLine(pen, 0, 2, width, 2);
								pen.Color = shade3;
								graphics.DrawLine(pen, 0, 3, width, 3);
								pen.Color = shade4;
								graphics.DrawLine(pen, 0, 4, width, 4);
								pen.Color = shade5;
								graphics.DrawLine(pen, 0, 5, width, 5);
								pen.Color = shade6;
								graphics.DrawLine(pen, 0, 6, width, 6);
								pen.Color = shade7;
								graphics.DrawLine(pen, 0, 7, width, 7);
								pen.Color = shade8;
								graphics.DrawLine(pen, 0, 8, width, 8);
								break;
							default:
								break;
							}
						}
					}
				}
				return this.bitmap;
			}
		}
	}
}
