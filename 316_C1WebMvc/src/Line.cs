using C1.JsonNet;
#if !ASPNETCORE
using System.Web.UI;
using System.ComponentModel;
#else
using Microsoft.AspNetCore.Html;
#endif
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents a line shape annotation.
	/// </summary>
	[C1TagHelperName("c1-annotation-line")]
	public class Line : Shape
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Line"/> class.
		/// </summary>
		public Line()
			: base()
		{
			this.Initialize();
			Position = AnnotationPosition.Top;
		}

		private void Initialize()
		{}

		/// <summary>
		/// In chart coordinates (defined by axes) represents the start point of 
		/// the line if attachment is <see cref="AnnotationAttachment.DataCoordinate"/>.
		/// </summary>
		/// <remarks>
		/// If attachment is relative to the chart, the values should be in the range 0 - 1.
		/// </remarks>
		[C1HtmlHelperConverter(typeof(DataPointConverter))]
		[C1TagHelperConverter(typeof(DataPointConverter))]
		[Browsable(false)]
		public DataPoint Start { get; set; }

		/// <summary>
		/// In chart coordinates (defined by axes) represents the end point of the line 
		/// if attachment is <see cref="AnnotationAttachment.DataCoordinate"/>.
		/// </summary>
		/// <remarks>
		/// If attachment is relative to the chart, the values should be in the range 0 - 1.
		/// </remarks>
		[C1HtmlHelperConverter(typeof(DataPointConverter))]
		[C1TagHelperConverter(typeof(DataPointConverter))]
		[Browsable(false)]
		public DataPoint End { get; set; }

		#region for design
		/// <summary>
		/// In chart coordinates (defined by axes) represents the start point of 
		/// the line if attachment is <see cref="AnnotationAttachment.DataCoordinate"/>.
		/// </summary>
		/// <remarks>
		/// If attachment is relative to the chart, the values should be in the range 0 - 1.
		/// </remarks>
		[C1Description("Line_Start")]
		[DisplayName("Start")]
		[C1Ignore]
		public DataPoint DesignStart
		{
			get { return Start ?? (Start = new DataPoint()); }
		}

		/// <summary>
		/// In chart coordinates (defined by axes) represents the end point of the line 
		/// if attachment is <see cref="AnnotationAttachment.DataCoordinate"/>.
		/// </summary>
		/// <remarks>
		/// If attachment is relative to the chart, the values should be in the range 0 - 1.
		/// </remarks>
		[C1Description("Line_End")]
		[DisplayName("End")]
		[C1Ignore]
		public DataPoint DesignEnd
		{
			get { return End ?? (End = new DataPoint()); }
		}

		/// <summary>
		/// Determines whether to serialize the Start.
		/// </summary>
		/// <returns>True if the Start should be serialized into string.</returns>
		public bool ShouldSerializeStart()
		{
			return this.Start != null && this.Start.X != null && this.Start.Y != null;
		}

		/// <summary>
		/// Determines whether to serialize the End.
		/// </summary>
		/// <returns>True if the End should be serialized into string.</returns>
		public bool ShouldSerializeEnd()
		{
			return this.End != null && this.End.X != null && this.End.Y != null;
		}
		#endregion
	}
}
