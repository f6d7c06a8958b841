/*
 * CSS-like style for a grid, row or cell, read from JSON with converters for colors, border styles
 * and alignments. Unset values stay null or an empty Color, which lets WiseMerge fill them from a
 * template style. The font and alignment values also drive two lazily built GDI+ objects, a Font
 * and a StringFormat. Changing any value they depend on disposes the cached object, so the next
 * read rebuilds it. Clone copies values into a new style without the cached objects.
 */
using Newtonsoft.Json;
using System;
using System.Drawing;
using System.Linq;
using System.Web.Hosting;
using System.Web.UI.WebControls;
using C1.Web.Wijmo.ExportService.Grid.Models.Converters;
using C1.Web.Wijmo.ExportService.Utils;

namespace C1.Web.Wijmo.ExportService.Grid.Models
{
    public class Style
    {
        /// <summary>
        /// Backing fields for the values that feed the cached Font and StringFormat; their setters
        /// invalidate those caches.
        /// </summary>
        private string _fontFamily;
        private string _fontWeight;
        private string _fontStyle;
        private string _textDecoration;
        private float? _fontSize;
        private VerticalAlign? _verticalAlign;
        private HorizontalAlign? _textAlign;

        /// <summary>
        /// Cached GDI+ objects, created on first read and disposed when replaced.
        /// </summary>
        private Font _systemFont;
        private StringFormat _stringFormat;
        /// <summary>
        /// The lockers are static, so one lock guards lazy creation for every Style instance, not
        /// just this one.
        /// </summary>
        private static readonly object SystemFontLocker = new object();
        private static readonly object StringFormatLocker = new object();

        /// <summary>
        /// Used when no family is given or none of the listed names can be created.
        /// </summary>
        private const string DefaultFontName = "Arial";
        /// <summary>
        /// Default em size, in points because the Font is built without a unit, used when FontSize
        /// is null.
        /// </summary>
        public const float DefaultFontSize = 16;

        #region properties & fields
        #region padding
        public float? PaddingLeft { get; set; }
        #endregion

        #region background
        [JsonConverter(typeof(ColorJsonConverter))]
        public Color BackgroundColor { get; set; }
        #endregion
        
        #region border
        /// <summary>
        /// Each border side has a color, style and width; an empty color or a null style or width
        /// means unset and is filled by WiseMerge.
        /// </summary>
        [JsonConverter(typeof(ColorJsonConverter))]
        public Color BorderTopColor { get; set; }
        [JsonConverter(typeof(BorderStyleJsonConverter))]
        public BorderStyle? BorderTopStyle { get; set; }

        public float? BorderTopWidth { get; set; }
        
        [JsonConverter(typeof(ColorJsonConverter))]
        public Color BorderRightColor { get; set; }
        [JsonConverter(typeof(BorderStyleJsonConverter))]
        public BorderStyle? BorderRightStyle { get; set; }
        public float? BorderRightWidth { get; set; }
        
        [JsonConverter(typeof(ColorJsonConverter))]
        public Color BorderBottomColor { get; set; }
        [JsonConverter(typeof(BorderStyleJsonConverter))]
        public BorderStyle? BorderBottomStyle { get; set; }
        public float? BorderBottomWidth { get; set; }

        [JsonConverter(typeof(ColorJsonConverter))]
        public Color BorderLeftColor { get; set; }
        [JsonConverter(typeof(BorderStyleJsonConverter))]
        public BorderStyle? BorderLeftStyle { get; set; }
        public float? BorderLeftWidth { get; set; }
        #endregion

        #region text
        [JsonConverter(typeof(HorizontalAlignJsonConverter))]
        public HorizontalAlign? TextAlign
        {
            get { return _textAlign; }
            set
            {
                // Alignment setters return early on an equal value; a real change drops the cached
                // StringFormat.
                if (_textAlign == value) return;
                _textAlign = value;
                StringFormat = null;
            }
        }

