using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Resources;

namespace C1.Win.C1List
{
	/// <summary>
	///  This class encapsulates the logic to draw buttons using the specified appearance
	/// </summary>
	internal class ArrowButtonPainter {

		internal delegate Rectangle ButtonPainter( Graphics graphics, Rectangle rectangle, ButtonStateEnum state, ColorScheme colors );

		#region Private Methods

		#region Button Painters

		/// <summary>
		/// Draws a button using the flat appearance and returns a rectangle describing the drawable area
		/// </summary>
		private static Rectangle FlatButton ( Graphics graphics, Rectangle rectangle, ButtonStateEnum state, ColorScheme colors ) {
            
			// Inactive buttons are drawn the same way as Normal ones.
			if ( ( state & ButtonStateEnum.Inactive ) != 0 ) {
				state = ButtonStateEnum.Normal;
			}

			// True only when Pushed and Hover are both set; either one alone gives the dim
			// background instead.
			bool pressed = ( ( state & ButtonStateEnum.Pushed ) | ( state & ButtonStateEnum.Hover ) ) == ( ButtonStateEnum.Pushed | ButtonStateEnum.Hover );
			
			// Determine background color
			Color background = pressed ? colors.DimLight : (( state & ButtonStateEnum.Pushed ) | ( state & ButtonStateEnum.Hover )) != 0 ? colors.DimBackColor : colors.BackColor;
			
			// Correct rectangle size for border
			rectangle.Width -= 1;
			// One pixel is taken off the width and height because DrawRectangle draws its edges
			// one pixel past the fill area.
			rectangle.Height -= 1;
			
			// BackColor rectangle
			SolidBrush brush = new SolidBrush( background );
			graphics.FillRectangle( brush, rectangle );
			brush.Dispose();
			
			// Border.
			Pen p = new Pen( colors.ForeColor );
			graphics.DrawRectangle( p, rectangle );
			p.Dispose();

			return rectangle;
		}
		
		/// <summary>
		/// Draws a button using the popup appearance and returns a rectangle describing the drawable area
		/// </summary>
		private static Rectangle PopupButton ( Graphics graphics, Rectangle rectangle, ButtonStateEnum state, ColorScheme colors ) {
            
			if ( ( state & ButtonStateEnum.Inactive ) != 0 ) {
				state = ButtonStateEnum.Normal;
			}

			bool pressed = ( ( state & ButtonStateEnum.Pushed ) | ( state & ButtonStateEnum.Hover ) ) == ( ButtonStateEnum.Pushed | ButtonStateEnum.Hover );
			
			// Determine background color
			SolidBrush brush = new SolidBrush( Color.Empty );
			
			// Correct rectangle size for border
			rectangle.Width -= 1;
			rectangle.Height -= 1;
			
			// Draw button ( BackColor )
			brush.Color = colors.BackColor;
			graphics.FillRectangle( brush, rectangle );
			brush.Dispose();
			
			// Draw border
			if ( pressed || state == 0 )
			{
				Pen p = new Pen(colors.Shade);
				graphics.DrawRectangle(p, rectangle);
				p.Dispose();
			}
			else
			{
				Pen p = new Pen(colors.Light);
				graphics.DrawLine( p, rectangle.X, rectangle.Y, rectangle.X , rectangle.Y + rectangle.Height ); 
				graphics.DrawLine( p, rectangle.X, rectangle.Y, rectangle.X + rectangle.Width, rectangle.Y ); 
				p.Color = colors.Shade;
                graphics.DrawLine(p, rectangle.X + rectangle.Width , rectangle.Y, rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height);
				graphics.DrawLine( p, rectangle.X, rectangle.Y + rectangle.Height, rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height );
				p.Dispose();
			}

			return rectangle;
		}
		
