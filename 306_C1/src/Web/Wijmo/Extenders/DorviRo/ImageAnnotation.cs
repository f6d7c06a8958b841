using System;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI.Design;
using System.Drawing.Design;
using C1.Web.Wijmo.Extenders.Localization;

namespace C1.Web.Wijmo.Extenders.DorviRo
{
	/// <summary>
	/// Represents the image shape for DorviRo annotation
	/// </summary>
	public class ImageAnnotation : ShapeAnnotation
	{
		/// <summary>
		/// Creates a new instance of ImageAnnotation.
		/// </summary>
		public ImageAnnotation()
		{
			// The image defaults to a 60 by 60 box; these values are repeated in the attributes
			// and in ShouldSerialize.
			Width = 60;
			Height = 60;
			
		}

		#region Regular Properties

		/// <summary>
		/// Gets or sets width of image.
		/// </summary>						
		[DefaultValue(60)]
		[WidgetOption]
		[C1Description("DorviRo.Image.Width")]
		[NotifyParentProperty(true)]
		[C1Category("Category.Appearance")]
		public int Width
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets height of image.
		/// </summary>						
		[DefaultValue(60)]
		[WidgetOption]
		[C1Description("DorviRo.Image.Height")]
		[NotifyParentProperty(true)]
		[C1Category("Category.Appearance")]
		public int Height
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the href URL of image.
		/// </summary>	
		[WidgetOption]
		[C1Description("DorviRo.Image.Href")]
		[NotifyParentProperty(true)]
		[Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
		[C1Category("Category.Appearance")]
		public string Href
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
				return "image";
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
			// A null Href and an empty Href both count as no image.
			if (this.Width != 60
				|| this.Height != 60
				|| !string.IsNullOrEmpty(this.Href))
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
