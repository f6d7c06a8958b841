/*
 * Paints the drop-down button of a combo in one of several looks and then draws a small filled
 * down-pointing triangle centred inside it. DrawArrowButton sends System and Native modes to
 * ControlPaint.DrawComboButton. Every other mode picks a painter from buttonPainterTable by the
 * numeric FlatModeEnum value, and that painter returns the rectangle in which the arrow is then
 * centred. ColorScheme works out its shade, light, hover and pressed colours only in Calculate,
 * which the constructor runs. If a colour field is changed later, the derived colours stay as they
 * were until Calculate is called again.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.C1List
{
	internal class ArrowButtonPainter
	{
		private static Rectangle DrawClassic(Graphics graphics, Rectangle rectangle, ButtonStateEnum state, ColorScheme colors) 
		{
			// Inactive is folded into Normal, so a disabled button gets the same background as a
			// normal one. Only the arrow colour chosen in DrawArrowButton marks it as disabled.
			if ((state & ButtonStateEnum.Inactive)!=0) state = ButtonStateEnum.Normal;
			
			// Pushed and Hover together select DimLight, either flag alone selects DimBackColor,
			// and neither selects BackColor.
			Color backColor = (state & (ButtonStateEnum.Pushed|ButtonStateEnum.Hover)) == (ButtonStateEnum.Pushed|ButtonStateEnum.Hover)? colors.DimLight:
				(state & (ButtonStateEnum.Pushed|ButtonStateEnum.Hover))!=0? colors.DimBackColor: colors.BackColor;
			// DrawRectangle outlines Width+1 by Height+1 pixels, so shrinking by one keeps the
			// frame inside the original bounds. The shrunk rectangle is also what the caller gets
			// back for placing the arrow.
			rectangle.Width--;
			rectangle.Height--;

			// Fill Background
			SolidBrush brush = new SolidBrush(backColor);
			graphics.FillRectangle(brush, rectangle);
			brush.Dispose();

			// Draw frame
			Pen pen = new Pen(colors.BorderColor);			
			graphics.DrawRectangle(pen, rectangle);
			pen.Dispose();
			return rectangle;
		}
		
		private static Rectangle DrawModern(Graphics graphics, Rectangle rectangle, ButtonStateEnum state, ColorScheme colors) 
		{
			if ((state & ButtonStateEnum.Inactive)!=0) state = ButtonStateEnum.Normal;
			// A button counts as pressed only when both Pushed and Hover are set; Pushed alone is
			// not enough.
			bool isPressed = ((state & (ButtonStateEnum.Pushed|ButtonStateEnum.Hover)) == (ButtonStateEnum.Pushed|ButtonStateEnum.Hover));

			// Fill Background
			SolidBrush brush = new SolidBrush(Color.Empty);
			rectangle.Width--;
			rectangle.Height--;
			brush.Color = colors.BackColor;
			graphics.FillRectangle(brush, rectangle);
			brush.Dispose();
			
			// Draw Frame
			if (isPressed || state==ButtonStateEnum.Normal) 
			{
				Pen shade = new Pen(colors.Shade);
				graphics.DrawRectangle(shade, rectangle);
				shade.Dispose();
			}
			else
			{
				// Modern Looking
				Pen pen = new Pen(colors.Light);
				// Light on the left and top and shade on the right and bottom gives the raised 3D
				// edge.
				graphics.DrawLine(pen, rectangle.X, rectangle.Y, rectangle.X, rectangle.Y+rectangle.Height);
				graphics.DrawLine(pen, rectangle.X, rectangle.Y, rectangle.X+rectangle.Width, rectangle.Y);
				pen.Color = colors.Shade;
				graphics.DrawLine(pen, rectangle.X+rectangle.Width, rectangle.Y, rectangle.X+rectangle.Width, rectangle.Y+rectangle.Height);
				graphics.DrawLine(pen, rectangle.X, rectangle.Y+rectangle.Height, rectangle.X+rectangle.Width, rectangle.Y+rectangle.Height);
				pen.Dispose();
			}
			return rectangle;
		}


		
		// Native Style from OS
		private static Rectangle DrawNative(Graphics graphics, Rectangle rectangle, ButtonStateEnum state, ColorScheme colors) 
		{
			// cannot draw disabled state in native
			if ((state & ButtonStateEnum.Inactive)!=0) state = ButtonStateEnum.Normal;
			// The cast keeps the numeric value, so ButtonStateEnum's bits are read directly as
			// ButtonState bits.
			ButtonState buttonState = (ButtonState)state;
			ControlPaint.DrawButton(graphics, rectangle, buttonState);
			return rectangle;
		}
		
		private static Rectangle DrawFlat(Graphics graphics, Rectangle rectangle, ButtonStateEnum state, ColorScheme colors) 
		{
			// The colours passed in are ignored, and the button is drawn the native way with a
			// default scheme.
			return DrawNative(graphics, rectangle, state, new ColorScheme());
		}
		


		#region Arrow Primitive Painting Methods

		/// <summary>
		/// Returns the largest square centred in rect. For example, 20x12 gives a side of 12, X
		/// moves right by (20-12)&gt;&gt;1 = 4, and Width becomes 12.
		/// </summary>
		private static Rectangle CalculateArrowBoundingRect(Rectangle rect)
		{
			// Calculate a square
			int dim = Math.Min(rect.Width, rect.Height);
			// When width and height are equal, the else branch runs and changes nothing.
			if (rect.Height>dim) 
			{
				rect.Y += (rect.Height - dim)>>1;
				rect.Height = dim;
			}
			else
			{
				rect.X += (rect.Width - dim)>>1;
				rect.Width	= dim;
			}
			return rect;
		}

		private static Point CalculateCentroidForArrow(Size size, int arrowWidth)
		{
			Point offset = Point.Empty;
			// The triangle is half its width plus one pixel tall, so a width of 7 gives a height
			// of 4.
			Size arrowSize = new Size(arrowWidth, (arrowWidth>>1)+1);
			// Centres the arrow's box in size. For a 16x16 square and a width of 7, the offset is
			// ((16-7)>>1, (16-4)>>1) = (4, 6).
			offset.X = (size.Width-arrowSize.Width)>>1;
			offset.Y = (size.Height-arrowSize.Height)>>1;
			return offset;
		}
		
		private static void DrawSingleArrow(Graphics graphics, int x, int y, int width, Color color)
		{
			int halfWidth = width >> 1;
			// A width of 0 or 1 gives a half width of 0, and then nothing is drawn.
			if (halfWidth<=0) return;
			
			SolidBrush brush = new SolidBrush(color);
			// The top-left and top-right corners plus a bottom tip at halfWidth form a downward
			// triangle, and the repeated first point closes it.
			Point[] points = new Point[] {new Point(x, y), new Point(x + halfWidth, y + halfWidth + 1), new Point(x + width, y), new Point(x, y)};
			GraphicsPath path = new GraphicsPath(FillMode.Winding);
			path.AddPolygon(points);
			graphics.FillPath(brush, path);
			brush.Dispose();
			path.Dispose();
		}
		#endregion

		public static void DrawArrowHead(Graphics graphics, Rectangle rect, Color color)
		{
			Rectangle rectangle = CalculateArrowBoundingRect(rect);
			// Takes about 44% of the square's side, rounds it down to an even number, then adds
			// one so the width is odd and the tip has a single centre pixel. For a side of 16:
			// (int)7.104 = 7, then 6, then 7.
			int arrowWidth = (((int)(rectangle.Width*0.444f))>>1)<<1;
			++arrowWidth;
			rectangle.Offset(CalculateCentroidForArrow(rectangle.Size, arrowWidth));
			DrawSingleArrow(graphics, rectangle.X, rectangle.Y, arrowWidth, color);
		}

		#region Generic Drawing Routines for ComboBox Buttons
		
		internal delegate Rectangle ButtonPainter(Graphics graphics, Rectangle rectangle, ButtonStateEnum state, ColorScheme colors);
		/// <summary>
		/// DrawButton indexes this table with (int)flat, so the entries must stay in FlatModeEnum's
		/// numeric order. A value outside 0..3 throws IndexOutOfRangeException.
		/// </summary>
		internal static ButtonPainter[] buttonPainterTable = new ButtonPainter[]
			{
				new ButtonPainter(DrawNative),
				new ButtonPainter(DrawClassic),
				new ButtonPainter(DrawModern),
				new ButtonPainter(DrawFlat),
			};

		internal static Rectangle DrawButton(Graphics graphics, FlatModeEnum flat, Rectangle rectangle, ButtonStateEnum state, ColorScheme colors) 
		{
			return DrawButton(graphics, rectangle, state, colors, buttonPainterTable[(int)flat]);
		}
		
		internal static Rectangle DrawButton(Graphics graphics, Rectangle rectangle, ButtonStateEnum state, ColorScheme colors, ButtonPainter buttonPainter) 
		{
			// A null painter draws nothing and returns an empty rectangle.
			if (buttonPainter==null) return Rectangle.Empty;
			return buttonPainter(graphics, rectangle, state, colors);

		}
		#endregion


		#region Arrow Button Methods
		internal static void DrawArrowButton(Graphics graphics, FlatModeEnum flat, Rectangle rectangle, ButtonStateEnum state, ColorScheme colors)
		{
			if (flat==FlatModeEnum.System ||  flat==FlatModeEnum.Native)
			{	
				ButtonState buttonState = (ButtonState)state;
				// In System and Native modes, a pushed button is drawn as Flat instead of Pushed.
				if ((state & (ButtonStateEnum.Pushed))!=0)
				{
					buttonState &= ~ButtonState.Pushed;
					buttonState |= ButtonState.Flat;
				}
				ControlPaint.DrawComboButton(graphics, rectangle, buttonState);
			}
			else
			{
				rectangle = DrawButton(graphics, flat, rectangle, state, colors);
				// Together these leave a 3-pixel margin on the left and top and a 1-pixel margin
				// on the right and bottom of the painted button.
				rectangle.Inflate(-2, -2);
				rectangle.Offset(1, 1);
				// Or-ing Fixed into both sides makes the test true whenever Pushed is set,
				// whatever Fixed is. A pushed arrow is then shifted by one more pixel.
				if ((((int)state & (int)ButtonStateEnum.Pushed) | (int)ButtonStateEnum.Fixed) == ((int)ButtonStateEnum.Pushed|(int)ButtonStateEnum.Fixed))
					rectangle.Offset(1, 1);
				Color foreColor = colors.ForeColor;

				// An inactive button draws its arrow in ControlDark instead of the scheme's
				// ForeColor.
				if ((state & ButtonStateEnum.Inactive)==ButtonStateEnum.Inactive) foreColor = SystemColors.ControlDark;

				DrawArrowHead(graphics, rectangle, foreColor);
			}
		}
		#endregion
	}
	#region Colors

	/// <summary>
	/// Clone is a MemberwiseClone. Every field is a Color struct or a float, so the copy shares
	/// nothing with the original.
	/// </summary>
	[System.Serializable]
	internal class ColorScheme : ICloneable
	{
		internal Color BackColor;
		internal Color ForeColor;
		internal Color BorderColor;
		internal Color DimBackColor;
		internal Color Shade;
		internal Color Light;
		internal Color DimLight;

		/// <summary>
		/// The default scheme uses ControlText for the text and border and Control for the
		/// background.
		/// </summary>
		internal ColorScheme() : this(SystemColors.ControlText, SystemColors.Control, SystemColors.ControlText)
		{
		}

		/// <summary>
		/// Field initializers run before the constructor body, so Calculate, called from the
		/// constructor, already sees these values.
		/// </summary>
		internal float BrightnessFactor = 0.5F;
		internal float Lighter = 1.2F;
		internal float Darker = 0.9F;

		internal ColorScheme(Color foreColor, Color backColor, Color borderColor)
		{
			ForeColor	= foreColor;
			BackColor	= backColor;
			BorderColor	= borderColor;
			Calculate();
		}

		internal virtual void Calculate()		
		{
			bool highContrast = SystemInformation.HighContrast;
			// Calculating Light an Shade colors
			if (BackColor == SystemColors.Control)
			{
				// When the background is the system Control colour, shade and light come from the
				// matching system colours rather than being derived from BackColor.
				Shade = System.Drawing.SystemColors.ControlDark;
				Light = System.Drawing.SystemColors.ControlLightLight;
			}
			else if(!highContrast)
			{
				Shade = ControlPaint.Dark(BackColor);
				Light = ControlPaint.LightLight(BackColor);
			}
			else
			{
				Shade = ControlPaint.Dark(BackColor);
				Light = ControlPaint.LightLight(BackColor);
			}
			
			// Calculate Hover Color
			float percentage = Darker;
			// A dark background (brightness below 0.5) is scaled up by 1.2 and any other is scaled
			// by 0.9. For example, a red value of 200 becomes 180.
			if (BackColor.GetBrightness()<BrightnessFactor) percentage = Lighter;
			// Color.FromArgb with three components gives a fully opaque colour.
			DimBackColor = Color.FromArgb(Adjust255(percentage, BackColor.R), Adjust255(percentage, BackColor.G), Adjust255(percentage, BackColor.B));

			// Calculate Pressed Color
			percentage = Darker;
			if (Light.GetBrightness()<BrightnessFactor) percentage = Lighter;
			DimLight = Color.FromArgb(Adjust255(percentage, Light.R), Adjust255(percentage, Light.G), Adjust255(percentage, Light.B));

			// This runs after DimLight has been taken from the original Light. Only in
			// high-contrast mode on a Control background is Light then replaced by it.
			if (highContrast && BackColor == SystemColors.Control)
				Light = DimLight;
		}
		
		protected virtual int Adjust255(float percentage, int value) 
		{ 
			// The cast truncates, and results above 255 are capped. For example, 230 * 1.2 = 276
			// becomes 255, and 201 * 0.9 = 180.9 becomes 180.
			int result = (int)(percentage*value); 
			return result > 255? 255: result;
		}
		
		public object Clone() 
		{ 
			return this.MemberwiseClone(); 
		}
	}
	
	#endregion
}
