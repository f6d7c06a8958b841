using System;
using System.Windows;
using System.Windows.Media;

namespace C1.WPF.Core
{
    /// <summary>
    /// Defines font of particular object.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Contains suffucient information to describe all font properties.
    /// May be empty (i.e. all properties are NULL) or partially filled with information.
    /// </para>
    /// <para>
    /// <see cref="C1Font"/> provides only information about text rendering and should
    /// not be used as a substitute for font matching mechanisms. If <see cref="FontFamily"/>
    /// is NULL, this might mean that standard font family name is used for rendering of this
    /// particular object.
    /// </para>
    /// </remarks>
    public class C1Font : IDisposable
    {

        /// <summary>
        /// Every property is read through these delegates on each access. A font therefore reflects
        /// the current state of whatever the delegates capture, not a snapshot.
        /// </summary>
        Func<double> _getFontSize;
        Func<FontFamily> _getFontFamily;
        Func<FontWeight> _getFontWeight;
        Func<FontStyle> _getFontStyle;
        Func<bool?> _getIsBold;
        Func<bool?> _getIsItalic;
        #region ** initialize
        /// <summary>
        /// Initializes the new <see cref="C1Font"/> class.
        /// </summary>
        /// <param name="getFontSize">Function for getting the Font Size value.</param>
        /// <param name="getFontFamily">Function for getting the FontFamily value.</param>
        /// <param name="getFontWeight">Function for getting the FontWeight value.</param>
        /// <param name="getFontStyle">Function for getting the FontStyle value.</param>
        public C1Font(Func<double> getFontSize, Func<FontFamily> getFontFamily, Func<FontWeight> getFontWeight, Func<FontStyle> getFontStyle)
        {
            // There is no null check here. A null delegate throws NullReferenceException on the
            // first read of its property.
            _getFontSize = getFontSize;
            _getFontFamily = getFontFamily;
            _getFontWeight = getFontWeight;
            _getFontStyle = getFontStyle;
        }
        #endregion ** initialize

        #region ** object model

        /// <summary>
        /// Notifies that font, text color or background has been changed.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Gets the font size.
        /// </summary>
        public double FontSize
        {
            get
            {
                return _getFontSize();
            }
        }

