/*
 * Defines the ColorTheme whose VisualStyle is Office2007Silver, built only from constant colors.
 * The Fill overrides assign one StateColors or BorderColors per state key into the caller's
 * dictionaries, overwriting any entry already there. ApplyPalette and ApplyFrameColors set a
 * handful of settings, and the properties each return a constant or a system color. The two Create
 * methods return newly allocated brushes that the caller disposes. FillStateColors here is
 * identical to the Black theme's, yet the two are separate copies of the same literals.
 */
using System.Collections.Generic;
using System.Drawing;
using C1.Win.GaldaZo;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

internal class Office2007SilverAppearance : ColorTheme
{
	public override VisualStyle VisualStyle
	{
		get
		{
			return VisualStyle.Office2007Silver;
		}
	}

	/// <summary>
	/// Enabled and Focused end with different colors here, 11121080 and 10790052, while MouseOver
	/// and Disabled match the Blue theme's entries.
	/// </summary>
	protected override void FillBorderColors(Dictionary<BorderState, BorderColors> colorSchemes)
	{
		colorSchemes[BorderState.Enabled] = new BorderColors(Color.Black, ToOpaqueColor(15264492), ToOpaqueColor(11121080));
		colorSchemes[BorderState.Focused] = new BorderColors(Color.Black, ToOpaqueColor(16777215), ToOpaqueColor(10790052));
		colorSchemes[BorderState.MouseOver] = new BorderColors(Color.Black, ToOpaqueColor(15724527), ToOpaqueColor(11782113));
		colorSchemes[BorderState.Disabled] = new BorderColors(ToOpaqueColor(12040119), ToOpaqueColor(15724527), ToOpaqueColor(11647942));
	}

	protected override void FillStateColors(Dictionary<ButtonState2, StateColors> colorSchemes)
	{            
		colorSchemes[ButtonState2.Enabled] = new StateColors(Color.Empty, Color.Empty, ToOpaqueColor(12040119), ToOpaqueColor(15592941), ToOpaqueColor(9276813), Color.Empty);
		colorSchemes[ButtonState2.Focused] = new StateColors(ToOpaqueColor(9013641), Color.Empty, ToOpaqueColor(8158332), Color.Empty, ToOpaqueColor(5002076), ToOpaqueColor(15263976));
		// All slots but the fifth are PlaceholderColor; the fifth matches the 5002076 used by the
		// later entries.
		colorSchemes[ButtonState2.MouseOver] = new StateColors(PlaceholderColor, PlaceholderColor, PlaceholderColor, PlaceholderColor, ToOpaqueColor(5002076), PlaceholderColor);
		// Second and third colors are equal, so the 0.38 to 0.42 band is flat.
		colorSchemes[ButtonState2.Pressed] = new StateColors(
			ToOpaqueColor(12040119), Color.Empty, ToOpaqueColor(8158332), ToOpaqueColor(16775371), ToOpaqueColor(5002076),
			new Color[]{ ToOpaqueColor(15528181), ToOpaqueColor(14344423), ToOpaqueColor(14344423), ToOpaqueColor(15725302) },
			new float[]{ 0f, 0.38f, 0.42f, 1f });
		// White at alpha 96 of 255 is about 38% opaque. Over a 25-pixel gradient the stops land at
		// 0, 9.5, 10.5 and 25, so the middle transition takes one pixel.
		colorSchemes[ButtonState2.Disabled] = new StateColors(
			ToOpaqueColor(14405273), Color.FromArgb(96, Color.White), ToOpaqueColor(8158332), ToOpaqueColor(16775371), ToOpaqueColor(5002076),
			new Color[]{ ToOpaqueColor(16776418), ToOpaqueColor(16771222), ToOpaqueColor(16767349), ToOpaqueColor(16770981) },
			new float[]{ 0f, 0.38f, 0.42f, 1f });
		// Positions 0, 0.05, 0.12, 0.45, 0.55 and 1 pair one to one with the six colors.
		colorSchemes[ButtonState2.Selected] = new StateColors(
			ToOpaqueColor(11642226), Color.FromArgb(96, Color.White), ToOpaqueColor(8158332), ToOpaqueColor(16775371), ToOpaqueColor(5002076),
			new Color[]{ ToOpaqueColor(12630437), ToOpaqueColor(14734514), ToOpaqueColor(15392959), ToOpaqueColor(15711607), ToOpaqueColor(251635768), ToOpaqueColor(16766038) },
			new float[]{ 0f, 0.05f, 0.12f, 0.45f, 0.55f, 1f });
	}
	/// <summary>
	/// Enabled, Focused and Pressed share one four-stop gradient and first color 13093064; Focused,
	/// Pressed and Disabled put 1393291 in the fifth slot.
	/// </summary>
	protected override void FillButtonStateColors(Dictionary<ButtonState2, StateColors> colorSchemes, ButtonType bt)
	{
		colorSchemes[ButtonState2.Enabled] = new StateColors(
			ToOpaqueColor(13093064), Color.FromArgb(96, Color.White), ToOpaqueColor(5668273), ToOpaqueColor(15592941), ToOpaqueColor(9276813),
			new Color[]{ ToOpaqueColor(15856627), ToOpaqueColor(15790834), ToOpaqueColor(15198958), ToOpaqueColor(16185336) },
			new float[]{ 0f, 0.38f, 0.42f, 1f });
		colorSchemes[ButtonState2.Focused] = new StateColors(
			ToOpaqueColor(13093064), Color.Empty, ToOpaqueColor(5668273), Color.Empty, ToOpaqueColor(1393291),
			new Color[]{ ToOpaqueColor(15856627), ToOpaqueColor(15790834), ToOpaqueColor(15198958), ToOpaqueColor(16185336) },
			new float[]{ 0f, 0.38f, 0.42f, 1f });
		colorSchemes[ButtonState2.MouseOver] = new StateColors(PlaceholderColor, PlaceholderColor, PlaceholderColor, PlaceholderColor, PlaceholderColor, PlaceholderColor);
		colorSchemes[ButtonState2.Pressed] = new StateColors(
			ToOpaqueColor(13093064), Color.FromArgb(96, Color.White), ToOpaqueColor(5668273), Color.Empty, ToOpaqueColor(1393291),
			new Color[]{ ToOpaqueColor(15856627), ToOpaqueColor(15790834), ToOpaqueColor(15198958), ToOpaqueColor(16185336) },
			new float[]{ 0f, 0.38f, 0.42f, 1f });
		colorSchemes[ButtonState2.Disabled] = new StateColors(
			ToOpaqueColor(13093064), Color.FromArgb(96, Color.White), ToOpaqueColor(5668273), Color.Empty, ToOpaqueColor(1393291),
			new Color[]{ ToOpaqueColor(16709589), ToOpaqueColor(16442792), ToOpaqueColor(16765000), ToOpaqueColor(16770463) },
			new float[]{ 0f, 0.38f, 0.42f, 1f });
		// Repeated literally in the isFocus branch of CreateGradientBrush; edit both to keep them
		// alike.
		colorSchemes[ButtonState2.Selected] = new StateColors(
			ToOpaqueColor(8087109), Color.Empty, ToOpaqueColor(5668273), ToOpaqueColor(16775371), ToOpaqueColor(5002076),
			new Color[]{ ToOpaqueColor(13407846), ToOpaqueColor(15181421), ToOpaqueColor(16560493), ToOpaqueColor(16755270), ToOpaqueColor(16747781), ToOpaqueColor(16761936) },
			new float[]{ 0f, 0.05f, 0.12f, 0.45f, 0.55f, 1f });
	}

