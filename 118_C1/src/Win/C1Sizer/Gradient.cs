using System.Drawing.Drawing2D;
using System.Drawing;
using System.ComponentModel;
using C1.Util.Localization;


namespace C1.Win.C1Sizer
{
	/// <summary>
    /// Specifies how the gradient is drawn.
    /// </summary>
    public enum GradientMode
    {
		/// <summary>Specifies solid background color, gradients are not drawn.</summary>
		None,
		/// <summary>Gradient draws linearly from a starting background color to an ending color.</summary>
		Linear, 
		/// <summary>Gradient circles from a starting background color in the center to an ending color on the outside.</summary>
		Radial
	}

	/// <summary>
	/// Encapsulates properties and methods that control the appearance
	/// of C1Sizer's background gradient.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Gradient
	{
        /// <summary>
        /// Holds no values of its own. Every property reads and writes the sizer's Style, so all
        /// Gradient objects for one sizer share their settings.
        /// </summary>
        C1Sizer _sizer;

        /// <summary>
        /// Created only inside this assembly. The sizer must not be null, or every property access
        /// throws.
        /// </summary>
        internal Gradient( C1Sizer sizer)
        {
            _sizer = sizer;
         }

        #region Properties

        /// <summary>
		/// Gets or sets the secondary color used to build the background gradient.
		/// </summary>
		[C1Description("Gradient.BackColor2", "Gets or sets the secondary color used to build the background gradient.")]
		[C1Category("Gradient")]
		[DefaultValue(typeof(Color), "Transparent")]
		public Color BackColor2
		{
			get
			{
				return Style.GradientBackColor2;
			}

			set
			{
				Style.GradientBackColor2 = value;
				// Each setter invalidates the sizer so the new value is painted, even when the
				// same value is assigned again.
				Refresh();
			}
		}

		/// <summary>
		/// Gets or sets the type of gradient used to paint the background.
		/// </summary>
		[DefaultValue(GradientMode.None)]
		[C1Category("Gradient")]
		[C1Description("Gradient.Mode", "Gets or sets the type of gradient used to paint the background.")]
		public GradientMode Mode 
		{
			get
			{
				return Style.GradientMode;
			}
			set
			{
				Style.GradientMode = value;
				Refresh();
			}
		}

		/// <summary>
		/// Gets or sets whether to apply gamma correction to the background gradient.
		/// </summary>
		[C1Category("Gradient")]
		[C1Description("Gradient.GammaCorrection", "Gets or sets whether to apply gamma correction to the background gradient.")]
		[DefaultValue(true)]
		public bool GammaCorrection 
		{
			get
			{
				return Style.GradientGammaCorrection;
			}
			set
			{
				Style.GradientGammaCorrection = value;
				Refresh();
			}
		}


		/// <summary>
		/// Gets or sets the <see cref="Blend"/> object used to paint the background gradient.
		/// </summary>
		[TypeConverter(typeof(BlendConverter))]
		[DefaultValue((string)null)]
		[C1Category("Gradient")]
		[C1Description("Gradient.Blend", "Gets or sets the Blend object used to paint the background gradient.")]
		public Blend Blend
		{
			get
			{
				return Style.GradientBlend;
			}
			set
			{
				Style.GradientBlend = value;
				Refresh();
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="T:System.Drawing.Point"/> that represents the 
		/// center of a radial gradient background in percentage units.
		/// </summary>
		[Category("Gradient")]
		[DefaultValue(typeof(Point), "50,50")]
		[TypeConverter(typeof(PointConverter))]
		[C1Description("Gradient.Center", "Gets or sets the Point that represents the center of a radial gradient background in percentage units.")]
		public Point Center
		{
			get
			{
				// Given in percent of the sizer's size. The default of 50,50 puts the center in
				// the middle.
				return Style.GradientCenter;
			}
			set
			{
				Style.GradientCenter = value;
				Refresh();
			}
		}
		#endregion

		#region Private implementation
		private GradientStyle Style
		{
			get
			{
				// Read on every access, so this always reflects whatever Style the sizer holds at
				// that moment.
				return _sizer.Style;
			}
		}
		private void Refresh()
		{
			_sizer.Invalidate();
		}
		#endregion

    }
}
