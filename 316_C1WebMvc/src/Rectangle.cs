using C1.JsonNet;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents a rectangle shape annotation.
	/// </summary>
	[C1TagHelperName("c1-annotation-rectangle")]
	public class Rectangle : Shape
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Rectangle"/> class.
		/// </summary>
		public Rectangle()
			: base()
		{
			Initialize();
		}
		private void Initialize()
		{
			// Kept equal to the DefaultValue attributes below (80 and 100), so an unchanged
			// rectangle reports its sizes as defaults and they are not written out.
			Height = 80f;
			Width = 100f;
		}

		/// <summary>
		/// Gets or sets the height of the rectangle.
		/// </summary>
		[DefaultValue(80)]
		[C1Description("Rectangle_Height")]
		public float Height { get; set; }

		/// <summary>
		/// Gets or sets the width of the rectangle.
		/// </summary>
		[DefaultValue(100)]
		[C1Description("Rectangle_Width")]
		public float Width { get; set; }
	}
}
