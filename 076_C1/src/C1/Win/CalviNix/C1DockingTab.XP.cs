using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;
using System.Security.Permissions;
using App.Util;
namespace C1.Win.CalviNix
{
	/// <summary>
	/// Tab appearance handler of <see cref="C1.Win.CalviNix.C1DockingTab">C1DockingTab</see> 
	/// that paints the tabs with 3D or single-line borders.
	/// </summary>
	internal class ClassicTabRenderer : DockingTabRendererBase
	{
		#region Constructors
		/// <summary>
		/// Constructs a new ClassicTabRenderer.
		/// </summary>
		/// <param name="owner">The <see cref="C1.Win.CalviNix.C1DockingTab">C1DockingTab</see> painted by this renderer.</param>
		public ClassicTabRenderer(C1DockingTab owner) : base(owner)
		{
		}
		#endregion //Constructors

		#region Methods
		#region public override Rectangle GetContentRectangle(Rectangle b)
		/// <summary>
		/// Gets the client rectangle for <see cref="C1.Win.CalviNix.C1DockingTab">C1DockingTab</see>. 
		/// </summary>
		/// <returns>A <see cref="System.Drawing.Rectangle">Rectangle</see> for use as the client rect.
		/// </returns>
		public override Rectangle GetContentRectangle(Rectangle b)
		{
			// Fixed3D draws a two-pixel raised border, so the content area shrinks by 2 on every
			// side; a 100x60 control gives 96x56 starting at (2,2). Other border styles use the
			// base calculation.
			Rectangle b1 = b;
			if(DockingTab.BorderStyle == BorderStyle.Fixed3D)
			{
				b1.Inflate(-2, -2);
			}
			else
			{
				return base.GetContentRectangle(b);
			}
			return b1;
		}
		#endregion //public override Rectangle GetContentRectangle(Rectangle b)
		#region public override int GetStartIndent()
		/// <summary>
		/// Gets the indent before the first tab.
		/// </summary>
		/// <returns>The indent in pixels.</returns>
		public override int GetStartIndent()
		{
			// With a 3D border the first tab must start outside the 2-pixel border, so any Indent
			// below 2 is raised to 2 and larger values are kept.
			if(DockingTab.BorderStyle != BorderStyle.Fixed3D)
			{
				return base.GetStartIndent();
			}
			else
			{
				int i = DockingTab.Indent;
				if(i < 2) i = 2;
				return i;
			}
		}
		#endregion //public override int GetStartIndent()
		#region public override int GetEndIndent()
		/// <summary>
		/// Gets the indent after the last tab.
		/// </summary>
		/// <returns>The indent in pixels.</returns>
		public override int GetEndIndent()
		{
			// Mirrors GetStartIndent so the last tab also stays clear of the 2-pixel 3D border on
			// the far side.
			if(DockingTab.BorderStyle != BorderStyle.Fixed3D)
			{
				return base.GetEndIndent();
			}
			else
			{
				int i = DockingTab.Indent;
				if(i < 2) i = 2;
				return i;
			}
		}
		#endregion //public override int GetEndIndent()
		#region protected override void DrawSelectedTab(Graphics g, C1DockingTabPage p)
		/// <summary>
		/// Paints the tab selected.
		/// </summary>
		/// <param name="g">A <see cref="System.Drawing.Graphics"/> object used for drawing.</param>
		/// <param name="p">The <see cref="C1.Win.CalviNix.C1DockingTabPage"/> to paint.</param>
		protected override void DrawSelectedTab(Graphics g, C1DockingTabPage p)
		{
			Rectangle cr = p.TabRectangle;

			// Extend rectangle on left side, if a 3D border is required.
			int additionalwidth = 0;
			if(DockingTab.BorderStyle == BorderStyle.Fixed3D) 
			{
				additionalwidth = 2;
			}
			else
			{
				additionalwidth = 0;
			}

			// Extend rectangle on left side, if the selected tab is not the first in its row. 
			int selectedrow,selectedcol;
			// A selected tab that is not first in its row always gets the 2-pixel extension on its
			// leading side, whatever the border style, so it covers the edge of the tab before it.
			DockingTab.GetTabRowCol(DockingTab.SelectedIndex,out selectedrow,out selectedcol);

			if(selectedcol > 0) additionalwidth = 2;

			// Align
			switch(DockingTab.Alignment) 
			{
				// Top: grow 3 pixels in height and move up 1, so 2 extra pixels reach down over
				// the content border; widen by 2 plus the leading extension and shift left by that
				// extension. For a 60x20 tab at (10,5) with extension 2 this gives 64x23 at (8,4).
				case TabAlignment.Top:
					cr.Height+=3;
					cr.Y-=1;
					cr.Width += 2 + additionalwidth;
					cr.X -= additionalwidth;
					break;
				// Left: the same growth turned sideways, with width and X changed instead of
				// height and Y.
				case TabAlignment.Left:
					cr.Width+=3;
					cr.X-=1;
					cr.Height += 2 + additionalwidth;
					cr.Y -= additionalwidth;
					break;
				// Bottom shifts up by 2 rather than 1, so after growing by 3 the rectangle reaches
				// 2 pixels above the slot, over the content edge, and 1 pixel below it.
				case TabAlignment.Bottom:
					cr.Height+=3;
					cr.Y-=2;
					cr.Width += 2 + additionalwidth; 
					cr.X -= additionalwidth;
					break;
				// Right mirrors Bottom on the horizontal axis.
				case TabAlignment.Right:
					cr.Width+=3;
					cr.X-=2;
					cr.Height += 2 + additionalwidth;
					cr.Y -= additionalwidth;
					break;
			}

			// Paint rectangle
			Brush brush;
			// A fill is painted only when the page has its own selected-tab colour or no
			// background image is set; otherwise the control's background shows through.
			if(!p.TabBackColorSelected.Equals(DockingTab.BackColor))
			{
				// The brush is created for each paint call, so it is disposed in finally even if
				// FillRectangle throws.
				brush = new SolidBrush(p.TabBackColorSelected);
				try
				{
					g.FillRectangle(brush, cr);
				}
				finally
				{
					brush.Dispose();
				}
			}
			else if(DockingTab.BackgroundImage==null)
			{
				g.FillRectangle(BackgroundBrush2, cr);
			}

			// Any border style other than FixedSingle, including None, gets the 3D look on the
			// tab.
			bool isSingleBorder = DockingTab.BorderStyle == BorderStyle.FixedSingle;
			// Paint border
			switch(DockingTab.Alignment) 
			{
				// The side that faces the content area is left undrawn so the selected tab joins
				// the page without a line between them.
				case TabAlignment.Top:
					if(!isSingleBorder)
						ControlPaint.DrawBorder3D(g, cr, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Top | Border3DSide.Right);
					else
						ControlPaint.DrawBorder(g, cr, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.None);
					break;
				case TabAlignment.Bottom:
					if(!isSingleBorder)
						ControlPaint.DrawBorder3D(g, cr, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Bottom | Border3DSide.Right);
					else
						ControlPaint.DrawBorder(g, cr, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.None, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid);
					break;
				case TabAlignment.Right:
					if(!isSingleBorder)
						ControlPaint.DrawBorder3D(g, cr, Border3DStyle.Raised, Border3DSide.Top | Border3DSide.Right | Border3DSide.Bottom);
					else
						ControlPaint.DrawBorder(g, cr, Color.Black, 1, ButtonBorderStyle.None, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid);
					break;
				case TabAlignment.Left:
					if(!isSingleBorder)
						ControlPaint.DrawBorder3D(g, cr, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Top | Border3DSide.Bottom);
					else
						ControlPaint.DrawBorder(g, cr, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.None, Color.Black, 1, ButtonBorderStyle.Solid);
					break;
			}
		}
		#endregion //protected override void DrawSelectedTab(Graphics g, C1DockingTabPage p)
		#region protected override void DrawUnselectedTab(Graphics g, C1DockingTabPage p, int Row, int i)
		/// <summary>
		/// Paints the tab background.
		/// </summary>
		/// <param name="g">A <see cref="System.Drawing.Graphics"/> object used for drawing.</param>
		/// <param name="p">The <see cref="C1.Win.CalviNix.C1DockingTabPage"/> to paint.</param>
		/// <param name="Row">The row number.</param>
		/// <param name="i">The item index.</param>
		protected override void DrawUnselectedTab(Graphics g, C1DockingTabPage p, int Row, int i)
		{
			// Unselected tabs are pulled back 1 pixel from the outer edge, so the selected tab,
			// which grows outward, stands out beyond them.
			Rectangle cr = p.TabRectangle;
			// Align
			switch(DockingTab.Alignment) 
			{
				case TabAlignment.Top:
					cr.Height -= 1;
					cr.Y += 1;
					break;
				case TabAlignment.Left:
					cr.Width-=1;
					cr.X+=1;
					break;
				case TabAlignment.Bottom:
					cr.Height -= 1;
					break;
				case TabAlignment.Right:
					cr.Width-=1;
					break;
			}
		
			// Paint rectangle
			Brush brush;
			// Same fill rule as the selected tab, using the page's unselected colour.
			if(!p.TabBackColor.Equals(DockingTab.BackColor))
			{
				brush = new SolidBrush(p.TabBackColor);
				try
				{
					g.FillRectangle(brush, cr);
				}
				finally
				{
					brush.Dispose();
				}
			}
			else if(DockingTab.BackgroundImage==null)
			{
				g.FillRectangle(BackgroundBrush2, cr);
			}

			bool isSingleBorder = DockingTab.BorderStyle == BorderStyle.FixedSingle;
			// Paint border
			switch(DockingTab.Alignment) 
			{
				// As with the selected tab, the side facing the content area is left open.
				case TabAlignment.Top:
					if(!isSingleBorder)
						ControlPaint.DrawBorder3D(g, cr, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Top | Border3DSide.Right);
					else
						ControlPaint.DrawBorder(g, cr, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.None);
					break;
				case TabAlignment.Bottom:
					if(!isSingleBorder)
						ControlPaint.DrawBorder3D(g, cr, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Bottom | Border3DSide.Right);
					else
						ControlPaint.DrawBorder(g, cr, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.None, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid);
					break;
				case TabAlignment.Right:
					if(!isSingleBorder)
						ControlPaint.DrawBorder3D(g, cr, Border3DStyle.Raised, Border3DSide.Top | Border3DSide.Right | Border3DSide.Bottom);
					else
						ControlPaint.DrawBorder(g, cr, Color.Black, 1, ButtonBorderStyle.None, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid);
					break;
				case TabAlignment.Left:
					if(!isSingleBorder)
						ControlPaint.DrawBorder3D(g, cr, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Top | Border3DSide.Bottom);
					else
						ControlPaint.DrawBorder(g, cr, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.None, Color.Black, 1, ButtonBorderStyle.Solid);
					break;
			}
		}
		#endregion //protected override void DrawUnselectedTab(Graphics g, C1DockingTabPage p, int Row, int i)

