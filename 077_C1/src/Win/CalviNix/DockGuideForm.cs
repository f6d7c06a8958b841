/*
 * Draws a borderless, topmost, partly transparent guide window over a dock's parent or a docking
 * tab, showing edge guides and a central diamond. AttachToDock or AttachToTab sets the single
 * target, rebuilds the window region from the guide bitmaps' opaque pixels, and shows the form
 * over the target without activating it. SetAnchors stores the set of live guides, which
 * ComputeAnchors can derive from the target. UpdateHover maps each mouse position to a DockZone
 * through HitTest and repaints, so OnPaint can highlight that zone. GetDockStyleForZone and
 * GetDropRectangle turn the current zone into a DockStyle and a screen rectangle, and hiding the
 * form clears the target and zone.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using C1.Win.CalviNix.Properties;
using C1.Util.Win;

namespace C1.Win.CalviNix
{
	internal class DockGuideForm :Form
	{
		/// <summary>
		/// Eight outline vertices in the center bitmap's own pixel space. GetDiamondPoints shifts
		/// them by the center area's top-left, and the resulting polygon is the diamond hit area.
		/// In Outline style, OnPaint joins points 0-1, 2-3, 4-5 and 6-7 to highlight the center.
		/// </summary>
		internal static Point[] DiamondOutline = new Point[]
		{
			new Point(58, 23),
			new Point(64, 29),
			new Point(64, 57),
			new Point(57, 64),
			new Point(29, 64),
			new Point(23, 58),
			new Point(23, 28),
			new Point(28, 23)
		};

		/// <summary>
		/// Zone from the last UpdateHover. DockZone.a is what HitTest returns when no guide is hit,
		/// and hiding the form resets the zone to it.
		/// </summary>
		private DockZone currentZone = DockZone.a;

		/// <summary>
		/// Gap in pixels between each edge guide and the matching edge of the form's client area.
		/// </summary>
		internal const int EdgeMargin = 20;
		internal const int ArrowSize = 8;

		/// <summary>
		/// At most one of dock and dockingTab is set by AttachToDock and AttachToTab, and both are
		/// null after hiding. Most queries below return false or a default when both are null.
		/// </summary>
		private CalviNixDock dock;
		private C1DockingTab dockingTab;

		/// <summary>
		/// How a hot guide is highlighted: Image overlays a hot bitmap, Outline draws blue lines,
		/// and None draws nothing extra.
		/// </summary>
		private enum GuideStyle
		{
			None,
			Outline,
			Image
		}

		/// <summary>
		/// Standard makes GetGuideBitmap return the plain center bitmap; Colored lets it paint over
		/// diamond parts that are not anchored.
		/// </summary>
		private enum GuideTintMode
		{
			Standard,
			Colored
		}

		/// <summary>
		/// The dock's style takes precedence over the tab's. With no target, as in the constructor,
		/// VS2005 is used, which makes UpdateRegion keep the full window.
		/// </summary>
		private DockingStyle GetDockingStyle()
		{
			if (dock != null)
			{
				return dock.DockingStyle;
			}
			else if (dockingTab != null)
			{
				return ((IDockHost)dockingTab).Alignment2().DockingStyle;
			}
			else
			{
				return DockingStyle.VS2005;
			}
		}

		/// <summary>
		/// Each bitmap getter picks a resource by GetDockingStyle, falling back to the VS2005
		/// images for any style it does not list.
		/// </summary>
		private Bitmap GetCenterBitmap()
		{
			switch (this.GetDockingStyle())
			{
				case DockingStyle.VS2008:
					return Resources.vs2008docking_center;
				case DockingStyle.VS2010:
					return Resources.vs2010docking_center;
				default:
					return Resources.vs2005docking_center;
			}
		}

		private Bitmap GetOnlyCenterBitmap()
		{
			switch (this.GetDockingStyle())
			{
				case DockingStyle.VS2008:
					return Resources.vs2008docking_onlycenter;
				case DockingStyle.VS2010:
					return Resources.vs2010docking_onlycenter;
				default:
					return Resources.vs2005docking_onlycenter;
			}
		}

		private Bitmap GetCenterHorzBitmap()
		{
			switch (this.GetDockingStyle())
			{
				case DockingStyle.VS2008:
					return Resources.vs2005docking_center_horz;
				case DockingStyle.VS2010:
					return Resources.vs2010docking_center_horz;
				default:
					return Resources.vs2005docking_center_horz;
			}
		}

		private Bitmap GetCenterVertBitmap()
		{
			switch (this.GetDockingStyle())
			{
				case DockingStyle.VS2008:
					return Resources.vs2005docking_center_vert;
				case DockingStyle.VS2010:
					return Resources.vs2010docking_center_vert;
				default:
					return Resources.vs2005docking_center_vert;
			}
		}

		private Bitmap GetLeftBitmap()
		{
			switch (this.GetDockingStyle())
			{
				case DockingStyle.VS2008:
					return Resources.vs2008docking_left;
				case DockingStyle.VS2010:
					return Resources.vs2010docking_left;
				default:
					return Resources.vs2005docking_left;
			}
		}

		/// <summary>
		/// The hot getters return an image only for VS2008 and null otherwise. OnPaint draws them
		/// only when GetGuideStyle is Image, which happens only for VS2008, so a null never reaches
		/// DrawBitmap.
		/// </summary>
		private Bitmap GetLeftHotBitmap()
		{
			DockingStyle dockStyle = this.GetDockingStyle();
			if (dockStyle == DockingStyle.VS2008)
			{
				return Resources.vs2008docking_left_hot;
			}
			else
			{
				return null;
			}
		}

		private Bitmap GetUpBitmap()
		{
			switch (this.GetDockingStyle())
			{
				case DockingStyle.VS2008:
					return Resources.vs2008docking_up;
				case DockingStyle.VS2010:
					return Resources.vs2010docking_up;
				default:
					return Resources.vs2005docking_up;
			}
		}

		private Bitmap GetUpHotBitmap()
		{
			DockingStyle dockStyle = this.GetDockingStyle();
			if (dockStyle == DockingStyle.VS2008)
			{
				return Resources.vs2008docking_up_hot;
			}
			else
			{
				return null;
			}
		}

		private Bitmap GetRightBitmap()
		{
			switch (this.GetDockingStyle())
			{
				case DockingStyle.VS2008:
					return Resources.vs2008docking_right;
				case DockingStyle.VS2010:
					return Resources.vs2010docking_right;
				default:
					return Resources.vs2005docking_right;
			}
		}

		private Bitmap GetRightHotBitmap()
		{
			DockingStyle dockStyle = this.GetDockingStyle();
			if (dockStyle == DockingStyle.VS2008)
			{
				return Resources.vs2008docking_right_hot;
			}
			else
			{
				return null;
			}
		}

		private Bitmap GetDownBitmap()
		{
			switch (this.GetDockingStyle())
			{
				case DockingStyle.VS2008:
					return Resources.vs2008docking_down;
				case DockingStyle.VS2010:
					return Resources.vs2010docking_down;
				default:
					return Resources.vs2005docking_down;
			}
		}

		private Bitmap GetDownHotBitmap()
		{
			DockingStyle dockStyle = this.GetDockingStyle();
			if (dockStyle == DockingStyle.VS2008)
			{
				return Resources.vs2008docking_down_hot;
			}
			else
			{
				return null;
			}
		}

		private Bitmap GetCenterHotBitmap()
		{
			DockingStyle dockStyle = this.GetDockingStyle();
			if (dockStyle == DockingStyle.VS2008)
			{
				return Resources.vs2008docking_center_hot;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// VS2005 gets blue outlines, VS2008 gets hot images, and every other style gets no hover
		/// highlight in OnPaint.
		/// </summary>
		private DockGuideForm.GuideStyle GetGuideStyle()
		{
			if (this.GetDockingStyle() == DockingStyle.VS2005)
			{
				return DockGuideForm.GuideStyle.Outline;
			}
			else if (this.GetDockingStyle() == DockingStyle.VS2008)
			{
				return DockGuideForm.GuideStyle.Image;
			}
			return DockGuideForm.GuideStyle.None;
		}

		private DockGuideForm.GuideTintMode GetTintMode()
		{
			if ((this.GetDockingStyle() == DockingStyle.VS2005) || (this.GetDockingStyle() == DockingStyle.VS2010) || (this.GetDockingStyle() == DockingStyle.VS2012))
			{
				return DockGuideForm.GuideTintMode.Colored;
			}
			return DockGuideForm.GuideTintMode.Standard;
		}

		/// <summary>
		/// Applied by ShowOver on each show: fully opaque for VS2005, 0.8 for VS2008, and 0.65
		/// otherwise.
		/// </summary>
		private double GetOpacity()
		{
			if (this.GetDockingStyle() == DockingStyle.VS2005)
			{
				return 1.0;
			}
			else if (this.GetDockingStyle() == DockingStyle.VS2008)
			{
				return 0.8;
			}
			return 0.65;
		}

		public DockZone GetCurrentZone()
		{
			return currentZone;
		}

		/// <summary>
		/// Moves control in its parent's z-order to just below any trailing menus, ribbons, top or
		/// bottom status bars and toolbar docks. The scan runs from the last child down to
		/// control's own index and stops at the first sibling that is none of these. For [control,
		/// Menu, Panel, StatusStrip docked Top], it skips index 3, stops at Panel (2), and
		/// SetChildIndex gives [Menu, Panel, control, StatusStrip]. Null or parentless controls
		/// return at once.
		/// </summary>
		private void MoveBeforeBars(Control control)
		{
			if ((control == null) || (control.Parent == null))
			{
				return;
			}
			int num = control.Parent.Controls.GetChildIndex(control);
			int i = control.Parent.Controls.Count - 1;
			while (i >= num)
			{
				Control sibling = control.Parent.Controls[i];
				bool isToolBarDock = (sibling is CalviNixDock) && ((CalviNixDock)sibling).IsToolBarDock;
				// Types are matched by substring of their name, so any sibling type whose name
				// contains Menu, Ribbon or StatusBar counts. Status strips and bars count only
				// when docked Top or Bottom.
				if (!((sibling.GetType().Name.Contains("Menu")) || (sibling.GetType().Name.Contains("Ribbon")) || (((sibling is StatusStrip) || (sibling.GetType().Name.Contains("StatusBar"))) && ((sibling.Dock == DockStyle.Top) || (sibling.Dock == DockStyle.Bottom))) || (isToolBarDock)))
				{
					break;
				}
				--i;
			}
			control.Parent.Controls.SetChildIndex(control, i);
		}

		/// <summary>
		/// The edge-guide zone and the diamond-arm zone that HitTest gives for the same direction
		/// share a side: b and f map to Left, d and h to Right, c and g to Top, and e and i to
		/// Bottom. j and k map to Fill, and a gives None.
		/// </summary>
		internal DockStyle GetDockStyleForZone()
		{
			DockStyle result = DockStyle.None;
			switch (this.GetCurrentZone())
			{
				case DockZone.j:
				case DockZone.k:
					result = DockStyle.Fill;
					break;
				case DockZone.b:
				case DockZone.f:
					result = DockStyle.Left;
					break;
				case DockZone.d:
				case DockZone.h:
					result = DockStyle.Right;
					break;
				case DockZone.c:
				case DockZone.g:
					result = DockStyle.Top;
					break;
				case DockZone.e:
				case DockZone.i:
					result = DockStyle.Bottom;
					break;
			}
			return result;
		}

		/// <summary>
		/// Returns, in screen coordinates, where a drop into the current zone would land. Edge
		/// zones start from the parent's client area bounded by the edge docks, and diamond zones
		/// start from the tab's or dock's client area. Zone a returns Rectangle.Empty, and
		/// preferredWidth and preferredHeight cap edge drops at half the available size.
		/// </summary>
		public System.Drawing.Rectangle GetDropRectangle(int preferredWidth, int preferredHeight)
		{
			System.Drawing.Rectangle rectangle = System.Drawing.Rectangle.Empty;
			// For the four edge zones without a dock, the form's own Bounds are used; ShowOver set
			// these to the target's client area on screen.
			if ((((this.GetCurrentZone() == DockZone.b) || (this.GetCurrentZone() == DockZone.d)) || (this.GetCurrentZone() == DockZone.c)) || (this.GetCurrentZone() == DockZone.e))
			{
				if (dock == null)
				{
					rectangle = this.Bounds;
				}
				else
				{
					Control parent = dock.Parent;
					rectangle = parent.ClientRectangle;
					// For each side, a non-null result of dock.a is first reordered by
					// MoveBeforeBars and then supplies that edge. The rectangle stays in parent
					// client coordinates until RectangleToScreen below.
					CalviNixDock edgeDock = dock.a(DockStyle.Left, true);
					this.MoveBeforeBars(edgeDock);
					if (edgeDock != null)
					{
						rectangle.X = edgeDock.Left;
					}
					edgeDock = dock.a(DockStyle.Right, true);
					this.MoveBeforeBars(edgeDock);
					if (edgeDock != null)
					{
						rectangle.Width = edgeDock.Right - rectangle.X;
					}
					edgeDock = dock.a(DockStyle.Top, true);
					this.MoveBeforeBars(edgeDock);
					if (edgeDock != null)
					{
						rectangle.Y = edgeDock.Top;
					}
					edgeDock = dock.a(DockStyle.Bottom, true);
					this.MoveBeforeBars(edgeDock);
					if (edgeDock != null)
					{
						rectangle.Height = edgeDock.Bottom - rectangle.Y;
					}
					rectangle = parent.RectangleToScreen(rectangle);
				}
			}
			switch (this.GetCurrentZone())
			{
				// Fill zones cover the whole client area of the tab when one is attached,
				// otherwise of the dock.
				case DockZone.j:
				case DockZone.k:
					if (dockingTab != null)
					{
						rectangle = dockingTab.RectangleToScreen(dockingTab.ClientRectangle);
					}
					else
					{
						rectangle = dock.RectangleToScreen(dock.ClientRectangle);
					}
					break;
				// Diamond arm zones halve the tab's area: f keeps the left half, h the right, g
				// the top and i the bottom. For a 400-wide tab at screen X 100, h gives X 300 with
				// width 200.
				case DockZone.f:
					rectangle = dockingTab.RectangleToScreen(dockingTab.ClientRectangle);
					rectangle.Width = (rectangle.Width / 2);
					break;
				case DockZone.h:
					rectangle = dockingTab.RectangleToScreen(dockingTab.ClientRectangle);
					rectangle.Width = (rectangle.Width / 2);
					rectangle.X = (rectangle.X + rectangle.Width);
					break;
				case DockZone.g:
					rectangle = dockingTab.RectangleToScreen(dockingTab.ClientRectangle);
					rectangle.Height = (rectangle.Height / 2);
					break;
				case DockZone.i:
					rectangle = dockingTab.RectangleToScreen(dockingTab.ClientRectangle);
					rectangle.Height = (rectangle.Height / 2);
					rectangle.Y = (rectangle.Y + rectangle.Height);
					break;
				// Edge drops take half the available extent or the preferred size, whichever is
				// smaller. Width 600 with preferredWidth 200 gives 200, and d then right-aligns,
				// so X 100 becomes 700 - 200 = 500.
				case DockZone.b:
					rectangle.Width = Math.Min(rectangle.Width / 2, preferredWidth);
					break;
				case DockZone.d:
					int width = Math.Min(rectangle.Width / 2, preferredWidth);
					rectangle.X = rectangle.Right - width;
					rectangle.Width = width;
					break;
				// A height of zero or less falls back to preferredHeight instead of halving.
				case DockZone.c:
					if (rectangle.Height > 0)
					{
						rectangle.Height = Math.Min(rectangle.Height / 2, preferredHeight);
					}
					else
					{
						rectangle.Height = preferredHeight;
					}
					break;
				// Bottom drops are bottom-aligned: Y 50 and height 400 with preferredHeight 150
				// give height 150 at Y 450 - 150 = 300.
				case DockZone.e:
					int height = Math.Min(rectangle.Height / 2, preferredHeight);
					rectangle.Y = rectangle.Bottom - height;
					rectangle.Height = height;
					break;
			}
			return rectangle;
		}

		/// <summary>
		/// Live guides, starting as All until SetAnchors replaces them. They drive HitTest,
		/// UpdateRegion and OnPaint.
		/// </summary>
		private Anchors anchors = Anchors.All;

		/// <summary>
		/// Double-buffered, owner-drawn, borderless, topmost window placed by code. BackColor
		/// equals TransparencyKey, so any pixel left in the background color shows through.
		/// UpdateRegion runs with no target and so takes the VS2005 path of a full region.
		/// </summary>
		public DockGuideForm()
		{
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);

			this.StartPosition = FormStartPosition.Manual;
			this.ShowInTaskbar = false;
			this.BackColor = Color.FromArgb(255, 0, 255);
			this.TransparencyKey = Color.FromArgb(255, 0, 255);
			this.FormBorderStyle = FormBorderStyle.None;
			this.TopMost = true;
			this.UpdateRegion();
		}

		public bool IsAutoDockLeft()
		{
			return dock != null && dock.AutoDockLeft;
		}

		public bool IsAutoDockRight()
		{
			return dock != null && dock.AutoDockRight;
		}

		public bool IsAutoDockBottom()
		{
			return dock != null && dock.AutoDockBottom;
		}

		public bool IsAutoDockTop()
		{
			return dock != null && dock.AutoDockTop;
		}

		/// <summary>
		/// A docked tab means an attached tab that is not floating; IsFillOrFloating covers a dock
		/// filling its parent and a floating tab.
		/// </summary>
		public bool IsTabDocked()
		{
			return dockingTab != null && !dockingTab.Floating;
		}

		public bool IsFillOrFloating()
		{
			return (dockingTab == null && dock != null && dock.Dock == DockStyle.Fill) || (dockingTab != null && dockingTab.Floating);
		}

		/// <summary>
		/// Both results are in the form's client coordinates. The form lies over the tab's client
		/// area (origin 0,0) or over the dock's parent, whose client space dock.Bounds uses.
		/// </summary>
		public Rectangle GetAnchorBounds()
		{
			if (dockingTab != null)
			{
				return dockingTab.ClientRectangle;
			}
			return dock.Bounds;
		}

		/// <summary>
		/// Centers the center bitmap in the anchor bounds: bounds 400x300 at 0,0 and an 88x88
		/// bitmap give (156, 106, 88, 88). Diamond bounds, points, region and painting all derive
		/// from this rectangle.
		/// </summary>
		public Rectangle GetCenterArea()
		{
			int width = GetCenterBitmap().Width;
			int height = GetCenterBitmap().Height;
			int y = GetAnchorBounds().Top + ((GetAnchorBounds().Height - height) / 2);
			return new Rectangle(GetAnchorBounds().Left + ((GetAnchorBounds().Width - width) / 2), y, width, height);
		}

		/// <summary>
		/// Builds a new Region on each call, which the caller disposes.
		/// </summary>
		public Region GetAnchorRegion()
		{
			return new Region(GetAnchorBounds());
		}

		/// <summary>
		/// Edge guides sit EdgeMargin pixels in from their edge and are centered along it: a
		/// 500-high client area and a 32-high bitmap give y = (500 - 32) / 2 = 234.
		/// </summary>
		public Rectangle GetLeftGuideBounds()
		{
			int width = GetLeftBitmap().Width;
			int height = GetLeftBitmap().Height;
			const int x = EdgeMargin;
			int y = (ClientRectangle.Height - height) / 2;
			return new Rectangle(x, y, width, height);
		}

		/// <summary>
		/// Right-aligned: a client width of 800 and a 32-wide bitmap give x = 800 - 32 - 20 = 748.
		/// </summary>
		public Rectangle GetRightGuideBounds()
		{
			int width = GetRightBitmap().Width;
			int height = GetRightBitmap().Height;
			int x = ClientRectangle.Width - width - EdgeMargin;
			int y = (ClientRectangle.Height - height) / 2;
			return new Rectangle(x, y, width, height);
		}

		public Rectangle GetTopGuideBounds()
		{
			int width = GetUpBitmap().Width;
			int height = GetUpBitmap().Height;
			const int y = EdgeMargin;
			return new Rectangle((ClientRectangle.Width - width) / 2, y, width, height);
		}

		public Rectangle GetBottomGuideBounds()
		{
			int width = GetDownBitmap().Width;
			int height = GetDownBitmap().Height;
			int y = (ClientRectangle.Height - height) - EdgeMargin;
			return new Rectangle((ClientRectangle.Width - width) / 2, y, width, height);
		}

		/// <summary>
		/// The diamond arm rectangles lie inside the center area, against its top, bottom, left or
		/// right edge.
		/// </summary>
		public Rectangle GetDiamondTopBounds()
		{
			int width = GetUpBitmap().Width;
			int height = GetUpBitmap().Height;
			int x = GetCenterArea().Left + ((GetCenterBitmap().Width - GetLeftBitmap().Width) / 2);
			int y = GetCenterArea().Top;
			return new Rectangle(x, y, width, height);
		}

		public Rectangle GetDiamondBottomBounds()
		{
			int width = GetDownBitmap().Width;
			int height = GetDownBitmap().Height;
			int x = GetCenterArea().Left + ((GetCenterBitmap().Width - GetDownBitmap().Width) / 2);
			// Puts the arm's bottom on the center bitmap's bottom: top 106, center height 88 and
			// arm height 32 give y 162.
			int y = (GetCenterArea().Top + GetCenterBitmap().Height) - GetDownBitmap().Height;
			return new Rectangle(x, y, width, height);
		}

		public Rectangle GetDiamondLeftBounds()
		{
			int width = GetLeftBitmap().Width;
			int height = GetLeftBitmap().Height;
			int x = GetCenterArea().Left;
			int y = GetCenterArea().Top + ((GetCenterBitmap().Height - GetLeftBitmap().Height) / 2);
			return new Rectangle(x, y, width, height);
		}

		public Rectangle GetDiamondRightBounds()
		{
			int width = GetRightBitmap().Width;
			int height = GetRightBitmap().Height;
			int x = GetCenterArea().Right - width;
			int y = GetCenterArea().Top + ((GetCenterBitmap().Height - height) / 2);
			return new Rectangle(x, y, width, height);
		}

		/// <summary>
		/// When the horizontal center bitmap exists, the result is the hot center bitmap's size
		/// centered in the center area, where Image-style painting draws the hot center.
		/// </summary>
		public Rectangle GetDiamondCenterBounds()
		{
			if (GetCenterHorzBitmap() != null)
			{
				int width1 = GetCenterHotBitmap().Width;
				int height1 = GetCenterHotBitmap().Height;
				return new Rectangle(GetCenterArea().Left + ((GetCenterBitmap().Width - width1) / 2), GetCenterArea().Top + ((GetCenterBitmap().Height - height1) / 2), width1, height1);
			}
			const int x = 3;
			const int y = 3;
			int width = (GetCenterArea().Width / 3) - x;
			int height = (GetCenterArea().Height / 3) - y;
			return new Rectangle(((GetCenterArea().Left) + x), ((GetDiamondCenterBounds().Top) + (GetCenterArea().Height / 3)), width, height);
		}

		/// <summary>
		/// Example: a center area at (156, 106) moves the first outline point (58, 23) to (214,
		/// 129).
		/// </summary>
		public Point[] GetDiamondPoints()
		{
			int x = GetCenterArea().Left;
			int y = GetCenterArea().Top;
			System.Drawing.Size size = new System.Drawing.Size(x, y);
			Point[] result = new Point[DiamondOutline.Length];
			for (int i = 0; i < DiamondOutline.Length; i++)
			{
				result[i] = Point.Add(DiamondOutline[i], size);
			}
			return result;
		}

		/// <summary>
		/// A new GraphicsPath is built on each call; HitTest uses it only for IsVisible.
		/// </summary>
		public GraphicsPath GetDiamondPath()
		{
			GraphicsPath result = new GraphicsPath();
			result.AddPolygon(GetDiamondPoints());
			return result;
		}

		/// <summary>
		/// Opacity is applied even when target is null. The form is then shown without activation
		/// and sized to the target's client area, whose screen origin comes from PointToScreen.
		/// Refresh repaints at once rather than waiting for a queued paint.
		/// </summary>
		public void ShowOver(Control target)
		{
			this.Opacity = this.GetOpacity();
			if (target == null)
			{
				return;
			}
			Rectangle rectangle = target.ClientRectangle;
			Point point = target.PointToScreen(rectangle.Location);
			PrepareShow();
			this.SetDesktopBounds(point.X, point.Y, rectangle.Width, rectangle.Height);
			this.Refresh();
		}

		/// <summary>
		/// Override point that runs before the bounds are set; the base version shows the window
		/// without taking focus.
		/// </summary>
		protected virtual void PrepareShow()
		{
			this.ShowWithoutActivate();
		}

		/// <summary>
		/// Reading Handle creates the native window if it does not exist yet, before ShowWindow
		/// gets it.
		/// </summary>
		public void ShowWithoutActivate()
		{
			NativeMethods.ShowWindow(this.Handle, 4);
		}

		public void NotifyTab(C1DockingTab tab)
		{
		}

		/// <summary>
		/// Hiding clears the target and the hover zone, so the next attach starts from zone a.
		/// Invalidate makes the next show repaint everything.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (!this.Visible)
			{
				dock = null;
				dockingTab = null;
				currentZone = DockZone.a;
				this.Invalidate();
			}
		}

		/// <summary>
		/// When the form was visible, Hide also triggers OnVisibleChanged, which clears the same
		/// fields and the zone.
		/// </summary>
		internal void ResetAndHide()
		{
			dock = null;
			dockingTab = null;
			this.Hide();
		}

		/// <summary>
		/// Attaching a tab drops any dock target. A null tab hides the form and clears it;
		/// otherwise the region is rebuilt for the tab and the form is laid over the tab's client
		/// area.
		/// </summary>
		internal void AttachToTab(C1DockingTab tab)
		{
			dock = null;
			if (tab == null)
			{
				this.Hide();
				dockingTab = null;
				return;
			}
			if (dockingTab != tab)
			{
				dockingTab = tab;
			}
			this.UpdateRegion();
			ShowOver(tab);
		}

		/// <summary>
		/// A dock whose parent is a FloatingHost is not used as a target; like null, it hides the
		/// form. Otherwise the form covers the dock's parent, which matches GetAnchorBounds
		/// measuring dock.Bounds in that parent's space.
		/// </summary>
		internal void AttachToDock(CalviNixDock commandDock)
		{
			dockingTab = null;
			dock = commandDock;
			if ((commandDock != null) && (commandDock.Parent is FloatingHost))
			{
				dock = null;
			}
			if (dock != null)
			{
				this.UpdateRegion();
				ShowOver(commandDock.Parent);
				return;
			}
			this.Hide();
		}

		/// <summary>
		/// Derives the live guides from the target without storing them, so nothing changes until
		/// SetAnchors gets the result. Edge guides follow the dock's AutoDock flags. The diamond
		/// gets the center only for IsCenterOnly, the center plus left and right when only
		/// horizontal splits are allowed, the center plus top and bottom when only vertical ones
		/// are, and otherwise every arm for a movable tab. A tab that is its parent's sole child
		/// allows both splits and so gets DiamondAll.
		/// </summary>
		internal Anchors ComputeAnchors()
		{
			Anchors result = Anchors.None;
			if (IsAutoDockLeft())
			{
				result |= Anchors.Left;
			}
			if (IsAutoDockTop())
			{
				result |= Anchors.Top;
			}
			if (IsAutoDockRight())
			{
				result |= Anchors.Right;
			}
			if (IsAutoDockBottom())
			{
				result |= Anchors.Bottom;
			}
			if (this.IsCenterOnly())
			{
				result |= Anchors.DiamondCenter;
			}
			else if (this.AllowsHorizontalSplit() && !this.AllowsVerticalSplit())
			{
				result |= Anchors.DiamondCenter | Anchors.DiamondLeft | Anchors.DiamondRight;
			}
			else if (this.AllowsVerticalSplit() && !this.AllowsHorizontalSplit())
			{
				result |= Anchors.DiamondCenter | Anchors.DiamondTop | Anchors.DiamondBottom;
			}
			else if (this.IsTabMovable())
			{
				result |= Anchors.DiamondAll;
			}
			return result;
		}

		/// <summary>
		/// Replaces the live set. Only UpdateRegion rebuilds the window shape, and it runs in the
		/// constructor and the Attach methods, so the region reflects this value only after the
		/// next attach.
		/// </summary>
		internal void SetAnchors(Anchors value)
		{
			anchors = value;
		}

		/// <summary>
		/// True when anchor shares any bit with the live set, so a multi-flag argument tests for
		/// any of its flags, not all of them.
		/// </summary>
		internal bool HasAnchor(Anchors anchor)
		{
			return ((anchor & anchors) > 0);
		}

		internal bool HasAnyDiamondAnchor()
		{
			return ((anchors & (Anchors.DiamondLeft | Anchors.DiamondTop | Anchors.DiamondRight | Anchors.DiamondBottom | Anchors.DiamondCenter)) > 0);
		}

		private bool IsTabMovable()
		{
			return dockingTab != null && dockingTab.CanMoveTabs;
		}

		/// <summary>
		/// Both split checks need a tab that can move tabs. A parent holding only this tab allows
		/// both splits; otherwise the parent's Dock decides: Left or Right allows vertical, and Top
		/// or Bottom allows horizontal.
		/// </summary>
		private bool AllowsVerticalSplit()
		{
			return dockingTab != null && dockingTab.CanMoveTabs && (dockingTab.Parent.Controls.Count == 1 || dockingTab.Parent.Dock == DockStyle.Right || dockingTab.Parent.Dock == DockStyle.Left);
		}

		private bool AllowsHorizontalSplit()
		{
			return dockingTab != null && dockingTab.CanMoveTabs && (dockingTab.Parent.Controls.Count == 1 || dockingTab.Parent.Dock == DockStyle.Top || dockingTab.Parent.Dock == DockStyle.Bottom);
		}

		/// <summary>
		/// Center only applies to a dock filling its parent with no visible children, or to a
		/// floating tab.
		/// </summary>
		private bool IsCenterOnly()
		{
			return (dockingTab == null && dock != null && dock.Dock == DockStyle.Fill && this.CountVisibleChildren(dock) == 0) || (dockingTab != null && dockingTab.Floating);
		}

		private int CountVisibleChildren(Control control)
		{
			int num = 0;
			foreach (object obj in control.Controls)
			{
				if (((Control)obj).Visible)
				{
					num++;
				}
			}
			return num;
		}

		/// <summary>
		/// Tests run in priority order and the first match wins. When the diamond anchors are
		/// exactly DiamondCenter, the whole diamond polygon returns k. Otherwise the four arm
		/// rectangles are tested before the polygon, so a point inside both gets g, i, f or h
		/// rather than j. The edge guides b, d, e and c come next, and a miss gives a.
		/// </summary>
		internal DockZone HitTest(Point point)
		{
			DockZone result;
			if (((anchors & Anchors.DiamondAll) == Anchors.DiamondCenter) && GetDiamondPath().IsVisible(point))
			{
				result = DockZone.k;
			}
			else if (this.HasAnchor(Anchors.DiamondTop) && GetDiamondTopBounds().Contains(point))
			{
				result = DockZone.g;
			}
			else if (this.HasAnchor(Anchors.DiamondBottom) && GetDiamondBottomBounds().Contains(point))
			{
				result = DockZone.i;
			}
			else if (this.HasAnchor(Anchors.DiamondLeft) && GetDiamondLeftBounds().Contains(point))
			{
				result = DockZone.f;
			}
			else if (this.HasAnchor(Anchors.DiamondRight) && GetDiamondRightBounds().Contains(point))
			{
				result = DockZone.h;
			}
			else if (this.HasAnchor(Anchors.DiamondCenter) && GetDiamondPath().IsVisible(point))
			{
				result = DockZone.j;
			}
			else if (this.HasAnchor(Anchors.Left) && GetLeftGuideBounds().Contains(point))
			{
				result = DockZone.b;
			}
			else if (this.HasAnchor(Anchors.Right) && GetRightGuideBounds().Contains(point))
			{
				result = DockZone.d;
			}
			else if (this.HasAnchor(Anchors.Bottom) && GetBottomGuideBounds().Contains(point))
			{
				result = DockZone.e;
			}
			else if (this.HasAnchor(Anchors.Top) && GetTopGuideBounds().Contains(point))
			{
				result = DockZone.c;
			}
			else
			{
				result = DockZone.a;
			}
			// Over a tab in a FloatingHost, arm zones fold into the center zone j, so only Fill
			// results there.
			if (dockingTab != null && dockingTab.Parent is FloatingHost)
			{
				if (result == DockZone.i || result == DockZone.g || result == DockZone.f || result == DockZone.h)
				{
					result = DockZone.j;
				}
			}
			return result;
		}

		/// <summary>
		/// Recomputes the zone from the mouse position in form client coordinates. Only on a
		/// change, it invalidates a region made from the old and new zones, so OnPaint can move the
		/// highlight.
		/// </summary>
		internal void UpdateHover(MouseEventArgs e)
		{
			DockZone start = currentZone;
			Point loc = new Point(e.X, e.Y);
			currentZone = HitTest(loc);
			if (currentZone != start)
			{
				Region rgn = new Region();
				this.AddZoneToRegion(rgn, start);
				this.AddZoneToRegion(rgn, currentZone);
				Invalidate(rgn);
			}
		}

		/// <summary>
		/// Sets the window shape. VS2005 uses new Region(), which is unbounded, so the whole form
		/// is kept. Other styles start empty and add the opaque pixels of the center bitmap when a
		/// diamond anchor is live over a fill, floating or docked-tab target. They also add each
		/// edge guide whose anchor is live and whose AutoDock flag is set, and mouse input outside
		/// these shapes goes to the windows beneath.
		/// </summary>
		private void UpdateRegion()
		{
			if (this.GetDockingStyle() == DockingStyle.VS2005)
			{
				Region = new Region();
			}
			else
			{
				Region newRegion = new Region();
				newRegion.MakeEmpty();
				if (HasAnyDiamondAnchor())
				{
					if (IsFillOrFloating() || IsTabDocked())
					{
						System.Drawing.Drawing2D.GraphicsPath path = GetBitmapOutline(GetCenterBitmap());
						Matrix matrix = new Matrix();
						// Outlines come back in bitmap pixel space, so each is translated to where
						// OnPaint draws that bitmap.
						matrix.Translate(GetCenterArea().Left, GetCenterArea().Top);
						path.Transform(matrix);
						newRegion.Union(path);
					}
				}
				if (HasAnchor(Anchors.Left) && IsAutoDockLeft())
				{
					System.Drawing.Drawing2D.GraphicsPath path2 = GetBitmapOutline(GetLeftBitmap());
					Matrix matrix2 = new Matrix();
					matrix2.Translate(GetLeftGuideBounds().Left, GetLeftGuideBounds().Top);
					path2.Transform(matrix2);
					newRegion.Union(path2);
				}
				if (HasAnchor(Anchors.Top) && IsAutoDockTop())
				{
					System.Drawing.Drawing2D.GraphicsPath path3 = GetBitmapOutline(GetUpBitmap());
					Matrix matrix3 = new Matrix();
					matrix3.Translate(GetTopGuideBounds().Left, GetTopGuideBounds().Top);
					path3.Transform(matrix3);
					newRegion.Union(path3);
				}
				if (HasAnchor(Anchors.Right) && IsAutoDockRight())
				{
					System.Drawing.Drawing2D.GraphicsPath path4 = GetBitmapOutline(GetRightBitmap());
					Matrix matrix4 = new Matrix();
					matrix4.Translate(GetRightGuideBounds().Left, GetRightGuideBounds().Top);
					path4.Transform(matrix4);
					newRegion.Union(path4);
				}
				if (HasAnchor(Anchors.Bottom) && IsAutoDockBottom())
				{
					System.Drawing.Drawing2D.GraphicsPath path5 = GetBitmapOutline(GetDownBitmap());
					Matrix matrix5 = new Matrix();
					matrix5.Translate(GetBottomGuideBounds().Left, GetBottomGuideBounds().Top);
					path5.Transform(matrix5);
					newRegion.Union(path5);
				}
				Region = newRegion;
			}
		}

		/// <summary>
		/// Adds only edge-guide rectangles; any other zone leaves the region unchanged.
		/// </summary>
		private void AddZoneToRegion(Region region, DockZone zone)
		{
			switch (zone)
			{
				case DockZone.b:
					region.Union(GetLeftGuideBounds());
					break;
				case DockZone.d:
					region.Union(GetRightGuideBounds());
					break;
				case DockZone.c:
					region.Union(GetTopGuideBounds());
					break;
				case DockZone.e:
					region.Union(GetBottomGuideBounds());
					break;
			}
		}

		/// <summary>
		/// Standard tint returns the shared center bitmap. Otherwise, when GuideImageCache.a holds
		/// an entry for the current style, the result is a clone of the center bitmap with
		/// rectangles for each non-live diamond part filled with metrics.f; without an entry, the
		/// shared bitmap is returned. OnPaint owns a returned clone and disposes the image when it
		/// is not the object GetCenterBitmap returns.
		/// </summary>
		internal Bitmap GetGuideBitmap(Anchors visibleAnchors)
		{
			if (this.GetTintMode() == GuideTintMode.Standard)
			{
				return GetCenterBitmap();
			}
			else if ((this.GetTintMode() == GuideTintMode.Colored) || ((visibleAnchors & Anchors.DiamondAll) != Anchors.DiamondAll))
			{
				if (GuideImageCache.a.ContainsKey(GetDockingStyle()))
				{
					GuideMetrics metrics = GuideImageCache.a[GetDockingStyle()];
					Bitmap result = (Bitmap)GetCenterBitmap().Clone();
					Graphics g = Graphics.FromImage(result);
					// SourceCopy replaces pixels outright, alpha included, rather than blending
					// the fill over the arm image.
					g.CompositingMode = CompositingMode.SourceCopy;
					if (!HasAnchor(Anchors.DiamondCenter))
					{
						using (SolidBrush brush = new SolidBrush(metrics.f))
						{
							// The blocks come from the metrics fields: the center spans a to b
							// across and c to d down, the top runs from e to c down, and the left
							// runs from e to a across.
							g.FillRectangle(brush, new Rectangle(metrics.a, metrics.c, metrics.b - metrics.a, metrics.d - metrics.c));
						}
					}
					if (!this.HasAnchor(Anchors.DiamondTop))
					{
						using (SolidBrush brush2 = new SolidBrush(metrics.f))
						{
							g.FillRectangle(brush2, new Rectangle(metrics.a, metrics.e, metrics.b - metrics.a, metrics.c - metrics.e));
						}
					}
					if (!this.HasAnchor(Anchors.DiamondLeft))
					{
						using (SolidBrush brush3 = new SolidBrush(metrics.f))
						{
							g.FillRectangle(brush3, new Rectangle(metrics.e, metrics.c, metrics.a - metrics.e, metrics.d - metrics.c));
						}
					}
					if (!this.HasAnchor(Anchors.DiamondRight))
					{
						using (SolidBrush brush4 = new SolidBrush(metrics.f))
						{
							g.FillRectangle(brush4, new Rectangle(metrics.b, metrics.c, result.Width - metrics.b - metrics.e, metrics.d - metrics.c));
						}
					}
					if (!this.HasAnchor(Anchors.DiamondBottom))
					{
						using (SolidBrush brush5 = new SolidBrush(metrics.f))
						{
							g.FillRectangle(brush5, new Rectangle(metrics.a, metrics.d, metrics.b - metrics.a, result.Height - metrics.d - metrics.e));
						}
					}
					g.Dispose();
					return result;
				}
			}
			return GetCenterBitmap();
		}

		/// <summary>
		/// DrawImage with only a location scales by the image's resolution relative to the device.
		/// Matching the bitmap's DPI to the Graphics first makes it draw at its pixel size, and
		/// this changes the resolution of the shared bitmap.
		/// </summary>
		private void DrawBitmap(Graphics graphics, Bitmap bitmap, Point location)
		{
			if (((bitmap.VerticalResolution != graphics.DpiY) || (bitmap.HorizontalResolution != graphics.DpiX)))
			{
				bitmap.SetResolution(graphics.DpiX, graphics.DpiY);
			}
			graphics.DrawImage(bitmap, location);
		}

		/// <summary>
		/// Paints only the parts whose bounds meet the clip rectangle. Each live edge guide with
		/// its AutoDock flag draws its base bitmap and, when it is the current zone, the hot image
		/// or a blue outline according to GetGuideStyle. The diamond then draws the guide bitmap
		/// and highlights the hot arm or center.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics forGraphics = e.Graphics;
			forGraphics.SmoothingMode = SmoothingMode.Default;
			if (this.HasAnchor(Anchors.Left) && IsAutoDockLeft())
			{
				if (e.ClipRectangle.IntersectsWith(GetLeftGuideBounds()))
				{
					DrawBitmap(forGraphics, GetLeftBitmap(), GetLeftGuideBounds().Location);
					if (currentZone == DockZone.b)
					{
						if (this.GetGuideStyle() == GuideStyle.Image)
						{
							DrawBitmap(forGraphics, GetLeftHotBitmap(), GetLeftGuideBounds().Location);
						}
						else if (this.GetGuideStyle() == GuideStyle.Outline)
						{
							using (GraphicsPath path = new GraphicsPath())
							{
								// Width and height less one keep the right and bottom strokes
								// inside the guide bounds, since a pen-drawn rectangle covers one
								// pixel more than its size.
								path.AddRectangle(new Rectangle(GetLeftGuideBounds().Location, new System.Drawing.Size(GetLeftGuideBounds().Width - 1, GetLeftGuideBounds().Height - 1)));
								forGraphics.DrawPath(new Pen(Color.Blue), path);
							}
						}
					}
				}
			}
			if (HasAnchor(Anchors.Right) && IsAutoDockRight())
			{
				if (e.ClipRectangle.IntersectsWith(GetRightGuideBounds()))
				{
					DrawBitmap(forGraphics, GetRightBitmap(), GetRightGuideBounds().Location);
					if (currentZone == DockZone.d)
					{
						if (GetGuideStyle() == GuideStyle.Image)
						{
							DrawBitmap(forGraphics, GetRightHotBitmap(), GetRightGuideBounds().Location);
						}
						else if (GetGuideStyle() == GuideStyle.Outline)
						{
							using (System.Drawing.Drawing2D.GraphicsPath path = new GraphicsPath())
							{
								path.AddRectangle(new Rectangle(GetRightGuideBounds().Location, new System.Drawing.Size(GetRightGuideBounds().Width - 1, GetLeftGuideBounds().Height - 1)));
								forGraphics.DrawPath(new Pen(Color.Blue), path);
							}
						}
					}
				}
			}
			if (HasAnchor(Anchors.Top) && IsAutoDockTop())
			{
				if (e.ClipRectangle.IntersectsWith(GetTopGuideBounds()))
				{
					DrawBitmap(forGraphics, GetUpBitmap(), GetTopGuideBounds().Location);
					if (currentZone == DockZone.c)
					{
						if (GetGuideStyle() == GuideStyle.Image)
						{
							DrawBitmap(forGraphics, GetUpHotBitmap(), GetTopGuideBounds().Location);
						}
						else if (GetGuideStyle() == GuideStyle.Outline)
						{
							using (System.Drawing.Drawing2D.GraphicsPath path = new GraphicsPath())
							{
								path.AddRectangle(new Rectangle(GetTopGuideBounds().Location, new System.Drawing.Size(GetTopGuideBounds().Width - 1, GetTopGuideBounds().Height - 1)));
								forGraphics.DrawPath(new Pen(System.Drawing.Color.Blue), path);
							}
						}
					}
				}
			}
			if (HasAnchor(Anchors.Bottom) && IsAutoDockBottom())
			{
				if (e.ClipRectangle.IntersectsWith(GetBottomGuideBounds()))
				{
					DrawBitmap(forGraphics, GetDownBitmap(), GetBottomGuideBounds().Location);
					if (currentZone == DockZone.e)
					{
						if (GetGuideStyle() == GuideStyle.Image)
						{
							DrawBitmap(forGraphics, GetDownHotBitmap(), GetBottomGuideBounds().Location);
						}
						else if (GetGuideStyle() == GuideStyle.Outline)
						{
							using (System.Drawing.Drawing2D.GraphicsPath path = new GraphicsPath())
							{
								path.AddRectangle(new Rectangle(GetBottomGuideBounds().Location, new System.Drawing.Size(GetBottomGuideBounds().Width - 1, GetBottomGuideBounds().Height - 1)));
								forGraphics.DrawPath(new Pen(System.Drawing.Color.Blue), path);
							}
						}
					}
				}
			}
			if (HasAnyDiamondAnchor())
			{
				Bitmap image = GetGuideBitmap(anchors);
				// Fill and floating targets draw the guide bitmap, tinted or not, without changes.
				if (HasAnchor(Anchors.DiamondCenter) && IsFillOrFloating())
				{
					if (e.ClipRectangle.IntersectsWith(GetCenterArea()))
					{
						DrawBitmap(forGraphics, image, GetCenterArea().Location);
					}
				}
				// A docked tab picks the horizontal-only tile when only horizontal splits are
				// allowed and the vertical-only tile for vertical. The tile replaces the image
				// only when GetGuideBitmap returned the plain center bitmap, so a tinted clone is
				// kept.
				if (HasAnyDiamondAnchor() && IsTabDocked())
				{
					if (e.ClipRectangle.IntersectsWith(GetCenterArea()))
					{
						Bitmap tile = GetCenterBitmap();
						if (AllowsHorizontalSplit() && !AllowsVerticalSplit())
						{
							tile = GetCenterHorzBitmap();
						}
						else if (!AllowsHorizontalSplit() && AllowsVerticalSplit())
						{
							tile = GetCenterVertBitmap();
						}
						if (image == GetCenterBitmap())
						{
							image = tile;
						}
						DrawBitmap(forGraphics, image, GetCenterArea().Location);
					}
				}
				if (IsTabDocked() || IsFillOrFloating())
				{
					if (e.ClipRectangle.IntersectsWith(GetCenterArea()))
					{
						if (currentZone == DockZone.i)
						{
							if (GetGuideStyle() == GuideStyle.Image)
							{
								DrawBitmap(forGraphics, GetDownHotBitmap(), GetDiamondBottomBounds().Location);
							}
							else if (GetGuideStyle() == GuideStyle.Outline)
							{
								// Arm outlines are three-sided and open toward the center, with
								// their side lines stopping 8 pixels short of that side.
								using (GraphicsPath path = new GraphicsPath())
								{
									Rectangle rect = GetDiamondBottomBounds();
									path.AddLines(new Point[]{

										new Point(rect.Left, rect.Top + 8),
										new Point(rect.Left, rect.Bottom),
										new Point(rect.Right, rect.Bottom),
										new Point(rect.Right, rect.Top + 8)});

									forGraphics.DrawPath(new Pen(Color.Blue), path);
								}
							}
						}
						if (currentZone == DockZone.g)
						{
							if (GetGuideStyle() == GuideStyle.Image)
							{
								DrawBitmap(forGraphics, GetUpHotBitmap(), GetDiamondTopBounds().Location);
							}
							else if (GetGuideStyle() == GuideStyle.Outline)
							{
								using (GraphicsPath path = new GraphicsPath())
								{
									Rectangle rect = GetDiamondTopBounds();
									path.AddLines(new Point[]{
										new Point(rect.Left, rect.Bottom - 8),
										new Point(rect.Left, rect.Top),
										new Point(rect.Right, rect.Top),
										new Point(rect.Right, rect.Bottom - 8)});

									forGraphics.DrawPath(new Pen(Color.Blue), path);
								}
							}
						}
						if (currentZone == DockZone.f)
						{
							if (GetGuideStyle() == GuideStyle.Image)
							{
								DrawBitmap(forGraphics, GetLeftHotBitmap(), GetDiamondLeftBounds().Location);
							}
							else if (GetGuideStyle() == GuideStyle.Outline)
							{
								using (GraphicsPath path = new GraphicsPath())
								{
									Rectangle rect = GetDiamondLeftBounds();
									path.AddLines(new Point[]{
										new Point(rect.Right - 8, rect.Top),
										new Point(rect.Left, rect.Top),
										new Point(rect.Left, rect.Bottom),
										new Point(rect.Right - 8, rect.Bottom)});

									forGraphics.DrawPath(new Pen(Color.Blue), path);
								}
							}
						}
						if (currentZone == DockZone.h)
						{
							if (GetGuideStyle() == GuideStyle.Image)
							{
								DrawBitmap(forGraphics, GetRightHotBitmap(), GetDiamondRightBounds().Location);
							}
							else if (GetGuideStyle() == GuideStyle.Outline)
							{
								using (GraphicsPath path = new GraphicsPath())
								{
									Rectangle rect = GetDiamondRightBounds();
									path.AddLines(new Point[]{
										new Point(rect.Left + 8, rect.Top),
										new Point(rect.Right, rect.Top),
										new Point(rect.Right, rect.Bottom),
										new Point(rect.Left + 8, rect.Bottom)});

									forGraphics.DrawPath(new Pen(Color.Blue), path);
								}
							}
						}
						Pen pen = new Pen(Color.Blue);
						Point[] points = GetDiamondPoints();
						if (currentZone == DockZone.j || currentZone == DockZone.k)
						{
							if (GetGuideStyle() == GuideStyle.Image)
							{
								DrawBitmap(forGraphics, GetCenterHotBitmap(), GetDiamondCenterBounds().Location);
							}
							else if (GetGuideStyle() == GuideStyle.Outline)
							{
								// Outline style marks the center by joining the diamond points in
								// pairs 0-1, 2-3, 4-5 and 6-7.
								forGraphics.DrawLine(pen, points[0], points[1]);
								forGraphics.DrawLine(pen, points[2], points[3]);
								forGraphics.DrawLine(pen, points[4], points[5]);
								forGraphics.DrawLine(pen, points[6], points[7]);
							}
						}
						// Disposes a clone made by GetGuideBitmap and leaves the shared center
						// bitmap alone.
						if (!ReferenceEquals(image, GetCenterBitmap()))
						{
							image.Dispose();
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds the shape of a bitmap's pixels that differ from TransparencyKey, as
		/// one-pixel-tall rectangles, one per horizontal run in each row. A row at y 5 reading key,
		/// key, X, X, X, key adds (2, 5, 3, 1). After a run, column jumps to the first key pixel,
		/// which the loop increment then skips.
		/// </summary>
		private GraphicsPath GetBitmapOutline(Bitmap bitmap)
		{
			GraphicsPath result = new GraphicsPath();
			Color key = TransparencyKey;
			int x = 0;
			for (int y = 0; y < bitmap.Height; y++)
			{
				x = 0;
				for (int column = 0; column < bitmap.Width; column++)
				{
					if (bitmap.GetPixel(column, y) != key)
					{
						x = column;
						int end = x;
						for (; end < bitmap.Width; end++)
						{
							if (bitmap.GetPixel(end, y) == key)
							{
								break;
							}
						}
						result.AddRectangle(new Rectangle(x, y, end - x, 1));
						column = end;
					}
				}
			}
			return result;
		}
	}
}
