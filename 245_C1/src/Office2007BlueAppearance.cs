/*
 * Defines the ColorTheme whose VisualStyle is Office2007Blue as fixed literal colors. Its Fill
 * overrides store one entry per state through the dictionary indexer, so calling one twice on the
 * same dictionary just replaces entries. ApplyPalette runs the base version first and then
 * overwrites three properties, and every property returns a constant. CreateBackgroundBrush and
 * CreateGradientBrush allocate a fresh brush on each call that the caller must dispose. The
 * gradients inside CreateGradientBrush are copies of gradients from the state tables, not
 * references to them.
 */
using System.Collections.Generic;
using System.Drawing;
using C1.Win.GaldaZo;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

internal class Office2007BlueAppearance : ColorTheme
{
	public override VisualStyle VisualStyle
	{
		get
		{
			return VisualStyle.Office2007Blue;
		}
	}

	/// <summary>
	/// Three colors per border state; Enabled, Focused and MouseOver begin with Color.Black and
	/// share 11782113 as the last color.
	/// </summary>
	protected override void FillBorderColors(Dictionary<BorderState, BorderColors> colorSchemes)
	{
		colorSchemes[BorderState.Enabled] = new BorderColors(Color.Black, ToOpaqueColor(15397627), ToOpaqueColor(11782113));
		colorSchemes[BorderState.Focused] = new BorderColors(Color.Black, ToOpaqueColor(16777215), ToOpaqueColor(11782113));
		colorSchemes[BorderState.MouseOver] = new BorderColors(Color.Black, ToOpaqueColor(15724527), ToOpaqueColor(11782113));
		colorSchemes[BorderState.Disabled] = new BorderColors(ToOpaqueColor(12040119), ToOpaqueColor(15724527), ToOpaqueColor(11647942));
	}

