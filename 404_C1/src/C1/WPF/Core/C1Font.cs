/*
 * Font values are read through getter delegates, so each property reflects its source at the
 * moment it is read rather than a stored copy. Create wraps fixed values or getters and keeps bold
 * and italic nullable, so an unset value stays null. Cascade joins several fonts so that each
 * property takes the first set value found among them in order. The Changed event is raised only
 * through OnChanged, and listeners must re-read the properties to learn what changed.
 * C1FontAttribute holds a prefix, family, size, bold, italic and comment text for a single
 * property.
 */
using System;
using System.Windows;
using System.Windows.Media;
namespace C1.WPF.Core
{
    /// <summary>
    /// Allowed on properties only, at most once per property, and not passed on to overrides.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    internal sealed class C1FontAttribute : Attribute
    {
        public bool Default { get; set; }
        public string Prefix { get; set; }
        public string Family { get; set; }
        public double Size { get; set; }
        public bool IsBold { get; set; }
        public bool IsItalic { get; set; }

        public string TextForComment { get; set; }

        public C1FontAttribute()
        {
            Default = false;
        }
    }

    public class C1Font
    {
        /// <summary>
        /// These delegates run on every property read; none of the results are cached.
        /// </summary>
        private Func<double> _getFontSize;
        private Func<FontFamily> _getFontFamily;
        private Func<FontWeight> _getFontWeight;
        private Func<FontStyle> _getFontStyle;
        // set by Create: the bold and italic values as given, null included
        private Func<bool?> _getIsBold;
        private Func<bool?> _getIsItalic;

        public C1Font(Func<double> getFontSize, Func<FontFamily> getFontFamily, Func<FontWeight> getFontWeight, Func<FontStyle> getFontStyle)
        {
            _getFontSize = getFontSize;
            _getFontFamily = getFontFamily;
            _getFontWeight = getFontWeight;
            _getFontStyle = getFontStyle;
        }

        public event EventHandler Changed;

        public double FontSize => _getFontSize();

        /// <summary>
        /// Gives the family's Source string, or null when the getter returns no family.
        /// </summary>
        public string FontFamily => _getFontFamily()?.Source;

        public bool? IsBold
        {
            get
            {
                // A font made by Create gives the value as given, so an unset one (null) lets a
                // cascade go on to the next font.
                if (_getIsBold != null)
                    return _getIsBold();

                var fontWeight = _getFontWeight();

                // SemiBold and ExtraBold count as bold as well. Any other weight gives false.
                return fontWeight.Equals(FontWeights.Bold) || fontWeight.Equals(FontWeights.ExtraBold) || fontWeight.Equals(FontWeights.SemiBold);
            }
        }

        /// <summary>
        /// As given for a font made by Create; otherwise Oblique and Normal both give false.
        /// </summary>
        public bool? IsItalic => _getIsItalic != null ? _getIsItalic() : _getFontStyle() == FontStyles.Italic;

        public FontStyle FontStyle => _getFontStyle();

        public FontWeight FontWeight => _getFontWeight();

        /// <summary>
        /// Raises Changed with empty arguments, so handlers get no old or new values.
        /// </summary>
        protected internal virtual void OnChanged()
        {
            Changed?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// The values are captured once, and a null size becomes NaN. For example, Create(12) gives
        /// FontSize 12, FontFamily null and IsBold null.
        /// </summary>
        public static C1Font Create(double? fontSize = null, string fontFamily = null, bool? isBold = null, bool? isItalic = null)
        {
            return Create(() => fontSize ?? double.NaN, () => fontFamily, () => isBold, () => isItalic);
        }

        /// <summary>
        /// A null getter gives a NaN size and a null family. The weight and style delegates map
        /// only true to Bold or Italic, so null and false both give Normal there, while the
        /// initializer below keeps null apart for IsBold and IsItalic.
        /// </summary>
        public static C1Font Create(Func<double> getFontSize = null, Func<string> getFontFamily = null, Func<bool?> getIsBold = null, Func<bool?> getIsItalic = null)
        {
            return new C1Font(

                () => getFontSize?.Invoke() ?? double.NaN,

                () =>
                {
                    var fontFamily = getFontFamily?.Invoke();

                    // A new FontFamily is built on every read of the family.
                    return fontFamily == null ? null : new FontFamily(fontFamily);
                },

                () => getIsBold?.Invoke() == true ? FontWeights.Bold : FontWeights.Normal,

                () => getIsItalic?.Invoke() == true ? FontStyles.Italic : FontStyles.Normal
            )
            {
                _getIsBold = () => getIsBold?.Invoke(),
                _getIsItalic = () => getIsItalic?.Invoke()
            };
        }

        /// <summary>
        /// Each property is resolved when it is read: the fonts are scanned in the order given, and
        /// null entries are skipped. For example, Cascade(Create(12), Create(fontFamily: "Arial",
        /// isBold: true)) gives size 12 from the first font, "Arial" and bold true from the second,
        /// and italic false.
        /// </summary>
        public static C1Font Cascade(params C1Font[] fonts)
        {
            return Create(
                () =>
                {
                    foreach (var f in fonts)
                    {
                        if (f == null)
                            continue;

                        var value = f.FontSize;

                        // A size rejected here lets a later font supply one; Create marks an unset
                        // size as NaN.
                        if (DoubleEx.IsFinite(value))
                            return value;
                    }

                    // No font had a usable size, so the result stays unset and can itself be
                    // cascaded.
                    return double.NaN;
                },

                () =>
                {
                    foreach (var f in fonts)
                    {
                        if (f == null)
                        {
                            continue;
                        }

                        var value = f.FontFamily;

                        if (value != null)
                            return value;
                    }

                    return null;
                },

                () =>
                {
                    foreach (var f in fonts)
                    {
                        if (f == null)
                        {
                            continue;
                        }

                        // A font built with the public constructor never gives null here, so it
                        // ends the scan for bold.
                        var value = f.IsBold;

                        if (value != null)
                            return value;
                    }

                    // When no font sets bold, the result is false, not null.
                    return false;
                },

                () =>
                {
                    foreach (var f in fonts)
                    {
                        if (f == null)
                        {
                            continue;
                        }

                        var value = f.IsItalic;

                        if (value != null)
                            return value;
                    }

                    // Italic follows the same rule: the first non-null value wins, otherwise
                    // false.
                    return false;
                }
            );
        }
    }
}
