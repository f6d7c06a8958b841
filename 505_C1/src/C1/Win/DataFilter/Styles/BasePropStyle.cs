using System.Drawing;
using System.ComponentModel;

using C1.Win.DataFilter.Localization;
using C1.Framework;

namespace C1.Win.DataFilter.Styles
{
	/// <summary>
	/// The base style for FilterProps and ValueItems.
	/// </summary>
	public abstract class BasePropStyle : C1.Win.Themes.BaseC1FrameworkStyle
	{
		#region Constructor
		
		/// <summary>
		/// Starts with no border, padding or margins and a black border color; Reset methods must
		/// restore these same values.
		/// </summary>
		internal BasePropStyle()
		{
			this.Padding = Thickness.Empty;
			this.Margins = Thickness.Empty;
			this.BackColor = Color.Empty;
			this.Border = Thickness.Empty;
			this.BorderColor = Color.Black;
			this.Corners = Corners.Empty;
		}
		#endregion //Constructor

		/// <summary>
		/// Copies src's brush settings into this style's current provider.
		/// </summary>
		internal void CopyBackBrushProvider(BackgroundBrushProvider src)
		{
			C1.Win.Themes.BackgroundBrushProviderExtension.Copy(this.BackBrushProvider, src);
		}

		#region Padding
		/// <summary>
		/// Gets or sets the thickness of the padding between the element edges and its content.
		/// </summary>
		[C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Thickness Padding
		{
			get
			{
				return (Thickness)this.GetProperty("Padding");
			}
			set
			{
				this.SetProperty(value, "Padding");
			}
		}

		/// <internalonly />
		protected bool ShouldSerializePadding()
		{
			return !this.IsDefaultProperty("Padding");
		}

		/// <internalonly />
		protected void ResetPadding()
		{
			this.ResetProperty("Padding", Thickness.Empty);
		}
		#endregion //Padding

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

		#region BackColor
		/// <summary>
		/// Gets or sets the <see cref="Color"/> used to paint the background.
		/// </summary>
		[C1Description("Style.BackColor", "Gets or sets the Color used to paint the background.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public new Color BackColor
		{
			// The brush provider's color wins over the stored BackColor while a provider exists.
			get
			{
				if (this.BackBrushProvider != null)
					return this.BackBrushProvider.BackColor;
				return (Color)this.GetProperty("BackColor");
			}
			// Setting a plain color removes the brush provider.
			set
			{
				this.BackBrushProvider = null;
				this.SetProperty(value, "BackColor");
			}
		}

		/// <internalonly />
		protected bool ShouldSerializeBackColor()
		{
			return !this.IsDefaultProperty("BackColor");
		}

		/// <internalonly />
		protected void ResetBackColor()
		{
			this.ResetProperty("BackColor", Color.Empty);
		}
		#endregion //BackColor
		#region Border
		/// <summary>
		/// Gets or sets the thickness of the border around the element.
		/// </summary>
		[C1Description("Style.Border", "Gets or sets the thickness of the border around the element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Thickness Border
		{
			// Border thickness is empty by default, so no border is drawn until set.
			get
			{
				return (Thickness)this.GetProperty("Border");
			}
			set
			{
				this.SetProperty(value, "Border");
			}
		}

		/// <internalonly />
		protected bool ShouldSerializeBorder()
		{
			return !this.IsDefaultProperty("Border");
		}

		/// <internalonly />
		protected void ResetBorder()
		{
			this.ResetProperty("Border", Thickness.Empty);
		}
		#endregion //Border

		#region BorderColor
		/// <summary>
		/// Gets or sets the <see cref="Color"/> used to draw the border around the element.
		/// </summary>
		[C1Description("Style.BorderColor", "Gets or sets the Color used to draw the border around the element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color BorderColor
		{
			get
			{
				return (Color)this.GetProperty("BorderColor");
			}
			set
			{
				this.SetProperty(value, "BorderColor");
			}
		}

		/// <internalonly />
		protected bool ShouldSerializeBorderColor()
		{
			return !this.IsDefaultProperty("BorderColor");
		}

		/// <internalonly />
		protected void ResetBorderColorr()
		{
			// Restores black, the constructor default, so a reset color stops being serialized.
			this.ResetProperty("BorderColor", Color.Black);
		}
		#endregion //BorderColor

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
	}
}