		/// <summary>
		/// Draws a button using the standard appearance and returns a rectangle describing the drawable area
		/// </summary>
		private static Rectangle StandardButton ( Graphics graphics, Rectangle rectangle, ButtonStateEnum state, ColorScheme colors ) {
            
			if ( ( state & ButtonStateEnum.Inactive) != 0 ) {
				state = ButtonStateEnum.Normal;
			}
            
			// Draw the button
			ButtonState bs = (ButtonState) state;
			ControlPaint.DrawButton( graphics, rectangle, bs );
			return rectangle;
		}
		
		/// <summary>
		/// Draws a button using the system appearance and returns a rectangle describing the drawable area
		/// </summary>
		private static Rectangle SystemButton ( Graphics graphics, Rectangle rectangle, ButtonStateEnum state, ColorScheme colorData ) {
			// The given colors are ignored; a default ColorScheme of system control colors is used
			// instead.
			return StandardButton( graphics, rectangle, state, new ColorScheme() );
		}

		#endregion
		#region ToSmallerSquare
		
		/// <summary>
		/// Takes a rectangle and resizes so that it depicts a smaller square area - if possible - the result will be exactly equal to the shorter side of the original rectangle.
		/// </summary>
		/// <param name="rect"></param>
		/// <returns></returns>
		private static Rectangle ToSmallerSquare ( Rectangle rect ) {
			int size = Math.Min ( rect.Width, rect.Height );

			// The shape is centered along its longer side; for 20x12, size is 12, so X moves by 4
			// and Width becomes 12.
			if ( rect.Height > size ) {
				rect.Y += ( rect.Height - size ) >> 1;
				rect.Height = size;
			}
			else {
				rect.X += ( rect.Width - size ) >> 1;
				rect.Width = size;
			}
			return rect;
		}
		#endregion
		#region CalculateArrowPosition
		/// <summary>
		/// calculates arrow position based on desired width and height to preserve good looking arrow metrics.
		/// Size is the available rectangle, inside we will try to calculate a bounding rectangle and the
		/// adattively center this new rectangle.
		/// 
		/// This is used to remove roundoff errors that could break arrow proportions.
		/// </summary>
		/// <param name="size"></param>
		/// <returns></returns>
		
		private static Point CalculateArrowPosition ( Size size ) {
            
			Point position = Point.Empty;
			// Width is made odd: for 20, 20*0.577 = 11.54, truncated to 11, rounded down to even
			// 10, plus 1 gives 11; the height is then 11>>1 plus 1, which is 6.
			int width = ((int) (size.Width * 0.577f) >> 1 << 1) + 1;
			Size iconSize = new Size ( width, (width >> 1) + 1);
            position.X = (size.Width - iconSize.Width) >> 1;
            position.Y = (size.Height - iconSize.Height) >> 1;
			return position;
		}

		#endregion
		#region DrawArrowHead
		private static void DrawArrowHead ( Graphics graphics, int x, int y, int baseSize, Color color ) {
			int baseHalf = baseSize >> 1;
			// Nothing is drawn when the base is narrower than 2 pixels.
			if ( baseHalf <= 0 ) {
				return;
			}
            
            SolidBrush brush = new SolidBrush(color);

            Point[] points = new Point[4];

            points[0].X = x;
            points[0].Y = y;

            points[1].X = x + baseHalf;
            // The tip lies half the base below the top edge, plus one pixel, so the triangle
            // points downward.
            points[1].Y = y + baseHalf + 1;

            points[2].X = x + baseSize;
            points[2].Y = y;

            points[3].X = x;
            points[3].Y = y;
			
            GraphicsPath path = new GraphicsPath(FillMode.Winding);
            path.AddPolygon(points);
			
            graphics.FillPath(brush, path);
            brush.Dispose();
            path.Dispose();
		}
		#endregion
		#region DrawArrow
		public static void DrawArrowHead ( Graphics graphics, Rectangle rect, Color color ) {
			
			//adjust size
			Rectangle drawBounds = ToSmallerSquare( rect );
			//adjust position:
			drawBounds.Offset( CalculateArrowPosition( drawBounds.Size ) );
			// adjust to odd number to guarantee proper metrics 
			int baseSize = ((int) (drawBounds.Width * 0.577f) >> 1 << 1) + 1;
			DrawArrowHead( graphics, drawBounds.X, drawBounds.Y, baseSize, color );
		}
		#endregion
		#endregion

