/*
 * Wraps a device, multiplying measured sizes by the scale and dividing drawing coordinates by it,
 * so positions laid out in scaled space land back in device space. With scaleX 2, a string 10 wide
 * is reported as 20, and a fill at X 20 is drawn at X 10.
 */
using Windows.Foundation;
using Windows.UI;

namespace C1.BarCode
{
	internal sealed class ScalingDrawingDevice : IDrawingDevice
	{
		private readonly IDrawingDevice _dc;
		private readonly double _scaleX;
		private readonly double _scaleY;

		public ScalingDrawingDevice( IDrawingDevice dc, double scaleX, double scaleY )
		{
			_dc = dc;
			_scaleX = scaleX;
			_scaleY = scaleY;
		}

		public Size MeasureString( string text )
		{
			Size size = _dc.MeasureString( text );
			return new Size( size.Width * _scaleX, size.Height * _scaleY );
		}

		public void FillRectangle( Rect bounds )
		{
			// A scaleX of 0 is replaced by 1 here, so X and width pass through unchanged.
			_dc.FillRectangle( new Rect( bounds.X / ( _scaleX == 0 ? 1 : _scaleX ), bounds.Y / _scaleY, bounds.Width / ( _scaleX == 0 ? 1 : _scaleX ), bounds.Height / _scaleY ) );
		}

		public void DrawString( string text, Point point )
		{
			_dc.DrawString( text, new Point( point.X / _scaleX, point.Y / _scaleY ) );
		}

		public void DrawRectangle( Rect bounds, int strokeThickness, Color stroke )
		{
			_dc.DrawRectangle( new Rect( bounds.X / _scaleX, bounds.Y / _scaleY, bounds.Width / _scaleX, bounds.Height / _scaleY ), strokeThickness, stroke );
		}

		/// <summary>
		/// The wrapped device is not disposed here.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
