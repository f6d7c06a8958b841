using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Is a basic class for information about polygon (wedge) of chart
	/// </summary>
	internal class PieSegment
	{
		internal void SetColor(Color clr)
		{
			if(m_Brush != null)
			{
				m_Brush.Color = clr;
			}
		}
		internal void RestoreColor()
		{
			if(m_Brush != null)
			{
				m_Brush.Color = originalColor;
			}
		}

		//original values
		internal float startAngle;
		internal float sweepAngle;
		//rect - size of a group
		//in non 3D mode - just size of the rect
		//on 3D - size of Front polygon
		internal Rectangle bounds ;
		//rectangle of Bar
		internal RectangleF boundsF;
		
		//actual Pen - used for drawing of border
		internal Pen borderPen;
		//actual Brush - used for drawing of fill
		internal Brush fillBrush;
		private SolidBrush m_Brush;
		internal Color originalColor = Color.Empty;

		//group number
		internal int groupIndex;
		internal int index;
		internal int seriesIndex;

		internal bool isTranslucent = false;

		private double Coeff;

		private double SinStart;
		private double SinEnd;
		
		internal PieSegment(int ptIndex, int groupIndex, Pen pen, Brush brush, Rectangle groupRect , float angle, float relSweep, int sIndex)
		{
			seriesIndex = ptIndex;
			this.groupIndex = groupIndex;
			borderPen = pen;
			fillBrush = brush;
			m_Brush = null;
			//obtaining a color - need to hit test more correctly
			//but now - just to shade a color on mouse over
			if(fillBrush is SolidBrush)
			{
				m_Brush = (SolidBrush)fillBrush;
				originalColor = m_Brush.Color;
				// Any non-opaque color marks the slice translucent. Other brush types stay opaque.
				isTranslucent = originalColor.A < 255;
			}
			else if(fillBrush is HatchBrush)
			{
				HatchBrush hBrush = (HatchBrush)brush;
				isTranslucent = hBrush.BackgroundColor.A < 255 || hBrush.ForegroundColor.A < 255;
			}
			else if(fillBrush is LinearGradientBrush)
			{
				LinearGradientBrush lBrush = (LinearGradientBrush)brush;
				isTranslucent = lBrush.LinearColors[0].A < 255 || lBrush.LinearColors[1].A < 255;
			}
			startAngle = angle;
			sweepAngle = relSweep;
			
			bounds = groupRect;
			
			index = sIndex;
			
			Coeff = 0;
			// Makes the sweep positive and the start non-negative. End can then pass 360, so the
			// 450 and 630 checks catch the 90 and 270 degree marks on the second turn.
			if(sweepAngle < 0)
			{
				startAngle += sweepAngle;
				sweepAngle = -sweepAngle;
			}
			while(startAngle < 0)
			{
				startAngle += 360;
			}
			float End = startAngle + sweepAngle;
			
			if(startAngle <= 270 && End >= 270)
			{
				Coeff = -1;
			}
			if(startAngle <= 630 && End >= 630)
			{
				Coeff = -1;
			}
			if(startAngle <= 90 && End >= 90)
			{
				Coeff = 1;
			}
			if(startAngle <= 450 && End >= 450)
			{
				Coeff = 1;
			}
			// Coeff is +1 if the slice covers 90 degrees and -1 if it covers 270; 90 is tested
			// last, so it wins when both are covered. Otherwise Coeff is the sine of the middle
			// angle.
			if(Coeff == 0)
			{
				double angle2 = startAngle + sweepAngle / 2;
				Coeff = (float)Math.Sin(angle2 * ChartPainter.DEG2RAD);
			}

			SinStart = (float)Math.Sin(startAngle * ChartPainter.DEG2RAD);
			SinEnd = (float)Math.Sin(End * ChartPainter.DEG2RAD);
		}

		//gets point on rectangle by angle
		public static PointF GetPointOnEllipse(RectangleF rect, float angle)
		{
			float RectA = (float)rect.Width / 2;
			float RectB = (float)rect.Height / 2;
			float Angle = (float)(angle * ChartPainter.DEG2RAD);
			// Turns the angle into the ellipse's parametric angle. The quadrant fix is needed
			// because atan returns only −90 to 90 degrees.
			double tmpClr = (double)Math.Atan((RectA / RectB) * Math.Tan((double)Angle));
			if(Angle > Math.PI / 2 && Angle <= Math.PI * 3 / 2)
			{
				tmpClr += Math.PI;
			}
			PointF pCenter = new PointF((float)rect.X + RectA, (float)rect.Y + RectB);
			PointF pResult = new PointF(pCenter.X + RectA * (float)Math.Cos(tmpClr), pCenter.Y + RectB * (float)Math.Sin(tmpClr));
			return pResult;
		}
	}
}