	protected override void FillStateColors(Dictionary<ButtonState2, StateColors> colorSchemes)
	{            
		colorSchemes[ButtonState2.Enabled] = new StateColors(Color.Empty, Color.Empty, ToOpaqueColor(12040119), ToOpaqueColor(15592941), ToOpaqueColor(9276813), Color.Empty);
		colorSchemes[ButtonState2.Focused] = new StateColors(ToOpaqueColor(11782113), Color.Empty, ToOpaqueColor(5668273), Color.Empty, ToOpaqueColor(5002076), ToOpaqueColor(15397627));
		// Unlike the Black and Silver themes, every slot of the mouse-over entry here is
		// PlaceholderColor.
		colorSchemes[ButtonState2.MouseOver] = new StateColors(PlaceholderColor, PlaceholderColor, PlaceholderColor, PlaceholderColor, PlaceholderColor, PlaceholderColor);
		// The second and third colors are the same value, so the band from 0.38 to 0.42 is flat
		// and the gradient has three distinct tones.
		colorSchemes[ButtonState2.Pressed] = new StateColors(
			ToOpaqueColor(11519199), Color.Empty, ToOpaqueColor(5668273), ToOpaqueColor(16775371), ToOpaqueColor(5002076),
			new Color[]{ ToOpaqueColor(15003902), ToOpaqueColor(13623283), ToOpaqueColor(13623283), ToOpaqueColor(15266301) },
			new float[]{ 0f, 0.38f, 0.42f, 1f });
		// Alpha 96 of 255 makes the second color white at about 38% opacity. On a 200-pixel
		// gradient the stops fall at pixels 0, 76, 84 and 200, so the sharp change sits in an
		// 8-pixel band.
		colorSchemes[ButtonState2.Disabled] = new StateColors(
			ToOpaqueColor(14405273), Color.FromArgb(96, Color.White), ToOpaqueColor(5668273), ToOpaqueColor(16775371), ToOpaqueColor(5002076),
			new Color[]{ ToOpaqueColor(16776418), ToOpaqueColor(16771222), ToOpaqueColor(16767349), ToOpaqueColor(16770981) },
			new float[]{ 0f, 0.38f, 0.42f, 1f });
		colorSchemes[ButtonState2.Selected] = new StateColors(
			ToOpaqueColor(11642226), Color.FromArgb(96, Color.White), ToOpaqueColor(5668273), ToOpaqueColor(16775371), ToOpaqueColor(5002076),
			new Color[]{ ToOpaqueColor(12630437), ToOpaqueColor(14734514), ToOpaqueColor(15392959), ToOpaqueColor(15711607), ToOpaqueColor(251635768), ToOpaqueColor(16766038) },
			new float[]{ 0f, 0.05f, 0.12f, 0.45f, 0.55f, 1f });
	}
	/// <summary>
	/// Enabled, Focused and Pressed carry identical four-stop gradients; Focused, Pressed and
	/// Disabled share 1393291 in the fifth slot while Selected uses 5002076.
	/// </summary>
	protected override void FillButtonStateColors(Dictionary<ButtonState2, StateColors> colorSchemes, ButtonType bt)
	{
		colorSchemes[ButtonState2.Enabled] = new StateColors(
			ToOpaqueColor(10073819), Color.FromArgb(96, Color.White), ToOpaqueColor(5668273), ToOpaqueColor(15592941), ToOpaqueColor(9276813),
			new Color[]{ ToOpaqueColor(13163502), ToOpaqueColor(13229558), ToOpaqueColor(12374249), ToOpaqueColor(13689335) },
			new float[]{ 0f, 0.38f, 0.42f, 1f });
		colorSchemes[ButtonState2.Focused] = new StateColors(
			ToOpaqueColor(10073819), Color.Empty, ToOpaqueColor(5668273), Color.Empty, ToOpaqueColor(1393291),
			new Color[]{ ToOpaqueColor(13163502), ToOpaqueColor(13229558), ToOpaqueColor(12374249), ToOpaqueColor(13689335) },
			new float[]{ 0f, 0.38f, 0.42f, 1f });
		colorSchemes[ButtonState2.MouseOver] = new StateColors(PlaceholderColor, PlaceholderColor, PlaceholderColor, PlaceholderColor, PlaceholderColor, PlaceholderColor);
		colorSchemes[ButtonState2.Pressed] = new StateColors(
			ToOpaqueColor(10073819), Color.FromArgb(96, Color.White), ToOpaqueColor(5668273), Color.Empty, ToOpaqueColor(1393291),
			new Color[]{ ToOpaqueColor(13163502), ToOpaqueColor(13229558), ToOpaqueColor(12374249), ToOpaqueColor(13689335) },
			new float[]{ 0f, 0.38f, 0.42f, 1f });
		colorSchemes[ButtonState2.Disabled] = new StateColors(
			ToOpaqueColor(10073819), Color.FromArgb(96, Color.White), ToOpaqueColor(5668273), Color.Empty, ToOpaqueColor(1393291),
			new Color[]{ ToOpaqueColor(16709589), ToOpaqueColor(16442792), ToOpaqueColor(16765000), ToOpaqueColor(16770463) },
			new float[]{ 0f, 0.38f, 0.42f, 1f });
		// Same six stops as the Selected entry in the Black and Silver button tables.
		colorSchemes[ButtonState2.Selected] = new StateColors(
			ToOpaqueColor(8087109), Color.Empty, ToOpaqueColor(5668273), ToOpaqueColor(16775371), ToOpaqueColor(5002076),
			new Color[]{ ToOpaqueColor(13407846), ToOpaqueColor(15181421), ToOpaqueColor(16560493), ToOpaqueColor(16755270), ToOpaqueColor(16747781), ToOpaqueColor(16761936) },
			new float[]{ 0f, 0.05f, 0.12f, 0.45f, 0.55f, 1f });
	}

