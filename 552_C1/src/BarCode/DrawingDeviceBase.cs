using System;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml.Media;

namespace C1.BarCode
{
    abstract class DrawingDeviceBase : IDisposable
    {
        protected const float TwipsPerInch = 1440;
        private readonly double _angle;

        protected DrawingDeviceBase(BarCodeDirection direction, Rect bounds)
        {
            // Only the angle is kept. The scaleX worked out here is thrown away, because the
            // transform is always built with scale 1: the control hands over bounds already
            // turned (C1BarCode.Rotate), which the rotation alone fits to the control.
            GetAngleAndScaleX(direction, bounds, out _angle, out var scaleX);
            Transform = GetTransform(bounds, _angle, 1);
        }

        protected Transform Transform { get; private set; }

        protected double Angle => _angle;

        /// <summary>
        /// The rectangle's two corners are passed through the device transform and then
        /// normalized into a min/max box.
        /// </summary>
        internal Rect RotateRectangle(Rect bounds)
        {
            var corners = new[] {
                Transform.TransformPoint(new Point(bounds.X, bounds.Y)),
                Transform.TransformPoint(new Point(bounds.Right, bounds.Bottom))
            };
            var pmin = new Point(Math.Min(corners[0].X, corners[1].X), Math.Min(corners[0].Y, corners[1].Y));
            var pmax = new Point(Math.Max(corners[0].X, corners[1].X), Math.Max(corners[0].Y, corners[1].Y));
            bounds = new Rect(pmin, new Size(pmax.X - pmin.X, pmax.Y - pmin.Y));
            return bounds;
        }

        private void GetAngleAndScaleX(BarCodeDirection direction, Rect bounds, out double angle, out double scaleX)
        {
            angle = 0;
            scaleX = 1;
            switch (direction)
            {
                case BarCodeDirection.TopToBottom:
                    angle = 90;
                    // For vertical directions, the height-to-width ratio is used so the swapped
                    // axes fill the same bounds.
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

        private Transform GetTransform(Rect bounds, double angle, double scaleX)
        {
            var center = new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
            var gp = new TransformGroup();
            // Scaling is added only together with a rotation. Rotation is about the centre of
            // bounds, so a 0-degree direction yields an empty group.
            if (angle != 0)
            {
                gp.Children.Add(new RotateTransform { Angle = angle, CenterX = center.X, CenterY = center.Y });
                if (scaleX != 1)
                    gp.Children.Add(new ScaleTransform { ScaleX = scaleX, ScaleY = 1 / scaleX });
            }
            return gp;
        }

        public virtual void Dispose()
        {
            Transform = null;
        }
    }
}
