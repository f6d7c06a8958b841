/*
 * Defines the pieces drawn for a link: one-pixel dots, straight lines and arrow heads. Each piece
 * is tied to a Predecessor and placed by pixel offsets that Draw adds to the origin it receives.
 * Dots and lines darken their color through GanttHelpers.DarkenColor at construction. Arrows keep
 * the given color and tint an arrow bitmap from GanttResources with it. Each Draw creates and
 * disposes its own pen, brush or bitmaps.
 */
using System.Drawing;

namespace C1.Win.RenvaLin
{
    /// <summary>
    /// Stores the start offset, the color and the Predecessor given at construction; subclasses
    /// decide what to draw at that point.
    /// </summary>
    internal abstract class LinkElement
    {
        #region Variables and Properties

        private int offsetX;
        private int offsetY;
        private Color color;
        private Predecessor predecessor;

        /// <summary>
        /// These are plain accessors over the fields. Changing a value recomputes nothing; the next
        /// Draw simply uses the new value.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public Predecessor GetPredecessor()
        {
            return this.predecessor;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal int GetOffsetX()
        {
            return this.offsetX;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal void SetOffsetX(int value)
        {
            this.offsetX = value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal int GetOffsetY()
        {
            return this.offsetY;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal void SetOffsetY(int value)
        {
            this.offsetY = value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal Color GetColor()
        {
            return this.color;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal void SetColor(Color value)
        {
            this.color = value;
        }
        #endregion

        #region Constructor and Members
        internal LinkElement(Predecessor predecessor, int offsetX, int offsetY)
        {
            this.offsetX = offsetX;
            this.offsetY = offsetY;
            this.predecessor = predecessor;
        }

        internal abstract void Draw(Graphics graphics, Point origin);
        #endregion

    }

    internal class LinkDot : LinkElement
    {
        internal LinkDot(Predecessor predecessor, Color color, int offsetX, int offsetY) : base(predecessor, offsetX, offsetY)
		{
			// The color is darkened once here, so GetColor returns the darkened value, while a
			// later SetColor stores its argument as it is.
			this.SetColor(GanttHelpers.DarkenColor(color));
		}

		internal override void Draw(Graphics graphics, Point origin)
		{
			SolidBrush brush = new SolidBrush(this.GetColor()); 
			// A 1-by-1 rectangle fills exactly the pixel at origin plus offset.
			graphics.FillRectangle(brush, origin.X + this.GetOffsetX(), origin.Y + this.GetOffsetY(), 1, 1);
			brush.Dispose();
		}
	}

	
	internal class LinkLine : LinkElement
	{
		private int endX;
		private int endY;

        #region Variables and Properties
        [System.Runtime.CompilerServices.SpecialName]
        internal int GetEndX()
        {
            return endX;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal void SetEndX(int value)
        {
            this.endX = value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal int GetEndY()
        {
            return this.endY;
        }
		
        [System.Runtime.CompilerServices.SpecialName]
        internal void SetEndY(int value)
        {
            this.endY = value;
        }
        #endregion

        internal LinkLine(Predecessor predecessor, Color color, int offsetX, int offsetY, int endX, int endY) : base(predecessor, offsetX, offsetY)
		{
			base.SetColor(GanttHelpers.DarkenColor(color));
			this.endX = endX;
			this.endY = endY;
		}

		internal override void Draw(Graphics graphics, Point origin)
		{
			Pen pen = new Pen(this.GetColor()); 
			// Both ends are offsets from the same origin, so moving the origin shifts the whole
			// line.
			graphics.DrawLine(pen, origin.X + this.GetOffsetX(), origin.Y + this.GetOffsetY(), origin.X + this.GetEndX(), origin.Y + this.GetEndY());
			pen.Dispose();
		}
	}

	
	internal class LinkArrow : LinkElement
	{
		private ArrowPosition arrowPosition;

        #region Variables and Properties

        [System.Runtime.CompilerServices.SpecialName]
        internal ArrowPosition GetArrowPosition()
        {
            return this.arrowPosition;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal void SetArrowPosition(ArrowPosition value)
        {
            this.arrowPosition = value;
        }
        #endregion

        internal LinkArrow(Predecessor predecessor, Color color, int offsetX, int offsetY, ArrowPosition arrowPosition) : base(predecessor, offsetX, offsetY)
		{
			this.arrowPosition = arrowPosition;
			base.SetColor(color);
		}

		/// <summary>
		/// The offset point is the anchor, and each case shifts the bitmap so it lies on one side
		/// of that point. Example: for Down with an arrow 7 wide and 4 high, a point at (100, 50)
		/// gives a bitmap drawn at (97, 46), centered horizontally and ending at the point.
		/// </summary>
		internal override void Draw(Graphics graphics, Point origin)
		{
			Bitmap bitmap = null; 
			int x = origin.X + this.GetOffsetX();
			int y = origin.Y + this.GetOffsetY();
			int width = 0;
			int height = 0;

			switch (this.arrowPosition)
			{
				case ArrowPosition.Down:
					bitmap = GanttResources.LinkArrowDownImage;
					width = GanttResources.LinkArrowWidth;
					height = GanttResources.LinkArrowHeight;
					x -= width >> 1;
					y -= height;
					break;

				case ArrowPosition.Up:
					bitmap = GanttResources.LinkArrowUpImage;
					width = GanttResources.LinkArrowWidth;
					height = GanttResources.LinkArrowHeight;
					x -= width >> 1;
					break;

				case ArrowPosition.Right:
					bitmap = GanttResources.LinkArrowRightImage;
					// Horizontal arrows swap width and height, so the same arrow dimensions apply
					// turned sideways.
					width = GanttResources.LinkArrowHeight;
					height = GanttResources.LinkArrowWidth;
					y -= height >> 1;
					x -= width;
					break;

				case ArrowPosition.Left:
					bitmap = GanttResources.LinkArrowLeftImage;
					width = GanttResources.LinkArrowHeight;
					height = GanttResources.LinkArrowWidth;
					y -= height >> 1;
					break;
			}

			// The arrow image is drawn over a background filled with the link color. The result
			// goes with the source image to GanttHelpers.ReplaceMagentaKey before it is drawn. The
			// temporary Graphics and bitmap are disposed on every call.
			Bitmap tinted = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb); 
			Graphics imageGraphics = Graphics.FromImage(tinted); 
		
			imageGraphics.Clear(this.GetColor());
			imageGraphics.DrawImage(bitmap, 0, 0);
			imageGraphics.Dispose();
			GanttHelpers.ReplaceMagentaKey(tinted, bitmap);
			graphics.DrawImage(tinted, x, y);
			tinted.Dispose();
		}
	}

	
	/// <summary>
	/// Adds nothing to LinkLine; it is a separate type that is built and drawn the same way.
	/// </summary>
	internal class LinkSimpleLine : LinkLine
	{
		internal LinkSimpleLine(Predecessor predecessor, Color color, int offsetX, int offsetY, int endX, int endY) 
            : base(predecessor, color, offsetX, offsetY, endX, endY)
		{
		}
	}
}
