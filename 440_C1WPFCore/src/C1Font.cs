using System;
using System.Windows;
using System.Windows.Media;

namespace C1.WPF.Core
{
    /// <summary>Represents font information.</summary>
    public class C1Font : IDisposable
    {
        #region Ctor

        /// <summary>Initializes a new instance of the <see cref="C1Font" /> class.</summary>
        /// <param name="getFontSize">
        /// The function that returns the font size in device-independent units (1/96th inch per unit), or <see cref="double.NaN"/> if it is to be inherited.
        /// When using the appropriate factory methods like <see cref="Create(System.Nullable{double},string,System.Nullable{bool},System.Nullable{bool})"/>, provide the value directly instead.
        /// </param>
        /// <param name="getFontFamily">
        /// The function that returns the name of the font family (first in priority list), or <c>null</c> if it is to be inherited.
        /// When using the appropriate factory methods like <see cref="Create(System.Nullable{double},string,System.Nullable{bool},System.Nullable{bool})"/>, provide the value directly instead.
        /// </param>
        /// <param name="getFontWeight">
        /// The function that returns the font weight, or <c>null</c> if it is to be inherited.
        /// When using the appropriate factory methods like <see cref="Create(System.Nullable{double},string,System.Nullable{bool},System.Nullable{bool})"/>, provide the value directly instead.
        /// </param>
        /// <param name="getFontStyle">
        /// The function that returns the font style, or <c>null</c> if it is to be inherited.
        /// When using the appropriate factory methods like <see cref="Create(System.Nullable{double},string,System.Nullable{bool},System.Nullable{bool})"/>, provide the value directly instead.
        /// </param>
        public C1Font(Func<double> getFontSize, Func<FontFamily> getFontFamily, Func<FontWeight> getFontWeight, Func<FontStyle> getFontStyle)
        {
            // Only the getters are stored. Every property read calls them again, so values stay
            // live rather than being snapshots. After Dispose these fields are null, and reading
            // any property then throws NullReferenceException.
            _getFontSize = getFontSize;
            _getFontFamily = getFontFamily;
            _getFontWeight = getFontWeight;
            _getFontStyle = getFontStyle;
        }

        #endregion

        #region Events

        /// <summary>Occurs when the value of a property has changed.</summary>
        public event EventHandler Changed;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the font size in device-independent units (1/96th inch per unit), or <see cref="double.NaN"/> if it is to be inherited.
        /// </summary>
        public double FontSize
        {
            get
            {
                return this._getFontSize();
            }
        }

        /// <summary>Gets the name of the font family (first in priority list), or <c>null</c> if it is to be inherited.</summary>
        public string FontFamily
        {
            get
            {
                // Null from the getter is passed on as null, the inherit marker; otherwise the
                // family's Source name is returned.
                return this._getFontFamily()?.Source;
            }
        }

        /// <summary>Gets a value indicating whether the font is bold.</summary>
        public bool? IsBold
        {
            get
            {
                // A font made by Create gives the value as given, so an unset one (null) lets a
                // cascade go on to the next font.
                if (this._getIsBold != null)
                    return this._getIsBold();
                var fontWeight = this._getFontWeight();
                // Only SemiBold, Bold and ExtraBold count as bold; every other weight gives false.
                return fontWeight.Equals(FontWeights.Bold) || fontWeight.Equals(FontWeights.ExtraBold) || fontWeight.Equals(FontWeights.SemiBold);
            }
        }

        /// <summary>Gets a value indicating whether the font is italic.</summary>
        public bool? IsItalic
        {
            get
            {
                if (this._getIsItalic != null)
                    return this._getIsItalic();
                // Only Italic counts; Oblique and Normal both give false.
                return this._getFontStyle() == FontStyles.Italic;
            }
        }

        internal FontFamily NativeFontFamily
        {
            get
            {
                return this._getFontFamily();
            }
        }

        internal FontStyle FontStyle
        {
            get
            {
                return this._getFontStyle();
            }
        }

        internal FontWeight FontWeight
        {
            get
            {
                return this._getFontWeight();
            }
        }

        #endregion

        #region Methods

