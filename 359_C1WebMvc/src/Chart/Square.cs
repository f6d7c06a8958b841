using System.ComponentModel;

namespace C1.Web.Mvc.Chart
{
	/// <summary>
	/// Represents a square shape annotation for chart.
	/// </summary>
	public class Square : Shape
	{
		#region ** ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="Square"/> class.
		/// </summary>
		public Square()
			: base()
		{
			Initialize();
		}
        #endregion ** ctor

        #region ** object model

        void Initialize()
		{
			// This value matches the DefaultValue attribute of 100.
			Length = 100f;
		}
        #endregion ** object model

		/// <summary>
		/// Gets or sets the square's length value.
		/// </summary>
		[DefaultValue(100)]
		public float Length { get; set; }
	}
}
