using System;
using System.ComponentModel;
using C1.Web.Wijmo.Extenders.Localization;

namespace C1.Web.Wijmo.Extenders.DorviRo
{
	/// <summary>
	/// Represents the circle shape for DorviRo annotation
	/// </summary>
	public class CircleAnnotation : ShapeAnnotation
	{
		/// <summary>
		/// Creates a new instance of CircleAnnotation.
		/// </summary>
		public CircleAnnotation()
		{
			// Keep equal to DefaultValue(25) and the comparison in ShouldSerialize.
			Radius = 25;
		}

		#region Regular Properties

		/// <summary>
		/// Gets or sets radius of circle.
		/// </summary>						
		[DefaultValue(25)]
		[WidgetOption]
		[C1Description("DorviRo.Circle.Radius")]
		[NotifyParentProperty(true)]
		[C1Category("Category.Appearance")]
		public int Radius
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
				return "circle";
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
			// A radius of 25 is the default; any other value, including zero or a negative one,
			// forces serialization.
			if (this.Radius != 25)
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
