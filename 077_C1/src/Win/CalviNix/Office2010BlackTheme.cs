using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// A class that implements the <see cref="VisualStyle.Office2010Black"/> visual style colors.
	/// </summary>
	internal class Office2010BlackTheme : Office2007BlackTheme
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Office2010BlackTheme"/> class.
		/// </summary>
		/// <param name="mgr">A <see cref="IStyledControl"/> instance.</param>
		public Office2010BlackTheme(IStyledControl mgr) : base(mgr) {}

		#region Public

		/// <summary>
		/// Returns a <see cref="LookAndFeelEnum"/> enumeration value.
		/// </summary>
		public override LookAndFeelEnum LookAndFeelStyle
		{
			// Reports the Office2010 look while inheriting the Office2007Black palette.
			get { return LookAndFeelEnum.Office2010; }
		}

		/// <summary>
		/// Returns a <see cref="VisualStyle"/> enumeration value.
		/// </summary>
		public override VisualStyle GetVisualStyle()
		{
			return VisualStyle.Office2010Black;
		}

		#endregion

		#region Protected

		/// <summary>
		/// Returns a <see cref="BackgroundColorSet"/> instance.
		/// </summary>
		/// <returns>An instance of the <see cref="BackgroundColorSet"/> class.</returns>
		protected override BackgroundColorSet CreateHeaderAppearance()
		{
			// Keeps the Office2007Black header colours except for the members set below.
			BackgroundColorSet colors = base.CreateHeaderAppearance();
			colors.MenuBorder = Color.FromArgb(48, 48, 48);
			colors.StandardImageGutterBegin = Color.FromArgb(102, 102, 102);
			colors.StandardImageGutterEnd = Color.FromArgb(78, 78, 78);
			colors.TopLevelItemPressedText = Color.Black;
			colors.SubLevelSelectedBackground = Color.FromArgb(219, 225, 231);
			colors.SubLevelSelectedBorder = Color.FromArgb(186, 196, 207);
			// White top-level text goes with the dark menu colours set above.
			colors.TopLevelItemText = Color.White;
			return colors;
		}

		/// <summary>
		/// Fills the per-state <see cref="ItemColorSet" /> dictionary.
		/// </summary>
		/// <param name="colors">A dictionary of <see cref="ItemColorSet"/> instances.</param>
		protected override void ApplyStateAppearances(Dictionary<GlyphState, ItemColorSet> colors)
		{
			// The base call must come first. It creates the Exposed, Hot and ExposedHot entries
			// that the lines below modify; without it the indexer reads throw
			// KeyNotFoundException.
			base.ApplyStateAppearances(colors);
			// Only Inner and InnerExp change for Exposed. Its ButtonBorder keeps the inherited
			// value, unlike Hot and ExposedHot.
			colors[GlyphState.Exposed].Inner = Color.FromArgb(146, 146, 146);
			colors[GlyphState.Exposed].InnerExp = Color.FromArgb(118, 118, 118);
			colors[GlyphState.Hot].ButtonBorder = Color.FromArgb(46, 46, 46);
			colors[GlyphState.Hot].Inner = Color.FromArgb(94, 94, 93);
			colors[GlyphState.Hot].InnerExp = Color.FromArgb(82, 82, 82);
			colors[GlyphState.ExposedHot].ButtonBorder = Color.FromArgb(50, 50, 50);
			colors[GlyphState.ExposedHot].Inner = Color.FromArgb(66, 66, 66);
			colors[GlyphState.ExposedHot].InnerExp = Color.FromArgb(72, 72, 72);

		}

		/// <summary>
		/// Returns a <see cref="TabAppearance"/> instance.
		/// </summary>
		/// <returns>An instance of the <see cref="TabAppearance"/> class.</returns>
		protected override TabAppearance CreateTabAppearance()
		{
			// Only the members below differ from the Office2007Black tabs.
			TabAppearance colors = base.CreateTabAppearance();
			colors.TabInnerHot = GetColor(7434609);
			// Both members get the same colour. TabStripGradientPressedBegin is not overridden
			// here, unlike in Office2010BlueTheme.
			colors.TabStripGradientBegin = colors.TabStripGradientPressedEnd = GetColor(6184542);
			// The active and inactive strip borders differ here, whereas the blue and silver
			// themes set both to black.
			colors.ActiveTabStripBorder = Color.White;
			colors.InactiveTabStripBorder = Color.Black;
			// Three stops to match the three-colour arrays assigned below. The inherited
			// four-colour arrays that are not replaced keep their own length.
			colors.TabBackgroundPositions = new float[] { 0, 0.3f, 1 };
			colors.InactiveTabBackground = new Color[]
			{
				GetColor(9737623), GetColor(8289918), GetColor(8355711)
			};
			colors.InactiveTabStripBackground = new Color[]
			{
				GetColor(13619151), GetColor(13553358), GetColor(13290186)
			};
			return colors;
		}

		/// <summary>
		/// Returns the base <see cref="Color"/> of the style.
		/// </summary>
		public override Color GetBaseColor()
		{
			return GetColor(12500670);
		}

		/// <summary>
		/// Returns the shadow <see cref="Color"/> of the style.
		/// </summary>
		public override Color ShadowColor
		{
			get { return GetColor(8882055); }
		}

		/// <summary>
		/// Replaces Inner and both border blends on top of the Office2007Black button colours.
		/// </summary>
		protected override ButtonAppearance CreateButtonAppearance()
		{
			ButtonAppearance colors = base.CreateButtonAppearance();
			colors.Inner = GetColor(7434609);
			// Five identical colours give a solid outer border, and the count matches
			// OutsideBorderPosition.
			colors.OutsideBorderBlend = new Color[]
			{
				GetColor(16242763), GetColor(16242763), GetColor(16242763), GetColor(16242763), GetColor(16242763)
			};
			colors.OutsideBorderPosition = new float[] { 0, 0.45f, 0.55f, 0.65f, 1 };
			colors.InsideBorderBlend = new Color[]
			{
				GetColor(16641715), GetColor(16639116), GetColor(16639629), GetColor(16640673), GetColor(16645611)
			};
			return colors;
		}
		#endregion
	}
}
