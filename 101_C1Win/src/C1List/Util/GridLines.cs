/*
 * Describes one kind of grid line by colour and style, and paints it onto a Graphics surface.
 * Setting Color or Style raises Changed, and setting Style also fixes the thickness the drawn line
 * takes up. DrawVerticalLine paints at a rectangle's left or right edge, and DrawHorizontalLine
 * paints at its bottom edge. Both choose the pen layout from Style, and the raised and inset
 * styles get their lighter second pen from CreatePens. Two instances compare equal when their
 * colour, style and thickness all match.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using C1.Win.C1List;
using C1.Util.Localization;

namespace C1.Win.C1List.Util
{
  //  GridLines
	[Localizable(true),
	TypeConverter(typeof(C1.Win.C1List.GenericTypeConverter))]
	public class GridLines
	{
		//  notifications
		#region Change notification
		internal delegate void LinesChangedHandler(object sender,EventArgs e);
		/// <summary>
		/// Raised on every Color or Style assignment, even when the new value equals the old one.
		/// </summary>
		internal event LinesChangedHandler Changed;
		private void OnChanged()
		{
			if(Changed!=null)
				Changed(this,new EventArgs());
		}
		#endregion


		// Own Properties 
		private LineStyleEnum lineStyle=LineStyleEnum.Single;

		//  default property value
		private Color color=Color.DarkGray;

		/// <summary>
		/// Kept in step with the line span the Style setter assigns: None 0, Single 1, Raised and
		/// Inset 2, Double 3, which matches a second line drawn two pixels inward.
		/// </summary>
		internal int thickness=1;

		//  constructors
		public GridLines()
		{
		}

		/// <summary>
		/// Copies the fields directly, so no Changed event fires, and handlers attached to other
		/// are not carried over to the copy.
		/// </summary>
		internal GridLines(GridLines other)
		{
			color=other.color;
			lineStyle=other.lineStyle;
			thickness=other.thickness;
		}
		//  EqualsAndComparison

		public static bool operator==(GridLines a, GridLines b)
		{
			// The same reference, including two nulls, counts as equal; otherwise the values are
			// compared.
			if(object.ReferenceEquals(a,b)) return true;
			if(object.ReferenceEquals(a,null)||object.ReferenceEquals(b,null)) return false;
			return a.Color==b.Color&&a.Style==b.Style&&a.Thickness==b.Thickness;
		}
		public static bool operator!=(GridLines a, GridLines b)
		{
			return !(a==b);
		}

		// ToString

		public override string ToString()
		{
			return "";
		}
		//  Internal properties
		#region Internal properties
		internal int Thickness
		{
			get{return thickness;}
		}

		#endregion
		//  Public properties
		#region Public properties
		[
		C1Description("Sets or retrieves the color of the line."),Localizable(true)
		]
		public Color Color
		{
			get
			{
				return color;
			}
			set
			{
				color=value;
				OnChanged();
			}
		}
		[
		C1Description("Sets or retrieves the style of the line."),Localizable(true)
		]
		public LineStyleEnum Style
		{
			get
			{
				return lineStyle;
			}
			set
			{
				lineStyle=value;
				// A style not listed below leaves thickness at its previous value.
				switch(lineStyle)
				{
					case LineStyleEnum.None:
						thickness=0;
						break;
					case LineStyleEnum.Single:
						thickness=1;
						break;
					case LineStyleEnum.Double:
						thickness=3;
						break;
					case LineStyleEnum.Raised:
						thickness=2;
						break;
					case LineStyleEnum.Inset:
						thickness=2;
						break;
				} // switch
				OnChanged();
			}
		}
		#endregion

		/// <summary>
		/// Makes the shadow colour lighter by adding 128 to each non-zero channel and capping it at
		/// 255, so (100,0,200) becomes (228,0,255); the shadow is fully opaque whatever the input
		/// alpha, and the caller must dispose both one-pixel pens.
		/// </summary>
		private void CreatePens(Color color, out System.Drawing.Pen linePen, out System.Drawing.Pen shadowPen)
		{
			int r = color.R;
			int g = color.G;
			int b = color.B;
			if (r != 0)
			{
				r = r + 128;
				if(r > 255)
					r = 255;
			}
			if (g != 0)
			{
				g = g + 128;
				if(g > 255)
					g = 255;
			}
			if (b != 0)
			{
				b = b + 128;
				if(b > 255)
					b = 255;
			}
			linePen   = new System.Drawing.Pen(color, 1.0f);
			shadowPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(r,g,b), 1.0f);
		}
		/// <summary>
		/// Draws at rect.Left when isLeft is true and otherwise at rect.Right, and steps inward for
		/// the second line of two-line styles.
		/// </summary>
		internal void DrawVerticalLine(Graphics gr, Rectangle rect, bool isLeft)
		{
			Color actualLineColor = Color;
			if (Style != LineStyleEnum.None)
			{
				int basePos = isLeft ? rect.Left : rect.Right ;
				System.Drawing.Pen linePen,shadowPen;
				switch (Style)
				{
					case LineStyleEnum.None :
						//  do nothing
						break;
					case LineStyleEnum.Single :
						System.Drawing.Pen pen = new System.Drawing.Pen(actualLineColor, 1.0f);
						gr.DrawLine(pen,basePos, rect.Top, basePos, rect.Bottom);
						pen.Dispose();
						break;
					case LineStyleEnum.Double:
						pen = new System.Drawing.Pen(actualLineColor, 1.0f);
						gr.DrawLine(pen,basePos, rect.Top, basePos, rect.Bottom);
						// The second line sits two pixels inward, leaving a one-pixel gap between
						// the two lines.
						basePos+=isLeft?2:-2;
						gr.DrawLine(pen,basePos, rect.Top, basePos, rect.Bottom);
						pen.Dispose();
						break;
					case LineStyleEnum.Raised:
						// The out arguments are swapped compared with Inset, so the outer line
						// gets the lighter pen and the inner line the base colour; Inset draws the
						// base colour outside and the lighter colour inside.
						CreatePens(gr.GetNearestColor(actualLineColor),out shadowPen,out linePen);
						gr.DrawLine(linePen,basePos, rect.Top, basePos, rect.Bottom);
						basePos+=isLeft?1:-1;
						gr.DrawLine(shadowPen,basePos, rect.Top, basePos, rect.Bottom);
						shadowPen.Dispose();
						linePen.Dispose();
						break;
					case LineStyleEnum.Inset:
						CreatePens(gr.GetNearestColor(actualLineColor),out linePen,out shadowPen);
						gr.DrawLine(linePen,basePos, rect.Top, basePos, rect.Bottom);
						basePos+=isLeft?1:-1;
						gr.DrawLine(shadowPen,basePos, rect.Top, basePos, rect.Bottom);
						shadowPen.Dispose();
						linePen.Dispose();
						break;
				}
			}
		}
		/// <summary>
		/// Always draws along rect.Bottom, and moves upward for a second line by shrinking the
		/// local copy of rect; Rectangle is a struct, so the caller's rectangle is unchanged.
		/// </summary>
		internal void DrawHorizontalLine(Graphics gr, Rectangle rect)
		{
			Color actualLineColor = Color;
			if (Style != LineStyleEnum.None)
			{
				System.Drawing.Pen linePen,shadowPen;
				System.Drawing.Pen pen;
				switch (Style)
				{
					case LineStyleEnum.None :
						//  do nothing
						break;
					case LineStyleEnum.Single :
						pen = new System.Drawing.Pen(actualLineColor, 1.0f);
						gr.DrawLine(pen,rect.Left, rect.Bottom, rect.Right, rect.Bottom);
						pen.Dispose();
						break;
					case LineStyleEnum.Double:
						pen = new System.Drawing.Pen(actualLineColor, 1.0f);
						gr.DrawLine(pen,rect.Left, rect.Bottom, rect.Right, rect.Bottom);
						rect.Height-=2;
						gr.DrawLine(pen,rect.Left, rect.Bottom, rect.Right, rect.Bottom);
						pen.Dispose();
						break;
					case LineStyleEnum.Raised:
						// The swapped out arguments put the lighter line at the bottom and the
						// base colour one pixel above it.
						CreatePens(gr.GetNearestColor(actualLineColor),out shadowPen,out linePen);
						gr.DrawLine(linePen,rect.Left, rect.Bottom, rect.Right, rect.Bottom);
						rect.Height-=1;
						gr.DrawLine(shadowPen,rect.Left, rect.Bottom, rect.Right, rect.Bottom);
						shadowPen.Dispose();
						linePen.Dispose();
						break;
					case LineStyleEnum.Inset:
						// Uses the same pen assignment as Raised but reverses the draw order, so
						// the base colour lies at the bottom with the lighter line one pixel above
						// it.
						CreatePens(gr.GetNearestColor(actualLineColor),out shadowPen,out linePen);
						gr.DrawLine(shadowPen,rect.Left, rect.Bottom, rect.Right, rect.Bottom);
						rect.Height-=1;
						gr.DrawLine(linePen,rect.Left, rect.Bottom, rect.Right, rect.Bottom);
						shadowPen.Dispose();
						linePen.Dispose();
						break;
				}
			}
		}
	}

}
