using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;
using Microsoft.Win32;
using System.Diagnostics.CodeAnalysis;

#if !PRINT_CORE // a copy of 019's XpRendererBase (taken), over 519's names of the renderers and states
//------------------------------------------------------------------------------
internal class ThemedGdiRenderer : RendererBase, System.IDisposable
//------------------------------------------------------------------------------
{
	/// <summary>
	/// GDI's TRANSPARENT background mode: text is drawn without filling the cell behind the glyphs.
	/// </summary>
	const int BkModeTransparent = 1;
	/// <summary>
	/// GDI's RGN_DIFF combine mode: the clip keeps what lies outside the given rectangle.
	/// </summary>
	const int RegionDiff = 4;
	/// <summary>
	/// DrawText flags as GDI defines them (DT_VCENTER and DT_WORDBREAK); they are passed on to both
	/// the themed and the plain text calls.
	/// </summary>
	const uint TextVerticalCenter = 0x4;
	const uint TextWordBreak = 0x10;

	VisualStyleRenderer visualStyles;

#region "primitives"
	//=========================================================================
	public ThemedGdiRenderer()
	{
		this.visualStyles = new VisualStyleRenderer();

		// Re-creates the theme renderer when the user switches visual style, so later paints use
		// the new theme. Dispose removes this handler again.
		SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(OnUserPreferenceChanged);
	}
	//-------------------------------------------------------------------------
	~ThemedGdiRenderer()
	{
		Dispose();
	}

	/// <summary>
	/// Disposes and replaces the renderer while holding the shared StyleRenderer lock, so the swap
	/// does not interleave with other code that takes the same lock.
	/// </summary>
	void ResetVisualStyles()
	{
		lock (StyleRenderer.SyncRoot)
		{
			((IDisposable)visualStyles).Dispose();
			visualStyles = new VisualStyleRenderer();
		}
	}

	void OnUserPreferenceChanged(object a, UserPreferenceChangedEventArgs b)
	{
		if (b.Category == UserPreferenceCategory.VisualStyle)
		{
			ResetVisualStyles();
		}
	}

	// map flags to class elements

	static EditState GetEditState(ControlState a)
	{
		if ((a & ControlState.Focused) != 0)
		{
			return EditState.Focused;
		}
		if ((a & ControlState.Disabled) != 0)
		{
			return EditState.Disabled;
		}
		if ((a & ControlState.Hot) != 0)
		{
			return EditState.Hot;
		}
		if ((a & ControlState.ReadOnly) != 0)
		{
			return EditState.ReadOnly;
		}
		return EditState.Normal;
	}

	/// <summary>
	/// Priority is disabled, then pressed, then hot. Any other combination, including Focused, maps
	/// to Normal.
	/// </summary>
	static ComboBoxState GetComboBoxState(ControlState a)
	{
		if ((a & ControlState.Disabled) != 0)
		{
			return ComboBoxState.Disabled;
		}
		if ((a & ControlState.Pressed) != 0)
		{
			return ComboBoxState.Pressed;
		}
		if ((a & ControlState.Hot) != 0)
		{
			return ComboBoxState.Hot;
		}
		return ComboBoxState.Normal;
	}

	/// <summary>
	/// Default has the lowest priority, so a default button that is hot is drawn as Hot, not
	/// Defaulted.
	/// </summary>
	static ButtonState GetButtonState(ControlState a)
	{
		if ((a & ControlState.Disabled) != 0)
		{
			return ButtonState.Disabled;
		}
		if ((a & ControlState.Pressed) != 0)
		{
			return ButtonState.Pressed;
		}
		if ((a & ControlState.Hot) != 0)
		{
			return ButtonState.Hot;
		}
		if ((a & ControlState.Default) != 0)
		{
			return ButtonState.Defaulted;
		}
		return ButtonState.Normal;
	}

	/// <summary>
	/// Returns b for Checked and c for Unchecked. If neither flag is set (for example
	/// Indeterminate, or no check flag at all), it returns d, the mixed state.
	/// </summary>
	static CheckBoxState SelectCheckBoxState(ControlState a, CheckBoxState b, CheckBoxState c,
		CheckBoxState d)
	{
		if ((a & ControlState.Checked) != 0)
		{
			return b;
		}
		if ((a & ControlState.Unchecked) != 0)
		{
			return c;
		}
		return d;
	}

	static CheckBoxState GetCheckBoxState(ControlState a)
	{
		if ((a & ControlState.Disabled) != 0)
		{
			return SelectCheckBoxState(a, CheckBoxState.CheckedDisabled, CheckBoxState.UncheckedDisabled,
				CheckBoxState.MixedDisabled);
		}
		if ((a & ControlState.Pressed) != 0)
		{
			return SelectCheckBoxState(a, CheckBoxState.CheckedPressed, CheckBoxState.UncheckedPressed,
				CheckBoxState.MixedPressed);
		}
		if ((a & ControlState.Hot) != 0)
		{
			return SelectCheckBoxState(a, CheckBoxState.CheckedHot, CheckBoxState.UncheckedHot,
				CheckBoxState.MixedHot);
		}
		return SelectCheckBoxState(a, CheckBoxState.CheckedNormal, CheckBoxState.UncheckedNormal,
			CheckBoxState.MixedNormal);
	}

	/// <summary>
	/// Radio buttons have no mixed state, so anything that is not Checked is drawn unchecked.
	/// </summary>
	static RadioState SelectRadioState(ControlState a, RadioState b, RadioState c)
	{
		if ((a & ControlState.Checked) != 0)
		{
			return b;
		}
		return c;
	}

	static RadioState GetRadioState(ControlState a)
	{
		if ((a & ControlState.Disabled) != 0)
		{
			return SelectRadioState(a, RadioState.CheckedDisabled, RadioState.UncheckedDisabled);
		}
		if ((a & ControlState.Pressed) != 0)
		{
			return SelectRadioState(a, RadioState.CheckedPressed, RadioState.UncheckedPressed);
		}
		if ((a & ControlState.Hot) != 0)
		{
			return SelectRadioState(a, RadioState.CheckedHot, RadioState.UncheckedHot);
		}
		return SelectRadioState(a, RadioState.CheckedNormal, RadioState.UncheckedNormal);
	}

	/// <summary>
	/// Draws c into b on DC a with font d. If c is null or empty it returns before any GDI object
	/// is created. The font, background mode and text color are selected here and restored in
	/// reverse order. The font is deleted only after the previous font is selected back, because a
	/// GDI object must not be deleted while it is selected into a DC.
	/// </summary>
	void DrawThemedText(IntPtr a, C1.Util.Win.Win32.RECT b, string c, Font d, Color e, uint f,
		CLASSES g, int h, int i, ControlState j)
	{
		if (c == null || c.Length <= 0)
		{
			return;
		}
		C1.Util.Win.Win32.LOGFONT lf = new C1.Util.Win.Win32.LOGFONT();
		C1.FenleVel.GraphicsUtils.ToLogFont(d, lf);
		IntPtr font = C1.Util.Win.Win32.CreateFontIndirect(lf);
		IntPtr oldFont = C1.Util.Win.Win32.SelectObject(a, font);
		int oldBkMode = C1.Util.Win.Win32.SetBkMode(a, BkModeTransparent);
		// b is adjusted in place before drawing, so both branches below draw into the adjusted
		// rectangle.
		C1.FenleVel.GraphicsUtils.GdiDc.AdjustTextRect(a, c, ref b, f);
		// With no explicit color, the theme supplies the text color. Otherwise plain GDI text is
		// drawn in e, and the previous text color is restored afterwards.
		if (C1.FenleVel.Utils.IsColorEmpty(e))
		{
			visualStyles.DrawText(g, a, h, i, c, (int)f, b.ToRectangle());
		}
		else
		{
			int pa = C1.Util.Win.Win32.SetTextColor(a,
				ColorTranslator.ToWin32(e));
			C1.Util.Win.Win32.DrawText(a, c, c.Length, ref b, f);
			C1.Util.Win.Win32.SetTextColor(a, pa);
		}
		C1.Util.Win.Win32.SetBkMode(a, oldBkMode);
		C1.Util.Win.Win32.SelectObject(a, oldFont);
		C1.Util.Win.Win32.DeleteObject(font);
	}
	//-------------------------------------------------------------------------
	void DrawThemedText(IntPtr a, Rectangle b, string c, Font d, Color e, uint f,
		CLASSES g, int h, int i, ControlState j)
	{
		DrawThemedText(a, new C1.Util.Win.Win32.RECT(b), c, d, e, f, g, h, i, j);
	}
	//-------------------------------------------------------------------------
	public void Dispose()
	{
		if (this.visualStyles != null)
		{
			((IDisposable)visualStyles).Dispose();
			this.visualStyles = null;
		}

		SystemEvents.UserPreferenceChanged -=
			new UserPreferenceChangedEventHandler(OnUserPreferenceChanged);
	}
#endregion

	//-------------------------------------------------------------------------
	public override Rectangle GetScaledRectangle(Rectangle a, double b)
	{
		Rectangle rectangle;
		if (VisualStyleRenderer.IsVisualStylesEnabled == false)
		{
			return base.GetScaledRectangle(a, b);
		}
		// There is no control DC here, so the screen DC is borrowed to query the theme. The
		// finally block always releases it.
		IntPtr screenDc = C1.Util.Win.Win32.GetDC(IntPtr.Zero);
		try
		{
			Rectangle content = visualStyles.GetContentRectangle(CLASSES.EDIT, screenDc, 1, 1, a);
			rectangle = new Rectangle(
				a.Left + C1.FenleVel.Utils.Round((content.Left - a.Left) * b),
				a.Top + C1.FenleVel.Utils.Round((content.Top - a.Top) * b),
				a.Width - C1.FenleVel.Utils.Round((a.Width - content.Width) * b),
				a.Height - C1.FenleVel.Utils.Round((a.Height - content.Height) * b)
			);
		}
        finally
		{
			C1.Util.Win.Win32.ReleaseDC(IntPtr.Zero, screenDc);
		}
		return rectangle;
	}
	//-------------------------------------------------------------------------
	protected override void DrawTextBoxBackground(IntPtr a, C1.FenleVel.GraphicsUtils.GdiDc b, Rectangle c, ControlState d)
	{
		// The parent is painted first only when the themed part has transparent areas. Otherwise
		// the theme covers the whole rectangle.
		if (visualStyles.IsBackgroundPartiallyTransparent(1, (int)GetEditState(d), CLASSES.EDIT))
		{
			VisualStyleRenderer.DrawParentBackground(a, b.Dc, c);
		}
	}
	//-------------------------------------------------------------------------
	protected override void DrawBackground(IntPtr a, C1.FenleVel.GraphicsUtils.GdiDc b, Rectangle c, ControlState d, Color e, Color f, bool g)
	{
		if (VisualStyleRenderer.IsVisualStylesEnabled == false)
		{
			base.DrawBackground(a, b, c, d, e, f, g);
			return;
		}

		// g selects themed drawing. When g is false, only a non-empty e is painted, as a flat
		// fill.
		int state = (int)GetEditState(d);
		if (g)
		{
			if (C1.FenleVel.Utils.IsColorEmpty(e))
			{
				visualStyles.DrawBackgroundHandle(CLASSES.EDIT, b.Dc, 1, state, c);
			}
			else
			{
				// Fill the content area with the custom color, then clip that area out. The themed
				// background drawn next then paints only the frame and cannot overwrite the fill.
				// Swapping these steps would hide the custom color.
				Rectangle content = visualStyles.GetContentRectangle(CLASSES.EDIT, b.Dc, 1, state, c);
				b.FillRect(content, e);
				b.SetClipRegion(content, RegionDiff);
				visualStyles.DrawBackgroundHandle(CLASSES.EDIT, b.Dc, 1, state, c);
			}
		}
		else
		{
			if (!C1.FenleVel.Utils.IsColorEmpty(e))
			{
				b.FillRect(c, e);
			}
		}
	}
	//-------------------------------------------------------------------------
	protected override void DrawComboBoxBorder(IntPtr a, C1.FenleVel.GraphicsUtils.GdiDc b, Rectangle c, ControlState d)
	{
		if (visualStyles.IsBackgroundPartiallyTransparent(1, (int)GetComboBoxState(d), CLASSES.COMBOBOX))
		{
			VisualStyleRenderer.DrawParentBackground(a, b.Dc, c);
		}
	}
	//-------------------------------------------------------------------------
	protected override void DrawComboBoxBackground(IntPtr a, C1.FenleVel.GraphicsUtils.GdiDc b, Rectangle c, ControlState d)
	{
		if (VisualStyleRenderer.IsVisualStylesEnabled == false)
		{
			base.DrawComboBoxBackground(a, b, c, d);
			return;
		}

		int state = (int)GetComboBoxState(d);
		visualStyles.DrawBackgroundHandle(CLASSES.COMBOBOX, b.Dc, 1, state, c);
	}
	//-------------------------------------------------------------------------
	protected override void DrawTextBoxBorder(IntPtr a, C1.FenleVel.GraphicsUtils.GdiDc b, Rectangle c, ControlState d)
	{
		if (visualStyles.IsBackgroundPartiallyTransparent(1, (int)GetEditState(d), CLASSES.EDIT))
		{
			VisualStyleRenderer.DrawParentBackground(a, b.Dc, c);
		}
	}
	//-------------------------------------------------------------------------
	protected override void DrawTextBoxContent(IntPtr a, C1.FenleVel.GraphicsUtils.GdiDc b, Rectangle c, ControlState d, Color e, Color f,
		string g, Font h, Rectangle i, bool j, bool k)
	{
		if (VisualStyleRenderer.IsVisualStylesEnabled == false)
		{
			base.DrawTextBoxContent(a, b, c, d, e, f, g, h, i, j, k);
			return;
		}

		// j marks that a selection rectangle i is shown, and k selects themed drawing.
		int state = (int)GetEditState(d);
		// check for selection
		if (j && (d & ControlState.Focused) != 0)
		{
			b.FillRect(i, SystemColors.Highlight);
			b.DrawFocusRect(i);
			DrawThemedText(b.Dc, i, g, h, f, TextVerticalCenter, CLASSES.EDIT, 1, (int)GetEditState(d), d);
			b.SetClipRegion(i, RegionDiff);
		}
		if (k)
		{
			if (C1.FenleVel.Utils.IsColorEmpty(e))
			{
				visualStyles.DrawBackgroundHandle(CLASSES.EDIT, b.Dc, 1, state, c);
				// Without focus the text goes on top of the themed background. Drawn earlier, it
				// would be painted over.
				if (j && (d & ControlState.Focused) == 0)
				{
					DrawThemedText(b.Dc, i, g, h, f, TextVerticalCenter, CLASSES.EDIT, 1, (int)GetEditState(d), d);
				}
			}
			else
			{
				Rectangle content = visualStyles.GetContentRectangle(CLASSES.EDIT, b.Dc, 1, state, c);
				b.FillRect(content, e);
				// Here the text is drawn after the custom fill. Clipping out the content
				// afterwards lets the theme frame be drawn without covering either the fill or the
				// text.
				if (j)
				{
					if ((d & ControlState.Focused) == 0)
					{
						DrawThemedText(b.Dc, i, g, h, f, TextVerticalCenter, CLASSES.EDIT, 1, (int)GetEditState(d), d);
					}
				}
				b.SetClipRegion(content, RegionDiff);
				visualStyles.DrawBackgroundHandle(CLASSES.EDIT, b.Dc, 1, state, c);
			}
		}
		else
		{
			if (!C1.FenleVel.Utils.IsColorEmpty(e))
			{
				b.FillRect(c, e);
			}
		}
	}
	//-------------------------------------------------------------------------
	protected override void DrawButtonBorder(IntPtr a, C1.FenleVel.GraphicsUtils.GdiDc b, Rectangle c, ControlState d)
	{
		if (visualStyles.IsBackgroundPartiallyTransparent(1, (int)GetButtonState(d), CLASSES.BUTTON))
		{
			VisualStyleRenderer.DrawParentBackground(a, b.Dc, c);
		}
	}
	//-------------------------------------------------------------------------
	protected override void DrawButtonContent(IntPtr a, C1.FenleVel.GraphicsUtils.GdiDc b, Rectangle c, ControlState d, Color e, Color f,
		string g, Font h, ContentAlignment i)
	{
		if (VisualStyleRenderer.IsVisualStylesEnabled == false)
		{
			base.DrawButtonContent(a, b, c, d, e, f, g, h, i);
			return;
		}

		int state = (int)GetButtonState(d);
		// The content rectangle is taken before any inflation. Both branches shrink it by one
		// pixel so that the focus rectangle sits inside the themed border.
		Rectangle content = visualStyles.GetContentRectangle(CLASSES.BUTTON, b.Dc, 1, state, c);
		// With a custom back color the order is: fill, text, focus rectangle, then clip out the
		// content before drawing the themed button. Without one, the theme is drawn first and the
		// text and focus rectangle go on top.
		if (!C1.FenleVel.Utils.IsColorEmpty(e))
		{
			b.FillRect(content, e);
			content.Inflate(-1, -1);
			DrawThemedText(b.Dc, content, g, h, f, TextWordBreak | StyleRenderer.GetTextAlignmentFlags(i), CLASSES.BUTTON, 1, state, d);
			if ((d & ControlState.Focused) != 0)
			{
				b.DrawFocusRect(content);
			}
			b.SetClipRegion(content, RegionDiff);
		}
		visualStyles.DrawBackgroundHandle(CLASSES.BUTTON, b.Dc, 1, state, c);
		if (C1.FenleVel.Utils.IsColorEmpty(e))
		{
			content.Inflate(-1, -1);
			DrawThemedText(b.Dc, content, g, h, f, TextWordBreak | StyleRenderer.GetTextAlignmentFlags(i), CLASSES.BUTTON, 1, state, d);
			if ((d & ControlState.Focused) != 0)
			{
				b.DrawFocusRect(content);
			}
		}
	}
	//-------------------------------------------------------------------------
	protected override void DrawCheckBoxBorder(IntPtr a, C1.FenleVel.GraphicsUtils.GdiDc b, Rectangle c, ControlState d)
	{
		// Part 3 of the BUTTON class is used with check box states and part 2 with radio states
		// throughout this class. Part 1 is used for push buttons, edit and combo box.
		if (visualStyles.IsBackgroundPartiallyTransparent(3, (int)GetCheckBoxState(d), CLASSES.BUTTON))
		{
			VisualStyleRenderer.DrawParentBackground(a, b.Dc, c);
		}
	}
	//-------------------------------------------------------------------------
	protected override void DrawCheckBoxText(IntPtr a, C1.FenleVel.GraphicsUtils.GdiDc b, Rectangle c, ControlState d, Color e,
		string f, Font g, ContentAlignment h)
	{
		if (VisualStyleRenderer.IsVisualStylesEnabled == false)
		{
			base.DrawCheckBoxText(a, b, c, d, e, f, g, h);
			return;
		}

		DrawThemedText(b.Dc, c, f, g, e, TextWordBreak | StyleRenderer.GetTextAlignmentFlags(h), CLASSES.BUTTON, 3, (int)GetCheckBoxState(d), d);
	}
	//-------------------------------------------------------------------------
	protected override void DrawCheckBoxBackground(IntPtr a, C1.FenleVel.GraphicsUtils.GdiDc b, Rectangle c, ControlState d)
	{
		if (VisualStyleRenderer.IsVisualStylesEnabled == false)
		{
			base.DrawCheckBoxBackground(a, b, c, d);
			return;
		}

		visualStyles.DrawBackgroundHandle(CLASSES.BUTTON, b.Dc, 3, (int)GetCheckBoxState(d), c);
	}
	//-------------------------------------------------------------------------
	protected override void DrawRadioBorder(IntPtr a, C1.FenleVel.GraphicsUtils.GdiDc b, Rectangle c, ControlState d)
	{
		if (visualStyles.IsBackgroundPartiallyTransparent(2, (int)GetRadioState(d), CLASSES.BUTTON))
		{
			VisualStyleRenderer.DrawParentBackground(a, b.Dc, c);
		}
	}
	//-------------------------------------------------------------------------
	protected override void DrawRadioText(IntPtr a, C1.FenleVel.GraphicsUtils.GdiDc b, Rectangle c, ControlState d, Color e, string f,
		Font g, ContentAlignment h)
	{
		if (VisualStyleRenderer.IsVisualStylesEnabled == false)
		{
			base.DrawRadioText(a, b, c, d, e, f, g, h);
			return;
		}

		DrawThemedText(b.Dc, c, f, g, e, TextWordBreak | StyleRenderer.GetTextAlignmentFlags(h), CLASSES.BUTTON, 2, (int)GetRadioState(d), d);
	}
	//-------------------------------------------------------------------------
	protected override void DrawRadioBackground(IntPtr a, C1.FenleVel.GraphicsUtils.GdiDc b, Rectangle c, ControlState d)
	{
		if (VisualStyleRenderer.IsVisualStylesEnabled == false)
		{
			base.DrawRadioBackground(a, b, c, d);
			return;
		}

		visualStyles.DrawBackgroundHandle(CLASSES.BUTTON, b.Dc, 2, (int)GetRadioState(d), c);
	}
}
#endif


