// Written from its callers (HtmlFilter's style mappings): one document style property and the CSS properties it
// is read from and written to. It stands in no part.
// 373_C1 (UWP) links this file too: what differs there stands under WINDOWS_UWP.
using System;

#if WINDOWS_UWP
namespace C1.Xaml.RichTextBox.Documents
#else
namespace C1.WPF.RichTextBox.Documents
#endif
{
    internal class StyleMapping
    {
        private readonly Action<C1HtmlElement, C1TextElement> _apply;
        private readonly Action<C1TextElement, C1HtmlElement> _compute;

        public StyleMapping(StyleProperty styleProperty, CssProperty[] cssProperties,
            Action<C1HtmlElement, C1TextElement> apply, Action<C1TextElement, C1HtmlElement> compute)
        {
            StyleProperty = styleProperty;
            CssProperties = cssProperties;
            _apply = apply;
            _compute = compute;
        }

        public StyleProperty StyleProperty { get; private set; }

        public CssProperty[] CssProperties { get; private set; }

        /// <summary>Sets the element's style from the HTML element's computed CSS (import).</summary>
        public void Apply(C1HtmlElement htmlElement, C1TextElement element)
        {
            if (_apply != null) _apply(htmlElement, element);
        }

        /// <summary>Writes the element's style into the HTML element's computed CSS (export).</summary>
        public void Compute(C1TextElement element, C1HtmlElement htmlElement)
        {
            if (_compute != null) _compute(element, htmlElement);
        }
    }
}
