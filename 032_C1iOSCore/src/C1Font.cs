/*
 * Builds fonts lazily: a C1Font holds a delegate and asks it for a UIFont each time a property or
 * GetUIFont is read, so the result follows whatever the delegate reads at that moment. Create
 * turns optional size, family, bold and italic values, or getters for them, into such a delegate;
 * it starts from the system font and then applies family and traits. Cascade merges several
 * C1Fonts by taking each setting from the first font that supplies one. Changed is raised only
 * through OnChanged; nothing here calls it.
 */
using Foundation;
using System;
using UIKit;

namespace C1.iOS.Core
{
    public class C1Font
    {
        /// <summary>
        /// Called on every read, never cached; it may return null, which the nullable properties
        /// below pass through.
        /// </summary>
        private Func<UIFont> _getFont;

        public C1Font(Func<UIFont> getFont)
        {
            _getFont = getFont;
        }

        public event EventHandler Changed;

        /// <summary>
        /// NaN marks "no size", for example when the delegate yields null; Cascade relies on this
        /// to skip a font.
        /// </summary>
        public double FontSize => _getFont()?.PointSize ?? double.NaN;
        public string FontFamily => _getFont()?.FontDescriptor.Family;
        /// <summary>
        /// Null when there is no font at all; otherwise true or false from the descriptor's
        /// symbolic traits.
        /// </summary>
        public bool? IsBold => _getFont()?.FontDescriptor.SymbolicTraits.HasFlag(UIFontDescriptorSymbolicTraits.Bold);
        public bool? IsItalic => _getFont()?.FontDescriptor.SymbolicTraits.HasFlag(UIFontDescriptorSymbolicTraits.Italic);

        public UIFont GetUIFont()
        {
            return _getFont();
        }

        protected internal virtual void OnChanged()
        {
            Changed?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Wraps fixed values in constant getters; a null size becomes NaN, so the default label
        /// size is used.
        /// </summary>
        public static C1Font Create(double? fontSize = null, string fontFamily = null, bool? isBold = null, bool? isItalic = null)
        {
            return Create(
                () => fontSize ?? double.NaN,
                () => fontFamily,
                () => isBold,
                () => isItalic);
        }

        /// <summary>
        /// Each getter may be null and then counts as "not set"; all four run again on every font
        /// request.
        /// </summary>
        public static C1Font Create(Func<double> getFontSize = null, Func<string> getFontFamily = null, Func<bool?> getIsBold = null, Func<bool?> getIsItalic = null)
        {
            return new C1Font(() =>
            {
                var fontSize = getFontSize?.Invoke() ?? double.NaN;
                // NaN or infinite sizes fall back to the label font size, so a font is always
                // requested with a real size.
                var nfontSize = fontSize.IsFinite() ? (nfloat)fontSize : UIFont.LabelFontSize;
                var font = UIFont.SystemFontOfSize(nfontSize);

                var fontFamily = getFontFamily?.Invoke();
                var descriptor = font.FontDescriptor;
                if (!string.IsNullOrWhiteSpace(fontFamily))
                {
                    // A family name that UIKit cannot resolve returns null here and the system
                    // font's descriptor is kept.
                    var tst = UIFont.FromName(fontFamily, nfontSize);
                    if (tst != null)
                    {
                        descriptor = tst.FontDescriptor;
                    }
                }
                var isBold = getIsBold?.Invoke();
                // Bold and italic are applied one after the other; the italic step adds the
                // Italic trait to the traits already on the descriptor, so bold is kept.
                if (isBold ?? false)
                {
                    descriptor = descriptor.CreateWithTraits(UIFontDescriptorSymbolicTraits.Bold);
                }
                var isItalic = getIsItalic?.Invoke();
                if (isItalic ?? false)
                {
                    descriptor = descriptor.CreateWithTraits(descriptor.SymbolicTraits | UIFontDescriptorSymbolicTraits.Italic);
                }
                // The size is passed again because the descriptor may come from a font created at
                // another size.
                return UIFont.FromDescriptor(descriptor, nfontSize);
            });
        }

        /// <summary>
        /// Each setting is resolved on its own, in argument order. Example: Cascade(null, a, b)
        /// where a yields no font and b is 14pt bold gives 14pt bold from b. Null entries are
        /// skipped.
        /// </summary>
        public static C1Font Cascade(params C1Font[] fonts)
        {
            return Create(
                () =>
                {
                    foreach (var font in fonts)
                    {
                        if (font != null)
                        {
                            var size = font.FontSize;
                            if (size.IsFinite())
                            {
                                return size;
                            }
                        }
                    }
                    return double.NaN;
                },
                () =>
                {
                    foreach (var font in fonts)
                    {
                        if (font != null)
                        {
                            var family = font.FontFamily;
                            if (family != null)
                            {
                                return family;
                            }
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
                            var isBold = font.IsBold;
                            if (isBold != null)
                            {
                                return isBold;
                            }
                        }
                    }
                    // Returns false, not null, when no font decides, so the cascaded font itself
                    // reports a definite value.
                    return false;
                },
                () =>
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
                    return false;
                });
        }
    }
}
