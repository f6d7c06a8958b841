/*
 * Builds a rotation transform from a bar code direction and the bounds being drawn, and maps
 * rectangles through it. The constructor sets the angle and transform once; subclasses read them
 * through the Angle and Transform properties, and Dispose clears the transform. The transform is
 * built with a scale of 1, so it carries only the rotation about the centre of the bounds.
 */
using System;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml.Media;

namespace C1.BarCode
{
	internal abstract class DrawingDeviceBase : IDisposable
	{
		/// <summary>
		/// Twips per inch.
		/// </summary>
		protected const float TwipsPerInch = 1440.0f;

		private readonly double _angle;

		protected DrawingDeviceBase( BarCodeDirection direction, Rect bounds )
		{
			double scaleX;
			GetAngleAndScaleX( direction, bounds, out _angle, out scaleX );
			Transform = GetTransform( bounds, _angle, 1 );
		}

		protected Transform Transform
		{
			get;
			private set;
		}

		protected double Angle
		{
			get
			{
				return _angle;
			}
		}

		/// <summary>
		/// Only two opposite corners are transformed and then sorted with min/max, which covers the
		/// turns of 0, 90, 180 and 270 degrees made here. For example, 0,0,100,50 turned 90 degrees
		/// about (50,25) maps (0,0) to (75,-25) and (100,50) to (25,75), giving 25,-25 with size
		/// 50x100. Calling this after Dispose throws, because Transform is then null.
		/// </summary>
		internal Rect RotateRectangle( Rect bounds )
		{
			Point[] rotpos = new Point[2];
			rotpos[ 0 ].X = bounds.X;
			rotpos[ 0 ].Y = bounds.Y;
			rotpos[ 1 ].X = bounds.Right;
			rotpos[ 1 ].Y = bounds.Bottom;
			rotpos[ 0 ] = Transform.TransformPoint( rotpos[ 0 ] );
			rotpos[ 1 ] = Transform.TransformPoint( rotpos[ 1 ] );
			Point TopLeft = new Point( System.Math.Min( rotpos[ 0 ].X, rotpos[ 1 ].X ), System.Math.Min( rotpos[ 0 ].Y, rotpos[ 1 ].Y ) );
			Point BottomRight = new Point( System.Math.Max( rotpos[ 0 ].X, rotpos[ 1 ].X ), System.Math.Max( rotpos[ 0 ].Y, rotpos[ 1 ].Y ) );

			bounds = new Rect( TopLeft, new Size( BottomRight.X - TopLeft.X, BottomRight.Y - TopLeft.Y ) );

			return bounds;
		}

		/// <summary>
		/// A direction not handled by the switch keeps angle 0 and scale 1. For vertical directions
		/// the scale is Height / Width, so a 200x50 bounds gives 0.25.
		/// </summary>
		private void GetAngleAndScaleX( BarCodeDirection direction, Rect bounds, out double angle, out double scaleX )
		{
			angle = 0;
			scaleX = 1;

			switch( direction )
			{
				case BarCodeDirection.LeftToRight:
					break;
				case BarCodeDirection.TopToBottom:
					angle = 90;
					scaleX = bounds.Height / bounds.Width;
					break;
				case BarCodeDirection.BottomToTop:
					angle = 270;
					scaleX = bounds.Height / bounds.Width;
					break;
				case BarCodeDirection.RightToLeft:
					angle = 180;
					break;
			}
		}

		private Transform GetTransform( Rect bounds, double angle, double scaleX )
		{
			// 回転、拡大する場合のcenter座標
			Point ptCenter = new Point( bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2 );

			// 回転や拡大・縮小の適用
			var transformGroup = new TransformGroup( );
			// With angle 0 the group stays empty, which acts as the identity, so left-to-right
			// output is not moved.
			if( angle != 0 )
			{
				transformGroup.Children.Add( new RotateTransform { Angle = angle, CenterX = ptCenter.X, CenterY = ptCenter.Y } );

				if( scaleX != 1 )
				{
					transformGroup.Children.Add( new ScaleTransform { ScaleX = scaleX, ScaleY = 1 / scaleX } );
				}
			}

			return transformGroup;
		}

		public virtual void Dispose()
		{
			Transform = null;
		}
	}
}