		#region public override void DrawBorder(Graphics g, Rectangle rect)
		/// <summary>
		/// Paints the border of the tab area.
		/// </summary>
		/// <param name="g">A <see cref="System.Drawing.Graphics"/> object used for drawing.</param>
		/// <param name="rect">The <see cref="System.Drawing.Rectangle"/> object representing 
		/// the bounds of the tab area</param>
		public override void DrawBorder(Graphics g, Rectangle rect)
		{
			// BorderStyle.None falls through both cases and draws nothing.
			switch(DockingTab.BorderStyle) 
			{
				case BorderStyle.Fixed3D:
					ControlPaint.DrawBorder3D(g, rect, Border3DStyle.Raised);
					break;
				case BorderStyle.FixedSingle:
					ControlPaint.DrawBorder(g, rect, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid);
					break;
			}
		}
		#endregion //public override void DrawBorder(Graphics g, Rectangle rect)
		#region private Rectangle GetHorzTabRect(Rectangle r, int i)
		/// <summary>
		/// Moves the text or image rectangle 1 pixel outward for the selected tab and 1 pixel
		/// inward for the others, so the contents follow the raised or recessed tab.
		/// </summary>
		private Rectangle GetHorzTabRect(Rectangle r, int i)
		{
			Rectangle c = r;
			if(i == DockingTab.SelectedIndex)
			{
				switch(DockingTab.Alignment)
				{
					case TabAlignment.Top:
						c.Offset(0, -1);
						break;
					case TabAlignment.Right:
						c.Offset(1, 0);
						break;
					case TabAlignment.Left:
						c.Offset(-1, 0);
						break;
					case TabAlignment.Bottom:
						c.Offset(0, 1);
						break;
				}
			}
			else
			{
				switch(DockingTab.Alignment)
				{
					case TabAlignment.Top:
						c.Offset(0, 1);
						break;
					case TabAlignment.Right:
						c.Offset(-1, 0);
						break;
					case TabAlignment.Left:
						c.Offset(1, 0);
						break;
					case TabAlignment.Bottom:
						c.Offset(0, -1);
						break;
				}
			}
			return c;
		}
		#endregion //private Rectangle GetHorzTabRect(Rectangle r, int i)
		#region protected override void DrawTabText(Graphics g, C1DockingTabPage p, Rectangle r, int i, int Row)
		/// <summary>
		/// Paints the text of the tab.
		/// </summary>
		/// <param name="g">A <see cref="System.Drawing.Graphics"/> object used for drawing.</param>
		/// <param name="p">The <see cref="C1.Win.CalviNix.C1DockingTabPage"/> to paint.</param>
		/// <param name="r">The <see cref="System.Drawing.Rectangle"/> in which to paint the text.
		/// </param>
		/// <param name="i">The item index.</param>
		/// <param name="Row">The row number.</param>
		protected override void DrawTabText(Graphics g, C1DockingTabPage p, Rectangle r, int i, int Row)
		{
			// Text is drawn in the shifted rectangle so it moves with the selected or unselected
			// tab outline.
			Rectangle c = GetHorzTabRect(r, i);
			base.DrawTabText(g, p, c, i, Row);
		}
		#endregion //protected override void DrawTabText(Graphics g, C1DockingTabPage p, Rectangle r, int i, int Row)
		#region protected override void DrawTabImage(Graphics g, C1DockingTabPage p, Rectangle r, int i, int Row)
		/// <summary>
		/// Paints the image of the tab.
		/// </summary>
		/// <param name="g">A <see cref="System.Drawing.Graphics"/> object used for drawing.</param>
		/// <param name="p">The <see cref="C1.Win.CalviNix.C1DockingTabPage"/> to paint.</param>
		/// <param name="r">The <see cref="System.Drawing.Rectangle"/> in which to paint the image.
		/// </param>
		/// <param name="i">The item index.</param>
		/// <param name="Row">The row number.</param>
		protected override void DrawTabImage(Graphics g, C1DockingTabPage p, Rectangle r, int i, int Row)
		{
			Rectangle c = GetHorzTabRect(r, i);
			base.DrawTabImage(g, p, c, i, Row);
		}
		#endregion //protected override void DrawTabImage(Graphics g, C1DockingTabPage p, Rectangle r, int i, int Row)

