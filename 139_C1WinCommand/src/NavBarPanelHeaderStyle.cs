using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Command;
using C1.Win.Command.Localization;
using System.Drawing.Imaging;


namespace C1.Win.Command
{
	/// <summary>
	/// Represents style of a header of active panel
	/// </summary>
    public class NavBarPanelHeaderStyle: NavBarHeaderStyle, IDisposable
	{
		#region Constants

		/// <summary>
		/// Static and shared by all instances. Both are passed to the base constructor as its
		/// default fonts.
		/// </summary>
		private static Font s_defaultPanelHeaderFont = new Font("Arial", 12f, FontStyle.Bold);
		private static Font s_defaultPanelHeaderFont2010 = new Font("Tahoma", 8);
		#endregion

		#region Private members

		private System.Drawing.Image _panelHeaderImage = null;
		private Color _panelHeaserImageTransparentColor;
		#endregion

		#region Constructor
		internal NavBarPanelHeaderStyle(C1NavBar owner) : base(owner, NavBarBaseStyle.ButtonState.PanelHeader, s_defaultPanelHeaderFont, s_defaultPanelHeaderFont2010, 24)
		{
			// Reset runs with events off so the initial defaults raise no StyleChanged. Events are
			// then switched on regardless of their earlier state.
			FireEvents = false;
			ResetStyle();
			FireEvents = true;
		}
		#endregion

		#region Public API members
		/// <summary>
		/// Clears all resources used by this <see cref="NavBarPanelHeaderStyle"/>.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases the unmanaged resources used and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">Specifies whether explicitly disposing this resource</param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The image assigned last is disposed here, so the caller gives up that image when
				// assigning it. Replacing or clearing Image does not dispose the previous image.
				if (_panelHeaderImage != null)
					_panelHeaderImage.Dispose();
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the height of panels header.
		/// </summary>
		/// <remarks>
		/// <para>Height of panels header should be positive value.</para>
		/// </remarks>
		public override int Height
		{
			get
			{
				return base.Height;
			}
			set
			{
				// Same rule as the button height: values below 1, or not less than the owner's
				// height, are ignored without an exception.
				if (base.Height != value && value > 0 && value < Owner.Height)
				{
					base.Height = value;
					Owner.RedrawControl(true);
					RaiseStyleChanged();
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the image that is displayed on the header of the active panel.
		/// </summary>
		/// <value>The image that is displayed on the header of the active panel.</value>
		/// <remarks>The <b>Image</b> property allows you to specify an image to be display on
		/// the panel header. The image will be displayed centered vertically and horizontally.</remarks>
		[
		C1Description("NavBarPanelHeaderStyle.PanelHeaderImage", "Gets or sets the image that is displayed on the header of the active panel."),
		C1Category("Appearance"),
		DefaultValue(null),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public System.Drawing.Image Image
		{
			get { return _panelHeaderImage; }
			set 
			{
				if (_panelHeaderImage != value)
				{
					// MakeTransparent changes the caller's bitmap in place with no copy, so any
					// other user of that Bitmap sees the change too. Icons and images that are not
					// bitmaps are stored as given.
					Bitmap bmp = value as Bitmap;
					if ((bmp != null) && (_panelHeaserImageTransparentColor != Color.Empty))
					{
                        if (bmp.RawFormat.Guid != ImageFormat.Icon.Guid)
							bmp.MakeTransparent(_panelHeaserImageTransparentColor);
                        value = bmp;
					}
					_panelHeaderImage = value;
					Owner.RedrawPanelHeader();
					RaiseStyleChanged();
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the color to treat as transparent in PanelHeaderImage images.
		/// </summary>
		[
		C1Description("NavBarPanelHeaderStyle.PanelHeaderImageTransparentColor", "Gets or sets the color to treat as transparent in PanelHeaderImage images."),
		C1Category("Appearance"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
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
					// Setting Empty only stops further changes. Pixels already made transparent in
					// the current bitmap stay transparent.
					if (value != Color.Empty)
					{
						Bitmap bmp = _panelHeaderImage as Bitmap;
						if ((bmp != null) && (bmp.RawFormat.Guid != ImageFormat.Icon.Guid))
						{
							bmp.MakeTransparent(value);
						}
					}
					Owner.RedrawPanelHeader();
					RaiseStyleChanged();
				}
			}
		}
        
        internal bool ShouldSerializeImageTransparentColor()
		{
			return _panelHeaserImageTransparentColor != Color.Empty;
		}

		internal void ResetImageTransparentColor()
		{
			ImageTransparentColor = Color.Empty;
		}
		#endregion
		
		#region Overrideables

		internal override bool ShouldSerialize()
		{
			// A set image, a non-empty transparent colour or any non-default base setting counts
			// as something to serialize.
			return 
				_panelHeaderImage!=null || 
				ShouldSerializeImageTransparentColor()||
				base.ShouldSerialize();
		}

		internal override void ResetStyle()
		{
			if (ShouldSerialize())
			{
				bool b = this.FireEvents;
				this.FireEvents = false;

				// The image is cleared before the colour is reset, so resetting the colour finds
				// no bitmap to change. The old image is not disposed here.
				Image = null;
				ResetImageTransparentColor();
				base.ResetStyle();

				this.FireEvents = b;

				RaiseStyleChanged();
			}
		}
		#endregion
    }
}
