using System.Windows.Forms;
using DorviRo;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart
{
	/// <summary>
	/// Represents a custom render node event.
	/// </summary>
	public class RenderNodeEventArgs : RenderEventArgs
	{
		/// <summary>
		/// Coordinates and size are in the render engine's units as passed by the renderer; Depth
		/// and IsTitle tell nested and title nodes apart.
		/// </summary>
		internal RenderNodeEventArgs(IRenderEngine engine, object item, double x, double y, double w, double h, int depth, bool isTitle)
			: base(engine)
		{
			this.Item = item;
			this.X = x;
			this.Y = y;
			this.Width = w;
			this.Height = h;
			this.Depth = depth;
			this.IsTitle = isTitle;
		}

		/// <summary>
		/// Gets the top left x-coordinate of the node rectangle.
		/// </summary>
		[Localization.C1Description("RenderNodeEventArgs.X", "Gets the top left x-coordinate of the node rectangle.")]
		public double X { get; private set; }

		/// <summary>
		/// Gets the top left y-coordinate of the node rectangle.
		/// </summary>
		[Localization.C1Description("RenderNodeEventArgs.Y", "Gets the top left y-coordinate of the node rectangle.")]
		public double Y { get; private set; }

		/// <summary>
		/// Gets the width of the node rectangle.
		/// </summary>
		[Localization.C1Description("RenderNodeEventArgs.Width", "Gets the width of the node rectangle.")]
		public double Width { get; private set; }

		/// <summary>
		/// Gets the height of the node rectangle.
		/// </summary>
		[Localization.C1Description("RenderNodeEventArgs.Height", "Gets the height of the node rectangle.")]
		public double Height { get; private set; }

		/// <summary>
		/// Gets the data item of the node.
		/// </summary>
		[Localization.C1Description("RenderNodeEventArgs.Item", "Gets the data item of the node.")]
		public object Item { get; private set; }

		/// <summary>
		/// Gets the depth of the node
		/// </summary>
		[Localization.C1Description("RenderNodeEventArgs.Depth", "Gets the depth of the node")]
		public int Depth { get; private set; }

		/// <summary>
		/// Gets if the node is a Title node or not
		/// </summary>
		[Localization.C1Description("RenderNodeEventArgs.IsTitle", "Gets if the node is a Title node or not")]
		public bool IsTitle { get; private set; }
	}
}
