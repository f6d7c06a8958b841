using System;
using System.ComponentModel;
using System.Drawing;
using C1.Web.Wijmo.Extenders.Localization;

namespace C1.Web.Wijmo.Extenders.DorviRo
{
	/// <summary>
	/// Represents the line shape for DorviRo annotation
	/// </summary>
	public class LineAnnotation : ShapeAnnotation
	{
		/// <summary>
		/// Creates a new instance of Line.
		/// </summary>
		public LineAnnotation()
			:base()
		{
		}

		#region Regular Properties

		/// <summary>
		///  Gets or sets start point location.
		/// </summary>	
		[WidgetOption]
		[C1Description("DorviRo.Line.Start")]
		[NotifyParentProperty(true)]
		[C1Category("Category.Appearance")]
		public Point Start
		{
			get;
			set;
		}

		/// <summary>
		///  Gets or sets end point location.
		/// </summary>	
		[WidgetOption]
		[C1Description("DorviRo.Line.End")]
		[NotifyParentProperty(true)]
		[C1Category("Category.Appearance")]
		public Point End
		{
			get;
			set;
		}

		#endregion

		#region Public Regular Properties

		/// <summary>
		/// Gets the type of annotation.
		/// </summary>
		public override string Type
		{ 
			get
			{
				return "line";
			}
		}

		#endregion

		#region Constructors

		#endregion

		#region Public Methods and Functions

		/// <summary>
		/// Returns a value that indicates whether serialization processes should serialize the object's state.
		/// </summary>
		/// <returns>
		/// true if serialization processes should serialize; otherwise, false.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override bool ShouldSerialize()
		{
			// Start and End have no DefaultValue attribute; they count as unset only while equal
			// to Point.Empty, i.e. (0, 0), so a line from (0, 0) to (0, 0) is not serialized by
			// this check.
			if (!this.Start.Equals(System.Drawing.Point.Empty) 
				|| !this.End.Equals(System.Drawing.Point.Empty)) 
			{
				return true;
			}
			return base.ShouldSerialize();
		}

		#endregion

		#region Private Methods and Functions

		#endregion

		#region protected and internal methods and Functions

		#endregion
	}
}
