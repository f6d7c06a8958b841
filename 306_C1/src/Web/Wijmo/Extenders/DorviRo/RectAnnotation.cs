using System;
using System.ComponentModel;
using C1.Web.Wijmo.Extenders.Localization;

namespace C1.Web.Wijmo.Extenders.DorviRo
{
	/// <summary>
	/// Represents the rectangle shape for DorviRo annotation
	/// </summary>
	public class RectAnnotation : ShapeAnnotation
	{
		/// <summary>
		/// Creates a new instance of RectAnnotation.
		/// </summary>
		public RectAnnotation()
		{
			// R defaults to 2; these three values are repeated in the attributes and in
			// ShouldSerialize.
			Width = 60;
			Height = 30;
			R = 2;
		}

		#region Regular Properties

		/// <summary>
		/// Gets or sets width of rectangle.
		/// </summary>
		[DefaultValue(60)]
		[WidgetOption]
		[C1Description("DorviRo.Rect.Width")]
		[NotifyParentProperty(true)]
		[C1Category("Category.Appearance")]
		public int Width
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets height of rectangle.
		/// </summary>						
		[DefaultValue(30)]
		[WidgetOption]
		[C1Description("DorviRo.Rect.Height")]
		[NotifyParentProperty(true)]
		[C1Category("Category.Appearance")]
		public int Height
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets r radius of the circle.
		/// </summary>
		[DefaultValue(2)]
		[WidgetOption]
		[C1Description("DorviRo.Rect.R")]
		[NotifyParentProperty(true)]
		[C1Category("Category.Appearance")]
		public int R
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
				return "rect";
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
			// Any of Width, Height or R differing from 60, 30 and 2 forces serialization.
			if (this.Width != 60
				|| this.Height != 30 
				|| this.R !=2)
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
