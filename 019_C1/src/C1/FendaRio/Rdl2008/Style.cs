/*
 * Holds the style settings of a report item (borders, background, font, text layout, padding,
 * language and shadow) as Rdl values, and resolves them into concrete values during rendering.
 * Each Get method passes ExpressionEvaluator the stored field, the render context, the script
 * host, a StylePropertyIndex and a fallback, and returns its result. Most defaults are static Def
 * fields, but background color, gradient end color and text color are read from the IStyleOwner.
 * Clear, the null-substituting setters and the ShouldSerialize checks all use the same defaults,
 * so a property left at its default is reported as not needing serialization. The script host
 * arrives through IScriptHostOwner.SetHost, and GetChildren exposes the five borders and the
 * background image as child host owners.
 */
namespace C1.FendaRio.Rdl2008
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using Scripting;
    using C1.FenleVel.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// The five Border objects and the BackgroundImage are created once in the constructor with
    /// this style as their parent. After that they are only reset or copied in place, never
    /// replaced, so references returned by the Border and BackgroundImage properties stay valid for
    /// the life of the style.
    /// </summary>
    [C1ClassSerialization(true)]
    public class Style : IScriptHostOwner
    {
        #region Default values
        /// <summary>
        /// Arial at 10 matches DefFontFamily and DefFontSize below, but it is a System.Drawing Font
        /// rather than an Rdl value.
        /// </summary>
        internal static readonly Font defaultFont = new Font("Arial", 10);
        /// <summary>
        /// Each Def field has three roles: Clear assigns it, setters substitute it for null, and
        /// the matching ShouldSerialize method compares against it. Changing one therefore changes
        /// all three behaviours together, and its Value is also the fallback handed to
        /// ExpressionEvaluator.
        /// </summary>
        private static readonly RdlEnum<BackgroundGradient> DefBackgroundGradientType = new RdlEnum<BackgroundGradient>(BackgroundGradient.Default);
        private static readonly RdlEnum<FontStyle> DefFontStyle = new RdlEnum<FontStyle>(FendaRio.Rdl2008.FontStyle.Default);
        private static readonly RdlString DefFontFamily = new RdlString("Arial");
        private static readonly RdlSize DefFontSize = new RdlSize(ReportSizeType.Point, 10);
        private static readonly RdlEnum<FontWeight> DefFontWeight = new RdlEnum<FontWeight>(FendaRio.Rdl2008.FontWeight.Default);
        private static readonly RdlEnum<TextDecoration> DefTextDecoration = new RdlEnum<TextDecoration>(FendaRio.Rdl2008.TextDecoration.Default);
        private static readonly RdlEnum<TextAlign> DefTextAlign = new RdlEnum<TextAlign>(FendaRio.Rdl2008.TextAlign.Default);
        private static readonly RdlEnum<VerticalAlign> DefVerticalAlign = new RdlEnum<VerticalAlign>(FendaRio.Rdl2008.VerticalAlign.Default);
        /// <summary>
        /// A single instance, 0 points, shared by all four padding sides in Clear, the setters,
        /// ShouldSerialize and GetPadding.
        /// </summary>
        private static readonly RdlSize DefPadding = new RdlSize(ReportSizeType.Point, 0);
        private static readonly RdlEnum<TextDirection> DefDirection = new RdlEnum<TextDirection>(TextDirection.Default);
        private static readonly RdlEnum<WritingMode> DefWritingMode = new RdlEnum<WritingMode>(FendaRio.Rdl2008.WritingMode.Default);
        private static readonly RdlEnum<Calendar> DefCalendar = new RdlEnum<Calendar>(FendaRio.Rdl2008.Calendar.Default);
        /// <summary>
        /// The default numeral variant is 1, and GetNumeralVariant passes it as the fallback.
        /// </summary>
        private static readonly RdlInt DefNumeralVariant = new RdlInt(1);
        private static readonly RdlEnum<TextEffect> DefTextEffect = new RdlEnum<TextEffect>(FendaRio.Rdl2008.TextEffect.Default);
        private static readonly RdlEnum<BackgroundHatchType> DefBackgroundHatchType = new RdlEnum<BackgroundHatchType>(FendaRio.Rdl2008.BackgroundHatchType.Default);
        /// <summary>
        /// The shadow color default is fixed here, whereas the other colors take their defaults
        /// from the owner.
        /// </summary>
        private static readonly RdlColor DefShadowColor = new RdlColor(System.Drawing.Color.FromArgb(0, 0, 127));
        private static readonly RdlSize DefShadowOffset = new RdlSize(ReportSizeType.Point, 0);
        #endregion


        /// <summary>
        /// Supplies the defaults for background color, gradient end color, text color and border
        /// color. It must be non-null, because Clear, several setters and several Get methods
        /// dereference it.
        /// </summary>
        [C1ParentReference] private IStyleOwner _owner;
        /// <summary>
        /// Holds the settings shared by all sides. GetSideBorderValues evaluates it once and hands
        /// the result to each of the four side borders below.
        /// </summary>
        [XmlElement("Border")][C1TypeSerialization(C1TypeSerializationEnum.Content)] private Border _border;
        [XmlElement("LeftBorder")][C1TypeSerialization(C1TypeSerializationEnum.Content)] private Border _leftBorder;
        [XmlElement("TopBorder")][C1TypeSerialization(C1TypeSerializationEnum.Content)] private Border _topBorder;
        [XmlElement("RightBorder")][C1TypeSerialization(C1TypeSerializationEnum.Content)] private Border _rightBorder;
        [XmlElement("BottomBorder")][C1TypeSerialization(C1TypeSerializationEnum.Content)] private Border _bottomBorder;
        [XmlElement("BackgroundColor")] private RdlColor _backgroundColor;
        [XmlElement("BackgroundGradientType")][System.ComponentModel.TypeConverter(typeof(RdlEnum<BackgroundGradient>.TypeConverter))] private RdlEnum<BackgroundGradient> _backgroundGradientType;
        [XmlElement("BackgroundGradientEndColor")] private RdlColor _backgroundGradientEndColor;
        [XmlElement("BackgroundImage")][C1TypeSerialization(C1TypeSerializationEnum.Content)] private BackgroundImage _backgroundImage;
        [XmlElement("FontStyle")][System.ComponentModel.TypeConverter(typeof(RdlEnum<FontStyle>.TypeConverter))] private RdlEnum<FontStyle> _fontStyle;
        [XmlElement("FontFamily")] private RdlString _fontFamily;
        [XmlElement("FontSize")] private RdlSize _fontSize;
        [XmlElement("FontWeight")][System.ComponentModel.TypeConverter(typeof(RdlEnum<FontWeight>.TypeConverter))] private RdlEnum<FontWeight> _fontWeight;
        /// <summary>
        /// _format, _language, _numeralLanguage and _lineHeight are the only fields whose default
        /// is null. Their setters store null as given, Clear sets them to null, and ShouldSerialize
        /// tests them for null or empty instead of comparing with a Def value.
        /// </summary>
        [XmlElement("Format")] private RdlString _format;
        [XmlElement("TextDecoration")][System.ComponentModel.TypeConverter(typeof(RdlEnum<TextDecoration>.TypeConverter))] private RdlEnum<TextDecoration> _textDecoration;
        [XmlElement("TextAlign")][System.ComponentModel.TypeConverter(typeof(RdlEnum<TextAlign>.TypeConverter))] private RdlEnum<TextAlign> _textAlign;
        [XmlElement("VerticalAlign")][System.ComponentModel.TypeConverter(typeof(RdlEnum<VerticalAlign>.TypeConverter))] private RdlEnum<VerticalAlign> _verticalAlign;
        [XmlElement("Color")] private RdlColor _color;
        [XmlElement("PaddingLeft")] private RdlSize _paddingLeft;
        [XmlElement("PaddingTop")] private RdlSize _paddingTop;
        [XmlElement("PaddingBottom")] private RdlSize _paddingBottom;
        [XmlElement("PaddingRight")] private RdlSize _paddingRight;
        [XmlElement("LineHeight")] private RdlSize _lineHeight;
        [XmlElement("Direction")][System.ComponentModel.TypeConverter(typeof(RdlEnum<TextDirection>.TypeConverter))] private RdlEnum<TextDirection> _direction;
        [XmlElement("WritingMode")][System.ComponentModel.TypeConverter(typeof(RdlEnum<WritingMode>.TypeConverter))] private RdlEnum<WritingMode> _writingMode;
        [XmlElement("Language")] private RdlString _language;
        [XmlElement("Calendar")][System.ComponentModel.TypeConverter(typeof(RdlEnum<Calendar>.TypeConverter))] private RdlEnum<Calendar> _calendar;
        [XmlElement("NumeralLanguage")] private RdlString _numeralLanguage;
        [XmlElement("NumeralVariant")] private RdlInt _numeralVariant;
        [XmlElement("TextEffect")][System.ComponentModel.TypeConverter(typeof(RdlEnum<TextEffect>.TypeConverter))] private RdlEnum<TextEffect> _textEffect;
        [XmlElement("BackgroundHatchType")][System.ComponentModel.TypeConverter(typeof(RdlEnum<BackgroundHatchType>.TypeConverter))] private RdlEnum<BackgroundHatchType> _backgroundHatchType;
        [XmlElement("ShadowColor")] private RdlColor _shadowColor;
        [XmlElement("ShadowOffset")] private RdlSize _shadowOffset;
        #region Construction
        /// <summary>
        /// Order matters here. _owner is set first because Clear reads owner defaults, and the
        /// nested Border and BackgroundImage objects must exist before Clear resets them. A null
        /// owner makes Clear throw NullReferenceException.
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
            Clear();
        }
        #endregion

        #region ShouldSerialize
        
        /// <summary>
        /// Returns true as soon as any property differs from its default. Because ||
        /// short-circuits, later checks are skipped once one holds. Borders and the background
        /// image decide through their own ShouldSerialize, and the four null-default fields are
        /// tested for presence only.
        /// </summary>
        internal bool ShouldSerialize()
        {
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
                || ShouldSerializeShadowOffset();
        }
        /// <summary>
        /// Each private check below compares one field with the default that Clear assigns to it;
        /// ShouldSerialize above combines them.
        /// </summary>
        private bool ShouldSerializeBorder()
        {
            return _border.ShouldSerialize();
        }
        private bool ShouldSerializeLeftBorder()
        {
            return _leftBorder.ShouldSerialize();
        }
        private bool ShouldSerializeTopBorder()
        {
            return _topBorder.ShouldSerialize();
        }
        private bool ShouldSerializeRightBorder()
        {
            return _rightBorder.ShouldSerialize();
        }
        private bool ShouldSerializeBottomBorder()
        {
            return _bottomBorder.ShouldSerialize();
        }
        private bool ShouldSerializeBackgroundImage()
        {
            return _backgroundImage.ShouldSerialize();
        }
        /// <summary>
        /// Compared with the owner's current default, so the same stored color can count as
        /// non-default under one owner and as default under another.
        /// </summary>
        private bool ShouldSerializeBackgroundColor()
        {
            return _backgroundColor != _owner.DefBackgroundColor;
        }
        private bool ShouldSerializeBackgroundGradientType()
        {
            return _backgroundGradientType != DefBackgroundGradientType;
        }
        private bool ShouldSerializeBackgroundGradientEndColor()
        {
            return _backgroundGradientEndColor != _owner.DefBackgroundGradientEndColor;
        }
        private bool ShouldSerializeFontStyle()
        {
            return _fontStyle != DefFontStyle;
        }
        private bool ShouldSerializeFontFamily()
        {
            // DefFontFamily is also what the FontFamily setter stores when given null.
            return _fontFamily != DefFontFamily;
        }
        private bool ShouldSerializeFontSize()
        {
            // _fontSize can hold null, because the FontSize setter does not substitute
            // DefFontSize; that null is compared here like any other value.
            return _fontSize != DefFontSize;
        }
        private bool ShouldSerializeFontWeight()
        {
            return _fontWeight != DefFontWeight;
        }
        private bool ShouldSerializeTextDecoration()
        {
            return _textDecoration != DefTextDecoration;
        }
        private bool ShouldSerializeTextAlign()
        {
            return _textAlign != DefTextAlign;
        }
        private bool ShouldSerializeVerticalAlign()
        {
            return _verticalAlign != DefVerticalAlign;
        }
        private bool ShouldSerializeColor()
        {
            return _color != _owner.DefColor;
        }
        /// <summary>
        /// All four padding checks compare against the same DefPadding instance.
        /// </summary>
        private bool ShouldSerializePaddingLeft()
        {
            return _paddingLeft != DefPadding;
        }
        private bool ShouldSerializePaddingTop()
        {
            return _paddingTop != DefPadding;
        }
        private bool ShouldSerializePaddingRight()
        {
            return _paddingRight != DefPadding;
        }
        private bool ShouldSerializePaddingBottom()
        {
            return _paddingBottom != DefPadding;
        }
        private bool ShouldSerializeDirection()
        {
            return _direction != DefDirection;
        }
        private bool ShouldSerializeWritingMode()
        {
            return _writingMode != DefWritingMode;
        }
        private bool ShouldSerializeCalendar()
        {
            return _calendar != DefCalendar;
        }
        private bool ShouldSerializeNumeralVariant()
        {
            return _numeralVariant != DefNumeralVariant;
        }
        private bool ShouldSerializeTextEffect()
        {
            return _textEffect != DefTextEffect;
        }
        private bool ShouldSerializeBackgroundHatchType()
        {
            return _backgroundHatchType != DefBackgroundHatchType;
        }
        private bool ShouldSerializeShadowColor()
        {
            // Compared with the fixed DefShadowColor, not with an owner default as the other
            // colors are.
            return _shadowColor != DefShadowColor;
        }
        private bool ShouldSerializeShadowOffset()
        {
            return _shadowOffset != DefShadowOffset;
        }
        #endregion

        #region API
        #region Border
        /// <summary>
        /// Evaluates only the shared Border; per-side settings are resolved separately by
        /// GetSideBorderValues.
        /// </summary>
        internal BorderValue GetBorderValues(RenderContext reportInfo)
        {
            return _border.GetBorderValues(reportInfo);
        }
        internal void GetSideBorderValues(
            RenderContext reportInfo,
            out BorderValue left,
            out BorderValue top,
            out BorderValue right,
            out BorderValue bottom)
        {
            // The shared border is evaluated once and its result passed to each side's evaluation,
            // rather than evaluating _border four times. All four out values are assigned on every
            // call.
            var common = _border.GetBorderValues(reportInfo);
            left = _leftBorder.GetSideBorderValues(reportInfo, common);
            top = _topBorder.GetSideBorderValues(reportInfo, common);
            right = _rightBorder.GetSideBorderValues(reportInfo, common);
            bottom = _bottomBorder.GetSideBorderValues(reportInfo, common);
        }
        #endregion

        #region Format
        /// <summary>
        /// The fallback is null rather than a Def value, since Format has no default.
        /// </summary>
        internal string GetFormat(RenderContext reportInfo)
        {
            return ExpressionEvaluator.GetString(this, _format, reportInfo, _host, StylePropertyIndex.Format, null);
        }
        #endregion

        #region Font
        internal string GetFontFamily(RenderContext reportInfo)
        {
            // DefFontFamily.Value, "Arial", is the fallback.
            return ExpressionEvaluator.GetString(this, _fontFamily, reportInfo, _host, StylePropertyIndex.FontFamily, DefFontFamily.Value);
        }
        internal FontStyle GetFontStyle(RenderContext reportInfo)
        {
            return ExpressionEvaluator.GetEnum<FontStyle>(this, _fontStyle, reportInfo, _host, StylePropertyIndex.FontStyle, DefFontStyle.Value);
        }
        internal TextDecoration GetTextDecoration(RenderContext reportInfo)
        {
            return ExpressionEvaluator.GetEnum<TextDecoration>(this, _textDecoration, reportInfo, _host, StylePropertyIndex.TextDecoration, DefTextDecoration.Value);
        }
        internal TextEffect GetTextEffect(RenderContext reportInfo)
        {
            return ExpressionEvaluator.GetEnum<TextEffect>(this, _textEffect, reportInfo, _host, StylePropertyIndex.TextEffect, DefTextEffect.Value);
        }
        internal float GetFontSizePoints(RenderContext reportInfo)
        {
            // The resolved size is converted to points and narrowed to float. With the default of
            // 10 points, this returns 10f.
            return (float)ExpressionEvaluator.GetSize(this, _fontSize, reportInfo, _host, StylePropertyIndex.FontSize, DefFontSize.Value).ToPoints();
        }
        internal FontWeight GetFontWeight(RenderContext reportInfo)
        {
            return ExpressionEvaluator.GetEnum<FontWeight>(this, _fontWeight, reportInfo, _host, StylePropertyIndex.FontWeight, DefFontWeight.Value);
        }
        internal FontInfo GetFontInfo(RenderContext reportInfo)
        {
            // Calls the six font getters in turn, and each evaluates its own property against the
            // same render context.
            return new FontInfo()
            {
                Family = GetFontFamily(reportInfo),
                Decoration = GetTextDecoration(reportInfo),
                Effect = GetTextEffect(reportInfo),
                Size = GetFontSizePoints(reportInfo),
                Style = GetFontStyle(reportInfo),
                Weight = GetFontWeight(reportInfo)
            };
        }
        #endregion

        #region Color
        internal System.Drawing.Color GetColor(RenderContext reportInfo)
        {
            // The owner's default RdlColor is cast to System.Drawing.Color for the fallback. It is
            // read on each call, so it tracks the owner's current default.
            return ExpressionEvaluator.GetColor(this, _color, reportInfo, _host, StylePropertyIndex.Color, (System.Drawing.Color)_owner.DefColor);
        }
        #endregion

        #region Language
        internal string GetLanguage(RenderContext reportInfo)
        {
            // The fallback is null, as it is for Format and NumeralLanguage.
            return ExpressionEvaluator.GetString(this, _language, reportInfo, _host, StylePropertyIndex.Language, null);
        }
        #endregion

        #region Calendar
        internal Calendar GetCalendar(RenderContext reportInfo)
        {
            return ExpressionEvaluator.GetEnum<Calendar>(this, _calendar, reportInfo, _host, StylePropertyIndex.Calendar, DefCalendar.Value);
        }
        #endregion

        #region NumeralLanguage
        internal string GetNumeralLanguage(RenderContext reportInfo)
        {
            return ExpressionEvaluator.GetString(this, _numeralLanguage, reportInfo, _host, StylePropertyIndex.NumeralLanguage, null);
        }
        #endregion

        #region NumeralVariant
        internal int GetNumeralVariant(RenderContext reportInfo)
        {
            // DefNumeralVariant.Value, 1, is the fallback.
            return ExpressionEvaluator.GetInt(this, _numeralVariant, reportInfo, _host, StylePropertyIndex.NumeralVariant, DefNumeralVariant.Value);
        }
        #endregion

        #region Padding
        internal PaddingValues GetPadding(RenderContext reportInfo)
        {
            // Each side is evaluated from its own field and property index, and all four share the
            // 0-point DefPadding fallback.
            return new PaddingValues()
            {
                Left = ExpressionEvaluator.GetSize(this, _paddingLeft, reportInfo, _host, StylePropertyIndex.PaddingLeft, DefPadding.Value),
                Top = ExpressionEvaluator.GetSize(this, _paddingTop, reportInfo, _host, StylePropertyIndex.PaddingTop, DefPadding.Value),
                Right = ExpressionEvaluator.GetSize(this, _paddingRight, reportInfo, _host, StylePropertyIndex.PaddingRight, DefPadding.Value),
                Bottom = ExpressionEvaluator.GetSize(this, _paddingBottom, reportInfo, _host, StylePropertyIndex.PaddingBottom, DefPadding.Value)
            };
        }
        #endregion

        #region Direction
        internal TextDirection GetDirection(RenderContext reportInfo)
        {
            return ExpressionEvaluator.GetEnum<TextDirection>(this, _direction, reportInfo, _host, StylePropertyIndex.Direction, DefDirection.Value);
        }
        #endregion

        #region TextAlign
        internal TextAlign GetTextAlign(RenderContext reportInfo)
        {
            return ExpressionEvaluator.GetEnum<TextAlign>(this, _textAlign, reportInfo, _host, StylePropertyIndex.TextAlign, DefTextAlign.Value);
        }
        #endregion

        #region WritingMode
        internal WritingMode GetWritingMode(RenderContext reportInfo)
        {
            return ExpressionEvaluator.GetEnum<WritingMode>(this, _writingMode, reportInfo, _host, StylePropertyIndex.WritingMode, DefWritingMode.Value);
        }
        #endregion

        #region LineHeight
        internal ReportSize GetLineHeight(RenderContext reportInfo)
        {
            // The fallback is null rather than a Def value, since LineHeight has no default.
            return ExpressionEvaluator.GetSize(this, _lineHeight, reportInfo, _host, StylePropertyIndex.LineHeight, null);
        }
        #endregion

        #region VerticalAlign
        internal VerticalAlign GetVerticalAlign(RenderContext reportInfo)
        {
            return ExpressionEvaluator.GetEnum<VerticalAlign>(this, _verticalAlign, reportInfo, _host, StylePropertyIndex.VerticalAlign, DefVerticalAlign.Value);
        }
        #endregion

        #region Background
        internal System.Drawing.Color GetBackgroundColor(RenderContext reportInfo)
        {
            // The fallback comes from the owner, matching the comparison in
            // ShouldSerializeBackgroundColor.
            return ExpressionEvaluator.GetColor(this, _backgroundColor, reportInfo, _host, StylePropertyIndex.BackgroundColor, (System.Drawing.Color)_owner.DefBackgroundColor);
        }
        internal System.Drawing.Color GetBackgroundGradientEndColor(RenderContext reportInfo)
        {
            return ExpressionEvaluator.GetColor(this, _backgroundGradientEndColor, reportInfo, _host, StylePropertyIndex.BackgroundGradientEndColor, (System.Drawing.Color)_owner.DefBackgroundGradientEndColor);
        }
        internal BackgroundGradient GetBackgroundGradientType(RenderContext reportInfo)
        {
            return ExpressionEvaluator.GetEnum<BackgroundGradient>(this, _backgroundGradientType, reportInfo, _host, StylePropertyIndex.BackgroundGradientType, DefBackgroundGradientType.Value);
        }
        internal BackgroundHatchType GetBackgroundHatchType(RenderContext reportInfo)
        {
            return ExpressionEvaluator.GetEnum<BackgroundHatchType>(this, _backgroundHatchType, reportInfo, _host, StylePropertyIndex.BackgroundHatchType, DefBackgroundHatchType.Value);
        }
        internal BackgroundImageValue GetBackgroundImage(RenderContext reportInfo)
        {
            // Delegates to the BackgroundImage object, which evaluates its own members.
            return _backgroundImage.GetImageValue(reportInfo);
        }
        #endregion

        #region Shadow
        internal System.Drawing.Color GetShadowColor(RenderContext reportInfo)
        {
            // The fallback is the fixed DefShadowColor; ShouldSerializeShadowColor compares
            // against the same value.
            return ExpressionEvaluator.GetColor(this, _shadowColor, reportInfo, _host, StylePropertyIndex.ShadowColor, DefShadowColor.Value);
        }
        internal ReportSize GetShadowOffset(RenderContext reportInfo)
        {
            return ExpressionEvaluator.GetSize(this, _shadowOffset, reportInfo, _host, StylePropertyIndex.ShadowOffset, DefShadowOffset.Value);
        }
        #endregion
        #endregion

        #region Expression
        /// <summary>
        /// Null until IScriptHostOwner.SetHost has run.
        /// </summary>
        internal StyleHostBase ScriptHost => _host;
        /// <summary>
        /// Read from the owner on each access rather than stored in this style.
        /// </summary>
        internal RdlColor BorderColor => _owner.DefBorderColor;
        #endregion

        #region Clone, Copy
        /// <summary>
        /// Copies all values of properties in the <see cref="Style"/> to the current <see cref="Style"/>.
        /// </summary>
        /// <param name="source"> An instance of <see cref="Style"/> that will be copied from.</param>
        public void AssignFrom(Style source)
        {
            // Nested objects are copied through their own AssignFrom, so they keep this style as
            // their parent. The remaining fields take the source's references, so both styles
            // share those Rdl instances afterwards. Nulls are copied as they are, bypassing the
            // setters' default substitution. _owner and _host are not copied, and a null source
            // throws NullReferenceException.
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
        public void Clear()
        {
            // Nested objects are reset in place, fields with a Def value get it back, and the four
            // null-default fields become null. Owner defaults are read at the time of the call, so
            // they reflect the owner as it is then.
            _border.Clear();
            _leftBorder.Clear();
            _topBorder.Clear();
            _rightBorder.Clear();
            _bottomBorder.Clear();
            _backgroundColor = _owner.DefBackgroundColor;
            _backgroundGradientType = DefBackgroundGradientType;
            _backgroundGradientEndColor = _owner.DefBackgroundGradientEndColor;
            _backgroundImage.Clear();
            _fontStyle = DefFontStyle;
            _fontFamily = DefFontFamily;
            _fontSize = DefFontSize;
            _fontWeight = DefFontWeight;
            _format = null;
            _textDecoration = DefTextDecoration;
            _textAlign = DefTextAlign;
            _verticalAlign = DefVerticalAlign;
            _color = _owner.DefColor;
            _paddingLeft = DefPadding;
            _paddingTop = DefPadding;
            _paddingBottom = DefPadding;
            _paddingRight = DefPadding;
            _lineHeight = null;
            _direction = DefDirection;
            _writingMode = DefWritingMode;
            _language = null;
            _calendar = DefCalendar;
            _numeralLanguage = null;
            _numeralVariant = DefNumeralVariant;
            _textEffect = DefTextEffect;
            _backgroundHatchType = DefBackgroundHatchType;
            _shadowColor = DefShadowColor;
            _shadowOffset = DefShadowOffset;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// The owner is fixed at construction; no member shown here reassigns _owner.
        /// </summary>
        public IStyleOwner Owner => _owner;
        public Border Border => _border;
        public Border LeftBorder => _leftBorder;
        public Border TopBorder => _topBorder;
        public Border RightBorder => _rightBorder;
        public Border BottomBorder => _bottomBorder;
        public RdlColor BackgroundColor
        {
            get => _backgroundColor;
            // Null is replaced by the owner's default, so setting BackgroundColor to null and
            // reading it back returns the owner's DefBackgroundColor, not null.
            set => _backgroundColor = value ?? _owner.DefBackgroundColor;
        }
        public RdlEnum<BackgroundGradient> BackgroundGradientType
        {
            get => _backgroundGradientType;
            // Setters written with ?? never store null, so ShouldSerialize can compare the stored
            // value with the default without a separate null check.
            set => _backgroundGradientType = value ?? DefBackgroundGradientType;
        }
        public RdlColor BackgroundGradientEndColor
        {
            get => _backgroundGradientEndColor;
            set => _backgroundGradientEndColor = value ?? _owner.DefBackgroundGradientEndColor;
        }
        public BackgroundImage BackgroundImage => _backgroundImage;
        public RdlEnum<FontStyle> FontStyle
        {
            get => _fontStyle;
            set => _fontStyle = value ?? DefFontStyle;
        }
        public RdlString FontFamily
        {
            get => _fontFamily;
            set => _fontFamily = value ?? DefFontFamily;
        }
        public RdlSize FontSize
        {
            get => _fontSize;
            // Unlike the other setters for defaulted fields, this one stores null as given.
            set => _fontSize = value;
        }
        public RdlEnum<FontWeight> FontWeight
        {
            get => _fontWeight;
            set => _fontWeight = value ?? DefFontWeight;
        }
        public RdlString Format
        {
            get => _format;
            // Null is accepted and means no format; Clear assigns it as well.
            set => _format = value;
        }
        public RdlEnum<TextDecoration> TextDecoration
        {
            get => _textDecoration;
            set => _textDecoration = value ?? DefTextDecoration;
        }
        public RdlEnum<TextAlign> TextAlign
        {
            get => _textAlign;
            set => _textAlign = value ?? DefTextAlign;
        }
        public RdlEnum<VerticalAlign> VerticalAlign
        {
            get => _verticalAlign;
            set => _verticalAlign = value ?? DefVerticalAlign;
        }
        public RdlColor Color
        {
            get => _color;
            set => _color = value ?? _owner.DefColor;
        }
        public RdlSize PaddingLeft
        {
            get => _paddingLeft;
            set => _paddingLeft = value ?? DefPadding;
        }
        public RdlSize PaddingTop
        {
            get => _paddingTop;
            set => _paddingTop = value ?? DefPadding;
        }
        public RdlSize PaddingRight
        {
            get => _paddingRight;
            set => _paddingRight = value ?? DefPadding;
        }
        public RdlSize PaddingBottom
        {
            get => _paddingBottom;
            set => _paddingBottom = value ?? DefPadding;
        }
        public RdlSize LineHeight
        {
            get => _lineHeight;
            // Null is accepted and means no line height, which is also what Clear assigns.
            set => _lineHeight = value;
        }
        public RdlEnum<TextDirection> Direction
        {
            get => _direction;
            set => _direction = value ?? DefDirection;
        }
        public RdlEnum<WritingMode> WritingMode
        {
            get => _writingMode;
            set => _writingMode = value ?? DefWritingMode;
        }
        public RdlString Language
        {
            get => _language;
            // Null is accepted here as for Format; ShouldSerialize treats null and empty alike.
            set => _language = value;
        }
        public RdlEnum<Calendar> Calendar
        {
            get => _calendar;
            set => _calendar = value ?? DefCalendar;
        }
        public RdlString NumeralLanguage
        {
            get => _numeralLanguage;
            set => _numeralLanguage = value;
        }
        public RdlInt NumeralVariant
        {
            get => _numeralVariant;
            // Null becomes DefNumeralVariant, so the stored variant is never null.
            set => _numeralVariant = value ?? DefNumeralVariant;
        }
        public RdlEnum<TextEffect> TextEffect
        {
            get => _textEffect;
            set => _textEffect = value ?? DefTextEffect;
        }
        public RdlEnum<BackgroundHatchType> BackgroundHatchType
        {
            get => _backgroundHatchType;
            set => _backgroundHatchType = value ?? DefBackgroundHatchType;
        }
        public RdlColor ShadowColor
        {
            get => _shadowColor;
            set => _shadowColor = value ?? DefShadowColor;
        }
        public RdlSize ShadowOffset
        {
            get => _shadowOffset;
            // Null becomes DefShadowOffset, which is 0 points.
            set => _shadowOffset = value ?? DefShadowOffset;
        }
        #endregion

        #region Script
        /// <summary>
        /// Tells the scripting side which host type this style expects; SetHost casts the host it
        /// receives to this same type.
        /// </summary>
        Type IScriptHostOwner.HostType => typeof(StyleHostBase);

        void IScriptHostOwner.SetHost(ExpressionHostBase host)
        {
            // A host that is not a StyleHostBase throws InvalidCastException, while null is stored
            // as null.
            _host = (StyleHostBase)host;
        }
        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            // Builds a new array on each call, listing the five borders and the background image
            // as the nested objects that also take script hosts.
            return new IScriptHostOwner[] { _border, _leftBorder, _topBorder, _rightBorder, _bottomBorder, _backgroundImage };
        }
        /// <summary>
        /// Passed as-is to every ExpressionEvaluator call in the Get methods, so it is still null
        /// in any Get call made before SetHost.
        /// </summary>
        private StyleHostBase _host;
        #endregion
    }
}
