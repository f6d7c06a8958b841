namespace C1.Web.Mvc
{
	/// <summary>
	/// Extends the C1TreeMap type to provide additional style settings specific to its display and
	/// organization of "cells" in the treemap.
	/// </summary>
	public class TreeMapItemStyle
	{
		/// <summary>
		/// Gets or sets the background color for the title header of cells in the treemap.
		/// </summary>
		public string TitleColor { get; set; }
		/// <summary>
		/// Gets or sets the background color for the largest diagonal value of cells in the treemap.
		/// </summary>
		public string MaxColor { get; set; }
		/// <summary>
		/// Gets or sets the background color for the smallest diagonal value of cells in the treemap.
		/// </summary>
		public string MinColor { get; set; }
	}
}
