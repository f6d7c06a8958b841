/*
 * Abstract base for the renderers that paint command bars: menu and toolbar backgrounds, item
 * regions, arrows, icons and captions. GetRendererFor starts from a control, finds its command
 * holder and a styled bar, and returns the renderer for that bar's visual style, with ControlBar
 * set on it. The virtual size queries return fixed defaults and the abstract Draw methods are left
 * to style-specific subclasses. The shared helpers fill regions with the style descriptor's
 * colors, draw themed boxes, scale pictures into a rectangle, adjust hotkey ampersands, and draw
 * disabled images through a grey color matrix.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Text;

namespace C1.Win.CalviNix
{
	internal abstract class CommandBarRenderer : VisualStyleRenderer
	{
		/// <summary>
		/// A single SysImages instance is shared by every renderer through the static SysImages
		/// property.
		/// </summary>
		private static SysImages	s_sysImages = new SysImages();
		/// <summary>
		/// Greys an image for the disabled state: each output color channel is 0.5*(R+G+B), clamped
		/// at full, and alpha is scaled to 0.4. For example, a pixel (200,100,0) becomes grey 150,
		/// and an opaque pixel gets alpha 102.
		/// </summary>
		private static float[][] s_cmaBWlow = 
		{ new float[]{0.5f, 0.5f, 0.5f, 0, 0},		// Red
		  new float[]{0.5f, 0.5f, 0.5f, 0, 0},		// Green
		  new float[]{0.5f, 0.5f, 0.5f, 0, 0},		// Blue
		  new float[]{0f, 0f, 0f, 0.4f, 0},		// Alpha
		  new float[]{0, 0, 0, 0, 1}};

		/// <summary>
		/// The styled control whose visual style picked this renderer. Each call to GetRendererFor
		/// on this object overwrites it, and RemoveControlBar clears it.
		/// </summary>
		private IC1StyledControl _controlBar;
		
		public static SysImages SysImages { get { return s_sysImages; } }

		// abstract and virtual methods: default implementaton delegates everything to VSD but shapes

		public static CommandBarRenderer GetRendererFor(System.Windows.Forms.Control c) {

			// Returns null when the control has no master parent or no command holder is found for
			// it.
			Control parent = MiscHelper.MasterParent(c);

			if (parent != null) {
				CalviNixHolder holder = CalviNixHolder.CommandHolderByForm(parent);
				// When the form has no registered holder, a sited control can still get one
				// through the designer helper.
				if (holder == null && c.Site != null && CalviNix.BarDesignerHelper != null) 
					holder = CalviNix.BarDesignerHelper.FindHolder(c, false);
				if (holder != null) {
					IC1StyledControl s = null;
					// Picks the styled control in order: the parent bar, then the holder's main
					// menu, then the first IC1StyledControl child of c.
					if (c.Parent is ICalviNixBar)
						s = (ICalviNixBar)c.Parent;
					else if (holder.MainMenu != null)
						s = holder.MainMenu;
					else if (s == null || c.Controls.IndexOf((Control)s) < 0) 
						foreach(Control ctrl in c.Controls) 
							if (ctrl is IC1StyledControl) {
								s = (IC1StyledControl)ctrl;
								break;
							}
					// The holder's style is the fallback; a styled control, once found, overrides
					// it.
					VisualStyle style = holder.VisualStyle;
					if (s != null)
						style = s.VisualStyle;
					CommandBarRenderer bl = VisualStyleRenderer.GetCommandBarRenderer(style);
					bl._controlBar = s;

					return bl;
				}
			}
			return null;
		}

		internal void RemoveControlBar() {
			_controlBar = null;
		}
		
		public IC1StyledControl ControlBar {
			get { return _controlBar; }
		}

		/// <summary>
		/// The metric methods below return fixed defaults that ignore their arguments. Subclasses
		/// override them for their own style.
		/// </summary>
		public virtual int GetItemSize(ICalviNixBar bar, int textHeight) {
			return SystemInformation.MenuHeight;
		}

		public virtual int GetDragWidth() {
			return 3;
		}

		public virtual int GetToolbarPadding() {
			return 0;
		}

		public virtual int GetExtArrowWidth() {
			return 12;
		}

		public virtual int GetArrowWidth() {
			return SysImages.DownArrowWidth;
		}

		public virtual int GetDelimiterWidth(ICalviNixBar bar) {
			return 3;
		}

		public virtual bool HasMenuTab() {
			return false;
		}

		public virtual bool HasMenuShadow() {
			return false;
		}

		public abstract void DrawCommandPicture(CalviNixLink cl, Graphics g, Rectangle r);
		public abstract void DrawCommandText(CalviNixLink cl, Graphics g, Rectangle r);
		public abstract void DrawCaptionText(CalviNixLink cl, Graphics g, Rectangle r);
		public abstract void DrawCommandRegion(CalviNixLink cl, Graphics g, Rectangle r, Rectangle arrowr);
		public abstract void DrawMenuItemRegion(CalviNixLink cl, Graphics g, Rectangle r, int barSize);
		public abstract void DrawCommandDelimiter(CalviNixLink cl, Graphics g);
		public abstract void DrawCommandDropDownArrow(CalviNixLink cl, Graphics g, Rectangle r, bool sep);
		public abstract void DrawCheckMark(CalviNixLink cl, Graphics g, Rectangle r);
		public abstract void DrawToolBarDragger(C1ToolBar bar, Graphics g, Rectangle r);
		public abstract void DrawToolBarExtension(CalviNixLink cl, Graphics g, Rectangle r);
		public abstract void DrawMenuBarBorder(CalviNixMenu bar, Graphics g, Rectangle r, GraphicsPath path);

		/// <summary>
		/// Fills and outlines r in one of two ways. The square path is used when corners is 0,
		/// Thickness.All is not -1 and no per-edge colors are set. Any other case builds a rounded
		/// path. The caller's SmoothingMode is restored at the end.
		/// </summary>
		internal static void DrawThemedBox(Graphics g, Rectangle r, Brush b, VsdOffice2007.BtnColors.ThemedBorder border, int corners) 
		{
			System.Drawing.Drawing2D.SmoothingMode sm = g.SmoothingMode;
			Rectangle rb = r;

			if (corners == 0 && (border.Thickness.All != -1) && border.BorderEdges.IsEmpty)
			{
				if (b != null && !r.IsEmpty)
					g.FillRectangle(b, rb);

				if (!border.Color.IsEmpty && border.Color != Color.Transparent)
				{
					// DrawRectangle covers width+1 pixels, so shrinking by one keeps the outline
					// inside r. For example, a 10x10 box at 0,0 is outlined over pixels 0..9.
					rb.Height--;
					rb.Width--;
				}

				if (!border.Color.IsEmpty)
					if (border.Thickness.All > 0)
					{
						Pen p = new Pen(border.Color, border.Thickness.All);
						g.DrawRectangle(p, rb);
					}
			}
			else
			{
				// The rounded path is inset by one pixel and drawn anti-aliased. Each corner is an
				// arc whose diameter is corners*2. For example, with corners=3 the top edge runs
				// from Left+3 to Right-3-Thickness.Right, and a 6x6 arc turns from 270 degrees
				// through 90.
				rb.Inflate(-1, -1);
				g.SmoothingMode = SmoothingMode.AntiAlias;
				GraphicsPath gp = new GraphicsPath();

				gp.AddLine(rb.Left + corners, rb.Top, rb.Right - corners - border.Thickness.Right, rb.Top);
				if (corners > 0)
					gp.AddArc(rb.Right - corners * 2 - border.Thickness.Right, rb.Top, corners * 2, corners * 2, 270, 90);
				gp.AddLine(rb.Right - border.Thickness.Right, rb.Top + corners, rb.Right - border.Thickness.Right, rb.Bottom - border.Thickness.Bottom - corners);
				if (corners > 0)
					gp.AddArc(rb.Right - corners * 2 - border.Thickness.Right, rb.Bottom - (int)border.Thickness.Bottom - corners * 2, corners * 2, corners * 2, 0, 90);
				gp.AddLine(rb.Right - (int)border.Thickness.Right - corners, rb.Bottom - (int)border.Thickness.Bottom, (rb.Left + (int)border.Thickness.Left + corners), rb.Bottom - (int)border.Thickness.Bottom);
				if (corners > 0)
					gp.AddArc((rb.Left), rb.Bottom - corners * 2 - border.Thickness.Bottom, corners * 2, corners * 2, 90, 90);
				gp.AddLine(rb.Left, rb.Top + corners, rb.Left, rb.Bottom - border.Thickness.Bottom - corners);
				if (corners > 0)
					gp.AddArc(rb.Left, rb.Top, corners * 2, corners * 2, 180, 90);
				gp.CloseFigure();
				if (b != null)
					g.FillPath(b, gp);

				// Each side uses border.Color unless BorderEdges supplies a non-empty color for
				// it. Each corner arc after a side takes the color of the next side clockwise.
				Color colorT = border.Color;
				Color colorR = border.Color;
				Color colorB = border.Color;
				Color colorL = border.Color;
				if (border.BorderEdges.Top != Color.Empty) colorT = border.BorderEdges.Top;
				if (border.BorderEdges.Right != Color.Empty) colorR = border.BorderEdges.Right;
				if (border.BorderEdges.Bottom != Color.Empty) colorB = border.BorderEdges.Bottom;
				if (border.BorderEdges.Left != Color.Empty) colorL = border.BorderEdges.Left;

				if (border.Thickness.Top > 0)
				{
					g.DrawLine(new Pen(colorT, border.Thickness.Top), rb.Left + corners, rb.Top, rb.Right - corners - border.Thickness.Right, rb.Top);
					if (corners > 0)
						g.DrawArc(new Pen(colorR, border.Thickness.Top), rb.Right - corners * 2 - border.Thickness.Right, rb.Top, corners * 2, corners * 2, 270, 90);
				}
				if (border.Thickness.Right > 0)
				{
					g.DrawLine(new Pen(colorR, border.Thickness.Right), rb.Right - border.Thickness.Right, rb.Top + corners, rb.Right - border.Thickness.Right, rb.Bottom - border.Thickness.Bottom - corners);
					if (corners > 0)
						g.DrawArc(new Pen(colorB, border.Thickness.Top), rb.Right - corners * 2 - border.Thickness.Right, rb.Bottom - (int)border.Thickness.Bottom - corners * 2, corners * 2, corners * 2, 0, 90);
				}
				if (border.Thickness.Bottom > 0)
				{
					g.DrawLine(new Pen(colorB, border.Thickness.Bottom), rb.Right - (int)border.Thickness.Right - corners, rb.Bottom - (int)border.Thickness.Bottom, (rb.Left + (int)border.Thickness.Left + corners), rb.Bottom - (int)border.Thickness.Bottom);
					if (corners > 0)
						g.DrawArc(new Pen(colorL, border.Thickness.Top), (rb.Left), rb.Bottom - corners * 2 - border.Thickness.Bottom, corners * 2, corners * 2, 90, 90);
				}
				if (border.Thickness.Left > 0)
				{
					g.DrawLine(new Pen(colorL, border.Thickness.Bottom), rb.Left, rb.Top + corners, rb.Left, rb.Bottom - border.Thickness.Bottom - corners);
					if (corners > 0)
						g.DrawArc(new Pen(colorT, border.Thickness.Left), rb.Left, rb.Top, corners * 2, corners * 2, 180, 90);
				}
			}

			g.SmoothingMode = sm;

		}

		public virtual bool SolidBackgound {
			get { return true;}
		}

		/// <summary>
		/// By default the whole available rectangle is used unchanged.
		/// </summary>
		public virtual Rectangle GetOutOffset(CalviNixLink cl, Rectangle avail) {
			return avail;
		}
		public virtual void DrawSubMenuArrow(CalviNixLink cl, Graphics g, Rectangle r) {
			
			VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck(cl.CommandBar);
			Color color;
			// Hot and pressed items use the highlight fore color, and disabled items always use
			// the disabled color.
			if (cl.State == ItemStateEnum.Hot || cl.State == ItemStateEnum.Pressed)
				color = cl.Enabled ? vsd.ForeHiColor : vsd.ForeDisColor;
			else
				color = cl.Enabled ? vsd.ForeColor : vsd.ForeDisColor;

			// In right-to-left layout the arrow points left.
			if (cl.Bar.RightToLeft == RightToLeft.No) {
				SysImages.DrawSubmenuArrow(g, color, r);
			} else {
				SysImages.DrawSubmenuArrowLeft(g, color, r);
			}
		}

		public virtual void DrawMenuUpDown(CalviNixLink cl, Rectangle r, Graphics g, bool down) {
			VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck(cl.CommandBar);
			bool hi = cl.State == ItemStateEnum.Hot;
			Pen pen = vsd.CreatePen(cl.Enabled 
				                           ? (hi ? vsd.ForeHiColor : vsd.ForeColor) 
				                           : vsd.ForeDisColor);
			// Draws two stacked chevrons 3 pixels apart, centered in r. For example, with r.X=0
			// and Width=20 the down chevron is (7,Y+3),(10,Y+6),(13,Y+3). The transform is undone
			// afterwards so later drawing on g is not shifted.
			const int offset = 3;
			int center = r.X + r.Width/2;
			Point[] points = new Point[3];
			if (down) {
				points[0].X = center - offset;
				points[0].Y = r.Y + offset;
				points[1].X = points[0].X + offset;
				points[1].Y = points[0].Y + offset;
				points[2].X = points[1].X + offset;
				points[2].Y = points[0].Y;
				g.DrawLines(pen, points);
				g.TranslateTransform(0, offset);
				g.DrawLines(pen, points);
				g.TranslateTransform(0, -offset);
			}
			else {
				points[0].X = center - offset;
				points[0].Y = r.Y + offset*2;
				points[1].X = points[0].X + offset;
				points[1].Y = points[0].Y - offset;
				points[2].X = points[1].X + offset;
				points[2].Y = points[0].Y;
				g.DrawLines(pen, points);
				g.TranslateTransform(0, offset);
				g.DrawLines(pen, points);
				g.TranslateTransform(0, -offset);
			}
		}


		public virtual void FillToolBarRegion(C1ToolBar bar, Rectangle r, Graphics g) {
			VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck(bar);
			Brush b = vsd.CreateBrush(vsd.BackColor);
			g.FillRectangle(b, r);
		}

		public virtual void FillMainMenuRegion(C1MainMenu bar, Rectangle r, Graphics g) {
			VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck(bar);
			Brush b = vsd.CreateBrush(vsd.BackColor);
			g.FillRectangle(b, r);
		}

		/// <summary>
		/// Paints nothing by default, so dock areas keep whatever is behind them unless a subclass
		/// fills them.
		/// </summary>
		public virtual void FillDockRegion(Control c, Rectangle r, Graphics g) {
		}

		public virtual void FillMenuBarRegion(CalviNixMenu bar, Graphics g, GraphicsPath path) {
			VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck(bar);
			Brush b = vsd.CreateBrush(vsd.BackColor);
			g.FillPath(b, path);
		}

		private static Pen RedPen = Pens.Red;
		/// <summary>
		/// When horz is true the marker is a red rectangle one pixel wide and r.Height tall;
		/// otherwise it is r.Width wide and one pixel tall.
		/// </summary>
		public virtual void DrawInsertLine(Graphics g, Rectangle r, bool horz) {
			if (horz) g.DrawRectangle(RedPen, r.X, r.Y, 1, r.Height);
			else g.DrawRectangle(RedPen, r.X, r.Y, r.Width, 1);
		}

		/// <summary>
		/// r taller than wide means a horizontal bar. That case draws a small downward triangle at
		/// two-thirds height and, for anything but a customizer, a double chevron above it. For
		/// example, r=(0,0,12,24) gives the triangle (3,16),(8,16),(5,19), offset (12+2)/4=3, and a
		/// chevron (3,5),(6,8),(3,11) repeated 3 pixels to the right.
		/// </summary>
		protected virtual void DrawBarExtension(CalviNixLink cl, Graphics g, Rectangle r, bool hi) {
			VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck(cl.CommandBar);
			Pen pen = vsd.CreatePen(hi ? vsd.ForeHiColor : vsd.ForeColor);
			Brush brush = vsd.CreateForeBrush(hi ? vsd.ForeHiColor : vsd.ForeColor);
			Point[] points = new Point[3];
			
			if (r.Height > r.Width) {
				// bar--horizontal; create vertical arrows			
				points[0].X = r.X + 3;
				points[0].Y = r.Y + 2*r.Height/3;
				points[1].X = points[0].X + 5;
				points[1].Y = points[0].Y;
				points[2].X = points[0].X + 2;
				points[2].Y = points[0].Y+3;
				g.FillPolygon(brush, points);
				if (!(cl is CalviNixCustomizer))
				{
					int offset = (r.Width + 2)/4;
					
					if (cl.Bar.RightToLeft == RightToLeft.No)
					{
						points[0].X = r.X + offset;
						points[0].Y = r.Y + r.Height/3 - offset;
						points[1].X = points[0].X + offset;
						points[1].Y = points[0].Y + offset;
						points[2].X = points[0].X;
						points[2].Y = points[0].Y + offset*2;
					}
						
					else		// RightToLeft Layout then strike the extender the other way
					{
						// Mirrored chevron: with the same r it becomes (4,5),(1,8),(4,11).
						points[0].X = r.X + offset*2 - 2;
						points[0].Y = r.Y + r.Height/3 - offset;
						points[1].X = points[0].X - offset;
						points[1].Y = points[0].Y + offset;
						points[2].X = points[0].X;
						points[2].Y = points[0].Y + offset*2;
					}
					g.DrawLines(pen, points);
					g.TranslateTransform(offset, 0);
					g.DrawLines(pen, points);
					g.TranslateTransform(-offset, 0);
				}
			}
			else {	// bar--vertical create horizontal arrows;
				// Vertical bar: a triangle pointing right, then a double down chevron. For
				// example, r=(0,0,24,12) gives offset 4 and the triangle (20,6),(16,2),(16,10),
				// then offset 3 and the chevron (3,3),(6,6),(9,3) plus a copy 3 pixels lower.
				int offset = r.Height/3;
				points[0].X = r.Right - offset;
				points[0].Y = r.Y + r.Height/2;
				points[1].X = points[0].X - offset;
				points[1].Y = points[0].Y - offset;
				points[2].X = points[0].X - offset;
				points[2].Y = points[0].Y + offset;
				g.FillPolygon(brush, points);

				if (!(cl is CalviNixCustomizer))
				{
					offset = r.Height/4;
					points[0].X = r.X + 3;
					points[0].Y = r.Y + offset;
					points[1].X = points[0].X + offset;
					points[1].Y = points[0].Y + offset;
					points[2].X = points[1].X + offset;
					points[2].Y = points[0].Y;
					g.DrawLines(pen, points);
					g.TranslateTransform(0, offset);
					g.DrawLines(pen, points);
					g.TranslateTransform(0, -offset);
				}
			}
		}

		/// <summary>
		/// Fits the picture inside r less a one-pixel margin, keeping its aspect ratio and
		/// centering it. Upscaling uses only whole factors. For example, a 16x16 picture in a 26x26
		/// rect gives k=1.5, cut to 1, so 16x16 at offset (4,4). In a 34x34 rect it is 32x32, and
		/// in a 16x16 rect it shrinks to 14x14.
		/// </summary>
		protected Rectangle PreparePictureRect(Rectangle r, Size pictureSize) {
			if (r.IsEmpty)
				return r;			// no area to draw in

			r.Inflate(-1, -1);
			double k = Math.Min((double)r.Width/pictureSize.Width, (double)r.Height/pictureSize.Height);
			if (k>1.0)	// if image is smaller then area, resize to integer size
				k = (int)k;
			
			int xsz = (int)Math.Min(r.Width, k*pictureSize.Width);
			int ysz = (int)Math.Min(r.Height, k*pictureSize.Height);
			r.Offset((r.Width-xsz)/2, (r.Height-ysz)/2);
			r.Width = xsz;
			r.Height = ysz;
			return r;
		}


		/// <summary>
		/// Returns false only when the command has no icon but has an image, which leaves the image
		/// to the caller. Otherwise it draws the icon, or the Empty command's icon, and returns
		/// true.
		/// </summary>
		protected bool DrawCommandIcon(CalviNixLink cl, Graphics g, Rectangle r, bool pressed) {
			if (r.IsEmpty)
				return true;			// no area to draw in; return as if it is done

			Icon ico = cl.Command.Icon;

			if (ico == null) {
				if (cl.Command.Image != null)
					return false;		// do not draw native icon if there is an image
				else 
					// setting icon to empty command ensures it does not draw default icon
					ico = CalviNix.Empty.Icon;
			}

			r = PreparePictureRect(r, ico.Size);

			// Pressed items shift one pixel down and right to look pushed in.
			if (pressed)
				r.Offset(1,1);

			DrawIcon(g, ico, r, cl.Enabled);
			return true;	// done
		}

		// Helper functions

		protected string CaptionText(CalviNixLink cl) {
			// Drops the first and last characters and trims the rest, so the text is expected to
			// hold at least two characters.
			string text = cl.Text;
			return text.Substring(1, text.Length-2).Trim();
		}

		// keep only the last single ampersand as hotkey prefix; double ampersands are left as they are
		public string PrepareText(CalviNixLink cl) {
			// Without a bar there is no text format, so the text is returned untouched.
			if (cl.Bar == null) return cl.Text;

			StringFormat sf = cl.Bar.TextFormat;
			string text = cl.Text;

			if (text == null || text.Length == 0)
				return text;

			// nothing to do if there is no & in text
			int i = text.IndexOf('&');
			if (i < 0) 
				return text;

			// Only the Show prefix mode is changed. The scan runs from the end, skips each "&&"
			// pair and removes every single ampersand except the last. For example, "&File &Open"
			// becomes "File &Open", while "A&&B&C" stays as it is.
			if (sf.HotkeyPrefix == HotkeyPrefix.Show) {
				// double ampersands do not yield underscored character either in CalviNixBar
				StringBuilder sb = new StringBuilder(text);
				int j = sb.Length-1;
				bool first = true;
				while(j >= 0) {
					if (sb[j] == '&') {
						if (j > 0 && sb[j-1] == '&') {
							j -= 2;
						}
						else {
							if (first)
								first = false;
							else
								// remove the ampersand so that only the last one marks a hotkey
								sb.Remove(j, 1);
							j--;
						}
					}
					else
						j--;
				}
				text = sb.ToString();
			}
			return text;
		}

		/// <summary>
		/// Enabled icons are drawn as they are. Disabled ones go through a temporary bitmap that is
		/// disposed after the grey drawing.
		/// </summary>
		protected static void DrawIcon(Graphics g, Icon icon, Rectangle r, bool enabled) {
			if (enabled) {
				g.DrawIcon(icon, r);
				return;
			}
			using (Bitmap b = icon.ToBitmap()) {
				DrawDisabledImage(g, r, b);
			}
		}

		/// <summary>
		/// Draws the whole image, scaled into r, through the s_cmaBWlow matrix. The ImageAttributes
		/// object is disposed once the image is drawn.
		/// </summary>
		protected internal static void DrawDisabledImage(Graphics g, Rectangle r, Image im) {
			ImageAttributes ia = new ImageAttributes();
			ia.SetColorMatrix(new ColorMatrix(s_cmaBWlow));
			g.DrawImage(im, r, 0, 0, im.Width, im.Height, GraphicsUnit.Pixel, ia);
			ia.Dispose();
		}
	}
}
