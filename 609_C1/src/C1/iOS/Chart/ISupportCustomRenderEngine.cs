using System.ComponentModel;
using C1.iOS.Core;

namespace C1.iOS.Chart
{
	/// <summary>
	/// Represents an object that supports using a custom rendering engine into the chart.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface ISupportCustomRenderEngine
	{
		/// <summary>
		/// Attaches a custom rendering engine.
		/// </summary>
		void Attach(ICustomRenderEngine engine);

		/// <summary>
		/// Renders the <b>FlexChart</b>.
		/// </summary>
		/// <param name="engine">The rendering engine.</param>
		/// <param name="w">The width of the space used for rendering.</param>
		/// <param name="h">The height of the space used for rendering.</param>
		void Render(IRenderEngine engine, int w, int h);

		/// <summary>
		/// Detaches a custom rendering engine.
		/// </summary>
		void Detach();
	}
}