        /// <summary>Invokes the <see cref="Changed"/> event.</summary>
        protected internal virtual void OnChanged()
        {
            // Does nothing when there are no subscribers.
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Creates a new instance of the <see cref="C1Font"/> class.</summary>
        /// <param name="fontSize">The font size in device-independent units (1/96th inch per unit), or <c>null</c> to inherit.</param>
        /// <param name="fontFamily">The name of the font family (first in priority list), or <c>null</c> to inherit.</param>
        /// <param name="isBold">A value that indicates whether the font is bold, or <c>null</c> to inherit.</param>
        /// <param name="isItalic">A value that indicates whether the font is italic, or <c>null</c> to inherit.</param>
        public static C1Font Create(double? fontSize = null, string fontFamily = null, bool? isBold = null, bool? isItalic = null)
        {
            // A null argument becomes a null getter, so the delegate overload applies its inherit
            // defaults. A value is captured in a closure. Example: Create(12) gives FontSize 12,
            // FontFamily null, IsBold null and IsItalic null.
            var getFontSize = fontSize == null ? default(Func<double>) : (() => fontSize.GetValueOrDefault());
            var getFontFamily = fontFamily == null ? default(Func<string>) : (() => fontFamily);
            var getIsBold = isBold == null ? default(Func<bool?>) : (() => isBold);
            var getIsItalic = isItalic == null ? default(Func<bool?>) : (() => isItalic);
            return Create(getFontSize, getFontFamily, getIsBold, getIsItalic);
        }

        /// <summary>Creates a new instance of the <see cref="C1Font"/> class by using functions to retrieve property values.</summary>
        /// <param name="getFontSize">
        /// The function that returns the font size in device-independent units (1/96th inch per unit), or <see cref="double.NaN"/> if it is to be inherited.
        /// When using the appropriate factory methods like <see cref="Create(System.Nullable{double},string,System.Nullable{bool},System.Nullable{bool})"/>, provide the value directly instead.
        /// </param>
        /// <param name="getFontFamily">
        /// The function that returns the name of the font family (first in priority list), or <c>null</c> if it is to be inherited.
        /// When using the appropriate factory methods like <see cref="Create(System.Nullable{double},string,System.Nullable{bool},System.Nullable{bool})"/>, provide the value directly instead.
        /// </param>
        /// <param name="getIsBold">
        /// The function that returns whether the font is bold, or <c>null</c> if it is to be inherited.
        /// When using the appropriate factory methods like <see cref="Create(System.Nullable{double},string,System.Nullable{bool},System.Nullable{bool})"/>, provide the value directly instead.
        /// </param>
        /// <param name="getIsItalic">
        /// The function that returns whether the font is italic, or <c>null</c> if it is to be inherited.
        /// When using the appropriate factory methods like <see cref="Create(System.Nullable{double},string,System.Nullable{bool},System.Nullable{bool})"/>, provide the value directly instead.
        /// </param>
        public static C1Font Create(Func<double> getFontSize = null, Func<string> getFontFamily = null, Func<bool?> getIsBold = null, Func<bool?> getIsItalic = null)
        {
            // A missing getter, or one that returns null, yields NaN. NaN is the inherit marker
            // that Cascade skips.
            double _getFontSize() => getFontSize?.Invoke() ?? double.NaN;
            FontFamily _getFontFamily()
            {
                var fontFamily = getFontFamily?.Invoke();
                // A new FontFamily is built on every read, so two reads return different instances
                // with the same Source.
                return fontFamily != null ? new FontFamily(fontFamily) : null;
            }

            // A missing getter, null and false all map to Normal. Only true selects Bold, and the
            // same holds for italic.
            FontWeight _getFontWeight() => (getIsBold?.Invoke()).GetValueOrDefault() ? FontWeights.Bold : FontWeights.Normal;
            FontStyle _getFontStyle() => (getIsItalic?.Invoke()).GetValueOrDefault() ? FontStyles.Italic : FontStyles.Normal;

            return new C1Font(_getFontSize, _getFontFamily, _getFontWeight, _getFontStyle)
            {
                _getIsBold = () => getIsBold?.Invoke(),
                _getIsItalic = () => getIsItalic?.Invoke()
            };
        }

        /// <summary>
        /// Creates a new instance of the <see cref="C1Font"/> class by using the first non-null properties of the specified instances.
        /// I.e. inherits the first non-null value of every property.
        /// </summary>
        public static C1Font Cascade(params C1Font[] fonts)
        {
            // Each getter rescans the fonts on every read, so later changes in the source fonts
            // show through. Null entries are skipped, and earlier entries win. Example:
            // Cascade(Create(14), Create(10, "Arial")) gives size 14 and family Arial. A null
            // array throws only when a property is first read.
            return Create(
                () =>
                {
                    foreach (var font in fonts)
                    {
                        if (font != null)
                        {
                            var value = font.FontSize;
                            // IsFinite rejects NaN and both infinities, so those sizes fall
                            // through to the next font.
                            if (double.IsFinite(value))
                                return value;
                        }
                    }

                    // No font supplied a finite size, so the result again means "inherit".
                    return double.NaN;
                },
                () =>
                {
                    foreach (var font in fonts)
                    {
                        if (font != null)
                        {
                            var value = font.FontFamily;
                            if (value != null)
                                return value;
                        }
                    }

                    return null;
                },
                () =>
                {
                    foreach (var font in fonts)
                    {
                        if (font != null)
                        {
                            var value = font.IsBold;
                            if (value != null)
                                return value;
                        }
                    }

                    return null;
                },
                () =>
                {
                    foreach (var font in fonts)
                    {
                        if (font != null)
                        {
                            var value = font.IsItalic;
                            if (value != null)
                                return value;
                        }
                    }

                    return null;
                });
        }

        #endregion Methods

        #region IDisposable members

        /// <summary>Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.</summary>
        public void Dispose()
        {
            // After this, reading any property throws, and so does reading a Cascade result whose
            // scan reaches this font.
            _getFontSize = null;
            _getFontFamily = null;
            _getFontWeight = null;
            _getFontStyle = null;
            _getIsBold = null;
            _getIsItalic = null;
        }

        #endregion

        #region Implementation

        // Uses functions instead of the properties to DO NOT look like a dependency properties.

        private Func<double> _getFontSize;
        private Func<FontFamily> _getFontFamily;
        private Func<FontWeight> _getFontWeight;
        private Func<FontStyle> _getFontStyle;
        // set by Create: the bold and italic values as given, null included
        private Func<bool?> _getIsBold;
        private Func<bool?> _getIsItalic;

        #endregion
    }
}