        [JsonConverter(typeof(VerticalAlignJsonConverter))]
        public VerticalAlign? VerticalAlign
        {
            get { return _verticalAlign; }
            set
            {
                if (_verticalAlign == value) return;
                _verticalAlign = value;
                StringFormat = null;
            }
        }
        #endregion

        #region font
        [JsonConverter(typeof(ColorJsonConverter))]
        public Color Color { get; set; }
        public string FontFamily 
        { 
            get { return _fontFamily; }
            set 
            {
                // Each font setter returns early on an equal value, so an unchanged assignment,
                // such as WiseMerge writing a value back, keeps the cached Font.
                if (_fontFamily == value) return;
                _fontFamily = value;
                SystemFont = null;
            }
        }
        public string FontWeight 
        {
            get { return _fontWeight; }
            set
            {
                if (_fontWeight == value) return;
                _fontWeight = value;
                SystemFont = null;
            }
        }
        public string FontStyle 
        {
            get { return _fontStyle; }
            set
            {
                if (_fontStyle == value) return;
                _fontStyle = value;
                SystemFont = null;
            }
        }
        public string TextDecoration
        {
            get { return _textDecoration; }
            set
            {
                if (_textDecoration == value) return;
                _textDecoration = value;
                SystemFont = null;
            }
        }
        public float? FontSize 
        {
            get { return _fontSize; }
            set
            {
                if (_fontSize == value) return;
                _fontSize = value;
                SystemFont = null;
            }
        }

        [JsonIgnore]
        internal Font SystemFont
        {
            get
            {
                // Built on first read from the font values current at that moment.
                if (_systemFont == null)
                {
                    lock (SystemFontLocker)
                    {
                        if (_systemFont == null)
                        {
                            _systemFont = CreateSystemFont();
                        }
                    }
                }
                return _systemFont;
            }
            private set
            {
                // Assigning the same Font does nothing; otherwise the old one is disposed before
                // it is replaced. Every assignment to this property sets null, which forces a
                // rebuild on the next read.
                if (Equals(_systemFont, value)) return;
                if (_systemFont != null)
                {
                    _systemFont.Dispose();
                }
                _systemFont = value;
            }
        }

        [JsonIgnore]
        internal StringFormat StringFormat
        {
            get
            {
                if (_stringFormat == null)
                {
                    lock (StringFormatLocker)
                    {
                        if (_stringFormat == null)
                        {
                            _stringFormat = CreateStringFormat();
                        }
                    }
                }
                return _stringFormat;
            }
            private set
            {
                // As with the font, every assignment sets null, disposing the old format so the
                // next read rebuilds it from the alignments.
                if (_stringFormat == value) return;
                if (_stringFormat != null)
                {
                    _stringFormat.Dispose();
                }
                _stringFormat = value;
            }
        }

        private Font CreateSystemFont()
        {
            // Example: FontSize null, FontFamily "'Arial'" and FontWeight "600" give a 16-point
            // Arial in regular style, since 600 is below 700.
            float emSize = FontSize ?? DefaultFontSize;
            FontFamily fontFamily = GetFontFamily(FontFamily);
            FontStyle fontStyle = GetFontStyle(FontStyle, FontWeight, TextDecoration);
            return new Font(fontFamily, emSize, fontStyle);
        }

