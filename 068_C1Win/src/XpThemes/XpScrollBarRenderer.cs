/*
 * Draws scroll bar pieces for a Windows Forms control through the UxTheme API. The static
 * constructor checks theme support once, and ThemesEnabled reports the result. Each draw method
 * takes the device context from the Graphics into the shared hdc field and opens the SCROLLBAR
 * theme data for the owner's window on first use, keeping that handle. It then picks part and
 * state ids from its arguments, draws through DrawThemePart and releases the device context.
 * Dispose closes the cached theme handle.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;

//
// Standard VisualStyle common control backend implementation.
//
namespace C1.Win.XpThemes
{
	/// <summary>
	/// VisualStyle implementation
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class XpScrollBarRenderer : IDisposable
	{
		#region VisualStyle API (P/Invokes)
		/// <summary>
		/// Set by DetectThemeSupport, which the static constructor runs once.
		/// </summary>
		private static bool       themesEnabled          = false;

		[DllImport("UxTheme.dll", ExactSpelling=true, CharSet=CharSet.Unicode)]
		extern static bool IsThemeActive();

		[DllImport("UxTheme.dll", ExactSpelling=true, CharSet=CharSet.Unicode)]
		extern static bool IsAppThemed();

		[DllImport("UxTheme.dll", ExactSpelling=true, CharSet=CharSet.Unicode)]
		extern static IntPtr OpenThemeData(IntPtr hwnd, string pszClassList);

		[DllImport("UxTheme.dll", ExactSpelling=true, CharSet=CharSet.Unicode)]
		extern static IntPtr CloseThemeData(IntPtr hTheme);
		  
		[DllImport("UxTheme.dll", ExactSpelling=true, CharSet=CharSet.Unicode)]
		extern static IntPtr DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref ThemeRect pRect, ref ThemeRect pClipRect);

		[DllImport("UxTheme.dll", ExactSpelling=true, CharSet=CharSet.Unicode)]
		extern static IntPtr DrawThemeParentBackground(IntPtr hTheme, IntPtr hdc, ref ThemeRect pRect);

		[DllImport("UxTheme.dll", ExactSpelling=true, CharSet=CharSet.Unicode)]
		extern static bool IsThemeBackgroundPartiallyTransparent(IntPtr hTheme, int iPartId, int iStateId);

		[DllImport("uxtheme.dll", ExactSpelling=true, CharSet=CharSet.Unicode)]
		extern static int GetThemeAppProperties();
		#endregion

		#region Helpers
		//
		// Opaque rectangle structure for VisualStyle D/Invokes.
		//
		internal struct ThemeRect
		{
			#region ctor
			internal ThemeRect(int left, int top, int right, int bottom) 
			{
				this.Left = left;
				this.Top = top;
				this.Right = right;
				this.Bottom = bottom;
			}

			/// <summary>
			/// Converts a size to edges: Rectangle(10, 20, 30, 40) becomes Left 10, Top 20, Right
			/// 40, Bottom 60.
			/// </summary>
			internal ThemeRect(Rectangle r) 
			{
				this.Left = r.Left;
				this.Top = r.Top;
				this.Right = r.Left + r.Width;
				this.Bottom = r.Top + r.Height;
			}
			#endregion

			/// <summary>
			/// The fields are declared in left, top, right, bottom order, which is the layout the
			/// native calls receive by reference, so keep this order.
			/// </summary>
			internal int Left;
			internal int Top;
			internal int Right;
			internal int Bottom;
		}
		#endregion

		static XpScrollBarRenderer()
		{
			XpScrollBarRenderer.themesEnabled = false;
			XpScrollBarRenderer.DetectThemeSupport();
		}

		/// <summary>
		/// Leaves themes off on OS versions up to 5.1. Otherwise themes are enabled only if the
		/// theme is active, the application is themed and the application theme properties include
		/// the value 2. It can be called again to refresh the cached flag.
		/// </summary>
		public static void DetectThemeSupport()
		{
			if (Environment.OSVersion.Version <= new Version(5, 1))
			{
				themesEnabled = false;
				return;
			}
			if (IsThemeActive() && IsAppThemed() && (GetThemeAppProperties() & 2) > 0)
			{
				themesEnabled = true;
				return;
			}
			themesEnabled = false;
		}

		protected Control                   owner                 = null;

		/// <summary>
		/// Valid only between a draw method's GetHdc and ReleaseHdc; DrawThemeBackgroundClipped
		/// reads it, so DrawThemePart must run only inside that window.
		/// </summary>
		private IntPtr                      hdc                = IntPtr.Zero;
		/// <summary>
		/// Opened lazily against owner.Handle by the first draw call and reused until ReleaseTheme.
		/// </summary>
		private IntPtr                      hTheme                    = IntPtr.Zero;
		//
		// ctor.
		//
		internal XpScrollBarRenderer(Control control) 
		{
			this.owner = control;
		}
		public static bool            ThemesEnabled           
		{
			get
			{
				return XpScrollBarRenderer.themesEnabled;
			}
		}

		public void Dispose()
		{
			ReleaseTheme();
		}

		#region API

		/// <summary>
		/// Zeroes the handle after closing it, so a second call does nothing and a later draw
		/// reopens the theme.
		/// </summary>
		internal virtual void ReleaseTheme()
		{
			if (hTheme != IntPtr.Zero) 
			{
				CloseThemeData(hTheme);
				hTheme = IntPtr.Zero;
			}
		}

		/// <summary>
		/// The ThemePart value is the state id unless it is Highlight, Text or Foreground, which
		/// map to 4, 3 and 2; horizontal adds 8 and inactive adds 4. For example, Text, horizontal
		/// and inactive gives 3 + 8 + 4 = 15. If no theme handle opens, nothing is drawn but the
		/// device context is still released.
		/// </summary>
		internal void DrawThemedScrollBar(Graphics g, Rectangle r, Orientation orientation, ThemePart state, bool fInactive)
		{
			hdc = g.GetHdc();

			if (hTheme == IntPtr.Zero) 
			{
				hTheme = OpenThemeData(owner.Handle, "SCROLLBAR");
			}
			if (hTheme != IntPtr.Zero) 
			{
				int nStateId;
				
				nStateId = (int)state;
				if (state == ThemePart.Highlight)
					nStateId = 4;
				else if (state == ThemePart.Text)
					nStateId = 3;
				else if (state == ThemePart.Foreground)
					nStateId = 2;

				if (orientation == Orientation.Horizontal)
				{
					nStateId = nStateId + 8;
				}

				if (fInactive)
				{
					nStateId += 4;
				}
				this.DrawThemePart(hTheme, 1, nStateId, r);
			}

			g.ReleaseHdc(hdc);
		}
		/// <summary>
		/// Renders into an offscreen bitmap the size of r at origin 0,0, then copies it to g at r.
		/// The finally block disposes both the bitmap's Graphics and the bitmap even when drawing
		/// throws. A zero width or height makes the Bitmap constructor throw.
		/// </summary>
		internal void DrawBufferedScrollBar(Graphics g, Rectangle r, Orientation orientation, ThemePart state, bool fInactive)
		{
			Bitmap bmpTile = null;
			Graphics gTile = null;
			try
			{
				bmpTile = new Bitmap(r.Width, r.Height);
				Rectangle rTile = new Rectangle(0, 0, r.Width, r.Height);
				gTile = Graphics.FromImage(bmpTile);

				DrawThemedScrollBar(gTile, rTile, orientation, state, fInactive);

				g.DrawImage(bmpTile, r, rTile, GraphicsUnit.Pixel);
			}
			finally
			{
				if (gTile != null)
				{
					gTile.Dispose();
				}

				if (bmpTile != null)
				{
					bmpTile.Dispose();
				}
			}
		}

		/// <summary>
		/// Draws nothing, and takes no device context, when either side of r is shorter than 12.
		/// </summary>
		internal void DrawScrollButton(Graphics g, Rectangle r, Orientation orientation, ThemePart state)
		{
			const int MIN_GRIPPER_WIDTH = 12;

			int width = r.Width;
			int height = r.Height;
			if (System.Math.Min(width, height) >= MIN_GRIPPER_WIDTH)
			{
				hdc = g.GetHdc();
				if (hTheme == IntPtr.Zero) 
				{
					hTheme = OpenThemeData(owner.Handle, "SCROLLBAR");
				}

				if (hTheme != IntPtr.Zero)
				{
					int nGrip = 8;
					if (orientation == Orientation.Vertical)
					{
						nGrip = 9;
					}

					this.DrawThemePart(hTheme, nGrip, (int) state, r);
				}
				g.ReleaseHdc(hdc);
			}
		}

		internal void DrawScrollTrack(Graphics g, Rectangle r, Orientation orientation, ThemePart state)
		{
			hdc = g.GetHdc();
			if (hTheme == IntPtr.Zero) 
			{
				hTheme = OpenThemeData(owner.Handle, "SCROLLBAR");
			}
			if (hTheme != IntPtr.Zero)
			{
				int nArrow = 2;
				if (orientation == Orientation.Vertical)
				{
					nArrow = 3;
				}

				this.DrawThemePart(hTheme, nArrow, (int) state, r);
			}

			g.ReleaseHdc(hdc);
		}

		/// <summary>
		/// lowerPart moves to the next part id, so vertical with lowerPart gives 6 + 1 = 7.
		/// </summary>
		internal void DrawScrollThumb(Graphics g, Rectangle r, Orientation orientation, ThemePart state, bool lowerPart)
		{
			hdc = g.GetHdc();
			if (hTheme == IntPtr.Zero) 
			{
				hTheme = OpenThemeData(owner.Handle, "SCROLLBAR");
			}
			if (hTheme != IntPtr.Zero)
			{
				int nTrackPart = 4;
				if (orientation == Orientation.Vertical)
				{
					nTrackPart = 6;
				}

				if (lowerPart)
				{
					nTrackPart += 1;
				}

				this.DrawThemePart(hTheme, nTrackPart, (int) state, r);
			}

			g.ReleaseHdc(hdc);
		}
		internal void DrawScrollButtonState(Graphics g, Rectangle r, bool vertical)
		{
			hdc = g.GetHdc();

			if (hTheme == IntPtr.Zero) 
			{
				hTheme = OpenThemeData(owner.Handle, "SCROLLBAR");
			}

			if (hTheme != IntPtr.Zero) 
			{
				int nStateId;
				
				nStateId = 1;
				if (!vertical)
					nStateId = 2;
				this.DrawThemePart(hTheme, 10, nStateId, r);
			}

			g.ReleaseHdc(hdc);
		}

		/// <summary>
		/// Clips to a rectangle of the owner's Size at the origin and draws into the current hdc,
		/// so it needs a surrounding GetHdc.
		/// </summary>
		internal void DrawThemePart(IntPtr hTheme, int iPartId, int iStateId, Rectangle rBounds) 
		{
			this.DrawThemeBackgroundClipped(hTheme, iPartId, iStateId, rBounds, new Rectangle(new Point(0,0), owner.Size));
		}

		//
		// Draws theme background using theme library.
		//
		internal void DrawThemeBackgroundClipped(IntPtr hTheme, int iPartId, int iStateId, Rectangle rBounds, Rectangle rClip)
		{
			// Both rectangles are converted to edge form because the native call takes left, top,
			// right and bottom rather than a size.
			ThemeRect rectBounds = new ThemeRect(rBounds);
			ThemeRect rectClip = new ThemeRect(rClip);
			DrawThemeBackground(hTheme, hdc, iPartId, iStateId, ref rectBounds, ref rectClip);
		}
		#endregion
	}
}
