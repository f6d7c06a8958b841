/*
 * Supplies the default visual style templates for the calendar through one shared instance. Each
 * template is built on first read of its property and then cached in a field, so every later read
 * returns the same object. A template takes a background brush provider, a border color, a text
 * color and two padding values, in that order. The last four arguments carry nested variant
 * templates, which are null for plain parts. Content and Clickable fill those variants to give a
 * normal, mouse-over, mouse-down and, for Content, a disabled look.
 */
using System.Drawing;
using C1.Framework;

namespace C1.Win.C1Themes
{
    internal class BaseThemeProperties
    {
        /// <summary>
        /// Cache fields, each null until its property is first read; _text backs the Label
        /// property.
        /// </summary>
        private StyleTemplate _control;
        private StyleTemplate _header;
        private StyleTemplate _content;
        private StyleTemplate _highlight;
        private StyleTemplate _clickable;
        private StyleTemplate _text;

        /// <summary>
        /// The constructor is protected so subclasses can derive from this type, while the Instance
        /// property always creates this base type.
        /// </summary>
        protected BaseThemeProperties()
        {
        }

        /// <summary>
        /// Created lazily by Instance; after that every caller shares one object and so shares the
        /// cached templates.
        /// </summary>
        private static BaseThemeProperties _instance;
        public static BaseThemeProperties Instance
        {
            get { return _instance ?? (_instance = new BaseThemeProperties()); }
        }

        public StyleTemplate Control
        {
            get
            {
                if (_control == null)
                {
                    // Light grey fill with a mid-grey border, black text and no padding or
                    // variants.
                    _control = new StyleTemplate(
                      GetSolidBackground(Color.FromArgb(240, 240, 240)),
                      Color.FromArgb(100, 100, 100),
                      Color.FromArgb(0, 0, 0),
                      0, 0,
                      null,
                      null,
                      null,
                      null);
                }

                return _control;
            }
        }

        public StyleTemplate Header
        {
            get
            {
                if (_header == null)
                {
                    // No background is set, so the header shows whatever is painted beneath it;
                    // the first padding value is 3 and the second is 0.
                    _header = new StyleTemplate(
                      null,
                      Color.FromArgb(100, 100, 100),
                      Color.FromArgb(0, 0, 0),
                      3, 0,
                      null,
                      null,
                      null,
                      null);
                }

                return _header;
            }
        }

        public StyleTemplate Content
        {
            get
            {
                if (_content == null)
                {
                    // Variant used for the normal state: a white fill and a dark grey border.
                    var state = new StyleTemplate(
                      GetSolidBackground(Color.FromArgb(255, 255, 255)),
                      Color.FromArgb(23, 23, 23),
                      Color.FromArgb(0, 0, 0),
                      0, 0,
                      null,
                      null,
                      null,
                      null);

                    // Mouse-over keeps the white fill and changes the border to blue.
                    var mouseOverState = new StyleTemplate(
                      GetSolidBackground(Color.FromArgb(255, 255, 255)),
                      Color.FromArgb(0, 120, 215),
                      Color.FromArgb(0, 0, 0),
                      0, 0,
                      null,
                      null,
                      null,
                      null);

                    // Mouse-down uses the same values as mouse-over, so pressing gives no extra
                    // visual change.
                    var mouseDownState = new StyleTemplate(
                      GetSolidBackground(Color.FromArgb(255, 255, 255)),
                      Color.FromArgb(0, 120, 215),
                      Color.FromArgb(0, 0, 0),
                      0, 0,
                      null,
                      null,
                      null,
                      null);

                    // The disabled variant switches to a grey fill and black border, and its text
                    // color is a very light blue-grey.
                    var disabled = new StyleTemplate(
                      GetSolidBackground(Color.FromArgb(240, 240, 240)),
                      Color.FromArgb(0, 0, 0),
                      Color.FromArgb(244,247,252),
                      0, 0,
                      null,
                      null,
                      null,
                      null);

                    // The outer template holds the fallback values: a white fill with a lighter
                    // grey border than the normal variant. The four variants are passed in normal,
                    // mouse-over, mouse-down and disabled order.
                    _content = new StyleTemplate(
                      GetSolidBackground(Color.FromArgb(255, 255, 255)),
                      Color.FromArgb(122, 122, 122),
                      Color.FromArgb(0, 0, 0),
                      0, 0,
                      state,
                      mouseOverState,
                      mouseDownState,
                      disabled);
                }

                return _content;
            }
        }

        public StyleTemplate Highlight
        {
            get
            {
                if (_highlight == null)
                {
                    // Built from system colors, so the selection look follows the Windows
                    // highlight scheme rather than fixed RGB values.
                    _highlight = new StyleTemplate(
                      GetSolidBackground(SystemColors.Highlight),
                      SystemColors.WindowFrame,
                      SystemColors.HighlightText,
                      0, 0,
                      null,
                      null,
                      null,
                      null);
                }

                return _highlight;
            }
        }

        public StyleTemplate Clickable
        {
            get
            {
                if (_clickable == null)
                {
                    // Normal variant for clickable parts: a pale blue fill with a blue border.
                    var state = new StyleTemplate(
                      GetSolidBackground(Color.FromArgb(229, 241, 251)),
                      Color.FromArgb(0, 120, 215),
                      Color.FromArgb(0, 0, 0),
                      0, 0,
                      null,
                      null,
                      null,
                      null);

                    var mouseOverState = new StyleTemplate(
                      GetSolidBackground(Color.FromArgb(225, 225, 225)),
                      Color.FromArgb(0, 120, 215),
                      Color.FromArgb(0, 0, 0),
                      0, 0,
                      null,
                      null,
                      null,
                      null);

                    // Mouse-down darkens the border and uses a stronger blue fill than the normal
                    // variant.
                    var mouseDownState = new StyleTemplate(
                      GetSolidBackground(Color.FromArgb(204, 228, 247)),
                      Color.FromArgb(0, 84, 153),
                      Color.FromArgb(0, 0, 0),
                      0, 0,
                      null,
                      null,
                      null,
                      null);

                    // The disabled slot is null here, unlike Content, so clickable parts have no
                    // dedicated disabled variant.
                    _clickable = new StyleTemplate(
                      GetSolidBackground(Color.FromArgb(225, 225, 225)),
                      Color.FromArgb(100, 100, 100),
                      Color.FromArgb(0, 0, 0),
                      0, 0,
                      state,
                      mouseOverState,
                      mouseDownState,
                      null);
                }

                return _clickable;
            }
        }

        public StyleTemplate Label
        {
            get
            {
                if (_text == null)
                {
                    // Plain text style: no background, a grey border, black text and no variants.
                    _text = new StyleTemplate(
                      null,                     // Background
                      Color.FromArgb(100, 100, 100), // Border
                      Color.FromArgb(0, 0, 0),       // Text
                      0, 0,                     // Padding
                      null,                     // State
                      null, null, null);        // Mouse
                }

                return _text;
            }
        }

        /// <summary>
        /// Wraps a color in a new brush provider with only BackColor set; each call creates a new
        /// provider, so templates never share a background object.
        /// </summary>
        private static BackgroundBrushProvider GetSolidBackground(Color c)
        {
            var backgroundBrushProvider = new BackgroundBrushProvider();

            backgroundBrushProvider.BackColor = c;
            return backgroundBrushProvider;
        }
    }
}