//------------------------------------------------------------------------------
[System.ComponentModel.ToolboxItem(false)]
#pragma warning disable 1591
internal class ButtonControl : Button, C1.FenleVel.IScalableControl
//------------------------------------------------------------------------------
{
	int pressDepth;
	bool isPressed;
	private double scaleFactor = 1;
	C1.FenleVel.FormsStyleEnum formsStyle;

	//=========================================================================
	public ButtonControl()
		: base()
	{
		// Subscribes to a static event. Dispose(bool) removes the handler, so a disposed button is
		// no longer called back.
		Microsoft.Win32.SystemEvents.UserPreferenceChanged += new
			UserPreferenceChangedEventHandler(OnUserPreferenceChanged);
		// With UserPaint and AllPaintingInWmPaint set, the background erase is skipped and OnPaint
		// draws the whole control through the renderer.
		SetStyle(ControlStyles.UserPaint, true);
		SetStyle(ControlStyles.AllPaintingInWmPaint, true);
	}

	//-------------------------------------------------------------------------
	protected override void Dispose(bool a)
	{
		base.Dispose(a);

		Microsoft.Win32.SystemEvents.UserPreferenceChanged -= new
			UserPreferenceChangedEventHandler(OnUserPreferenceChanged);
	}

	//-------------------------------------------------------------------------
	protected virtual void OnUserPreferenceChanged(object a,
		UserPreferenceChangedEventArgs b)
	{
	}
	//-------------------------------------------------------------------------
	protected void IncrementPressDepth()
	{
		this.pressDepth++;
	}
	//-------------------------------------------------------------------------
	protected void DecrementPressDepth()
	{
		this.pressDepth--;
	}
	//-------------------------------------------------------------------------
	protected override void OnKeyDown(KeyEventArgs e)
	{
		// Only a bare Space press shows the pressed look. Combinations with Shift, Ctrl or Alt
		// leave it unchanged.
		if (e.KeyData == Keys.Space && e.Modifiers == 0)
		{
			this.isPressed = true;
			Invalidate();
		}
		base.OnKeyDown(e);
	}
	//-------------------------------------------------------------------------
	protected override void OnKeyUp(KeyEventArgs e)
	{
		if (e.KeyData == Keys.Space && e.Modifiers == 0)
		{
			this.isPressed = false;
			Invalidate();
		}
		base.OnKeyUp(e);
	}
	//-------------------------------------------------------------------------
	protected override void OnMouseDown(MouseEventArgs e)
	{
		// Any mouse button sets the pressed look, and the next mouse-up clears it.
		this.isPressed = true;
		Invalidate();
		base.OnMouseDown(e);
	}
	//-------------------------------------------------------------------------
	protected override void OnMouseUp(MouseEventArgs e)
	{
		this.isPressed = false;
		Invalidate();
		base.OnMouseUp(e);
	}
	//-------------------------------------------------------------------------
	protected override void OnPaint(PaintEventArgs e)
	{
		// A default back or fore color is passed as Color.Empty, so the renderer uses theme
		// colors. Only explicitly set colors override the theme.
		Renderer.PaintPushButton(Handle,
			e.Graphics,
			ClientRectangle,
			ControlState.ToRenderFlags(),
			BackColor == DefaultBackColor ? System.Drawing.Color.Empty : (Color)BackColor,
			ForeColor == DefaultForeColor ? System.Drawing.Color.Empty : (Color)ForeColor,
			Text,
			Font,
			TextAlign,
			ScaleFactor);
	}
	//-------------------------------------------------------------------------
	protected void SetFormsStyle(C1.FenleVel.FormsStyleEnum a)
	{
		// Invalidate followed by Update repaints at once, not at the next idle paint.
		this.formsStyle = a;
		Invalidate();
		Update();
	}

	//-------------------------------------------------------------------------
	protected FormsRendererBase Renderer
	{
		get
		{
            return FormsRendererBase.GetRenderer(this.formsStyle);
		}
	}
	//-------------------------------------------------------------------------
	protected ControlState ControlState
	{
		get
		{
			// Several flags can be set together. Each renderer's state mapping decides which one
			// wins.
			ControlState a = 0;
			if (!Enabled)
			{
				a |= ControlState.Disabled;
			}
			if (Focused)
			{
				a |= ControlState.Focused;
			}
			if (ControlUtils.IsMouseOver(this))
			{
				a |= ControlState.Hot;
			}
			if (this.isPressed)
			{
				a |= ControlState.Pressed;
			}
			if (IsDefault)
			{
				a |= ControlState.Default;
			}
			return a;
		}
	}
    #region IScalableControl Members

    /// <summary>
    /// Sets the bounds of the control together with the scale factor.
    /// </summary>
    /// <param name="x"> See <see cref="Control.SetBoundsCore"/></param>
    /// <param name="y"> See <see cref="Control.SetBoundsCore"/></param>
    /// <param name="width"> See <see cref="Control.SetBoundsCore"/></param>
    /// <param name="height"> See <see cref="Control.SetBoundsCore"/></param>
    /// <param name="scaleFactor">Scale factor for current bounds.</param>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "<Pending>")]
    public virtual void SetBounds(int x, int y, int width, int height, double scaleFactor)
    {
        var bounds = Bounds;
        // Nothing is done when the bounds match and the scale differs by less than 1e-6, so
        // repeated calls with the same layout cost nothing.
        if (x == bounds.X && y == bounds.Y && width == bounds.Width && height == bounds.Height && Math.Abs(scaleFactor - ScaleFactor) < 0.000001)
            return;
        // The scale is stored before the bounds change, so any layout or paint triggered by
        // base.SetBounds already sees the new scale.
        this.scaleFactor = scaleFactor;
        base.SetBounds(x, y, width, height);
    }

    /// <summary>
    /// Scale factor for current bounds.
    /// </summary>
    public double ScaleFactor
    {
        get
        {
            return scaleFactor;
        }
    }

    #endregion


    //-------------------------------------------------------------------------
    public C1.FenleVel.FormsStyleEnum FormsStyle
	{
		get
		{
			return this.formsStyle;
		}
		set
		{
			if (this.formsStyle == value)
				return;
			SetFormsStyle(value);
		}
	}
	//=========================================================================
	public static Size MeasureTextSize(string a, Font b)
	{
		// The size a stock Button would prefer for this text and font. The temporary button is
		// disposed before returning.
		using (Button button = new Button())
		{
			button.Text = a;
			button.Font = b;
			return button.PreferredSize;
		}
	}
}
#pragma warning restore 1591

