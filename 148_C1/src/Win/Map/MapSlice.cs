using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace C1.Win.Map
{
	/// <summary>
	/// Represents a description of how zoomed tiles should be partitioned in the <see cref="VirtualLayer"/>.
	/// </summary>
	[TypeConverter("C1.Win.Map.Design.MapSliceConveter, C1.Win.Map.4.Design")]
	public class MapSlice : NotifyObject
	{
		private readonly double zoom;
		private readonly int latSlices;
		private readonly int longSlices;

		/// <summary>
		/// Initializes a new instance of the <see cref="MapSlice"/> class.
		/// </summary>
		public MapSlice(double zoom, int latSlices, int longSlices)
		{
			// The values are not validated, so zero or negative division counts are accepted here.
			// The slice cannot be changed after construction, so to alter it, replace it in the
			// collection.
			this.zoom = zoom;
			this.latSlices = latSlices;
			this.longSlices = longSlices;
		}

		/// <summary>
		/// Gets the minimum zoom of this slice.
		/// </summary>
		[C1Category("Misc")]
		[C1Description("MapSlice.Zoom", "Gets the minimum zoom of this slice.")]
		public double Zoom
		{
			get { return zoom; }
		}

		/// <summary>
		/// Gets the number of latitude divisions for this slice.
		/// </summary>
		[C1Category("Misc")]
		[C1Description("MapSlice.LatSlices", "Gets the number of latitude divisions for this slice.")]
		public int LatSlices
		{
			get { return latSlices; }
		}

		/// <summary>
		/// Gets the number of longitude divisions for this slice.
		/// </summary>
		[C1Category("Misc")]
		[C1Description("MapSlice.LongSlices", "Gets the number of longitude divisions for this slice.")]
		public int LongSlices
		{
			get { return longSlices; }
		}
	}
}
