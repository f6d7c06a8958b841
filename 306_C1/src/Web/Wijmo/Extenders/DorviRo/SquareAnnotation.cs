using System;
using System.ComponentModel;
using C1.Web.Wijmo.Extenders.Localization;

namespace C1.Web.Wijmo.Extenders.DorviRo
{
	/// <summary>
	/// Represents the square shape for DorviRo annotation
	/// </summary>
	public class SquareAnnotation : ShapeAnnotation
	{
		/// <summary>
		/// Creates a new instance of SquareAnnotation.
		/// </summary>
		public SquareAnnotation()
		{
			// Keep equal to DefaultValue(50) and the check in ShouldSerialize.
			Width = 50;
		}

		#region Regular Properties

		/// <summary>
		/// Gets or sets width of square.
		/// </summary>						
		[DefaultValue(50)]
		[WidgetOption]
		[C1Description("DorviRo.Square.Width")]
		[NotifyParentProperty(true)]
		[C1Category("Category.Appearance")]
		public int Width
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
				return "square";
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
			// Only Width is compared; a square has no separate height.
			if (this.Width != 50)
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
