/*
 * Binds the controls built by the designer part to a working copy of a SellaRex style. UpdateUI
 * copies the style's properties into the controls section by section, and the event handlers write
 * each edited value back to that copy. Many handlers compare the new value with the current one
 * and return when they match, so assignments made by UpdateUI that change nothing do not trigger a
 * repaint. After a real change, RefreshPreviewText recomputes the sample text and repaints the
 * preview label, whose Paint handler has the style render itself.
 */
using System;
using System.Collections.Generic;
using System.Text;
using C1.Win.BrateTra;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Drawing;
using C1.Design;
using C1.Util.Localization;

namespace C1.Win.BrateTra.Design
{
    partial class StyleEditorControl
    {
        #region Private method

        private void UpdateUI()
        {
            // The constructor that takes a SellaRex does not call this method, so the controls
            // keep their designer defaults until Style is assigned.
            if (_style == null)
            {
                return;
            }
            // Setting control values here raises their change events, so the handlers below run
            // during this refresh and write the same values back into _style.
            UpdateFontSection();
            UpdateAlignSection();
            UpdateBackgroundSection();
            UpdateBorderSection();
        }

        private void UpdateFontSection()
        {
            // The font list is filled only at run time; in the designer the combo keeps whatever
            // items it already has.
            if (!DesignMode)
            {
                // populate font name combo
                _cmbFontName.Items.Clear();
                foreach (FontFamily ff in System.Drawing.FontFamily.Families)
                {
                    // Families that do not support the regular style are left out of the list.
                    if (ff.IsStyleAvailable(FontStyle.Regular))
                        _cmbFontName.Items.Add(ff.Name);
                }
            }
            // If the style's font name is not in the list, the combo ends up with no selection and
            // _cmbFontName_SelectedIndexChanged returns early on the null item.
            _cmbFontName.SelectedItem = _style.Font.Name;
            _cmbFontSize.Text = _style.Font.Size.ToString();
            _btnBold.Checked = _style.Font.Bold;
            _btnItalic.Checked = _style.Font.Italic;
            _btnUnderline.Checked = _style.Font.Underline;
            _pickerForeColor.SelectedColor = _style.ForeColor;
            _cmbTextDirection.Items.Clear();
            // The enum-backed combos below map list index directly to enum value. That holds only
            // while the enum's values run 0, 1, 2, ... with no gaps, because Enum.GetNames lists
            // the names ordered by value.
            _cmbTextDirection.Items.AddRange(Enum.GetNames(typeof(TextDirectionEnum)));
            _cmbTextDirection.SelectedIndex = (int)_style.TextDirection;
            _txtFormat.Text= _style.Format;
            _txtMask.Text = _style.EditMask;
            _cmbTextEffect.Items.Clear();
            _cmbTextEffect.Items.AddRange(Enum.GetNames(typeof(TextEffectEnum)));
            _cmbTextEffect.SelectedIndex = (int)_style.TextEffect;
            _cmbTextTrimming.Items.Clear();
            _cmbTextTrimming.Items.AddRange(Enum.GetNames(typeof(StringTrimming)));
            _cmbTextTrimming.SelectedIndex = (int)_style.Trimming;
            _chkWordWrap.Checked = _style.WordWrap;
        }

