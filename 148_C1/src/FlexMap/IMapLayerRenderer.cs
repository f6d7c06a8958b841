/*
 * A disposable layer renderer that draws through an IMapDevice and can force a full repaint.
 */
using System;

namespace C1.FlexMap
{
	internal interface IMapLayerRenderer : IDisposable
	{
		void Render(IMapDevice device);

		void SetFullRepaint();
	}
}