		#region public override void DrawPrevButton(Graphics g, Rectangle rect, bool disabled)
		/// <summary>
		/// Paints the button image used to scroll the tabs to the left respectively upwards.
		/// </summary>
		/// <param name="g">A <see cref="System.Drawing.Graphics"/> object used for drawing.</param>
		/// <param name="rect">The <see cref="System.Drawing.Rectangle"/> object representing 
		/// the bounds of the button.</param>
		/// <param name="disabled">A <see cref="bool"/> determining whether a raised border is painted.</param>
		public override void DrawPrevButton(Graphics g, Rectangle rect, bool disabled)
		{
			// image
			int dx = Math.Max(rect.X+((rect.Width-PrevButtonImage.Width) / 2), rect.X);
			// Centres the image; Math.Max keeps it from starting left of or above the button when
			// the image is larger than the button.
			int dy = Math.Max(rect.Y+((rect.Height-PrevButtonImage.Height) / 2), rect.Y);

			// The image is drawn at its own size and is not clipped to the button rectangle.
			g.DrawImage(PrevButtonImage, dx, dy);

			// border
			if(disabled)
				ControlPaint.DrawBorder3D(g, rect, Border3DStyle.RaisedInner);
		}
		#endregion //public override void DrawPrevButton(Graphics g, Rectangle rect, bool disabled)
		#region public override void DrawPrevButtonForPage(Graphics g, C1DockingTabPage p, bool disabled, bool selected)
		/// <summary>
		/// Paints the button placed in the close button area of the page.
		/// </summary>
		/// <param name="g">A <see cref="System.Drawing.Graphics"/> object used for drawing.</param>
		/// <param name="p">The <see cref="C1.Win.CalviNix.C1DockingTabPage"/> to paint.</param>
		/// <param name="disabled">A <see cref="bool"/> determining together with <paramref name="selected"/> 
		/// whether the button is painted pressed.</param>
		/// <param name="selected">A <see cref="bool"/> determining whether this button is selected 
		/// (<paramref>true</paramref>) or not.</param>
		public override void DrawPrevButtonForPage(Graphics g, C1DockingTabPage p, bool disabled, bool selected)
		{
			// border
			if(disabled && selected)
			{
				// A button that is both pressed and selected draws sunken; one that is only
				// selected draws raised; otherwise no border is drawn.
				ControlPaint.DrawBorder3D(g, p.CloseRectangle, Border3DStyle.SunkenOuter);
			}
			else if(selected)
			{
				ControlPaint.DrawBorder3D(g, p.CloseRectangle, Border3DStyle.RaisedInner);
			}			
			// image
			DrawImageCentered(g, PrevButtonImage, p.CloseRectangle, p.ContainsFocus);
		}
		#endregion //public override void DrawPrevButtonForPage(Graphics g, C1DockingTabPage p, bool disabled, bool selected)
		#region public override void DrawNextButton(Graphics g, Rectangle rect, bool disabled)
		/// <summary>
		/// Paints the button image used to scroll the tabs to the right respectively downwards.
		/// </summary>
		/// <param name="g">A <see cref="System.Drawing.Graphics"/> object used for drawing.</param>
		/// <param name="rect">The <see cref="System.Drawing.Rectangle"/> object representing 
		/// the bounds of the button.</param>
		/// <param name="disabled">A <see cref="bool"/> determining whether a raised border is painted.</param>
		public override void DrawNextButton(Graphics g, Rectangle rect, bool disabled)
		{
			// image
			int dx = Math.Max(rect.X+((rect.Width-NextButtonImage.Width) / 2), rect.X);
			// Same centring and clamping as the previous button.
			int dy = Math.Max(rect.Y+((rect.Height-NextButtonImage.Height) / 2), rect.Y);

			g.DrawImage(NextButtonImage, dx, dy);

			// border
			if(disabled)
				ControlPaint.DrawBorder3D(g, rect, Border3DStyle.RaisedInner);
		}
		#endregion //public override void DrawNextButton(Graphics g, Rectangle rect, bool disabled)
		#region public override void DrawNextButtonForPage(Graphics g, C1DockingTabPage p, bool disabled, bool selected)
		/// <summary>
		/// Paints the button placed in the tab list area of the page.
		/// </summary>
		/// <param name="g">A <see cref="System.Drawing.Graphics"/> object used for drawing.</param>
		/// <param name="p">The <see cref="C1.Win.CalviNix.C1DockingTabPage"/> to paint.</param>
		/// <param name="disabled">A <see cref="bool"/> determining together with <paramref name="selected"/> 
		/// whether the button is painted pressed.</param>
		/// <param name="selected">A <see cref="bool"/> determining whether this button is selected 
		/// (<paramref>true</paramref>) or not.</param>
		public override void DrawNextButtonForPage(Graphics g, C1DockingTabPage p, bool disabled, bool selected)
		{
			// border
			if(disabled && selected)
				ControlPaint.DrawBorder3D(g, p.ListRectangle, Border3DStyle.SunkenOuter);
			else if(selected)
				ControlPaint.DrawBorder3D(g, p.ListRectangle, Border3DStyle.RaisedInner);

			// image
			DrawImageCentered(g, NextButtonImage, p.ListRectangle, p.ContainsFocus);
		}
		#endregion //public override void DrawNextButtonForPage(Graphics g, C1DockingTabPage p, bool disabled, bool selected)
		#region public override void DrawPinButton(Graphics g, C1DockingTabPage p, bool disabled, bool selected, bool showPin)
		/// <summary>
		/// Paints the button used to pin or unpin the page.
		/// </summary>
		/// <param name="g">A <see cref="System.Drawing.Graphics"/> object used for drawing.</param>
		/// <param name="p">The <see cref="C1.Win.CalviNix.C1DockingTabPage"/> to paint.</param>
		/// <param name="disabled">A <see cref="bool"/> determining together with <paramref name="selected"/> 
		/// whether the button is painted pressed.</param>
		/// <param name="selected">A <see cref="bool"/> determining whether this button is selected 
		/// (<paramref>true</paramref>) or not.</param>
		/// <param name="showPin">A <see cref="bool"/> determining whether the pin image 
		/// (<paramref>true</paramref>) or the unpin image is painted.</param>
		public override void DrawPinButton(Graphics g, C1DockingTabPage p, bool disabled, bool selected, bool showPin)
		{
			// border
			if(disabled && selected)
				ControlPaint.DrawBorder3D(g, p.PinRectangle, Border3DStyle.SunkenOuter);
			else if(selected)
				ControlPaint.DrawBorder3D(g, p.PinRectangle, Border3DStyle.RaisedInner);

			// image
			if(showPin)
				DrawImageCentered(g, PinImage, p.PinRectangle, p.ContainsFocus);
			else
				DrawImageCentered(g, UnpinImage, p.PinRectangle, p.ContainsFocus);
		}
		#endregion //public override void DrawPinButton(Graphics g, C1DockingTabPage p, bool disabled, bool selected, bool showPin)

