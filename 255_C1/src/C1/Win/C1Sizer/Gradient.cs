using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using C1.Win.Localization;

namespace C1.Win.C1Sizer
{
	/// <summary>
	/// Specifies the type of gradient used by C1Sizer to paint the background.
	/// </summary>
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Gradient
	{
		private C1Sizer _ownerControl;

		// ctor.
		internal Gradient(C1Sizer ctl)
		{
			_ownerControl = ctl;
		}

		/// <summary>
		/// Gets or sets the secondary color used to build the background gradient.
		/// </summary>
		[C1Description(typeof(Strings), "Gradient.BackColor2", "Gets or sets the secondary color used to build the background gradient."), DefaultValue(typeof(Color), "Transparent")]
		[C1Category(typeof(Strings), "Gradient")]
		public Color BackColor2
		{
			// The gradient keeps no state of its own; every property reads and writes the owner's
			// Style, so two Gradient objects on one sizer share the same values.
			get { return Style.BackColor2; }
			// Each setter invalidates the whole owner control, because the gradient covers the
			// full background and a partial repaint would leave stale bands.
			set { Style.BackColor2 = value; UpdateControl(); }
		}
		/// <summary>
		/// Gets or sets the type of gradient used to paint the background.
		/// </summary>
		[C1Description(typeof(Strings), "Gradient.Mode", "Gets or sets the type of gradient used to paint the background."), DefaultValue(GradientMode.None)]
		[C1Category(typeof(Strings), "Gradient")]
		public GradientMode Mode
		{
			get { return Style.GradientMode; }
			set { Style.GradientMode = value; UpdateControl(); }
		}
		/// <summary>
		/// Gets or sets whether to apply gamma correction to the background gradient.
		/// </summary>
		[C1Description(typeof(Strings), "Gradient.GammaCorrection", "Gets or sets whether to apply gamma correction to the background gradient."), DefaultValue(true)]
		[C1Category(typeof(Strings), "Gradient")]
		public bool GammaCorrection
		{
			get { return Style.GammaCorrection; }
			set { Style.GammaCorrection = value; UpdateControl(); }
		}
		/// <summary>
		/// Gets or sets the Blend object used to paint the background gradient.
		/// </summary>
		[C1Description(typeof(Strings), "Gradient.Blend", "Gets or sets the Blend object used to paint the background gradient."), DefaultValue(null)]
		[TypeConverter(typeof(C1.Win.C1Sizer.BlendConverter))]
		[C1Category(typeof(Strings), "Gradient")]
		public System.Drawing.Drawing2D.Blend Blend
		{
			get { return Style.GradientBlend; }
			set { Style.GradientBlend = value; UpdateControl(); }
		}
		/// <summary>
		/// Gets or sets the Point that represents the center of a radial gradient background in percentage units.
		/// </summary>
		[C1Description(typeof(Strings), "Gradient.Center", "Gets or sets the Point that represents the center of a radial gradient background in percentage units."), DefaultValue(typeof(Point), "50,50")]
		[TypeConverter(typeof(System.Drawing.PointConverter))]
		[C1Category(typeof(Strings), "Gradient")]
		public Point Center
		{
			get { return Style.GradientCenter; }
			set { Style.GradientCenter = value; UpdateControl(); }
		}

		/// <summary>
		/// Resolved on each access rather than cached, so a Style replaced on the owner is picked
		/// up without rebinding.
		/// </summary>
		private Style Style
		{ get	{ return _ownerControl.Style; } }
		private void UpdateControl()
		{ _ownerControl.Invalidate(); }
	}
}
