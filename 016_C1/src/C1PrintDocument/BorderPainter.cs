namespace C1.C1PrintDocument
{
	using System;
	using System.Drawing;

	/// <summary>
	/// Base class for the different check types.
	/// </summary>
	internal abstract class BorderPainter
	{
		/// <summary>
		/// Returns the drawing size for this type of check.
		/// </summary>
		/// <returns>Returns the drawing size excluding an outside border of 1.</returns>
		protected abstract Size GetBaseSize();
		/// <summary>
		/// Draws the basic shape of the check.
		/// </summary>
		/// <param name="g">Drawing area.</param>
		/// <param name="rc">Drawing rectangle including an outside border of 1.</param>
		/// <param name="color">Drawing color.</param>
		/// <param name="zoom">Zoom (and scaling) factor to apply.</param>
		protected abstract void PaintBorder(Graphics g, Rectangle rc, Color color, float zoom);
		/// <summary>
		/// Draws the lines around the area the check occupies.
		/// </summary>
		/// <param name="g">Drawing area.</param>
		/// <param name="rc">Drawing rectangle.</param>
		/// <param name="color">Drawing color.</param>
		/// <param name="zoom">Zoom (and scaling) factor to apply.</param>
		public void PaintScaled(Graphics g, Rectangle rc, Color color, float zoom)
		{
			// Below a zoom of 0.7 the mark is too small for its detailed shape, so the whole
			// rectangle is filled with the color instead of calling PaintBorder.
			if( zoom < .7f )
			{
				using( Brush brush = new SolidBrush(color) )
				{
					g.FillRectangle(brush, rc);
				}
			}
			else
			{
				// Subclasses draw the shape in unzoomed base units and multiply each coordinate by
				// zoom themselves.
				PaintBorder(g, rc, color, zoom);
			}
		}

		#region constants
		// none, default and disabled flags.
		internal const uint None			= 4;
		/// <summary>
		/// Flags are bit values and are tested with a bitwise AND, so several can be set at once.
		/// </summary>
		private const uint Default			= 2;
		internal const uint Disabled		= 1;
		#endregion

		/// <summary>
		/// Virtual draw method draws the shape within the given rectangle using the given colors.
		/// </summary>
		/// <param name="g">Drawing area.</param>
		/// <param name="rc">Drawing rectangle.</param>
		/// <param name="fore">Fore color.</param>
		/// <param name="back">Back color.</param>
		/// <param name="flags">Drawing flags, some can be combined, others are mutual exclusive.</param>
		public virtual void PaintColored(
			Graphics g,
			Rectangle rc,
			Color fore,
			Color back,
			uint flags)
		{
			Color colorFore;
			Color colorBack;

			// The Default flag takes precedence over the passed fore and back colors for the inner
			// fill and the outline.
			if( (flags & Default) != 0 ) // default check colors?
			{
				colorFore	= Color.FromKnownColor(KnownColor.ControlLightLight);
				colorBack	= Color.FromKnownColor(KnownColor.Control);
			}
			else
			{
				colorFore	= fore;		// otherwise use the colors passed in
				// The outline color is taken only when the Disabled flag is set; otherwise
				// colorBack stays Color.Empty and no outline is drawn.
				if( (flags & Disabled) != 0 )
				{
					colorBack	= back;	// also if it has a back color
				}
				else
				{
					colorBack	= Color.Empty;
				}
			}

			// None is checked after the other flags, so it overrides the fore color even when
			// Default is also set.
			if( (flags & None) != 0 )	// want an empty check?
			{
				colorFore	= Color.FromKnownColor(KnownColor.Control);
			}

			// draw the basic mark
			using( Brush br = new SolidBrush(back) )
			{
				// This first fill uses the back parameter, not colorBack, so the outer frame
				// always gets the caller's back color.
				g.FillRectangle(br, rc);
			}
			// calculate zoom, increase the area and subtract 1 for the boundings blank space(s)
			Size size = GetPaddedSize();
			// The smaller of the two ratios is used so the padded shape fits both ways. For
			// example, a 20x13 rectangle and a padded size of 10x10 give a zoom of min(2.0, 1.3),
			// which is 1.3.
			float fZoom = Math.Min((float)rc.Width/(float)size.Width, (float)rc.Height/(float)size.Height);
			// fitting zoom changes the aspect ratio, we just need to fill up the free space 
			//  we have in the rectangle given.
			rc.Inflate
				(Math.Min(-1, (int)Math.Round(-1 * fZoom)),
				 Math.Min(-1, (int)Math.Round(-1 * fZoom)));
			// fill the basic mark with the fore color
			using( Brush brFore = new SolidBrush(colorFore) )
			{
				g.FillRectangle(brFore, rc);
			}
			// draw the boundings if there are colors
			if( colorBack != Color.Empty )
			{
				// The rectangle that was shrunk, not the original one, is passed on, so the
				// shape's origin lies inside the padding.
				PaintScaled(g, rc, colorBack, fZoom);
			}
		}

		/// <summary>
		/// Get the drawing size for this type of check. The rectangle will have
		/// an outside border of 1.
		/// </summary>
		/// <returns>Returns the drawing size including an outside border of 1.</returns>
		public Size GetPaddedSize()
		{
			Size size = GetBaseSize();

			// The result must match the padding that PaintColored inflates away, or the zoom and
			// the shape will not line up.
			size.Width	+= 2; // add 1 on each side for the boundings blank space
			size.Height	+= 2; // add 1 on each side for the boundings blank space

			return size;
		}

		/// <summary>
		/// Given a rectangle it calculates a rectangle according to given alignment.
		/// It also calculates a new rectangle for the sub drawing area.
		/// </summary>
		/// <param name="rcInput">input rectangle, resembles the space to draw in</param>
		/// <param name="alignPicture">picture alignment within the space to draw in</param>
		/// <param name="alignCheck">check alignment within the new space (picture)</param>
		/// <param name="viewbox">viewbox (size of the actual check) to work with</param>
		/// <param name="rcFormat">
		/// this is an out parameter that returns the drawing space (rectangle) for the check
		/// </param>
		/// <param name="rcText">this is an out parameter that returns the remaining space for text</param>
		/// <param name="format">
		/// this parameter will be adjusted to the check alignment
		/// </param>
		public virtual void LayoutContent(
			Rectangle rcInput,
			ContentAlignment alignPicture,
			ContentAlignment alignCheck,
			Size viewbox,
			out Rectangle rcFormat,
			out Rectangle rcText,
			ref StringFormat format)
		{
			// Reserved amounts move the text rectangle's origin past the check. Extend amounts
			// only cut from its far edge.
			int checkWidthReserved = 0;
			int checkHeightReserved = 0;
			int checkWidthExtend = 0;
			int checkHeightExtend = 0;

			rcFormat = Rectangle.Empty;
			rcFormat.Width	= viewbox.Width;
			rcFormat.Height = viewbox.Height;
			switch( alignPicture )
			{
				case ContentAlignment.TopLeft:
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.BottomLeft:
					rcFormat.X	=  rcInput.X;
					// A check on the left reserves its width, so the text starts to the right of
					// it.
					checkWidthReserved = viewbox.Width;
					break;

				case ContentAlignment.TopCenter:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.BottomCenter:
					// Integer division drops odd pixels. For example, a width of 25 with a viewbox
					// of 10 gives an offset of 7.
					rcFormat.X	=  rcInput.X + (rcInput.Width - viewbox.Width)/2;
					break;

				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					rcFormat.X	= rcInput.Right - viewbox.Width;
					checkWidthExtend = viewbox.Width;
					break;
			}

			switch( alignPicture )
			{
				case ContentAlignment.TopLeft:
				case ContentAlignment.TopCenter:
				case ContentAlignment.TopRight:
					rcFormat.Y	=  rcInput.Y;
					// Only TopCenter reserves height. TopLeft and TopRight already took their
					// space horizontally, so text keeps the full height beside the check.
					if( alignPicture == ContentAlignment.TopCenter )
					{
						checkHeightReserved = viewbox.Height;
					}
					break;

				case ContentAlignment.MiddleLeft:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.MiddleRight:
					rcFormat.Y	= rcInput.Y + (rcInput.Height - viewbox.Height)/2;
					break;

				case ContentAlignment.BottomLeft:
				case ContentAlignment.BottomCenter:
				case ContentAlignment.BottomRight:
					rcFormat.Y	= rcInput.Bottom - viewbox.Height;
					// Only BottomCenter gives up height at the bottom, which mirrors the TopCenter
					// case.
					if( alignPicture == ContentAlignment.BottomCenter )
					{
						checkHeightExtend = viewbox.Height;
					}
					break;
			}

			// A centered check with MiddleCenter reserves nothing, so the text rectangle overlaps
			// the check.
			rcText = rcInput;
			rcText.X		+= checkWidthReserved;
			rcText.Y		+= checkHeightReserved;
			rcText.Width	-= checkWidthReserved + checkWidthExtend;
			rcText.Height	-= checkHeightReserved + checkHeightExtend;

			// Vertical text alignment comes from alignCheck, not alignPicture. The format passed
			// in by ref is changed in place.
			switch( alignCheck )
			{
				case ContentAlignment.TopLeft:
				case ContentAlignment.TopCenter:
				case ContentAlignment.TopRight:
					format.LineAlignment = StringAlignment.Near;
					break;

				case ContentAlignment.MiddleLeft:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.MiddleRight:
					format.LineAlignment = StringAlignment.Center;
					break;

				case ContentAlignment.BottomLeft:
				case ContentAlignment.BottomCenter:
				case ContentAlignment.BottomRight:
					format.LineAlignment = StringAlignment.Far;
					break;
			}

			switch( alignCheck )
			{
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.BottomCenter:
				case ContentAlignment.TopCenter:
					format.Alignment = StringAlignment.Center;
					break;
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.BottomLeft:
				case ContentAlignment.TopLeft:
					format.Alignment = StringAlignment.Near;
					break;
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
				case ContentAlignment.TopRight:
					format.Alignment = StringAlignment.Far;
					break;
			}
		}
	}
}
