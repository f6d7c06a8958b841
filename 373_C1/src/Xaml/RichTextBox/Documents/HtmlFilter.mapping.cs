/*
 * Defines the default stylesheet and the style mappings that translate between CSS properties in
 * an HTML element's computed style and style properties on text elements. Each StyleMapping pairs
 * one style property with one or more CSS properties, plus an Apply delegate used when reading
 * HTML and a Compute delegate used when writing it. ApplyComputedStyle finds mappings by CSS
 * property, and ComputeStyle finds them by style property. Factory methods build common shapes
 * such as direct copies, lengths, thicknesses and corner radii. Lengths become pixels through
 * ComputeLength, and values delivered as Func<T> are evaluated through Dispatch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Windows.Foundation;
using Windows.UI.Core;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.RichTextBox.Documents
{
    //
    // Implementation of private class and structs for mapping style for HtmlFilter.cs
    //
    public partial class HtmlFilter
    {
        #region Mapping

        /// <summary>
        /// A conversion-only style property with default "normal" that carries the CSS white-space
        /// value onto text elements. ProcessWhitespace reads it on runs, and
        /// ProcessWhitespaceCleanup then removes it from every element.
        /// </summary>
        internal static readonly StyleProperty WhitespaceProperty =
            new StyleProperty("normal", true);
        /// <summary>
        /// Marker set to true on runs that became empty during whitespace processing;
        /// ProcessWhitespaceCleanup deletes the children that carry it.
        /// </summary>
        private static readonly StyleProperty RemoveProperty =
            new StyleProperty(false, false);
        /// <summary>
        /// Baseline rules applied before any document styles. Its display values drive FindMapping,
        /// so a tag listed nowhere here and without its own display counts as inline. It also
        /// expresses presentational table and list attributes (border, frame, rules, type) as
        /// attribute selectors. It gives every "a" the link color and underline that Convert
        /// removes again for links without href.
        /// </summary>
        private static readonly CssStylesheet DefaultStylesheet =
            CssStylesheet.Parse((@"html, address,
            blockquote,
            body, dd, div,
            dl, dt, fieldset, form,
            frame, frameset,
            h1, h2, h3, h4,
            h5, h6, noframes,
            ol, p, ul, center,
            dir, hr, menu, pre   { display: block }
            head, meta, title,
            link, style, script { display: none }
            li              { display: list-item }
            table           { display: table }
            tr              { display: table-row }
            thead           { display: table-header-group }
            tbody           { display: table-row-group }
            tfoot           { display: table-footer-group }
            col             { display: table-column }
            colgroup        { display: table-column-group }
            td, th          { display: table-cell }
            th              { font-weight: bolder; text-align: center }
            caption         { text-align: center }
            h1              { font-size: 2em; margin-bottom: .67em }
            h2              { font-size: 1.5em; margin-bottom: .75em }
            h3              { font-size: 1.17em; margin-bottom: .83em }
            h4,
            blockquote, ul,
            fieldset, form,
            ol, dl, dir,
            menu            { margin-bottom: 1.12em }
            h5              { font-size: .83em; margin-bottom: 1.5em }
            h6              { font-size: .75em; margin-bottom: 1.67em }
            h1, h2, h3, h4,
            h5, h6, b,
            strong          { font-weight: bolder }
            blockquote      { margin-left: 40px; margin-right: 40px }
            i, cite, em,
            var, address    { font-style: italic }
            pre, tt, code,
            kbd, samp       { font-family: monospace }
            pre             { white-space: pre }
            button, textarea,
            input, select   { display: inline-block }
            big             { font-size: 1.17em }
            small, sub, sup { font-size: .83em }
            sub             { vertical-align: sub }
            sup             { vertical-align: super }
            s, strike, del  { text-decoration: line-through }
            hr              { border-top: 1px inset; -c1-editable: false }
            ol, ul, dir,
            menu, dd        { margin-left: 40px }
            ol              { list-style-type: decimal }
            ol ul, ul ol,
            ul ul, ol ol    { margin-top: 0; margin-bottom: 0 }
            u, ins          { text-decoration: underline }
            center          { text-align: center }
            b               { font-weight: bold }
            a               { color: blue; text-decoration: underline }

            td, th, tr      { vertical-align: inherit }
            tbody, thead, tfoot, table > tr { vertical-align: middle }

            ol[type=1], li[type=1] { list-style-type: decimal; }
            ol[type=a], li[type=a] { list-style-type: lower-alpha; }
            ol[type=A], li[type=A] { list-style-type: upper-alpha; }
            ol[type=i], li[type=i] { list-style-type: lower-roman; }
            ol[type=I], li[type=I] { list-style-type: upper-roman; }
            ul[type=disc], li[type=disc] { list-style-type: disc; }
            ul[type=circle], li[type=circle] { list-style-type: circle; }
            ul[type=square], li[type=square] { list-style-type: square; }

            table[border] > tr > td, table[border] > tr > th,
            table[border] > thead > tr > td, table[border] > thead > tr > th,
            table[border] > tbody > tr > td, table[border] > tbody > tr > th,
            table[border] > tfoot > tr > td, table[border] > tfoot > tr > th {
                border-width: 1px;
                border-style: solid;
            }

            table[border=0] > tr > td, table[border=0] > tr > th,
            table[border=0] > thead > tr > td, table[border=0] > thead > tr > th,
            table[border=0] > tbody > tr > td, table[border=0] > tbody > tr > th,
            table[border=0] > tfoot > tr > td, table[border=0] > tfoot > tr > th {
                border-width: 0px;
            }

            table[rules], table[frame],
            table[rules] > tr > td, 
            table[rules] > tr > th,
            table[rules] > thead > tr > td, 
            table[rules] > thead > tr > th,
            table[rules] > tbody > tr > td, 
            table[rules] > tbody > tr > th,
            table[rules] > tfoot > tr > td, 
            table[rules] > tfoot > tr > th { 
                border-color: black;
            }

            table[rules] { border-collapse: collapse; }

            table[frame=void] { border-style: hidden hidden hidden hidden; }
            table[frame=above] { border-style: solid hidden hidden hidden; }
            table[frame=below] { border-style: hidden hidden solid hidden; }
            table[frame=hsides] { border-style: solid hidden solid hidden; }
            table[frame=lhs] { border-style: hidden hidden hidden solid; }
            table[frame=rhs] { border-style: hidden solid hidden hidden; }
            table[frame=vsides] { border-style: hidden solid hidden solid; }
            table[frame=box],
            table[frame=border] { border-style: solid solid solid solid; }

            table[rules=groups] > thead, 
            table[rules=groups] > tbody, 
            table[rules=groups] > tfoot {
                border-style: solid;
                border-width: 1px;
            }

            table[rules=rows] > tr, 
            table[rules=rows] > thead > tr,
            table[rules=rows] > tbody > tr, 
            table[rules=rows] > tfoot > tr {
                border-style: solid hidden;
                border-width: 1px 0px;
            }

            table[rules=cols] > tr > td, table[rules=cols] > tr > th,
            table[rules=cols] > thead > tr > td, table[rules=cols] > thead > tr > th,
            table[rules=cols] > tbody > tr > td, table[rules=cols] > tbody > tr > th,
            table[rules=cols] > tfoot > tr > td, table[rules=cols] > tfoot > tr > th {
                border-style: none solid;
                border-width: 0px 1px;
            }

            table[rules=all] > tr > td, table[rules=all] > tr > th,
            table[rules=all] > thead > tr > td, table[rules=all] > thead > tr > th,
            table[rules=all] > tbody > tr > td, table[rules=all] > tbody > tr > th,
            table[rules=all] > tfoot > tr > td, table[rules=all] > tfoot > tr > th {
                border-style: solid;
                border-width: 1px;
            }"));

        /// <summary>
        /// Immutable record for one element mapping. ConvertFromHtml returns the finished text
        /// element, converting children where the type holds any. ConvertToHtml returns an HTML
        /// element without children, which Convert then fills.
        /// </summary>
        private class ElementMapping
        {
            public string HtmlTag { get; private set; }
            public string Display { get; private set; }
            public Type TextElementType { get; private set; }
            public Func<C1HtmlElement, C1TextElement> ConvertFromHtml { get; private set; }
            public Func<C1TextElement, C1HtmlElement> ConvertToHtml { get; private set; }

            public ElementMapping(string htmlTag, string display, Type elementType, Func<C1HtmlElement, C1TextElement> convertFromHtml, Func<C1TextElement, C1HtmlElement> convertToHtml)
            {
                HtmlTag = htmlTag;
                Display = display;
                TextElementType = elementType;
                ConvertToHtml = convertToHtml;
                ConvertFromHtml = convertFromHtml;
            }
        }

        /// <summary>
        /// Built once by InitializeStyleMappings. No CSS property appears in two entries, so a
        /// lookup by CSS property has one answer. CSS properties without an entry, such as the
        /// border styles, are read only inside other mappings' Apply delegates.
        /// </summary>
        private List<StyleMapping> _styleMappings;


        private void InitializeStyleMappings()
        {
            var mappings = new List<StyleMapping>();

            #region Identity

            // Identity mappings copy a value unchanged in both directions when its type fits.
            mappings.Add(Identity<FontFamily>(C1TextElement.FontFamilyProperty,
                                           CssProperty.FontFamily));
            mappings.Add(Identity<FontStyle>(C1TextElement.FontStyleProperty,
                                           CssProperty.FontStyle));


            // Relative weights need the element's current weight, so Apply is custom while export
            // copies the weight unchanged.
            mappings.Add(Mapping(C1TextElement.FontWeightProperty, CssProperty.FontWeight, ApplyFontWeight));
            // Font size has its own Apply rules and is exported as pixels.
            mappings.Add(AbsoluteLengthMapping(C1TextElement.FontSizeProperty, CssProperty.FontSize, ApplyFontSize));

            mappings.Add(Identity<C1TextDecorationCollection>(C1TextElement.TextDecorationsProperty,
                                            CssProperty.TextDecoration));
            mappings.Add(Identity<Brush>(C1TextElement.ForegroundProperty,
                                           CssProperty.Color));
            // One style property fed by two CSS properties. ApplyBackground prefers an image over
            // a color, and ComputeBackground writes whichever of the two the brush represents.
            mappings.Add(new StyleMapping(C1TextElement.BackgroundProperty,
                                           new[]
                                           {
                                               CssProperty.BackgroundColor,
                                               CssProperty.BackgroundImage
                                           },
                                           ApplyBackground,
                                           ComputeBackground));
            // Identity applies each of the four colors in turn onto the single brush, so the last
            // one present wins. Example: with border-left-color red and border-bottom-color blue,
            // the brush ends up blue. Export writes the same brush to all four sides.
            mappings.Add(Identity<Brush>(C1TextElement.BorderBrushProperty,
                                          CssProperty.BorderLeftColor,
                                          CssProperty.BorderTopColor,
                                          CssProperty.BorderRightColor,
                                          CssProperty.BorderBottomColor));
            mappings.Add(ThicknessMap(C1TextElement.MarginProperty, CssProperty.MarginLeft, CssProperty.MarginTop,
                                               CssProperty.MarginRight, CssProperty.MarginBottom));
            mappings.Add(ThicknessMap(C1TextElement.PaddingProperty, CssProperty.PaddingLeft, CssProperty.PaddingTop,
                                               CssProperty.PaddingRight, CssProperty.PaddingBottom));
            // The widths are combined with the border style properties, which have no mapping of
            // their own.
            mappings.Add(new StyleMapping(C1TextElement.BorderThicknessProperty,
                                           new[]
                                           {
                                               CssProperty.BorderLeftWidth,
                                               CssProperty.BorderTopWidth,
                                               CssProperty.BorderRightWidth,
                                               CssProperty.BorderBottomWidth
                                           },
                                           ApplyBorderThickness,
                                           ComputeBorderThickness));
            mappings.Add(CornerRadiusMap());
            mappings.Add(Identity<CoreCursor>(C1TextElement.CursorProperty,
                                           CssProperty.Cursor));
            mappings.Add(Identity<C1VerticalAlignment>(C1TextElement.VerticalAlignmentProperty,
                                                CssProperty.VerticalAlign));
            mappings.Add(Mapping(C1TextElement.LineHeightProperty, CssProperty.LineHeight, ApplyLineHeight));
            // Both visibility and display feed one property, and display none takes precedence.
            mappings.Add(new StyleMapping(C1TextElement.VisibilityProperty,
                                           new[]
                                           {
                                               CssProperty.Visibility,
                                               CssProperty.Display
                                           },
                                           ApplyVisibility,
                                           ComputeVisibility));

            mappings.Add(Identity<C1TextAlignment>(C1Block.TextAlignmentProperty,
                                             CssProperty.TextAlign));
            mappings.Add(AbsoluteLengthMapping(C1Block.TextIndentProperty, CssProperty.TextIndent, ApplyTextIndent));


            mappings.Add(Identity<TextMarkerStyle>(C1List.MarkerStyleProperty,
                                            CssProperty.ListStyleType));
            mappings.Add(new StyleMapping(C1List.MarkerImageProperty,
                                          new[]
                                          {
                                               CssProperty.ListStyleImage
                                          },
                                           ApplyMarkerImage,
                                           ComputeMarkerImage));
            mappings.Add(new StyleMapping(C1Table.BorderSpacingProperty,
                                          new[]
                                          {
                                               CssProperty.BorderSpacing
                                          },
                                           ApplyBorderSpacing,
                                           ComputeBorderSpacing));
            mappings.Add(Identity<bool>(C1Table.BorderCollapseProperty,
                                         CssProperty.BorderCollapse));

            // Feeds WhitespaceProperty, so runs know their white-space mode during whitespace
            // processing.
            mappings.Add(Identity<string>(WhitespaceProperty,
                                           CssProperty.Whitespace));
            mappings.Add(LengthMapping(C1TextElement.WidthProperty, CssProperty.Width));

            mappings.Add(LengthMapping(C1TextElement.HeightProperty, CssProperty.Height));

            // Through this entry, the default stylesheet's "-c1-editable: false" on hr makes those
            // elements non-editable.
            mappings.Add(Identity<bool>(C1TextElement.IsEditableProperty, CssProperty.C1Editable));

            mappings.Add(Identity<PageBreak>(C1Block.PageBreakBeforeProperty, CssProperty.PageBreakBefore));
            mappings.Add(Identity<PageBreak>(C1Block.PageBreakAfterProperty, CssProperty.PageBreakAfter));
            mappings.Add(LengthMapping(C1TextElement.MaxWidthProperty, CssProperty.MaxWidth));
            mappings.Add(LengthMapping(C1TextElement.MaxHeightProperty, CssProperty.MaxHeight));
            mappings.Add(LengthMapping(C1TextElement.MinWidthProperty, CssProperty.MinWidth));
            mappings.Add(LengthMapping(C1TextElement.MinHeightProperty, CssProperty.MinHeight));
            mappings.Add(Identity<C1Clear>(C1TextElement.ClearProperty, CssProperty.Clear));
            #endregion

            _styleMappings = mappings;
        }

        /// <summary>
        /// A linear scan that returns the first mapping listing the property, or null.
        /// ApplyComputedStyle skips CSS properties without a mapping.
        /// </summary>
        internal StyleMapping FindMapping(CssProperty property)
        {
            foreach (var mapping in _styleMappings)
            {
                foreach (var cssProperty in mapping.CssProperties)
                {
                    if (cssProperty == property)
                        return mapping;
                }
            }
            return null;
        }

        /// <summary>
        /// Apply runs once per computed CSS key. A mapping listing four CSS properties, such as
        /// margins, can therefore run up to four times, and each run reads all of its properties.
        /// </summary>
        internal void ApplyComputedStyle(C1HtmlElement htmlElement, C1TextElement element)
        {
            foreach (var kv in htmlElement.ComputedStyle)
            {
                var mapping = FindMapping(kv.Key);
                if (mapping != null)
                    mapping.Apply(htmlElement, element);
            }
        }

        /// <summary>
        /// Only properties set locally in the element's Style are exported. For each one, the first
        /// mapping with that style property writes its CSS into the HTML element's computed style.
        /// </summary>
        internal void ComputeStyle(C1TextElement element, C1HtmlElement htmlElement)
        {
            foreach (var kv in element.Style)
            {
                var mapping = _styleMappings.FirstOrDefault(m => m.StyleProperty == kv.Key);
                if (mapping != null)
                    mapping.Compute(element, htmlElement);
            }
        }

        /// <summary>
        /// A custom Apply paired with a direct-copy Compute.
        /// </summary>
        private static StyleMapping Mapping(StyleProperty styleProperty, CssProperty cssProperty, Action<C1HtmlElement, C1TextElement> apply)
        {
            return new StyleMapping(styleProperty, new[] { cssProperty }, apply, IdentityCompute(styleProperty, cssProperty));
        }

        /// <summary>
        /// Export wraps a plain double as a pixel length and copies anything else unchanged.
        /// Example: a font size of 16.0 becomes 16px.
        /// </summary>
        private static StyleMapping AbsoluteLengthMapping(StyleProperty styleProperty, CssProperty cssProperty, Action<C1HtmlElement, C1TextElement> apply)
        {
            return new StyleMapping(styleProperty, new[] { cssProperty }, apply,
                (el, hEl) =>
                {
                    object value;
                    if (el.Style.TryGetValue(styleProperty, out value))
                    {
                        if (value is double)
                            value = new C1CssLength((double)value, C1CssUnit.Px);
                        hEl.ComputedStyle[cssProperty] = value;
                    }
                });
        }

        /// <summary>
        /// Apply visits the listed CSS properties in order and copies each value that is present
        /// onto the same style property.
        /// </summary>
        private StyleMapping Identity<T>(StyleProperty styleProperty, params CssProperty[] cssProperties)
        {
            return new StyleMapping(styleProperty, cssProperties,
                                    (hEl, el) =>
                                    {
                                        foreach (var cssProperty in cssProperties)
                                        {
                                            object value;
                                            if (hEl.TryGetStyleValue(cssProperty, out value))
                                            {
                                                // A null value is set only for reference types, and
                                                // a value of a compatible type is cast and set. A
                                                // Func<T> is evaluated through Dispatch, and any
                                                // other value is ignored.
                                                if (value == null &&
                                                      !typeof(T).GetTypeInfo().IsValueType ||
                                                      (value != null && Extensions.IsValidChild(typeof(T), value.GetType())))
                                                    el.InternalSetValue(styleProperty, (T)value);
                                                else if (value is Func<T>)
                                                    Dispatch<T>(el, styleProperty, value);
                                            }
                                        }
                                    },
                              IdentityCompute(styleProperty, cssProperties));
        }

        /// <summary>
        /// Writes the style value unchanged to every listed CSS property.
        /// </summary>
        private static Action<C1TextElement, C1HtmlElement> IdentityCompute(StyleProperty styleProperty, params CssProperty[] cssProperties)
        {
            return (el, hEl) =>
            {
                object value;
                if (el.Style.TryGetValue(styleProperty, out value))
                {
                    foreach (var cssProperty in cssProperties)
                    {
                        hEl.ComputedStyle[cssProperty] = value;
                    }
                }
            };
        }

        /// <summary>
        /// Inbound, a percent stays a percent and every other unit becomes whole pixels; example:
        /// width 2em on a 16px font gives 32px. Values that are not lengths, such as "auto", leave
        /// the property unset. Outbound, only pixel and percent lengths are written, so an auto
        /// length writes nothing.
        /// </summary>
        private static StyleMapping LengthMapping(StyleProperty styleProperty, CssProperty cssProperty)
        {
            return new StyleMapping(styleProperty, new[] { cssProperty },
                                    (hEl, el) =>
                                    {
                                        object value;
                                        if (hEl.TryGetStyleValue(cssProperty, out value) && value is C1CssLength)
                                        {
                                            var length = (C1CssLength)value;
                                            el.InternalSetValue(styleProperty,
                                                            length.Unit == C1CssUnit.Percent
                                                                ? new C1Length(length.Value, C1LengthUnitType.Percent)
                                                                : new C1Length(ComputeLength(el, length)));
                                        }
                                    },
                                    (el, hEl) =>
                                    {
                                        object value;
                                        if (el.Style.TryGetValue(styleProperty, out value) && value is C1Length)
                                        {
                                            var length = (C1Length)value;
                                            switch (length.UnitType)
                                            {
                                                case C1LengthUnitType.Pixel:
                                                    hEl.ComputedStyle[cssProperty] = new C1CssLength(length.Value, C1CssUnit.Px);
                                                    break;
                                                case C1LengthUnitType.Percent:
                                                    hEl.ComputedStyle[cssProperty] = new C1CssLength(length.Value, C1CssUnit.Percent);
                                                    break;
                                            }
                                        }
                                    });
        }

        /// <summary>
        /// Sides missing from the computed style are 0, because a new Thickness starts at zero.
        /// Export happens only when the thickness is set locally, and it then writes all four sides
        /// in pixels.
        /// </summary>
        private static StyleMapping ThicknessMap(StyleProperty prop, CssProperty left, CssProperty top, CssProperty right, CssProperty bottom)
        {
            return new StyleMapping(prop, new[] { left, top, right, bottom },
                                (hEl, el) =>
                                {
                                    var thickness = GetThickness(hEl, el, left, top, right, bottom);
                                    el.InternalSetValue(prop, thickness);
                                },
                                (el, hEl) =>
                                {
                                    if (!el.Style.ContainsKey(prop))
                                        return;
                                    var thickness = el.GetValue<Thickness>(prop);
                                    SetThickness(thickness, hEl, left, top, right, bottom);
                                });
        }

        private static void SetThickness(Thickness thickness, C1HtmlElement hEl, CssProperty left, CssProperty top, CssProperty right, CssProperty bottom)
        {
            hEl.ComputedStyle[left] = new C1CssLength(thickness.Left, C1CssUnit.Px);
            hEl.ComputedStyle[top] = new C1CssLength(thickness.Top, C1CssUnit.Px);
            hEl.ComputedStyle[right] = new C1CssLength(thickness.Right, C1CssUnit.Px);
            hEl.ComputedStyle[bottom] = new C1CssLength(thickness.Bottom, C1CssUnit.Px);
        }

        /// <summary>
        /// Each side goes through ComputeLength separately, so it is rounded to whole pixels; a
        /// side whose value is not a length stays 0.
        /// </summary>
        private static Thickness GetThickness(C1HtmlElement hEl, C1TextElement el, CssProperty left, CssProperty top, CssProperty right, CssProperty bottom)
        {
            var thickness = new Thickness();
            object value;
            if (hEl.TryGetStyleValue(left, out value) && value is C1CssLength)
                thickness.Left = ComputeLength(el, (C1CssLength)value);
            if (hEl.TryGetStyleValue(top, out value) && value is C1CssLength)
                thickness.Top = ComputeLength(el, (C1CssLength)value);
            if (hEl.TryGetStyleValue(right, out value) && value is C1CssLength)
                thickness.Right = ComputeLength(el, (C1CssLength)value);
            if (hEl.TryGetStyleValue(bottom, out value) && value is C1CssLength)
                thickness.Bottom = ComputeLength(el, (C1CssLength)value);
            return thickness;
        }

        /// <summary>
        /// Same pattern as ThicknessMap, applied to the four corner radii.
        /// </summary>
        private static StyleMapping CornerRadiusMap()
        {
            var bottomLeft = CssProperty.BorderBottomLeftRadius;
            var topLeft = CssProperty.BorderTopLeftRadius;
            var topRight = CssProperty.BorderTopRightRadius;
            var bottomRight = CssProperty.BorderBottomRightRadius;

            return new StyleMapping(C1TextElement.CornerRadiusProperty, new[] { bottomLeft, topLeft, topRight, bottomRight },
                                (hEl, el) =>
                                {
                                    var thickness = new CornerRadius();
                                    object value;
                                    if (hEl.TryGetStyleValue(bottomLeft, out value) && value is C1CssLength)
                                        thickness.BottomLeft = ComputeLength(el, (C1CssLength)value);
                                    if (hEl.TryGetStyleValue(topLeft, out value) && value is C1CssLength)
                                        thickness.TopLeft = ComputeLength(el, (C1CssLength)value);
                                    if (hEl.TryGetStyleValue(topRight, out value) && value is C1CssLength)
                                        thickness.TopRight = ComputeLength(el, (C1CssLength)value);
                                    if (hEl.TryGetStyleValue(bottomRight, out value) && value is C1CssLength)
                                        thickness.BottomRight = ComputeLength(el, (C1CssLength)value);
                                    el.InternalSetValue(C1TextElement.CornerRadiusProperty, thickness);
                                },
                                (el, hEl) =>
                                {
                                    if (!el.Style.ContainsKey(C1TextElement.CornerRadiusProperty))
                                        return;
                                    var thickness = el.CornerRadius;
                                    hEl.ComputedStyle[bottomLeft] = new C1CssLength(thickness.BottomLeft, C1CssUnit.Px);
                                    hEl.ComputedStyle[topLeft] = new C1CssLength(thickness.TopLeft, C1CssUnit.Px);
                                    hEl.ComputedStyle[topRight] = new C1CssLength(thickness.TopRight, C1CssUnit.Px);
                                    hEl.ComputedStyle[bottomRight] = new C1CssLength(thickness.BottomRight, C1CssUnit.Px);
                                });
        }

        /// <summary>
        /// A side keeps its width only when its border style is present and is neither none nor
        /// hidden; border-width: 2px without a style gives no border. Without border-left-color,
        /// the brush comes from the CSS color. With neither, the brush is set from the element's
        /// Foreground when the action runs.
        /// </summary>
        private void ApplyBorderThickness(C1HtmlElement hEl, C1TextElement el)
        {
            object value;
            var thickness = GetThickness(hEl, el,
                                        CssProperty.BorderLeftWidth,
                                        CssProperty.BorderTopWidth,
                                        CssProperty.BorderRightWidth,
                                        CssProperty.BorderBottomWidth);
            Func<CssProperty, bool> isHidden = p => !hEl.TryGetStyleValue(p, out value) || "none".Equals(value) || "hidden".Equals(value);
            if (isHidden(CssProperty.BorderLeftStyle)) thickness.Left = 0;
            if (isHidden(CssProperty.BorderTopStyle)) thickness.Top = 0;
            if (isHidden(CssProperty.BorderRightStyle)) thickness.Right = 0;
            if (isHidden(CssProperty.BorderBottomStyle)) thickness.Bottom = 0;
            el.InternalSetValue(C1TextElement.BorderThicknessProperty, thickness);
            if (!hEl.TryGetStyleValue(CssProperty.BorderLeftColor, out value))
                if (hEl.TryGetStyleValue(CssProperty.Color, out value))
                    Dispatch<Brush>(el, C1TextElement.BorderBrushProperty, value);
                else Dispatch(() => el.InternalSetValue(C1TextElement.BorderBrushProperty, el.Foreground));
        }

        /// <summary>
        /// Called only when the element has its own BorderThickness. It writes all four widths and
        /// forces a solid style on every side, because ApplyBorderThickness would zero any side
        /// without a style.
        /// </summary>
        private static void ComputeBorderThickness(C1TextElement element, C1HtmlElement htmlElement)
        {
            SetThickness(element.BorderThickness, htmlElement,
                         CssProperty.BorderLeftWidth,
                         CssProperty.BorderTopWidth,
                         CssProperty.BorderRightWidth,
                         CssProperty.BorderBottomWidth);

            htmlElement.ComputedStyle[CssProperty.BorderLeftStyle] =
                htmlElement.ComputedStyle[CssProperty.BorderTopStyle] =
                htmlElement.ComputedStyle[CssProperty.BorderRightStyle] =
                htmlElement.ComputedStyle[CssProperty.BorderBottomStyle] = "solid";
        }

        /// <summary>
        /// lighter and bolder are resolved against the element's current weight. Values that are
        /// still not a FontWeight after that are ignored.
        /// </summary>
        private static void ApplyFontWeight(C1HtmlElement htmlElement, C1TextElement element)
        {
            object value;
            if (htmlElement.TryGetStyleValue(CssProperty.FontWeight, out value))
            {
                if ("lighter".Equals(value))
                    value = TextHelper.Lighter(element.FontWeight);
                else if ("bolder".Equals(value))
                    value = TextHelper.Bolder(element.FontWeight);
                if (value is FontWeight)
                    element.InternalSetValue(C1TextElement.FontWeightProperty, (FontWeight)value);
            }
        }

        /// <summary>
        /// smaller and larger step 2 pixels from the current size. A percent scales the current
        /// size, and other units are converted without rounding so fractional sizes survive.
        /// Example: on a 16px font, 150% or 1.5em gives 24, and .83em gives 13.28.
        /// </summary>
        private static void ApplyFontSize(C1HtmlElement htmlElement, C1TextElement element)
        {
            object value;
            if (htmlElement.TryGetStyleValue(CssProperty.FontSize, out value))
            {
                if ("smaller".Equals(value))
                    value = element.FontSize - 2;
                else if ("larger".Equals(value))
                    value = element.FontSize + 2;
                else if (value is C1CssLength)
                {
                    var length = (C1CssLength)value;
                    value = length.Unit == C1CssUnit.Percent
                                ? element.FontSize * (length.Value / 100)
                                : ComputeLengthUnrounded(element, length);
                }
                if (value is double)
                    element.InternalSetValue(C1TextElement.FontSizeProperty, (double)value);
            }
        }

        /// <summary>
        /// The indent is rounded to whole pixels.
        /// </summary>
        private static void ApplyTextIndent(C1HtmlElement htmlElement, C1TextElement element)
        {
            object value;
            if (htmlElement.TryGetStyleValue(CssProperty.TextIndent, out value) && value is C1CssLength)
                element.InternalSetValue(C1Block.TextIndentProperty, ComputeLength(element, (C1CssLength)value));
        }

        /// <summary>
        /// An image URL is resolved against the document's base URI; if it cannot be made absolute,
        /// the method returns without setting any background, including the color. Otherwise the
        /// image brush is set at once. If the image later fails, the brush is replaced with the
        /// color, provided the element still uses that brush. Without an image, the color goes
        /// through Dispatch&lt;Brush&gt;, which clears Background when the color is missing or is
        /// not a brush factory.
        /// </summary>
        private void ApplyBackground(C1HtmlElement htmlElement, C1TextElement element)
        {
            object backgroundColor = null;
            object value;
            if (htmlElement.TryGetStyleValue(CssProperty.BackgroundColor, out value))
                backgroundColor = value;
            if (htmlElement.TryGetStyleValue(CssProperty.BackgroundImage, out value) && value is Uri)
            {
                try
                {
                    var uri = ResolveUri(htmlElement, (Uri)value);
                    Uri absoluteUri;
                    if (!Uri.TryCreate(htmlElement.Document.BaseUri, uri, out absoluteUri))
                        return;
                    var bmp = new BitmapImage(absoluteUri);

                    var brush = new ImageBrush { ImageSource = bmp };
                    EventHandler<ExceptionRoutedEventArgs> failed = (a, b) =>
                    {
                        if (element.Background == brush)
                        {
                            if (backgroundColor is Func<Brush>)
                                backgroundColor = ((Func<Brush>)backgroundColor)();
                            element.Background = (Brush)backgroundColor;
                        }
                    };
                    brush.ImageFailed += (sender, e) => failed(sender, e);
                    element.InternalSetValue(C1TextElement.BackgroundProperty, brush);
                }
                catch (NotSupportedException)
                {
                    // skip invalid URI
                }
            }
            else Dispatch<Brush>(element, C1TextElement.BackgroundProperty, backgroundColor);
        }

        /// <summary>
        /// Only solid brushes, and image brushes backed by a BitmapImage with a URI, are exported;
        /// other brushes write nothing.
        /// </summary>
        private static void ComputeBackground(C1TextElement element, C1HtmlElement htmlElement)
        {
            var val = element.Background;
            if (val is SolidColorBrush)
            {
                htmlElement.ComputedStyle[CssProperty.BackgroundColor] = val;
            }
            else if (val is ImageBrush)
            {
                var bmp = ((ImageBrush)val).ImageSource as BitmapImage;
                if (bmp != null && bmp.UriSource != null)
                {
                    htmlElement.ComputedStyle[CssProperty.BackgroundImage] = bmp.UriSource;
                }
            }
        }

        /// <summary>
        /// The bitmap is created inside Dispatch, and any exception leaves the marker image unset.
        /// </summary>
        private void ApplyMarkerImage(C1HtmlElement htmlElement, C1TextElement element)
        {
            object value;
            if (htmlElement.TryGetStyleValue(CssProperty.ListStyleImage, out value) && value is Uri)
            {
                var uri = ResolveUri(htmlElement, (Uri)value);
                Dispatch(() =>
                {
                    try { element.InternalSetValue(C1List.MarkerImageProperty, new BitmapImage(uri)); }
                    catch { }
                });
            }
        }

        /// <summary>
        /// Exports the marker image only when it is a BitmapImage with a source URI.
        /// </summary>
        private static void ComputeMarkerImage(C1TextElement element, C1HtmlElement htmlElement)
        {
            var val = element.GetValue<BitmapSource>(C1List.MarkerImageProperty);
            var bmp = val as BitmapImage;
            if (bmp != null && bmp.UriSource != null)
            {
                htmlElement.ComputedStyle[CssProperty.ListStyleImage] = bmp.UriSource;
            }
        }

        /// <summary>
        /// Line height is stored as a multiple of the font size. Numbers are used as they are,
        /// percents are divided by 100, and other lengths are converted to pixels and divided by
        /// the font size when both are positive. Example: on a 16px font, 24px and 150% both give
        /// 1.5. Keywords such as normal are ignored. Blocks also copy the value to their content
        /// range's line spacing.
        /// </summary>
        private static void ApplyLineHeight(C1HtmlElement htmlElement, C1TextElement element)
        {
            object value;
            if (htmlElement.TryGetStyleValue(CssProperty.LineHeight, out value))
            {
                if (value is C1CssLength)
                {
                    var length = (C1CssLength)value;
                    if (length.Unit == C1CssUnit.Number)
                        value = length.Value;
                    else if (length.Unit == C1CssUnit.Percent)
                    {
                        value = length.Value / 100;
                    }
                    else
                    {
                        var px = ComputeLength(element, length);
                        if (px > 0 && element.FontSize > 0)
                            value = px / element.FontSize;
                    }
                }
                if (value is double)
                {
                    element.InternalSetValue(C1TextElement.LineHeightProperty, (double)value);
                    if (element is C1Block)
                    {
                        element.ContentRange.LineSpacing = (double)value;
                    }
                }
            }
        }

        /// <summary>
        /// Any visibility other than visible hides the element. Display none is checked second and
        /// overrides that with Collapsed.
        /// </summary>
        private static void ApplyVisibility(C1HtmlElement htmlElement, C1TextElement element)
        {
            object value;
            if (htmlElement.TryGetStyleValue(CssProperty.Visibility, out value) && ("visible".Equals(value)) == false)
            {
                element.InternalSetValue(C1TextElement.VisibilityProperty, C1Visibility.Hidden);
            }
            if (htmlElement.TryGetStyleValue(CssProperty.Display, out value) && "none".Equals(value))
            {
                element.InternalSetValue(C1TextElement.VisibilityProperty, C1Visibility.Collapsed);
            }
        }

        /// <summary>
        /// Visible writes nothing, so only hidden or collapsed elements produce CSS.
        /// </summary>
        private static void ComputeVisibility(C1TextElement element, C1HtmlElement htmlElement)
        {
            var val = element.Visibility;
            switch (val)
            {
                case C1Visibility.Hidden:
                    htmlElement.ComputedStyle[CssProperty.Visibility] = "hidden";
                    break;
                case C1Visibility.Collapsed:
                    htmlElement.ComputedStyle[CssProperty.Display] = "none";
                    break;
            }
        }

        /// <summary>
        /// One length sets both directions, and a second length sets the vertical spacing. Example:
        /// "4px 8px" gives width 4 and height 8. Values that are not a list are ignored.
        /// </summary>
        private static void ApplyBorderSpacing(C1HtmlElement htmlElement, C1TextElement element)
        {
            object val;
            if (htmlElement.TryGetStyleValue(CssProperty.BorderSpacing, out val)
                && val is List<object>)
            {
                var result = new Size();

                var list = (List<object>)val;
                if (list.Count >= 1 && list[0] is C1CssLength)
                    result.Width = result.Height = ComputeLength(element, (C1CssLength)list[0]);
                if (list.Count >= 2 && list[1] is C1CssLength)
                    result.Height = ComputeLength(element, (C1CssLength)list[1]);

                element.InternalSetValue(C1Table.BorderSpacingProperty, result);
            }
        }

        /// <summary>
        /// Writes one length when width and height are equal and two otherwise, matching the form
        /// ApplyBorderSpacing reads.
        /// </summary>
        private static void ComputeBorderSpacing(C1TextElement element, C1HtmlElement htmlElement)
        {
            var size = element.GetValue<Size>(C1Table.BorderSpacingProperty);
            var list = new List<object>
            {
                new C1CssLength(size.Width, C1CssUnit.Px)
            };
            if(size.Width != size.Height) list.Add(new C1CssLength(size.Height, C1CssUnit.Px));
            htmlElement.ComputedStyle[CssProperty.BorderSpacing] = list;
        }


        /// <summary>
        /// A relative URI is combined with the document's base URI when there is one. A
        /// FormatException yields the base URI, or a relative "/" when there is none.
        /// </summary>
        private static Uri ResolveUri(C1HtmlElement element, Uri uri)
        {
            try
            {
                if (!uri.IsAbsoluteUri && element.Document.BaseUri != null)
                {
                    uri = new Uri(element.Document.BaseUri, uri);
                }
                return uri;
            }
            catch (FormatException)
            {
                return element.Document.BaseUri ?? new Uri("/", UriKind.Relative);
            }
        }

        // c1length -> px
        internal static double ComputeLength(C1TextElement element, C1CssLength length)
        {
            // Math.Round rounds halves to the nearest even number, so 12.5 becomes 12 and 13.5
            // becomes 14.
            return Math.Round(ComputeLengthUnrounded(element, length));
        }

        /// <summary>
        /// Uses 96 pixels per inch, which is 72 points times 4/3. Example: 1in, 2.54cm and 25.4mm
        /// each give 96, while 12pt and 1pc each give 16. em multiplies by the element's font size,
        /// and ex also multiplies by the font's x-height. Percent and any other unit give 0.
        /// </summary>
        private static double ComputeLengthUnrounded(C1TextElement element, C1CssLength length)
        {
            switch (length.Unit)
            {
                case C1CssUnit.Em:
                    return element.FontSize * length.Value;
                case C1CssUnit.Ex:
                    return element.FontSize * TextHelper.GetFontFamilyInfo(element.FontFamilyCode).XHeight * length.Value;
                case C1CssUnit.Px:
                    return length.Value;
                case C1CssUnit.In:
                    return length.Value * 72 * (4.0 / 3);
                case C1CssUnit.Cm:
                    return length.Value / 100 * 39.37007874015748 * 72 * (4.0 / 3); // inch = 2.54 centimeter
                case C1CssUnit.Mm:
                    return length.Value / 1000 * 39.37007874015748 * 72 * (4.0 / 3); // inch = 2.54 centimeter
                case C1CssUnit.Pt:
                    return length.Value * (4.0 / 3); // 1pt = 1/72 of inch
                case C1CssUnit.Pc:
                    return length.Value * 12 * (4.0 / 3);
                default:
                    return 0;
            }
        }

        #endregion
    }
}
