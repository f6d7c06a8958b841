using C1.JsonNet;
#if !ASPNETCORE
using System.Web.UI;
#else
using Microsoft.AspNetCore.Html;
#endif
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents a text annotation.
	/// </summary>
	[C1TagHelperName("c1-annotation-text")]
	public class Text : AnnotationBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Text"/> class.
		/// </summary>
		public Text()
			: base()
		{
			this.Initialize();
			Position = AnnotationPosition.Top;
		}

		private void Initialize()
		{ }

		/// <summary>
		/// Gets or sets the text content.
		/// </summary>
		[Json("text")]
		[C1Description("Text_Content")]
		public string Content { get; set; }
	}
}
