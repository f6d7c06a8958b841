/*
 * Stores the text and background colors of a drop-down sub-element in the base style's named
 * property store. Each property reads and writes through GetProperty and SetProperty, and its
 * ShouldSerialize/Reset pair reports a non-default value or restores the default. BackColor is
 * tied to BackBrushProvider: while a provider is set, the getter reports the provider's color, and
 * assigning BackColor removes the provider. The constructor defaults, Black and Empty, are the
 * same values the Reset methods restore.
 */
using System.Drawing;
using System.ComponentModel;

using C1.Win.DataFilter.Localization;
using C1.Framework;

namespace C1.Win.DataFilter.Styles
{
	/// <summary>
	/// The base style for DropDownButtons and ItemButtons.
	/// </summary>
	public abstract class BaseDropDownSubItemStyle : C1.Win.Themes.BaseC1FrameworkStyle
	{
		#region Constructor

		internal BaseDropDownSubItemStyle()
		{
			this.ForeColor = Color.Black;
			this.BackColor = Color.Empty;
		}

		#endregion //Constructor

		/// <summary>
		/// Passes this style's BackBrushProvider and src to the theme extension's Copy helper; the
		/// brush provider is not replaced.
		/// </summary>
		internal void CopyBackBrushProvider(BackgroundBrushProvider src)
		{
			C1.Win.Themes.BackgroundBrushProviderExtension.Copy(this.BackBrushProvider, src);
		}
		#region Hidden Properties
		#region ForeColor
		/// <summary>
		/// Gets or sets the <see cref="System.Drawing.Color"/> used to draw the text.
		/// </summary>
		[C1Description("Style.ForeColor", "Gets or sets the System.Drawing.Color used to draw the text.")]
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
		/// Gets or sets the <see cref="System.Drawing.Color"/> used to paint the background.
		/// </summary>
		[C1Description("Style.BackColor", "Gets or sets the System.Drawing.Color used to paint the background.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public new Color BackColor
		{
			get
			{
				// A brush provider takes precedence over the stored BackColor value.
				if (this.BackBrushProvider != null)
					return this.BackBrushProvider.BackColor;
				return (Color)this.GetProperty("BackColor");
			}
			set
			{
				// The provider is cleared first; otherwise the getter would keep returning the
				// provider's color and hide the value just assigned.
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
		#endregion //Hidden Properties
	}
}
