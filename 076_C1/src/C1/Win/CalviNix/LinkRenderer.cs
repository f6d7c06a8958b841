/*
 * Base for the look-and-feel renderers. A factory picks a concrete renderer for a look and feel,
 * and GetRenderer finds the renderer held by a control's CalviNixHolder, then points its Host at
 * the bar the control belongs to. Subclasses implement per-item drawing, while this class supplies
 * default metrics, background fills, arrow glyphs and helpers for fitting, graying and making
 * images transparent. Colors come through GetColors, which makes a bar rebuild its ColorTable when
 * it was built for another look and feel. Glyphs come from one static SystemImageSet shared by all
 * renderers.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Draws the graphical parts of the bars
	/// of the CalviNixHolder class.
	/// </summary>
	internal abstract class LinkRenderer
	{
	   /// <summary>
	   /// Holds the bar most recently tied to this renderer by GetRenderer. Because a holder hands
	   /// out one renderer, each call overwrites the Host that every caller sees.
	   /// </summary>
	   private IBarStyle mc = null;

		/// <summary>
		/// Static, so one glyph set serves every renderer instance.
		/// </summary>
		private static SystemImageSet painter = new SystemImageSet();

		/// <summary>
		/// Initializes a new instance of the <see cref="LinkRenderer"/> class.
		/// </summary>
        protected LinkRenderer()
		{
		}

		/// <summary>
		/// Returns null for a look and feel not listed in the switch.
		/// </summary>
		internal static LinkRenderer Create(LookAndFeelEnum laf, CalviNixHolder ch)
		{
			LinkRenderer ret = null;
			switch (laf)
			{
				case LookAndFeelEnum.Classic:
					ret = new ClassicRenderer();
					break;

				case LookAndFeelEnum.OfficeXP:
					ret = new OfficeXpRenderer();
					break;

				// Windows XP styling needs visual styles. Without them, the XP renderer is
				// disposed and an Office XP renderer is returned instead.
				case LookAndFeelEnum.WindowsXP:
                    ret = new WindowsXpRenderer();
					if (!((WindowsXpRenderer)ret).IsVisualStylesEnabled)
					{
						ret.Dispose();
						ret = new OfficeXpRenderer();
					}
					break;

				case LookAndFeelEnum.Office2003:
					ret = new Office2003Renderer();
					break;
			}

			return ret;		
		}

		public abstract ColorTable CreateColorScheme(IBarStyle bar);

        /// <summary>
        /// When implemented by a derived class,
        /// retrieves the look and feel associated with the current instance.
        /// </summary>
		public abstract LookAndFeelEnum LookAndFeel{get;}

		public abstract void DrawImage(CalviNixLink l, Graphics g, Rectangle rect);

		public abstract void DrawText(CalviNixLink l, Graphics g, Rectangle rect);

		public abstract void DrawCaption(CalviNixLink l, Graphics g, Rectangle rect);

		public abstract void DrawHighlight(CalviNixLink l, Graphics g, Rectangle rect, Rectangle textRect);

		public abstract void DrawCheck(CalviNixLink l, Graphics g, Rectangle rect, int gripWidth);

		public abstract void DrawDelimiter(CalviNixLink l, Graphics g);

		public abstract void DrawLeftEdge(CalviNixLink l, Graphics g, Rectangle r, bool vert);

		public abstract void FillLinkBackground(CalviNixLink l, Graphics g, Rectangle rect);

		public abstract void DrawToolBarBorder(C1ToolBar tb, Graphics g, Rectangle rc);

		public abstract void DrawItemBody(CalviNixLink l, Graphics g, Rectangle rect);

		public abstract void DrawMenuBorder(CalviNixMenu cm, Graphics g, Rectangle rect, System.Drawing.Drawing2D.GraphicsPath rgn);

		public static SystemImageSet Painter
		{
			get
			{
				return painter;
			}
		}
		
		public static LinkRenderer GetRenderer(Control control)
		{
			// Without a top-level control no holder can be looked up, so null is returned.
			Control form = ControlUtils.FindTopLevelControl(control);
			if (form == null)
				return null;

			CalviNixHolder ch = CalviNixHolder.CommandHolderByForm(form);
			if (ch == null)
			{
				// At design time, a sited control can still reach its holder through the designer
				// utilities.
				if (control.Site != null)
				{
					ch = Design.BarDesignerUtil.GetOwnerHolder(control, false);
				}
			}
			if (ch != null)
			{
				LinkRenderer ret = ch.Painter;

				// Host priority: the control's parent when it is a bar, else the holder's main
				// menu. Failing both, when the current host is unset or is not a child of this
				// control, the first child that is a bar is used. If nothing matches, the previous
				// host stays.
				if (control.Parent is IBarStyle)
					ret.mc = (IBarStyle)control.Parent;
				else if (ch.MainMenu != null)
					ret.mc = ch.MainMenu;
				else if (ret.mc == null || control.Controls.IndexOf((Control)ret.mc) < 0)
				{
					foreach (Control c in control.Controls)
					{
                        if (c is IBarStyle)
						{
							ret.mc = (IBarStyle)c;
							break;
						}
					}
				}
				return ret;
			}
			return null;
		}

		/// <summary>
		/// The base Dispose does nothing; Create calls it on a discarded Windows XP renderer.
		/// </summary>
		public virtual void Dispose()
		{
		}

		/// <summary>
		/// Null until a GetRenderer call sets it.
		/// </summary>
		public IBarStyle Host
		{
			get
			{
				return mc;
			}
		}

		/// <summary>
		/// Both arguments are ignored here; the system menu height is returned.
		/// </summary>
		public virtual int GetMenuHeight(IBarStyle bar, int defHeight)
		{
			return SystemInformation.MenuHeight;
		}

		public virtual int GetSeparatorHeight()
		{
			return 3;
		}

		public virtual int GetIconSize()
		{
			return 12;
		}

		public virtual int GetCheckSize()
		{
			return 12;
		}

        public virtual int GetBorderWidth(IBarStyle bar)
		{
			return 3;
		}

		/// <summary>
		/// The default metrics and capabilities from here on apply to any renderer that does not
		/// override them.
		/// </summary>
		public virtual bool UsesHotTracking()
		{
			return false;
		}

		public virtual bool HasGripper()
		{
			return false;
		}

        public virtual bool HasShadow()
		{
			return false;
		}

        /// <summary>
        /// By default the text rectangle is returned unchanged.
        /// </summary>
        public virtual Rectangle AdjustLinkBounds(CalviNixLink l, Rectangle textRectangle)
        {
            return textRectangle;
        }

        /// <summary>
        /// Outbar drawing does nothing unless a renderer overrides it.
        /// </summary>
        public virtual void DrawOutPage(C1OutBar ob, C1OutPage op, Graphics g, Rectangle r)
        {
        }

        public virtual void DrawOutBarButton(C1OutBar ob, Graphics g, Rectangle r, bool enabled, bool pressed, bool up, bool vertical)
        {
        }

        public virtual void DrawLinkFill(CalviNixLink link, Graphics g, Rectangle titleRect)
        {
            ColorTable pal = GetColors(link.HostBar);
            Color color;
            // Hot and pressed links use the highlight fore color and others the normal one;
            // disabled links use the disabled color in either case.
            if ((link.State == ItemStateEnum.Hot) || (link.State == ItemStateEnum.Pressed))
            {
                color = link.Enabled ? pal.ForeHiColor : pal.ForeDisColor;
            }
            else
            {
                color = link.Enabled ? pal.ForeColor : pal.ForeDisColor;
            }

            Painter.DrawAlternate(g, color, titleRect);
        }

        public virtual void DrawDropArrow(CalviNixLink link, Rectangle rect, Graphics g, bool pressed)
        {
            ColorTable pal = GetColors(link.HostBar);
            bool Hot = link.State == ItemStateEnum.Hot;
            Pen p = pal.GetPen(link.Enabled ? (Hot ? pal.ForeHiColor : pal.ForeColor) : pal.ForeDisColor);
            Point[] pts = new Point[3];
            int n = 3;

            // Draws a 3-pixel chevron twice, the second copy n pixels lower, forming a double
            // arrow that points down when pressed and up otherwise. Each TranslateTransform is
            // undone right after so later drawing on g is not shifted. Example: pressed, rect at
            // (0,0) and 20 wide gives points (7,3), (10,6), (13,3).
            if (pressed)
            {
                pts[0].X = rect.X + rect.Width / 2 - n;
                pts[0].Y = rect.Y + n;
                pts[1].X = pts[0].X + n;
                pts[1].Y = pts[0].Y + n;
                pts[2].X = pts[1].X + n;
                pts[2].Y = pts[0].Y;
                g.DrawLines(p, pts);
                g.TranslateTransform(0, n);
                g.DrawLines(p, pts);
                g.TranslateTransform(0, -n);
            }
            else
            {
                pts[0].X = rect.X + rect.Width / 2 - n;
                pts[0].Y = rect.Y + n * 2;
                pts[1].X = pts[0].X + n;
                pts[1].Y = pts[0].Y - n;
                pts[2].X = pts[1].X + n;
                pts[2].Y = pts[0].Y;
                g.DrawLines(p, pts);
                g.TranslateTransform(0, n);
                g.DrawLines(p, pts);
                g.TranslateTransform(0, -n);
            }
        }

        public virtual void FillToolBarBackground(C1ToolBar tb, Rectangle rc, Graphics g)
        {
            ColorTable pal = GetColors(tb);
            Brush br = pal.GetBrush(pal.BackColor);
            g.FillRectangle(br, rc);
        }

        public virtual void FillMainMenuBackground(C1MainMenu tb, Rectangle rc, Graphics g)
        {
            ColorTable pal = GetColors(tb);
            Brush br = pal.GetBrush(pal.BackColor);
            g.FillRectangle(br, rc);
        }

        public virtual void DrawControlBackground(Control control, Rectangle bounds, Graphics g)
        {
        }

        public virtual void FillMenuBackground(CalviNixMenu cm, Graphics g, System.Drawing.Drawing2D.GraphicsPath rgn)
        {
            ColorTable pal = GetColors(cm);
            Brush br = pal.GetBrush(pal.BackColor);
            g.FillPath(br, rgn);
        }

        public virtual void DrawSeparatorLine(Graphics g, Rectangle rect, bool Vert)
        {
            if (Vert)
                g.DrawRectangle(OptDrawPen, rect.X, rect.Y, 1, rect.Height);
            else
                g.DrawRectangle(OptDrawPen, rect.X, rect.Y, rect.Width, 1);
        }

        protected virtual void DrawSubmenuArrow(CalviNixLink l, Graphics g, Rectangle rect, bool first)
        {
            ColorTable pal = GetColors(l.HostBar);
            Pen p = pal.GetPen(first ? pal.ForeHiColor : pal.ForeColor);
            Brush b = pal.GetSolidBrush(first ? pal.ForeHiColor : pal.ForeColor);
            Point[] pts = new Point[3];

            // A link taller than wide gets a small downward filled triangle at two thirds of its
            // height, with a right-pointing double chevron above it. A wider link gets a
            // right-pointing filled triangle at its right edge and a downward double chevron in
            // its left third.
            if (rect.Height > rect.Width)
            {
                pts[0].X = rect.X + 3;
                pts[0].Y = rect.Y + 2 * rect.Height / 3;
                pts[1].X = pts[0].X + 5;
                pts[1].Y = pts[0].Y;
                pts[2].X = pts[0].X + 2;
                pts[2].Y = pts[0].Y + 3;
                g.FillPolygon(b, pts);

                // Customize links get only the filled triangle.
                if (!(l is ToolBarCustomizeLink))
                {
                    int n = (rect.Width + 2) / 4;
                    pts[0].X = rect.X + n;
                    pts[0].Y = rect.Y + rect.Height / 3 - n;
                    pts[1].X = pts[0].X + n;
                    pts[1].Y = pts[0].Y + n;
                    pts[2].X = pts[0].X;
                    pts[2].Y = pts[0].Y + n * 2;
                    g.DrawLines(p, pts);
                    g.TranslateTransform(n, 0);
                    g.DrawLines(p, pts);
                    g.TranslateTransform(-n, 0);
                }
            }
            else
            {
                // Example with height 18: n = 6, so the tip sits 6 pixels left of rect.Right at
                // mid-height, and the base at Right - 12 spans Y + 3 to Y + 15.
                int n = rect.Height / 3;
                pts[0].X = rect.Right - n;
                pts[0].Y = rect.Y + rect.Height / 2;
                pts[1].X = pts[0].X - n;
                pts[1].Y = pts[0].Y - n;
                pts[2].X = pts[0].X - n;
                pts[2].Y = pts[0].Y + n;
                g.FillPolygon(b, pts);

                if (!(l is ToolBarCustomizeLink))
                {
                    int m = rect.Height / 4;
                    pts[0].X = rect.X + rect.Width / 3 - m;
                    pts[0].Y = rect.Y + n;
                    pts[1].X = pts[0].X + m;
                    pts[1].Y = pts[0].Y + m;
                    pts[2].X = pts[1].X + m;
                    pts[2].Y = pts[0].Y;
                    g.DrawLines(p, pts);
                    g.TranslateTransform(0, m);
                    g.DrawLines(p, pts);
                    g.TranslateTransform(0, -m);
                }
            }
        }

        /// <summary>
        /// Scales size to fit inside rect after a one-pixel inset and centres the result. Enlarging
        /// ratios are floored to a whole factor, while shrinking keeps the exact ratio. Example:
        /// rect 40x40 with size 16x16 insets to 38x38; the ratio 2.375 becomes 2, giving 32x32
        /// offset by 3. A 12x12 rect gives 10x10 at ratio 0.625. An empty rect is returned as is.
        /// </summary>
        protected Rectangle FitRectangle(Rectangle rect, Size size)
        {
            if (rect.IsEmpty)
                return rect;

            rect.Inflate(-1, -1);

            double ratio = Math.Min((double)rect.Width / (double)size.Width, (double)rect.Height / (double)size.Height);
                
            if(ratio > 1) 
                ratio = (int)ratio;
                
            int w = (int)Math.Min(rect.Width, ratio * size.Width);
            int h = (int)Math.Min(rect.Height, ratio * size.Height);

            rect.Offset((rect.Width - w) / 2, (rect.Height - h) / 2);
            rect.Width = w;
            rect.Height = h;

            return rect;
        }

        protected Image GetLinkImage(CalviNixLink link)
        {
            Image image = link.Command.Image;

            // MakeTransparent changes the command's bitmap object itself, so the transparency
            // carries over to later draws. Icons are skipped, and nothing is keyed out when the
            // effective color is Color.Empty or FromArgb(0).
            if ((image is Bitmap) && (!image.RawFormat.Equals(ImageFormat.Icon)))
            {
                Color transparentColor = link.Command.EffectiveTransparentColor;

                if (transparentColor != Color.Empty && transparentColor != Color.FromArgb(0))
                {
                    ((Bitmap)image).MakeTransparent(transparentColor);
                }
            }

            return image;
        }

        /// <summary>
        /// Fits the image the same way as FitRectangle but without the inset, writing the result
        /// back through r. It returns null, leaving r unchanged, when r is empty or the page has no
        /// image.
        /// </summary>
        protected Image FitOutBarImage(C1OutBar ob, C1OutPage op, ref Rectangle r)
        {
            if (r == Rectangle.Empty)
                return null;

            Image image = op.Image;
            if (image == null)
                return null;

            Color trans = Color.Empty;
            // The image list's transparent color is the default; a bitmap with ImageIndex below 0
            // uses its own bottom-left pixel instead.
            if (ob.ImageList != null)
                trans = ob.ImageList.TransparentColor;

            if ((image is Bitmap) && (op.ImageIndex < 0))
                trans = ((Bitmap)image).GetPixel(0, image.Height - 1);

            if ((image != null) && (image is Bitmap) && (!image.RawFormat.Equals(ImageFormat.Icon)))
            {
                if ((trans != Color.Empty) && (trans != Color.FromArgb(0)))
                    ((Bitmap)image).MakeTransparent(trans);
            }

            double ratio = Math.Min((r.Width * 1.0) / (image.Width * 1.0) , ((r.Height * 1.0) / (image.Height * 1.0)));
            if (ratio > 1) 
                ratio = (int)ratio;

            int w = (int)Math.Min(r.Width, ratio * image.Width);
            int h = (int)Math.Min(r.Height, ratio * image.Height);
            r.Offset((r.Width - w) / 2, (r.Height - h) / 2);
            r.Width = w;
            r.Height = h;
            return image;
        }

        protected bool DrawLinkIcon(CalviNixLink link, Graphics g, Rectangle rect, bool offset)
        {
            if (rect.IsEmpty)
                return true;

            Icon ico = link.Command.Icon;
            if (ico == null)
            {
                if (link.Command.Image != null)
                    return false;
                
                ico = CalviNix.Empty.Icon;
            }

            rect = FitRectangle(rect, ico.Size);
            if (offset)
                rect.Offset(1, 1);

            DrawIconImage(g, ico, rect, link.Enabled);
            return true;
        }

        protected ColorTable GetColors(IBarStyle control)
        {
            // Rebuild is reached through IBarHost, so a bar whose colors belong to another look
            // and feel must implement it; the rebuilt Colors are then returned.
            if (LookAndFeel != control.Colors.LookAndFeel)
                ((IBarHost)control).Rebuild();
            return control.Colors;
        }

        protected string GetLinkCaption(CalviNixLink link)
        {
            string s = link.Text;
            return s.Substring(1, s.Length - 2).Trim();
        }

        /// <summary>
        /// With HotkeyPrefix.Show, every '&amp;' before the last one is removed, so only the last
        /// marks the hotkey; for example "A&amp;B&amp;C" gives "AB&amp;C". The text is returned
        /// unchanged when there is no owner bar, another prefix mode is set, or it has at most one
        /// '&amp;'.
        /// </summary>
        public string GetDisplayText(CalviNixLink l)
        {
            if (l.OwnerBar == null)
                return l.Text;

            StringFormat sf = l.OwnerBar.TextFormat;
            if (sf.HotkeyPrefix == System.Drawing.Text.HotkeyPrefix.Show)
            {
                string text = l.Text;
                int n = text.LastIndexOf('&');

                if (n >= 0)
                {
                    string pref = text.Substring(0, n);
                    if (pref.IndexOf('&') >= 0)
                    {
                        pref = pref.Replace("&", null);
                        text = pref + text.Substring(n, text.Length - n);
                        return text;
                    }
                }
            }

            return l.Text;
        }

        protected static void DrawIconImage(Graphics g, Icon icon, Rectangle rect, bool enabled)
        {
            if (enabled)
                g.DrawIcon(icon, rect);
            else
            {
                // A disabled icon is converted to a temporary bitmap so it can be drawn through
                // the gray color matrix; the bitmap is disposed after drawing.
                Bitmap bmp = icon.ToBitmap();
                DrawGrayImage(g, rect, bmp);
                bmp.Dispose();
            }
        }

        protected static void DrawGrayImage(Graphics g, Rectangle rect, Image image)
        {
            // The ImageAttributes are disposed once the single draw call that uses them returns.
            ImageAttributes ia = new ImageAttributes();
            ia.SetColorMatrix(new ColorMatrix(GrayArray));
            g.DrawImage(image, rect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, ia);
            ia.Dispose();
        }

        /// <summary>
        /// Static system pen shared by all separator lines.
        /// </summary>
        private static System.Drawing.Pen OptDrawPen = SystemPens.ControlDark;
        
        /// <summary>
        /// The 5x5 color matrix that DrawGrayImage applies when drawing disabled images.
        /// </summary>
        private static readonly float[][] GrayArray = 
			{
				new float[] {0.5f, 0.5f, 0.5f,  0.0f, 0.0f},
				new float[] {0.5f, 0.5f, 0.5f,  0.0f, 0.0f},
				new float[] {0.5f, 0.5f, 0.5f,  0.0f, 0.0f},
				new float[] {0.0f, 0.0f, 0.0f,  0.4f, 0.0f},
				new float[] {0.0f, 0.0f, 0.0f,  0.0f, 1.0f}
			};
    }
}
