/*
 * Shows HTML-formatted label text in an input panel: an HTML element sits inside a row panel, and
 * that row panel is what the layout sees as content and sizes. Setting Text, applying a style set
 * or applying a theme re-assigns the HTML, then pushes the input component's font-padding flag
 * down the element tree. UpdateStyle picks the text colour, including the disabled state. An
 * access key in the text moves focus to the next sibling element, or else to the previous one.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.GaldaZoPanel
{
    internal class XInputHtmlLabel : XInputElement
    {
        #region internal API

        internal XInputHtmlLabel(InputHtmlLabel inputLabel)
            : base(inputLabel)
        {
        }

        #endregion internal API

        #region Initializer

        // creates and initializes the children
        protected override void Initialize()
        {
            base.Initialize(); // inits automatic visuals

            // override default overrides of XListInputElement
            this.Focusable = false;
            // With Break set to None, the layout panel puts the next item on the same row, to the
            // right of this label, instead of starting a new row.
            this.Break = BreakType.None;

            _htmlElement = new C1.Framework.Html.HtmlElement(new C1.Framework.Style(), false);
            // Lets '&' prefixes in the HTML display as hotkeys, matching the mnemonic handling in
            // WantsMnemonic and ProcessMnemonic.
            _htmlElement.ShowHotKeys = true;
            _htmlElement.Html = string.Empty;

            // The row panel is the element that ElementWidth, ElementHeight and UpdatePanelWidth
            // size, and it is returned as ContentElement; the HTML element just fills it.
            _innerPanel = new C1.Framework.RowPanel();
            _innerPanel.Children.Add(_htmlElement);

            this.Children.Add(_innerPanel);
        }

        #endregion Initializer

        #region API

        internal string Text
        {
            get { return _htmlElement.Html; }
            // The style is read before the HTML is assigned and written back afterwards, so the
            // HTML assignment cannot leave the element with a different style.
            set
            {
                // store old styles
                C1.Framework.Style textstyle = _htmlElement.Style;

                // set html
                _htmlElement.Html = value;

                // restore styles
                _htmlElement.Style = textstyle;

                // update font padding
                CustomStyle inputstyle = this.InputComponent.Style;
                // Children can be null when the HTML produced no child elements, and
                // SetFontPadding walks the children without checking for that.
                if (_htmlElement.Children != null)
                {
                    SetFontPadding(_htmlElement, inputstyle.FontPadding);
                }

                // refresh auto width here
                UpdatePanelWidth();
            }
        }

        /// <summary>
        /// Puts the inner panel back into automatic width, unless the component is still
        /// initializing or the width is meant to fill the available space.
        /// </summary>
        internal void UpdatePanelWidth()
        {
            if (this.InputComponent.Initializing) return; // avoid premature updates
            if (!_innerPanel.AutoWidth) return; // fittofill
            // An element that is not auto-width, with Spread horizontal alignment, keeps the width
            // the layout gives it.
            if (!this.AutoWidth && this.InputComponent.EffectiveHorizontalAlign == InputContentAlignment.Spread) return; // fittofill and relativeToContent

            // store widths and sync width
            _innerPanel.Width = 10000;
            // The width is set to the fixed value 10000 and then to -1, so every call returns the
            // panel to automatic width from a known value.
            _innerPanel.Width = -1;
        }

        internal override int ElementHeight
        {
            // -1 means automatic height, as in the setter, where -1 is routed through 10000 the
            // same way UpdatePanelWidth does for width.
            get { return _innerPanel.AutoHeight ? -1 : _innerPanel.Height; }
            set
            {
                if (value == -1) _innerPanel.Height = 10000;
                _innerPanel.Height = value;
            }
        }

        internal override int ElementWidth
        {
            // Returns -1 for automatic width; otherwise returns the panel's fixed width in pixels.
            get { return _innerPanel.AutoWidth ? -1 : _innerPanel.Width; }
            set
            {
                if (value == -1) _innerPanel.Width = 10000;
                _innerPanel.Width = value;
            }
        }

        internal override C1.Framework.Element ContentElement
        {
            get { return _innerPanel; }
        }

        #endregion API

        #region Base overrides

        // handles element states through dynamic styles
        protected override bool UpdateStyle(C1.Framework.DynamicStyle ds, C1.Framework.Element te)
        {
            // apple light theme does not specify any states for the text element,
            // but we still want to show disabled state...
            // NOTE: the following is based of theme in Themes folder
            StyleColorSet colors = ((XStyleSet)ds.Owner).InputStyle.ColorSet;
            // Only the "OuterText" dynamic style is handled here; returning false leaves every
            // other style to default handling.
            if (ds.Name == "OuterText")
            {
                if (!te.IsEnabled)
                    ds.ForeColor = colors[StyleColor.DisabledText];
                else
                    ds.ForeColor = this.InputComponent.Style.GetForeColor(colors[StyleColor.Text]);
                return true;
            }
            return false;
        }

        // apply framework style
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            // always update dimensions in case these were turned into automatic values
            UpdateHW();

            // sync width
            UpdatePanelWidth();

            // sync style
            XStyle contents = (XStyle)xss.InputStyle;
            CustomStyle cs = this.InputComponent.Style;
            // The element style comes from SpreadContents, adjusted by the component's
            // CustomStyle, and the inner panel uses the unadjusted SpreadContents style.
            this.Style = cs.GetElementStyle(this, xss[XCoreStyles.SpreadContents]);
            _innerPanel.Style = xss[XCoreStyles.SpreadContents];
            string textcache = _htmlElement.Html;
            _htmlElement.Html = string.Empty;
            // Clearing the HTML and assigning the cached text again makes the element set its HTML
            // afresh even when the text has not changed, before the new text style is applied.
            _htmlElement.Html = textcache;
            _htmlElement.Style = cs.GetTextStyle(xss[XCoreStyles.OuterText], false);

            //update font padding
            if (_htmlElement.Children != null)
            {
                SetFontPadding(_htmlElement, cs.FontPadding);
            }
        }

        // apply theme
        internal override void ApplyTheme(InputTheme.StyleSet tss)
        {
            // always update dimensions in case these were turned into automatic values
            UpdateHW();

            // sync width
            UpdatePanelWidth();
            
            // set style tree
            CustomStyle cs = this.InputComponent.Style;

            // Theme path: the label style is customized for the component, and padding is then
            // updated from it before the inner panel and the text get their styles.
            this.Style = cs.CustomizeStyle(tss[CoreStyles.InputLabel]);
            UpdatePadding();
            _innerPanel.Style = tss[CoreStyles.OuterElement];

            string textcache = _htmlElement.Html;
            _htmlElement.Html = string.Empty;
            // Same clear-and-reassign of the cached HTML as in ApplyStyleSet, so the content is
            // rebuilt under the theme.
            _htmlElement.Html = textcache;
            _htmlElement.Style = cs.CustomizeTextStyle(tss, this, true);

            //update font padding
            if (_htmlElement.Children != null)
            {
                SetFontPadding(_htmlElement, cs.FontPadding);
            }
        }

        /// <summary>
        /// Walks the tree depth-first and sets FontPadding on every child style that exists and is
        /// not Locked; the element passed in is not changed itself.
        /// </summary>
        private static void SetFontPadding(C1.Framework.Element e, bool value)
        {
            int size = e.Children.Count;
            for (int i = 0; i < size; i++)
            {
                C1.Framework.Element el = e.Children[i];

                // set style
                if (el.Style != null && !el.Style.Locked)
                {
                    el.Style.FontPadding = value;
                }

                // go recursive on children
                if (el.Children != null)
                {
                    SetFontPadding(el, value);
                }
            }
        }

        // Click event fires Click event of InputComponent
        public override void OnClick(EventArgs e)
        {
            // A click on the label is reported as a click of the owning input component.
            this.InputComponent.RaiseClick(true);
        }

        internal override bool WantsMnemonic(char charCode)
        {
            // Control.IsMnemonic matches charCode against the character that follows a single '&'
            // in Text, so "&Name" answers true for 'n'.
            return IsEnabled && IsVisible && Control.IsMnemonic(charCode, Text);
        }

        internal override bool ProcessMnemonic(char charCode)
        {
            // The access key gives focus to a neighbour instead of the label. Example: a label at
            // index 3 of 5 siblings tries index 4 first and then index 2; if neither can take
            // focus, it returns false.
            C1.Framework.ElementList sib = this.Parent.Children;
            int me = sib.IndexOf(this);
            if (me > -1)
            {
                if (me < sib.Count - 1)
                {
                    XInputElement xi = sib[me + 1] as XInputElement;
                    if (xi != null && xi.FocusIfAvailable(false))
                    {
                        return true;
                    }
                }
                if (me > 1)
                {
                    XInputElement xi = sib[me - 1] as XInputElement;
                    if (xi != null && xi.FocusIfAvailable(false))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion Base overrides

        #region Private Members

        private C1.Framework.Html.HtmlElement _htmlElement;

        /// <summary>
        /// The row panel that holds the HTML element and carries its size.
        /// </summary>
        private C1.Framework.RowPanel _innerPanel;
        #endregion Private Members
    }
}
