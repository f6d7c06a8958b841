/*
 * Defines the ColorTheme whose VisualStyle is Office2007Black, expressed entirely as literal
 * colors. The Fill overrides write one entry per state into dictionaries handed in by the caller,
 * using the indexer so a key already present is overwritten rather than throwing. The Apply
 * overrides set a few properties on settings objects, and the other members each return one fixed
 * value. The two Create methods build a new GDI+ brush on every call, which the caller owns and
 * must dispose. Many literals recur across tables and properties, so a retint means changing every
 * copy.
 */
using System.Collections.Generic;
using System.Drawing;
using C1.Win.GaldaZo;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

internal class Office2007BlackAppearance : ColorTheme
{
	public override VisualStyle VisualStyle
	{
		get
		{
			return VisualStyle.Office2007Black;
		}
	}

	protected override void FillBorderColors(Dictionary<BorderState, BorderColors> colorSchemes)
	{
		colorSchemes[BorderState.Enabled] = new BorderColors(Color.Black, ToOpaqueColor(15263976), ToOpaqueColor(9013641));
		colorSchemes[BorderState.Focused] = new BorderColors(Color.Black, ToOpaqueColor(16777215), ToOpaqueColor(9013641));
		colorSchemes[BorderState.MouseOver] = new BorderColors(Color.Black, ToOpaqueColor(15724527), ToOpaqueColor(11782113));
		colorSchemes[BorderState.Disabled] = new BorderColors(ToOpaqueColor(12040119), ToOpaqueColor(15724527), ToOpaqueColor(13421772));
	}

	/// <summary>
	/// Enabled, Focused and MouseOver use the six-color StateColors form without a gradient;
	/// Pressed, Disabled and Selected add a color array and a position array of matching length.
	/// </summary>
	protected override void FillStateColors(Dictionary<ButtonState2, StateColors> colorSchemes)
	{            
		colorSchemes[ButtonState2.Enabled] = new StateColors(Color.Empty, Color.Empty, ToOpaqueColor(12040119), ToOpaqueColor(15592941), ToOpaqueColor(9276813), Color.Empty);
		colorSchemes[ButtonState2.Focused] = new StateColors(ToOpaqueColor(9013641), Color.Empty, ToOpaqueColor(8158332), Color.Empty, ToOpaqueColor(5002076), ToOpaqueColor(15263976));
		// Every slot except the fifth is PlaceholderColor; the fifth repeats the value that
		// Focused, Pressed, Disabled and Selected use there.
		colorSchemes[ButtonState2.MouseOver] = new StateColors(PlaceholderColor, PlaceholderColor, PlaceholderColor, PlaceholderColor, ToOpaqueColor(5002076), PlaceholderColor);
		colorSchemes[ButtonState2.Pressed] = new StateColors(
			ToOpaqueColor(12040119), Color.Empty, ToOpaqueColor(8158332), ToOpaqueColor(16775371), ToOpaqueColor(5002076),
			new Color[]{ ToOpaqueColor(15528181), ToOpaqueColor(14344423), ToOpaqueColor(14344423), ToOpaqueColor(15725302) },
			new float[]{ 0f, 0.38f, 0.42f, 1f });
		// Color.FromArgb(96, Color.White) is white at alpha 96 of 255, about 38% opaque. The stops
		// at 0.38 and 0.42 squeeze the change from the second to the third color into 4% of the
		// length: on a 50-pixel gradient, pixels 19 to 21.
		colorSchemes[ButtonState2.Disabled] = new StateColors(
			ToOpaqueColor(14405273), Color.FromArgb(96, Color.White), ToOpaqueColor(8158332), ToOpaqueColor(16775371), ToOpaqueColor(5002076),
			new Color[]{ ToOpaqueColor(16776418), ToOpaqueColor(16771222), ToOpaqueColor(16767349), ToOpaqueColor(16770981) },
			new float[]{ 0f, 0.38f, 0.42f, 1f });
		// Six colors for six positions; the 0.45 to 0.55 pair forms a narrow middle band, 10
		// pixels on a 100-pixel gradient.
		colorSchemes[ButtonState2.Selected] = new StateColors(
			ToOpaqueColor(11642226), Color.FromArgb(96, Color.White), ToOpaqueColor(8158332), ToOpaqueColor(16775371), ToOpaqueColor(5002076),
			new Color[]{ ToOpaqueColor(12630437), ToOpaqueColor(14734514), ToOpaqueColor(15392959), ToOpaqueColor(15711607), ToOpaqueColor(251635768), ToOpaqueColor(16766038) },
			new float[]{ 0f, 0.05f, 0.12f, 0.45f, 0.55f, 1f });
	}
	/// <summary>
	/// Enabled, Focused, Pressed and Disabled all start with 9871267, the value most single-color
	/// properties below also return; Enabled and Pressed share the same four gradient stops.
	/// </summary>
	protected override void FillButtonStateColors(Dictionary<ButtonState2, StateColors> colorSchemes, ButtonType bt)
	{
		colorSchemes[ButtonState2.Enabled] = new StateColors(
			ToOpaqueColor(9871267), Color.FromArgb(96, Color.White), ToOpaqueColor(5668273), ToOpaqueColor(15592941), ToOpaqueColor(9276813),
			new Color[]{ ToOpaqueColor(14081759), ToOpaqueColor(14410468), ToOpaqueColor(13555159), ToOpaqueColor(14738919) },
			new float[]{ 0f, 0.38f, 0.42f, 1f });
		colorSchemes[ButtonState2.Focused] = new StateColors(
			ToOpaqueColor(9871267), Color.Empty, ToOpaqueColor(5668273), Color.Empty, ToOpaqueColor(4605510),
			new Color[]{ ToOpaqueColor(14081759), ToOpaqueColor(14410468), ToOpaqueColor(13818331), ToOpaqueColor(14738919) },
			new float[]{ 0f, 0.38f, 0.42f, 1f });
		colorSchemes[ButtonState2.MouseOver] = new StateColors(PlaceholderColor, PlaceholderColor, PlaceholderColor, PlaceholderColor, PlaceholderColor, PlaceholderColor);
		colorSchemes[ButtonState2.Pressed] = new StateColors(
			ToOpaqueColor(9871267), Color.FromArgb(96, Color.White), ToOpaqueColor(5668273), Color.Empty, ToOpaqueColor(4605510),
			new Color[]{ ToOpaqueColor(14081759), ToOpaqueColor(14410468), ToOpaqueColor(13555159), ToOpaqueColor(14738919) },
			new float[]{ 0f, 0.38f, 0.42f, 1f });
		colorSchemes[ButtonState2.Disabled] = new StateColors(
			ToOpaqueColor(9871267), Color.FromArgb(96, Color.White), ToOpaqueColor(5668273), Color.Empty, ToOpaqueColor(4605510),
			new Color[]{ ToOpaqueColor(16709589), ToOpaqueColor(16442792), ToOpaqueColor(16765000), ToOpaqueColor(16770463) },
			new float[]{ 0f, 0.38f, 0.42f, 1f });
		// This six-stop list is repeated literally in the isFocus branch of CreateGradientBrush,
		// so change both together.
		colorSchemes[ButtonState2.Selected] = new StateColors(
			ToOpaqueColor(8087109), Color.Empty, ToOpaqueColor(5668273), ToOpaqueColor(16775371), ToOpaqueColor(4605510),
			new Color[]{ ToOpaqueColor(13407846), ToOpaqueColor(15181421), ToOpaqueColor(16560493), ToOpaqueColor(16755270), ToOpaqueColor(16747781), ToOpaqueColor(16761936) },
			new float[]{ 0f, 0.05f, 0.12f, 0.45f, 0.55f, 1f });
	}

