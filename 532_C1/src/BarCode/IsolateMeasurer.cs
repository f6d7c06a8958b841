/*
 * Forwards text measurement to the wrapped device and ignores every drawing call, so layout can be
 * measured without output. A null device is rejected.
 */
using System;
using Windows.Foundation;
using Windows.UI;

namespace C1.BarCode
{
	internal class IsolateMeasurer : IDrawingDevice
	{
		private readonly IDrawingDevice _device;

		public IsolateMeasurer( IDrawingDevice device )
		{
			if( device == null )
				throw new ArgumentNullException( "device" );

			_device = device;
		}

		public Size MeasureString( string text )
		{
			return _device.MeasureString( text );
		}

		public void FillRectangle( Rect bounds )
		{
		}

		public void DrawString( string text, Point point )
		{
		}

		public void DrawRectangle( Rect bounds, int strokeThickness, Color stroke )
		{
		}
	}
}
