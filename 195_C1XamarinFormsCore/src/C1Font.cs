// Written from its callers: the Xamarin.Forms form of the other platforms' C1Font (032_C1iOSCore,
// 039_C1UWPCore): a font read through getters, so that it follows the bindable properties it is made from.
using System;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
{
    /// <summary>
    /// A font given by its size, family and attributes, read on every use.
    /// </summary>
    public class C1Font
    {
        readonly Func<double> _getFontSize;
        readonly Func<string> _getFontFamily;
        readonly Func<FontAttributes?> _getFontAttributes;

        public C1Font(Func<double> getFontSize, Func<string> getFontFamily, Func<FontAttributes> getFontAttributes)
            : this(getFontSize, getFontFamily, () => (FontAttributes?)getFontAttributes())
        {
        }

        C1Font(Func<double> getFontSize, Func<string> getFontFamily, Func<FontAttributes?> getFontAttributes)
        {
            _getFontSize = getFontSize;
            _getFontFamily = getFontFamily;
            _getFontAttributes = getFontAttributes;
        }

        public event EventHandler Changed;

        /// <summary>
        /// NaN when no size is set.
        /// </summary>
        public double FontSize => _getFontSize?.Invoke() ?? double.NaN;

        public string FontFamily => _getFontFamily?.Invoke();

        /// <summary>
        /// Null when no attribute is set.
        /// </summary>
        public FontAttributes? FontAttributes => _getFontAttributes?.Invoke();

        /// <summary>
        /// Null when no attribute is set.
        /// </summary>
        public bool? IsBold => FontAttributes is global::Xamarin.Forms.FontAttributes a ? (a & global::Xamarin.Forms.FontAttributes.Bold) != 0 : (bool?)null;

        public bool? IsItalic => FontAttributes is global::Xamarin.Forms.FontAttributes a ? (a & global::Xamarin.Forms.FontAttributes.Italic) != 0 : (bool?)null;

        protected internal virtual void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A font of the given values; a null size, family, bold or italic is "not set".
        /// </summary>
        public static C1Font Create(double? fontSize = null, string fontFamily = null, bool? isBold = null, bool? isItalic = null)
        {
            return new C1Font(() => fontSize ?? double.NaN, () => fontFamily, () =>
            {
                if (isBold == null && isItalic == null)
                    return null;
                var a = global::Xamarin.Forms.FontAttributes.None;
                if (isBold == true) a |= global::Xamarin.Forms.FontAttributes.Bold;
                if (isItalic == true) a |= global::Xamarin.Forms.FontAttributes.Italic;
                return a;
            });
        }

        /// <summary>
        /// A font read through the getters on every use (the platform renderers' fonts).
        /// </summary>
        public static C1Font Create(Func<double> getFontSize, Func<string> getFontFamily, Func<bool?> getIsBold, Func<bool?> getIsItalic)
        {
            return new C1Font(getFontSize, getFontFamily, () =>
            {
                bool? isBold = getIsBold(), isItalic = getIsItalic();
                if (isBold == null && isItalic == null)
                    return null;
                var a = global::Xamarin.Forms.FontAttributes.None;
                if (isBold == true) a |= global::Xamarin.Forms.FontAttributes.Bold;
                if (isItalic == true) a |= global::Xamarin.Forms.FontAttributes.Italic;
                return a;
            });
        }

        /// <summary>
        /// Each value is taken from the first font that sets it (a finite size, a family, attributes other than
        /// None); the fonts are read again on every use.
        /// </summary>
        public static C1Font Cascade(params C1Font[] fonts)
        {
            return new C1Font(
                () =>
                {
                    foreach (var font in fonts)
                        if (font != null && !double.IsNaN(font.FontSize) && !double.IsInfinity(font.FontSize))
                            return font.FontSize;
                    return double.NaN;
                },
                () =>
                {
                    foreach (var font in fonts)
                        if (font?.FontFamily != null)
                            return font.FontFamily;
                    return null;
                },
                () =>
                {
                    foreach (var font in fonts)
                        if (font?.FontAttributes != null && font.FontAttributes != global::Xamarin.Forms.FontAttributes.None)
                            return font.FontAttributes;
                    return null;
                });
        }
    }

    internal static class LabelEx
    {
        /// <summary>
        /// Sets the label's font: what the font does not set is the label's default.
        /// </summary>
        public static void SetFont(this Label label, C1Font font)
        {
            var size = font?.FontSize ?? double.NaN;
            if (double.IsNaN(size) || double.IsInfinity(size))
                label.ClearValue(Label.FontSizeProperty);
            else
                label.FontSize = size;
            if (font?.FontFamily == null)
                label.ClearValue(Label.FontFamilyProperty);
            else
                label.FontFamily = font.FontFamily;
            if (font?.FontAttributes == null)
                label.ClearValue(Label.FontAttributesProperty);
            else
                label.FontAttributes = font.FontAttributes.Value;
        }
    }
}
