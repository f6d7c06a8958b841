using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using System.Windows;

#region RDL_2008_NameSpace
namespace C1.FendaRio.Rdl2008.Scripting
{
    #region StyleHostBase
    /// <summary>
    /// C# wrapper for implementation of Report Definition Language.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class StyleHostBase : ExpressionHostBase
    {
        /// <summary>
        /// Style indexes run 0 to 26 without gaps; each constant must equal its delegate's position
        /// in GetProps.
        /// </summary>
        internal const int c_BackgroundColor = 0;
        /// <summary>
        /// Represents the "?BackgroundColor?" property.
        /// </summary>
        public abstract object BackgroundColor();

        internal const int c_BackgroundGradientType = 1;
        /// <summary>
        /// Represents the "?BackgroundGradientType?" property.
        /// </summary>
        public abstract object BackgroundGradientType();

        internal const int c_BackgroundGradientEndColor = 2;
        /// <summary>
        /// Represents the "?BackgroundGradientEndColor?" property.
        /// </summary>
        public abstract object BackgroundGradientEndColor();

        /// <summary>
        /// Font properties occupy indexes 3 to 6, in the order style, family, size, weight.
        /// </summary>
        internal const int c_FontStyle = 3;
        /// <summary>
        /// Represents the "?FontStyle?" property.
        /// </summary>
        public abstract object FontStyle();

        internal const int c_FontFamily = 4;
        /// <summary>
        /// Represents the "?FontFamily?" property.
        /// </summary>
        public abstract object FontFamily();

        internal const int c_FontSize = 5;
        /// <summary>
        /// Represents the "?FontSize?" property.
        /// </summary>
        public abstract object FontSize();

        internal const int c_FontWeight = 6;
        /// <summary>
        /// Represents the "?FontWeight?" property.
        /// </summary>
        public abstract object FontWeight();

        internal const int c_Format = 7;
        /// <summary>
        /// Represents the "?Format?" property.
        /// </summary>
        public abstract object Format();

        internal const int c_TextDecoration = 8;
        /// <summary>
        /// Represents the "?TextDecoration?" property.
        /// </summary>
        public abstract object TextDecoration();

        internal const int c_TextAlign = 9;
        /// <summary>
        /// Represents the "?TextAlign?" property.
        /// </summary>
        public abstract object TextAlign();

        internal const int c_VerticalAlign = 10;
        /// <summary>
        /// Represents the "?VerticalAlign?" property.
        /// </summary>
        public abstract object VerticalAlign();

        internal const int c_Color = 11;
        /// <summary>
        /// Represents the "?Color?" property.
        /// </summary>
        public abstract object Color();

        /// <summary>
        /// The four padding indexes run left, top, right, bottom, 12 to 15; this is not clockwise
        /// from the top.
        /// </summary>
        internal const int c_PaddingLeft = 12;
        /// <summary>
        /// Represents the "?PaddingLeft?" property.
        /// </summary>
        public abstract object PaddingLeft();

        internal const int c_PaddingTop = 13;
        /// <summary>
        /// Represents the "?PaddingTop?" property.
        /// </summary>
        public abstract object PaddingTop();

        internal const int c_PaddingRight = 14;
        /// <summary>
        /// Represents the "?PaddingRight?" property.
        /// </summary>
        public abstract object PaddingRight();

        internal const int c_PaddingBottom = 15;
        /// <summary>
        /// Represents the "?PaddingBottom?" property.
        /// </summary>
        public abstract object PaddingBottom();

        internal const int c_LineHeight = 16;
        /// <summary>
        /// Represents the "?LineHeight?" property.
        /// </summary>
        public abstract object LineHeight();

        internal const int c_Direction = 17;
        /// <summary>
        /// Represents the "?Direction?" property.
        /// </summary>
        public abstract object Direction();

        internal const int c_WritingMode = 18;
        /// <summary>
        /// Represents the "?WritingMode?" property.
        /// </summary>
        public abstract object WritingMode();

        /// <summary>
        /// Language, Calendar, NumeralLanguage and NumeralVariant occupy indexes 19 to 22.
        /// </summary>
        internal const int c_Language = 19;
        /// <summary>
        /// Represents the "?Language?" property.
        /// </summary>
        public abstract object Language();

        internal const int c_Calendar = 20;
        /// <summary>
        /// Represents the "?Calendar?" property.
        /// </summary>
        public abstract object Calendar();

        internal const int c_NumeralLanguage = 21;
        /// <summary>
        /// Represents the "?NumeralLanguage?" property.
        /// </summary>
        public abstract object NumeralLanguage();

        internal const int c_NumeralVariant = 22;
        /// <summary>
        /// Represents the "?NumeralVariant?" property.
        /// </summary>
        public abstract object NumeralVariant();

        internal const int c_TextEffect = 23;
        /// <summary>
        /// Represents the "?TextEffect?" property.
        /// </summary>
        public abstract object TextEffect();

        /// <summary>
        /// BackgroundHatchType sits at 24, apart from the other background properties at 0 to 2, so
        /// it cannot be grouped with them without renumbering.
        /// </summary>
        internal const int c_BackgroundHatchType = 24;
        /// <summary>
        /// Represents the "?BackgroundHatchType?" property.
        /// </summary>
        public abstract object BackgroundHatchType();

        internal const int c_ShadowColor = 25;
        /// <summary>
        /// Represents the "?ShadowColor?" property.
        /// </summary>
        public abstract object ShadowColor();

        internal const int c_ShadowOffset = 26;
        /// <summary>
        /// Represents the "?ShadowOffset?" property.
        /// </summary>
        public abstract object ShadowOffset();

        /// <summary>
        /// Returns 27 delegates whose positions must match c_BackgroundColor (0) through
        /// c_ShadowOffset (26).
        /// </summary>
        internal override GetPropertyValue[] GetProps()
        {
            // Adding a property means appending at the end with the next constant, 27; inserting
            // in the middle would shift every later index.
            return new GetPropertyValue[] {
                    new GetPropertyValue(this.BackgroundColor),
                    new GetPropertyValue(this.BackgroundGradientType),
                    new GetPropertyValue(this.BackgroundGradientEndColor),
                    new GetPropertyValue(this.FontStyle),
                    new GetPropertyValue(this.FontFamily),
                    new GetPropertyValue(this.FontSize),
                    new GetPropertyValue(this.FontWeight),
                    new GetPropertyValue(this.Format),
                    new GetPropertyValue(this.TextDecoration),
                    new GetPropertyValue(this.TextAlign),
                    new GetPropertyValue(this.VerticalAlign),
                    new GetPropertyValue(this.Color),
                    new GetPropertyValue(this.PaddingLeft),
                    new GetPropertyValue(this.PaddingTop),
                    new GetPropertyValue(this.PaddingRight),
                    new GetPropertyValue(this.PaddingBottom),
                    new GetPropertyValue(this.LineHeight),
                    new GetPropertyValue(this.Direction),
                    new GetPropertyValue(this.WritingMode),
                    new GetPropertyValue(this.Language),
                    new GetPropertyValue(this.Calendar),
                    new GetPropertyValue(this.NumeralLanguage),
                    new GetPropertyValue(this.NumeralVariant),
                    new GetPropertyValue(this.TextEffect),
                    new GetPropertyValue(this.BackgroundHatchType),
                    new GetPropertyValue(this.ShadowColor),
                    new GetPropertyValue(this.ShadowOffset)};
        }
    }
    #endregion
}// namespace C1.FendaRio.Rdl2008.Scripting
#endregion