	/// <summary>
	/// Writes these three properties only and does not call base.ApplyPalette, so this override
	/// leaves everything else on tc as it was.
	/// </summary>
	protected override void ApplyPalette(AppearanceSettings tc)
	{
		tc.BackColor = ToOpaqueColor(15790578);
		tc.CaptionForeColor = ToOpaqueColor(7237007);
		tc.BaseColor = ToOpaqueColor(10855613);
	}
	/// <summary>
	/// Same value as BackColor above.
	/// </summary>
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
	/// 13093064 is reused by the hover, pressed, arrow, thumb, track and focus properties, matching
	/// the first color of most button entries.
	/// </summary>
	internal override Color HoverBorderColor
	{
		get
		{
			return ToOpaqueColor(13093064);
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
			return ToOpaqueColor(13093064);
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
			return ToOpaqueColor(13093064);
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
	/// SystemColors.Control follows the user's Windows palette, as do the light, dark and selection
	/// colors below.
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
			return ToOpaqueColor(13093064);
		}
	}
	internal override Color ThumbHoverColor
	{
		get
		{
			return ToOpaqueColor(13093064);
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
			return ToOpaqueColor(13093064);
		}
	}
	internal override Color TrackFillColor
	{
		get
		{
			return ToOpaqueColor(13093064);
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
			return ToOpaqueColor(13093064);
		}
	}
	internal override Color FocusFillColor
	{
		get
		{
			return ToOpaqueColor(13093064);
		}
	}
	/// <summary>
	/// DefaultThumbSize is inherited rather than set per theme; the rectangle shape and zero
	/// padding complete the thumb settings.
	/// </summary>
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
	/// Returns a fresh SolidBrush; false gives the DisabledBackColor value and true the
	/// ControlBackColor value, and neither cr nor angle changes the result.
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
	/// Tests run in order isFocus, isMouseOver, !enabled; an enabled control that is neither
	/// focused nor hovered ends in the last branch.
	/// </summary>
	internal override Brush CreateGradientBrush(Rectangle cr, bool isMouseOver, bool isFocus, bool enabled, int angle)
	{
		// These Color.Empty ends are discarded once InterpolationColors is set; an empty cr makes
		// the constructor throw ArgumentException.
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
			// Disabled and normal use identical stops, copied from the Enabled entry of
			// FillButtonStateColors.
			colorsL = new Color[] { ToOpaqueColor(15856627), ToOpaqueColor(15790834), ToOpaqueColor(15198958), ToOpaqueColor(16185336) };
			posL = new float[] { 0f, 0.38f, 0.42f, 1f };
		}
		else
		{
			colorsL = new Color[] { ToOpaqueColor(15856627), ToOpaqueColor(15790834), ToOpaqueColor(15198958), ToOpaqueColor(16185336) };
			posL = new float[] { 0f, 0.38f, 0.42f, 1f };
		}
		// Equal counts and positions from 0 to 1 are required by GDI+, or the InterpolationColors
		// setter throws.
		ColorBlend cs = new ColorBlend(colorsL.Length);
		cs.Colors = colorsL;
		cs.Positions = posL;
		b.InterpolationColors = cs;
		return b;
	}
	#endregion

	/// <summary>
	/// Without fields, the instance is fully described by its overrides; the constructor passes
	/// null to ColorTheme.
	/// </summary>
	public Office2007SilverAppearance() : base(null)
	{
	}
}