		#region public override void DrawScrollArrows(Graphics g, Rectangle r1, Rectangle r2, bool up, bool down)
		/// <summary>
		/// Paints the display area consisting of two buttons (arrows) used to scroll the tabs.
		/// </summary>
		/// <param name="g">A <see cref="System.Drawing.Graphics"/> object used for drawing.</param>
		/// <param name="r1">The <see cref="System.Drawing.Rectangle"/> in which to paint the button scrolling the tabs to
		/// the left respectively upwards.</param>
		/// <param name="r2">The <see cref="System.Drawing.Rectangle"/> in which to paint the button scrolling the tabs to
		/// the right respectively downwards.</param>
		/// <param name="up">A <see cref="bool"/> determining whether the left respectively upward pointing arrow button 
		/// gets a raised border.</param>
		/// <param name="down">A <see cref="bool"/> determining whether the right respectively downward 
		/// pointing arrow button gets a raised border.</param>
		public override void DrawScrollArrows(Graphics g, Rectangle r1, Rectangle r2, bool up, bool down)
		{			
			// Arrow glyphs are fixed in size, 9x5 for up/down and 5x9 for left/right, and centred
			// in each button rectangle.
			Rectangle r1s;
			Rectangle r2s;

			Point[] P1;
			Point[] P2;

			// When tabs are not horizontal, the tab strip runs vertically, so up and down arrows
			// are used.
			if(!DockingTab.IsHorizontalTabs)
			{
				r1s = new Rectangle(r1.Left + (r1.Width - 9)/2, r1.Top + (r1.Height - 5)/2, 9, 5);
				r2s = new Rectangle(r2.Left + (r2.Width - 9)/2, r2.Top + (r2.Height - 5)/2, 9, 5);

				P1 = this.CreateUpArrowPoints(r1s);
				P2 = this.CreateDownArrowPoints(r2s);

				// An arrow that can scroll is filled; one that cannot is only outlined.
				if(DockingTab.CanScrollBack())
					g.FillPolygon(DarkBrush2, this.CreateUpArrowPoints(r1s));
				else
					g.DrawPolygon(BorderPen, this.CreateUpArrowPoints(r1s));

				if(DockingTab.CanScrollForward())
					g.FillPolygon(DarkBrush2, this.CreateDownArrowPoints(r2s));			
				else
					g.DrawPolygon(BorderPen, this.CreateDownArrowPoints(r2s));
			}
			else
			{
				r1s = new Rectangle(r1.Left + (r1.Width - 5)/2, r1.Top + (r1.Height - 9)/2, 5, 9);
				r2s = new Rectangle(r2.Left + (r2.Width - 5)/2, r2.Top + (r2.Height - 9)/2, 5, 9);

				P1 = this.CreateLeftArrowPoints(r1s);
				P2 = this.CreateRightArrowPoints(r2s);

				if(DockingTab.CanScrollBack())
					g.FillPolygon(DarkBrush2, this.CreateLeftArrowPoints(r1s));
				else
					g.DrawPolygon(BorderPen, this.CreateLeftArrowPoints(r1s));

				if(DockingTab.CanScrollForward())
					g.FillPolygon(DarkBrush2, this.CreateRightArrowPoints(r2s));			
				else
					g.DrawPolygon(BorderPen, this.CreateRightArrowPoints(r2s));
			}
			
			// After the branch above, each arrow is outlined again and refilled when it can
			// scroll, using the point arrays kept from before the branch.
			g.DrawPolygon(BorderPen, P1);
			if(DockingTab.CanScrollBack())
				g.FillPolygon(DarkBrush2, P1);

			g.DrawPolygon(BorderPen, P2);
			if(DockingTab.CanScrollForward())
				g.FillPolygon(DarkBrush2, P2);

			// borders
			if(up)
				ControlPaint.DrawBorder3D(g, r1, Border3DStyle.RaisedInner);

			// Each button gets a raised border only when its own flag is set; up belongs to r1 and
			// down to r2.
			if(down)
				ControlPaint.DrawBorder3D(g, r2, Border3DStyle.RaisedInner);
		}
		#endregion //public override void DrawScrollArrows(Graphics g, Rectangle r1, Rectangle r2, bool up, bool down)
		#endregion //Methods
	}
}
