using System;
using System.ComponentModel;
using C1.Web.Wijmo.Extenders.Localization;

namespace C1.Web.Wijmo.Extenders.DorviRo
{
	/// <summary>
	/// Represents the ellipse shape for DorviRo annotation
	/// </summary>
	public class EllipseAnnotation : ShapeAnnotation
	{
		/// <summary>
		/// Creates a new instance of EllipseAnnotation.
		/// </summary>
		public EllipseAnnotation()
		{
			// Width 60 and Height 30 must stay equal to the DefaultValue attributes and the checks
			// in ShouldSerialize.
			Width = 60;
			Height = 30;
		}

		#region Regular Properties

		/// <summary>
		/// Gets or sets width of ellipse.
		/// </summary>						
		[DefaultValue(60)]
		[WidgetOption]
		[C1Description("DorviRo.Ellipse.Width")]
		[NotifyParentProperty(true)]
		[C1Category("Category.Appearance")]
		public int Width
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets height of ellipse.
		/// </summary>						
		[DefaultValue(30)]
		[WidgetOption]
		[C1Description("DorviRo.Ellipse.Height")]
		[NotifyParentProperty(true)]
		[C1Category("Category.Appearance")]
		public int Height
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
				return "ellipse";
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
			// Either dimension differing from its default is enough to serialize the ellipse.
			if (this.Width != 60
				|| this.Height != 30)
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
