/*
 * Supplies the Office2007Black colors, gradients and brushes by overriding members of
 * VsdOffice2007. The Fill methods write one entry per text-box or button state into a dictionary
 * the caller passes in. The Adjust methods overwrite fields on property objects handed to them;
 * neither kind returns a value. The range-slider properties return fixed colors, and the painting
 * helpers build a new brush on each call. Many literals appear more than once: in the text-box
 * table, the bright button table and the slider members. A color changed in one place usually has
 * twins in this file that must change with it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


using C1.Win.GaldaZo;

namespace C1.Win.GaldaZo
{
	#region VsdOffice2007Black
	/// <summary>
	/// Overrides only the members below; every other behavior is inherited unchanged from
	/// VsdOffice2007.
	/// </summary>
	internal class VsdOffice2007Black : VsdOffice2007
	{
		#region Constructor

		/// <summary>
		/// Takes no arguments and passes null to the VsdOffice2007 constructor, so every value
		/// specific to this style comes from the overrides below rather than from constructor
		/// state.
		/// </summary>
		public VsdOffice2007Black() : base(null){}

		#endregion

		#region Visual Style

		/// <summary>
		/// The getter returns a constant, so the style a descriptor reports never changes over its
		/// lifetime.
		/// </summary>
		public override VisualStyle VisualStyle
		{
			get { return VisualStyle.Office2007Black; }
		}

		#endregion

		#region Text box

		/// <summary>
		/// Sets an entry for each of the four TxtState values by indexer assignment. That adds a
		/// missing key or replaces an existing one, so a table that already holds entries is
		/// overwritten rather than raising a duplicate-key error. Disabled is the only state whose
		/// first argument is a SolidColor instead of Color.Black. The Active background matches
		/// RangeSliderBarBackColor, and the Disabled background matches
		/// RangeSliderBarDisabledBackColor; keep them in step.
		/// </summary>
		protected override void FillTxtColorTable(
			Dictionary<TxtState, TxtColors> txtColorTable)
		{
			// Inactive
			txtColorTable[TxtState.Inactive] = new TxtColors(Color.Black,
				VisualStyleDescriptor.SolidColor(0xE8E8E8),
				VisualStyleDescriptor.SolidColor(0x898989));

			// Active
			txtColorTable[TxtState.Active] = new TxtColors(Color.Black,
				VisualStyleDescriptor.SolidColor(0xFFFFFF),
				VisualStyleDescriptor.SolidColor(0x898989));

			// Readonly
			txtColorTable[TxtState.Readonly] = new TxtColors(Color.Black,
				VisualStyleDescriptor.SolidColor(0xEFEFEF),
				VisualStyleDescriptor.SolidColor(0xB3C7E1));

			// Disabled
			txtColorTable[TxtState.Disabled] = new TxtColors(
				VisualStyleDescriptor.SolidColor(0xB7B7B7),
				VisualStyleDescriptor.SolidColor(0xEFEFEF),
				VisualStyleDescriptor.SolidColor(0xCCCCCC));
		}

		#endregion

		#region Buttons

		// Subdued variant

		protected override void FillBtnColorTableSubdued(
			Dictionary<BtnState, BtnColors> btnColorTable)
		{
			// Disabled
			btnColorTable[BtnState.Disabled] = new BtnColors(
				Color.Empty, Color.Empty, 
				VisualStyleDescriptor.SolidColor(0xB7B7B7),			// LineColor

				VisualStyleDescriptor.SolidColor(0xEDEDED),

				VisualStyleDescriptor.SolidColor(0x8D8D8D),			// Glyph

				Color.Empty);

			// Inactive
			btnColorTable[BtnState.Inactive] = new BtnColors(
				VisualStyleDescriptor.SolidColor(0x898989),			// BackColor

				Color.Empty,

				VisualStyleDescriptor.SolidColor(0x7C7C7C),			// LineColor

				Color.Empty,

				VisualStyleDescriptor.SolidColor(0x4C535C),			// Glyph

				VisualStyleDescriptor.SolidColor(0xE8E8E8));		// FocusedBackColor

			// InactiveChecked
			btnColorTable[BtnState.InactiveChecked] =
				new BtnColors(TodoColor, TodoColor, TodoColor, TodoColor, 
				VisualStyleDescriptor.SolidColor(0x4C535C), TodoColor);

			// Active
			btnColorTable[BtnState.Active] = new BtnColors(
				VisualStyleDescriptor.SolidColor(0xB7B7B7),			// BackColor

				Color.Empty,

				VisualStyleDescriptor.SolidColor(0x7C7C7C),			// LineColor

				VisualStyleDescriptor.SolidColor(0xFFF8CB),

				VisualStyleDescriptor.SolidColor(0x4C535C),			// Glyph

				new Color[] {	
							VisualStyleDescriptor.SolidColor(0xECF0F5),	
							VisualStyleDescriptor.SolidColor(0xDAE0E7),	
							VisualStyleDescriptor.SolidColor(0xDAE0E7),	
							VisualStyleDescriptor.SolidColor(0xEFF2F6)}, 

				new float[] { 0f,   0.38f, 0.42f, 1f });

			// ActiveHover
			btnColorTable[BtnState.ActiveHover] = new BtnColors(
				VisualStyleDescriptor.SolidColor(0xDBCE99),         // BackColor

				Color.FromArgb(96, Color.White), // TopColor

				VisualStyleDescriptor.SolidColor(0x7C7C7C),			// LineColor

				VisualStyleDescriptor.SolidColor(0xFFF8CB),

				VisualStyleDescriptor.SolidColor(0x4C535C),			// Glyph

				new Color[] {	VisualStyleDescriptor.SolidColor(0xFFFCE2),	
							VisualStyleDescriptor.SolidColor(0xFFE896),	
							VisualStyleDescriptor.SolidColor(0xFFD975),	
							VisualStyleDescriptor.SolidColor(0xFFE7A5)}, 
		
				new float[] { 0f,   0.38f, 0.42f, 1f });

			// ActivePressed
			btnColorTable[BtnState.ActivePressed] = new BtnColors(
				VisualStyleDescriptor.SolidColor(0xB1A572),			// BackColor

				Color.FromArgb(96, Color.White), // TopColor

				VisualStyleDescriptor.SolidColor(0x7C7C7C),			// LineColor

				VisualStyleDescriptor.SolidColor(0xFFF8CB),

				VisualStyleDescriptor.SolidColor(0x4C535C),			// Glyph

				new Color[] {	VisualStyleDescriptor.SolidColor(0xC0B9A5),	
							VisualStyleDescriptor.SolidColor(0xE0D4B2),	
							VisualStyleDescriptor.SolidColor(0xEAE0BF),	
							VisualStyleDescriptor.SolidColor(0xEFBD77),	
							VisualStyleDescriptor.SolidColor(0xEFFA838),	
							VisualStyleDescriptor.SolidColor(0xFFD456)}, 
		 									
				new float[] {  0f,   0.05f,		0.12f, 0.45f, 0.55f, 1f });
		}
		
		// Bright variant

		protected override void FillBtnColorTableBright(
			Dictionary<BtnState, BtnColors> btnColorTable)
		{
			// Disabled
			btnColorTable[BtnState.Disabled] = new BtnColors(
				VisualStyleDescriptor.SolidColor(0x969FA3),			// BackColor

				Color.FromArgb(96, Color.White),							// TopColor

				VisualStyleDescriptor.SolidColor(0x567DB1),			// LineColor

				VisualStyleDescriptor.SolidColor(0xEDEDED),

				VisualStyleDescriptor.SolidColor(0x8D8D8D),			// Glyph

				new Color[] {	VisualStyleDescriptor.SolidColor(0xD6DEDF),	
							VisualStyleDescriptor.SolidColor(0xDBE2E4),	
							VisualStyleDescriptor.SolidColor(0xCED5D7),	
							VisualStyleDescriptor.SolidColor(0xE0E5E7)}, 
		
				new float[] { 0f,   0.38f, 0.42f, 1f });

			// Inactive
			btnColorTable[BtnState.Inactive] = new BtnColors(
				VisualStyleDescriptor.SolidColor(0x969FA3),			// BackColor

				Color.Empty,												// TopColor

				VisualStyleDescriptor.SolidColor(0x567DB1),			// LineColor

				Color.Empty,

				VisualStyleDescriptor.SolidColor(0x464646),			// Glyph

				new Color[] {	VisualStyleDescriptor.SolidColor(0xD6DEDF),	
							VisualStyleDescriptor.SolidColor(0xDBE2E4),	
							VisualStyleDescriptor.SolidColor(0xD2D9DB),	
							VisualStyleDescriptor.SolidColor(0xE0E5E7)},
		
				new float[] { 0f,   0.38f, 0.42f, 1f });

			// InactiveChecked
			btnColorTable[BtnState.InactiveChecked] =
				new BtnColors(TodoColor, TodoColor, TodoColor, TodoColor, TodoColor, TodoColor);

			// Active
			btnColorTable[BtnState.Active] = new BtnColors(
				VisualStyleDescriptor.SolidColor(0x969FA3),			// BackColor

				Color.FromArgb(96, Color.White),							// TopColor

				VisualStyleDescriptor.SolidColor(0x567DB1),			// LineColor

				Color.Empty,

				VisualStyleDescriptor.SolidColor(0x464646),			// Glyph

				new Color[] {	VisualStyleDescriptor.SolidColor(0xD6DEDF),	
							VisualStyleDescriptor.SolidColor(0xDBE2E4),	
							VisualStyleDescriptor.SolidColor(0xCED5D7),	
							VisualStyleDescriptor.SolidColor(0xE0E5E7)},
		
				new float[] { 0f,   0.38f, 0.42f, 1f });
			// ActiveHover
			btnColorTable[BtnState.ActiveHover] = new BtnColors(
				VisualStyleDescriptor.SolidColor(0x969FA3),			// BackColor

				Color.FromArgb(96, Color.White),							// TopColor

				VisualStyleDescriptor.SolidColor(0x567DB1),			// LineColor

				Color.Empty,

				VisualStyleDescriptor.SolidColor(0x464646),			// Glyph

				new Color[] {	VisualStyleDescriptor.SolidColor(0xFEF7D5),	
							VisualStyleDescriptor.SolidColor(0xFAE5A8),	
							VisualStyleDescriptor.SolidColor(0xFFD048),	
							VisualStyleDescriptor.SolidColor(0xFFE59F)},
		
				new float[] { 0f,   0.38f, 0.42f, 1f });

			// ActivePressed
			btnColorTable[BtnState.ActivePressed] = new BtnColors(
				VisualStyleDescriptor.SolidColor(0x7B6645),			// BackColor

				Color.Empty,												// TopColor

				VisualStyleDescriptor.SolidColor(0x567DB1),			// LineColor

				VisualStyleDescriptor.SolidColor(0xFFF8CB),

				VisualStyleDescriptor.SolidColor(0x464646),			// Glyph

				new Color[] {	VisualStyleDescriptor.SolidColor(0xCC9666),	
							VisualStyleDescriptor.SolidColor(0xE7A66D),	
							VisualStyleDescriptor.SolidColor(0xFCB16D),	
							VisualStyleDescriptor.SolidColor(0xFFAA46),	
							VisualStyleDescriptor.SolidColor(0xFF8D05),	
							VisualStyleDescriptor.SolidColor(0xFFC450)},
		
				new float[] { 0f,   0.05f,		0.12f, 0.45f, 0.55f, 1f });
		}

		#endregion

		#region MonthCalendar's props adjusting / Calculator's props adjusting

		/// <summary>
		/// Overwrites three fields of the given MonthCalendarProps in place without calling the
		/// base implementation, so the caller sees the change through its own reference and other
		/// fields of mcp are left as they were.
		/// </summary>
		protected override void AdjustMonthCalendarProps(
			VisualStyleDescriptor.MonthCalendarProps mcp)
		{
			// The same literal is used as the calculator background below, so the calendar and the
			// calculator share one background.
			mcp.Background = VisualStyleDescriptor.SolidColor(0xF0F1F2);
			// Line and arrow colors share one literal; changing one alone splits them.
			mcp.LineColor = VisualStyleDescriptor.SolidColor(0x9199A4);
			mcp.ArrowColor = VisualStyleDescriptor.SolidColor(0x9199A4);
		}

		/// <summary>
		/// Sets only the calculator background, mutating cp in place.
		/// </summary>
		protected override void AdjustCalculatorProps(
			VsdOffice2007.CalculatorProps cp)
		{
			cp.Background = VisualStyleDescriptor.SolidColor(0xF0F1F2);
		}

		#endregion

		#region RangeSlider properties

		/// <summary>
		/// Same literal as the Active text-box background, and repeated in GetRangeSliderBarBrush
		/// for the enabled case.
		/// </summary>
		internal override Color RangeSliderBarBackColor
		{
			get { return VisualStyleDescriptor.SolidColor(0xFFFFFF); }
		}

		/// <summary>
		/// Same literal as the BackColor of several bright button states; it is reused for the
		/// thumb borders and the disabled bar border below.
		/// </summary>
		internal override Color RangeSliderBarBorderColor
		{
			get { return VisualStyleDescriptor.SolidColor(0x969FA3); }
		}

		/// <summary>
		/// Same literal as the Disabled text-box background, and repeated in GetRangeSliderBarBrush
		/// for the disabled case.
		/// </summary>
		internal override Color RangeSliderBarDisabledBackColor
		{
			get { return VisualStyleDescriptor.SolidColor(0xEFEFEF); }
		}

		internal override Color RangeSliderBarDisabledBorderColor
		{
			get { return VisualStyleDescriptor.SolidColor(0x969FA3); }
		}

		internal override Color RangeSliderBarSelectedAreaColor
		{
			get { return Color.Empty; }
		}

		/// <summary>
		/// The thumb back colors in this group come from SystemColors, so they follow the system
		/// color scheme, while the matching border colors stay fixed literals.
		/// </summary>
		internal override Color RangeSliderThumbBackColor
		{
			get { return SystemColors.Control; }
		}

		internal override Color RangeSliderThumbBorderColor
		{
			get { return VisualStyleDescriptor.SolidColor(0x969FA3); }
		}

		internal override Color RangeSliderThumbHotBackColor
		{
			get { return SystemColors.ControlLightLight; }
		}

		internal override Color RangeSliderThumbHotBorderColor
		{
			get { return VisualStyleDescriptor.SolidColor(0x969FA3); }
		}

		internal override Color RangeSliderThumbPressedBackColor
		{
			get { return SystemColors.ControlDarkDark; }
		}

		/// <summary>
		/// Same literal as the BackColor of the bright ActivePressed button state, so a pressed
		/// thumb is outlined like a pressed button.
		/// </summary>
		internal override Color RangeSliderThumbPressedBorderColor
		{
			get { return VisualStyleDescriptor.SolidColor(0x7B6645); }
		}

		internal override Color RangeSliderThumbDisabledBackColor
		{
			get { return SystemColors.InactiveCaption; }
		}

		internal override Color RangeSliderThumbDisabledBorderColor
		{
			get { return VisualStyleDescriptor.SolidColor(0x969FA3); }
		}

		/// <summary>
		/// Returns the inherited Corners value rather than a radius of its own.
		/// </summary>
		internal override Int32 RangeSliderThumbCornerRadius
		{
			get { return Corners; }
		}

		/// <summary>
		/// A Padding of zero on every side, so the thumb gets no inner spacing.
		/// </summary>
		internal override Padding RangeSliderThumbPadding
		{
			get { return new Padding(0); }
		}

		#endregion

		#region RangeSlider painting helpers

		/// <summary>
		/// Returns a new SolidBrush on each call, and the caller owns it and must dispose it. The
		/// color depends on enabled alone. The two literals duplicate
		/// RangeSliderBarDisabledBackColor and RangeSliderBarBackColor, so a change to one must be
		/// copied to the other.
		/// </summary>
		internal override Brush GetRangeSliderBarBrush(Rectangle rect,
			Boolean enabled, Int32 angle)
		{
			if (!enabled)
				return new SolidBrush(
					VisualStyleDescriptor.SolidColor(0xEFEFEF));
			else
				return new SolidBrush(
					VisualStyleDescriptor.SolidColor(0xFFFFFF));
		}

		/// <summary>
		/// Builds a new LinearGradientBrush across rect at the given angle. It then replaces the
		/// brush's two-color ramp with a multi-stop ColorBlend chosen by state. The flags are
		/// tested in the order pressed, hot, disabled, so pressed wins when several are set:
		/// pressed and hot both true yields the six-stop pressed ramp. The caller owns the returned
		/// brush and must dispose it.
		/// </summary>
		internal override Brush GetRangeSliderThumbBrush(Rectangle rect, 
			Boolean hot, Boolean pressed, Boolean enabled, Int32 angle)
		{
			// The two end colors given here do not show, because the InterpolationColors
			// assignment below replaces the ramp. The angle is in degrees clockwise from the
			// x-axis, so 90 runs top to bottom. A rect with zero width or height makes this
			// constructor throw.
			LinearGradientBrush brush = new LinearGradientBrush(rect,
				Color.Empty, Color.Empty, angle);
			
			// Each branch must fill colors and positions with arrays of equal length, starting at
			// 0 and ending at 1; otherwise the InterpolationColors assignment throws.
			Color[] colors;
			Single[] positions;
			
			if (pressed)
			{
				colors = new Color[] {	
							VisualStyleDescriptor.SolidColor(0xCC9666),	
							VisualStyleDescriptor.SolidColor(0xE7A66D),	
							VisualStyleDescriptor.SolidColor(0xFCB16D),	
							VisualStyleDescriptor.SolidColor(0xFFAA46),	
							VisualStyleDescriptor.SolidColor(0xFF8D05),	
							VisualStyleDescriptor.SolidColor(0xFFC450)};
		 									
				// Six stops crowd the first 12% of the run and put a sharp change between 0.45 and
				// 0.55. On a 40-pixel run at angle 90 they fall at 0, 2, 4.8, 18, 22 and 40
				// pixels. Same ramp as the bright ActivePressed button state.
				positions = new Single[] { 0f,   0.05f, 0.12f, 0.45f, 0.55f, 1f };
 			}
			else if (hot)
			{
				// Same ramp as the bright ActiveHover button state.
				colors = new Color[] {	VisualStyleDescriptor.SolidColor(0xFEF7D5),	
							VisualStyleDescriptor.SolidColor(0xFAE5A8),	
							VisualStyleDescriptor.SolidColor(0xFFD048),	
							VisualStyleDescriptor.SolidColor(0xFFE59F)}; 
		
				// Four stops with a narrow band from 0.38 to 0.42; on a 50-pixel run they sit at
				// 0, 19, 21 and 50 pixels.
				positions = new Single[] { 0f,   0.38f, 0.42f, 1f };
			}
			else if (!enabled)
			{
				// Uses the same colors as the enabled branch below and as the bright Active and
				// Disabled button states, so a disabled thumb looks like an idle one. Changing
				// this branch alone is what sets them apart.
				colors = new Color[] {	VisualStyleDescriptor.SolidColor(0xD6DEDF),	
							VisualStyleDescriptor.SolidColor(0xDBE2E4),	
							VisualStyleDescriptor.SolidColor(0xCED5D7),	
							VisualStyleDescriptor.SolidColor(0xE0E5E7)};
		
				positions = new Single[] { 0f,   0.38f, 0.42f, 1f };
			}
			else
			{
				// Used for an enabled thumb that is neither hot nor pressed.
				colors = new Color[] {	VisualStyleDescriptor.SolidColor(0xD6DEDF),	
							VisualStyleDescriptor.SolidColor(0xDBE2E4),	
							VisualStyleDescriptor.SolidColor(0xCED5D7),	
							VisualStyleDescriptor.SolidColor(0xE0E5E7)};
		
				positions = new Single[] { 0f,   0.38f, 0.42f, 1f };
			}

			// The ColorBlend is sized from colors.Length, and then both of its arrays are replaced
			// by the branch's own. The ramp takes effect only once it is assigned to
			// InterpolationColors.
			ColorBlend colorBlend = new ColorBlend(colors.Length);
			colorBlend.Colors = colors;
			colorBlend.Positions = positions;
			brush.InterpolationColors = colorBlend;

			// The brush is handed back undisposed; disposing it is the caller's job.
			return brush;
		}

		#endregion
	}
	#endregion
}
