/*
 * Paints docking-tab faces and the Fixed3D frame through a ThemeInterop object, whose
 * DrawBackgroundOnGraphics draws one themed tab background into a given rectangle. Top-aligned
 * faces are drawn straight onto the target Graphics. For Right, Left and Bottom the face is first
 * drawn into a temporary bitmap (width and height swapped for the side alignments), then rotated
 * or flipped and copied into the tab rectangle. The layout overrides reserve uneven margins for
 * the Fixed3D frame, and those margins match the 180-degree turn DrawBorder gives that frame for
 * Left and Bottom. Image and text rectangles are moved by one pixel depending on whether the tab
 * is the selected one.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using App.Util.Win;

namespace C1.Win.CalviNix
{
	internal class ThemedTabDrawer : DockingTabRendererBase
	{
		/// <summary>
		/// Owned by this drawer and released in Dispose; every themed tab face and the Fixed3D
		/// frame are painted through it.
		/// </summary>
		ThemeInterop _renderer;
		/// <summary>
		/// Never reassigned here, so every tab face drawn by DrawSystemTabFace uses CLASSES.TAB.
		/// </summary>
		CLASSES _cls = CLASSES.TAB;

		public ThemedTabDrawer( C1DockingTab owner ) : base(owner)
		{
			_renderer = new ThemeInterop();
		}

		public override void Dispose()
		{
			((IDisposable)_renderer).Dispose();
		}

		/// <summary>
		/// Reads the static ThemeInterop.IsThemed, so the answer is the same for every instance.
		/// </summary>
		public bool UseNativeTheme
		{ 
			get
			{
				return ThemeInterop.IsThemed;
			}
		}

		/// <summary>
		/// With a Fixed3D border the content loses 6 pixels in each dimension, split 2 before and 4
		/// after for Top and Right, and 4 before and 2 after for Bottom and Left. For example,
		/// (0,0,100,80) becomes (2,2,94,74) or (4,4,94,74). Other border styles keep the base
		/// result.
		/// </summary>
		public override Rectangle GetContentRectangle(Rectangle r)
		{
			if ( DockingTab.BorderStyle == BorderStyle.Fixed3D )
				switch(DockingTab.Alignment)
				{
					case TabAlignment.Top:
					case TabAlignment.Right:
						r = new Rectangle(r.X + 2, r.Y + 2, r.Width - 6, r.Height - 6);
						break;
					case TabAlignment.Bottom:
					case TabAlignment.Left:
						r = new Rectangle(r.X + 4, r.Y + 4, r.Width - 6, r.Height - 6);
						break;
				}
			else
				return base.GetContentRectangle(r);

			return r;
		}

		/// <summary>
		/// Under Fixed3D the starting indent is raised to at least 2 for Top and Right and at least
		/// 4 for Bottom and Left, matching the content margins above. GetEndIndent applies the
		/// opposite minimums, so Indent 0 with Top gives 2 at the start and 4 at the end.
		/// </summary>
		public override int GetStartIndent()
		{
			if ( DockingTab.BorderStyle != BorderStyle.Fixed3D )
				return base.GetStartIndent();
			int indent = DockingTab.Indent;
			switch(DockingTab.Alignment)
			{
				case TabAlignment.Top:
				case TabAlignment.Right:
					if ( indent < 2 )
						indent = 2;
					break;
				case TabAlignment.Bottom:
				case TabAlignment.Left:
					if ( indent < 4 )
						indent = 4;
					break;
			}
			return indent;
		}


		public override int GetEndIndent()
		{
			if ( DockingTab.BorderStyle != BorderStyle.Fixed3D )
				return base.GetEndIndent();
			int indent = DockingTab.Indent;
			switch(DockingTab.Alignment)
			{
				case TabAlignment.Top:
				case TabAlignment.Right:
					if ( indent < 4 )
						indent = 4;
					break;
				case TabAlignment.Bottom:
				case TabAlignment.Left:
					if ( indent < 2 )
						indent = 2;
					break;
			}
			return indent;
		}

		/// <summary>
		/// Enlarges the selected face so it overlaps its surroundings. It gains one pixel on each
		/// side across the strip; along the strip it starts edge pixels earlier and ends 2 pixels
		/// later. edge is 2 under Fixed3D or when the selected tab is not in column 0, otherwise 0.
		/// Example: Top, Fixed3D, TabRectangle (10,0,60,20) becomes (8,-1,64,22).
		/// </summary>
		protected override void DrawSelectedTab(System.Drawing.Graphics g, C1DockingTabPage tabPage)
		{
			Rectangle r = tabPage.TabRectangle;
			int edge = DockingTab.BorderStyle == BorderStyle.Fixed3D ? 2 : 0;

			int row, col;
			DockingTab.GetTabRowCol(DockingTab.SelectedIndex, out row, out col);

			if ( col > 0 )
				edge = 2;

			switch(DockingTab.Alignment)
			{
				case TabAlignment.Top:
				case TabAlignment.Bottom:
					r.Height += 2;
					r.Y -= 1;
					r.Width += 2 + edge;
					r.X -= edge;
					break;
				case TabAlignment.Right:
				case TabAlignment.Left:
					r.Width += 2;
					r.X -= 1;
					r.Height += 2 + edge;
					r.Y -= edge;
					break;
			}

			// These two values are forwarded unchanged through DrawSystemTabFace to
			// DrawBackgroundOnGraphics.
			int cornerDiameter = 5;
			int borderStrengh = 3;

			DrawSystemTabFace( g, r, cornerDiameter, borderStrengh, DockingTab.Alignment);
		}

		/// <summary>
		/// Unselected faces lose one pixel across the strip. Top and Right also move their start by
		/// 1; Bottom and Left keep their start and only shrink.
		/// </summary>
		protected override void DrawUnselectedTab(System.Drawing.Graphics g, C1DockingTabPage tabPage, int nEndCur, int iEndMax)
		{
			Rectangle r = tabPage.TabRectangle;
			switch(DockingTab.Alignment)
			{
				case TabAlignment.Top:
					r.Height -= 1;
					r.Y += 1;
					break;
				case TabAlignment.Right:
					r.Width -= 1;
					r.X += 1;
					break;
				case TabAlignment.Bottom:
					r.Height -= 1;
					break;
				case TabAlignment.Left:
					r.Width -= 1;
					break;
			}

			int cornerDiameter = 1;
			if ( nEndCur == iEndMax ) // the last tab in the row
				cornerDiameter = 2;

			int borderStrengh = 1;
			
			DrawSystemTabFace( g, r, borderStrengh, cornerDiameter, DockingTab.Alignment);
		}

		/// <summary>
		/// Top needs no temporary image. For Right, for example, a tab 20 wide and 60 high gets a
		/// 60x20 bitmap that is drawn top-oriented, becomes 20x60 after Rotate90FlipX, and is then
		/// stretched by DrawImage into r. Left uses Rotate90FlipNone, and Bottom keeps the size and
		/// turns 180 degrees. Any other alignment value draws nothing.
		/// </summary>
		private void DrawSystemTabFace( Graphics g, Rectangle r, int cornerDiameter, int borderStrengh, TabAlignment alignment )
		{
			Rectangle rc = Rectangle.Empty;
			Bitmap tempImage = null;
			Graphics tempg = null;

			switch(alignment)
			{
				case TabAlignment.Top:
					_renderer.DrawBackgroundOnGraphics( g, r, cornerDiameter, borderStrengh, _cls);
					break;
				case TabAlignment.Right:
					tempImage = new Bitmap(r.Height, r.Width);
					rc = new Rectangle(0,0,r.Height, r.Width);
					tempg = Graphics.FromImage(tempImage);
					_renderer.DrawBackgroundOnGraphics( tempg, rc, cornerDiameter, borderStrengh, _cls);
					tempImage.RotateFlip(RotateFlipType.Rotate90FlipX);
					g.DrawImage(tempImage, r );
					break;
				case TabAlignment.Left:
					tempImage = new Bitmap(r.Height, r.Width);
					rc = new Rectangle(0,0,r.Height, r.Width);
					tempg = Graphics.FromImage(tempImage);
					_renderer.DrawBackgroundOnGraphics( tempg, rc, cornerDiameter, borderStrengh, _cls);
					tempImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
					g.DrawImage(tempImage, r );
					break;
				case TabAlignment.Bottom:
					tempImage = new Bitmap(r.Width, r.Height);
					rc = new Rectangle(0,0, r.Width, r.Height);
					tempg = Graphics.FromImage(tempImage);
					_renderer.DrawBackgroundOnGraphics( tempg, rc, cornerDiameter, borderStrengh, _cls);
					tempImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
					g.DrawImage(tempImage, r );
					break;
			}
			// tempg and tempImage exist only for the non-Top cases, hence the null checks; the
			// Graphics is released before the bitmap it draws on.
			if( tempg != null )
				tempg.Dispose();
			if( tempImage != null )
				tempImage.Dispose();
		}

		/// <summary>
		/// Selected and unselected content move one pixel in opposite directions, for example Top:
		/// selected up 1 and unselected down 1; Right: selected left 1 and unselected right 1. The
		/// index is compared with SelectedIndex, so callers must pass the tab's own index.
		/// </summary>
		private Rectangle AdjustRectangle( Rectangle r, int index )
		{
			Rectangle res = r;
			if( index == DockingTab.SelectedIndex )
			{
			switch(DockingTab.Alignment)
			{
				case TabAlignment.Top:
					res.Offset(0, -1);
					break;
				case TabAlignment.Right:
					res.Offset(-1,0);
					break;
				case TabAlignment.Left:
					res.Offset(1,0);
					break;
				case TabAlignment.Bottom:
					res.Offset(0,1);
					break;
			}
			}else
			{
				switch(DockingTab.Alignment)
				{
					case TabAlignment.Top:
						res.Offset(0, 1);
						break;
					case TabAlignment.Right:
						res.Offset(1,0);
						break;
					case TabAlignment.Left:
						res.Offset(-1,0);
						break;
					case TabAlignment.Bottom:
						res.Offset(0,-1);
						break;
				}
			}
			return res;
		}

		/// <summary>
		/// Image and text both go through AdjustRectangle with the same CurInd, so they move
		/// together.
		/// </summary>
		protected override void DrawTabImage(System.Drawing.Graphics g, C1DockingTabPage tabPage, Rectangle r, int CurInd, int LastInd)
		{
			base.DrawTabImage (g, tabPage, AdjustRectangle(r,CurInd), CurInd, LastInd);
		}

		protected override void DrawTabText(System.Drawing.Graphics g, C1DockingTabPage tabPage, Rectangle r, int CurInd, int LastInd)
		{
			base.DrawTabText (g, tabPage,AdjustRectangle(r,CurInd), CurInd, LastInd);
		}

		/// <summary>
		/// Only a page that contains the focus and has a non-empty caption gets the horizontal
		/// gradient from SystemColors.ActiveCaption to the control BackColor. The size check keeps
		/// a zero-size rectangle away from LinearGradientBrush, which does not accept one. All
		/// other cases use the base background.
		/// </summary>
		protected override void DrawTabHeaderBackground(System.Drawing.Graphics g, C1DockingTabPage tabPage)
		{
			if ( tabPage.ContainsFocus )
			{
				if ( tabPage.CaptionRectangle.Height > 0 && tabPage.CaptionRectangle.Width > 0 )
				{
					using(LinearGradientBrush brush = new LinearGradientBrush( tabPage.CaptionRectangle, SystemColors.ActiveCaption, DockingTab.BackColor, LinearGradientMode.Horizontal ))
						g.FillRectangle(brush, tabPage.CaptionRectangle );
					return;
				}
			}
			base.DrawTabHeaderBackground(g, tabPage);
		}

		/// <summary>
		/// Fixed3D paints the themed frame (arguments 9 and 0) over rcAfterAdjust, turned 180
		/// degrees through a temporary bitmap for Left and Bottom, and then fills DisplayRectangle
		/// with BackgroundBrush2 on top. FixedSingle draws a 1-pixel black line on all four sides;
		/// None draws nothing.
		/// </summary>
		public override void DrawBorder(System.Drawing.Graphics g, Rectangle rcAfterAdjust)
		{
			switch(DockingTab.BorderStyle)
			{
				case BorderStyle.Fixed3D:
					if (DockingTab.Alignment == TabAlignment.Left || DockingTab.Alignment == TabAlignment.Bottom)
					{
						Bitmap temp = new Bitmap(rcAfterAdjust.Width, rcAfterAdjust.Height);
						Rectangle r = new Rectangle(0,0, rcAfterAdjust.Width, rcAfterAdjust.Height);
						Graphics tempg = Graphics.FromImage(temp);
						_renderer.DrawBackgroundOnGraphics( tempg, r, 9, 0, CLASSES.TAB);
						temp.RotateFlip(RotateFlipType.Rotate180FlipNone);
						g.DrawImage(temp, rcAfterAdjust );
						tempg.Dispose();
						temp.Dispose();
					}else
						_renderer.DrawBackgroundOnGraphics(g, rcAfterAdjust, 9, 0, CLASSES.TAB);
					g.FillRectangle(BackgroundBrush2, DockingTab.DisplayRectangle);
					break;
				case BorderStyle.FixedSingle:
					ControlPaint.DrawBorder(g, rcAfterAdjust, Color.Black ,1, ButtonBorderStyle.Solid,Color.Black ,1, 
						ButtonBorderStyle.Solid,Color.Black ,1, ButtonBorderStyle.Solid,Color.Black ,1,ButtonBorderStyle.Solid);
					break;
				case BorderStyle.None:
					break;
			}
		}

		/// <summary>
		/// The side is taken from ParentCommandDock.Dock, not from DockingTab.Alignment. A Top dock
		/// draws Bottom faces, a Bottom dock draws Top faces, and Left and Right keep their side.
		/// Any other Dock value falls back to Right.
		/// </summary>
		protected override void DrawTabBackground(System.Drawing.Graphics g, C1DockingTabPage tabPage, int index)
		{
			TabAlignment alignment = TabAlignment.Right;
			switch( this.DockingTab.ParentCommandDock.Dock )
			{
				case DockStyle.Top:
					alignment = TabAlignment.Bottom;
					break;
				case DockStyle.Right:
					alignment = TabAlignment.Right;
					break;
				case DockStyle.Bottom:
					alignment = TabAlignment.Top;
					break;
				case DockStyle.Left:
					alignment = TabAlignment.Left;
					break;
			}

			// The same one-pixel trim as DrawUnselectedTab is applied. The selected tab then uses
			// the selected values 5 and 3, but without DrawSelectedTab's enlargement.
			Rectangle r = tabPage.TabRectangle;
			switch(alignment)
			{
				case TabAlignment.Top:
					r.Height -= 1;
					r.Y += 1;
					break;
				case TabAlignment.Right:
					r.Width -= 1;
					r.X += 1;
					break;
				case TabAlignment.Bottom:
					r.Height -= 1;
					break;
				case TabAlignment.Left:
					r.Width -= 1;
					break;
			}

			int cornerDiameter = 1;
			int borderStrengh = 1;
			if ( tabPage == this.DockingTab.SelectedTab )
			{
				cornerDiameter = 5;
				borderStrengh = 3;
			}
			
			DrawSystemTabFace( g, r, cornerDiameter, borderStrengh, alignment);
		}
	}
}
