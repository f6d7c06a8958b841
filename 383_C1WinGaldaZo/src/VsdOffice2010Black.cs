/*
 * Overrides VsdOffice2007 members so that the Office2010Black style gets its own colors. Text and
 * button colors are written into dictionaries keyed by state. Calendar and calculator property
 * objects are changed in place. Range-slider colors, metrics and brushes are returned when asked
 * for. Colors are built from integer values through VisualStyleDescriptor.SolidColor, and each
 * gradient pairs a color array with a stop-position array of the same length. The class keeps no
 * state of its own, so every getter and brush method builds its result again on each call.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
	internal class VsdOffice2010Black : VsdOffice2007
	{
		/// <summary>
		/// Identifies this descriptor as Office2010Black; the other members supply the colors that
		/// go with that value.
		/// </summary>
		public override VisualStyle VisualStyle { get { return VisualStyle.Office2010Black; } }

		/// <summary>
		/// Writes all four text states through the indexer, so an entry already present for a state
		/// is replaced and no duplicate-key error is raised. Each entry takes three colors;
		/// Disabled is the only one that puts a SolidColor value in the first slot, while the
		/// others pass Color.Black there.
		/// </summary>
		protected override void FillTxtColorTable(Dictionary<TxtState, TxtColors> txtColorTable)
		{
			txtColorTable[TxtState.Inactive] = new TxtColors(Color.Black,
				VisualStyleDescriptor.SolidColor(15263976), VisualStyleDescriptor.SolidColor(9013641));
			txtColorTable[TxtState.Active] = new TxtColors(Color.Black,
				VisualStyleDescriptor.SolidColor(16777215), VisualStyleDescriptor.SolidColor(9013641));
			txtColorTable[TxtState.Readonly] = new TxtColors(Color.Black,
				VisualStyleDescriptor.SolidColor(15724527), VisualStyleDescriptor.SolidColor(11782113));
			txtColorTable[TxtState.Disabled] = new TxtColors(VisualStyleDescriptor.SolidColor(12040119),
				VisualStyleDescriptor.SolidColor(15724527), VisualStyleDescriptor.SolidColor(13421772));
		}

		/// <summary>
		/// Fills the subdued button table for six states using two BtnColors forms: six arguments
		/// ending in one color, or seven ending in a gradient's color array and its stop positions,
		/// whose lengths match in each entry here (four and four, or six and six).
		/// </summary>
		protected override void FillBtnColorTableSubdued(Dictionary<BtnState, BtnColors> btnColorTable)
		{
			btnColorTable[BtnState.Disabled] = new BtnColors(
				Color.Empty, Color.Empty, VisualStyleDescriptor.SolidColor(12040119),
				VisualStyleDescriptor.SolidColor(15592941), VisualStyleDescriptor.SolidColor(9276813),
				Color.Empty);
			btnColorTable[BtnState.Inactive] = new BtnColors(
				VisualStyleDescriptor.SolidColor(9013641), Color.Empty, VisualStyleDescriptor.SolidColor(8158332),
				Color.Empty, VisualStyleDescriptor.SolidColor(5002076), VisualStyleDescriptor.SolidColor(15263976));
			btnColorTable[BtnState.InactiveChecked] = new BtnColors(
				TodoColor, TodoColor, TodoColor, TodoColor, VisualStyleDescriptor.SolidColor(5002076), TodoColor);
			// With stops at 0, 0.38, 0.42 and 1, the second and third colors sit close together,
			// so the main change happens in the band from 38% to 42% of the fill; here those two
			// colors are the same value, which leaves that band flat.
			btnColorTable[BtnState.Active] = new BtnColors(
				VisualStyleDescriptor.SolidColor(12040119), Color.Empty, VisualStyleDescriptor.SolidColor(8158332),
				VisualStyleDescriptor.SolidColor(16775371), VisualStyleDescriptor.SolidColor(5002076),
				new Color[] {
					VisualStyleDescriptor.SolidColor(15528181), VisualStyleDescriptor.SolidColor(14344423),
					VisualStyleDescriptor.SolidColor(14344423), VisualStyleDescriptor.SolidColor(15725302) },
				new float[] { 0f, 0.38f, 0.42f, 1f });
			// Hover and pressed pass white at alpha 96 of 255 in the second slot, where Active
			// passes Color.Empty.
			btnColorTable[BtnState.ActiveHover] = new BtnColors(
				VisualStyleDescriptor.SolidColor(14405273), Color.FromArgb(96, Color.White),
				VisualStyleDescriptor.SolidColor(8158332), VisualStyleDescriptor.SolidColor(16709835),
				VisualStyleDescriptor.SolidColor(5002076),
				new Color[] {
					VisualStyleDescriptor.SolidColor(16776418), VisualStyleDescriptor.SolidColor(16771222),
					VisualStyleDescriptor.SolidColor(16767349), VisualStyleDescriptor.SolidColor(16770981) },
				new float[] { 0f, 0.38f, 0.42f, 1f });
			// Pressed uses six stops: 0.05 and 0.12 make a narrow band near the start, and 0.45 to
			// 0.55 spreads the middle change over a tenth of the length.
			btnColorTable[BtnState.ActivePressed] = new BtnColors(
				VisualStyleDescriptor.SolidColor(11642226), Color.FromArgb(96, Color.White),
				VisualStyleDescriptor.SolidColor(8158332), VisualStyleDescriptor.SolidColor(16775371),
				VisualStyleDescriptor.SolidColor(5002076),
				new Color[] {
					VisualStyleDescriptor.SolidColor(12630437), VisualStyleDescriptor.SolidColor(14734514),
					VisualStyleDescriptor.SolidColor(15392959), VisualStyleDescriptor.SolidColor(15711607),
					VisualStyleDescriptor.SolidColor(250587192), VisualStyleDescriptor.SolidColor(16766038) },
				new float[] { 0f, 0.05f, 0.12f, 0.45f, 0.55f, 1f });
		}

		/// <summary>
		/// Fills the bright button table for the same six states as the subdued one; every entry
		/// except InactiveChecked uses the seven-argument gradient form.
		/// </summary>
		protected override void FillBtnColorTableBright(Dictionary<BtnState, BtnColors> btnColorTable)
		{
			btnColorTable[BtnState.Disabled] = new BtnColors(
				VisualStyleDescriptor.SolidColor(9871267), Color.FromArgb(96, Color.White),
				VisualStyleDescriptor.SolidColor(5668273), VisualStyleDescriptor.SolidColor(15592941),
				VisualStyleDescriptor.SolidColor(9276813),
				new Color[] {
					VisualStyleDescriptor.SolidColor(14081759), VisualStyleDescriptor.SolidColor(14410468),
					VisualStyleDescriptor.SolidColor(13555159), VisualStyleDescriptor.SolidColor(14738919) },
				new float[] { 0f, 0.38f, 0.42f, 1f });
			btnColorTable[BtnState.Inactive] = new BtnColors(
				VisualStyleDescriptor.SolidColor(9871267), Color.Empty, VisualStyleDescriptor.SolidColor(5668273),
				Color.Empty, VisualStyleDescriptor.SolidColor(4605510),
				new Color[] {
					VisualStyleDescriptor.SolidColor(14081759), VisualStyleDescriptor.SolidColor(14410468),
					VisualStyleDescriptor.SolidColor(13818331), VisualStyleDescriptor.SolidColor(14738919) },
				new float[] { 0f, 0.38f, 0.42f, 1f });
			btnColorTable[BtnState.InactiveChecked] = new BtnColors(
				TodoColor, TodoColor, TodoColor, TodoColor, TodoColor, TodoColor);
			btnColorTable[BtnState.Active] = new BtnColors(
				VisualStyleDescriptor.SolidColor(9871267), Color.FromArgb(96, Color.White),
				VisualStyleDescriptor.SolidColor(5668273), Color.Empty, VisualStyleDescriptor.SolidColor(4605510),
				new Color[] {
					VisualStyleDescriptor.SolidColor(14081759), VisualStyleDescriptor.SolidColor(14410468),
					VisualStyleDescriptor.SolidColor(13555159), VisualStyleDescriptor.SolidColor(14738919) },
				new float[] { 0f, 0.38f, 0.42f, 1f });
			// Hover differs from Active only in its first color and its gradient colors; the stop
			// positions are the same.
			btnColorTable[BtnState.ActiveHover] = new BtnColors(
				VisualStyleDescriptor.SolidColor(9871283), Color.FromArgb(96, Color.White),
				VisualStyleDescriptor.SolidColor(5668273), Color.Empty, VisualStyleDescriptor.SolidColor(4605510),
				new Color[] {
					VisualStyleDescriptor.SolidColor(16709589), VisualStyleDescriptor.SolidColor(16442792),
					VisualStyleDescriptor.SolidColor(16699464), VisualStyleDescriptor.SolidColor(16704927) },
				new float[] { 0f, 0.38f, 0.42f, 1f });
			// These gradient colors and six positions are the same as the pressed branch of
			// GetRangeSliderThumbBrush, but they are held in separate arrays, so changing one
			// leaves the other as it is.
			btnColorTable[BtnState.ActivePressed] = new BtnColors(
				VisualStyleDescriptor.SolidColor(8087108), Color.Empty, VisualStyleDescriptor.SolidColor(5668273),
				VisualStyleDescriptor.SolidColor(16709835), VisualStyleDescriptor.SolidColor(5723991),
				new Color[] {
					VisualStyleDescriptor.SolidColor(13408102), VisualStyleDescriptor.SolidColor(15181422),
					VisualStyleDescriptor.SolidColor(16626029), VisualStyleDescriptor.SolidColor(16689734),
					VisualStyleDescriptor.SolidColor(16616709), VisualStyleDescriptor.SolidColor(16761952) },
				new float[] { 0f, 0.05f, 0.12f, 0.45f, 0.55f, 1f });
		}

		/// <summary>
		/// Sets three properties on the object it is given and returns nothing; any other property
		/// keeps the value the caller already set. Line and arrow colors share one value in this
		/// style.
		/// </summary>
		protected override void AdjustMonthCalendarProps(VisualStyleDescriptor.MonthCalendarProps mcp)
		{
			mcp.Background = VisualStyleDescriptor.SolidColor(15856114);
			mcp.LineColor = VisualStyleDescriptor.SolidColor(9607588);
			mcp.ArrowColor = VisualStyleDescriptor.SolidColor(9607588);
		}

		/// <summary>
		/// Only the background changes, and it uses the same value as the month calendar background
		/// above.
		/// </summary>
		protected override void AdjustCalculatorProps(VsdOffice2007.CalculatorProps cp)
		{
			cp.Background = VisualStyleDescriptor.SolidColor(15856114);
		}

		/// <summary>
		/// GetRangeSliderBarBrush returns solid fills with the same values as this property and
		/// RangeSliderBarDisabledBackColor, but it does not read these properties.
		/// </summary>
		internal override Color RangeSliderBarBackColor
		{
			get { return VisualStyleDescriptor.SolidColor(16777215); }
		}

		internal override Color RangeSliderBarBorderColor
		{
			get { return VisualStyleDescriptor.SolidColor(9871267); }
		}

		internal override Color RangeSliderBarDisabledBackColor
		{
			get { return VisualStyleDescriptor.SolidColor(15724527); }
		}

		internal override Color RangeSliderBarDisabledBorderColor
		{
			get { return VisualStyleDescriptor.SolidColor(9871267); }
		}

		internal override Color RangeSliderBarSelectedAreaColor
		{
			get { return Color.Empty; }
		}

		/// <summary>
		/// The thumb back colors come from SystemColors, so they follow the current Windows color
		/// scheme, while the border colors stay fixed.
		/// </summary>
		internal override Color RangeSliderThumbBackColor
		{
			get { return SystemColors.Control; }
		}

		internal override Color RangeSliderThumbBorderColor
		{
			get { return VisualStyleDescriptor.SolidColor(9871267); }
		}

		internal override Color RangeSliderThumbHotBackColor
		{
			get { return SystemColors.ControlLightLight; }
		}

		internal override Color RangeSliderThumbHotBorderColor
		{
			// The hot and pressed border values equal the first colors of the bright ActiveHover
			// and ActivePressed entries.
			get { return VisualStyleDescriptor.SolidColor(9871283); }
		}

		internal override Color RangeSliderThumbPressedBackColor
		{
			get { return SystemColors.ControlDarkDark; }
		}

		internal override Color RangeSliderThumbPressedBorderColor
		{
			get { return VisualStyleDescriptor.SolidColor(8087108); }
		}

		internal override Color RangeSliderThumbDisabledBackColor
		{
			get { return SystemColors.InactiveCaption; }
		}

		internal override Color RangeSliderThumbDisabledBorderColor
		{
			get { return VisualStyleDescriptor.SolidColor(9871267); }
		}

		/// <summary>
		/// The radius follows the inherited Corners value, so changing Corners also changes the
		/// thumb.
		/// </summary>
		internal override int RangeSliderThumbCornerRadius
		{
			get { return Corners; }
		}

		internal override Padding RangeSliderThumbPadding
		{
			// Zero on all four sides.
			get { return new Padding(0); }
		}

		/// <summary>
		/// Only enabled affects the result; the brush is solid, so rect and angle play no part.
		/// Each call returns a new brush, and the caller must dispose it.
		/// </summary>
		internal override Brush GetRangeSliderBarBrush(Rectangle rect, bool enabled, int angle)
		{
			if (!enabled)
			{
				return new SolidBrush(VisualStyleDescriptor.SolidColor(15724527));
			}
			return new SolidBrush(VisualStyleDescriptor.SolidColor(16777215));
		}

		/// <summary>
		/// Builds a multi-stop linear gradient for the thumb. Pressed is tested first, then hot,
		/// then enabled. A pressed thumb that is also hot therefore gets the pressed gradient, and
		/// hot takes precedence over disabled.
		/// </summary>
		internal override Brush GetRangeSliderThumbBrush(Rectangle rect, bool hot, bool pressed, bool enabled, int angle)
		{
			// Both end colors are Color.Empty because InterpolationColors replaces them below. The
			// angle is in degrees, measured clockwise from the x-axis. A rect with zero width or
			// height makes this constructor throw.
			LinearGradientBrush br = new LinearGradientBrush(rect, Color.Empty, Color.Empty, angle);
			Color[] clrs;
			float[] pos;
			if (pressed)
			{
				clrs = new Color[] { VisualStyleDescriptor.SolidColor(13408102),
					VisualStyleDescriptor.SolidColor(15181422), VisualStyleDescriptor.SolidColor(16626029),
					VisualStyleDescriptor.SolidColor(16689734), VisualStyleDescriptor.SolidColor(16616709),
					VisualStyleDescriptor.SolidColor(16761952) };
				pos = new float[] { 0, 0.05f, 0.12f, 0.45f, 0.55f, 1 };
			}
			else if (hot)
			{
				clrs = new Color[] { VisualStyleDescriptor.SolidColor(16709589),
					VisualStyleDescriptor.SolidColor(16442792), VisualStyleDescriptor.SolidColor(16699464),
					VisualStyleDescriptor.SolidColor(16704927) };
				pos = new float[] { 0, 0.38f, 0.42f, 1 };
			}
			else if (!enabled)
			{
				// The disabled case has the same colors and stops as the enabled case below, but
				// each builds its own arrays.
				clrs = new Color[] { VisualStyleDescriptor.SolidColor(14081759),
					VisualStyleDescriptor.SolidColor(14410468), VisualStyleDescriptor.SolidColor(13555159),
					VisualStyleDescriptor.SolidColor(14738919) };
				pos = new float[] { 0, 0.38f, 0.42f, 1 };
			}
			else
			{
				clrs = new Color[] { VisualStyleDescriptor.SolidColor(14081759),
					VisualStyleDescriptor.SolidColor(14410468), VisualStyleDescriptor.SolidColor(13555159),
					VisualStyleDescriptor.SolidColor(14738919) };
				pos = new float[] { 0, 0.38f, 0.42f, 1 };
			}
			// Colors and Positions must be the same length, with the first position 0 and the last
			// 1, or GDI+ rejects the blend. Every branch keeps to this; for example, pressed has
			// six colors and six positions running from 0 to 1.
			ColorBlend cb = new ColorBlend(clrs.Length);
			cb.Colors = clrs;
			cb.Positions = pos;
			// Once InterpolationColors is set, the brush paints the multi-color blend instead of
			// its two end colors. The caller owns the returned brush and must dispose it.
			br.InterpolationColors = cb;
			return br;
		}

		/// <summary>
		/// Chains to the VsdOffice2007 constructor with a null argument; this class adds no fields.
		/// </summary>
		public VsdOffice2010Black()
			: base(null)
		{
		}
	}
}