	/// <summary>
	/// Calls base.ApplyPalette first so whatever the base sets on tc stays, then overwrites three
	/// properties; reversing the order would let the base replace these values if it sets any of
	/// them.
	/// </summary>
	protected override void ApplyPalette(AppearanceSettings tc)
	{
		base.ApplyPalette(tc);
		tc.BackColor = ToOpaqueColor(14938111);
		tc.CaptionForeColor = ToOpaqueColor(10143487);
		tc.BaseColor = ToOpaqueColor(7314905);
	}
	/// <summary>
	/// Uses the same value as BackColor in ApplyPalette.
	/// </summary>
	protected override void ApplyFrameColors(CaptionColors sc)
	{
		sc.ButtonSecondaryColor = ToOpaqueColor(14938111);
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
	/// 10073819 serves the hover, pressed, arrow, thumb, track and focus properties alike and is
	/// also the first color of four button-table entries.
	/// </summary>
	internal override Color HoverBorderColor
	{
		get
		{
			return ToOpaqueColor(10073819);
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
			return ToOpaqueColor(10073819);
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
			return ToOpaqueColor(10073819);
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
	/// SystemColors entries track the user's Windows palette, unlike the literal ToOpaqueColor
	/// values in this class.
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
			return ToOpaqueColor(10073819);
		}
	}
	internal override Color ThumbHoverColor
	{
		get
		{
			return ToOpaqueColor(10073819);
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
			return ToOpaqueColor(10073819);
		}
	}
	internal override Color TrackFillColor
	{
		get
		{
			return ToOpaqueColor(10073819);
		}
	}
	internal override Color DarkBorderColor
	{
		get
		{
			return SystemColors.ControlDarkDark;
		}
	}
	/// <summary>
	/// Both disabled colors use 8087109, the first color of the Selected button entry.
	/// </summary>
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
			return ToOpaqueColor(10073819);
		}
	}
	internal override Color FocusFillColor
	{
		get
		{
			return ToOpaqueColor(10073819);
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
	/// Allocates a SolidBrush per call; isReadOnly false gives 15724527 and true gives 16777215,
	/// the DisabledBackColor and ControlBackColor values.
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
	/// Priority is isFocus, then isMouseOver, then !enabled; for example a focused, hovered,
	/// disabled control still gets the six-stop focus blend.
	/// </summary>
	internal override Brush CreateGradientBrush(Rectangle cr, bool isMouseOver, bool isFocus, bool enabled, int angle)
	{
		// The Color.Empty ends are replaced when InterpolationColors is set; a zero-width or
		// zero-height cr makes this constructor throw ArgumentException.
		LinearGradientBrush b = new LinearGradientBrush(cr, Color.Empty, Color.Empty, angle);
		Color[] colorsL; float[] posL;
		if (isFocus)
		{
			// Copy of the Selected gradient in FillStateColors.
			colorsL = new Color[] { ToOpaqueColor(12630437), ToOpaqueColor(14734514), ToOpaqueColor(15392959), ToOpaqueColor(15711607), ToOpaqueColor(251635768), ToOpaqueColor(16766038) };
			posL = new float[] { 0f, 0.05f, 0.12f, 0.45f, 0.55f, 1f };
		}
		else if (isMouseOver)
		{
			// Copy of the Disabled gradient in FillStateColors.
			colorsL = new Color[] { ToOpaqueColor(16776418), ToOpaqueColor(16771222), ToOpaqueColor(16767349), ToOpaqueColor(16770981) };
			posL = new float[] { 0f, 0.38f, 0.42f, 1f };
		}
		else if (!enabled)
		{
			// Copy of the Enabled gradient in FillButtonStateColors.
			colorsL = new Color[] { ToOpaqueColor(13163502), ToOpaqueColor(13229558), ToOpaqueColor(12374249), ToOpaqueColor(13689335) };
			posL = new float[] { 0f, 0.38f, 0.42f, 1f };
		}
		else
		{
			// Copy of the Pressed gradient in FillStateColors, so here the disabled and normal
			// looks differ.
			colorsL = new Color[] { ToOpaqueColor(15003902), ToOpaqueColor(13623283), ToOpaqueColor(13623283), ToOpaqueColor(15266301) };
			posL = new float[] { 0f, 0.38f, 0.42f, 1f };
		}
		// Color and position counts must match and positions must run from 0 to 1, or the
		// InterpolationColors setter throws ArgumentException.
		ColorBlend cs = new ColorBlend(colorsL.Length);
		cs.Colors = colorsL;
		cs.Positions = posL;
		b.InterpolationColors = cs;
		return b;
	}
	#endregion

	/// <summary>
	/// No fields are held; the constructor only forwards null to ColorTheme.
	/// </summary>
	public Office2007BlueAppearance() : base(null)
	{
	}
}
