/*
 * Gives the Office2010Silver style its colors by overriding VsdOffice2007 members. State-keyed
 * dictionaries receive the text and button colors. Calendar and calculator settings are changed on
 * the objects passed in. The range-slider properties and brush methods return colors, a corner
 * radius, padding and brushes. SolidColor turns integer values into colors, and every gradient
 * pairs colors with stop positions of equal count. No fields are added, so each result is built
 * again whenever it is requested.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
	internal class VsdOffice2010Silver : VsdOffice2007
	{
		/// <summary>
		/// Identifies this descriptor as Office2010Silver; the members below supply the colors that
		/// go with that value.
		/// </summary>
		public override VisualStyle VisualStyle { get { return VisualStyle.Office2010Silver; } }

		/// <summary>
		/// Each assignment uses the indexer, so it overwrites an existing entry for that state
		/// instead of failing on a duplicate key. Black text is used for every state except
		/// Disabled, which takes a SolidColor value first.
		/// </summary>
		protected override void FillTxtColorTable(Dictionary<TxtState, TxtColors> txtColorTable)
		{
			txtColorTable[TxtState.Inactive] = new TxtColors(Color.Black,
				VisualStyleDescriptor.SolidColor(15264492), VisualStyleDescriptor.SolidColor(11121080));
			txtColorTable[TxtState.Active] = new TxtColors(Color.Black,
				VisualStyleDescriptor.SolidColor(16777215), VisualStyleDescriptor.SolidColor(10790052));
			txtColorTable[TxtState.Readonly] = new TxtColors(Color.Black,
				VisualStyleDescriptor.SolidColor(15724527), VisualStyleDescriptor.SolidColor(11782113));
			txtColorTable[TxtState.Disabled] = new TxtColors(VisualStyleDescriptor.SolidColor(12040119),
				VisualStyleDescriptor.SolidColor(15724527), VisualStyleDescriptor.SolidColor(11647942));
		}

		/// <summary>
		/// Six button states are filled. An entry ends either in one color (six arguments) or in a
		/// gradient's colors and positions (seven arguments), and the colors and positions in each
		/// gradient here have the same count.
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
			// The second and third colors are the same value and sit at 0.38 and 0.42, so the fill
			// holds flat across that band between the two outer transitions.
			btnColorTable[BtnState.Active] = new BtnColors(
				VisualStyleDescriptor.SolidColor(12040119), Color.Empty, VisualStyleDescriptor.SolidColor(8158332),
				VisualStyleDescriptor.SolidColor(16775371), VisualStyleDescriptor.SolidColor(5002076),
				new Color[] {
					VisualStyleDescriptor.SolidColor(15528181), VisualStyleDescriptor.SolidColor(14344423),
					VisualStyleDescriptor.SolidColor(14344423), VisualStyleDescriptor.SolidColor(15725302) },
				new float[] { 0f, 0.38f, 0.42f, 1f });
			// The second slot carries white at alpha 96 of 255 for hover and pressed; Active
			// leaves it as Color.Empty.
			btnColorTable[BtnState.ActiveHover] = new BtnColors(
				VisualStyleDescriptor.SolidColor(14405273), Color.FromArgb(96, Color.White),
				VisualStyleDescriptor.SolidColor(8158332), VisualStyleDescriptor.SolidColor(16775371),
				VisualStyleDescriptor.SolidColor(5002076),
				new Color[] {
					VisualStyleDescriptor.SolidColor(16776418), VisualStyleDescriptor.SolidColor(16771222),
					VisualStyleDescriptor.SolidColor(16767349), VisualStyleDescriptor.SolidColor(16770981) },
				new float[] { 0f, 0.38f, 0.42f, 1f });
			// Six stops: 0.05 and 0.12 form a thin band at the start, and 0.45 to 0.55 places the
			// central change across a tenth of the length.
			btnColorTable[BtnState.ActivePressed] = new BtnColors(
				VisualStyleDescriptor.SolidColor(11642226), Color.FromArgb(96, Color.White),
				VisualStyleDescriptor.SolidColor(8158332), VisualStyleDescriptor.SolidColor(16775371),
				VisualStyleDescriptor.SolidColor(5002076),
				new Color[] {
					VisualStyleDescriptor.SolidColor(12630437), VisualStyleDescriptor.SolidColor(14734514),
					VisualStyleDescriptor.SolidColor(15392959), VisualStyleDescriptor.SolidColor(15711607),
					VisualStyleDescriptor.SolidColor(251635768), VisualStyleDescriptor.SolidColor(16766038) },
				new float[] { 0f, 0.05f, 0.12f, 0.45f, 0.55f, 1f });
		}

		/// <summary>
		/// The bright table covers the same six states; all entries except InactiveChecked use the
		/// gradient form.
		/// </summary>
		protected override void FillBtnColorTableBright(Dictionary<BtnState, BtnColors> btnColorTable)
		{
			// Disabled, Inactive and Active share one gradient and first color. Inactive differs
			// from Active only by Color.Empty in the second slot, and Disabled also differs in its
			// fourth and fifth colors.
			btnColorTable[BtnState.Disabled] = new BtnColors(
				VisualStyleDescriptor.SolidColor(13093064), Color.FromArgb(96, Color.White),
				VisualStyleDescriptor.SolidColor(5668273), VisualStyleDescriptor.SolidColor(15592941),
				VisualStyleDescriptor.SolidColor(9276813),
				new Color[] {
					VisualStyleDescriptor.SolidColor(15856627), VisualStyleDescriptor.SolidColor(15790834),
					VisualStyleDescriptor.SolidColor(15198958), VisualStyleDescriptor.SolidColor(16185336) },
				new float[] { 0f, 0.38f, 0.42f, 1f });
			btnColorTable[BtnState.Inactive] = new BtnColors(
				VisualStyleDescriptor.SolidColor(13093064), Color.Empty, VisualStyleDescriptor.SolidColor(5668273),
				Color.Empty, VisualStyleDescriptor.SolidColor(1393291),
				new Color[] {
					VisualStyleDescriptor.SolidColor(15856627), VisualStyleDescriptor.SolidColor(15790834),
					VisualStyleDescriptor.SolidColor(15198958), VisualStyleDescriptor.SolidColor(16185336) },
				new float[] { 0f, 0.38f, 0.42f, 1f });
			btnColorTable[BtnState.InactiveChecked] = new BtnColors(
				TodoColor, TodoColor, TodoColor, TodoColor, TodoColor, TodoColor);
			btnColorTable[BtnState.Active] = new BtnColors(
				VisualStyleDescriptor.SolidColor(13093064), Color.FromArgb(96, Color.White),
				VisualStyleDescriptor.SolidColor(5668273), Color.Empty, VisualStyleDescriptor.SolidColor(1393291),
				new Color[] {
					VisualStyleDescriptor.SolidColor(15856627), VisualStyleDescriptor.SolidColor(15790834),
					VisualStyleDescriptor.SolidColor(15198958), VisualStyleDescriptor.SolidColor(16185336) },
				new float[] { 0f, 0.38f, 0.42f, 1f });
			// Hover matches Active in every argument except the gradient colors.
			btnColorTable[BtnState.ActiveHover] = new BtnColors(
				VisualStyleDescriptor.SolidColor(13093064), Color.FromArgb(96, Color.White),
				VisualStyleDescriptor.SolidColor(5668273), Color.Empty, VisualStyleDescriptor.SolidColor(1393291),
				new Color[] {
					VisualStyleDescriptor.SolidColor(16709589), VisualStyleDescriptor.SolidColor(16442792),
					VisualStyleDescriptor.SolidColor(16765000), VisualStyleDescriptor.SolidColor(16770463) },
				new float[] { 0f, 0.38f, 0.42f, 1f });
			// These pressed gradient colors and six stops equal the pressed branch of
			// GetRangeSliderThumbBrush, but each keeps its own arrays, so they must be edited
			// together to stay alike.
			btnColorTable[BtnState.ActivePressed] = new BtnColors(
				VisualStyleDescriptor.SolidColor(8087109), Color.Empty, VisualStyleDescriptor.SolidColor(5668273),
				VisualStyleDescriptor.SolidColor(16775371), VisualStyleDescriptor.SolidColor(5002076),
				new Color[] {
					VisualStyleDescriptor.SolidColor(13407846), VisualStyleDescriptor.SolidColor(15181421),
					VisualStyleDescriptor.SolidColor(16560493), VisualStyleDescriptor.SolidColor(16755270),
					VisualStyleDescriptor.SolidColor(16747781), VisualStyleDescriptor.SolidColor(16761936) },
				new float[] { 0f, 0.05f, 0.12f, 0.45f, 0.55f, 1f });
		}

		/// <summary>
		/// Sets three properties on the object it is given and returns nothing; the line and arrow
		/// colors differ in this style.
		/// </summary>
		protected override void AdjustMonthCalendarProps(VisualStyleDescriptor.MonthCalendarProps mcp)
		{
			mcp.Background = VisualStyleDescriptor.SolidColor(15790578);
			mcp.LineColor = VisualStyleDescriptor.SolidColor(7237007);
			mcp.ArrowColor = VisualStyleDescriptor.SolidColor(10855613);
		}

		/// <summary>
		/// Uses the same background value as the month calendar above.
		/// </summary>
		protected override void AdjustCalculatorProps(VsdOffice2007.CalculatorProps cp)
		{
			cp.Background = VisualStyleDescriptor.SolidColor(15790578);
		}

		/// <summary>
		/// GetRangeSliderBarBrush fills with the same values as this property and
		/// RangeSliderBarDisabledBackColor, but it does not read them.
		/// </summary>
		internal override Color RangeSliderBarBackColor
		{
			get { return VisualStyleDescriptor.SolidColor(16777215); }
		}

		/// <summary>
		/// Every border color in this style except the pressed thumb border uses this same value,
		/// which is also the first color of most bright button entries.
		/// </summary>
		internal override Color RangeSliderBarBorderColor
		{
			get { return VisualStyleDescriptor.SolidColor(13093064); }
		}

		internal override Color RangeSliderBarDisabledBackColor
		{
			get { return VisualStyleDescriptor.SolidColor(15724527); }
		}

		internal override Color RangeSliderBarDisabledBorderColor
		{
			get { return VisualStyleDescriptor.SolidColor(13093064); }
		}

		internal override Color RangeSliderBarSelectedAreaColor
		{
			get { return Color.Empty; }
		}

		/// <summary>
		/// The thumb back colors are taken from SystemColors, so they follow the user's Windows
		/// colors, while the border colors stay fixed.
		/// </summary>
		internal override Color RangeSliderThumbBackColor
		{
			get { return SystemColors.Control; }
		}

		internal override Color RangeSliderThumbBorderColor
		{
			get { return VisualStyleDescriptor.SolidColor(13093064); }
		}

		internal override Color RangeSliderThumbHotBackColor
		{
			get { return SystemColors.ControlLightLight; }
		}

		internal override Color RangeSliderThumbHotBorderColor
		{
			get { return VisualStyleDescriptor.SolidColor(13093064); }
		}

		internal override Color RangeSliderThumbPressedBackColor
		{
			get { return SystemColors.ControlDarkDark; }
		}

		/// <summary>
		/// Equal to the first color of the bright ActivePressed entry.
		/// </summary>
		internal override Color RangeSliderThumbPressedBorderColor
		{
			get { return VisualStyleDescriptor.SolidColor(8087109); }
		}

		internal override Color RangeSliderThumbDisabledBackColor
		{
			get { return SystemColors.InactiveCaption; }
		}

		internal override Color RangeSliderThumbDisabledBorderColor
		{
			get { return VisualStyleDescriptor.SolidColor(13093064); }
		}

		/// <summary>
		/// The thumb radius follows the inherited Corners value.
		/// </summary>
		internal override int RangeSliderThumbCornerRadius
		{
			get { return Corners; }
		}

		/// <summary>
		/// Zero on all four sides.
		/// </summary>
		internal override Padding RangeSliderThumbPadding
		{
			get { return new Padding(0); }
		}

		/// <summary>
		/// The result depends only on enabled; a solid brush ignores rect and angle. Each call
		/// returns a new brush, and the caller must dispose it.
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
		/// Picks the thumb gradient in this order: pressed, then hot, then enabled. A thumb that is
		/// both pressed and hot is drawn pressed, and a hot thumb gets the hot gradient even when
		/// disabled.
		/// </summary>
		internal override Brush GetRangeSliderThumbBrush(Rectangle rect, bool hot, bool pressed, bool enabled, int angle)
		{
			// The two Color.Empty endpoints are replaced once InterpolationColors is set. The
			// angle is in degrees, measured clockwise from the x-axis, and a rect with zero width
			// or height makes this constructor throw.
			LinearGradientBrush br = new LinearGradientBrush(rect, Color.Empty, Color.Empty, angle);
			Color[] clrs;
			float[] pos;
			if (pressed)
			{
				clrs = new Color[] { VisualStyleDescriptor.SolidColor(13407846),
					VisualStyleDescriptor.SolidColor(15181421), VisualStyleDescriptor.SolidColor(16560493),
					VisualStyleDescriptor.SolidColor(16755270), VisualStyleDescriptor.SolidColor(16747781),
					VisualStyleDescriptor.SolidColor(16761936) };
				pos = new float[] { 0, 0.05f, 0.12f, 0.45f, 0.55f, 1 };
			}
			else if (hot)
			{
				// The hot gradient equals the bright ActiveHover gradient.
				clrs = new Color[] { VisualStyleDescriptor.SolidColor(16709589),
					VisualStyleDescriptor.SolidColor(16442792), VisualStyleDescriptor.SolidColor(16765000),
					VisualStyleDescriptor.SolidColor(16770463) };
				pos = new float[] { 0, 0.38f, 0.42f, 1 };
			}
			else if (!enabled)
			{
				// This case uses the same four colors and stops as the enabled case, which are
				// also the colors of the bright Disabled, Inactive and Active entries.
				clrs = new Color[] { VisualStyleDescriptor.SolidColor(15856627),
					VisualStyleDescriptor.SolidColor(15790834), VisualStyleDescriptor.SolidColor(15198958),
					VisualStyleDescriptor.SolidColor(16185336) };
				pos = new float[] { 0, 0.38f, 0.42f, 1 };
			}
			else
			{
				clrs = new Color[] { VisualStyleDescriptor.SolidColor(15856627),
					VisualStyleDescriptor.SolidColor(15790834), VisualStyleDescriptor.SolidColor(15198958),
					VisualStyleDescriptor.SolidColor(16185336) };
				pos = new float[] { 0, 0.38f, 0.42f, 1 };
			}
			// GDI+ accepts the blend only when Colors and Positions have equal length and run from
			// 0 to 1; the pressed branch, for example, has six of each.
			ColorBlend cb = new ColorBlend(clrs.Length);
			cb.Colors = clrs;
			cb.Positions = pos;
			// The brush now paints the full blend; it is new on each call and belongs to the
			// caller, who must dispose it.
			br.InterpolationColors = cb;
			return br;
		}

		/// <summary>
		/// Calls the VsdOffice2007 constructor with a null argument; no fields are added here.
		/// </summary>
		public VsdOffice2010Silver()
			: base(null)
		{
		}
	}
}