        /// <summary>
        /// Gets the font family name.
        /// </summary>
        public string FontFamily
        {
            get
            {
                var fontFamily = _getFontFamily();
                // A null family is reported as null, meaning unset. Otherwise the family's Source
                // string is returned, for example "Arial".
                return fontFamily == null ? null : fontFamily.Source;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the font is bold.
        /// </summary>
        public bool? IsBold
        {
            get
            {
                // For fonts made by Create, the value as given is returned, null included.
                // Otherwise SemiBold, Bold and ExtraBold count as bold. Other weights, such as
                // Medium or Black, report false.
                if (_getIsBold != null)
                {
                    return _getIsBold();
                }
                var fontWeight = _getFontWeight();
                return fontWeight.Equals(FontWeights.Bold) || fontWeight.Equals(FontWeights.ExtraBold) || fontWeight.Equals(FontWeights.SemiBold);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the font is italic.
        /// </summary>
        public bool? IsItalic
        {
            get
            {
                // For fonts made by Create, the value as given is returned, null included.
                // Otherwise only Italic counts and Oblique reports false.
                if (_getIsItalic != null)
                {
                    return _getIsItalic();
                }
                return _getFontStyle().Equals(FontStyles.Italic);
            }
        }

        /// <summary>
        /// Gets font in WPF format.
        /// </summary>
        internal FontFamily NativeFontFamily
        {
            get
            {
                return _getFontFamily();
            }
        }

        /// <summary>
        /// Gets the font style.
        /// </summary>
        internal FontStyle FontStyle
        {
            get
            {
                return _getFontStyle();
            }
        }

        /// <summary>
        /// Gets the font weight.
        /// </summary>
        internal FontWeight FontWeight
        {
            get
            {
                return _getFontWeight();
            }
        }

        #endregion ** object model

        /// <summary>
        /// Raises the <see cref="Changed"/> event.
        /// </summary>
        protected internal virtual void OnChanged()
        {
            // Nothing in this class calls OnChanged, so Changed fires only when a caller or
            // derived class raises it.
            if (this.Changed != null)
            {
                this.Changed(this, new EventArgs());
            }
        }

        #region ** static helpers

        /// <summary>
        /// Creates new <see cref="C1Font"/> instance with specified font properties.
        /// </summary>
        public static C1Font Create(
            double? fontSize = null,
            string fontFamily = null,
            bool? isBold = null,
            bool? isItalic = null)
        {
            // An unset size becomes NaN, which Cascade treats as missing.
            return Create(
                getFontSize: () => fontSize ?? double.NaN,
                getFontFamily: () => fontFamily,
                getIsBold: () => isBold,
                getIsItalic: () => isItalic);
        }

        /// <summary>
        /// Creates new <see cref="C1Font"/> instance with specified font properties.
        /// </summary>
        public static C1Font Create(
            Func<double> getFontSize = null,
            Func<string> getFontFamily = null,
            Func<bool?> getIsBold = null,
            Func<bool?> getIsItalic = null)
        {
            // Bold and italic map to Bold or Italic only for true. False and null both become
            // Normal in the weight and style, while IsBold and IsItalic report the values as
            // given, null included. A new FontFamily is built from the name on every read.
            return new C1Font(
                () => getFontSize?.Invoke() ?? double.NaN,
                () => { var fontFamily = getFontFamily?.Invoke(); return fontFamily == null ? null : new FontFamily(fontFamily); },
                () => getIsBold?.Invoke() == true ? FontWeights.Bold : FontWeights.Normal,
                () => getIsItalic?.Invoke() == true ? FontStyles.Italic : FontStyles.Normal)
            {
                _getIsBold = () => getIsBold?.Invoke(),
                _getIsItalic = () => getIsItalic?.Invoke()
            };
        }

        /// <summary>
        /// Creates new <see cref="C1Font"/> instance by merging font properties
        /// of a list of <see cref="C1Font"/> objects.
        /// </summary>
        /// <param name="fonts">Font definitions.</param>
        /// <remarks>
        /// Resulting <see cref="C1Font"/> contains properties from objects in the
        /// specified list based on font property availability ordering, e.g. if some
        /// <see cref="C1Font"/> in list has <see cref="FontSize"/> specified, but
        /// some other font has <see cref="FontFamily"/> specified, the resulting
        /// font will have both <see cref="FontSize"/> and <see cref="FontFamily"/>.
        /// If two fonts have <see cref="FontFamily"/> specified, then
        /// <see cref="FontFamily"/> of the first one will be used.
        /// </remarks>
        public static C1Font Cascade(params C1Font[] fonts)
        {
            // The fonts array is captured, not copied, and each getter scans it in order at read
            // time. Example: Cascade(Create(fontFamily: "Arial"), Create(fontSize: 12)) reads
            // FontSize 12 and FontFamily "Arial".
            return Create(
                getFontSize: () =>
                {
                    foreach (var font in fonts)
                    {
                        if (font != null)
                        {
                            var fontSize = font.FontSize;
                            // A size that fails DoubleEx.IsFinite, such as the NaN from an unset
                            // size, falls through to the next font. NaN is returned when no font
                            // qualifies.
                            if (DoubleEx.IsFinite(fontSize))
                            {
                                return fontSize;
                            }
                        }
                    }
                    return double.NaN;
                },
                getFontFamily: () =>
                {
                    foreach (var font in fonts)
                    {
                        if (font != null)
                        {
                            var fontFamily = font.FontFamily;
                            if (fontFamily != null)
                            {
                                return fontFamily;
                            }
                        }
                    }
                    return null;
                },
                getIsBold: () =>
                {
                    foreach (var font in fonts)
                    {
                        if (font != null)
                        {
                            // A font whose IsBold is null leaves boldness to the next font in the
                            // list. The same holds for italics below.
                            var isBold = font.IsBold;
                            if (isBold != null)
                            {
                                return isBold;
                            }
                        }
                    }
                    return null;
                },
                getIsItalic: () =>
                {
                    foreach (var font in fonts)
                    {
                        if (font != null)
                        {
                            var isItalic = font.IsItalic;
                            if (isItalic != null)
                            {
                                return isItalic;
                            }
                        }
                    }
                    return null;
                });
        }

        #endregion ** static helpers

        /// <summary>
        /// Disposes <see cref="C1Font"/> object and various resources associated with it.
        /// </summary>
        public void Dispose()
        {
            // After Dispose, reading any property throws NullReferenceException. This includes
            // reads made through a cascade built from this font.
            _getFontSize = null;
            _getFontFamily = null;
            _getFontWeight = null;
            _getFontStyle = null;
            _getIsBold = null;
            _getIsItalic = null;
        }
    }
}
