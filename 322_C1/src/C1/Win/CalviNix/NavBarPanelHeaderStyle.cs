/*
 * Configures the header shown on the active panel. Its font and height come from
 * NavBarHeaderStyle, with base values of Arial 12 bold or, under an Office2010 visual style,
 * Tahoma 8 regular, and a height of 24. It also holds an image and a transparent color. Setting
 * either one applies MakeTransparent to a non-icon bitmap, then invalidates the header and raises
 * a style change. Dispose releases the current image.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Represents style of <c>PanelHeader</c> in 
	/// a <see cref="C1NavBar"/> control.
	/// </summary>
	public class NavBarPanelHeaderStyle : NavBarHeaderStyle, IDisposable
	{
		#region Fields

		private Image image;
		private Color imageTransparentColor;
		private static Font commonFont =
			new Font("Arial", 12, FontStyle.Bold);
		private static Font commonFontOffice2010 =
			new Font("Tahoma", 8, FontStyle.Regular);

		#endregion Fields

		#region Constructors

		internal NavBarPanelHeaderStyle(C1NavBar owner) 
			: base(
				owner, 
				NavBarBaseStyle.ButtonState.PanelHeader,
				commonFont, 
				commonFontOffice2010, 
				24)
		{
			// Runs again with events off once this constructor body is reached, so construction
			// raises no style change.
			RaiseStyleEvents = false;
			ResetStyle();
			RaiseStyleEvents = true;
		}

		#endregion Constructors

		#region IDisposable implementation

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// The image is disposed only on an explicit Dispose call.
			if (disposing && image != null)
			{
				image.Dispose();
			}
		}

		#endregion IDisposable implementation

		#region Properties

		public override int Height
		{
			get	{ return base.Height; }
			set
			{
				// Accepts only 1 to Owner.Height - 1. For example, with an owner 300 high, setting
				// 300 is ignored and the stored height stays unchanged.
				if (base.Height != value && value > 0 && value < Owner.Height)
				{
					base.Height = value;
					Owner.RefreshLayout(true);
					RaiseStyleChanged();
				}
			}
		}

		[DefaultValue(null)]
		[C1Description(
			"NavBarPanelHeaderStyle.PanelHeaderImage",
			"Gets or sets the image that is displayed on the header of the active panel."
		)]
		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Image Image
		{
			get
			{
				return this.image;
			}
			set
			{
				if ((object)this.image != (object)value)
				{
					// MakeTransparent changes the bitmap that was passed in, not a copy.
					Bitmap b = value as Bitmap;

					if (b != null && this.imageTransparentColor != Color.Empty)
					{
						// Icon-format bitmaps are stored without being made transparent.
						if (b.RawFormat.Guid != System.Drawing.Imaging.ImageFormat.Icon.Guid)
						{
							b.MakeTransparent(this.imageTransparentColor);
						}

						value = b;
					}

					this.image = value;
					Owner.InvalidateHeader();
					RaiseStyleChanged();
				}
			}
		}

		[
		C1Category("Appearance"),
		C1Description("NavBarPanelHeaderStyle.PanelHeaderImageTransparentColor",	"Gets or sets the color to treat as transparent in PanelHeaderImage images."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public Color ImageTransparentColor
		{
			get
			{
				return this.imageTransparentColor;
			}
			set
			{
				if (this.imageTransparentColor != value)
				{
					this.imageTransparentColor = value;

					// Setting the color back to Color.Empty does not restore pixels that were
					// already made transparent.
					if (value != Color.Empty)
					{
						Bitmap b = this.image as Bitmap;

						if (b != null && b.RawFormat.Guid != System.Drawing.Imaging.ImageFormat.Icon.Guid)
						{
							b.MakeTransparent(this.imageTransparentColor);
						}
					}

					Owner.InvalidateHeader();
					RaiseStyleChanged();
				}
			}
		}

		internal bool ShouldSerializeImageTransparentColor()
		{
			return this.imageTransparentColor != Color.Empty;
		}

		internal void ResetImageTransparentColor()
		{
			ImageTransparentColor = Color.Empty;
		}
		
		#endregion Properties

		#region Override methods

		internal override bool HasCustomValues()
		{
			// An assigned image counts as custom even though Image has no ShouldSerialize method;
			// its designer default comes from DefaultValue(null).
			return this.image != null ||
				ShouldSerializeImageTransparentColor() ||
				base.HasCustomValues();
		}

		internal override void ResetStyle()
		{
			if (HasCustomValues())
			{
				bool raiseStyleEvents = RaiseStyleEvents;
				RaiseStyleEvents = false;
				// Goes through the setter, so the header is invalidated even while notifications
				// are off.
				Image = null;
				ResetImageTransparentColor();
				base.ResetStyle();
				RaiseStyleEvents = raiseStyleEvents;
				RaiseStyleChanged();
			}
		}
		#endregion Override methods
	}
}
