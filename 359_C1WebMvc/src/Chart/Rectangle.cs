using System.ComponentModel;

namespace C1.Web.Mvc.Chart
{
	/// <summary>
	/// Represents a rectangle shape annotation for chart.
	/// </summary>
	public class Rectangle : Shape
	{
		#region ** ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="Rectangle"/> class.
		/// </summary>
		public Rectangle()
			: base()
		{
			Initialize();
		}
		#endregion ** ctor

		#region ** object model

		void Initialize()
		{
			// These values match the DefaultValue attributes, 80 and 100. Change both together.
			Height = 80f;
			Width = 100f;
		}
		#endregion ** object model

		/// <summary>
		/// Gets or sets the height of the rectangle.
		/// </summary>
		[DefaultValue(80)]
		public float Height { get; set; }
		/// <summary>
		/// Gets or sets the width of the rectangle.
		/// </summary>
		[DefaultValue(100)]
		public float Width { get; set; }
	}
}