        /// <summary>
        /// Maps CSS keywords onto GDI+ flags, ignoring case and outer spaces; unknown values add
        /// nothing, so the result is at least Regular.
        /// </summary>
        private static FontStyle GetFontStyle(string fontStyle, string fontWeight, string textDecoration)
        {
            FontStyle result = System.Drawing.FontStyle.Regular;
            if (!string.IsNullOrEmpty(fontStyle))
            {
                fontStyle = fontStyle.Trim().ToLower();
                if (fontStyle.Equals("italic") || fontStyle.Equals("oblique"))
                {
                    result |= System.Drawing.FontStyle.Italic;
                }
            }
            if (!string.IsNullOrEmpty(fontWeight))
            {
                fontWeight = fontWeight.Trim().ToLower();
                // Bold comes from bold, bolder, or a number of 700 or more; normal, lighter or 400
                // leave it off.
                if (fontWeight.Equals("bold") || fontWeight.Equals("bolder"))
                {
                    result |= System.Drawing.FontStyle.Bold;
                }
                else
                {
                    int numWeight;
                    if (int.TryParse(fontWeight, out numWeight) && numWeight >= 700)
                    {
                        result |= System.Drawing.FontStyle.Bold;
                    }
                }
            }
            if (!string.IsNullOrEmpty(textDecoration))
            {
                // Only the first space-separated decoration counts: "underline line-through"
                // yields Underline alone, and "line-through underline" yields Strikeout alone.
                textDecoration = textDecoration.Trim().Split(' ')[0].Trim().ToLower();
                if (textDecoration.Equals("line-through"))
                {
                    result |= System.Drawing.FontStyle.Strikeout;
                }
                else if (textDecoration.Equals("underline"))
                {
                    result |= System.Drawing.FontStyle.Underline;
                }
            }
            return result;
        }

        /// <summary>
        /// Tries each comma-separated name in order and returns the first family GDI+ can create. A
        /// name it rejects with ArgumentException is skipped, and Arial is the last resort.
        /// Example: "Nonexistent, 'Arial'" skips the first name and returns Arial.
        /// </summary>
        private static FontFamily GetFontFamily(string familyString)
        {
            if (string.IsNullOrEmpty(familyString)) return new FontFamily(DefaultFontName);
            return familyString.Split(',')
                .Select(name =>
                {
                    string fixedName = name.Trim();
                    // When a name starts with a quote, its first and last characters are removed;
                    // the length check keeps a lone quote from being cut to a negative length.
                    if (fixedName.Length > 1)
                    {
                        if (fixedName.StartsWith("\"") || fixedName.StartsWith("'"))
                        {
                            fixedName = fixedName.Substring(1, fixedName.Length - 2);
                        }
                    }
                    fixedName = fixedName.Trim();
                    try
                    {
                        return new FontFamily(fixedName);
                    }
                    catch (ArgumentException)
                    {
                        return null;
                    }
                })
                .FirstOrDefault(family => family != null) ?? new FontFamily(DefaultFontName);
        }

        private StringFormat CreateStringFormat()
        {
            // Starts from a clone of the shared GenericDefault, so disposing the cached format
            // never touches the global one.
            var result = (StringFormat.GenericDefault.Clone() as StringFormat);

            // Horizontal alignment defaults to Near; Center maps to Center and Right to Far, while
            // any other HorizontalAlign value, such as Justify, stays Near.
            result.Alignment = StringAlignment.Near;
            if (TextAlign.HasValue)
            {
                switch (TextAlign.Value)
                {
                    case HorizontalAlign.Center:
                        result.Alignment = StringAlignment.Center;
                        break;
                    case HorizontalAlign.Right:
                        result.Alignment = StringAlignment.Far;
                        break;
                }
            }

            // Vertically, Middle maps to Center and Bottom to Far; Top and NotSet stay Near.
            result.LineAlignment = StringAlignment.Near;
            if (VerticalAlign.HasValue)
            {
                switch (VerticalAlign.Value)
                {
                    case System.Web.UI.WebControls.VerticalAlign.Middle:
                        result.LineAlignment = StringAlignment.Center;
                        break;
                    case System.Web.UI.WebControls.VerticalAlign.Bottom:
                        result.LineAlignment = StringAlignment.Far;
                        break;
                }
            }
            return result;
        }
        #endregion
        #endregion

