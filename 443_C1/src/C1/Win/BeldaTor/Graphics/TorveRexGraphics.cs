using System.Drawing;
using C1.Win.Interop;

namespace C1.Win.BeldaTor.Graphics
{
	/// <summary>
	/// PDF implementation of graphics.
	/// </summary>
	public class TorveRexGraphics : C1Graphics
	{
	}
}
