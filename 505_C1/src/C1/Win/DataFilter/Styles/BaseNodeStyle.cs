using System.Drawing;
using System.ComponentModel;

using C1.Framework;
using C1.Win.DataFilter.Localization;

namespace C1.Win.DataFilter.Styles
{
	/// <summary>
	/// The base style for GroupNode and FilterNode.
	/// </summary>
	public abstract class BaseNodeStyle: C1.Win.Themes.BaseC1FrameworkStyle
	{	
		#region Constructor
		
		/// <summary>
		/// Defaults here must equal what each Reset method restores, because ShouldSerialize tests
		/// against the stored default.
		/// </summary>
		internal BaseNodeStyle()
		{
			this.ForeColor = Color.Black;
			this.BackColor = Color.Empty;
			this.Margins = Thickness.Empty;

			this.Padding = Thickness.Empty;

			this.Corners = Corners.Empty;
		}
		#endregion //Constructor

		/// <summary>
		/// Copies src's brush settings into the existing provider instead of swapping the provider
		/// instance.
		/// </summary>
		internal void CopyBackBrushProvider(BackgroundBrushProvider src)
		{
			C1.Win.Themes.BackgroundBrushProviderExtension.Copy(this.BackBrushProvider, src);
		}

		#region ForeColor
		/// <summary>
		/// Gets or sets the <see cref="Color"/> used to draw the text.
		/// </summary>
		[C1Description("Style.ForeColor", "Gets or sets the Color used to draw the text.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color ForeColor
		{
			get
			{
				return (Color)this.GetProperty("ForeColor");
			}
			set
			{
				this.SetProperty(value, "ForeColor");
			}
		}

		/// <internalonly />
		protected bool ShouldSerializeForeColor()
		{
			return !this.IsDefaultProperty("ForeColor");
		}

		/// <internalonly />
		protected void ResetForeColor()
		{
			this.ResetProperty("ForeColor", Color.Black);
		}
		#endregion //ForeColor

		#region BackColor

		/// <summary>
		/// Gets or sets the <see cref="Color"/> used to paint the background.
		/// </summary>
		[C1Description("Style.BackColor", "Gets or sets the Color used to paint the background.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public new Color BackColor
		{
			// A brush provider overrides the stored color when reading BackColor.
			get
			{
				if (this.BackBrushProvider != null)
					return this.BackBrushProvider.BackColor;
				return (Color)this.GetProperty("BackColor");
			}
			// Clearing the provider first makes the new plain color the one that is read back.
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

		#region Padding
		/// <summary>
		/// Gets or sets the thickness of the padding around the element.
		/// </summary>
		[C1Description("Style.Padding", "Gets or sets the thickness of the padding around the element.")]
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

	}
}
