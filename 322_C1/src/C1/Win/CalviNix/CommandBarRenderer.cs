using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Text;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Provides methods to draw barsystem elements using different
	/// visual styles.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class CommandBarRenderer : VisualStyleRenderer
	{
		// system images
        private static SysImages _sysImages;      

		// grayscale matrix for disabled images
		private static float[][] _gray = { new float[] { .5f, .5f, .5f, 0, 0 }, new float[] { .5f, .5f, .5f, 0, 0 }, new float[] { .5f, .5f, .5f, 0, 0 }, new float[] { 0, 0, 0, .4f, 0 }, new float[] { 0, 0, 0, 0, 1 } };

		private static Pen _insertPen = System.Drawing.Pens.Red;

		private IC1StyledControl _control;

		//---------------------------------------------------------------------
		/// <summary>
		/// Draws the picture associated with the command link.
		/// </summary>
		/// <param name="cl">Command link</param>
		/// <param name="g">GDI+ Graphics object</param>
		/// <param name="r">Picture rectangle</param>
		public abstract void DrawCommandPicture( CalviNixLink cl, Graphics g, Rectangle r );
		/// <summary>
		/// Draws the command link text.
		/// </summary>
		/// <param name="cl">Command link</param>
		/// <param name="g">GDI+ Graphics object</param>
		/// <param name="r">Text rectangle</param>
		public abstract void DrawCommandText( CalviNixLink cl, Graphics g, Rectangle r );
		/// <summary>
		/// Draws the pop-up menu text.
		/// </summary>
		/// <param name="cl">Command link</param>
		/// <param name="g">GDI+ Graphics object</param>
		/// <param name="r">Popup text area</param>
		public abstract void DrawCaptionText( CalviNixLink cl, Graphics g, Rectangle r );
		/// <summary>
		/// Draws the command link region.
		/// </summary>
		/// <param name="cl">Command link</param>
		/// <param name="g">GDI+ Graphics object</param>
		/// <param name="r">Button rectangle</param>
		/// <param name="arrowr">Dropdown button rectangle</param>
		public abstract void DrawCommandRegion( CalviNixLink cl, Graphics g, Rectangle r, Rectangle arrowr );
        /// <summary>
        /// Draws the menu item region.
        /// </summary>
        /// <param name="cl">Command link</param>
        /// <param name="g">GDI+ Graphics object</param>
        /// <param name="r">Region rectangle</param>
        /// <param name="barSize">Size of the vertical bar</param>
        public abstract void DrawMenuItemRegion(CalviNixLink cl, Graphics g, Rectangle r, int barSize);
		/// <summary>
		/// Draws the delimiter between command links.
		/// </summary>
		/// <param name="cl">Command link</param>
		/// <param name="g">GDI+ Graphics object</param>
		public abstract void DrawCommandDelimiter( CalviNixLink cl, Graphics g );
		/// <summary>
		/// Draws the command associated with the specified command link.
		/// </summary>
		/// <param name="cl">Command link</param>
		/// <param name="g">GDI+ Graphics object</param>
		/// <param name="r">Dropdown button rectangle</param>
		/// <param name="sep">Show delimiter</param>
		public abstract void DrawCommandDropDownArrow( CalviNixLink cl, Graphics g, Rectangle r, bool sep );
		/// <summary>
		/// Draws checkmark for a given command.
		/// </summary>
		/// <param name="cl">Command link</param>
		/// <param name="g">GDI+ Graphics object</param>
		/// <param name="r">The rectangle within which the checkmark is drawn.</param>
		public abstract void DrawCheckMark( CalviNixLink cl, Graphics g, Rectangle r );
		/// <summary>
		/// Draws the dragger.
		/// </summary>
		/// <param name="bar">Toolbar for which we draw the dragger</param>
		/// <param name="g">GDI+ Graphics object</param>
		/// <param name="r">Dragger rectangle</param>
		public abstract void DrawToolBarDragger( C1ToolBar bar, Graphics g, Rectangle r );
		/// <summary>
		/// Draws the horizontal or vertical extension arrow for the toolbar
		/// </summary>
		/// <param name="cl">Command link</param>
		/// <param name="g">GDI+ Graphics object</param>
		/// <param name="r">Extension rectangle</param>
		public abstract void DrawToolBarExtension( CalviNixLink cl, Graphics g, Rectangle r );
		/// <summary>
		/// Draws the floating menu border.
		/// </summary>
		/// <param name="bar">Menu to draw</param>
		/// <param name="g">GDI+ Graphics object</param>
		/// <param name="r">Bounding rectangle of the menu</param>
		/// <param name="path">Border path</param>
		public abstract void DrawMenuBarBorder( CalviNixMenu bar, Graphics g, Rectangle r, GraphicsPath path );
		/// <summary>
		/// Determines the border color for the command bar
		/// </summary>
		/// <param name="bar">Selected bar</param>
		/// <returns>Border color</returns>
		public abstract Color GetBorderColor( CalviNixMenu bar );

		/// <summary>
		/// Initializes a new instance of the renderer for the given visual style.
		/// </summary>
		/// <param name="style">Visual style of the renderer.</param>
		public CommandBarRenderer( VisualStyle style ) : base( style )
		{
		}

		//---------------------------------------------------------------------
		internal static void DrawThemedBorder(Graphics g, Rectangle rect, Brush brush, VsdOffice2007.BtnColors.ThemedBorder brd, int cornerRadius)
		{
			SmoothingMode mode = g.SmoothingMode;
			Rectangle r = rect;
			// Square corners, a uniform thickness and no per-edge colors take the simple rectangle
			// path. A uniform thickness of -1 forces the path-based branch instead.
			if (cornerRadius == 0 && brd.Thickness.All != -1 && brd.BorderEdges.IsEmpty)
			{
				// fill using brush
				if (brush != null && !(rect.IsEmpty))
				{
					g.FillRectangle(brush, r);
				}

				// DrawRectangle paints one pixel past Width and Height, so both are shrunk by one
				// to keep the outline inside rect when a visible border will be drawn.
				if (!brd.Color.IsEmpty && brd.Color != Color.Transparent)
				{
					r.Height -= 1;
					r.Width -= 1;
				}
				if (!brd.Color.IsEmpty && brd.Thickness.All > 0)
				{
					Pen pen = new Pen(brd.Color, brd.Thickness.All);
					g.DrawRectangle(pen, r);
				}

                return;
            }

            // On the rounded or per-edge path the shape is inset by one pixel, and the right and
            // bottom edges are pulled in by their own thickness so wide strokes stay inside the
            // bounds.
            r.Inflate(-1, -1);
            // Antialiasing smooths the arcs. The previous mode is restored at the end so the
            // caller's Graphics is left as it was found.
            g.SmoothingMode = SmoothingMode.AntiAlias;
            GraphicsPath path = new GraphicsPath();
            path.AddLine(r.Left + cornerRadius, r.Top, r.Right - cornerRadius - brd.Thickness.Right, r.Top);
            // Arcs are added only for a positive radius. With a radius of zero the four lines
            // alone close the figure.
            if (cornerRadius > 0)
                path.AddArc(r.Right - cornerRadius * 2 - brd.Thickness.Right, r.Top, cornerRadius * 2, cornerRadius * 2, 270, 90);
            path.AddLine(r.Right - brd.Thickness.Right, r.Top + cornerRadius, r.Right - brd.Thickness.Right, r.Bottom - brd.Thickness.Bottom - cornerRadius);
            if (cornerRadius > 0)
                path.AddArc(r.Right - cornerRadius * 2 - brd.Thickness.Right, r.Bottom - brd.Thickness.Bottom - cornerRadius * 2, cornerRadius * 2, cornerRadius * 2, 0, 90);
            path.AddLine(r.Right - brd.Thickness.Right - cornerRadius, r.Bottom - brd.Thickness.Bottom, r.Left + brd.Thickness.Left + cornerRadius, r.Bottom - brd.Thickness.Bottom);
            if (cornerRadius > 0)
                path.AddArc(r.Left, r.Bottom - brd.Thickness.Bottom - cornerRadius * 2, cornerRadius * 2, cornerRadius * 2, 90, 90);
            path.AddLine(r.Left, r.Top + cornerRadius, r.Left, r.Bottom - cornerRadius - brd.Thickness.Bottom);
            if (cornerRadius > 0)
                path.AddArc(r.Left, r.Top, cornerRadius * 2, cornerRadius * 2, 180, 90);
            path.CloseFigure();
            // The fill runs before the edges are stroked so the border lines are drawn on top of
            // the background.
            g.FillPath(brush, path);

            // Each edge uses its BorderEdges color when one is set and otherwise falls back to the
            // shared border color. Each corner arc takes the color of the edge that follows it
            // clockwise.
            var color = brd.Color;
            if (brd.BorderEdges.Top != Color.Empty)
                color = brd.BorderEdges.Top;
            var rColor = brd.Color;
            if (brd.BorderEdges.Right != Color.Empty)
                rColor = brd.BorderEdges.Right;
            var bColor = brd.Color;
            if (brd.BorderEdges.Bottom != Color.Empty)
                bColor = brd.BorderEdges.Bottom;
            var lColor = brd.Color;
            if (brd.BorderEdges.Left != Color.Empty)
                lColor = brd.BorderEdges.Left;

            if (brd.Thickness.Top > 0)
            {
                g.DrawLine(new Pen(color, brd.Thickness.Top), r.Left + cornerRadius, r.Top, r.Right - cornerRadius - brd.Thickness.Right, r.Top);
                if (cornerRadius > 0)
                    g.DrawArc(new Pen(rColor, brd.Thickness.Top), r.Right - cornerRadius * 2 - brd.Thickness.Right, r.Top, cornerRadius * 2, cornerRadius * 2, 270, 90);
            }

            if (brd.Thickness.Right > 0)
            {
                g.DrawLine(new Pen(rColor, brd.Thickness.Right), r.Right - brd.Thickness.Right, r.Top + cornerRadius, r.Right - brd.Thickness.Right, r.Bottom - brd.Thickness.Bottom - cornerRadius);
                if (cornerRadius > 0)
                    g.DrawArc(new Pen(bColor, brd.Thickness.Top), r.Right - cornerRadius * 2 - brd.Thickness.Right, r.Bottom - brd.Thickness.Bottom - cornerRadius * 2, cornerRadius * 2, cornerRadius * 2, 0, 90);
            }

            if (brd.Thickness.Bottom > 0)
            {
                g.DrawLine(new Pen(bColor, brd.Thickness.Bottom), r.Right - brd.Thickness.Right - cornerRadius, r.Bottom - brd.Thickness.Bottom, r.Left + brd.Thickness.Left + cornerRadius, r.Bottom - brd.Thickness.Bottom);
                if (cornerRadius > 0)
                    g.DrawArc(new Pen(lColor, brd.Thickness.Top), r.Left, r.Bottom - brd.Thickness.Bottom - cornerRadius * 2, cornerRadius * 2, cornerRadius * 2, 90, 90);
            }

            if (brd.Thickness.Left > 0)
            {
                g.DrawLine(new Pen(lColor, brd.Thickness.Bottom), r.Left, r.Top + cornerRadius, r.Left, r.Bottom - cornerRadius - brd.Thickness.Bottom);
                if (cornerRadius > 0)
                    g.DrawArc(new Pen(color, brd.Thickness.Left), r.Left, r.Top, cornerRadius * 2, cornerRadius * 2, 180, 90);
            }

            // Restores the smoothing mode that was saved on entry.
            g.SmoothingMode = mode;
		}

		static CommandBarRenderer()
        {
            // One shared SysImages instance is created once for the type and returned by the
            // SysImages property.
            _sysImages = new SysImages();
		}

		/// <summary>
		/// Gets the SystemImages class containing different system-defined menu icons.
		/// </summary>
		internal static SysImages SysImages
		{
			get
			{
				return _sysImages;
			}
		}

		/// <summary>
		/// Returns a command bar renderer compatible with the parent form menus.
		/// </summary>
		/// <param name="c">Control that contains or is the parent of the bar control.</param>
		/// <returns>A compatible renderer object.</returns>
		public static CommandBarRenderer GetRendererFor( Control c )
		{
			// The renderer is chosen from the command holder of the top-level parent. With no
			// parent, or no holder even after designer registration, the result is null.
			Control p = MiscHelper.MasterParent( c );
			if ( p != null )
			{
				CalviNixHolder h = CalviNixHolder.CommandHolderByForm( p );
				// At design time, when the form has no holder yet, one is registered through the
				// designer helper so a renderer can still be resolved.
				if ( h == null && 
                    c.Site != null &&
					CalviNix.BarDesignerHelper != null
                    )
				{
					h = CalviNix.BarDesignerHelper.GetCommandHolder( c, false );
				}

				if ( h != null )
				{
					// search up in the control tree for a command bar instance
					IC1StyledControl root = null;
					// Priority order for the style source: the parent when it is a command bar,
					// then the holder's main menu, then the first styled child control.
					Control control = c.Parent;
					if ( control is ICalviNixBar )
						root = (IC1StyledControl)control;
					else if ( h.MainMenu != null )
						root = h.MainMenu;
					else if ( root == null || c.Controls.IndexOf( (Control)root ) < 0 )
					{
						foreach ( Control child in c.Controls )
						{
							if ( child is IC1StyledControl )
							{
								root = (IC1StyledControl)child;
								break;
							}
						}
					}

					// controlBar
					VisualStyle vs = h.VisualStyle;
					if ( root != null )
					{
					    // The Custom style carries no renderer of its own, so the style it is
					    // based on is used instead.
					    vs = root.VisualStyle != VisualStyle.Custom ? root.VisualStyle : root.VisualStyleBase;
					}

					// get renderer reference for the assigned visual style
					CommandBarRenderer r = GetCommandBarRenderer( vs );
					// The returned renderer is the one obtained for the style, and its ControlBar
					// is set to the last root passed in. ResetControlBar clears this reference
					// again.
					r._control = root;
					return r;
				}
			}
			return null;
		}

		internal void ResetControlBar()
		{
			_control = null;
		}

		/// <summary>
		/// Gets the controls that is drawn with the current renderer.
		/// </summary>
		public IC1StyledControl ControlBar
		{
			get
			{
				return _control;
			}
		}

		/// <summary>
		/// Determines the item size in pixels to be used as the actual item height
		/// in case of menu or the height of the buttons area in case of a horizontal toolbar.
		/// </summary>
		/// <param name="bar">Command bar to measure.</param>
		/// <param name="textHeight">Text height for the menu font.</param>
		/// <returns>An integer value indicating the item size in pixels.</returns>
		public virtual int GetItemSize( ICalviNixBar bar, int textHeight )
		{
			// The base size follows the system menu height and ignores textHeight. Derived styles
			// may override it.
			return SystemInformation.MenuHeight;
		}

		/// <summary>
		/// Specifies the width of a horizontal toolbar dragger region.
		/// </summary>
		/// <returns>An integer indicating the width in pixels.</returns>
		public virtual int GetDragWidth()
		{
			return 3;
		}

		/// <summary>
		/// The distance between the toolbar boundary and any of its command link.
		/// </summary>
		/// <returns>An integer indicating the distance.</returns>
		public virtual int GetToolbarPadding()
		{
			return 0;
		}

		/// <summary>
		/// Retrieves the width of the area containing a toolbar "show more" arrow.
		/// </summary>
		/// <returns>An integer indicating the width.</returns>
		public virtual int GetExtArrowWidth()
		{
			return 12;
		}

		/// <summary>
		/// Retrieves the width of the area containing a cascade (submenu) arrow.
		/// </summary>
		/// <returns>An integer indicating dropdown arrow area width.</returns>
		public virtual int GetArrowWidth()
		{
			// The cascade arrow area matches the width of the shared system down-arrow image.
			return CommandBarRenderer.SysImages.DownArrowWidth;
		}

		/// <summary>
		/// Specifies the width of the delimiter between command groups.
		/// </summary>
		/// <param name="bar">Command bar containing the delimiter.</param>
		/// <returns>An integer value inidcating the delimiter size.</returns>
		public virtual int GetDelimiterWidth( ICalviNixBar bar )
		{
			return 3;
		}

		/// <summary>
		/// Determines whether a vertical tab is drawn next to a menu.
		/// </summary>
		/// <returns>true -- tabs are drawn, false -- tabs are not drawn.</returns>
		public virtual bool HasMenuTab()
		{
			return false;
		}

		/// <summary>
		/// Determines whether the shadow will be painted under the menus.
		/// </summary>
		/// <returns>true -- shadow will be drawn, false -- shadow will not be drawn.</returns>
		public virtual bool HasMenuShadow()
		{
			return false;
		}

		/// <summary>
		/// Specifies the area occupied by the menu below the menu item.
		/// </summary>
		/// <param name="cl">Command link the menu is associated with.</param>
		/// <param name="avail">The desired size based on the item coordinates.</param>
		/// <returns></returns>
		public virtual Rectangle GetOutOffset( CalviNixLink cl, Rectangle avail )
		{
			return avail;
		}

		/// <summary>
		/// Draws submenu (cascade) arrow
		/// </summary>
		/// <param name="cl">Command link</param>
		/// <param name="g">GDI+ Graphics object</param>
		/// <param name="r">Drawing rectangle</param>
		public virtual void DrawSubMenuArrow(CalviNixLink cl, Graphics g, Rectangle r)
		{
			// draw down arrow
			VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck( cl.CommandBar );

			// get foreground value
			Color fc;
			// Hot and pressed items use the highlight fore color, but a disabled item always uses
			// the disabled color.
			if ( cl.State == ItemStateEnum.Hot || cl.State == ItemStateEnum.Pressed )
				fc = cl.Enabled ? vsd.ForeHiColor : vsd.ForeDisColor;
			else fc = cl.Enabled ? vsd.ForeColor : vsd.ForeDisColor;

			// For right-to-left bars the cascade arrow points left.
			if ( cl.Bar.RightToLeft == RightToLeft.No )
				CommandBarRenderer.SysImages.DrawSubmenuArrow( g, fc, r );
			else 
				CommandBarRenderer.SysImages.DrawSubmenuArrowLeft( g, fc, r );
		}

        /// <summary>
        /// Draws an up or down chevron
        /// </summary>
        /// <param name="cl">Command link</param>
        /// <param name="r">Drawing rectangle</param>
        /// <param name="g">GDI+ Graphics object</param>
        /// <param name="down">Indicates whether down direction will be used (true) or up (false)</param>
        public virtual void DrawMenuUpDown(CalviNixLink cl, Rectangle r, Graphics g, bool down)
        {
            // draw down (up, left or right) arrow
            VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck(cl.CommandBar);

            // get hilight
            bool hilit = (cl.State == ItemStateEnum.Hot);

            // create pen
            Pen p = vsd.CreatePen(cl.Enabled ? hilit ? vsd.ForeHiColor : vsd.ForeColor : vsd.ForeDisColor);
            // Three points form a 3-pixel chevron. Drawing it a second time shifted by size pixels
            // gives the double chevron, and the transform is then undone so later drawing is not
            // offset.
            Point[] pts = new Point[3];
            int size = 3;
            // draw
            if (down)
            {
                // first part
                pts[0].X = r.X + r.Width / 2 - size;
                // The down chevron starts at the top and dips by size. The up chevron starts
                // size*2 down and rises, so both fit in the same band.
                pts[0].Y = r.Y + size;
                pts[1].X = pts[0].X + size;
                pts[1].Y = pts[0].Y + size;
                pts[2].X = pts[1].X + size;
                pts[2].Y = pts[0].Y;
                g.DrawLines(p, pts);

                // second part
                g.TranslateTransform(0, size);
                g.DrawLines(p, pts);
                g.TranslateTransform(0, -size);
                return;
            }

            // first part
            pts[0].X = r.X + r.Width / 2 - size;
            pts[0].Y = r.Y + size * 2;
            pts[1].X = pts[0].X + size;
            pts[1].Y = pts[0].Y - size;
            pts[2].X = pts[1].X + size;
            pts[2].Y = pts[0].Y;
            g.DrawLines(p, pts);

            // second part
            g.TranslateTransform(0, size);
            g.DrawLines(p, pts);
            g.TranslateTransform(0, -size);
        }

		/// <summary>
		/// Subclasses override this method to control painting the background
		/// area under the toolbars when the toolbar is drawn in the
		/// off-dock location.
		/// </summary>
		/// <param name="bar">Toolbar for which the backround is drawn.</param>
		/// <param name="r">Backgroud rectangle.</param>
		/// <param name="g">GDI+ Graphics object.</param>
		public virtual void FillToolBarRegion( C1ToolBar bar, Rectangle r, Graphics g )
		{
			VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck( bar );
			Brush b = vsd.CreateBrush( vsd.BackColor );
			g.FillRectangle( b, r );
		}

		/// <summary>
		/// Draws the background region for the menus.
		/// </summary>
		/// <remarks>
		/// This method will be executed only if SolidBackground flag
		/// is set to true.
		/// </remarks>
		public virtual bool SolidBackgound
        {
            get
            {
                // The base style always paints solid menu backgrounds.
                return true;
            }
        }

		// drawing implemented by renderer
		/// <summary>
		/// Draws the background region for a main menu.
		/// </summary>
		/// <param name="bar">Main menu to render.</param>
		/// <param name="r">Background rectangle.</param>
		/// <param name="g">GDI+ Graphics object.</param>
		public virtual void FillMainMenuRegion( C1MainMenu bar, Rectangle r, Graphics g )
		{
            VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck(bar);
			Brush b = vsd.CreateBrush( vsd.BackColor );
			g.FillRectangle( b, r );
		}

		/// <summary>
		/// Draws the background region for a control located between
		/// two dock controls.
		/// </summary>
		/// <param name="c">Control bar to render.</param>
		/// <param name="r">Background rectangle.</param>
		/// <param name="g">GDI+ Graphics object.</param>
		public virtual void FillDockRegion( Control c, Rectangle r, Graphics g )
		{
		}

		/// <summary>
		/// Draws the background region for the floating menu.
		/// </summary>
		/// <param name="bar">Menu to render.</param>
		/// <param name="g">GDI+ Graphics object.</param>
		/// <param name="path">Background path.</param>
		public virtual void FillMenuBarRegion( CalviNixMenu bar, Graphics g, GraphicsPath path )
		{
			VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck( bar );
			Brush b = vsd.CreateBrush( vsd.BackColor );
			g.FillPath( b, path );
		}

		// insert visual mark
		/// <summary>
		/// Draws the in-place toolbar designing insertion cue.
		/// </summary>
		/// <param name="g">GDI+ Graphics object.</param>
		/// <param name="r">Insert cue rectangle.</param>
		/// <param name="horz">Indicates whether the toolbar is in horizontal drop position mode.</param>
		public virtual void DrawInsertLine( Graphics g, Rectangle r, bool horz )
		{
			// indent
			if ( horz )
				g.DrawRectangle( _insertPen, r.X, r.Y, 1, r.Height );
			else g.DrawRectangle( _insertPen, r.X, r.Y, r.Width, 1 );
		}

		/// <summary>
		/// Draws the "extended" toolbar arrow (overflow).
		/// </summary>
		/// <param name="cl">Command link - the toolbar extension arrow.</param>
		/// <param name="g">GDI+ Graphics object.</param>
		/// <param name="r">Arrow rectangle.</param>
		/// <param name="hi">Determines whether the arrow is hilited or unhilited.</param>
		protected virtual void DrawBarExtension( CalviNixLink cl, Graphics g, Rectangle r, bool hi )
		{
			// draw >> arrow
			VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck( cl.CommandBar );

			// create pen
			Pen p = vsd.CreatePen( hi ? vsd.ForeHiColor : vsd.ForeColor );
			Brush b = vsd.CreateForeBrush( hi ? vsd.ForeHiColor : vsd.ForeColor );

			// calculate rectable from which to measure
			Point[] pts = new Point[3];
			// A rectangle taller than it is wide means a vertical extension strip: the filled
			// triangle goes in the lower third and the double arrow in the upper part. Otherwise
			// the filled triangle sits at the right edge.
			if ( r.Height > r.Width )
			{
				pts[0].X = r.X + 3;
				pts[0].Y = r.Y + 2 * r.Height / 3;
				pts[1].X = pts[0].X + 5;
				pts[1].Y = pts[0].Y;
				pts[2].X = pts[0].X + 2;
				pts[2].Y = pts[0].Y + 3;

				// bold part
				g.FillPolygon( b, pts );

				// Only the filled triangle is drawn for a ToolBarCustomizeLink. The double arrow is
				// skipped.
				if ( !( cl is ToolBarCustomizeLink ) )
				{
					// calc size
					int size = ( r.Width + 2 ) / 4;
					// For right-to-left bars the open arrow is mirrored to point left, with its
					// tip moved to size*2-2 from the left edge.
					if ( cl.Bar.RightToLeft == RightToLeft.No )
					{
						// first part
						pts[0].X = r.X + size;
						pts[0].Y = r.Y + r.Height / 3 - size;
						pts[1].X = pts[0].X + size;
						pts[1].Y = pts[0].Y + size;
						pts[2].X = pts[0].X;
						pts[2].Y = pts[0].Y + size * 2;
					}
					else
					{
						// first part
						pts[0].X = r.X + size * 2 - 2;
						pts[0].Y = r.Y + r.Height / 3 - size;
						pts[1].X = pts[0].X - size;
						pts[1].Y = pts[0].Y + size;
						pts[2].X = pts[0].X;
						pts[2].Y = pts[0].Y + size * 2;
					}

					// real part
					g.DrawLines( p, pts );

					// shadow
					g.TranslateTransform( size, 0 );
					g.DrawLines( p, pts );
					g.TranslateTransform( -size, 0 );
				}
			}
			else
			{
				// The triangle's half-height is a third of the rectangle height. Example: with a
				// height of 12, size is 4, giving a triangle 8 pixels tall ending 4 pixels from
				// the right edge.
				int size = r.Height / 3;

				// bold arrow
				pts[0].X = r.Right - size;
				pts[0].Y = r.Y + r.Height / 2;
				pts[1].X = pts[0].X - size;
				pts[1].Y = pts[0].Y - size;
				pts[2].X = pts[0].X - size;
				pts[2].Y = pts[0].Y + size;

				// bold
				g.FillPolygon( b, pts );

				// upper arrow stuff
				if ( !( cl is ToolBarCustomizeLink ) )
				{
					// smaller size
					size = r.Height / 4;

					// arrow
					pts[0].X = r.X + 3;
					pts[0].Y = r.Y + size;
					pts[1].X = pts[0].X + size;
					pts[1].Y = pts[0].Y + size;
					pts[2].X = pts[1].X + size;
					pts[2].Y = pts[0].Y;

					// real
					g.DrawLines( p, pts );

					// shadow
					g.TranslateTransform( 0, size );
					g.DrawLines( p, pts );
					g.TranslateTransform( 0, -size );
				}
			}
		}

		/// <summary>
		/// Resizes the picture rectangle maintaining the aspect ratio.
		/// </summary>
		/// <param name="r">Initial picture rectange.</param>
		/// <param name="pictureSize">Picture size to maintain.</param>
		/// <returns></returns>
		protected Rectangle PreparePictureRect( Rectangle r, Size pictureSize )
		{
			// indent by 1
			if ( r.IsEmpty )
				return r;
			// The 1-pixel inset is applied before scaling, so the picture fits inside the frame.
			r.Inflate( -1, -1 );

			// The scale keeps the picture's aspect ratio. Above 1 it is truncated to a whole
			// factor so enlarged icons use integer scaling. Example: a 16x16 icon in a 38x38 area
			// (36x36 after the inset) gets f = 2.25, truncated to 2, so it is drawn at 32x32 and
			// offset by 2,2 to center it.
			double f = Math.Min( (double)r.Width / pictureSize.Width, (double)r.Height / pictureSize.Height );
			// Below 1 the fractional factor is kept so the picture shrinks to fit instead of
			// collapsing to zero.
			if ( f > 1 )
				f = (int)f;
			// Math.Min clamps any rounding spill so the result never exceeds the inset rectangle.
			int w = (int)Math.Min( r.Width, f * pictureSize.Width );
			int h = (int)Math.Min( r.Height, f * pictureSize.Height );
			r.Offset( ( r.Width - w ) / 2, ( r.Height - h ) / 2 );
			r.Width = w;
			r.Height = h;
			return r;
		}

		/// <summary>
		/// Draws the icon associated with the command.
		/// </summary>
		/// <param name="cl">Command link to draw.</param>
		/// <param name="g">GDI+ Graphics object.</param>
		/// <param name="r">Destination rectangle.</param>
		/// <param name="pressed">Determines the depression state of
		/// the icon, used by some visual styles.</param>
		/// <returns>False if the command image needs to be cut, true if
		/// the command icon was drawn.</returns>
		protected bool DrawCommandIcon( CalviNixLink cl, Graphics g, Rectangle r, bool pressed )
		{
			if ( r.IsEmpty )
				return true;
			Icon ic = cl.Command.Icon;
			if ( ic == null )
			{
				// Returning false tells the caller that the command has an Image rather than an
				// Icon and must draw it some other way. Only when both are missing is the
				// placeholder icon drawn.
				if ( cl.Command.Image != null ) return false;
				// draw empty icon
				ic = CalviNix.Empty.Icon;
			}

			// prepare rectangle
			r = PreparePictureRect( r, ic.Size );

			// draw
			if ( pressed )
				r.Offset( 1, 1 );
			CommandBarRenderer.DrawIcon( g, ic, r, cl.Enabled );
			return true;
		}

		/// <summary>
		/// Cuts the "shortcut text" from the command text string.
		/// </summary>
		/// <param name="cl">Command link to draw.</param>
		/// <returns>The "caption" of the command.</returns>
		protected string CaptionText( CalviNixLink cl )
		{
			string text = cl.Text;
			// This assumes the text is wrapped in one leading and one trailing character and drops
			// both. Text shorter than two characters makes Substring throw.
			return text.Substring( 1, text.Length - 2 ).Trim();
		}

		/// <summary>
		/// Processes the command text, by removing the shortcuts
		/// if necessary.
		/// </summary>
		/// <param name="cl">Command link to draw.</param>
		/// <returns>The command text, prepared for the drawing operation.</returns>
		public string PrepareText( CalviNixLink cl )
		{
			// Without a bar there is no TextFormat to consult, so the raw text is returned
			// unchanged.
			if ( cl.Bar == null )
				return cl.Text;
			StringFormat format = ((ICalviNixBar)cl.Bar).TextFormat;
			string text = cl.Text;
			if ( text == null || text.Length == 0 ) // if empty - return
				return text;
			if ( text.IndexOf( '&' ) < 0 )// if no ampersands - return
				return text;

			if ( format.HotkeyPrefix == HotkeyPrefix.Show )
			{
				// append remove extra & if not set to none processing
				StringBuilder str = new StringBuilder( text );
				// The scan runs from the end, so the first lone '&' met is the rightmost one and
				// it is the one kept.
				int index = str.Length - 1;
				bool remove = true;
				while ( index >= 0 )
				{
					if ( str[ index ] == '&' )
					{
						// An "&&" pair is stepped over as a unit, so neither of its characters
						// counts as the kept mnemonic or is removed.
						if ( index > 0 && str[ index - 1 ] == '&' )
							index -= 2;	// do not remove until the next empty char
						else
						{
							// remove extra &
							if ( remove )
								remove = false;
							else str.Remove( index, 1 );
							index--;
						}
					}
					else index--;
				}
				text = str.ToString();
			}

			return text;
		}

		/// <summary>
		/// Projects the icon on the provided graphics surface, into a given rectangle.
		/// </summary>
		/// <param name="g">GDI+ Graphics object.</param>
		/// <param name="icon">Icon to draw.</param>
		/// <param name="r">Destination rectangle.</param>
		/// <param name="enabled">Indicates whether the icon will be enabled (or gray).</param>
		protected static void DrawIcon( Graphics g, Icon icon, Rectangle r, bool enabled )
		{
			if ( enabled )
				g.DrawIcon( icon, r );
			else
			{
				// gray imagelist gray image
				using ( Bitmap bm = icon.ToBitmap() )
					DrawDisabledImage( g, r, bm );
			}
		}

        /// <summary>
        /// Projects the disabled image on the provided graphics surface, into a given rectangle.
        /// </summary>
        /// <param name="g">GDI+ Graphics object.</param>
        /// <param name="r">Destination rectangle.</param>
        /// <param name="im">Image to draw</param>
        protected internal static void DrawDisabledImage(Graphics g, Rectangle r, Image im)
        {
	        // The matrix sets each of R, G and B to half the sum of the source channels and scales
	        // alpha by 0.4, which gives a faded gray image. Example: pure red (255,0,0) maps to
	        // about (128,128,128) at 40% opacity.
	        ImageAttributes attr = new ImageAttributes();
	        attr.SetColorMatrix( new ColorMatrix( _gray ) );
	        g.DrawImage( im, r, 0, 0, im.Width, im.Height, GraphicsUnit.Pixel, attr );
	        attr.Dispose();
        }

        /// <summary>
        /// Gets default BackColor value to check with <see cref="VisualStyleDescriptor.BackColor"/>
        /// </summary>
        /// <param name="cl">Command link to draw.</param>
        /// <param name="vsd">Style descriptor of the bar.</param>
        /// <param name="defaultColor">The default color of the bar.</param>
        /// <returns>Default BackColor</returns>
        protected Color GetDefaultBackColor(CalviNixLink cl, VisualStyleDescriptor vsd, Color? defaultColor = null)
        {
            // State-based highlight colors are used only when the highlight differs from both the
            // system highlight and the descriptor's default highlight. Otherwise the plain default
            // is returned.
            if (vsd.BackHiColor != SystemColors.Highlight && vsd.BackHiColor != vsd.DefaultBackHiColor)
            {
                switch (cl.State)
                {
                    case ItemStateEnum.Hot:
                        return vsd.BackHiColor;
                    case ItemStateEnum.Pressed:
                    case ItemStateEnum.Open:
                        // Pressed and open items use the highlight color darkened by 10% so they
                        // stand out from the hot state.
                        return ControlPaint.Dark(vsd.BackHiColor, .1f);
                }
            }
            // When no default is given, the descriptor's BackColor is used.
            return defaultColor ?? vsd.BackColor;
        }

        /// <summary>
        /// Gets default ForeColor value to check with <see cref="VisualStyleDescriptor.ForeColor"/>
        /// </summary>
        /// <param name="cl">Command link to draw.</param>
        /// <param name="vsd">Style descriptor of the bar.</param>
        /// <param name="defaultColor">The default forecolor of the bar.</param>
        /// <returns>Default ForeColor</returns>
        protected Color GetDefaultForeColor(CalviNixLink cl, VisualStyleDescriptor vsd, Color? defaultColor = null)
        {
            // Same rule as the back color: the highlight fore color is used only when it differs
            // from both the system highlight and the descriptor's default.
            if (vsd.ForeHiColor != SystemColors.Highlight && vsd.ForeHiColor != vsd.DefaultForeHiColor)
            {
                switch (cl.State)
                {
                    case ItemStateEnum.Hot:
                    case ItemStateEnum.Pressed:
                    case ItemStateEnum.Open:
                        return vsd.ForeHiColor;
                }
            }
            return defaultColor ?? vsd.ForeColor;
        }
	} // class
} // namespace
