using System.Drawing;
using System.ComponentModel;

using C1.Framework;
using C1.Win.DataFilter.Localization;

namespace C1.Win.DataFilter.Styles
{
	/// <summary>
	/// The base style for DropDownItems.
	/// </summary>
	public abstract class BaseDropDownItemStyle : C1.Win.Themes.BaseC1FrameworkStyle
	{
		#region Constructor

		/// <summary>
		/// Each value set here must match the default its Reset method restores, since
		/// ShouldSerialize compares against the stored default; padding 6 by 4 pairs with
		/// ResetPadding.
		/// </summary>
		internal BaseDropDownItemStyle()
		{
			this.ForeColor = Color.Black;
			this.BackColor = Color.Empty;

			this.Padding = new Thickness(6, 4);
			this.Margins = Thickness.Empty;
			this.Corners = Corners.Empty;
		}

		#endregion //Constructor

		#region Overrides

		/// <internalonly />
		public override bool ApplyToStyle(C1.Framework.Style dst)
		{
			// The hot state takes this style's font so hovering an item never changes its text
			// size.
			base.ApplyToStyle(dst);
			// Hot may be absent on the destination, so the font is copied only when it exists.
			if (dst.Hot != null)
				dst.Hot.Font = this.Font;
			return true;
		}

		/// <summary>
		/// Copies the brush provider settings from src into this style's own provider rather than
		/// replacing the provider object.
		/// </summary>
		internal void CopyBackBrushProvider(BackgroundBrushProvider src)
		{
			C1.Win.Themes.BackgroundBrushProviderExtension.Copy(this.BackBrushProvider, src);
		}
		#endregion //Overrides

		#region Hidden Properties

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
			// Must stay equal to the padding set in the constructor, or a reset item would
			// serialize as changed.
			this.ResetProperty("Padding", new Thickness(6, 4));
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
			// A null font means no font of its own is stored here.
			this.ResetProperty("Font", null);
		}
		#endregion //Font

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
			// A brush provider, when present, takes priority over the stored BackColor value.
			get
			{
				if (this.BackBrushProvider != null)
					return this.BackBrushProvider.BackColor;
				return (Color)this.GetProperty("BackColor");
			}
			// Setting a plain color drops any brush provider, so the getter returns this color
			// afterwards.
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

		#region Hot
		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.
		/// </summary>
		[C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new BaseDropDownSubItemStyle Hot
		{
			get
			{
				return (BaseDropDownSubItemStyle)this.GetProperty("Hot");
			}
			// Only the library assigns the hot sub-style; designers edit its contents, which is
			// why serialization is Content.
			internal set
			{
				this.SetProperty(value, "Hot");
			}
		}

		/// <internalonly />
		protected bool ShouldSerializeHot()
		{
			// Hot is serialized only when one of its own properties differs from its defaults.
			return !this.Hot.IsDefault;
		}

		/// <internalonly />
		protected void ResetHot()
		{
			this.Hot.Reset();
		}

		#endregion //Hot

		#endregion //Hidden Properties
	}
}