//------------------------------------------------------------------------------
[System.ComponentModel.ToolboxItem(false)]
#pragma warning disable 1591
internal class CheckBoxControl : CheckBox, C1.FenleVel.IValueProvider, C1.FenleVel.IScalableControl
//------------------------------------------------------------------------------
{
    int pressDepth;
	bool isPressed;
	C1.FenleVel.FormsStyleEnum formsStyle;
	C1.FenleVel.CheckMarkStyleEnum checkMarkStyle;
	private bool suppressClickToggle;
    EventHandler valueChanged;
	private double scaleFactor = 1;

	//=========================================================================
	public CheckBoxControl()
		: base()
	{
		SetStyle(ControlStyles.UserPaint, true);
		SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		// The built-in toggle is off. OnClick toggles instead, which lets SuppressClickToggle
		// block it.
		AutoCheck = false;
	}

	//-------------------------------------------------------------------------
	protected void IncrementPressDepth()
	{
		this.pressDepth++;
	}
	//-------------------------------------------------------------------------
	protected void DecrementPressDepth()
	{
		this.pressDepth--;
	}
	//-------------------------------------------------------------------------
	protected override void OnKeyDown(KeyEventArgs e)
	{
		if (e.KeyData == Keys.Space && e.Modifiers == 0)
		{
			this.isPressed = true;
			Invalidate();
		}
		base.OnKeyDown(e);
	}
	//-------------------------------------------------------------------------
	protected override void OnKeyUp(KeyEventArgs e)
	{
		if (e.KeyData == Keys.Space && e.Modifiers == 0)
		{
			this.isPressed = false;
			Invalidate();
		}
		base.OnKeyUp(e);
	}
	//-------------------------------------------------------------------------
	protected override void OnMouseDown(MouseEventArgs e)
	{
		this.isPressed = true;
		Invalidate();
		base.OnMouseDown(e);
	}
	//-------------------------------------------------------------------------
	protected override void OnMouseUp(MouseEventArgs e)
	{
		this.isPressed = false;
		Invalidate();
		base.OnMouseUp(e);
	}
	//-------------------------------------------------------------------------
	protected void SetFormsStyle(C1.FenleVel.FormsStyleEnum a)
	{
		this.formsStyle = a;
		Invalidate();
		Update();
	}
	//-------------------------------------------------------------------------
	protected override void OnPaint(PaintEventArgs e)
	{
		// Parent.BackColor is read on every paint, so the control must have a parent by the time
		// it is painted.
		Renderer.PaintCheckBox(Handle,
			e.Graphics,
			ClientRectangle,
			ControlState.ToRenderFlags(),
			BackColor == DefaultBackColor ? System.Drawing.Color.Empty : (Color)BackColor,
			ForeColor == DefaultForeColor ? System.Drawing.Color.Empty : (Color)ForeColor,
			Text,
			Font,
			Parent.BackColor,
			TextAlign,
			CheckAlign,
			CheckMarkStyle,
			ScaleFactor);
	}
    //-------------------------------------------------------------------------
    protected virtual void RaiseValueChanged()
    {
        if (valueChanged != null)
            this.valueChanged(this, EventArgs.Empty);
    }

    /// <summary>
    /// CheckedChanged subscribers run first, then IValueProvider listeners. Both fire for
    /// programmatic changes as well as clicks.
    /// </summary>
    protected override void OnCheckedChanged(EventArgs e)
    {
        base.OnCheckedChanged(e);
        RaiseValueChanged();
    }

    //--------------------------------------------------------------------
    protected override void OnClick(EventArgs e)
    {
        // The new Checked value is set before the Click event, so Click handlers see the toggled
        // state. When SuppressClickToggle is set, Click is still raised but the value stays
        // unchanged.
        if (!SuppressClickToggle)
            Checked = !Checked;
        
        base.OnClick(e);
    }

	//-------------------------------------------------------------------------
	protected FormsRendererBase Renderer
	{
		get
		{
            return FormsRendererBase.GetRenderer(this.formsStyle);
		}
	}
	//-------------------------------------------------------------------------
	protected ControlState ControlState
	{
		get
		{
			ControlState a = 0;
			if (!Enabled)
			{
				a |= ControlState.Disabled;
			}
			if (Focused)
			{
				a |= ControlState.Focused;
			}
			if (ControlUtils.IsMouseOver(this))
			{
				a |= ControlState.Hot;
			}
			if (this.isPressed)
			{
				a |= ControlState.Pressed;
			}
			// Focused, Hot, Pressed and Disabled are built the same way as in ButtonControl. Only
			// the check flags below are added.
			if (IsDefault)
			{
				a |= ControlState.Default;
			}
			// Exactly one of the three check flags is set, matching CheckState.
			switch (CheckState)
			{
				case CheckState.Checked:
					a |= ControlState.Checked;
					break;
				case CheckState.Unchecked:
					a |= ControlState.Unchecked;
					break;
				case CheckState.Indeterminate:
					a |= ControlState.Indeterminate;
					break;
			}
			return a;
		}
	}
    #region IScalableControl Members

    /// <summary>
    /// Sets the bounds of the control together with the scale factor.
    /// </summary>
    /// <param name="x"> See <see cref="Control.SetBoundsCore"/></param>
    /// <param name="y"> See <see cref="Control.SetBoundsCore"/></param>
    /// <param name="width"> See <see cref="Control.SetBoundsCore"/></param>
    /// <param name="height"> See <see cref="Control.SetBoundsCore"/></param>
    /// <param name="scaleFactor">Scale factor for current bounds.</param>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "<Pending>")]
    public virtual void SetBounds(int x, int y, int width, int height, double scaleFactor)
    {
        var bounds = Bounds;
        if (x == bounds.X && y == bounds.Y && width == bounds.Width && height == bounds.Height && Math.Abs(scaleFactor - ScaleFactor) < 0.000001)
            return;
        this.scaleFactor = scaleFactor;
        base.SetBounds(x, y, width, height);
    }

    #endregion


    //-------------------------------------------------------------------------
    public static Size MeasureTextSize(string a, Font b, ContentAlignment c, ContentAlignment d)
	{
		using (CheckBox checkBox = new CheckBox())
		{
			checkBox.Text = a;
			checkBox.Font = b;
			checkBox.TextAlign = c;
			checkBox.CheckAlign = d;
			return checkBox.PreferredSize;
		}
	}
	//-------------------------------------------------------------------------
    public bool SuppressClickToggle
    {
        get
        {
            return this.suppressClickToggle;
        }
        set
        {
            this.suppressClickToggle = value;
        }
    }

    /// <summary>
    /// Scale factor for current bounds.
    /// </summary>
    public double ScaleFactor
    {
        get
        {
            return scaleFactor;
        }
    }

    //--------------------------------------------------------------------
    public C1.FenleVel.CheckMarkStyleEnum CheckMarkStyle
	{
		get
		{
			return this.checkMarkStyle;
		}
		set
		{
			if (this.checkMarkStyle == value)
				return;
			this.checkMarkStyle = value;
			Invalidate();
			Update();
		}
	}
    //-------------------------------------------------------------------------
    public C1.FenleVel.FormsStyleEnum FormsStyle
	{
		get
		{
			return this.formsStyle;
		}
		set
		{
			if (this.formsStyle == value)
				return;
			SetFormsStyle(value);
		}
	}

    #region IValueProvider implementation
    public event EventHandler ValueChangedEvent
    {
        add
        {
            this.valueChanged += value;
        }

        remove
        {
            this.valueChanged -= value;
        }
    }

    object C1.FenleVel.IValueProvider.Value
    {
        get
        {
            // To obtain the *value* of CheckBox: true if checked; otherwise false.
            return this.Checked;
        }
        set
        {
            // To set the *value* of CheckBox to checked or unchecked.
            this.Checked = (bool)value;
        }
    }

    /// <summary>
    /// Forwards to ValueChangedEvent, so both subscription paths share one delegate list and are
    /// raised together by RaiseValueChanged.
    /// </summary>
    event EventHandler C1.FenleVel.IValueProvider.ValueChanged
    {
        add
        {
            ValueChangedEvent += value;
        }
        remove
        {
            ValueChangedEvent -= value;
        }
    }
    #endregion
}
#pragma warning restore 1591
