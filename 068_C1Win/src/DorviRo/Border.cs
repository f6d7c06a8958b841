using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Win.DorviRoBase;
using C1.Util.Localization;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Description of border style.
	/// </summary>
	[TypeConverter(typeof(dorviRoTypeConverter))]
	public class Border 
	{
		// hosting style
		private baseChartStyle _s;

		// rounding
		private Rounding _r;


		/// <summary>
		/// Every property forwards to the hosting style's border, so this object holds no border
		/// state of its own.
		/// </summary>
		internal Border(baseChartStyle style)
		{
			_s = style;
			_r = new Rounding(_s);
		}


		/// <summary>
		/// Gets or sets the border style
		/// </summary>
		[Localized("Gets or sets the border style")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public BorderStyleEnum BorderStyle 
		{ 
			get
			{
				// The public enum and the base enum are cast by numeric value, so their members
				// have to line up one for one.
				return (BorderStyleEnum)_s.Border.BorderStyle;
			}
			set
			{
				_s.Border.BorderStyle = (C1.Win.DorviRoBase.BorderStyleEnum)value;
			}
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public bool ShouldSerializeBorderStyle()
		{
			return _s.shouldSerializeBorderStyle();
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public void ResetBorderStyle()
		{
			_s.ResetBorderStyle();
		}
		/// <summary>
		/// Gets or sets the border color
		/// </summary>
		[Localized("Gets or sets the border color")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color Color
		{
			get
			{
				return _s.Border.Color;
			}
			set
			{
				_s.Border.Color = value;
			}
		}
		/// <exclude/>
		public bool ShouldSerializeColor()
		{
			// Transparent counts as the default color, so only other colors are serialized.
			return !_s.Border.Color.Equals(Color.Transparent);
		}
		/// <summary>
		/// Gets or sets the border thickness
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localized("Gets or sets the border thickness")]
		[DefaultValue(1)]
		public int Thickness 
		{ 
			get
			{
				return _s.Border.Thickness;
			}
			set
			{
				_s.Border.Thickness = value;
			}
		}

		/// <summary>
		/// Gets the border rounding.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localized("Gets the border rounding.")]
		public Rounding Rounding
		{
			get
			{
				return _r;
			}
		}
	}
}
