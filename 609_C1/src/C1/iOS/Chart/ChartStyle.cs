/*
 * Describes how a chart element looks (font, size, traits, stroke, fill, dash pattern and
 * thickness) as dependency properties, and converts to and from the internal _Style. When a style
 * property changes, RefreshStyleProperty is raised if the old and new values differ by reference.
 * A FontSize change also rebuilds FontFamily at the new size and always raises the event. The
 * internal constructor reads from a _Style, and ToStyle writes one with a font built by a
 * delegate. Combine fills unset stroke, fill and font values from a parent style.
 */
using C1.iOS.Core;
using CoreGraphics;
using CoreText;
using Foundation;
using System;
using System.Collections.Generic;
using System.Linq;
using UIKit;

namespace C1.iOS.Chart
{
    public class ChartStyle : C1.iOS.Core.IDependencyObject
    {
        private void SetValue(C1.iOS.Core.DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(C1.iOS.Core.DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        #region Prop

        #region Dependency Property

        /// <summary>
        /// DefaultValueFontName and DefaultValueFontSize are constants, so they can be used here
        /// even though they are declared below.
        /// </summary>
        public static readonly UIFont DefaultFont = UIFont.FromName(DefaultValueFontName, DefaultValueFontSize);
        /// <summary>
        /// Null stands for an unset colour, which is the default for both Stroke and Fill.
        /// </summary>
        public static readonly UIColor DefaultBrush = null;
        public const float DefaultValueFontSize = 14f;
        public const string DefaultValueFontName = "HelveticaNeue";

        #region FontSize

        /// <summary>
        /// The default of 14.0 matches DefaultValueFontSize, so a new style's FontSize and
        /// DefaultFont agree.
        /// </summary>
        public static readonly C1.iOS.Core.DependencyProperty FontSizeProperty = C1.iOS.Core.DependencyPropertyEx.Register<ChartStyle, double>(
            p => p.FontSize, 14.0, null, (s, o, n) => s.OnFontSizePropertyChanged(o, n));

        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        void OnFontSizePropertyChanged(double oldValue, double newValue)
        {
            // Setting FontFamily here runs its own change callback, so a size change can raise
            // RefreshStyleProperty twice: once from FontFamily and once below.
            if (Math.Abs(oldValue - newValue) > double.Epsilon && FontFamily != null)
            {
                FontFamily = FontFamily.WithSize((nfloat)newValue);
            }
            // Raised even when the size did not actually change.
            if (RefreshStyleProperty != null)
            {
                RefreshStyleProperty(this, new EventArgs());
            }
        }

        #endregion FontSize

        #region  FontFamily

        public static readonly C1.iOS.Core.DependencyProperty FontFamilyProperty = C1.iOS.Core.DependencyPropertyEx.Register<ChartStyle, UIFont>(
            p => p.FontFamily, DefaultFont, null, (s, o, n) => s.OnStylePropertyChanged(o, n));

        public UIFont FontFamily
        {
            get { return (UIFont)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }

        #endregion  FontFamily

        #region FontAttributes

        public static readonly C1.iOS.Core.DependencyProperty FontAttributesProperty = C1.iOS.Core.DependencyPropertyEx.Register<ChartStyle, CTFontSymbolicTraits>(
            p => p.FontAttributes, CTFontSymbolicTraits.None, null, (s, o, n) => s.OnStylePropertyChanged(o, n));

        public CTFontSymbolicTraits FontAttributes
        {
            get { return (CTFontSymbolicTraits)GetValue(FontAttributesProperty); }
            set { SetValue(FontAttributesProperty, value); }
        }

        #endregion FontAttributes

        #region StrokeDashArray

        public static readonly C1.iOS.Core.DependencyProperty StrokeDashArrayProperty = C1.iOS.Core.DependencyPropertyEx.Register<ChartStyle, double[]>(
            p => p.StrokeDashArray, null, null, (s, o, n) => s.OnStylePropertyChanged(o, n));

        public double[] StrokeDashArray
        {
            get { return (double[])GetValue(StrokeDashArrayProperty); }
            set { SetValue(StrokeDashArrayProperty, value); }
        }

        #endregion StrokeDashArray

        #region Stroke

        public static readonly C1.iOS.Core.DependencyProperty StrokeProperty = C1.iOS.Core.DependencyPropertyEx.Register<ChartStyle, UIColor>(
            p => p.Stroke, DefaultBrush, null, (s, o, n) => s.OnStylePropertyChanged(o, n));

        public UIColor Stroke
        {
            get { return (UIColor)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        #endregion Stroke

        #region Fill

        public static readonly C1.iOS.Core.DependencyProperty FillProperty = C1.iOS.Core.DependencyPropertyEx.Register<ChartStyle, UIColor>(
            p => p.Fill, DefaultBrush, null, (s, o, n) => s.OnStylePropertyChanged(o, n));

        public UIColor Fill
        {
            get { return (UIColor)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }

        #endregion Fill

        #region StrokeThickness

        public static readonly C1.iOS.Core.DependencyProperty StrokeThicknessProperty = C1.iOS.Core.DependencyPropertyEx.Register<ChartStyle, double>(
            p => p.StrokeThickness, 1.0, null, (s, o, n) => s.OnStylePropertyChanged(o, n));

        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }

        #endregion StrokeThickness

        #endregion Dependency Property

        #endregion Prop

        internal event EventHandler<EventArgs> RefreshStyleProperty;

        void OnStylePropertyChanged(object oldValue, object newValue)
        {
            // The != compares object references, so for value-typed properties such as
            // StrokeThickness, two boxed equal numbers count as different values.
            if (oldValue != newValue && RefreshStyleProperty != null)
            {
                RefreshStyleProperty(this, new EventArgs());
            }
        }

        #region cotr
        public ChartStyle() { }

        internal ChartStyle(_Style style)
        {
            // The font is read only as C1Font. Any other font type makes uifont null, and the font
            // is then left unset.
            var uifont = style.Font as C1Font;
            if (uifont != null)
            {
                FontSize = uifont.FontSize;
                FontFamily = uifont.GetUIFont();
            }
            // Copies the pattern into a new array, so the style keeps its own dash values.
            if (style.StrokePattern != null)
            {
                var list = new List<double>();
                foreach (var pattern in style.StrokePattern)
                {
                    list.Add(pattern);
                }
                StrokeDashArray = list.ToArray();
            }
            StrokeThickness = style.StrokeThickness;
            // Fill and Stroke are read only when stored as an ARGB int; any other type leaves them
            // at the null default.
            if (style.Fill is int)
            {
                Fill = ColorEx.FromArgb((int)style.Fill);
            }
            if (style.Stroke is int)
            {
                Stroke = ColorEx.FromArgb((int)style.Stroke);
            }
        }
        #endregion cotr

        /// <summary>
        /// Writes Fill and Stroke as UIColor objects, while the internal constructor reads only int
        /// values from a _Style.
        /// </summary>
        internal _Style ToStyle()
        {
            return new _Style
            {
                Font = ToC1Font(),
                StrokePattern = StrokeDashArray != null ? StrokeDashArray.ToArray() : null,
                Fill = Fill,
                Stroke = Stroke,
                StrokeThickness = StrokeThickness
            };
        }

        /// <summary>
        /// The properties are read inside the delegate, so the font reflects their values when
        /// C1Font runs it, not when ToStyle is called.
        /// </summary>
        C1Font ToC1Font()
        {
            return new C1Font(() =>
            {
                var descriptorAttributes = new NSMutableDictionary();
                var traitsDictionary = new NSMutableDictionary();
                CTFontSymbolicTraits syslicTrait = 0;

                if (FontFamily != null && !string.IsNullOrWhiteSpace(FontFamily.FamilyName))
                {
                    descriptorAttributes.SetValueForKey(new NSString(FontFamily.FamilyName), CTFontDescriptorAttributeKey.FamilyName);
                }

                // Only an exact Bold, Italic or Bold|Italic value is recognised; any other
                // combination of traits leaves the symbolic traits at 0.
                if (FontAttributes == CTFontSymbolicTraits.Bold)
                {
                    syslicTrait = CTFontSymbolicTraits.Bold;
                }
                if (FontAttributes == CTFontSymbolicTraits.Italic)
                {
                    syslicTrait = CTFontSymbolicTraits.Italic;
                }
                if (FontAttributes == (CTFontSymbolicTraits.Italic | CTFontSymbolicTraits.Bold))
                {
                    syslicTrait = CTFontSymbolicTraits.Italic | CTFontSymbolicTraits.Bold;
                }

                traitsDictionary.SetValueForKey(NSNumber.FromUInt32((uint)syslicTrait), CTFontTraitKey.Symbolic);

                descriptorAttributes.SetValueForKey(traitsDictionary, CTFontDescriptorAttributeKey.Traits);

                var desc = new UIFontDescriptor(descriptorAttributes);

                // Copies the font's point size back into FontSize, which runs
                // OnFontSizePropertyChanged and raises RefreshStyleProperty; an 18pt FontFamily
                // with FontSize 14 ends up as FontSize 18 and an 18pt font.
                if (FontFamily != null && FontFamily.PointSize > 0)
                {
                    FontSize = FontFamily.PointSize;
                }

                return UIFont.FromDescriptor(desc, (nfloat)FontSize);
            });
        }

        /// <summary>
        /// Changes and returns the same style object, filling only a null Stroke, Fill or Font;
        /// style must be non-null, and parentStyle is read only when one of those three is missing.
        /// </summary>
        internal static _Style Combine(_Style style, _Style parentStyle)
        {
            if (style.Stroke == null)
            {
                style.Stroke = parentStyle.Stroke;
            }
            if (style.Fill == null)
            {
                style.Fill = parentStyle.Fill;
            }
            if (style.Font == null)
            {
                style.Font = parentStyle.Font;
            }
            return style;
        }
    }
}
