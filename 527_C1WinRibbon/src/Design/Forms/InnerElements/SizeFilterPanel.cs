/*
 * Horizontal row holding a label and three radio elements for 16, 20 and 32 pixel sizes. Checking
 * one radio unchecks the other two and raises FilterChanged. SelectedSize reads or sets the choice
 * and falls back to 32. Radio glyphs are drawn here, not by the radios: each RadioButtonElement
 * calls GetRadioImage on its enclosing panel, which draws a bitmap once per CheckBoxState and
 * keeps it in _cash.
 */
using C1.Framework;
using C1.Win.Ribbon.Localization.DesignStrings;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms.VisualStyles;

namespace C1.Win.Ribbon.Design.Forms.InnerElements
{
    internal class SizeFilterPanel : RowPanel, IDisposable
    {
        private readonly RadioButtonElement _size16;
        private readonly RadioButtonElement _size20;
        private readonly RadioButtonElement _size32;
        /// <summary>
        /// Glyph for each state, filled lazily by GetRadioImage; only ClearCash disposes the
        /// bitmaps, while FinalizeUI and Dispose just empty the dictionary.
        /// </summary>
        private readonly Dictionary<CheckBoxState, Image> _cash;

        internal SizeFilterPanel()
        {
            _cash = new Dictionary<CheckBoxState, Image>();
            Style = new Style() { Margins = new Thickness(4), VerticalAlignment = Alignment.Near, ChildSpacing = new Size(4, 0) };
            var label = new TextElement() { Text = MiscStrings.PresetSize };
            Children.Add(label);

            _size16 = new RadioButtonElement() { Label = MiscStrings.Size16 };
            _size16.CheckedChanged += Size_CheckedChanged;
            Children.Add(_size16);
            _size20 = new RadioButtonElement() { Label = MiscStrings.Size20 };
            _size20.CheckedChanged += Size_CheckedChanged;
            Children.Add(_size20);
            _size32 = new RadioButtonElement() { Label = MiscStrings.Size32 };
            _size32.CheckedChanged += Size_CheckedChanged;
            Children.Add(_size32);
        }

        protected override void FinalizeUI()
        {
            base.FinalizeUI();
            _cash.Clear();
        }

        #region IDisposable
        /// <summary>
        /// Disposes the Style objects of direct children and of their direct children, one level
        /// deeper, then empties the glyph cache without disposing its images.
        /// </summary>
        public void Dispose()
        {
            if (HasChildren)
            {
                foreach (Element element in Children)
                {
                    if (element.HasChildren)
                    {
                        foreach (Element innerElement in element.Children)
                        {
                            innerElement.Style?.Dispose();
                        }
                    }

                    element.Style?.Dispose();
                }
            }
            _cash.Clear();
        }
        #endregion