        #region static
        /// <summary>
        /// Copies the color, border, alignment and font values into a new style; the caches are not
        /// copied, so the clone builds its own Font and StringFormat when asked. A null input
        /// returns null.
        /// </summary>
        internal static Style Clone(Style that)
        {
            if (that == null) return null;
            var cloned = new Style
            {
                FontFamily = that.FontFamily,
                FontSize = that.FontSize,
                FontStyle = that.FontStyle,
                FontWeight = that.FontWeight,
                TextDecoration = that.TextDecoration,
                BackgroundColor = that.BackgroundColor,
                BorderBottomColor = that.BorderBottomColor,
                BorderBottomStyle = that.BorderBottomStyle,
                BorderBottomWidth = that.BorderBottomWidth,
                BorderLeftColor = that.BorderLeftColor,
                BorderLeftStyle = that.BorderLeftStyle,
                BorderLeftWidth = that.BorderLeftWidth,
                BorderRightColor = that.BorderRightColor,
                BorderRightStyle = that.BorderRightStyle,
                BorderRightWidth = that.BorderRightWidth,
                BorderTopColor = that.BorderTopColor,
                BorderTopStyle = that.BorderTopStyle,
                BorderTopWidth = that.BorderTopWidth,
                Color = that.Color,
                TextAlign = that.TextAlign,
                VerticalAlign = that.VerticalAlign
            };
            return cloned;
        }

        /// <summary>
        /// 类似 JQuery.extend() 方法，返回合并后的值。将 other 元素合并到 target 元素
        /// 但是只将 target 中的不存在的值合并进去
        /// </summary>
        /// <param name="target"></param>
        /// <param name="other"></param>
        /// <returns></returns>
        internal static Style WiseMerge(Style target, Style other)
        {
            // Fills each unset value of target from other and returns target itself, changed in
            // place; values already set win. A null target returns other as is, so the caller may
            // end up sharing the template's style object. Example: target with an empty Color and
            // FontSize 12, merged with other having red and FontSize 14, gives red at size 12.
            if (target == null) return other;
            target.BackgroundColor = target.BackgroundColor.IsEmpty ? other.BackgroundColor : target.BackgroundColor;
            target.BorderTopColor = target.BorderTopColor.IsEmpty ? other.BorderTopColor : target.BorderTopColor;
            target.BorderTopStyle = target.BorderTopStyle ?? other.BorderTopStyle;
            target.BorderTopWidth = target.BorderTopWidth ?? other.BorderTopWidth;
            target.BorderRightColor = target.BorderRightColor.IsEmpty ? other.BorderRightColor : target.BorderRightColor;
            target.BorderRightStyle = target.BorderRightStyle ?? other.BorderRightStyle;
            target.BorderRightWidth = target.BorderRightWidth ?? other.BorderRightWidth;
            target.BorderBottomColor = target.BorderBottomColor.IsEmpty ? other.BorderBottomColor : target.BorderBottomColor;
            target.BorderBottomStyle = target.BorderBottomStyle ?? other.BorderBottomStyle;
            target.BorderBottomWidth = target.BorderBottomWidth ?? other.BorderBottomWidth;
            target.BorderLeftColor = target.BorderLeftColor.IsEmpty ? other.BorderLeftColor : target.BorderLeftColor;
            target.BorderLeftStyle = target.BorderLeftStyle ?? other.BorderLeftStyle;
            target.BorderLeftWidth = target.BorderLeftWidth ?? other.BorderLeftWidth;
            // Each assignment goes through a setter that returns early on an equal value, so
            // merging into an already complete style keeps its cached Font and StringFormat.
            target.TextAlign = target.TextAlign ?? other.TextAlign;
            target.VerticalAlign = target.VerticalAlign ?? other.VerticalAlign;
            target.Color = target.Color.IsEmpty ? other.Color : target.Color;
            target.FontFamily = target.FontFamily ?? other.FontFamily;
            target.FontWeight = target.FontWeight ?? other.FontWeight;
            target.TextDecoration = target.TextDecoration ?? other.TextDecoration;
            target.FontStyle = target.FontStyle ?? other.FontStyle;
            target.FontSize = target.FontSize ?? other.FontSize;
            return target;
        }

        #endregion
    }
}