	/// <summary>
	/// Sets just these three properties without calling base.ApplyPalette, unlike the Blue theme;
	/// CaptionForeColor and BaseColor get the same value.
	/// </summary>
	protected override void ApplyPalette(AppearanceSettings tc)
	{
		tc.BackColor = ToOpaqueColor(15790578);
		tc.CaptionForeColor = ToOpaqueColor(9542052);
		tc.BaseColor = ToOpaqueColor(9542052);
	}
	protected override void ApplyFrameColors(CaptionColors sc)
	{
		sc.ButtonSecondaryColor = ToOpaqueColor(15790578);
	}
	#region Brushes
	internal override bool HasOuterBorder
	{
		get
		{
			return false;
		}
	}
	internal override Color TextShadowColor
	{
		get
		{
			return Color.Empty;
		}
	}
	internal override Color HighlightTextColor
	{
		get
		{
			return ToOpaqueColor(16777215);
		}
	}
	/// <summary>
	/// 9871267 is shared by the hover, pressed, arrow, thumb, track and focus properties, so all of
	/// these parts draw in one color.
	/// </summary>
	internal override Color HoverBorderColor
	{
		get
		{
			return ToOpaqueColor(9871267);
		}
	}
	internal override Color ControlBackColor
	{
		get
		{
			return ToOpaqueColor(16777215);
		}
	}
	internal override Color PressedBorderColor
	{
		get
		{
			return ToOpaqueColor(9871267);
		}
	}
	internal override Color DisabledBackColor
	{
		get
		{
			return ToOpaqueColor(15724527);
		}
	}
	internal override Color ArrowColor
	{
		get
		{
			return ToOpaqueColor(9871267);
		}
	}
	internal override Color ShadowColor
	{
		get
		{
			return Color.Empty;
		}
	}
	/// <summary>
	/// SystemColors values follow the current Windows palette, so this, LightBorderColor,
	/// DarkBorderColor and SelectionColor change with user settings while the literal colors do
	/// not.
	/// </summary>
	internal override Color ButtonFaceColor
	{
		get
		{
			return SystemColors.Control;
		}
	}
	internal override Color ThumbBorderColor
	{
		get
		{
			return ToOpaqueColor(9871267);
		}
	}
	internal override Color ThumbHoverColor
	{
		get
		{
			return ToOpaqueColor(9871267);
		}
	}
	internal override Color LightBorderColor
	{
		get
		{
			return SystemColors.ControlLightLight;
		}
	}
	internal override Color TrackBorderColor
	{
		get
		{
			return ToOpaqueColor(9871267);
		}
	}
	internal override Color TrackFillColor
	{
		get
		{
			return ToOpaqueColor(9871267);
		}
	}
	internal override Color DarkBorderColor
	{
		get
		{
			return SystemColors.ControlDarkDark;
		}
	}
	internal override Color DisabledTextColor
	{
		get
		{
			return ToOpaqueColor(8087109);
		}
	}

