/*
 * Line stores a dash style, width and colour as attributes under the keys "LineStyle", "LineWidth"
 * and "LineColor". Border reads, tests and removes these same keys across its four sides. A shared
 * static line holding Solid, black and width 0 is the base whenever none is given, and each
 * property has matching ShouldSerialize and Reset helpers.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.Map
{
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Line : StyleObject
	{
		#region Constants
		private const DashStyle DefStyle = DashStyle.Solid;
		private const float DefWidth = 0f;
		private static readonly Color DefColor = Color.Black;
		private static readonly Line _baseLine;
		/// <summary>
		/// _baseLine is still null while this runs, so the shared default is built with no base of
		/// its own before its three attributes are set.
		/// </summary>
		static Line()
		{
			_baseLine = new Line(null, null);
			_baseLine.SetAttribute("LineStyle", DashStyle.Solid);
			_baseLine.SetAttribute("LineColor", DefColor);
			// Stored as a float, so the (float) cast in the Width getter can unbox it.
			_baseLine.SetAttribute("LineWidth", 0f);
		}
		#endregion

		#region Ctor
		/// <summary>
		/// Passing _baseLine explicitly has the same effect as passing null, because of the ?? in
		/// the internal constructor.
		/// </summary>
		public Line(Line parentLine) :
			this(_baseLine, parentLine)
		{ }

		internal Line(Line baseLine, Line parentLine) :
			base(baseLine ?? _baseLine, parentLine)
		{ }
		#endregion

		#region Overrides
		#region Properties
		[C1Category("Appearance")]
		[C1Description("Line.Style", "Gets or sets the style of the dashed line.")]
		[NotifyParentProperty(true)]
		[DefaultValue(DefStyle)]
		public DashStyle Style
		{
			// The casts in these getters assume each key holds the type its setter writes:
			// DashStyle, float or Color.
			get { return (DashStyle)GetAttribute("LineStyle"); }
			set { SetAttribute("LineStyle", value); }
		}
		public bool ShouldSerializeStyle()
		{
			return HasAttribute("LineStyle");
		}
		public void ResetStyle()
		{
			RemoveAttribute("LineStyle");
		}

		[C1Category("Appearance")]
		[C1Description("Line.Width", "Gets or sets the width of the line.")]
		[NotifyParentProperty(true)]
		[DefaultValue(DefWidth)]
		public float Width
		{
			get { return (float)GetAttribute("LineWidth"); }
			set { SetAttribute("LineWidth", value); }
		}
		public bool ShouldSerializeWidth()
		{
			return HasAttribute("LineWidth");
		}
		public void ResetWidth()
		{
			RemoveAttribute("LineWidth");
		}

		[C1Category("Appearance")]
		[C1Description("Line.Color", "Gets or sets the color of the line.")]
		[NotifyParentProperty(true)]
		public Color Color
		{
			get { return (Color)GetAttribute("LineColor"); }
			set { SetAttribute("LineColor", value); }
		}
		public bool ShouldSerializeColor()
		{
			return HasAttribute("LineColor");
		}
		public void ResetColor()
		{
			RemoveAttribute("LineColor");
		}
		#endregion
		#endregion
	}
}
