using System;
using Windows.UI.Xaml.Media;
using Windows.UI.Text;
using System.Runtime.InteropServices.WindowsRuntime;

namespace C1.UWP.Core
{
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    internal sealed class C1FontAttribute : Attribute
    {
        public C1FontAttribute()
        {
            Default = false;
        }

        public bool Default { get; set; }
        public string Prefix { get; set; }
        public string Family { get; set; }
        public double Size { get; set; }
        public bool IsBold { get; set; }
        public bool IsItalic { get; set; }

        public string TextForComment { get; set; }
    }

    /// <summary>
    /// Props description
    /// </summary>
    public class C1Font
    {
        private Func<double> _getFontSize;
        private Func<FontFamily> _getFontFamily;
        private Func<FontWeight> _getFontWeight;
        private Func<FontStyle> _getFontStyle;
        // set by Create: the bold and italic values as given, null included, so a cascade passes an unset one on
        private Func<bool?> _getIsBold;
        private Func<bool?> _getIsItalic;
        
        /// <summary>
        /// Create instance
        /// </summary>
        /// <param name="getFontSize">The callback to get font size</param>
        /// <param name="getFontFamily">The callback to get font family</param>
        /// <param name="getFontWeight">The callback to get font weight</param>
        /// <param name="getFontStyle">The callback to get font style</param>
        public C1Font(Func<double> getFontSize, Func<FontFamily> getFontFamily, Func<FontWeight> getFontWeight, Func<FontStyle> getFontStyle)
        {
            _getFontSize = getFontSize;
            _getFontFamily = getFontFamily;
            _getFontWeight = getFontWeight;
            _getFontStyle = getFontStyle;
        }

        /// <summary>
        /// Font(size, family)
        /// </summary>
        public double FontSize { get { return _getFontSize(); } }
        /// <summary>
        /// Font(size, family)
        /// </summary>
        public string FontFamily { get { return _getFontFamily()?.Source; } }
        /// <summary>
        /// Font(IsBold)
        /// </summary>
        public bool? IsBold { get { if (_getIsBold != null) return _getIsBold(); var fontWeight = _getFontWeight(); return fontWeight.Equals(Windows.UI.Text.FontWeights.Bold) || fontWeight.Equals(Windows.UI.Text.FontWeights.ExtraBold) || fontWeight.Equals(Windows.UI.Text.FontWeights.SemiBold); } }
        /// <summary>
        /// Font(IsItalic)
        /// </summary>
        public bool? IsItalic { get { if (_getIsItalic != null) return _getIsItalic(); return _getFontStyle() == FontStyle.Italic; } }
        /// <summary>
        /// Font(FontStyle)
        /// </summary>
        public FontStyle FontStyle { get { return _getFontStyle(); } }
        /// <summary>
        /// Font(FontWeight)
        /// </summary>
        public FontWeight FontWeight { get { return _getFontWeight(); } }

        /// <summary>
        /// Raises the Changed event
        /// </summary>
        protected internal virtual void OnChanged()
        {
            Changed?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Occurs when Font state is changed.
        /// </summary>
        public event EventHandler Changed;
        
        #region GetFont
        /// <summary>
        /// Get font
        /// </summary>
        /// <param name="fontSize">The font size nullable value</param>
        /// <param name="fontFamily">The font family</param>
        /// <param name="isBold">Is bold</param>
        /// <param name="isItalic">Is italic</param>
        /// <returns></returns>
        public static C1Font Create(double? fontSize = null, string fontFamily = null, bool? isBold = null, bool? isItalic = null)
        {
            return Create(() => fontSize ?? double.NaN, ()=>fontFamily, () => isBold, () => isItalic);
        }
        
        /// <summary>
        /// Get font properties
        /// </summary>
        /// <param name="getFontSize">The callback to get font size</param>
        /// <param name="getFontFamily">The callback to get font family</param>
        /// <param name="getIsBold">The callback to get bold property</param>
        /// <param name="getIsItalic">The callback to get italik property</param>
        /// <returns></returns>
        public static C1Font Create(Func<double> getFontSize = null, Func<string> getFontFamily = null,  
            Func<bool?> getIsBold = null, Func<bool?> getIsItalic=null)
        {
            return new C1Font(
                () => getFontSize?.Invoke() ?? double.NaN, 
                () =>
                {
                    var family = getFontFamily?.Invoke();
                    return family != null ? new FontFamily(family) : null;
                }, 
                () => getIsBold?.Invoke() == true ? Windows.UI.Text.FontWeights.Bold : Windows.UI.Text.FontWeights.Normal, 
                () => getIsItalic?.Invoke() == true ? Windows.UI.Text.FontStyle.Italic : Windows.UI.Text.FontStyle.Normal             
            )
            {
                _getIsBold = () => getIsBold?.Invoke(),
                _getIsItalic = () => getIsItalic?.Invoke()
            };
        }

        /// <summary>
        /// Cascade font parameters
        /// </summary>
        /// <param name="fonts">Fonts</param>
        /// <returns>Cascade from set fonts</returns>
        public static C1Font Cascade(params C1Font[] fonts)
        {
            return Create(
                () =>
                {
                    foreach (var font in fonts)
                    {
                        if (font != null)
                        {
                            var isFinite = font.FontSize;
                            if(isFinite.IsFinite())
                                return isFinite;
                        }
                    }
                    return double.NaN;
                },
                () =>{
                    foreach (var font in fonts)
                        if (font != null && font.FontFamily != null)
                            return font.FontFamily;
                    return null;
                },
                () =>
                {
                    foreach (var font in fonts)
                        if (font != null && font.IsBold != null)
                            return font.IsBold;
                    return false;
                },
                () =>
                {
                    foreach (var font in fonts)
                        if (font != null && font.IsItalic != null)
                            return font.IsItalic;
                    return false;
                }
            );
        }
        #endregion GetFont

    }
}
