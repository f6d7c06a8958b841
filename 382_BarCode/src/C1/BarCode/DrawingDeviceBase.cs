/*
 * Builds a GDI+ matrix that turns drawing about the centre of a bounding rectangle to follow a
 * barcode direction, and maps rectangles through it. The constructor turns the direction into an
 * angle of 0, 90, 180 or 270 degrees and composes the matrix once. Derived devices then read it
 * through Transform and Angle. Dispose releases the matrix, so RotateRectangle must not run
 * afterwards.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.BarCode
{
    internal abstract class DrawingDeviceBase : IDisposable
    {
        #region Fields

        protected const float TwipsPerInch = 1440f;

        private readonly double _angle;

        #endregion Fields

        #region Constructors

        protected DrawingDeviceBase(BarCodeDirection direction, Win.Interop.Rect bounds) 
        {
            double scaleX;
            // The horizontal factor worked out here is not passed on; the matrix is composed with
            // a scale of 1.0.
            GetAngleAndScaleX( direction, bounds, out _angle, out scaleX );
            Transform = GetTransform( bounds, _angle, 1.0 );
        }

        #endregion Constructors

        #region Properties and Fields

        protected Matrix Transform { get; private set; }

        protected double Angle
        {
            get { return _angle; }
        }

        #endregion Properties and Fields

        #region Methods

        internal Win.Interop.Rect RotateRectangle( Win.Interop.Rect bounds )
        {
            // Only two opposite corners are mapped, and with quarter-turn angles their min and max
            // give the whole rotated box. With bounds (0,0,100,50) at 90 degrees the corners land
            // on (75,-25) and (25,75), giving (25,-25,50,100).
            if( !Transform.IsIdentity )
            {
                PointF[] points = new[] { bounds.Location.ToPointF(), new PointF((float)bounds.Right, (float)bounds.Bottom) };
                
                Transform.TransformPoints( points );
                Win.Interop.Point min = new Win.Interop.Point( Math.Min( points[0].X, points[1].X ), Math.Min( points[0].Y, points[1].Y ) );
                Win.Interop.Point max = new Win.Interop.Point( Math.Max( points[0].X, points[1].X ), Math.Max( points[0].Y, points[1].Y ) );
                bounds = new Win.Interop.Rect( min, new Win.Interop.Size(max.X - min.X, max.Y - min.Y) );
            }
            return bounds;
        }
        private void GetAngleAndScaleX( BarCodeDirection direction, Win.Interop.Rect bounds, out double angle, out double scaleX )
        {
            angle = 0;
            scaleX = 1.0;
            // Unknown directions fall to the default and keep angle 0 and scale 1. The vertical
            // cases divide Height by Width.
            switch( direction )
            {
                case BarCodeDirection.LeftToRight:
                default:
                    angle = 0;
                    break;
                case BarCodeDirection.TopToBottom:
                    angle = 90.0;
                    scaleX = bounds.Height / bounds.Width;
                    break;
                case BarCodeDirection.BottomToTop:
                    angle = 270.0;
                    scaleX = bounds.Height / bounds.Width;
                    break;
                case BarCodeDirection.RightToLeft:
                    angle = 180.0;
                    break;
            }
        }
        private Matrix GetTransform( Win.Interop.Rect bounds, double angle, double scaleX )
        {
            Win.Interop.Point center = new Win.Interop.Point( bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2 );
            Matrix transform = new Matrix();
            // Matrix calls prepend by default, so a point is shifted to the origin, scaled,
            // rotated and shifted back, which keeps the centre fixed.
            if( angle != 0 )
            {
                transform.Translate((float)center.X, (float)center.Y );
                transform.Rotate((float)angle);
                if( scaleX != 1.0 )
                    transform.Scale((float)scaleX, (float)(1 / scaleX));
                transform.Translate((float)(-center.X), (float)(-center.Y));
            }
            return transform;
        }
        public virtual void Dispose()
        {
            if( Transform != null )
                Transform.Dispose();
            Transform = null;
        }
        #endregion Methods
    }
}