        /// <summary>
        /// The getter returns 16 or 20 when that radio is checked and 32 otherwise, including when
        /// none is checked. The setter maps 16 and 20 to their radios, and any other value, such as
        /// 24 or 0, checks the 32 radio.
        /// </summary>
        public int SelectedSize
        {
            get
            {
                if (_size16.Checked)
                    return 16;
                else if (_size20.Checked)
                    return 20;
                else
                    return 32;
            }

            set
            {
                switch (value)
                {
                    case 16:
                        _size16.Checked = true;
                        break;
                    case 20:
                        _size20.Checked = true;
                        break;
                    default:
                        _size32.Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// The same cached image is returned for a state on every call, so all radios share one
        /// instance per state.
        /// </summary>
        public Image GetRadioImage(CheckBoxState state)
        {
            if (!_cash.ContainsKey(state))
                _cash.Add(state, CreateRadioImage(state));
            return _cash[state];
        }

        /// <summary>
        /// Disposes every cached bitmap and empties the cache; the next GetRadioImage call draws
        /// the glyph again.
        /// </summary>
        public void ClearCash()
        {
            foreach(var image in _cash.Values)
            {
                image.Dispose();
            }
            _cash.Clear();
        }

        public event EventHandler FilterChanged;
        private void OnFilterChanged()
        {
            FilterChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Acts only when the sender became checked: it unchecks the other radios and raises
        /// FilterChanged once. If those unchecks re-enter this handler, they find Checked false and
        /// do nothing.
        /// </summary>
        private void Size_CheckedChanged(object sender, EventArgs e)
        {
            var radio = sender as RadioButtonElement;
            if(radio.Checked)
            {
                foreach (RadioButtonElement item in Children.Cast<Element>().Where(x => x is RadioButtonElement))
                    if (item != radio)
                        item.Checked = false;
                OnFilterChanged();
            }
        }

        /// <summary>
        /// Accepts only the six Normal, Hot and Pressed states, checked or unchecked; any other
        /// state throws an ArgumentException listing the allowed names. The three checked states
        /// share one look, as do the three unchecked ones, though each state is cached separately.
        /// </summary>
        private Image CreateRadioImage(CheckBoxState state)
        {
            var possibleStates = new List<CheckBoxState>() { CheckBoxState.CheckedNormal, CheckBoxState.CheckedHot, CheckBoxState.CheckedPressed, CheckBoxState.UncheckedNormal, CheckBoxState.UncheckedHot, CheckBoxState.UncheckedPressed };
            if (!possibleStates.Any(x => x == state))
                throw new System.ArgumentException("Invalid function argument! Should be:" + Environment.NewLine + string.Join(Environment.NewLine, possibleStates.Select(x => x.ToString()).ToArray()));


            switch (state)
            {
                case CheckBoxState.CheckedNormal:
                case CheckBoxState.CheckedHot:
                case CheckBoxState.CheckedPressed:
                    return GetRadioChecked(Color.White, Color.Black, Color.Black);

                case CheckBoxState.UncheckedNormal:
                case CheckBoxState.UncheckedHot:
                case CheckBoxState.UncheckedPressed:
                default:
                    return GetRadioUnchecked(Color.White, Color.Black);
            }
        }

        /// <summary>
        /// Draws a white disc with a black outline on a square bitmap that is 12 pixels before DPI
        /// scaling. The ellipse is reduced by the border width on its right and bottom.
        /// </summary>
        private Image GetRadioUnchecked(Color backColor, Color borderColor)
        {
            int size = ScaleToDeviceDPI(12);
            // A new bitmap starts fully transparent, so the corners outside the circle stay clear.
            Bitmap image = new Bitmap(size, size, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(image))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                int borderSize = ScaleToDeviceDPI(1);
                using (var brush = new SolidBrush(backColor))
                {
                    g.FillEllipse(brush, 0, 0, image.Width - borderSize, image.Height - borderSize);
                }
                using (var pen = new Pen(borderColor, borderSize))
                {
                    g.DrawEllipse(pen, 0, 0, image.Width - borderSize, image.Height - borderSize);
                }
            }
            return image;
        }

        /// <summary>
        /// Draws the same outline as the unchecked glyph plus a filled inner dot in the given
        /// color.
        /// </summary>
        private Image GetRadioChecked(Color backColor, Color borderColor, Color internalColor)
        {
            int size = ScaleToDeviceDPI(12);
            Bitmap image = new Bitmap(size, size, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(image))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                int borderSize = ScaleToDeviceDPI(1);
                using (var brush = new SolidBrush(backColor))
                {
                    g.FillEllipse(brush, 0, 0, image.Width - borderSize, image.Height - borderSize);
                }
                using (var pen = new Pen(borderColor, borderSize))
                {
                    g.DrawEllipse(pen, 0, 0, image.Width - borderSize, image.Height - borderSize);
                }
                using (var brush = new SolidBrush(internalColor))
                {
                    var internalSize = ScaleToDeviceDPI(5);
                    // Centers the dot inside the outlined area: if the scaled values are 12, 5 and
                    // 1, then (12 - 5 - 1) / 2 = 3, so the dot spans 3 to 8. A half value such as
                    // 3.5 rounds to 4, the even neighbor.
                    int correction = (int)Math.Round((double)(size - internalSize - borderSize) / 2, MidpointRounding.ToEven);
                    g.FillEllipse(brush, correction, correction, internalSize, internalSize);
                }
            }
            return image;
        }
    }
}