		#region Static Public Methods

		/// <summary>
		/// Indexed by (int)FlatModeEnum, so the order must stay in step with that enum's values.
		/// </summary>
		internal static ButtonPainter[] buttonPainterTable = new ButtonPainter[]{
                                                 new ButtonPainter( StandardButton ),
                                                 new ButtonPainter( FlatButton ),
                                                 new ButtonPainter( PopupButton ),
                                                 new ButtonPainter( SystemButton)
                                             };
		/// <summary>
		/// Draws a button using the specified graphics and params
		/// </summary>
		/// <param name="graphics">Graphics object used to perform the paint operation</param>
		/// <param name="flat">FlatModeEnum value selecting the button appearance</param>
		/// <param name="rectangle">Rectangle object specifying the painting area</param>
		/// <param name="state">ButtonStateEnum value describing a button's state</param>
		/// <param name="colors">ColorScheme used to draw the button</param>
		/// <returns>Rectangle specifying the painting area of the button</returns>
		internal static Rectangle DrawButton ( Graphics graphics, FlatModeEnum flat, Rectangle rectangle, ButtonStateEnum state, ColorScheme colors ) {
            
			return DrawButton ( graphics, rectangle, state, colors, buttonPainterTable[(int) flat] );
		}
		
		/// <summary>
		/// Draws a button using the specified graphics and params
		/// </summary>
		/// <param name="graphics">Graphics object used to perform the paint operation</param>
		/// <param name="rectangle">Rectangle object specifying the painting area</param>
		/// <param name="state">ButtonStateEnum value describing a button's state</param>
		/// <param name="colors">ColorScheme used to draw the button</param>
		/// <param name="buttonPainter">ButtonPainter delegate to use to draw the button</param>
		internal static Rectangle DrawButton ( Graphics graphics, 
							Rectangle rectangle, 
							ButtonStateEnum state, 
							ColorScheme colors, 
							ButtonPainter buttonPainter ) {
			// A null painter draws nothing and returns Rectangle.Empty.
			if ( buttonPainter == null )
				return Rectangle.Empty;
				
			return buttonPainter( graphics, rectangle, state, colors);
		}


		internal static void DrawArrowButton(Graphics graphics, FlatModeEnum flat, Rectangle rectangle, ButtonStateEnum state, ColorScheme colors)
		{
			// Standard and System looks use the native combo button; a pushed state is drawn as
			// Flat instead of Pushed.
			if (flat == FlatModeEnum.Standard || flat == FlatModeEnum.System)
			{
				ButtonState bs = (ButtonState) state;
				if (((int) state & (int) ButtonStateEnum.Pushed) != 0)				
				{
					bs &= (ButtonState) ~((int) ButtonStateEnum.Pushed);
					bs |= ButtonState.Flat;
				}
				ControlPaint.DrawComboButton(graphics, rectangle, bs);
				return;
			}
			rectangle = DrawButton( graphics, flat, rectangle, state, colors );
			// The arrow is kept 2 pixels inside the border, moved down and right by 1, and by one
			// more pixel while pushed and hovered.
			rectangle.Inflate( -2,-2 );
			rectangle.Offset( 1,1 );
			if ( ( ( int)state & ( int)ButtonStateEnum.Pushed | ( int)ButtonStateEnum.Hover ) == ( int)( ButtonStateEnum.Pushed | ButtonStateEnum.Hover ) )
				rectangle.Offset(1,1);
			Color color = colors.ForeColor;
			if ((state & ButtonStateEnum.Inactive) == ButtonStateEnum.Inactive)
			{
				color = SystemColors.ControlDark;
			}
			DrawArrowHead( graphics, rectangle, color );
		}

		#endregion

	}

        /// <summary>
        ///  Class used to define colors of visual elements
        /// </summary>
        [Serializable]
        internal class ColorScheme: ICloneable {
                                     
