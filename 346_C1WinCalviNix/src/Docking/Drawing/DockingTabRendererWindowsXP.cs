/*
 * Paints docking tabs with Windows visual-style tab parts drawn through an XPTheme instance. The
 * theme draws tabs for the top orientation, so DrawWinXPTab renders other orientations into a
 * temporary bitmap and rotates or flips it into place. Selected, non-selected and button tabs all
 * go through it with their own part and state numbers. With a Fixed3D border, the insets and
 * indents are 2 pixels on one side and 4 on the other, swapped for Bottom and Right to match the
 * 180-degree rotation in DrawBorders. TabOffset moves text and images by one pixel to follow the
 * raised selected tab.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.CalviNix.Docking.Drawing
{
	class DockingTabRendererWindowsXP : DockingTabRenderer
	{
		/// <summary>
		/// Theme class used for every part drawn by this renderer.
		/// </summary>
		private readonly CLASSES _name = CLASSES.TAB;
		private readonly XPTheme _theme = new XPTheme();

		/// <summary>
		/// Tells whether visual styles can be used, from the static XPTheme check.
		/// </summary>
		public bool Available
		{
			get	{ return XPTheme.Available;	}
		}

		public override LookAndFeelEnum LookAndFeel
		{
			get	{ return LookAndFeelEnum.WindowsXP;	}
		}
		
		/// <summary>
		/// Disposes the XPTheme this renderer owns.
		/// </summary>
		public override void Dispose()
		{
			((IDisposable)_theme).Dispose();
		}

		public override bool DependsOnThemes()
		{
			return true;
		}
		
		/// <summary>
		/// For Fixed3D with Top or Left, the left and top insets are 2 and the right and bottom 4;
		/// Bottom and Right reverse this. Example: Top turns (0,0,200,100) into (2,2,194,94). Other
		/// styles use the base rectangle.
		/// </summary>
		public override Rectangle InflateBorder(C1DockingTab owner, Rectangle r)
		{
			Rectangle r2 = r;

			// adjust the border rect
			if (owner.BorderStyle == BorderStyle.Fixed3D)
			{
				switch (owner.Alignment) 
				{
					case TabAlignment.Top:
					case TabAlignment.Left:
						r2 = new Rectangle(r.X + 2, r.Y + 2, r.Width - 6, r.Height - 6);
					break;	
					case TabAlignment.Bottom:
					case TabAlignment.Right:
						r2 = new Rectangle(r.X + 4, r.Y + 4, r.Width - 6, r.Height - 6);
					break;	
				}
			}
			else
			{
				return base.InflateBorder(owner, r);
			}

			return r2;
		}

		public override int GetStartIndent(C1DockingTab owner)
		{
			if(owner.BorderStyle != BorderStyle.Fixed3D)
				return base.GetStartIndent(owner);
			
			// Indent is raised to at least 2 at the start for Top/Left and 4 for Bottom/Right,
			// matching the border insets. A larger Indent is kept.
			int indent = owner.Indent;			
			switch (owner.Alignment) 
			{
				case TabAlignment.Top:
				case TabAlignment.Left:
					if(indent < 2)indent = 2;
					break;	
				case TabAlignment.Bottom:
				case TabAlignment.Right:
					if(indent < 4)indent = 4;
					break;	
			}

			return indent;
		}

		/// <summary>
		/// Mirrors GetStartIndent: the end minimum is 4 for Top/Left and 2 for Bottom/Right.
		/// </summary>
		public override int GetEndIndent(C1DockingTab owner)
		{
			if(owner.BorderStyle != BorderStyle.Fixed3D)
				return base.GetEndIndent(owner);
			int indent = owner.Indent;
			switch (owner.Alignment) 
			{
				case TabAlignment.Top:
				case TabAlignment.Left:
					if(indent < 4)indent = 4;
					break;	
				case TabAlignment.Bottom:
				case TabAlignment.Right:
					if(indent < 2)indent = 2;
					break;	
			}
			return indent; 
		}
		
		protected override void DrawSelectedTabArea(
			C1DockingTab owner,
			Graphics g,
			C1DockingTabPage page,
			bool hot)
		{
			Rectangle r = page.TabRect;
			// Extra widening toward the strip start: 2 pixels when the border is Fixed3D or the
			// selected tab is not in the first column of its row, else 0.
			int ww = (owner.BorderStyle == BorderStyle.Fixed3D ? 2 : 0);
			int row, col;
			
			owner.GetTabRowCol(owner.SelectedIndex, out row, out col);
			if(col > 0)ww = 2;
			
			switch (owner.Alignment) 
			{
				case TabAlignment.Top:
				case TabAlignment.Bottom:
					// Grows by one pixel on each side across the strip, and lengthwise by 2 pixels
					// after the tab plus ww before it. Example: Top, Fixed3D, rect (10,0,50,20)
					// gives (8,-1,54,22).
					r.Height += 2; r.Y -= 1;
					r.Width += 2 + ww; r.X -= ww;
					break;
				case TabAlignment.Left:
				case TabAlignment.Right:
					r.Width += 2; r.X -= 1;
					r.Height += 2 + ww; r.Y -= ww;
					break;
			}
			
			// Theme part and state for the selected tab. DrawButtonArea uses the same pair for the
			// selected page.
			int part = 5, state = 3;

			DrawWinXPTab(g, r, part, state, owner.Alignment);
		}

		protected override void DrawNonSelectedTabArea(
			C1DockingTab owner,
			Graphics g,
			C1DockingTabPage page,
			int idx,
			int hotPage)
		{
			Rectangle rb = page.TabRect;
			
			// Zero-size tabs are not drawn.
			if (rb.Width < 1 || rb.Height < 1)
				return;

			int part = 1, state = 1;

			// The hot tab takes a different state number.
			if (idx == hotPage)
				state = 2;

			switch (owner.Alignment) 
			{
				// Shrinks by one pixel on the outer side, away from the page, so non-selected tabs
				// look lower than the selected one. Top and Left also move the origin by one
				// pixel.
				case TabAlignment.Top: 		
					rb.Height -= 1;
					rb.Y += 1;
				break;
				case TabAlignment.Left: 	
					rb.Width -= 1;
					rb.X += 1; 
				break;
				case TabAlignment.Bottom: 	
					rb.Height -= 1;
				break;
				case TabAlignment.Right: 	
					rb.Width -= 1;
				break;
			}

			DrawWinXPTab(g, rb, part, state, owner.Alignment);
		}

		/// <summary>
		/// Renders one theme tab part into rf, returning at once for an empty rectangle.
		/// </summary>
		private void DrawWinXPTab(Graphics g, Rectangle rf, int part, int state, TabAlignment al)
		{
			if (rf.Height < 1 || rf.Width < 1)
				return;

			Rectangle tr = Rectangle.Empty;
			Bitmap b = null;
			Graphics tg = null;

			switch (al) 
			{
				case TabAlignment.Top:
					_theme.DrawPartState(g, rf, part, state, _name);
				break;

				case TabAlignment.Left:
					// For side strips the bitmap is created with width and height swapped, because
					// the 90-degree rotation swaps them back. Rotate90FlipX leaves the top of the
					// themed tab facing left.
					b = new Bitmap(rf.Height, rf.Width);
					tr = new Rectangle(0, 0, rf.Height, rf.Width);
					tg = Graphics.FromImage(b);
					_theme.DrawPartState(tg, tr, part, state, _name);
					b.RotateFlip(RotateFlipType.Rotate90FlipX);
					g.DrawImage(b, rf);
				break;

				case TabAlignment.Right: 	
					b = new Bitmap(rf.Height, rf.Width);
					tr = new Rectangle(0, 0, rf.Height, rf.Width);
					tg = Graphics.FromImage(b);
					_theme.DrawPartState(tg, tr, part, state, _name);
					// A plain 90-degree clockwise rotation leaves the tab's top facing right.
					b.RotateFlip(RotateFlipType.Rotate90FlipNone);
					g.DrawImage(b, rf);
				break;

				case TabAlignment.Bottom:
					b = new Bitmap(rf.Width, rf.Height);
					tr = new Rectangle(0, 0, rf.Width, rf.Height);
					tg = Graphics.FromImage(b);
					_theme.DrawPartState(tg, tr, part, state, _name);
					// A 180-degree rotation turns the tab upside down for a bottom strip.
					b.RotateFlip(RotateFlipType.Rotate180FlipNone);
					g.DrawImage(b, rf);
				break;
			}

			// The temporary Graphics and bitmap exist only for the rotated orientations.
			if (tg != null)
				tg.Dispose();
			
			if(b != null)
				b.Dispose();
		}

		/// <summary>
		/// Moves content one pixel outward for the selected tab and one pixel toward the page for
		/// the others, matching the raised selected tab and the shrunk non-selected tabs. Example:
		/// with Top alignment, the selected tab moves up 1 and the others down 1.
		/// </summary>
		private Rectangle TabOffset(C1DockingTab Owner, Rectangle r, int idx)
		{
			Rectangle r1 = r;
			if (idx == Owner.SelectedIndex)
			{
				switch (Owner.Alignment) 
				{
					case TabAlignment.Top: 		r1.Offset(0, -1); break;
					case TabAlignment.Left: 	r1.Offset(-1, 0); break;
					case TabAlignment.Right: 	r1.Offset(+1, 0); break;
					case TabAlignment.Bottom: 	r1.Offset(0, +1); break;
				}
			}
			else
			{
				switch (Owner.Alignment) 
				{
					case TabAlignment.Top: 		r1.Offset(0, +1); break;
					case TabAlignment.Left: 	r1.Offset(+1, 0); break;
					case TabAlignment.Right: 	r1.Offset(-1,0); break;
					case TabAlignment.Bottom: 	r1.Offset(0, -1); break;
				}
			}
			return r1;
		}

		/// <summary>
		/// Text and image both pass through TabOffset so that they shift with the tab shape.
		/// </summary>
		protected override void DrawTabText(C1DockingTab owner, Graphics g, C1DockingTabPage page, Rectangle r, int idx, int hotPage)
		{
			base.DrawTabText(owner, g, page, TabOffset(owner, r, idx), idx, hotPage);
		}

		protected override void DrawTabImage(C1DockingTab owner, Graphics g, C1DockingTabPage page, Rectangle r, int idx, int hotPage)
		{
			base.DrawTabImage(owner, g, page, TabOffset(owner, r, idx), idx, hotPage);
		}

		protected override void DrawTabCaptionArea(
			C1DockingTab owner,
			Graphics g,
			C1DockingTabPage page,
			bool active)
		{
			VisualStyleDescriptor d = GetStyleDescriptorAndCheck(owner);

			// An active caption with a non-empty rectangle is filled with a brush built from the
			// active-caption system color and the owner's back color. Every other case falls back
			// to the base drawing.
			if (active && page.CaptionRect.Height > 0 && page.CaptionRect.Width > 0)
			{
				Brush b = d.CreateBrush(SystemColors.ActiveCaption, owner.BackColor, page.CaptionRect, true);
				g.FillRectangle(b, page.CaptionRect);
			}
			else
			{
				base.DrawTabCaptionArea(owner, g, page, active);
			}
		}

		public override void DrawBorders(C1DockingTab owner, Graphics g, Rectangle frame)
		{
			// Called first because the Fixed3D branch fills with BrushBack.
			CreateBrushesAndPens(owner);
			
			switch (owner.BorderStyle)
			{
				case BorderStyle.Fixed3D:
					// Right and Bottom draw the theme pane into a bitmap turned 180 degrees, which
					// is why the insets and indents swap for those alignments.
					if (owner.Alignment == TabAlignment.Right || owner.Alignment == TabAlignment.Bottom)
					{
						Bitmap b = new Bitmap(frame.Width, frame.Height);
						Rectangle tr = new Rectangle(0, 0, frame.Width, frame.Height);
						Graphics tg = Graphics.FromImage(b);
						_theme.DrawPartState(tg, tr, 9, 0, _name);
						b.RotateFlip(RotateFlipType.Rotate180FlipNone);
						g.DrawImage(b, frame);
						tg.Dispose();
						b.Dispose();
					}
					else
					{
						_theme.DrawPartState(g, frame, 9, 0, _name);
					}
					// Repaints the page area over the theme pane with the owner's back brush.
					g.FillRectangle(BrushBack, owner.DisplayRectangle);
					break;
				case BorderStyle.FixedSingle:
					// Draws a one-pixel solid black line on all four sides. Other border styles
					// draw nothing here.
					ControlPaint.DrawBorder(g, frame, 
						Color.Black, 1, ButtonBorderStyle.Solid,
						Color.Black, 1, ButtonBorderStyle.Solid,
						Color.Black, 1, ButtonBorderStyle.Solid,
						Color.Black, 1, ButtonBorderStyle.Solid
						);
					break;
			}
		}

		protected override void DrawButtonArea(C1DockingTab owner, Graphics g, C1DockingTabPage page, int idx, int hotIdx)
		{
			Rectangle r = page.TabRect;
			
			TabAlignment alignment = TabAlignment.Left;
			// Button tabs face away from the docked side: docked Top draws them as Bottom tabs,
			// Bottom as Top, Right as Left and Left as Right. Any other Dock value keeps Left.
			switch (owner.MasterDock.Dock)
			{
				case DockStyle.Top : alignment = TabAlignment.Bottom; break;
				case DockStyle.Bottom : alignment = TabAlignment.Top; break;
				case DockStyle.Right : alignment = TabAlignment.Left; break;
				case DockStyle.Left : alignment = TabAlignment.Right; break;
			}
			// Applies the same one-pixel outer shrink as for non-selected tabs.
			switch (alignment)
			{
				case TabAlignment.Top: 		
					r.Height -= 1;
					r.Y += 1;
				break;
				case TabAlignment.Left: 	
					r.Width -= 1;
					r.X += 1; 
				break;
				case TabAlignment.Bottom: 	
					r.Height -= 1;
				break;
				case TabAlignment.Right: 	
					r.Width -= 1;
				break;
			}

			// Only the selected page gets the selected part and state. Button tabs have no hot
			// state.
			int state = 1, part = 1;

			if (page == owner.SelectedTab)
			{
				state = 3; part = 5;
			}

			DrawWinXPTab(g, r, part, state, alignment);
		}
	}
}
