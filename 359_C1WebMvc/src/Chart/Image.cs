using System.ComponentModel;

namespace C1.Web.Mvc.Chart
{
	/// <summary>
	/// Represents an image annotation for chart.
	/// </summary>
	public class Image : Shape
	{
        #region ** ctor
        /// <summary>
		/// Initializes a new instance of the <see cref="Image"/> class.
		/// </summary>
		public Image()
			: base()
		{
			Initialize();
		}
        #endregion ** ctor

        #region ** object model

        void Initialize()
		{
			// These values match the DefaultValue attributes. Href has no default and stays null.
			Height = 100f;
			Width = 100f;
		}
        #endregion ** object model

		/// <summary>
		/// Gets or sets the image height value.
		/// </summary>
		[DefaultValue(100)]
		public float Height { get; set; }
		/// <summary>
		/// Gets or sets the URL of the image file to display.
		/// </summary>
		public string Href { get; set; }
		/// <summary>
		/// Gets or sets the image width value.
		/// </summary>
		[DefaultValue(100)]
		public float Width { get; set; }
	}
}