                internal Color BackColor;
                internal Color ForeColor;
                internal Color DimBackColor;
                internal Color Shade;
                internal Color Light;
                internal Color DimLight;

		internal ColorScheme() : this(SystemColors.ControlText, SystemColors.Control)
		{
		}
                
                internal float BrightnessFactor = 0.5F;
                internal float Lighter = 1.2F;
                internal float Darker = 0.9F;
                
                internal ColorScheme( Color foreColor, Color backColor ) {
                        ForeColor = foreColor;
                        BackColor = backColor;
                        Calculate();
                }
                
                internal virtual void Calculate() {	
                    bool isMobileHighContrast = SystemInformation.HighContrast;
                        
                        // When the back color is the system control color, the system shade and
                        // highlight are used rather than derived ones.
                        if (BackColor == SystemColors.Control)
                        {
                            Shade = SystemColors.ControlDark;
                            Light = SystemColors.ControlLightLight;
                        }
                        else if (!isMobileHighContrast)
                        {
                            Shade = ControlPaint.Dark(BackColor);
                            Light = ControlPaint.LightLight(BackColor);
                        }
                        else
                        {
                            Shade = ControlPaint.Dark(BackColor);
                            Light = ControlPaint.LightLight(BackColor);
                        }
                        
					
                        float percentage = Darker;
			
                        // A dark back color is brightened by 1.2 and a light one darkened by 0.9;
                        // brightness below 0.5 counts as dark.
                        if ( BackColor.GetBrightness() < BrightnessFactor ) {
                                percentage = Lighter;
						}
                        

                        DimBackColor = Color.FromArgb (	Adjust255( percentage, BackColor.R ), 
                                Adjust255( percentage, BackColor.G ), 
                                Adjust255( percentage, BackColor.B ) );
                        
                        percentage = Darker;
                        if ( Light.GetBrightness() < BrightnessFactor ) {
                                percentage = Lighter;
                        }
                        DimLight = Color.FromArgb( Adjust255( percentage, Light.R ), 
                                Adjust255( percentage, Light.G ), 
                                Adjust255( percentage, Light.B ) );
                        
                        // In high contrast with the system back color, Light is replaced by its
                        // dimmed version.
                        if (isMobileHighContrast && BackColor == SystemColors.Control)
                        {
                            Light = DimLight;
                        }
                }
                
                protected virtual int Adjust255( float percentage, int value ) {
			// Results are capped at 255 so Color.FromArgb does not throw; with 1.2 and 230 the
			// result is 276, which becomes 255.
			int res = (int) (percentage * value);
			return res <= 255 ? res : 255;
                }

                public object Clone()
                {
                    // Shallow copy; Color is a value type, so the copy is independent of the
                    // original.
                    return this.MemberwiseClone();
                }
        }

}

namespace C1.Win.C1List
{
	public class NotInListEventArgs : EventArgs
	{
        private string _newEntry;
        private bool _retry;

		/// <summary>
		/// Retry and NewEntry can be changed by the handler, which allows the caller to read the
		/// handler's choice back.
		/// </summary>
		internal NotInListEventArgs(string newEntry, bool retry)
		{
			_newEntry = newEntry;
			this._retry = retry;
		}

		public string NewEntry
		{
			get { return _newEntry; }
			set { _newEntry = value; }				
		}

		public bool Retry
		{
			get { return _retry; }
			set { _retry = value; }				
		}
    }

	public class MismatchEventArgs : EventArgs
	{
		private string _newEntry;
		private bool _reposition;

		/// <summary>
		/// Reposition and NewEntry can be changed by the handler, which allows the caller to read
		/// the handler's choice back.
		/// </summary>
		internal MismatchEventArgs(string newEntry, bool reposition)
		{
			_newEntry = newEntry;
			this._reposition = reposition;
		}

		public string NewEntry
		{
			get { return _newEntry; }
			set { _newEntry = value; }				
		}

		public bool Reposition
		{
			get { return _reposition; }
			set { _reposition = value; }				
		}
	}
}