        private void UpdateAlignSection()
        {
            // The helper's indices match the button order used by _btnTextAlignHoriz_Click:
            // horizontal 0 to 3 is General, Left, Center, Right, and vertical 0 to 2 is Top,
            // Middle, Bottom. An index outside these ranges leaves every button in its group
            // unchecked.
            int hAlign = TextAlignHelper.GetHorizontalAlignIndex(_style);
            int vAlign = TextAlignHelper.GetVerticalAlignIndex(_style);
            _btnTextAlignGeneral.Checked = hAlign == 0;
            _btnTextAlignLeft.Checked = hAlign == 1;
            _btnTextAlignCenter.Checked = hAlign == 2;
            _btnTextAlignRight.Checked = hAlign == 3;
            _btnTextAlignTop.Checked = vAlign == 0;
            _btnTextAlignMiddle.Checked = vAlign == 1;
            _btnTextAlignBottom.Checked = vAlign == 2;

            // The image position and fill-mode buttons share one radio group, so at most one of
            // them is checked for the single ImageAlign value.
            ImageAlignEnum imgAlign = _style.ImageAlign;
            _btnImgLeftTop.Checked = (imgAlign == ImageAlignEnum.LeftTop);
            _btnImgLeftCenter.Checked = (imgAlign == ImageAlignEnum.LeftCenter);
            _btnImgLeftBottom.Checked = (imgAlign == ImageAlignEnum.LeftBottom);
            _btnImgCenterTop.Checked = (imgAlign == ImageAlignEnum.CenterTop);
            _btnImgCenterCenter.Checked = (imgAlign == ImageAlignEnum.CenterCenter);
            _btnImgCenterBottom.Checked = (imgAlign == ImageAlignEnum.CenterBottom);
            _btnImgRightTop.Checked = (imgAlign == ImageAlignEnum.RightTop);
            _btnImgRightCenter.Checked = (imgAlign == ImageAlignEnum.RightCenter);
            _btnImgRightBottom.Checked = (imgAlign == ImageAlignEnum.RightBottom);

            _btnImgScale.Checked = (imgAlign == ImageAlignEnum.Scale);
            _btnImgStretch.Checked = (imgAlign == ImageAlignEnum.Stretch);
            _btnImgTile.Checked = (imgAlign == ImageAlignEnum.Tile);
            _btnImgHide.Checked = (imgAlign == ImageAlignEnum.Hide);
            _btnImgTileStretch.Checked = (imgAlign == ImageAlignEnum.TileStretch);
        }

        private void UpdateBackgroundSection()
        {
            _pickerBackColor.SelectedColor = _style.BackColor;

            // Only the fill modes are offered for the background image; any positional value
            // leaves all five buttons unchecked.
            ImageAlignEnum bkImgAlign = _style.BackgroundImageLayout;
            _btnBkImgScale.Checked = (bkImgAlign == ImageAlignEnum.Scale);
            _btnBkImgStretch.Checked = (bkImgAlign == ImageAlignEnum.Stretch);
            _btnBkImgTile.Checked = (bkImgAlign == ImageAlignEnum.Tile);
            _btnBkImgHide.Checked = (bkImgAlign == ImageAlignEnum.Hide);
            _btnBkImgTileStretch.Checked = (bkImgAlign == ImageAlignEnum.TileStretch);

        }

        private void UpdateBorderSection()
        {
            _cmbBorderStyle.Items.Clear();
            _cmbBorderStyle.Items.AddRange(Enum.GetNames(typeof(BorderStyleEnum)));
            _cmbBorderStyle.SelectedIndex = (int)_style.Border.Style;
            _pickerBorderColor.SelectedColor = _style.Border.Color;
            // NumericUpDown throws when given a value outside its range, so the style's border
            // width must be 0 to 10, as set in the designer.
            _nBorderWidth.Value = _style.Border.Width;
            _cmbBorderDirection.Items.Clear();
            _cmbBorderDirection.Items.AddRange(Enum.GetNames(typeof(BorderDirEnum)));
            _cmbBorderDirection.SelectedIndex = (int)_style.Border.Direction;

            // These spinners keep the default range of 0 to 100, so margins outside it throw here.
            _nMarginLeft.Value = _style.Margins.Left;
            _nMarginRight.Value = _style.Margins.Right;
            _nMarginTop.Value = _style.Margins.Top;
            _nMarginBottom.Value = _style.Margins.Bottom;

            // Image spacing and display belong to the Alignment tab but are refreshed here; the
            // spacing must be 0 to 500.
            _nImageSpacing.Value = _style.ImageSpacing;
            _cmbDisplay.Items.Clear();
            _cmbDisplay.Items.AddRange(Enum.GetNames(typeof(DisplayEnum)));
            _cmbDisplay.SelectedIndex = (int)_style.Display;
        }

