/*
 * Holds every RDL style setting for one report object: borders, background, font, text layout,
 * padding, language and shadow. It also resolves those settings into concrete values when
 * rendering. Each setting lives in a private field tagged with an XML element name. Clear fills
 * each field with either a shared static default or a default read from the IStyleOwner, and most
 * property setters fall back to those same defaults when given null. ShouldSerialize compares the
 * settings against their defaults so an untouched style can be recognised. The Get* methods pass
 * each raw value, the caller's script context, the expression host and a fallback default to
 * RdlReportScriptEngine. The host arrives through the IScriptHostOwner members, which also list
 * the five Border objects and the BackgroundImage as children.
 */
using C1.FendaRio.Rdl2008.Scripting;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// Implementing IScriptHostOwner lets an expression host be attached through SetHost and passed
    /// on to the child border and background-image objects listed by GetChildren.
    /// </summary>
    [C1ClassSerialization(true)]
    public class Style : IScriptHostOwner
    {
        /// <summary>
        /// Supplies the owner-dependent defaults: background color, gradient end color, text color
        /// and border color. It must be non-null before Clear runs, because Clear reads those
        /// defaults. It is assigned only in the constructor, and neither AssignFrom nor Clear
        /// changes it.
        /// </summary>
        [C1ParentReference]
        private IStyleOwner _owner;

        /// <summary>
        /// General border. Its resolved value is also passed to each of the four side borders in
        /// GetBorders. All five Border objects and _backgroundImage are created once in the
        /// constructor and kept for the style's lifetime. Clear and AssignFrom change their
        /// contents in place rather than replacing them.
        /// </summary>
        [XmlElement("Border")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private Border _border;

        [XmlElement("LeftBorder")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private Border _leftBorder;

        [XmlElement("TopBorder")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private Border _topBorder;

        [XmlElement("RightBorder")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private Border _rightBorder;

        [XmlElement("BottomBorder")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private Border _bottomBorder;

        /// <summary>
        /// Unlike most settings, background color takes its default from _owner rather than from a
        /// static field. The same unset value can therefore differ from one owner to another.
        /// </summary>
        [XmlElement("BackgroundColor")]
        private RdlColor _backgroundColor;

        [XmlElement("BackgroundGradientType")]
        [TypeConverter(typeof(RdlEnum<BackgroundGradient>.TypeConverter))]
        private RdlEnum<BackgroundGradient> _backgroundGradientType;

        [XmlElement("BackgroundGradientEndColor")]
        private RdlColor _backgroundGradientEndColor;

        [XmlElement("BackgroundImage")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private BackgroundImage _backgroundImage;

        [XmlElement("FontStyle")]
        [TypeConverter(typeof(RdlEnum<FontStyle>.TypeConverter))]
        private RdlEnum<FontStyle> _fontStyle;

        [XmlElement("FontFamily")]
        private RdlString _fontFamily;

        [XmlElement("FontSize")]
        private RdlSize _fontSize;

        [XmlElement("FontWeight")]
        [TypeConverter(typeof(RdlEnum<FontWeight>.TypeConverter))]
        private RdlEnum<FontWeight> _fontWeight;

        /// <summary>
        /// Format has no default value. Clear sets it to null, and ShouldSerialize treats null or
        /// empty as "not set" by testing it inline with RdlString.IsNullOrEmpty.
        /// </summary>
        [XmlElement("Format")]
        private RdlString _format;

        [XmlElement("TextDecoration")]
        [TypeConverter(typeof(RdlEnum<TextDecoration>.TypeConverter))]
        private RdlEnum<TextDecoration> _textDecoration;

        [XmlElement("TextAlign")]
        [TypeConverter(typeof(RdlEnum<TextAlign>.TypeConverter))]
        private RdlEnum<TextAlign> _textAlign;

        [XmlElement("VerticalAlign")]
        [TypeConverter(typeof(RdlEnum<VerticalAlign>.TypeConverter))]
        private RdlEnum<VerticalAlign> _verticalAlign;

        [XmlElement("Color")]
        private RdlColor _color;

        [XmlElement("PaddingLeft")]
        private RdlSize _paddingLeft;

        [XmlElement("PaddingTop")]
        private RdlSize _paddingTop;

        [XmlElement("PaddingBottom")]
        private RdlSize _paddingBottom;

        [XmlElement("PaddingRight")]
        private RdlSize _paddingRight;

        /// <summary>
        /// Null means unset. This is the only size setting without a static default, and
        /// GetLineHeight also passes null as its fallback.
        /// </summary>
        [XmlElement("LineHeight")]
        private RdlSize _lineHeight;

        [XmlElement("Direction")]
        [TypeConverter(typeof(RdlEnum<TextDirection>.TypeConverter))]
        private RdlEnum<TextDirection> _direction;

        [XmlElement("WritingMode")]
        [TypeConverter(typeof(RdlEnum<WritingMode>.TypeConverter))]
        private RdlEnum<WritingMode> _writingMode;

        /// <summary>
        /// Language and _numeralLanguage both default to null rather than to a static value.
        /// ShouldSerialize and their getters treat null as "not set".
        /// </summary>
        [XmlElement("Language")]
        private RdlString _language;

        [XmlElement("Calendar")]
        [TypeConverter(typeof(RdlEnum<Calendar>.TypeConverter))]
        private RdlEnum<Calendar> _calendar;

        [XmlElement("NumeralLanguage")]
        private RdlString _numeralLanguage;

        [XmlElement("NumeralVariant")]
        private RdlInt _numeralVariant;

        [XmlElement("TextEffect")]
        [TypeConverter(typeof(RdlEnum<TextEffect>.TypeConverter))]
        private RdlEnum<TextEffect> _textEffect;

        [XmlElement("BackgroundHatchType")]
        [TypeConverter(typeof(RdlEnum<BackgroundHatchType>.TypeConverter))]
        private RdlEnum<BackgroundHatchType> _backgroundHatchType;

        /// <summary>
        /// Shadow color uses a fixed static default, unlike text and background color, which come
        /// from the owner.
        /// </summary>
        [XmlElement("ShadowColor")]
        private RdlColor _shadowColor;

        [XmlElement("ShadowOffset")]
        private RdlSize _shadowOffset;

        /// <summary>
        /// Expression host attached through IScriptHostOwner.SetHost. It stays null until then and
        /// is passed to every RdlReportScriptEngine call in the getters. Unlike the style settings,
        /// it carries no XmlElement tag.
        /// </summary>
        private StyleHostBase _host;

        /// <summary>
        /// A System.Drawing font with the same family name and size as c_DefFontFamily and
        /// c_DefFontSize. The two-argument Font constructor measures the size in points, which
        /// matches the Point unit of c_DefFontSize.
        /// </summary>
        internal static readonly Font c_DefFont = new Font("Arial", 10);

        /// <summary>
        /// Static defaults shared by every Style instance. Clear stores these same objects in the
        /// fields, and each ShouldSerialize* helper compares a field against the same object, so a
        /// field left untouched after Clear holds exactly the instance it is checked against. The
        /// Get* methods pass the .Value of these objects as their fallback.
        /// </summary>
        private static readonly RdlEnum<BackgroundGradient> c_DefBackgroundGradientType = new RdlEnum<BackgroundGradient>(BackgroundGradient.Default);
        private static readonly RdlEnum<FontStyle> c_DefFontStyle = new RdlEnum<FontStyle>(C1.FendaRio.Rdl2008.FontStyle.Default);
        private static readonly RdlString c_DefFontFamily = new RdlString("Arial");
        private static readonly RdlSize c_DefFontSize = new RdlSize(ReportSizeType.Point, 10);
        private static readonly RdlEnum<FontWeight> c_DefFontWeight = new RdlEnum<FontWeight>(C1.FendaRio.Rdl2008.FontWeight.Default);
        private static readonly RdlEnum<TextDecoration> c_DefTextDecoration = new RdlEnum<TextDecoration>(C1.FendaRio.Rdl2008.TextDecoration.Default);
        private static readonly RdlEnum<TextAlign> c_DefTextAlign = new RdlEnum<TextAlign>(C1.FendaRio.Rdl2008.TextAlign.Default);
        private static readonly RdlEnum<VerticalAlign> c_DefVerticalAlign = new RdlEnum<VerticalAlign>(C1.FendaRio.Rdl2008.VerticalAlign.Default);
        /// <summary>
        /// A single padding default serves all four sides: in Clear, in the four padding setters
        /// and in the four padding comparisons.
        /// </summary>
        private static readonly RdlSize c_DefPadding = new RdlSize(ReportSizeType.Point, 0);
        private static readonly RdlEnum<TextDirection> c_DefDirection = new RdlEnum<TextDirection>(C1.FendaRio.Rdl2008.TextDirection.Default);
        private static readonly RdlEnum<WritingMode> c_DefWritingMode = new RdlEnum<WritingMode>(C1.FendaRio.Rdl2008.WritingMode.Default);
        private static readonly RdlEnum<Calendar> c_DefCalendar = new RdlEnum<Calendar>(C1.FendaRio.Rdl2008.Calendar.Default);
        private static readonly RdlInt c_DefNumeralVariant = new RdlInt(1);
        private static readonly RdlEnum<TextEffect> c_DefTextEffect = new RdlEnum<TextEffect>(C1.FendaRio.Rdl2008.TextEffect.Default);
        private static readonly RdlEnum<BackgroundHatchType> c_DefBackgroundHatchType = new RdlEnum<BackgroundHatchType>(C1.FendaRio.Rdl2008.BackgroundHatchType.Default);
        private static readonly RdlColor c_DefShadowColor = new RdlColor(System.Drawing.Color.FromArgb(0, 0, 127));
        private static readonly RdlSize c_DefShadowOffset = new RdlSize(ReportSizeType.Point, 0);

        /// <summary>
        /// The order of steps matters. _owner must be set before Clear, because Clear reads the
        /// owner's default colors. The six child objects must exist before Clear, because Clear
        /// calls their own Clear methods. Each child receives this style as its parent.
        /// </summary>
        public Style(IStyleOwner owner)
        {
            _owner = owner;
            _border = new Border(this);
            _leftBorder = new Border(this);
            _topBorder = new Border(this);
            _rightBorder = new Border(this);
            _bottomBorder = new Border(this);
            _backgroundImage = new BackgroundImage(this);
            // Without this call the scalar fields would start out null instead of holding their
            // defaults.
            Clear();
        }

        /// <summary>
        /// Reports whether anything in this style differs from its defaults. The || chain
        /// short-circuits, so the first true result ends the evaluation. For example, right after
        /// construction every field holds the default it is compared with, so the result depends
        /// only on the five borders and the background image, which report through their own
        /// ShouldSerialize.
        /// </summary>
        internal bool ShouldSerialize()
        {
            // The four settings whose default is null (Format, LineHeight, Language,
            // NumeralLanguage) are tested inline. The other settings go through the private
            // helpers below.
            return ShouldSerializeBorder()
                || ShouldSerializeLeftBorder()
                || ShouldSerializeTopBorder()
                || ShouldSerializeRightBorder()
                || ShouldSerializeBottomBorder()
                || ShouldSerializeBackgroundColor()
                || ShouldSerializeBackgroundGradientType()
                || ShouldSerializeBackgroundGradientEndColor()
                || ShouldSerializeBackgroundImage()
                || ShouldSerializeFontStyle()
                || ShouldSerializeFontFamily()
                || ShouldSerializeFontSize()
                || ShouldSerializeFontWeight()
                || !RdlString.IsNullOrEmpty(_format)
                || ShouldSerializeTextDecoration()
                || ShouldSerializeTextAlign()
                || ShouldSerializeVerticalAlign()
                || ShouldSerializeColor()
                || ShouldSerializePaddingLeft()
                || ShouldSerializePaddingTop()
                || ShouldSerializePaddingBottom()
                || ShouldSerializePaddingRight()
                || _lineHeight != null
                || ShouldSerializeDirection()
                || ShouldSerializeWritingMode()
                || !RdlString.IsNullOrEmpty(_language)
                || ShouldSerializeCalendar()
                || !RdlString.IsNullOrEmpty(_numeralLanguage)
                || ShouldSerializeNumeralVariant()
                || ShouldSerializeTextEffect()
                || ShouldSerializeBackgroundHatchType()
                || ShouldSerializeShadowColor()
                || ShouldSerializeShadowOffset()
                ;
        }

        /// <summary>
        /// Each ShouldSerialize* helper reports whether one setting differs from its default. This
        /// helper, the three other side-border helpers (left, top, right) and the background-image
        /// helper pass the decision to the child object.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeBorder()
        {
            return _border.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeLeftBorder()
        {
            return _leftBorder.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeTopBorder()
        {
            return _topBorder.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeRightBorder()
        {
            return _rightBorder.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeBottomBorder()
        {
            return _bottomBorder.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeBackgroundImage()
        {
            return _backgroundImage.ShouldSerialize();
        }

        /// <summary>
        /// Background color, gradient end color and text color are compared with the owner's
        /// default as it is read at the time of the check, not with a value captured when the style
        /// was cleared.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeBackgroundColor()
        {
            return _backgroundColor != _owner.DefBackgroundColor;
        }

        /// <summary>
        /// Settings with fixed defaults are compared with the shared static instances declared
        /// above.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeBackgroundGradientType()
        {
            return _backgroundGradientType != c_DefBackgroundGradientType;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeBackgroundGradientEndColor()
        {
            return _backgroundGradientEndColor != _owner.DefBackgroundGradientEndColor;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeFontStyle()
        {
            return _fontStyle != c_DefFontStyle;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeFontFamily()
        {
            return _fontFamily != c_DefFontFamily;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeFontSize()
        {
            return _fontSize != c_DefFontSize;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeFontWeight()
        {
            return _fontWeight != c_DefFontWeight;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeTextDecoration()
        {
            return _textDecoration != c_DefTextDecoration;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeTextAlign()
        {
            return _textAlign != c_DefTextAlign;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeVerticalAlign()
        {
            return _verticalAlign != c_DefVerticalAlign;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeColor()
        {
            return _color != _owner.DefColor;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializePaddingLeft()
        {
            return _paddingLeft != c_DefPadding;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializePaddingTop()
        {
            return _paddingTop != c_DefPadding;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializePaddingRight()
        {
            return _paddingRight != c_DefPadding;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializePaddingBottom()
        {
            return _paddingBottom != c_DefPadding;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeDirection()
        {
            return _direction != c_DefDirection;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeWritingMode()
        {
            return _writingMode != c_DefWritingMode;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeCalendar()
        {
            return _calendar != c_DefCalendar;
        }

        /// <summary>
        /// The numeral variant's default is an RdlInt instance, so this check follows the same
        /// pattern as the enum and size helpers.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeNumeralVariant()
        {
            return _numeralVariant != c_DefNumeralVariant;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeTextEffect()
        {
            return _textEffect != c_DefTextEffect;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeBackgroundHatchType()
        {
            return _backgroundHatchType != c_DefBackgroundHatchType;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeShadowColor()
        {
            return _shadowColor != c_DefShadowColor;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeShadowOffset()
        {
            return _shadowOffset != c_DefShadowOffset;
        }

        /// <summary>
        /// Resolves only the general border, with no side-specific border involved.
        /// </summary>
        internal BorderRec GetBorder(IScriptContext context)
        {
            return _border.GetBorder(context);
        }

        /// <summary>
        /// The general border is resolved once into def. That single result is then handed to each
        /// side's GetBorder, so all four sides see the same evaluation of _border. The sides are
        /// resolved in the same left, top, right, bottom order as the out parameters.
        /// </summary>
        internal void GetBorders(IScriptContext context, out BorderRec left, out BorderRec top, out BorderRec right, out BorderRec bottom)
        {
            var def = _border.GetBorder(context);
            left = _leftBorder.GetBorder(context, def);
            top = _topBorder.GetBorder(context, def);
            right = _rightBorder.GetBorder(context, def);
            bottom = _bottomBorder.GetBorder(context, def);
        }

        /// <summary>
        /// Every getter below follows one pattern. It passes this style, the raw field, the
        /// caller's context, _host, an integer that is different for each setting in this class,
        /// and a fallback. Format, like Language and NumeralLanguage, passes null as its fallback,
        /// in line with its null default.
        /// </summary>
        internal string GetFormat(IScriptContext context)
        {
            return RdlReportScriptEngine.GetString(this, _format, context, _host, 7, null);
        }
        /// <summary>
        /// The fallback is the plain value held inside c_DefFontFamily, not the RdlString wrapper
        /// itself.
        /// </summary>
        internal string GetFontFamily(IScriptContext context)
        {
            return
                RdlReportScriptEngine.GetString(this, _fontFamily, context, _host, 4, c_DefFontFamily.Value);
        }

        internal FontStyle GetFontStyle(IScriptContext context)
        {
            return
                RdlReportScriptEngine.GetEnum<FontStyle>(this, _fontStyle, context, _host, 3, c_DefFontStyle.Value);
        }

        internal TextDecoration GetTextDecoration(IScriptContext context)
        {
            return
                RdlReportScriptEngine.GetEnum<TextDecoration>(this, _textDecoration, context, _host, 8, c_DefTextDecoration.Value);
        }

        internal TextEffect GetTextEffect(IScriptContext context)
        {
            return
                RdlReportScriptEngine.GetEnum<TextEffect>(this, _textEffect, context, _host, 23, c_DefTextEffect.Value);
        }

        /// <summary>
        /// The evaluated ReportSize is converted with ToPoints and then narrowed to float, so the
        /// caller always receives a size in points whatever unit the setting was written in.
        /// </summary>
        internal float GetFontSize(IScriptContext context)
        {
            return (float)RdlReportScriptEngine.GetReportSize(this, _fontSize, context, _host, 5, c_DefFontSize.Value).ToPoints();
        }

        internal FontWeight GetFontWeight(IScriptContext context)
        {
            return
                RdlReportScriptEngine.GetEnum<FontWeight>(this, _fontWeight, context, _host, 6, c_DefFontWeight.Value);
        }

        /// <summary>
        /// Gathers six font settings into one FontRec. Each setting goes through its own getter and
        /// engine call using the same context, so they are evaluated independently of one another.
        /// </summary>
        internal FontRec GetFont(IScriptContext context)
        {
            return new FontRec
            {
                Family = GetFontFamily(context),
                Decoration = GetTextDecoration(context),
                Effect = GetTextEffect(context),
                Size = GetFontSize(context),
                Style = GetFontStyle(context),
                Weight = GetFontWeight(context)
            };
        }

        /// <summary>
        /// The fallback is the owner's default text color, read at call time.
        /// </summary>
        internal System.Drawing.Color GetColor(IScriptContext context)
        {
            return RdlReportScriptEngine.GetColor(this, _color, context, _host, 11, _owner.DefColor);
        }

        internal string GetLanguage(IScriptContext context)
        {
            return RdlReportScriptEngine.GetString(this, _language, context, _host, 19, null);
        }

        internal Calendar GetCalendar(IScriptContext context)
        {
            return RdlReportScriptEngine.GetEnum<Calendar>(this, _calendar, context, _host, 20, c_DefCalendar.Value);
        }

        internal string GetNumeralLanguage(IScriptContext context)
        {
            return RdlReportScriptEngine.GetString(this, _numeralLanguage, context, _host, 21, null);
        }

        internal int GetNumeralVariant(IScriptContext context)
        {
            return RdlReportScriptEngine.GetInt(this, _numeralVariant, context, _host, 22, c_DefNumeralVariant.Value);
        }

        /// <summary>
        /// Each side is evaluated on its own, with its own integer and the value of the shared
        /// zero-size padding default as fallback.
        /// </summary>
        internal PaddingRec GetPadding(IScriptContext context)
        {
            return new PaddingRec
            {
                Left = RdlReportScriptEngine.GetReportSize(this, _paddingLeft, context, _host, 12, c_DefPadding.Value),
                Top = RdlReportScriptEngine.GetReportSize(this, _paddingTop, context, _host, 13, c_DefPadding.Value),
                Right = RdlReportScriptEngine.GetReportSize(this, _paddingRight, context, _host, 14, c_DefPadding.Value),
                Bottom = RdlReportScriptEngine.GetReportSize(this, _paddingBottom, context, _host, 15, c_DefPadding.Value)
            };
        }

        /// <summary>
        /// Direction and WritingMode (two methods below) both fall back to the static defaults that
        /// Clear also uses.
        /// </summary>
        internal TextDirection GetTextDirection(IScriptContext context)
        {
            return RdlReportScriptEngine.GetEnum<TextDirection>(this, _direction, context, _host, 17, c_DefDirection.Value);
        }

        internal TextAlign GetTextAlign(IScriptContext context)
        {
            return RdlReportScriptEngine.GetEnum<TextAlign>(this, _textAlign, context, _host, 9, c_DefTextAlign.Value);
        }

        internal WritingMode GetWritingMode(IScriptContext context)
        {
            return RdlReportScriptEngine.GetEnum<WritingMode>(this, _writingMode, context, _host, 18, c_DefWritingMode.Value);
        }

        /// <summary>
        /// Unlike the other size getters, this one supplies no default. That matches the null that
        /// Clear stores in _lineHeight.
        /// </summary>
        internal ReportSize GetLineHeight(IScriptContext context)
        {
            return RdlReportScriptEngine.GetReportSize(this, _lineHeight, context, _host, 16, null);
        }

        internal VerticalAlign GetVerticalAlign(IScriptContext context)
        {
            return RdlReportScriptEngine.GetEnum<VerticalAlign>(this, _verticalAlign, context, _host, 10, c_DefVerticalAlign.Value);
        }

        /// <summary>
        /// Background color and gradient end color (next method) fall back to the owner's current
        /// defaults. The gradient type uses a static default.
        /// </summary>
        internal System.Drawing.Color GetBackgroundColor(IScriptContext context)
        {
            return RdlReportScriptEngine.GetColor(this, _backgroundColor, context, _host, 0, _owner.DefBackgroundColor);
        }

        internal System.Drawing.Color GetBackgroundGradientEndColor(IScriptContext context)
        {
            return RdlReportScriptEngine.GetColor(this, _backgroundGradientEndColor, context, _host, 2, _owner.DefBackgroundGradientEndColor);
        }

        internal BackgroundGradient GetBackgroundGradientType(IScriptContext context)
        {
            return RdlReportScriptEngine.GetEnum<BackgroundGradient>(this, _backgroundGradientType, context, _host, 1, c_DefBackgroundGradientType.Value);
        }

        internal BackgroundHatchType GetBackgroundHatchType(IScriptContext context)
        {
            return RdlReportScriptEngine.GetEnum<BackgroundHatchType>(this, _backgroundHatchType, context, _host, 24, c_DefBackgroundHatchType.Value);
        }

        /// <summary>
        /// The work is done entirely by the child BackgroundImage; only the context is passed along
        /// from here.
        /// </summary>
        internal BackgroundImageRec GetBackgroundImage(IScriptContext context)
        {
            return _backgroundImage.GetBackgroundImage(context);
        }

        /// <summary>
        /// Shadow color and offset fall back to the values of the static defaults.
        /// </summary>
        internal System.Drawing.Color GetShadowColor(IScriptContext context)
        {
            return RdlReportScriptEngine.GetColor(this, _shadowColor, context, _host, 25, c_DefShadowColor.Value);
        }

        internal ReportSize GetShadowOffset(IScriptContext context)
        {
            return RdlReportScriptEngine.GetReportSize(this, _shadowOffset, context, _host, 26, c_DefShadowOffset.Value);
        }

        /// <summary>
        /// Returns the host attached by SetHost, or null if none has been attached yet.
        /// </summary>
        internal StyleHostBase Host
        {
            get
            {
                return _host;
            }
        }

        #region properties for Border

        /// <summary>
        /// Reads the owner's default on every access instead of caching it, so it always reflects
        /// the owner's current value.
        /// </summary>
        internal RdlColor DefBorderColor
        {
            get { return _owner.DefBorderColor; }
        }

        #endregion

        /// <summary>
        /// Copies every setting from source into this style. This style keeps its own owner, host
        /// and child objects. The borders and the background image are updated through their own
        /// AssignFrom. The scalar fields take source's object references as they are, so afterwards
        /// both styles point at the same setting objects. A null source throws
        /// NullReferenceException at the first statement.
        /// </summary>
        public void AssignFrom(Style source)
        {
            _border.AssignFrom(source._border);
            _leftBorder.AssignFrom(source._leftBorder);
            _topBorder.AssignFrom(source._topBorder);
            _rightBorder.AssignFrom(source._rightBorder);
            _bottomBorder.AssignFrom(source._bottomBorder);
            _backgroundColor = source._backgroundColor;
            _backgroundGradientType = source._backgroundGradientType;
            _backgroundGradientEndColor = source._backgroundGradientEndColor;
            _backgroundImage.AssignFrom(source._backgroundImage);
            _fontStyle = source._fontStyle;
            _fontFamily = source._fontFamily;
            _fontSize = source._fontSize;
            _fontWeight = source._fontWeight;
            _format = source._format;
            _textDecoration = source._textDecoration;
            _textAlign = source._textAlign;
            _verticalAlign = source._verticalAlign;
            _color = source._color;
            _paddingLeft = source._paddingLeft;
            _paddingTop = source._paddingTop;
            _paddingRight = source._paddingRight;
            _paddingBottom = source._paddingBottom;
            _lineHeight = source._lineHeight;
            _direction = source._direction;
            _writingMode = source._writingMode;
            _language = source._language;
            _calendar = source._calendar;
            _numeralLanguage = source._numeralLanguage;
            _numeralVariant = source._numeralVariant;
            _textEffect = source._textEffect;
            _backgroundHatchType = source._backgroundHatchType;
            _shadowColor = source._shadowColor;
            _shadowOffset = source._shadowOffset;
        }

        /// <summary>
        /// Resets every setting to its default. The child objects are cleared in place rather than
        /// recreated, so objects already returned by the Border and BackgroundImage properties stay
        /// attached to this style. Owner-based defaults are read at this moment. _host is left as
        /// it is.
        /// </summary>
        public void Clear()
        {
            _border.Clear();
            _leftBorder.Clear();
            _topBorder.Clear();
            _rightBorder.Clear();
            _bottomBorder.Clear();
            _backgroundColor = _owner.DefBackgroundColor;
            _backgroundGradientType = c_DefBackgroundGradientType;
            _backgroundGradientEndColor = _owner.DefBackgroundGradientEndColor;
            _backgroundImage.Clear();
            _fontStyle = c_DefFontStyle;
            _fontFamily = c_DefFontFamily;
            _fontSize = c_DefFontSize;
            _fontWeight = c_DefFontWeight;
            // Format, LineHeight, Language and NumeralLanguage go back to null, which means "not
            // set". Both ShouldSerialize and their getters check for that value.
            _format = null;
            _textDecoration = c_DefTextDecoration;
            _textAlign = c_DefTextAlign;
            _verticalAlign = c_DefVerticalAlign;
            _color = _owner.DefColor;
            _paddingLeft = c_DefPadding;
            _paddingTop = c_DefPadding;
            _paddingBottom = c_DefPadding;
            _paddingRight = c_DefPadding;
            _lineHeight = null;
            _direction = c_DefDirection;
            _writingMode = c_DefWritingMode;
            _language = null;
            _calendar = c_DefCalendar;
            _numeralLanguage = null;
            _numeralVariant = c_DefNumeralVariant;
            _textEffect = c_DefTextEffect;
            _backgroundHatchType = c_DefBackgroundHatchType;
            _shadowColor = c_DefShadowColor;
            _shadowOffset = c_DefShadowOffset;
        }

        #region Public Properties

        public IStyleOwner Owner
        {
            get { return _owner; }
        }

        /// <summary>
        /// The five border properties are read-only. Callers change a border through the returned
        /// object instead of replacing it, so the parent link given in the constructor stays
        /// intact.
        /// </summary>
        public Border Border
        {
            get { return _border; }
        }

        public Border LeftBorder
        {
            get { return _leftBorder; }
        }

        public Border TopBorder
        {
            get { return _topBorder; }
        }

        public Border RightBorder
        {
            get { return _rightBorder; }
        }

        public Border BottomBorder
        {
            get { return _bottomBorder; }
        }

        /// <summary>
        /// Assigning null stores the owner's default instead of null. For example, after
        /// BackgroundColor = null, the field holds exactly the object the owner just returned.
        /// </summary>
        public RdlColor BackgroundColor
        {
            get { return _backgroundColor; }
            set { _backgroundColor = value ?? _owner.DefBackgroundColor; }
        }

        /// <summary>
        /// Same null rule as the properties above, but with a static default. Most of the following
        /// setters work the same way.
        /// </summary>
        public RdlEnum<BackgroundGradient> BackgroundGradientType
        {
            get { return _backgroundGradientType; }
            set { _backgroundGradientType = value ?? c_DefBackgroundGradientType; }
        }

        public RdlColor BackgroundGradientEndColor
        {
            get { return _backgroundGradientEndColor; }
            set { _backgroundGradientEndColor = value ?? _owner.DefBackgroundGradientEndColor; }
        }

        public BackgroundImage BackgroundImage
        {
            get { return _backgroundImage; }
        }

        public RdlEnum<FontStyle> FontStyle
        {
            get { return _fontStyle; }
            set { _fontStyle = value ?? c_DefFontStyle; }
        }

        public RdlString FontFamily
        {
            get { return _fontFamily; }
            set
            {
                _fontFamily = value ?? c_DefFontFamily;
            }
        }

        public RdlSize FontSize
        {
            get { return _fontSize; }
            set
            {
                _fontSize = value;
            }
        }

        public RdlEnum<FontWeight> FontWeight
        {
            get { return _fontWeight; }
            set { _fontWeight = value ?? c_DefFontWeight; }
        }

        /// <summary>
        /// Null is stored as given; it means no format, and GetFormat then has null as its
        /// fallback.
        /// </summary>
        public RdlString Format
        {
            get { return _format; }
            set { _format = value; }
        }

        public RdlEnum<TextDecoration> TextDecoration
        {
            get { return _textDecoration; }
            set { _textDecoration = value ?? c_DefTextDecoration; }
        }

        public RdlEnum<TextAlign> TextAlign
        {
            get { return _textAlign; }
            set { _textAlign = value ?? c_DefTextAlign; }
        }

        public RdlEnum<VerticalAlign> VerticalAlign
        {
            get { return _verticalAlign; }
            set { _verticalAlign = value ?? c_DefVerticalAlign; }
        }

        public RdlColor Color
        {
            get { return _color; }
            set { _color = value ?? _owner.DefColor; }
        }

        /// <summary>
        /// Each padding setter maps null back to c_DefPadding, so the four sides never have to be
        /// checked for null separately.
        /// </summary>
        public RdlSize PaddingLeft
        {
            get { return _paddingLeft; }
            set
            {
                _paddingLeft = value ?? c_DefPadding;
            }
        }

        public RdlSize PaddingTop
        {
            get { return _paddingTop; }
            set
            {
                _paddingTop = value ?? c_DefPadding;
            }
        }

        public RdlSize PaddingRight
        {
            get { return _paddingRight; }
            set
            {
                _paddingRight = value ?? c_DefPadding;
            }
        }

        public RdlSize PaddingBottom
        {
            get { return _paddingBottom; }
            set
            {
                _paddingBottom = value ?? c_DefPadding;
            }
        }

        /// <summary>
        /// Null is stored as given and means unset, a state that ShouldSerialize and GetLineHeight
        /// both expect.
        /// </summary>
        public RdlSize LineHeight
        {
            get { return _lineHeight; }
            set
            {
                _lineHeight = value;
            }
        }

        public RdlEnum<TextDirection> Direction
        {
            get { return _direction; }
            set { _direction = value ?? c_DefDirection; }
        }

        public RdlEnum<WritingMode> WritingMode
        {
            get { return _writingMode; }
            set { _writingMode = value ?? c_DefWritingMode; }
        }

        /// <summary>
        /// Null is stored as given, the same as for NumeralLanguage below. It means no language is
        /// set.
        /// </summary>
        public RdlString Language
        {
            get { return _language; }
            set
            {
                _language = value;
            }
        }

        public RdlEnum<Calendar> Calendar
        {
            get { return _calendar; }
            set { _calendar = value ?? c_DefCalendar; }
        }

        public RdlString NumeralLanguage
        {
            get { return _numeralLanguage; }
            set { _numeralLanguage = value; }
        }

        /// <summary>
        /// Null restores the shared numeral-variant default.
        /// </summary>
        public RdlInt NumeralVariant
        {
            get { return _numeralVariant; }
            set { _numeralVariant = value ?? c_DefNumeralVariant; }
        }

        public RdlEnum<TextEffect> TextEffect
        {
            get { return _textEffect; }
            set { _textEffect = value ?? c_DefTextEffect; }
        }

        public RdlEnum<BackgroundHatchType> BackgroundHatchType
        {
            get { return _backgroundHatchType; }
            set { _backgroundHatchType = value ?? c_DefBackgroundHatchType; }
        }

        public RdlColor ShadowColor
        {
            get { return _shadowColor; }
            set { _shadowColor = value ?? c_DefShadowColor; }
        }

        public RdlSize ShadowOffset
        {
            get { return _shadowOffset; }
            set
            {
                _shadowOffset = value ?? c_DefShadowOffset;
            }
        }

        #endregion Public Properties

        #region IScriptHostOwner Members

        /// <summary>
        /// Tells the scripting side which host type this style expects. It has to stay consistent
        /// with the cast in SetHost.
        /// </summary>
        Type IScriptHostOwner.HostType
        {
            get { return typeof(StyleHostBase); }
        }

        /// <summary>
        /// The cast throws InvalidCastException if a host of any other type is passed. A null host
        /// is stored as null.
        /// </summary>
        void IScriptHostOwner.SetHost(ExpressionHostBase host)
        {
            _host = (StyleHostBase)host;
        }

        /// <summary>
        /// Returns the six child objects that also take part in hosting, in a new array on each
        /// call. They are the same instances built in the constructor, so hosts reach the borders
        /// and background image that the getters use.
        /// </summary>
        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            return new IScriptHostOwner[] { _border, _leftBorder, _topBorder, _rightBorder, _bottomBorder, _backgroundImage };
        }

        #endregion
    }
}
