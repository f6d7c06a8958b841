using System.ComponentModel;

namespace C1.Web.Mvc.Chart
{
	/// <summary>
	/// Represents a circular shape annotation for chart.
	/// </summary>
	public class Circle : Shape
	{
		#region ** ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="Circle"/> class.
		/// </summary>
		public Circle()
			: base()
		{
			Initialize();
		}
		#endregion ** ctor

		#region ** object model

		void Initialize()
		{
			// 100 must stay equal to the DefaultValue attribute, otherwise the default value would
			// be serialized when it should not be, or the other way round.
			Radius = 100f;
		}
		#endregion ** object model

		/// <summary>
		/// Gets or sets the circle's radius value.
		/// </summary>
		[DefaultValue(100)]
		public float Radius { get; set; }
	}
}
