namespace C1.Web.Mvc.Chart
{
	/// <summary>
	/// Represents a class that provides the common properties and methods of the shape annotations for the chart.
	/// </summary>
	public abstract class Shape : AnnotationBase
    {
		#region ** ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="Shape"/> class.
		/// </summary>
		protected Shape() : base()
		{
            // Adds only Content to AnnotationBase. Type still reports the concrete subclass name.
            Initialize();
		}
        #endregion ** ctor

        #region ** object model

        void Initialize()
		{
		}
        #endregion ** object model

		/// <summary>
		/// Gets or sets the content used to fill the interior of the shape annotation.
		/// </summary>
		public string Content { get; set; }
	}
}
