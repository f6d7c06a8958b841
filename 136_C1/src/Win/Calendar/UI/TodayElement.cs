/*
 * Builds the calendar's today row as a horizontal panel with a circle marker followed by the today
 * text. The circle takes its style from the theme's Day.Today style and the text from
 * Titles.Today, and UpdateStyle applies both again after theme changes. ShowHotkey switches the
 * underline of the text's mnemonic, and IsMnemonic tests a key against that text.
 */
using C1.CalendarView;
using C1.Framework;
using System.Windows.Forms;

namespace C1.Win.Calendar.UI {
    internal class TodayElement : RowPanel {
        private CalendarElement _owner;

        Element _circle;
        TextElement _text;

        public TodayElement(string text, CalendarElement owner) {
            HitTestable = true;
            _owner = owner;
            Style = new C1.Framework.Style();
            // A 3-pixel horizontal gap between the circle and the text.
            Style.ChildSpacing = new System.Drawing.Size(3, 0);
            Style.HorizontalAlignment = Alignment.Center;
            var titleTheme = _owner.Theme.Titles;
            var dayTheme = owner.Theme.Day;
            _text = new TextElement(text);
            UpdateTextStyle(titleTheme.Clone(titleTheme.Today.Style));
            _circle = CreateCircleElement(dayTheme.Clone(dayTheme.Today.Style));
            // Added before the text, so the circle comes first in the row.
            Children.Add(_circle);
            Children.Add(_text);
        }

        public string Text {
            get { return _text.Text; }
            set { _text.Text = value; }
        }

        public bool ShowHotkey {
            get {
                return _text.Style.HotkeyPrefix == System.Drawing.Text.HotkeyPrefix.Show;
            }
            set {
                System.Drawing.Text.HotkeyPrefix hk = value ? System.Drawing.Text.HotkeyPrefix.Show : System.Drawing.Text.HotkeyPrefix.Hide;
                // Marks the text dirty only when the prefix mode actually changes.
                if (_text.Style.HotkeyPrefix != hk) {
                    _text.Style.HotkeyPrefix = hk;
                    _text.SetDirty();
                }
            }
        }

        public void UpdateStyle() {
            var titleTheme = _owner.Theme.Titles;
            var dayTheme = _owner.Theme.Day;

            // Because UpdateTextStyle always builds a style with the hotkey hidden, this resets
            // any ShowHotkey setting to false.
            UpdateTextStyle(titleTheme.Clone(titleTheme.Today.Style));
            _circle.Style = dayTheme.Clone(dayTheme.Today.Style);
            _circle.Style.Margins = new Thickness(0, 3);
        }

        private void UpdateTextStyle(C1.Framework.Style style) {
            // A new Style copies only the listed properties from the theme style, with the padding
            // widened by 2.
            _text.Style = new C1.Framework.Style {
                HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide,
                Font = style.Font,
                FontPadding = true,
                ForeColor = style.ForeColor,
                Padding = style.Padding.Inflate(2),
                Margins = style.Margins,
                Border = style.Border,
                BorderColor = style.BorderColor,
                BackColor = style.BackColor,
                BackColor2 = style.BackColor2,
                VerticalAlignment = style.VerticalAlignment,
                HorizontalAlignment = style.HorizontalAlignment
            };
            // The brush is cloned, so the text gets its own Brush object rather than the theme's
            // instance.
            if (style.BackBrush != null)
                _text.Style.BackBrush = (System.Drawing.Brush)style.BackBrush.Clone();
        }

        private Element CreateCircleElement(C1.Framework.Style style) {
            Element res = new Element(style);
            res.Style.Margins = new Thickness(0, 3);
            // The circle has a fixed size of 20 by 20 pixels, whatever the font size.
            res.Size = new System.Drawing.Size(20, 20);
            return res;
        }

        public bool IsMnemonic(char ch) {
            // Uses the WinForms rule: true when ch matches the character after an ampersand in the
            // text, ignoring case.
            return Control.IsMnemonic(ch, _text.Text);
        }
    }
}
