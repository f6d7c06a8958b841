/*
 * A date picker that edits one end of a date range filter. Its selectable dates are limited so the
 * two ends of the range cannot cross. Calendar settings and limits are read from the shared range
 * filter object each time the base picker asks for them, so they follow the filter's current
 * values. The drop-down arrow glyph and the editor state styles come from the theme of the
 * enclosing DataFilterView.
 */
using System;
using System.Drawing;
using C1.DataFilter;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.DataFilter.Styles;

namespace C1.Win.DataFilter.View.FilterElements.DateRangeFilter
{
  internal class RangeDatePickerElement : DatePickerElement
  {
    /// <summary>
    /// True for the picker that edits the upper end of the range. This flag alone decides which
    /// bounds GetMinDate and GetMaxDate return.
    /// </summary>
    private readonly bool _isUpper;
    private readonly C1.Win.DataFilter.DateRangeFilter _rangeFilter;

    public RangeDatePickerElement(C1.Win.DataFilter.DateRangeFilter rangeFilter, bool isUpper = false) : base("")
    {
      _rangeFilter = rangeFilter;
      _isUpper = isUpper;
    }

    /// <summary>
    /// Walks up to the DataFilterView ancestor on every access, so it can only be used once the
    /// element sits inside such a view.
    /// </summary>
    protected DataFilterTheme Theme => ((DataFilterView)GetParentOfType(typeof(DataFilterView))).Theme;

    protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
    {
      // Colors are chosen from the pressed or hot state of the element being styled before its
      // style name is checked.
      GetArrowStyle(targetElement, out var backColor, out var borderColor, out var innerColor);
      if (ds.Name == "DropDownButton")
      {
        var view = (DataFilterView)GetParentOfType(typeof(DataFilterView));
        ds.BackImage = view.GetImage(Glyphs.SpinArrowDown, backColor, borderColor, innerColor, GlyphSize.Small);
        return true;
      }
      return base.UpdateStyle(ds, targetElement);
    }

    private void GetArrowStyle(Element arrow, out Color backColor, out Color borderColor, out Color innerColor)
    {
      Style style;
      // Pressed is tested before hot, so an arrow that is both pressed and hovered uses the
      // Pressed style.
      if (arrow.IsPressed)
      {
        style = Theme.Editor.Arrow.Pressed.GetStyle();
      }
      else if (arrow.IsHot)
      {
        style = Theme.Editor.Arrow.Hot.GetStyle();
      }
      else
      {
        style = Theme.Editor.Arrow.GetStyle();
      }
      backColor = style.BackColor;
      borderColor = style.BorderColor;
      innerColor = style.ForeColor;
    }

    public override void ApplyStyle(BaseTheme baseTheme)
    {
      // Each state style (normal, Hot, Pressed, HotPressed) first receives the base Editor style
      // and then its own overlay, so an overlay replaces only the values it sets. Missing state
      // styles are created first.
      var theme = baseTheme as DataFilterTheme;
      theme.Editor.ApplyToStyle(Style);
      if (Style.Hot == null) Style.Hot = new Style();
      theme.Editor.ApplyToStyle(Style.Hot);
      theme.Editor.Hot.ApplyToStyle(Style.Hot);
      if (Style.Pressed == null) Style.Pressed = new Style();
      theme.Editor.ApplyToStyle(Style.Pressed);
      theme.Editor.Selected.ApplyToStyle(Style.Pressed);
      if (Style.HotPressed == null) Style.HotPressed = new Style();
      theme.Editor.ApplyToStyle(Style.HotPressed);
      theme.Editor.HotSelected.ApplyToStyle(Style.HotPressed);
      SetDirty();
    }

    protected override void ReapplyTheme()
    {
      ApplyTheme(Theme.GetThemeProvider());
    }

		protected override C1.DataFilter.CalendarSettings GetCalendarSettings() => _rangeFilter.CalendarSettings;

		/// <summary>
		/// The upper picker allows LowerValue through Maximum, and the lower picker allows Minimum
		/// through UpperValue. Moving either end therefore narrows the other picker's range.
		/// </summary>
		protected override DateTime GetMaxDate() => _isUpper ? _rangeFilter.Maximum : _rangeFilter.UpperValue;

    protected override DateTime GetMinDate() => _isUpper ? _rangeFilter.LowerValue : _rangeFilter.Minimum;
  }
}
