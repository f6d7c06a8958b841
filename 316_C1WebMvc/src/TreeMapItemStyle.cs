using System.Drawing;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents options for the specific item in the tree map.
	/// </summary>
	public class TreeMapItemStyle
	{
		/// <summary>
		/// Gets or sets the color of the title area of the parent item containing the specific item.
		/// </summary>
		public Color TitleColor { get; set; }

		/// <summary>
		/// Gets or sets the color corresponding to the maximum value.
		/// </summary>
		public Color MaxColor { get; set; }

		/// <summary>
		/// Gets or sets the color corresponding to the minimum value.
		/// </summary>
		public Color MinColor { get; set; }
	}
}