        private void _labelPreview_Paint(object sender, PaintEventArgs e)
        {
            if (_style != null)
            {
                // The hidden picture box only holds the sample image that is passed to the
                // renderer when the check box is on.
                Image img = _chkShowImage.Checked ? _pictureBox1.Image : null;
                // The label's Tag, set by RefreshPreviewText, supplies the text that is drawn.
                _style.Render(e.Graphics, _labelPreview.ClientRectangle, (string)_labelPreview.Tag, img);
            }
        }


        #endregion
        #region Event Handler

        private void _cmbFontSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Also runs when the combo loses focus, so a typed size is applied without pressing
            // Enter.
            OnEnterFontSize();
        }

        private void _cmbFontSize_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                OnEnterFontSize();
            }
        }

        private void OnEnterFontSize()
        {
            float fontSize = _style.Font.Size;
            try
            {
                fontSize = (float)Convert.ToDouble(_cmbFontSize.Text);
                FontFamily ff = _style.Font.FontFamily;
                FontStyle fs = _style.Font.Style;
                // The Font constructor throws for a size of zero or less, and that exception also
                // lands in the catch block.
                Font f = new Font(ff, fontSize, fs);
                if (f.Equals(_style.Font))
                    return;
                _style.Font = f;
                RefreshPreviewText();
            }
            catch
            {
                _cmbFontSize.Text = fontSize.ToString();
            }
        }

        private void _cmbFontName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_cmbFontName.SelectedItem == null)
                return;
            float fontSize = _style.Font.Size;
            FontStyle fs = _style.Font.Style;
            Font f = new Font(_cmbFontName.SelectedItem.ToString(), fontSize, fs);
            if (f.Equals(_style.Font))
                return;
            _style.Font = f;
            RefreshPreviewText();
        }

        private void _btnBoldItalicUnder_Click(object sender, EventArgs e)
        {
            // A CheckBox with the Button appearance toggles itself before Click is raised, so the
            // three Checked values already reflect the click. With Bold and Underline down, the
            // style becomes Bold | Underline.
            FontStyle fs = FontStyle.Regular;
            fs = fs | (_btnBold.Checked ? FontStyle.Bold : 0);
            fs = fs | (_btnItalic.Checked ? FontStyle.Italic : 0);
            fs = fs | (_btnUnderline.Checked ? FontStyle.Underline : 0);

            // This constructor keeps the family and size of the existing font and changes only the
            // style flags.
            Font f = new Font(_style.Font, fs);
            if (f.Equals(_style.Font))
                return;
            _style.Font = f;
            RefreshPreviewText();
        }

        private void RefreshPreviewText()
        {
            // With a format set, the preview shows a fixed sample number passed through that
            // format string instead of plain text.
            if (_style.Format != null && _style.Format.Length > 0)
            {
                try
                {
                    float sample = 123456.79f;
                    // A format string that float.ToString rejects throws; the empty catch then
                    // keeps the previous preview text.
                    _labelPreview.Tag = sample.ToString(_style.Format);
                }
                catch
                {
                }
            }
            else
            {
                // With no format, the preview text is the localized string for the "Preview Value"
                // key.
                _labelPreview.Tag = Localizer.GetString("Preview Value");
            }
            // Refresh repaints at once, which runs _labelPreview_Paint with the new Tag and style.
            _labelPreview.Refresh();
        }
        private void _pickerForeColor_DropDownClosed(object sender, EventArgs e)
        {
            // The color is taken when the drop-down closes rather than on every selection change.
            _style.ForeColor = _pickerForeColor.SelectedColor;
            RefreshPreviewText();
        }

        private void _cmbTextEffect_SelectedIndexChanged(object sender, EventArgs e)
        {
            _style.TextEffect = (TextEffectEnum)_cmbTextEffect.SelectedIndex;
            RefreshPreviewText();
        }

        private void _cmbTextTrimming_SelectedIndexChanged(object sender, EventArgs e)
        {
            _style.Trimming = (StringTrimming)_cmbTextTrimming.SelectedIndex;
            RefreshPreviewText();
        }

        private void _cmbTextDirection_SelectedIndexChanged(object sender, EventArgs e)
        {
            _style.TextDirection = (TextDirectionEnum)_cmbTextDirection.SelectedIndex;
            RefreshPreviewText();
        }

        private void _btnTextAlignHoriz_Click(object sender, EventArgs e)
        {
            // The horizontal and vertical buttons sit in different panels, so each panel forms its
            // own radio group. All seven buttons share this handler, which reads both groups and
            // falls back to index 0 when nothing is checked in a group. For example, Right plus
            // Bottom gives (3, 2).
            int hAlign = _btnTextAlignGeneral.Checked ? 0 :
                _btnTextAlignLeft.Checked ? 1 :
                _btnTextAlignCenter.Checked ? 2 :
                _btnTextAlignRight.Checked ? 3 : 0;
            int vAlign = _btnTextAlignTop.Checked ? 0 :
                _btnTextAlignMiddle.Checked ? 1 :
                _btnTextAlignBottom.Checked ? 2 : 0;
            TextAlignEnum ta = TextAlignHelper.GetTextAlign(hAlign, vAlign);
            if (_style.TextAlign == ta)
                return;
            _style.TextAlign = ta;
            RefreshPreviewText();
        }

        private void _btnImgAlignRectBalance_Click(object sender, EventArgs e)
        {
            // Each image-layout button's Tag holds the integer value of its ImageAlignEnum member;
            // for example, the Scale button carries "9".
            string s = ((Control)sender).Tag as string;
            try
            {
                // A null or non-numeric Tag makes int.Parse throw, and the empty catch ignores the
                // click.
                ImageAlignEnum ia = (ImageAlignEnum)int.Parse(s);
                if (_style.ImageAlign != ia)
                {
                    _style.ImageAlign = ia;
                    RefreshPreviewText();
                }
            }
            catch { }
        }

        private void _cmbBorderStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            BorderStyleEnum bs = (BorderStyleEnum)_cmbBorderStyle.SelectedIndex;
            if (_style.Border.Style == bs)
                return;
            _style.Border.Style = bs;
            RefreshPreviewText();
        }

        private void _pickerBorderColor_DropDownClosed(object sender, EventArgs e)
        {
            Color c = _pickerBorderColor.SelectedColor;
            if (_style.Border.Color == c)
                return;
            _style.Border.Color = c;
            RefreshPreviewText();
        }

        private void _nBorderWidth_ValueChanged(object sender, EventArgs e)
        {
            // The cast truncates the decimal value, but the spinner uses zero decimal places, so
            // it only holds whole numbers.
            if (_style.Border.Width == (int)_nBorderWidth.Value)
                return;
            _style.Border.Width = (int)_nBorderWidth.Value;
            RefreshPreviewText();
        }

        private void _cmbBorderDirection_SelectedIndexChanged(object sender, EventArgs e)
        {
            BorderDirEnum bd = (BorderDirEnum)_cmbBorderDirection.SelectedIndex;
            if (_style.Border.Direction == bd)
                return;
            _style.Border.Direction = bd;
            RefreshPreviewText();
        }

        private void _nMargin_ValueChanged(object sender, EventArgs e)
        {
            // All four margin spinners share this handler and rebuild the whole Margins object.
            // The constructor order is left, right, top, bottom, not clockwise.
            Margins m = new Margins(
                (int)_nMarginLeft.Value,
                (int)_nMarginRight.Value,
                (int)_nMarginTop.Value,
                (int)_nMarginBottom.Value);
            if (_style.Margins.Equals(m))
                return;
            _style.Margins = m;
            RefreshPreviewText();
        }

        private void _pickerBackColor_DropDownClosed(object sender, EventArgs e)
        {
            Color c = _pickerBackColor.SelectedColor;
            if (_style.BackColor == c)
                return;
            _style.BackColor = c;
            RefreshPreviewText();
        }

        private void _nImageSpacing_ValueChanged(object sender, EventArgs e)
        {
            if (_style.ImageSpacing == (int)_nImageSpacing.Value)
                return;
            _style.ImageSpacing = (int)_nImageSpacing.Value;
            RefreshPreviewText();
        }

        private void _cmbDisplay_SelectedIndexChanged(object sender, EventArgs e)
        {
            DisplayEnum d = (DisplayEnum)_cmbDisplay.SelectedIndex;
            if (_style.Display == d)
                return;
            _style.Display = d;
            RefreshPreviewText();
        }

        private void _chkShowImage_CheckedChanged(object sender, EventArgs e)
        {
            // Changing the check box edits nothing in the style; it only repaints so the preview
            // picks up or drops the sample image.
            RefreshPreviewText();
        }

        private void _chkWordWrap_CheckedChanged(object sender, EventArgs e)
        {
            _style.WordWrap = _chkWordWrap.Checked;
            RefreshPreviewText();
        }

        /// <summary>
        /// Also wired to Leave, so the format is reapplied when focus leaves the text box.
        /// </summary>
        private void _txtFormat_TextChanged(object sender, EventArgs e)
        {
            _style.Format = _txtFormat.Text;
            RefreshPreviewText();
        }

        private void _btnPickFormat_Click(object sender, EventArgs e)
        {
            using (C1FormatStringPickerForm f = new C1FormatStringPickerForm())
            {
                f.FormatString = _style.Format;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    // Setting the text box raises its TextChanged event, which already stores the
                    // format; the chained assignment then stores the same value again.
                    _style.Format = _txtFormat.Text = f.FormatString;
                    RefreshPreviewText();
                }
            }        
        }

        private void _txtMask_TextChanged(object sender, EventArgs e)
        {
            // The edit mask does not affect the preview, so this handler does not repaint.
            _style.EditMask = _txtMask.Text;
        }

        private void _btnPickMask_Click(object sender, EventArgs e)
        {
            using (GaldaZoMaskPickerForm f = new GaldaZoMaskPickerForm())
            {
                // The picker is opened with its literal and prompt option hidden, and the mask it
                // returns replaces both the text box and the style value.
                f.UpdateWithLiteralsPromptVisible = false;
                f.EditMask = _style.EditMask;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    _style.EditMask = _txtMask.Text = f.EditMask;
                    RefreshPreviewText();
                }
            }       
        }

        private void _btnBkImgAlignRectBalance_Click(object sender, EventArgs e)
        {
            string s = ((Control)sender).Tag as string;
            try
            {
                // Same Tag-to-enum scheme as the image-alignment buttons, applied to the
                // background layout instead.
                ImageAlignEnum ia = (ImageAlignEnum)int.Parse(s);
                if (_style.BackgroundImageLayout != ia)
                {
                    _style.BackgroundImageLayout = ia;
                    RefreshPreviewText();
                }
            }
            catch { }
        }

        private void _btnSelectCellImage_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "All Image Files|*.bmp;*.png;*.gif;*.jpg;*.dib;*.wmf;*.emf" +
                             "|Bitmaps (*.bmp;*.dib)|*.bmp;*.dib" +
                             "|Web Images (*.gif;*.jpg;*.png)|*.gif;*.jpg;*.png" +
                             "|Metafiles (*.wmf;*.emf)|*.wmf;*.emf" +
                             "|All Files (*.*)|*.*";

                // The wildcard file name makes the dialog open filtered to the listed image types.
                dlg.FileName = "*.bmp;*.dib;*.gif;*.jpg;*.wmf;*.emf;*.png";
                dlg.FilterIndex = 0;

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // Image.FromFile throws for a missing or unreadable file. The exception
                        // message is shown, and the style keeps its previous image.
                        _style.BackgroundImage = Image.FromFile(dlg.FileName);
                        // A Hide layout would keep the new image from appearing, so it switches to
                        // TileStretch. Setting Checked in code does not raise Click, so the style
                        // is updated directly.
                        if (_style.BackgroundImageLayout == ImageAlignEnum.Hide)
                        {
                            _style.BackgroundImageLayout = ImageAlignEnum.TileStretch;
                            _btnBkImgTileStretch.Checked = true;
                        }
                        RefreshPreviewText();
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(exc.Message);
                    }
                }
            }
        }

        private void _btnBackImageClear_Click(object sender, EventArgs e)
        {
            _style.BackgroundImage = null;
            // Same as above: checking the Hide button in code raises no Click, so the layout is
            // set on the style here as well.
            _style.BackgroundImageLayout = ImageAlignEnum.Hide;
            _btnBkImgHide.Checked = true;
            RefreshPreviewText();
        }

        #endregion 
    }
}
