namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents shape annotation.
	/// </summary>
	public abstract class Shape : AnnotationBase
	{
		/// <summary>
		/// Prevents a default instance of the <see cref="Shape"/> class from being created.
		/// </summary>
		protected Shape()
		{
			// Runs before any derived constructor body, so values set by subclasses in their own
			// Initialize are not overwritten here.
			Initialize();
		}

		private void Initialize()
		{
		}

		/// <summary>
		/// Gets or sets a shape's content.
		/// </summary>
		[C1Description("Shape_Content")]
		public string Content { get; set; }
	}
}