	internal override Color DisabledArrowColor
	{
		get
		{
			return ToOpaqueColor(8087109);
		}
	}
	internal override Color SelectionColor
	{
		get
		{
			return SystemColors.InactiveCaption;
		}
	}
	internal override Color FocusBorderColor
	{
		get
		{
			return ToOpaqueColor(9871267);
		}
	}
	internal override Color FocusFillColor
	{
		get
		{
			return ToOpaqueColor(9871267);
		}
	}
	internal override int ThumbSize
	{
		get
		{
			return DefaultThumbSize;
		}
	}
	internal override ThumbType ThumbShape
	{
		get
		{
			return ThumbType.Rectangle;
		}
	}
	internal override Padding ThumbPadding
	{
		get
		{
			return new Padding(0);
		}
	}
	/// <summary>
	/// A new SolidBrush per call; isReadOnly false gives the DisabledBackColor value and true gives
	/// the ControlBackColor value.
	/// </summary>
	internal override Brush CreateBackgroundBrush(Rectangle cr, bool isReadOnly, int angle)
	{
		if (!isReadOnly)
		{
			return new SolidBrush(ToOpaqueColor(15724527));
		}
		return new SolidBrush(ToOpaqueColor(16777215));
	}

	/// <summary>
	/// Branches are tried in priority order: with isFocus and isMouseOver both true the six-stop
	/// focus blend wins, and enabled is looked at only when both are false.
	/// </summary>
	internal override Brush CreateGradientBrush(Rectangle cr, bool isMouseOver, bool isFocus, bool enabled, int angle)
	{
		// Setting InterpolationColors below replaces these Color.Empty end colors. The constructor
		// throws ArgumentException for a rectangle with zero width or height.
		LinearGradientBrush b = new LinearGradientBrush(cr, Color.Empty, Color.Empty, angle);
		Color[] colorsL; float[] posL;
		if (isFocus)
		{
			colorsL = new Color[] { ToOpaqueColor(13407846), ToOpaqueColor(15181421), ToOpaqueColor(16560493), ToOpaqueColor(16755270), ToOpaqueColor(16747781), ToOpaqueColor(16761936) };
			posL = new float[] { 0f, 0.05f, 0.12f, 0.45f, 0.55f, 1f };
		}
		else if (isMouseOver)
		{
			colorsL = new Color[] { ToOpaqueColor(16709589), ToOpaqueColor(16442792), ToOpaqueColor(16765000), ToOpaqueColor(16770463) };
			posL = new float[] { 0f, 0.38f, 0.42f, 1f };
		}
		else if (!enabled)
		{
			// The disabled and normal branches carry identical stops, the Enabled gradient of
			// FillButtonStateColors.
			colorsL = new Color[] { ToOpaqueColor(14081759), ToOpaqueColor(14410468), ToOpaqueColor(13555159), ToOpaqueColor(14738919) };
			posL = new float[] { 0f, 0.38f, 0.42f, 1f };
		}
		else
		{
			colorsL = new Color[] { ToOpaqueColor(14081759), ToOpaqueColor(14410468), ToOpaqueColor(13555159), ToOpaqueColor(14738919) };
			posL = new float[] { 0f, 0.38f, 0.42f, 1f };
		}
		// GDI+ needs Colors and Positions of equal length, starting at 0 and ending at 1, or the
		// InterpolationColors setter throws; each branch keeps 6 and 6 or 4 and 4.
		ColorBlend cs = new ColorBlend(colorsL.Length);
		cs.Colors = colorsL;
		cs.Positions = posL;
		b.InterpolationColors = cs;
		return b;
	}
	#endregion

	/// <summary>
	/// The class holds no fields, so every value it provides comes from the overrides above.
	/// </summary>
	public Office2007BlackAppearance() : base(null)
	{
	}
}
