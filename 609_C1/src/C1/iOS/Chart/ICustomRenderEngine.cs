using System.ComponentModel;
using System.Linq;
using C1.iOS.Core;

using CoreGraphics;

namespace C1.iOS.Chart
{
	/// <summary>
	/// Represents a rendering engine that uses custom rendering technologies which are not supported by <see cref="RenderMode.Direct2D"/>
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface ICustomRenderEngine : IRenderEngine
	{
		/// <summary>
		/// Attaches the custom rendering engine to the chart.
		/// </summary>
		void Attach(IChart chart);

		/// <summary>
		/// Detaches the custom rendering engine from the chart.
		/// </summary>
		void Detach();
	}
}
