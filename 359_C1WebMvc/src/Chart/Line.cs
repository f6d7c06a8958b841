namespace C1.Web.Mvc.Chart
{
	/// <summary>
	/// Represents a line shape annotation for chart. 
	/// </summary>
	public class Line : Shape
	{
		#region ** ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="Line"/> class.
		/// </summary>
		public Line()
			: base()
		{
			Initialize();
			// Set after the base constructor has set Center. It must stay Top to match the rule in
			// AnnotationBase, which skips serializing Position when a Line is at Top.
			Position = AnnotationPosition.Top;
		}
        #endregion ** ctor

        #region ** object model

        void Initialize()
		{
		}
        #endregion ** object model

		/// <summary>
		/// The ending point's X and Y coordinate.
		/// </summary>
		public DataPoint End { get; set; }
		/// <summary>
		/// The starting point's X and Y coordinate.
		/// </summary>
		public DataPoint Start { get; set; }
	}
}
