using System.Drawing;
using System.ComponentModel;

using C1.Framework;
using C1.Win.DataFilter.Localization;

namespace C1.Win.DataFilter.Styles
{
	/// <summary>
	/// The base style for DropDownLists.
	/// </summary>
	public abstract class BaseDropDownListStyle : BaseSubItemStyle
	{
		#region Constructor

		/// <summary>
		/// Note the constructor sets DropDownBackColor to Transparent while ResetDropDownBackColor
		/// restores Color.Empty.
		/// </summary>
		internal BaseDropDownListStyle()
		{
			this.DropDownBackColor = Color.Transparent;
			this.DropDownBorderColor = Color.Black;
			
			this.Corners = Corners.Empty;
			this.Margins = Thickness.Empty;
			this.DropDownCorners = Corners.Empty;
			this.DropDownShadow = true;
		}

		#endregion //Constructor

		#region Overrides

		/// <internalonly />
		public override bool ApplyToStyle(C1.Framework.Style dst)
		{
			// As with drop-down items, the hot state reuses this font so hovering keeps the same
			// text metrics.
			base.ApplyToStyle(dst);
			if (dst.Hot != null)
				dst.Hot.Font = this.Font;
			return true;
		}
		#endregion //Overrides

		#region Hidden Properties

		#region Margins
		/// <summary>
		/// Gets or sets the thickness of the margins around the element.
		/// </summary>
		[C1Description("Style.Margins", "Gets or sets the thickness of the margins around the element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Thickness Margins
		{
			get
			{
				return (Thickness)this.GetProperty("Margins");
			}
			set
			{
				this.SetProperty(value, "Margins");
			}
		}

		/// <internalonly />
		protected bool ShouldSerializeMargins()
		{
			return !this.IsDefaultProperty("Margins");
		}

		/// <internalonly />
		protected void ResetMargins()
		{
			this.ResetProperty("Margins", Thickness.Empty);
		}
		#endregion //Margins

		#region Corners
		/// <summary>
		/// The radii of the element corners.
		/// </summary>
		[C1Description("Style.Corners", "The radii of the element corners.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Corners Corners
		{
			get
			{
				return (Corners)this.GetProperty("Corners");
			}
			set
			{
				this.SetProperty(value, "Corners");
			}
		}
		/// <internalonly />
		protected bool ShouldSerializeCorners()
		{
			return !this.IsDefaultProperty("Corners");
		}

		/// <internalonly />
		protected void ResetCorners()
		{
			this.ResetProperty("Corners", Corners.Empty);
		}

		#endregion

		#region Font
		/// <summary>
		/// Gets or sets text font of element.
		/// </summary>
		[C1Description("Style.Font", "Gets or sets text font of element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font Font
		{
			get
			{
				return (Font)this.GetProperty("Font");
			}
			set
			{
				this.SetProperty(value, "Font");
			}
		}

		/// <internalonly />
		protected bool ShouldSerializeFont()
		{
			return !this.IsDefaultProperty("Font");
		}

		/// <internalonly />
		protected void ResetFont()
		{
			this.ResetProperty("Font", null);
		}
		#endregion //Font

		#region DropDownBackColor
		/// <summary>
		/// Gets or sets the <see cref="Color"/> used to paint the background of the drop-down list.
		/// </summary>
		[C1Description("Style.DropDownBackColor", "Gets or sets the Color used to paint the background of the drop-down list.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color DropDownBackColor
		{
			get
			{
				return (Color)this.GetProperty("DropDownBackColor");
			}
			set
			{
				this.SetProperty(value, "DropDownBackColor");
			}
		}

		/// <internalonly />		
		protected bool ShouldSerializeDropDownBackColor()
		{
			return !this.IsDefaultProperty("DropDownBackColor");
		}

		/// <internalonly />
		protected void ResetDropDownBackColor()
		{
			// Reset value for the drop-down background; compare with the constructor default.
			this.ResetProperty("DropDownBackColor", Color.Empty);
		}
		#endregion //DropDownBackColor
		#region DropDownBorderColor
		/// <summary>
		/// Gets or sets the <see cref="Color"/> used to draw the border around the drop-down list.
		/// </summary>
		[C1Description("Style.DropDownBorderColor", "Gets or sets the Color used to draw the border around the drop-down list.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color DropDownBorderColor
		{
			get
			{
				return (Color)this.GetProperty("DropDownBorderColor");
			}
			set
			{
				this.SetProperty(value, "DropDownBorderColor");
			}
		}

		/// <internalonly />
		protected bool ShouldSerializeDropDownBorderColor()
		{
			return !this.IsDefaultProperty("DropDownBorderColor");
		}

		/// <internalonly />
		protected void ResetDropDownBorderColor()
		{
			// Must match the constructor default of black so a reset border color is not
			// serialized.
			this.ResetProperty("DropDownBorderColor", Color.Black);
		}
		#endregion //DropDownBorderColor

		#region DropDownCorners
		/// <summary>
		/// The radii of the drop down form corners.
		/// </summary>
		[C1Description("Style.DropDownCorners", "The radii of the drop down form corners.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Corners DropDownCorners
		{
			get
			{
				return (Corners)this.GetProperty("DropDownCorners");
			}
			set
			{
				this.SetProperty(value, "DropDownCorners");
			}
		}

		/// <internalonly />
		protected bool ShouldSerializeDropDownCorners()
		{
			return !this.IsDefaultProperty("DropDownCorners");
		}

		/// <internalonly />
		protected void ResetDropDownCorners()
		{
			this.ResetProperty("DropDownCorners", Corners.Empty);
		}

		#endregion

		#region DropDownShadow
		/// <summary>
		/// The value indicating whether to show a shadow for the drop-down form or not.
		/// </summary>
		[C1Description("Style.DropDownShadow", "The value indicating whether to show a shadow for the drop-down form or not.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool DropDownShadow
		{
			get
			{
				return (bool)this.GetProperty("DropDownShadow");
			}
			set
			{
				this.SetProperty(value, "DropDownShadow");
			}
		}

		/// <internalonly />
		protected bool ShouldSerializeDropDownShadow()
		{
			return !this.IsDefaultProperty("DropDownShadow");
		}

		/// <internalonly />
		protected void ResetDropDownShadow()
		{
			// The shadow is shown by default; reset restores that.
			this.ResetProperty("DropDownShadow", true);
		}

		#endregion

		#region Hot
		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.
		/// </summary>
		[C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new BaseSubItemStyle Hot
		{
			// Hover appearance of the list; the setter is internal, so designers change only its
			// members.
			get
			{
				return (BaseSubItemStyle)this.GetProperty("Hot");
			}
			internal set
			{
				this.SetProperty(value, "Hot");
			}
		}

		/// <internalonly />
		protected bool ShouldSerializeHot()
		{
			return !this.Hot.IsDefault;
		}

		/// <internalonly />
		protected void ResetHot()
		{
			this.Hot.Reset();
		}

		#endregion //Hot

		#region Items
		[C1Description("Style.Items", "")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BaseDropDownItemStyle Items
		{
			// Style applied to each entry of the drop-down list; the setter is internal and its
			// contents are serialized in place.
			get
			{
				return (BaseDropDownItemStyle)this.GetProperty("Items");
			}
			internal set
			{
				this.SetProperty(value, "Items");
			}
		}

		/// <internalonly />
		protected bool ShouldSerializeItemst()
		{
			// Serialize the items style only when something in it differs from its defaults.
			return !this.Items.IsDefault;
		}

		/// <internalonly />
		protected void ResetItems()
		{
			this.Items.Reset();
		}

		#endregion //Items
		#endregion Hidden Properties
	}
}
