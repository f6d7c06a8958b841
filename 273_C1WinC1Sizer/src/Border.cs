using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace C1.Win.C1Sizer
{
	/// <summary>
	/// Defines a border to be rendered around a <see cref="C1Sizer"/> control.
	/// </summary>
	[
		TypeConverter(typeof(ExpandableObjectConverter))
	]
    public class Border
    {
		/// <summary>
		/// Wraps the owning sizer's Style, so every value read or written here lives in that Style
		/// object rather than in this instance.
		/// </summary>
		private C1Sizer _sizer;
		internal Border(C1Sizer sizer)
		{
			_sizer = sizer;
		}

		/// <summary>
		/// Gets or sets the radii of the control corners.
		/// </summary>
		[C1.Win.Localization.C1Category(typeof(Strings), "Border")]
		[DefaultValue(typeof(Corners), "0")]
		[C1.Win.Localization.C1Description(typeof(Strings), "Border.Corners", "Gets or sets the radii of the control corners.")]
		public Corners Corners
		{
			get { return Style.Corners; }
			// Corner radii only change how the control is painted, so a repaint is enough and no
			// layout pass is done.
			set { Style.Corners = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets the thickness of the border around the control.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">The new value must be at least zero for each side.</exception>
		[C1.Win.Localization.C1Category(typeof(Strings), "Border")]
		[DefaultValue(typeof(Padding), "0, 0, 0, 0")]
		[C1.Win.Localization.C1Description(typeof(Strings), "Border.Thickness", "Gets or sets the thickness of the border around the control.")]
		public Padding Thickness
		{
			get { return Style.Border; }
			// Border thickness shrinks the area the grid lays out in, so the grid and child
			// controls must be recomputed, not just repainted.
			set { Style.Border = value; _sizer.UpdateLayout(); }
		}

		/// <summary>
		/// Gets or sets the border color.
		/// </summary>
		[C1.Win.Localization.C1Category(typeof(Strings), "Border")]
		[DefaultValue(typeof(Color), "Black")]
		[C1.Win.Localization.C1Description(typeof(Strings), "Border.Color", "Gets or sets the border color.")]
		public Color Color
		{
			get { return Style.BorderColor; }
			set { Style.BorderColor = value; Invalidate(); }
		}

		/// <summary>
		/// Read through the sizer each time because the sizer's Style property can be replaced, and
		/// a cached reference would then be stale.
		/// </summary>
		private Style Style { get {return _sizer.Style;} }

		private void Invalidate() { _sizer.Invalidate(); }
	}
}
