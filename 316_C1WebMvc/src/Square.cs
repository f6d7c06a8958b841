using C1.JsonNet;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents a square shape annotation.
	/// </summary>
	[C1TagHelperName("c1-annotation-square")]
	public class Square : Shape
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Square"/> class.
		/// </summary>
		public Square()
			: base()
		{
			this.Initialize();
		}
		private void Initialize()
		{
			// Must stay equal to DefaultValue(100) on Length; otherwise a freshly created square
			// would look changed and its length would always be written out.
			this.Length = 100f;
		}
		/// <summary>
		/// Gets the length of the square's side.
		/// </summary>
		[DefaultValue(100)]
		[C1Description("Square_Length")]
		public float Length { get; set; }
	}
}
