/*
 * Abstract base for bullet graph label styles that keeps color, font and font size as styled
 * properties of the base style. Each property has serialize and reset checks against the matching
 * style of the default theme. ApplyToStyle copies all three values onto a gauge labels, single
 * label or caption object.
 */
using System.Drawing;
using System.Drawing.Design;

namespace C1.Win.C1Gauge.BulletGraph
{
	public abstract class BulletGraphLabelStyle : BaseStyle
	{
		internal BulletGraphLabelStyle(BulletGraphThemeProvider provider, string name) : base(provider, name, new StyledPropertyInfo[]{
				new StyledPropertyInfo("Color", typeof(Color)),
				new StyledPropertyInfo("Font", typeof(Font)),
				new StyledPropertyInfo("FontSize", typeof(double)) })
		{
			Root = "C1Gauge\\BulletGraph\\Labels\\" + this.Name;
            Color = Color.Black;
            Font = null;
            FontSize = double.NaN;
        }

		/// <summary>
		/// Gets or sets the color of the C1BulletGraph element.
		/// </summary>
		[Localization.C1Description("Style.Color", "Gets or sets the color of the C1BulletGraph element.")]
		public Color Color
		{
			get { return (Color)GetProperty("Color"); }
			set { SetProperty("Color", value); }
		}

		protected bool ShouldSerializeColor()
		{
			return Color != (DefaultLabelStyle?.Color ?? Color.Black);
		}

		protected void ResetColor()
		{
			Color = DefaultLabelStyle?.Color ?? Color.Black;
		}

		/// <summary>
		/// Gets or sets text font of element.
		/// </summary>
		[Localization.C1Description("Style.Font", "Gets or sets text font of element.")]
		public Font Font
		{
			get { return (Font)GetProperty("Font"); }
			set { SetProperty("Font", value); }
		}

		protected bool ShouldSerializeFont()
		{
			// Static Equals handles a null Font on either side, so a null font against a missing
			// default style is not serialized.
			return !Equals(Font, DefaultLabelStyle?.Font);
		}

		protected void ResetFont()
		{
			Font = DefaultLabelStyle?.Font;
		}

		[Localization.C1Description("BulletGraphLabelStyle.FontSize", "Gets or sets the font size of the C1BulletGraph element.")]
		public double FontSize
		{
			get { return (double)GetProperty("FontSize"); }
			set { SetProperty("FontSize", value); }
		}

		protected bool ShouldSerializeFontSize()
		{
			// Static Equals on boxed doubles treats NaN as equal to NaN, whereas NaN != NaN is
			// true and would mark an untouched NaN size for serialization.
			return !Equals(FontSize, DefaultLabelStyle?.FontSize ?? double.NaN);
		}

		protected void ResetFontSize()
		{
			FontSize = DefaultLabelStyle?.FontSize ?? double.NaN;
		}

		internal void ApplyToStyle(object dst)
		{
			// The target types are tried in order and the first match receives all three values; a
			// null target or any other type is left unchanged.
			C1GaugeLabels cla = dst as C1GaugeLabels;
			if (cla != null)
			{
				cla.Color = Color;
				cla.Font = Font;
				cla.FontSize = FontSize;
				return;
			}

            C1GaugeSingleLabel cslSingle = dst as C1GaugeSingleLabel;
            if (cslSingle != null)
            {
                cslSingle.Color = Color;
                cslSingle.Font = Font;
                cslSingle.FontSize = FontSize;
                return;
            }

			C1GaugeCaption capt = dst as C1GaugeCaption;
			if (capt != null)
			{
				capt.Color = Color;
				capt.Font = Font;
				capt.FontSize = FontSize;
				return;
			}
		}

		private BulletGraphLabelStyle DefaultLabelStyle
		{
			get
			{
				return DefaultStyle as BulletGraphLabelStyle;
			}
		}

    }
}
