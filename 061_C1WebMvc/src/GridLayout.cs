using System.ComponentModel;
using System.Web.Mvc;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Defines a GridLayout.
	/// </summary>
	public abstract class GridLayout : LayoutBase
	{
		private void Initialize()
		{
			// Values must agree with the DefaultValue attributes. With 100 cells and 6 spacing,
			// two adjacent cells span 206.
			CellSize = 100;
			CellSpacing = 6;
			GroupSpacing = 10;
			MaxRowsOrColumns = 6;
			Orientation = LayoutOrientation.Horizontal;
		}

		/// <summary>
		/// Gets or sets the size of the square cells used by the layout.
		/// </summary>
		[DefaultValue(100)]
		public int CellSize { get; set; }

		/// <summary>
		/// Gets or sets the space between cells within a group.
		/// </summary>
		[DefaultValue(6)]
		public int CellSpacing { get; set; }

		/// <summary>
		/// Gets or sets the space between cell groups.
		/// </summary>
		[DefaultValue(10)]
		public int GroupSpacing { get; set; }

		/// <summary>
		/// Gets or sets the maximum number of rows or columns to use in the layout.
		/// </summary>
		[DefaultValue(6)]
		public int MaxRowsOrColumns { get; set; }

		/// <summary>
		/// Gets or sets the orientation of the layout.
		/// </summary>
		[DefaultValue(LayoutOrientation.Horizontal)]
		public LayoutOrientation Orientation { get; set; }

		#region ** ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="GridLayout"/> class.
		/// </summary>
		/// <param name="helper">Helper object for creating C1 controls.</param>
		protected GridLayout(HtmlHelper helper) : base(helper)
		{
			// Abstract, so these defaults apply to every concrete grid layout.
			Initialize();
		}
		#endregion
	}
}
