/*
 * Supplies the Office2010Blue colors, gradients and brushes by overriding members of
 * VsdOffice2007. The text-box and button Fill methods write one entry per state into a dictionary
 * the caller passes in. The Adjust methods mutate the property objects they receive; for the month
 * calendar, base runs first and this class then overwrites three fields. The range-slider
 * properties return fixed or system colors, and the painting helpers create a new brush per call.
 * Those values reuse literals from the text-box table and the bright button table, so such twins
 * must be edited together.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using C1.Win.GaldaZo;

namespace C1.Win.GaldaZo
{
	#region VsdOffice2010Blue
	/// <summary>
	/// Derives from VsdOffice2007 rather than from another Office2010 class, so anything not
	/// overridden here comes from VsdOffice2007.
	/// </summary>
	internal class VsdOffice2010Blue : VsdOffice2007
	{
		#region Constructor

		/// <summary>
		/// Takes no arguments and passes null to the VsdOffice2007 constructor, so style-specific
		/// values come only from the overrides below.
		/// </summary>
		public VsdOffice2010Blue() : base(null) { }

		#endregion	

		#region Visual Style

		/// <summary>
		/// A constant getter, so the reported style is fixed for the object's lifetime.
		/// </summary>
		public override VisualStyle VisualStyle
		{
			get { return VisualStyle.Office2010Blue; }
		}

		#endregion

		#region Text box

		/// <summary>
		/// Writes all four TxtState entries by indexer assignment, adding missing keys and
		/// replacing existing ones without throwing on duplicates. Inactive, Active and Readonly
		/// share one border literal, while Disabled has its own and a SolidColor text color instead
		/// of Color.Black. The Active and Disabled backgrounds reappear as the range-slider bar
		/// colors.
		/// </summary>
		protected override void FillTxtColorTable(
			Dictionary<TxtState, TxtColors> txtColorTable)
		{
			// Inactive
			txtColorTable[TxtState.Inactive] = new TxtColors(Color.Black,
				VisualStyleDescriptor.SolidColor(0xEAF2FF),
				VisualStyleDescriptor.SolidColor(0xB3C7D1));

			// Active
			txtColorTable[TxtState.Active] = new TxtColors(Color.Black,
				VisualStyleDescriptor.SolidColor(0xFDFDFF),
				VisualStyleDescriptor.SolidColor(0xB3C7D1));

			// Readonly
			txtColorTable[TxtState.Readonly] = new TxtColors(Color.Black,
				VisualStyleDescriptor.SolidColor(0xEDEDEF),
				VisualStyleDescriptor.SolidColor(0xB3C7D1));

			// Disabled
			txtColorTable[TxtState.Disabled] = new TxtColors(
				VisualStyleDescriptor.SolidColor(0xB7B7B7),
				VisualStyleDescriptor.SolidColor(0xEFEFED),
				VisualStyleDescriptor.SolidColor(0xB1BBD6));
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
				VisualStyleDescriptor.SolidColor(0xB7B7B7),		// LineColor

				VisualStyleDescriptor.SolidColor(0xEDEDED),

				VisualStyleDescriptor.SolidColor(0x8D8D8D),		// Glyph

				Color.Empty);

			// Inactive
			btnColorTable[BtnState.Inactive] = new BtnColors(
				VisualStyleDescriptor.SolidColor(0xB3C7E1),		// BackColor

				Color.Empty,

				VisualStyleDescriptor.SolidColor(0x567DB1),		// LineColor

				Color.Empty,

				VisualStyleDescriptor.SolidColor(0x4C535C),		// Glyph

				VisualStyleDescriptor.SolidColor(0xEAF2FB));	// FocusedBackColor

			// InactiveChecked
			btnColorTable[BtnState.InactiveChecked] =
				new BtnColors(
					TodoColor, TodoColor, TodoColor, TodoColor,
					TodoColor, TodoColor);

			// Active
			btnColorTable[BtnState.Active] = new BtnColors(
				VisualStyleDescriptor.SolidColor(0xAFC4DF),		// BackColor

				Color.Empty,

				VisualStyleDescriptor.SolidColor(0x567DB1),		// LineColor

				VisualStyleDescriptor.SolidColor(0xFFF8CB),

				VisualStyleDescriptor.SolidColor(0x4C535C),		// Glyph

				new Color[] {	
							VisualStyleDescriptor.SolidColor(0xE4F0FE),	
							VisualStyleDescriptor.SolidColor(0xCFDFF3),	
							VisualStyleDescriptor.SolidColor(0xCFDFF3),	
							VisualStyleDescriptor.SolidColor(0xE8F1FD)}, 

				new float[] { 0f,   0.38f, 0.42f, 1f });

			// ActiveHover
			btnColorTable[BtnState.ActiveHover] = new BtnColors(
				VisualStyleDescriptor.SolidColor(0xDBCE99),		// BackColor

				Color.FromArgb(96, Color.White), // TopColor

				VisualStyleDescriptor.SolidColor(0x567DB1),		// LineColor

				VisualStyleDescriptor.SolidColor(0xFFF8CB),

				VisualStyleDescriptor.SolidColor(0x4C535C),		// Glyph

				new Color[] {	VisualStyleDescriptor.SolidColor(0xFFFCE2),	
							VisualStyleDescriptor.SolidColor(0xFFE896),	
							VisualStyleDescriptor.SolidColor(0xFFD975),	
							VisualStyleDescriptor.SolidColor(0xFFE7A5)}, 

				new float[] { 0f,   0.38f, 0.42f, 1f });

			// ActivePressed
			btnColorTable[BtnState.ActivePressed] = new BtnColors(
				VisualStyleDescriptor.SolidColor(0xB1A572),		// BackColor

				Color.FromArgb(96, Color.White), // TopColor

				VisualStyleDescriptor.SolidColor(0x567DB1),		// LineColor

				VisualStyleDescriptor.SolidColor(0xFFF8CB),

				VisualStyleDescriptor.SolidColor(0x4C535C),		// Glyph

				new Color[] {	VisualStyleDescriptor.SolidColor(0xC0B9A5),	
							VisualStyleDescriptor.SolidColor(0xE0D4B2),	
							VisualStyleDescriptor.SolidColor(0xEAE0BF),	
							VisualStyleDescriptor.SolidColor(0xEFBD77),	
							VisualStyleDescriptor.SolidColor(0xEFFA838),	
							VisualStyleDescriptor.SolidColor(0xFFD456)}, 

				new float[] { 0f,   0.05f,		0.12f, 0.45f, 0.55f, 1f });
		}

		// Bright variant

		protected override void FillBtnColorTableBright(
			Dictionary<BtnState, BtnColors> btnColorTable)
		{
			// Disabled
			btnColorTable[BtnState.Disabled] = new BtnColors(
				VisualStyleDescriptor.SolidColor(0x99B6CC),		// BackColor

				Color.FromArgb(92, Color.White), // TopColor

				VisualStyleDescriptor.SolidColor(0x767DB1),		// LineColor

				VisualStyleDescriptor.SolidColor(0xDDDDDD),

				VisualStyleDescriptor.SolidColor(0x9D9D9D),		// Glyph

				new Color[] {	VisualStyleDescriptor.SolidColor(0xC8DBEE),	
							VisualStyleDescriptor.SolidColor(0xC9DDF6),	
							VisualStyleDescriptor.SolidColor(0xBCD0E9),	
							VisualStyleDescriptor.SolidColor(0xD0E1F7)}, 

				new float[] { 0f,   0.38f, 0.42f, 1f });

			// Inactive
			btnColorTable[BtnState.Inactive] = new BtnColors(
				VisualStyleDescriptor.SolidColor(0x99B6DB),		// BackColor

				Color.Empty,											// TopColor

				VisualStyleDescriptor.SolidColor(0x567DB1),		// LineColor

				Color.Empty,

				VisualStyleDescriptor.SolidColor(0x15428B),		// Glyph

				new Color[] {	VisualStyleDescriptor.SolidColor(0xC8DBEE),	
							VisualStyleDescriptor.SolidColor(0xC9DDF6),	
							VisualStyleDescriptor.SolidColor(0xBCD0E9),	
							VisualStyleDescriptor.SolidColor(0xD0E1F7)}, 

				new float[] { 0f,   0.38f, 0.42f, 1f });

			// InactiveChecked
			btnColorTable[BtnState.InactiveChecked] =
				new BtnColors(TodoColor, TodoColor, TodoColor, TodoColor, 
					TodoColor, TodoColor);

			// Active
			btnColorTable[BtnState.Active] = new BtnColors(
				VisualStyleDescriptor.SolidColor(0x99B6DB),		// BackColor

				Color.FromArgb(96, Color.White),
				
				VisualStyleDescriptor.SolidColor(0x567DB1),		// LineColor

				Color.Empty,

				VisualStyleDescriptor.SolidColor(0x15428B),		// Glyph

				new Color[] {	VisualStyleDescriptor.SolidColor(0xC8DBEE),	
							VisualStyleDescriptor.SolidColor(0xC9DDF6),	
							VisualStyleDescriptor.SolidColor(0xBCD0E9),	
							VisualStyleDescriptor.SolidColor(0xD0E1F7)}, 

				new float[] { 0f,   0.38f, 0.42f, 1f });
			// ActiveHover
			btnColorTable[BtnState.ActiveHover] = new BtnColors(
				VisualStyleDescriptor.SolidColor(0x99B6DB),		// BackColor

				Color.FromArgb(96, Color.White), // TopColor

				VisualStyleDescriptor.SolidColor(0x567DB1),		// LineColor

				Color.Empty,

				VisualStyleDescriptor.SolidColor(0x15428B),		// Glyph

				new Color[] {	VisualStyleDescriptor.SolidColor(0xFEF7D5),	
							VisualStyleDescriptor.SolidColor(0xFAE5A8),	
							VisualStyleDescriptor.SolidColor(0xFFD048),	
							VisualStyleDescriptor.SolidColor(0xFFE59F)}, 

				new float[] { 0f,   0.38f, 0.42f, 1f });

			// ActivePressed
			btnColorTable[BtnState.ActivePressed] = new BtnColors(
				VisualStyleDescriptor.SolidColor(0x7B6645),		// BackColor

				Color.Empty,											// TopColor

				VisualStyleDescriptor.SolidColor(0x567DB1),		// LineColor

				VisualStyleDescriptor.SolidColor(0xFFF8CB),

				VisualStyleDescriptor.SolidColor(0x4C535C),		// Glyph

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
		/// Calls the base implementation first, so its three assignments below override whatever
		/// base sets for those fields, while every other field keeps the base value. Reversing the
		/// order would let base overwrite them.
		/// </summary>
		protected override void AdjustMonthCalendarProps(
			VisualStyleDescriptor.MonthCalendarProps mcp)
		{
			base.AdjustMonthCalendarProps(mcp);

			// Same literal as the calculator background below, so the two share one background.
			mcp.Background = VisualStyleDescriptor.SolidColor(0xE3EFFF);
			mcp.LineColor = VisualStyleDescriptor.SolidColor(0x9AC6FF);
			// Arrow color is a separate literal from the line color, so the two can be changed
			// independently here.
			mcp.ArrowColor = VisualStyleDescriptor.SolidColor(0x6F9DD9);
		}

		/// <summary>
		/// Sets only the background and does not call base, mutating cp in place.
		/// </summary>
		protected override void AdjustCalculatorProps(
			VsdOffice2007.CalculatorProps cp)
		{
			cp.Background = VisualStyleDescriptor.SolidColor(0xE3EFFF);
		}

		#endregion

		#region RangeSlider properties

		/// <summary>
		/// Same literal as the Active text-box background, and repeated in the enabled branch of
		/// GetRangeSliderBarBrush.
		/// </summary>
		internal override Color RangeSliderBarBackColor
		{
			get { return VisualStyleDescriptor.SolidColor(0xFDFDFF); }
		}

		/// <summary>
		/// Same literal as the BackColor of the bright Inactive, Active and ActiveHover button
		/// states; the thumb border and hot border use it too.
		/// </summary>
		internal override Color RangeSliderBarBorderColor
		{
			get { return VisualStyleDescriptor.SolidColor(0x99B6DB); }
		}

		/// <summary>
		/// Same literal as the Disabled text-box background, and repeated in the disabled branch of
		/// GetRangeSliderBarBrush.
		/// </summary>
		internal override Color RangeSliderBarDisabledBackColor
		{
			get { return VisualStyleDescriptor.SolidColor(0xEFEFED); }
		}

		/// <summary>
		/// Same literal as the BackColor of the bright Disabled button state, shared with
		/// RangeSliderThumbDisabledBorderColor.
		/// </summary>
		internal override Color RangeSliderBarDisabledBorderColor
		{
			get { return VisualStyleDescriptor.SolidColor(0x99B6CC); }
		}

		internal override Color RangeSliderBarSelectedAreaColor
		{
			get { return Color.Empty; }
		}

		/// <summary>
		/// The thumb back colors in this group are SystemColors values and follow the system
		/// scheme, while the border colors stay fixed literals.
		/// </summary>
		internal override Color RangeSliderThumbBackColor
		{
			get { return SystemColors.Control; }
		}

		internal override Color RangeSliderThumbBorderColor
		{
			get { return VisualStyleDescriptor.SolidColor(0x99B6DB); }
		}

		internal override Color RangeSliderThumbHotBackColor
		{
			get { return SystemColors.ControlLightLight; }
		}

		internal override Color RangeSliderThumbHotBorderColor
		{
			get { return VisualStyleDescriptor.SolidColor(0x99B6DB); }
		}

		internal override Color RangeSliderThumbPressedBackColor
		{
			get { return SystemColors.ControlDarkDark; }
		}

		/// <summary>
		/// Same literal as the BackColor of the bright ActivePressed button state.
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
			get { return VisualStyleDescriptor.SolidColor(0x99B6CC); }
		}

		/// <summary>
		/// Returns the inherited Corners value rather than a radius of its own.
		/// </summary>
		internal override Int32 RangeSliderThumbCornerRadius
		{
			get { return Corners; }
		}

		/// <summary>
		/// Zero padding on every side of the thumb.
		/// </summary>
		internal override Padding RangeSliderThumbPadding
		{
			get { return new Padding(0); }
		}

		#endregion

		#region RangeSlider painting helpers

		/// <summary>
		/// Returns a new SolidBrush on each call, and the caller must dispose it. The color depends
		/// on enabled alone, and the two literals duplicate RangeSliderBarDisabledBackColor and
		/// RangeSliderBarBackColor.
		/// </summary>
		internal override Brush GetRangeSliderBarBrush(Rectangle rect,
			Boolean enabled, Int32 angle)
		{
			if (!enabled)
				return new SolidBrush(
					VisualStyleDescriptor.SolidColor(0xEFEFED));
			else
				return new SolidBrush(
					VisualStyleDescriptor.SolidColor(0xFDFDFF));
		}

		/// <summary>
		/// Creates a LinearGradientBrush over rect at angle degrees, then installs a multi-stop
		/// ColorBlend picked by state. Since pressed is tested before hot and hot before disabled,
		/// a pressed thumb that is also hot or disabled still gets the pressed ramp. The new brush
		/// belongs to the caller, who must dispose it.
		/// </summary>
		internal override Brush GetRangeSliderThumbBrush(Rectangle rect,
			Boolean hot, Boolean pressed, Boolean enabled, Int32 angle)
		{
			// The end colors given here are discarded when InterpolationColors is set below. A
			// rect with zero width or height makes this constructor throw.
			LinearGradientBrush brush = new LinearGradientBrush(rect,
				Color.Empty, Color.Empty, angle);

			// Every branch must assign both arrays with matching lengths and positions running
			// from 0 to 1, or setting InterpolationColors throws.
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

				// Same six-stop ramp as the bright ActivePressed button state. On a 20-pixel run
				// at angle 90 the stops land at 0, 1, 2.4, 9, 11 and 20 pixels.
				positions = new Single[] { 0f,   0.05f, 0.12f, 0.45f, 0.55f, 1f };
			}
			else if (hot)
			{
				// Same ramp as the bright ActiveHover button state.
				colors = new Color[] {	VisualStyleDescriptor.SolidColor(0xFEF7D5),	
							VisualStyleDescriptor.SolidColor(0xFAE5A8),	
							VisualStyleDescriptor.SolidColor(0xFFD048),	
							VisualStyleDescriptor.SolidColor(0xFFE59F)}; 

				// On a 25-pixel run these stops land at 0, 9.5, 10.5 and 25 pixels, giving a thin
				// band near the middle.
				positions = new Single[] { 0f,   0.38f, 0.42f, 1f };
			}
			else if (!enabled)
			{
				// Identical to the enabled ramp below and to the bright Disabled, Inactive and
				// Active button states, so disabled and idle thumbs render alike unless this
				// branch is changed.
				colors = new Color[] {	VisualStyleDescriptor.SolidColor(0xC8DBEE),	
							VisualStyleDescriptor.SolidColor(0xC9DDF6),	
							VisualStyleDescriptor.SolidColor(0xBCD0E9),	
							VisualStyleDescriptor.SolidColor(0xD0E1F7)};

				positions = new Single[] { 0f,   0.38f, 0.42f, 1f };
			}
			else
			{
				// Used for an enabled thumb that is neither hot nor pressed.
				colors = new Color[] {	VisualStyleDescriptor.SolidColor(0xC8DBEE),	
							VisualStyleDescriptor.SolidColor(0xC9DDF6),	
							VisualStyleDescriptor.SolidColor(0xBCD0E9),	
							VisualStyleDescriptor.SolidColor(0xD0E1F7)};

				positions = new Single[] { 0f,  0.38f, 0.42f, 1f };
			}

			// The ColorBlend is sized from colors.Length, and its arrays are then replaced
			// wholesale. Only the InterpolationColors assignment applies the ramp to the brush.
			ColorBlend colorBlend = new ColorBlend(colors.Length);
			colorBlend.Colors = colors;
			colorBlend.Positions = positions;
			brush.InterpolationColors = colorBlend;

			// Returned undisposed; ownership passes to the caller.
			return brush;
		}

		#endregion
	}
	#endregion
}
