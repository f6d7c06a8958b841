/*
 * Style for the header of the active panel: adds an image and a transparent color to the header
 * font, height and colors. The defaults are Arial 12 bold, Tahoma 8 regular for Office 2010
 * styles, and a height of 24. Whichever of image or color is set second, a non-icon Bitmap has the
 * transparent color applied to it in place. Height changes are range-checked against the owner,
 * and Dispose disposes the current image, including one a caller passed in.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using C1.Win.Localization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Provides all appearance properties along with a button used to control active panel in a C1NavBar control.
	/// </summary>
	public class NavBarPanelHeaderStyle : NavBarHeaderStyle, IDisposable
	{
		private static Font s_defaultPanelHeaderFont = new Font("Arial", 12, System.Drawing.FontStyle.Bold);
		private static Font s_defaultPanelHeaderFont2010 = new Font("Tahoma", 8, System.Drawing.FontStyle.Regular);

		#region Private Vars

		private Image _panelHeaderImage;
		private Color _panelHeaserImageTransparentColor;

		#endregion

		#region ctor

		internal NavBarPanelHeaderStyle(C1NavBar owner) :
            base(owner, NavBarBaseStyle.ButtonState.PanelHeader, s_defaultPanelHeaderFont, s_defaultPanelHeaderFont2010, 24)
		{
			// The base constructor has already reset the style; this repeats the reset with events
			// off and leaves them on afterwards.
			this.FireEvents = false;
			this.ResetStyle();
			this.FireEvents = true;
		}

		#endregion

		#region IDisposable

		public void Dispose()
		{
            this.Dispose(true);
            GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_panelHeaderImage != null)
				{
					_panelHeaderImage.Dispose();
				}
			}
		}

		#endregion

		#region Properties

		#region Height Property

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override int Height
		{
			get
			{
				return base.Height;
			}
			set
			{
				// Only 0 < value < Owner.Height is accepted. For an owner 300 high, 24 is stored
				// and 300 is ignored without error; ResetHeight outside construction also goes
				// through here.
				if (base.Height != value && value > 0 && value < this.Owner.Height)
				{
					base.Height = value;

					this.Owner.RedrawControl(true);
					this.RaiseStyleChanged();
				}
			}
		}

		#endregion

		#region PanelHeaderImage Property

		/// <summary>
		/// Gets or sets the image that is displayed on the header of the active panel.
		/// </summary>
		[C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "C1NavBar.PanelHeaderImage", "Gets or sets the image that is displayed on the header of the active panel.")]
		[DefaultValue(null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Image Image
		{
			get
			{
				return _panelHeaderImage;
			}
			set
			{
				if (_panelHeaderImage != value)
				{
					// Only a Bitmap is made transparent. Other Image types, and any image while
					// the transparent color is Color.Empty, are stored as given.
					Bitmap img = value as Bitmap;
					if (img != null && _panelHeaserImageTransparentColor != Color.Empty)
					{
						// Bitmaps whose raw format is icon are stored without calling
						// MakeTransparent.
						if (img.RawFormat.Guid != ImageFormat.Icon.Guid)
						{
							// MakeTransparent changes the caller's bitmap itself, and that same
							// object is then stored.
							img.MakeTransparent(_panelHeaserImageTransparentColor);
						}
						value = img;
					}
					_panelHeaderImage = value;

					this.Owner.RedrawPanelHeader();
					this.RaiseStyleChanged();
				}
			}
		}

		#endregion

		#region ImageTransparentColor Property

		/// <summary>
		/// Gets or sets the color to treat as transparent in PanelHeaderImage images.
		/// </summary>
		[C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "C1NavBar.PanelHeaderImageTransparentColor", "Gets or sets the color to treat as transparent in PanelHeaderImage images.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color ImageTransparentColor
		{
			get
			{
				return _panelHeaserImageTransparentColor;
			}
			set
			{
				if (_panelHeaserImageTransparentColor != value)
				{
					_panelHeaserImageTransparentColor = value;
					// Applies the new color to the current image at once. Setting Color.Empty
					// leaves pixels made transparent earlier as they are.
					if (value != Color.Empty)
					{
						Bitmap img = _panelHeaderImage as Bitmap;
						if (img != null && img.RawFormat.Guid != ImageFormat.Icon.Guid)
						{
							img.MakeTransparent(_panelHeaserImageTransparentColor);
						}
					}
					this.Owner.RedrawPanelHeader();
					this.RaiseStyleChanged();
				}
			}
		}

		#region ShouldSerialize, Reset

		internal bool ShouldSerializeImageTransparentColor()
		{
			return _panelHeaserImageTransparentColor != Color.Empty;
		}

		internal void ResetImageTransparentColor()
		{
			this.ImageTransparentColor = Color.Empty;
		}

		#endregion

		#endregion

		#endregion

		#region Overrides

		internal override bool ShouldSerialize()
		{
			// Any image, a non-empty transparent color, or a changed base setting makes the style
			// non-default.
			return _panelHeaderImage != null
				|| this.ShouldSerializeImageTransparentColor()
				|| base.ShouldSerialize();
		}

		internal override void ResetStyle()
		{
			if (this.ShouldSerialize())
			{
				bool oldFireEvents = this.FireEvents;
				this.FireEvents = false;

				// Assigning null skips the transparency step and drops the reference to the old
				// image without disposing it.
				this.Image = null;
				this.ResetImageTransparentColor();
				base.ResetStyle();

				this.FireEvents = oldFireEvents;
				this.RaiseStyleChanged();
			}
		}

		#endregion
	}
}
