/*
 * Draws edit boxes, combo-box frames, push buttons, check boxes and radio buttons through Windows
 * visual styles, and hands each call to the classic base renderer when visual styles are off. Each
 * public drawing step starts by turning the RenderFlags bits into a themed state enum through one
 * of the Get*State helpers, which is then cast to the int state the theme calls take. The Prepare*
 * overrides paint the parent's background under a themed part whose background is partly
 * transparent, and the Draw* overrides then paint the part itself. The instance owns one
 * VisualStyleRenderer, which it recreates when the system visual style changes and releases in
 * Dispose.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Util.Win;
using C1.FenleVel;

// Реализует отображение элементов ввода с помощью визуальных стилей Windows
internal class XpRendererBase : ClassicRendererBase, IDisposable
{
	// Визуальные стили системы
	private VisualStyleRenderer visualStyles;

	// Конструктор
	public XpRendererBase()
	{
		this.visualStyles = new VisualStyleRenderer();
		// The handler stays attached to the static system event until Dispose removes it.
		Microsoft.Win32.SystemEvents.UserPreferenceChanged += new Microsoft.Win32.UserPreferenceChangedEventHandler(this.OnUserPreferenceChanged);
	}

	// Деструктор
	~XpRendererBase()
	{
		this.Dispose();
	}

	// Перечитывает визуальные стили
	private void ReloadVisualStyles()
	{
		// The old renderer is disposed and the new one is created inside one lock on a shared
		// object, so other code that locks the same object never sees the renderer between the two
		// steps.
		lock (FormsRendererBase.XpRenderer)
		{
			((IDisposable)this.visualStyles).Dispose();
			this.visualStyles = new VisualStyleRenderer();
		}
	}

	// Обработчик смены визуальных стилей
	private void OnUserPreferenceChanged(object sender, Microsoft.Win32.UserPreferenceChangedEventArgs e)
	{
		// Only a change in the VisualStyle category reloads the renderer; every other preference
		// change is ignored.
		if (e.Category == Microsoft.Win32.UserPreferenceCategory.VisualStyle)
		{
			this.ReloadVisualStyles();
		}
	}

	// Определяет визуальный стиль текстового элемента
	private static EditState GetEditState(RenderFlags options)
	{
		// The first flag that is set wins. Options with both b and e give EditState.Focused, and
		// options with no listed flag give EditState.Normal.
		if ((options & RenderFlags.b) != 0)
		{
			return EditState.Focused;
		}
		if ((options & RenderFlags.e) != 0)
		{
			return EditState.Disabled;
		}
		if ((options & RenderFlags.d) != 0)
		{
			return EditState.Hot;
		}
		if ((options & RenderFlags.f) != 0)
		{
			return EditState.ReadOnly;
		}
		return EditState.Normal;
	}

	// Определяет визуальный стиль поля со списком
	private static ComboBoxState GetComboState(RenderFlags options)
	{
		// Checks run in the order e, c, d, so e wins over every other flag: options with e and c
		// give ComboBoxState.Disabled.
		if ((options & RenderFlags.e) != 0)
		{
			return ComboBoxState.Disabled;
		}
		if ((options & RenderFlags.c) != 0)
		{
			return ComboBoxState.Pressed;
		}
		if ((options & RenderFlags.d) != 0)
		{
			return ComboBoxState.Hot;
		}
		return ComboBoxState.Normal;
	}

	// Определяет визуальный стиль кнопки
	private static ButtonState GetButtonState(RenderFlags options)
	{
		// Same order as GetComboState, with g checked last, so g only gives Defaulted when none of
		// e, c or d is set.
		if ((options & RenderFlags.e) != 0)
		{
			return ButtonState.Disabled;
		}
		if ((options & RenderFlags.c) != 0)
		{
			return ButtonState.Pressed;
		}
		if ((options & RenderFlags.d) != 0)
		{
			return ButtonState.Hot;
		}
		if ((options & RenderFlags.g) != 0)
		{
			return ButtonState.Defaulted;
		}
		return ButtonState.Normal;
	}

	// Возвращает значение в зависимости от состояния
	private static CheckBoxState SelectPartState(RenderFlags options, CheckBoxState value1, CheckBoxState value2, CheckBoxState value3)
	{
		// h wins over i, and options with neither flag give the third value.
		if ((options & RenderFlags.h) != 0)
		{
			return value1;
		}
		if ((options & RenderFlags.i) != 0)
		{
			return value2;
		}
		return value3;
	}

	// Определяет визуальный стиль флажка
	private static CheckBoxState GetCheckBoxState(RenderFlags options)
	{
		// The outer flag picks the group of three states, and h or i picks within it. For example,
		// e with h gives CheckBoxState.CheckedDisabled, and e alone gives CheckBoxState.UncheckedDisabled.
		if ((options & RenderFlags.e) != 0)
		{
			return SelectPartState(options, CheckBoxState.CheckedDisabled, CheckBoxState.MixedDisabled, CheckBoxState.UncheckedDisabled);
		}
		if ((options & RenderFlags.c) != 0)
		{
			return SelectPartState(options, CheckBoxState.CheckedPressed, CheckBoxState.MixedPressed, CheckBoxState.UncheckedPressed);
		}
		if ((options & RenderFlags.d) != 0)
		{
			return SelectPartState(options, CheckBoxState.CheckedHot, CheckBoxState.MixedHot, CheckBoxState.UncheckedHot);
		}
		return SelectPartState(options, CheckBoxState.CheckedNormal, CheckBoxState.MixedNormal, CheckBoxState.UncheckedNormal);
	}

	// Возвращает значение в зависимости от состояния
	private static RadioState SelectRadioState(RenderFlags options, RadioState value1, RadioState value2)
	{
		// Only h is tested here, so a radio button never has a mixed state and i has no effect on
		// it.
		if ((options & RenderFlags.h) != 0)
		{
			return value1;
		}
		return value2;
	}

	// Определяет визуальный стиль кнопки радиогруппы
	private static RadioState GetRadioButtonState(RenderFlags options)
	{
		if ((options & RenderFlags.e) != 0)
		{
			return SelectRadioState(options, RadioState.CheckedDisabled, RadioState.UncheckedDisabled);
		}
		if ((options & RenderFlags.c) != 0)
		{
			return SelectRadioState(options, RadioState.CheckedPressed, RadioState.UncheckedPressed);
		}
		if ((options & RenderFlags.d) != 0)
		{
			return SelectRadioState(options, RadioState.CheckedHot, RadioState.UncheckedHot);
		}
		return SelectRadioState(options, RadioState.CheckedNormal, RadioState.UncheckedNormal);
	}

	// Рисует текст
	private void DrawThemedText(nint hdc, C1.Util.Win.Win32.RECT rect, string text, Font font, Color foreColor, uint uFormat, C1.Util.Win.CLASSES iClass, int iPart, int iState, RenderFlags options)
	{
		// Null or empty text returns before any GDI object is created, so nothing needs restoring.
		if (text == null || text.Length <= 0)
		{
			return;
		}
		// The managed Font is copied into a LOGFONT so that a GDI font handle can be created from
		// it and selected into the device context.
		C1.Util.Win.Win32.LOGFONT lpLogFont = new C1.Util.Win.Win32.LOGFONT();
		GraphicsUtils.ToLogFont(font, lpLogFont);
		nint hfont = C1.Util.Win.Win32.CreateFontIndirect(lpLogFont);
		// The previously selected object is kept in value so that it can be selected back before
		// the new font is deleted.
		nint value = C1.Util.Win.Win32.SelectObject(hdc, hfont);
		// Mode 1 is the GDI transparent background mode, so the text does not paint a box over the
		// background already drawn; the old mode is kept in value2 and restored below.
		int value2 = C1.Util.Win.Win32.SetBkMode(hdc, 1);
		GraphicsUtils.GdiDc.h(hdc, text, ref rect, uFormat);
		// With no custom colour the theme draws the text in its own colour for the given class,
		// part and state; otherwise plain GDI draws it in foreColor.
		if (C1.FenleVel.Utils.IsColorEmpty(foreColor))
		{
			this.visualStyles.DrawText(iClass, hdc, iPart, iState, text, (int)uFormat, rect.ToRectangle());
		}
		else
		{
			// The previous text colour is saved so that it can be put back right after this one
			// DrawText call.
			int value3 = C1.Util.Win.Win32.SetTextColor(hdc, ColorTranslator.ToWin32(foreColor));
			C1.Util.Win.Win32.DrawText(hdc, text, text.Length, ref rect, uFormat);
			C1.Util.Win.Win32.SetTextColor(hdc, value3);
		}
		C1.Util.Win.Win32.SetBkMode(hdc, value2);
		// The original object must be selected back before DeleteObject, because a GDI font that
		// is still selected into a device context must not be deleted.
		C1.Util.Win.Win32.SelectObject(hdc, value);
		C1.Util.Win.Win32.DeleteObject(hfont);
	}

	// Рисует текст
	private void DrawThemedText(nint hdc, Rectangle rect, string text, Font font, Color foreColor, uint uFormat, C1.Util.Win.CLASSES iClass, int iPart, int iState, RenderFlags options)
	{
		// Converts the Rectangle to a Win32 RECT and passes every other argument on unchanged.
		DrawThemedText(hdc, new C1.Util.Win.Win32.RECT(rect), text, font, foreColor, uFormat, iClass, iPart, iState, options);
	}

	// Release unmanaged resources
	public void Dispose()
	{
		// The null check lets Dispose run more than once without disposing the renderer twice.
		if (this.visualStyles != null)
		{
			((IDisposable)this.visualStyles).Dispose();
			this.visualStyles = null;
		}
		// Removing a handler that is no longer attached does nothing, so this line also runs
		// safely on a second call.
		Microsoft.Win32.SystemEvents.UserPreferenceChanged -= new Microsoft.Win32.UserPreferenceChangedEventHandler(this.OnUserPreferenceChanged);
	}

	// Возвращает размер клиентской области элемента по размеру всего элемента
	public override Rectangle GetScaledInset(Rectangle bounds, double resolution)
	{
		// The theme's content rectangle is measured at its natural size and only the insets it
		// leaves are scaled. For example, bounds (0,0,100,20), a content rectangle (2,2,96,16) and
		// a resolution of 1.5 give (3,3,94,14).
		if (VisualStyleRenderer.IsVisualStylesEnabled)
		{
			// Получаем контекст экрана
			nint dC = C1.Util.Win.Win32.GetDC(IntPtr.Zero);
			// The screen device context is released in finally, so it is given back even if the
			// theme call throws.
			try
			{
				// Получаем клиентскую область по стилю поля ввода
				Rectangle contentRect = this.visualStyles.GetContentRectangle(C1.Util.Win.CLASSES.EDIT, dC, 1, 1, bounds);
				// Возвращаем размер клиентской области
				return new Rectangle(bounds.Left + C1.FenleVel.Utils.Round((float)(contentRect.Left - bounds.Left) * resolution), bounds.Top + C1.FenleVel.Utils.Round((float)(contentRect.Top - bounds.Top) * resolution), bounds.Width - C1.FenleVel.Utils.Round((float)(bounds.Width - contentRect.Width) * resolution), bounds.Height - C1.FenleVel.Utils.Round((float)(bounds.Height - contentRect.Height) * resolution));
			}
			finally
			{
				C1.Util.Win.Win32.ReleaseDC(IntPtr.Zero, dC);
			}
		}
		return base.GetScaledInset(bounds, resolution);
	}

	// Подготавливает фон под полем ввода
	protected override void PrepareBackground(nint hwnd, GraphicsUtils.GdiDc dc, Rectangle bounds, RenderFlags options)
	{
		// Unlike the Draw* methods, this does not test IsVisualStylesEnabled before asking the
		// theme.
		if (this.visualStyles.IsBackgroundPartiallyTransparent(1, (int)GetEditState(options), C1.Util.Win.CLASSES.EDIT))
		{
			VisualStyleRenderer.DrawParentBackground(hwnd, dc.Dc, bounds);
		}
	}

	// Рисует фон поля ввода
	protected override void DrawBackground(nint hwnd, GraphicsUtils.GdiDc dc, Rectangle bounds, RenderFlags options, Color foreColor, Color backColor, bool hasContent)
	{
		if (VisualStyleRenderer.IsVisualStylesEnabled)
		{
			// With content and no custom colour the theme paints the whole edit box. With a custom
			// colour the colour fills only the themed content area, which is clipped before the
			// theme draws over bounds.
			int num = (int)GetEditState(options);
			if (hasContent)
			{
				if (C1.FenleVel.Utils.IsColorEmpty(foreColor))
				{
					this.visualStyles.DrawBackgroundHandle(C1.Util.Win.CLASSES.EDIT, dc.Dc, 1, num, bounds);
					return;
				}
				Rectangle contentRect = this.visualStyles.GetContentRectangle(C1.Util.Win.CLASSES.EDIT, dc.Dc, 1, num, bounds);
				dc.FillRect(contentRect, foreColor);
				dc.SetClipRegion(contentRect, 4);
				this.visualStyles.DrawBackgroundHandle(C1.Util.Win.CLASSES.EDIT, dc.Dc, 1, num, bounds);
			}
			else if (!C1.FenleVel.Utils.IsColorEmpty(foreColor))
			{
				dc.FillRect(bounds, foreColor);
			}
		}
		else
		{
			base.DrawBackground(hwnd, dc, bounds, options, foreColor, backColor, hasContent);
		}
	}

	// Подготавливает фон под полем со списком
	protected override void PrepareButtonFrame(nint hwnd, GraphicsUtils.GdiDc dc, Rectangle bounds, RenderFlags options)
	{
		if (this.visualStyles.IsBackgroundPartiallyTransparent(1, (int)GetComboState(options), C1.Util.Win.CLASSES.COMBOBOX))
		{
			VisualStyleRenderer.DrawParentBackground(hwnd, dc.Dc, bounds);
		}
	}

	// Рисует фон поля со списком
	protected override void DrawButtonFrame(nint hwnd, GraphicsUtils.GdiDc dc, Rectangle bounds, RenderFlags options)
	{
		if (VisualStyleRenderer.IsVisualStylesEnabled)
		{
			int num = (int)GetComboState(options);
			// Part 1 of the combo-box class is drawn with the state chosen by GetComboState.
			this.visualStyles.DrawBackgroundHandle(C1.Util.Win.CLASSES.COMBOBOX, dc.Dc, 1, num, bounds);
		}
		else
		{
			base.DrawButtonFrame(hwnd, dc, bounds, options);
		}
	}

	// Подготавливает фон под полем ввода
	protected override void PrepareButtonLabel(nint hwnd, GraphicsUtils.GdiDc dc, Rectangle bounds, RenderFlags options)
	{
		if (this.visualStyles.IsBackgroundPartiallyTransparent(1, (int)GetEditState(options), C1.Util.Win.CLASSES.EDIT))
		{
			VisualStyleRenderer.DrawParentBackground(hwnd, dc.Dc, bounds);
		}
	}

	// Рисует поле ввода с текстом
	protected override void DrawButtonLabel(nint hwnd, GraphicsUtils.GdiDc dc, Rectangle bounds, RenderFlags options, Color foreColor, Color backColor, string text, Font font, Rectangle rectangle, bool isFocused, bool hasContent)
	{
		if (VisualStyleRenderer.IsVisualStylesEnabled)
		{
			int num = (int)GetEditState(options);
			// When both isFocused and b are set, the highlight, focus rectangle and text are drawn
			// first, and that rectangle is clipped before any background is painted.
			if (isFocused && (options & RenderFlags.b) != 0)
			{
				dc.FillRect(rectangle, SystemColors.Highlight);
				dc.DrawFocusRect(rectangle);
				DrawThemedText(dc.Dc, rectangle, text, font, backColor, 4u, C1.Util.Win.CLASSES.EDIT, 1, (int)GetEditState(options), options);
				dc.SetClipRegion(rectangle, 4);
			}
			if (hasContent)
			{
				// With no custom colour the theme background is drawn first, and the text is then
				// drawn over it when the label is focused but b was not set, because that text was
				// not drawn above.
				if (C1.FenleVel.Utils.IsColorEmpty(foreColor))
				{
					this.visualStyles.DrawBackgroundHandle(C1.Util.Win.CLASSES.EDIT, dc.Dc, 1, num, bounds);
					if (isFocused && (options & RenderFlags.b) == 0)
					{
						DrawThemedText(dc.Dc, rectangle, text, font, backColor, 4u, C1.Util.Win.CLASSES.EDIT, 1, (int)GetEditState(options), options);
					}
					return;
				}
				// The custom colour fills the area returned for the themed content, which is
				// clipped out before the themed frame is drawn over bounds.
				Rectangle contentRect = this.visualStyles.GetContentRectangle(C1.Util.Win.CLASSES.EDIT, dc.Dc, 1, num, bounds);
				dc.FillRect(contentRect, foreColor);
				// In the custom-colour path, text for a focused label without b is drawn after the
				// colour fill and before the clip and the themed frame.
				if (isFocused)
				{
					if ((options & RenderFlags.b) == 0)
					{
						DrawThemedText(dc.Dc, rectangle, text, font, backColor, 4u, C1.Util.Win.CLASSES.EDIT, 1, (int)GetEditState(options), options);
					}
				}
				dc.SetClipRegion(contentRect, 4);
				this.visualStyles.DrawBackgroundHandle(C1.Util.Win.CLASSES.EDIT, dc.Dc, 1, num, bounds);
				return;
			}
			// Without content the label shows only a custom colour fill over bounds; no text is
			// drawn here.
			if (!C1.FenleVel.Utils.IsColorEmpty(foreColor))
			{
				dc.FillRect(bounds, foreColor);
			}
		}
		else
		{
			base.DrawButtonLabel(hwnd, dc, bounds, options, foreColor, backColor, text, font, rectangle, isFocused, hasContent);
		}
	}

	// Подготавливает фон под кнопкой
	protected override void PreparePushButton(nint hwnd, GraphicsUtils.GdiDc dc, Rectangle bounds, RenderFlags options)
	{
		if (this.visualStyles.IsBackgroundPartiallyTransparent(1, (int)GetButtonState(options), C1.Util.Win.CLASSES.BUTTON))
		{
			VisualStyleRenderer.DrawParentBackground(hwnd, dc.Dc, bounds);
		}
	}

	// Рисует кнопку с текстом
	protected override void DrawPushButton(nint hwnd, GraphicsUtils.GdiDc dc, Rectangle bounds, RenderFlags options, Color foreColor, Color backColor, string text, Font font, ContentAlignment textAlign)
	{
		if (VisualStyleRenderer.IsVisualStylesEnabled)
		{
			int num = (int)GetButtonState(options);
			// The content rectangle is a local copy, so the Inflate calls below shrink only this
			// copy and never bounds.
			Rectangle rectangle = this.visualStyles.GetContentRectangle(C1.Util.Win.CLASSES.BUTTON, dc.Dc, 1, num, bounds);
			if (!C1.FenleVel.Utils.IsColorEmpty(foreColor))
			{
				// A custom colour fills the content area, and the text and focus rectangle go one
				// pixel inside it on each side: a 96x16 area at (2,2) becomes 94x14 at (3,3). The
				// area is then clipped before the themed button is drawn.
				dc.FillRect(rectangle, foreColor);
				rectangle.Inflate(-1, -1);
				DrawThemedText(dc.Dc, rectangle, text, font, backColor, 16u | FormsRendererBase.GetTextAlignFlags(textAlign), C1.Util.Win.CLASSES.BUTTON, 1, num, options);
				if ((options & RenderFlags.b) != 0)
				{
					dc.DrawFocusRect(rectangle);
				}
				dc.SetClipRegion(rectangle, 4);
			}
			this.visualStyles.DrawBackgroundHandle(C1.Util.Win.CLASSES.BUTTON, dc.Dc, 1, num, bounds);
			// With no custom colour the order is reversed: the themed button is drawn first, and
			// the text and focus rectangle are drawn on top of it.
			if (C1.FenleVel.Utils.IsColorEmpty(foreColor))
			{
				rectangle.Inflate(-1, -1);
				DrawThemedText(dc.Dc, rectangle, text, font, backColor, 16u | FormsRendererBase.GetTextAlignFlags(textAlign), C1.Util.Win.CLASSES.BUTTON, 1, num, options);
				if ((options & RenderFlags.b) != 0)
				{
					dc.DrawFocusRect(rectangle);
				}
			}
		}
		else
		{
			base.DrawPushButton(hwnd, dc, bounds, options, foreColor, backColor, text, font, textAlign);
		}
	}

	// Подготавливает фон под флажком
	protected override void PrepareCheckBox(nint hwnd, GraphicsUtils.GdiDc dc, Rectangle bounds, RenderFlags options)
	{
		// The check-box methods all use part 3 of the button class and the radio-button methods
		// part 2, each with its own state helper.
		if (this.visualStyles.IsBackgroundPartiallyTransparent(3, (int)GetCheckBoxState(options), C1.Util.Win.CLASSES.BUTTON))
		{
			VisualStyleRenderer.DrawParentBackground(hwnd, dc.Dc, bounds);
		}
	}

	// Рисует текст флажка
	protected override void DrawCheckBoxCaption(nint hwnd, GraphicsUtils.GdiDc dc, Rectangle bounds, RenderFlags options, Color foreColor, string text, Font font, ContentAlignment textAlign)
	{
		if (VisualStyleRenderer.IsVisualStylesEnabled)
		{
			// The caption state follows the check box's own state, so the theme can colour
			// disabled or pressed text in the same way as the box.
			DrawThemedText(dc.Dc, bounds, text, font, foreColor, 16u | FormsRendererBase.GetTextAlignFlags(textAlign), C1.Util.Win.CLASSES.BUTTON, 3, (int)GetCheckBoxState(options), options);
		}
		else
		{
			base.DrawCheckBoxCaption(hwnd, dc, bounds, options, foreColor, text, font, textAlign);
		}
	}

	// Рисует флажок
	protected override void DrawCheckBoxBody(nint hwnd, GraphicsUtils.GdiDc dc, Rectangle bounds, RenderFlags options)
	{
		if (VisualStyleRenderer.IsVisualStylesEnabled)
		{
			// Only the box glyph is drawn here; the caption is drawn separately by
			// DrawCheckBoxCaption.
			this.visualStyles.DrawBackgroundHandle(C1.Util.Win.CLASSES.BUTTON, dc.Dc, 3, (int)GetCheckBoxState(options), bounds);
		}
		else
		{
			base.DrawCheckBoxBody(hwnd, dc, bounds, options);
		}
	}

	// Подготавливает фон под кнопкой радиогруппы
	protected override void PrepareRadioButton(nint hwnd, GraphicsUtils.GdiDc dc, Rectangle bounds, RenderFlags options)
	{
		if (this.visualStyles.IsBackgroundPartiallyTransparent(2, (int)GetRadioButtonState(options), C1.Util.Win.CLASSES.BUTTON))
		{
			VisualStyleRenderer.DrawParentBackground(hwnd, dc.Dc, bounds);
		}
	}

	// Рисует текст кнопки радиогруппы
	protected override void DrawRadioButtonCaption(nint hwnd, GraphicsUtils.GdiDc dc, Rectangle bounds, RenderFlags options, Color foreColor, string text, Font font, ContentAlignment textAlign)
	{
		if (VisualStyleRenderer.IsVisualStylesEnabled)
		{
			// Uses the same text format flags as the check-box caption, but part 2 and the
			// radio-button state.
			DrawThemedText(dc.Dc, bounds, text, font, foreColor, 16u | FormsRendererBase.GetTextAlignFlags(textAlign), C1.Util.Win.CLASSES.BUTTON, 2, (int)GetRadioButtonState(options), options);
		}
		else
		{
			base.DrawRadioButtonCaption(hwnd, dc, bounds, options, foreColor, text, font, textAlign);
		}
	}

	// Рисует индикатор
	protected override void DrawRadioButtonBody(nint hwnd, GraphicsUtils.GdiDc dc, Rectangle bounds, RenderFlags options)
	{
		if (VisualStyleRenderer.IsVisualStylesEnabled)
		{
			// Only the round indicator is drawn here; the caption is drawn separately by
			// DrawRadioButtonCaption.
			this.visualStyles.DrawBackgroundHandle(C1.Util.Win.CLASSES.BUTTON, dc.Dc, 2, (int)GetRadioButtonState(options), bounds);
		}
		else
		{
			base.DrawRadioButtonBody(hwnd, dc, bounds, options);
		}
	}
}
