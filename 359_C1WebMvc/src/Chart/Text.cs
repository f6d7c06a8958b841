using C1.JsonNet;

namespace C1.Web.Mvc.Chart
{
	/// <summary>
	/// Represents a text annotation for chart.
	/// </summary>
	public class Text : AnnotationBase
	{
		#region ** ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="Text"/> class.
		/// </summary>
		public Text() : base()
		{
			Initialize();
			// Top matches the rule in AnnotationBase that leaves out a Text annotation's Position
			// when it is Top.
			Position = AnnotationPosition.Top;
		}
        #endregion ** ctor

        #region ** object model

        void Initialize()
		{
		}
        #endregion ** object model

		/// <summary>
		/// Gets or sets the text to display.
		/// </summary>
		[Json("text")]
		public string Content { get; set; }
	}
}
