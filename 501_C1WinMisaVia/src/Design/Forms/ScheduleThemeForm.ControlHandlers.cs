/*
 * Event handlers for a schedule theme designer form. Each handler copies the value of one editor
 * control (a format combo, checkbox, font, color, padding, text-alignment or image picker, or a
 * text box) into the theme, then calls RefreshControl so the preview is redrawn. Nearly every
 * handler writes only when CheckTheme returns true. Handlers that change which parts are shown
 * also call InitTree before redrawing, and handlers that change shared or palette-wide colors call
 * InitCurrentTheme afterwards. The palette combo owns SolidBrush objects built from palette key
 * colors; they are disposed whenever the list is rebuilt and again in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Design;
using C1.Win.MisaVia.UI;
using C1.Util.Design;

namespace C1.Win.MisaVia.Design.Forms
{
    internal partial class ScheduleThemeForm:BaseThemeForm
    {
        #region cmb...
        /// <summary>
        /// Month day header format is compared first, so picking the format already in use does not
        /// trigger a redraw.
        /// </summary>
        private void _cmbMonthDayHeaderFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
                if (Theme.MonthDayHeader.Format != _cmbMonthDayHeaderFormat.GetSelectedFormat())
                {
                    // The chained assignment gives the normal and the selected month day header
                    // the same format, so a selected day never shows a different header layout.
                    Theme.MonthDayHeader.Format = Theme.MonthDayHeaderSelected.Format =
                        _cmbMonthDayHeaderFormat.GetSelectedFormat();
                    RefreshControl();
                }
        }

        private void _cmbShortMonthDayFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
                if (Theme.ShortMonthDayFormat != _cmbShortMonthDayFormat.GetSelectedFormat())
                {
                    Theme.ShortMonthDayFormat = _cmbShortMonthDayFormat.GetSelectedFormat();
                    RefreshControl();
                }
        }

        /// <summary>
        /// Handles a format typed by hand rather than picked from the list; GetFormat turns the raw
        /// text into the format value, and the theme is written only when that value differs.
        /// </summary>
        private void _cmbShortMonthDayFormat_TextChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
                if (Theme.ShortMonthDayFormat != _cmbShortMonthDayFormat.GetFormat(_cmbShortMonthDayFormat.Text))
                {
                    Theme.ShortMonthDayFormat = _cmbShortMonthDayFormat.GetFormat(_cmbShortMonthDayFormat.Text);
                    RefreshControl();
                    // Puts the caret after the last character with nothing selected, so typing
                    // continues at the end of the text after the redraw.
                    _cmbShortMonthDayFormat.Select(_cmbShortMonthDayFormat.Text.Length, 0);
                }
        }
        #endregion
        #region chk...
        #region chkWeekTabs
        /// <summary>
        /// Showing or hiding week tabs changes which parts exist, so the tree is rebuilt with
        /// InitTree before the preview is refreshed.
        /// </summary>
        private void _chkWeekTabs_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                Theme.ShowWeekTabs = _chkWeekTabs.Checked;
                InitTree();
                RefreshControl();
            }
        }
        #endregion
        #region chkEndTimeMonth
        private void _chkEndTimeMonth_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                Theme.ShowEndTimeMonthView = _chkEndTimeMonth.Checked;
                RefreshControl();
            }
        }
        #endregion
        #region chkTimeMonth
        /// <summary>
        /// The chained assignment stores the flag in the theme and uses the same value to enable
        /// the end-time checkbox. End times can be toggled only while times are shown in month
        /// view, but the stored end-time flag itself is left as it was.
        /// </summary>
        private void _chkTimeMonth_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                _chkEndTimeMonth.Enabled = Theme.ShowTimeMonthView = _chkTimeMonth.Checked;
                RefreshControl();
            }
        }
        #endregion
        #endregion
        #region _cmbInfoFormat
        private void _cmbInfoFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
                if (Theme.Info.Format != _cmbInfoFormat.GetSelectedFormat())
                {
                    Theme.Info.Format = _cmbInfoFormat.GetSelectedFormat();
                    RefreshControl();
                }
        }

        /// <summary>
        /// Same pattern as the start-time format text handler: the typed text is converted with
        /// GetFormat, stored only if it changed, and the caret is moved to the end.
        /// </summary>
        private void _cmbInfoFormat_TextChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
                if (Theme.Info.Format != _cmbInfoFormat.GetFormat(_cmbInfoFormat.Text))
                {
                    Theme.Info.Format = _cmbInfoFormat.GetFormat(_cmbInfoFormat.Text);
                    RefreshControl();
                    _cmbInfoFormat.Select(_cmbInfoFormat.Text.Length, 0);
                }
        }
        #endregion
        #region _txtTitle
        /// <summary>
        /// The comparison skips the redraw when the text box holds the same title the theme already
        /// has, for example when the text is set while the page is loaded.
        /// </summary>
        private void _txtTitle_TextChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
                if (Theme.TitleText != _txtTitle.Text)
                {
                    Theme.TitleText = _txtTitle.Text;
                    RefreshControl();
                }
        }
        #endregion
        #region _fpTitle
        private void _fpTitle_ValueChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                Theme.Title.Font = _fpTitle.Value;
                RefreshControl();
            }
        }
        #endregion
        #region _fpInfo
        private void _fpInfo_ValueChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                Theme.Info.Font = _fpInfo.Value;
                RefreshControl();
            }
        }
        #endregion
        #region _cpTitle
        /// <summary>
        /// One color picker drives both the header and the title text color, so the two always
        /// match after this handler runs.
        /// </summary>
        private void _cpTitle_ValueChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                Theme.Header.ForeColor = Theme.Title.ForeColor = _cpTitle.Value;
                RefreshControl();
            }
        }
        #endregion
        #region _cpInfo
        private void _cpInfo_ValueChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                Theme.Info.ForeColor = _cpInfo.Value;
                RefreshControl();
            }
        }
        #endregion
        #region _taInfo
        private void _taInfo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                Theme.Info.HorizontalAlignment = _taInfo.Value;
                RefreshControl();
            }
        }
        #endregion
        #region _ipRight
        /// <summary>
        /// Value can be null here, either because no image was chosen or because the Delete key
        /// handler below cleared it.
        /// </summary>
        private void _ipRight_ValueChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                Theme.TitleImage = _ipRight.Value;
                RefreshControl();
            }
        }
        /// <summary>
        /// Delete clears the title image; setting Value raises ValueChanged, which stores null in the
        /// theme.
        /// </summary>
        private void _ipRight_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
                _ipRight.Value = null;
        }
        #endregion
        #region chkShowButtons
        private void _chkShowButtons_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                Theme.ShowBrowseButtons = _chkShowButtons.Checked;
                InitTree();     
                RefreshControl();
            }
        }
        #endregion
        #region txtPrev, txtNext:
        /// <summary>
        /// Picks the font for the previous and next symbol text boxes by falling back from the
        /// button font to the title font to the common font. For example, with no button font but a
        /// title font set, both boxes take the title font. If all three are null, the boxes keep
        /// their current font.
        /// </summary>
        private void CheckButtonFont()
        {
            Font f = Theme.Button.Font;
            if (f == null)
                f = Theme.Title.Font;
            if (f == null)
                f = Theme.Common.Font;
            if (f != null)
                _txtNext.Font = _txtPrev.Font = f;

        }
        /// <summary>
        /// Only the first character becomes the symbol: typing "&lt;&lt;" stores '&lt;'. An empty
        /// box stores nothing, so the previous symbol stays in the theme.
        /// </summary>
        private void _txtPrev_TextChanged(object sender, EventArgs e)
        {
            if (CheckTheme() && (_txtPrev.Text.Length > 0))
            {
                Theme.SymbolPrevious = _txtPrev.Text[0];
                RefreshControl();
            }
        }
        private void _ipPrev_ValueChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                Theme.ImagePrevious = _ipPrev.Value;
                RefreshControl();
            }
        }
        /// <summary>
        /// The Delete key clears the previous-button image the same way the title image is cleared;
        /// the null then reaches the theme through the picker's ValueChanged handler.
        /// </summary>
        private void _ipPrev_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
                _ipPrev.Value = null;
        }

        /// <summary>
        /// Mirrors the previous-symbol handler: the first character is stored and empty text is
        /// ignored.
        /// </summary>
        private void _txtNext_TextChanged(object sender, EventArgs e)
        {
            if (CheckTheme() && (_txtNext.Text.Length > 0))
            {
                Theme.SymbolNext = _txtNext.Text[0];
                RefreshControl();
            }
        }
        private void _ipNext_ValueChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                Theme.ImageNext = _ipNext.Value;
                RefreshControl();
            }
        }
        /// <summary>
        /// The Delete key clears the next-button image; ValueChanged then stores null in the theme.
        /// </summary>
        private void _ipNext_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
                _ipNext.Value = null;
        }
        #endregion
        #region _cpButtonText
        /// <summary>
        /// The hot (mouse-over) button style, when present, is kept in step with the normal button
        /// text color. When Hot is null, only the normal state changes.
        /// </summary>
        private void _cpButtonText_ValueChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                Theme.Button.ForeColor = _cpButtonText.Value;
                if (Theme.Button.Hot != null)
                    Theme.Button.Hot.ForeColor = Theme.Button.ForeColor;
                RefreshControl();
            }
        }
        #endregion
        #region _fpButton
        /// <summary>
        /// After the button font changes, CheckButtonFont reapplies the fallback chain so the
        /// symbol text boxes show the new font.
        /// </summary>
        private void _fpButton_ValueChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                Theme.Button.Font = _fpButton.Value;
                if (Theme.Button.Hot != null)
                    Theme.Button.Hot.Font = Theme.Button.Font;
                CheckButtonFont();
                RefreshControl();
            }
        }
        #endregion
        #region _tpButton
        /// <summary>
        /// Button padding is copied to the hot style as well, so the button keeps the same size
        /// between the normal and mouse-over states.
        /// </summary>
        private void _tpButton_ValueChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                Theme.Button.Padding = _tpButton.Value;
                if (Theme.Button.Hot != null)
                    Theme.Button.Hot.Padding = Theme.Button.Padding;
                RefreshControl();
            }
        }
        #endregion
        #region _tpButtonBorder
        /// <summary>
        /// Border widths and border color are mirrored into the hot style just like the text color
        /// and font.
        /// </summary>
        private void _tpButtonBorder_ValueChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                Theme.Button.Border = _tpButtonBorder.Value;
                if (Theme.Button.Hot != null)
                    Theme.Button.Hot.Border = Theme.Button.Border;
                RefreshControl();
            }
        }
        #endregion
        #region _cpButtonBorder
        private void _cpButtonBorder_ValueChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                Theme.Button.BorderColor = _cpButtonBorder.Value;
                if (Theme.Button.Hot != null)
                    Theme.Button.Hot.BorderColor = Theme.Button.BorderColor;
                RefreshControl();
            }
        }
        #endregion
        #region Common
        /// <summary>
        /// The day border color picker is enabled only when the palette's Border is Color.Empty.
        /// When the palette supplies a border color, the picker is disabled and the two labels
        /// explaining this are shown instead.
        /// </summary>
        private void InitCommonPage()
        {
            _cpDayBorderColor.Enabled = (Theme.Palette.Border == Color.Empty);
            _lCommon.Visible = _labDayBorder.Visible = !_cpDayBorderColor.Enabled;
        }
        /// <summary>
        /// InitCurrentTheme runs after the redraw because changing the base font can affect values
        /// shown on other pages.
        /// </summary>
        private void _fpBase_ValueChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                Theme.BaseFont = _fpBase.Value;
                RefreshControl();
                InitCurrentTheme();
            }
        }
        /// <summary>
        /// This handler and the next one write through _schedule.Theme rather than through the
        /// Theme property.
        /// </summary>
        private void _tpCommonBorder_ValueChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                _schedule.Theme.Common.Border = _tpCommonBorder.Value;
                RefreshControl();
            }
        }
        private void _cpDayBorderColor_ValueChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                _schedule.Theme.Common.BorderColor = _cpDayBorderColor.Value;
                RefreshControl();
            }
        }
        
        #endregion
        #region Tooltip and misc
        /// <summary>
        /// The combo items are cast back to the tooltip BackgroundGradient type, so the list must
        /// be filled with values of that type.
        /// </summary>
        private void _cmbTooltips_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                Theme.ToolTipBackgroundGradient = (C1.Win.SuperTooltip.BackgroundGradient)_cmbTooltips.SelectedItem;
                RefreshControl();     
            }
        }

        private void _chkRoundedTooltips_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                Theme.ToolTipRoundedCorners = _chkRoundedTooltips.Checked;
                RefreshControl();     
            }
        }

        /// <summary>
        /// Showing or hiding navigation panels changes the parts listed in the tree, so InitTree
        /// runs before the redraw.
        /// </summary>
        private void _chkNavPanes_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                Theme.ShowNavigationPanels = _chkNavPanes.Checked;
                InitTree();
                RefreshControl();     
            }
        }

        private void _chkHighlightStatus_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                Theme.HighlightDayStatus = _chkHighlightStatus.Checked;
                RefreshControl();
            }
        }
        #endregion
        #region Palette
        /// <summary>
        /// Rebuilds the palette swatch list. Existing brushes are copied into a temporary list
        /// first, because Clear removes them from Items; they are disposed only after the combo no
        /// longer holds them. Then one SolidBrush is added for each palette's key color, in
        /// collection order.
        /// </summary>
        private void InitPaletteCombo()
        {
            if (_cmbPalette.Items.Count > 0)
            {
                List<Brush> list = new List<Brush>();
                foreach (object obj in _cmbPalette.Items)
                    list.Add((Brush)obj);
                _cmbPalette.Items.Clear();
                foreach (Brush b in list)
                    b.Dispose();
            }

            foreach (Palette palette in _schedule.Theme.Palettes)
                _cmbPalette.Items.Add(new SolidBrush(palette.KeyColor));
        }

        /// <summary>
        /// The chosen swatch color becomes the current palette of the theme and the palette color
        /// of the first group item. This expects GroupItems to hold at least one item.
        /// </summary>
        private void _cmbPalette_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                _schedule.GroupItems[0].PaletteColor = Theme.CurrentPalette = ((SolidBrush)_cmbPalette.SelectedItem).Color;
                // _initTheme is true only while Init2007PalettePage loads the new palette's colors
                // into the pickers, and it is cleared before the redraw.
                _initTheme = true;
                Init2007PalettePage();
                _initTheme = false;
                RefreshControl();
                InitCurrentTheme();
            }
        }

        /// <summary>
        /// Owner-drawn combo: each item is painted as a rectangle filled with its brush. Index is
        /// -1 when there is no item to draw, and then only the background and focus rectangle are
        /// painted.
        /// </summary>
        private void _cmbPalette_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
                e.Graphics.FillRectangle((Brush)_cmbPalette.Items[e.Index], e.Bounds);
            e.DrawFocusRectangle();
        }
        #endregion
        #region Office 2007 pallete tab
        /// <summary>
        /// Loads eight palette colors into the Office 2007 color pickers. The handlers below write
        /// these same colors back, often into several theme parts at once.
        /// </summary>
        private void Init2007PalettePage()
        {
            _cpFree7.Value = _schedule.Theme.Palette.FreeHour;
            _cpAlternate7.Value = _schedule.Theme.Palette.AlternateMonth;
            _cpFreeHourLB7.Value = _schedule.Theme.Palette.FreeHourLightBorder;
            _cpDayHeaderBorder7.Value = _schedule.Theme.Palette.DayHeaderBorder;
            _cpDayHeaderBackColor7.Value = _schedule.Theme.Palette.DayHeaderBackground;
            _cpDayHeaderGradientColor7.Value = _schedule.Theme.Palette.DayHeaderBackground2;
            _cpBorder7.Value = _schedule.Theme.Palette.Border;
            _cpSelectedSlot7.Value = _schedule.Theme.Palette.SelectedSlot;
        }
        /// <summary>
        /// The free-hour color is also used as the selected-day color and the work-hour light
        /// border.
        /// </summary>
        private void _cpFree7_ValueChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                _schedule.Theme.Palette.SelectedDay = _schedule.Theme.Palette.FreeHour = _schedule.Theme.Palette.WorkHourLightBorder = _cpFree7.Value;
                RefreshControl();
            }
        }
        /// <summary>
        /// The alternate-month color is spread to the common background, the day view header
        /// background and both hour border colors. The Palettes collection is then emptied, so
        /// InitPaletteCombo adds no swatches until it is refilled.
        /// </summary>
        private void _cpAlternate7_ValueChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                _schedule.Theme.Common.BackColor = _schedule.Theme.DayViewHeader.BackColor =
                    _schedule.Theme.Palette.AlternateMonth =
                    _schedule.Theme.Palette.FreeHourBorder = _schedule.Theme.Palette.WorkHourBorder = _cpAlternate7.Value;
                _schedule.Theme.Palettes.Clear();
                RefreshControl();
                InitCurrentTheme();
            }
        }
        /// <summary>
        /// Only the palette's free-hour light border changes, so no InitCurrentTheme call follows.
        /// </summary>
        private void _cpFreeHourLB7_ValueChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                _schedule.Theme.Palette.FreeHourLightBorder = _cpFreeHourLB7.Value;
                RefreshControl();
            }
        }
        /// <summary>
        /// One picker sets the border color of the day name, week day header and month day header
        /// styles, plus the palette entry.
        /// </summary>
        private void _cpDayHeaderBorder7_ValueChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                _schedule.Theme.DayViewDayName.BorderColor = _schedule.Theme.WeekDayHeader.BorderColor =
                    _schedule.Theme.MonthDayHeader.BorderColor = _schedule.Theme.Palette.DayHeaderBorder = _cpDayHeaderBorder7.Value;
                RefreshControl();
                InitCurrentTheme();
            }
        }
        /// <summary>
        /// The background color goes to the same three header styles as the border color above.
        /// </summary>
        private void _cpDayHeaderBackColor7_ValueChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                _schedule.Theme.DayViewDayName.BackColor = _schedule.Theme.WeekDayHeader.BackColor =
                   _schedule.Theme.MonthDayHeader.BackColor = _schedule.Theme.Palette.DayHeaderBackground = _cpDayHeaderBackColor7.Value;
                RefreshControl();
                InitCurrentTheme();
            }
        }
        /// <summary>
        /// BackColor2 is the second color of the header gradient, applied to the same three header
        /// styles.
        /// </summary>
        private void _cpDayHeaderGradientColor7_ValueChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                _schedule.Theme.DayViewDayName.BackColor2 = _schedule.Theme.WeekDayHeader.BackColor2 =
                    _schedule.Theme.MonthDayHeader.BackColor2 = _schedule.Theme.Palette.DayHeaderBackground2 = _cpDayHeaderGradientColor7.Value;
                RefreshControl();
                InitCurrentTheme();
            }
        }
        /// <summary>
        /// The border color is written to six targets: both day view header styles, the common
        /// style, both hour styles and the palette.
        /// </summary>
        private void _cpBorder7_ValueChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                _schedule.Theme.DayViewHeader.BorderColor = _schedule.Theme.DayViewHeaderSelected.BorderColor =
                    _schedule.Theme.Common.BorderColor = _schedule.Theme.FreeHour.BorderColor =
                    _schedule.Theme.WorkHour.BorderColor = _schedule.Theme.Palette.Border = _cpBorder7.Value;
                RefreshControl();
                InitCurrentTheme();
            }
        }
        /// <summary>
        /// The selected-slot color also becomes the background of the selected day view header.
        /// </summary>
        private void _cpSelectedSlot7_ValueChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                _schedule.Theme.DayViewHeaderSelected.BackColor = _schedule.Theme.Palette.SelectedSlot = _cpSelectedSlot7.Value;
                RefreshControl();
                InitCurrentTheme();
            }
        }
        #endregion
        #region TimeLineDate
        /// <summary>
        /// The date font applies to the timeline style and the time font to the ruler style; the
        /// two are set independently.
        /// </summary>
        private void _fpTimeLineDate_ValueChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                Theme.TimeLine.Font = _fpTimeLineDate.Value;
                RefreshControl();
            }
        }
        private void _fpTimeLineTime_ValueChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
            {
                Theme.TimeLineRuler.Font = _fpTimeLineTime.Value;
                RefreshControl();
            }
        }

        /// <summary>
        /// Follows the same compare-then-write pattern as the other format combos.
        /// </summary>
        private void _cmbTimeLineDateFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
                if (Theme.TimeLine.Format != _cmbTimeLineDateFormat.GetSelectedFormat())
                {
                    Theme.TimeLine.Format = _cmbTimeLineDateFormat.GetSelectedFormat();
                    RefreshControl();
                }
        }

        /// <summary>
        /// Typed date formats are converted with GetFormat, stored only if they changed, and the
        /// caret is moved to the end after the redraw.
        /// </summary>
        private void _cmbTimeLineDateFormat_TextChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
                if (Theme.TimeLine.Format != _cmbTimeLineDateFormat.GetFormat(_cmbTimeLineDateFormat.Text))
                {
                    Theme.TimeLine.Format = _cmbTimeLineDateFormat.GetFormat(_cmbTimeLineDateFormat.Text);
                    RefreshControl();
                    _cmbTimeLineDateFormat.Select(_cmbTimeLineDateFormat.Text.Length, 0);
                }
        }

        /// <summary>
        /// Ruler time formats can only be picked from the list here; no text-changed handler is
        /// shown for this combo.
        /// </summary>
        private void _cmbTimeLineTimeFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CheckTheme())
                if (Theme.TimeLineRuler.Format != _cmbTimeLineTimeFormat.GetSelectedFormat())
                {
                    Theme.TimeLineRuler.Format = _cmbTimeLineTimeFormat.GetSelectedFormat();
                    RefreshControl();
                }
        }
        #endregion

		/// <summary>
		/// The swatch brushes are disposed before the designer components and the base form, and
		/// this cleanup runs whether disposing is true or false.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
            if (_cmbPalette.Items.Count > 0)
            {
                List<global::System.Drawing.Brush> list = new List<System.Drawing.Brush>();
                foreach (object obj in _cmbPalette.Items)
                    list.Add((System.Drawing.Brush)obj);
                _cmbPalette.Items.Clear();
                foreach (global::System.Drawing.Brush b in list)
                    b.Dispose();
            }

            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
		}
    }
}
