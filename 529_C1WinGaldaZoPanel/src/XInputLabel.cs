using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Text;

namespace C1.Win.GaldaZoPanel
{
    /// <summary>
    /// Plain text label: can wrap, and with AutoEllipsis shortens text that does not fit and shows
    /// the full text as a tooltip.
    /// </summary>
    internal class XInputLabel : XInputElement
    {
        #region internal API

        internal XInputLabel(InputLabel inputLabel)
            : base(inputLabel)
        {
        }

        #endregion internal API

        #region Initializer

        // creates and initializes the children
        protected override void Initialize()
        {
            // base inits automatic visuals
            base.Initialize();

            // override default overrides of XListInputElement
            this.AutoEllipsis = true;
            this.Break = BreakType.None;
            this.Focusable = false;

            _textElement = new InputLabelTextElement(this);
            _textElement.Text = string.Empty;

            this.Children.Add(_textElement);
        }

        #endregion Initializer

        #region API

        internal override int ElementHeight
        {
            get { return _textElement.AutoHeight ? -1 : _textElement.Height; }
            set { _textElement.Height = value; }
        }

        internal override int ElementWidth
        {
            get { return _textElement.AutoWidth ? -1 : _textElement.Width; }
            set { _textElement.Width = value; }
        }

        internal override C1.Framework.Element ContentElement
        {
            get { return _textElement; }
        }

        internal string Text
        {
            get { return _textElement.Text; }
            set { _textElement.Text = value; }
        }

        internal HotkeyPrefix HotkeyPrefix
        {
            get { return _hotkeyPrefix; }
            set
            {
                if (_hotkeyPrefix != value)
                {
                    _hotkeyPrefix = value;
                    // Hotkey display is part of the text style, so the theme is applied again to
                    // rebuild that style.
                    ReapplyTheme();
                }
            }
        }

        internal bool WordWrap
        {
            get { return _wordWrap; }
            set
            {
                if (_wordWrap != value)
                {
                    _wordWrap = value;
                    ReapplyTheme();
                }
            }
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

            // sync width and styles
            XStyle contents = (XStyle)xss.InputStyle;
            CustomStyle cs = this.InputComponent.Style;
            this.Style = cs.GetElementStyle(this, xss[XCoreStyles.SpreadContents]);

            C1.Framework.Style t = cs.GetTextStyle(xss[XCoreStyles.OuterText], true);
            t.WordWrap = _wordWrap;
            t.HotkeyPrefix = _hotkeyPrefix;
            _textElement.Style = t;
        }

        // apply theme
        internal override void ApplyTheme(InputTheme.StyleSet tss)
        {
            // always update dimensions in case these were turned into automatic values
            UpdateHW();
            
            // set style tree
            CustomStyle cs = this.InputComponent.Style;
            this.Style = cs.CustomizeStyle(tss[CoreStyles.InputLabel]);
            UpdatePadding();
            
            C1.Framework.Style t = cs.CustomizeTextStyle(tss, this, true);
            // The style is assigned before WordWrap and HotkeyPrefix are set on it, so the element
            // holds the same object that receives them.
            _textElement.Style = t;
            t.WordWrap = _wordWrap;
            t.HotkeyPrefix = _hotkeyPrefix;

            // The disabled sub-style is a separate style object and would otherwise keep its own
            // wrap and hotkey settings.
            if (t.Disabled != null)
            {
                t.Disabled.WordWrap = _wordWrap;
                t.Disabled.HotkeyPrefix = _hotkeyPrefix;
            }
        }

        private InputLabel InputLabel { get { return (InputLabel)this.InputComponent; } }

        #endregion Base overrides

        #region Private Members

        private class InputLabelTextElement : C1.Framework.TextElement
        {
            private XInputLabel _owner;

            internal InputLabelTextElement(XInputLabel owner)
            {
                _owner = owner;
                this.HitTestable = true;
            }

            // Click event is forwarded to owning InputComponent.
            public override void OnClick(EventArgs e)
            {
                _owner.InputComponent.RaiseClick(true);
            }

            // renders text element with support for AutoEllipsis
            public override void RenderContent(Graphics g, Rectangle r)
            {
                string line = this.Text;
                C1.Framework.Style s = this.RenderStyle;
                bool doneTip = false;
                if (_owner.AutoEllipsis)
                {
                    // AutoEllipsis is by word, including spaces, and ends when the text fits
                    // abort reduction when string is empty or first character
                    System.Text.StringBuilder linebuilder = new System.Text.StringBuilder(line);
                    int i = line.Length;
                    // A width of -1 measures the text on a single line; with word wrap it is
                    // measured within the content width, so only the height can fail to fit.
                    int lineWidth = _owner.WordWrap ? this.ContentBounds.Width : -1;
                    // The loop stops at one character, so at least the ellipsis is drawn even when
                    // nothing fits.
                    while (i > 1)
                    {
                        Rectangle mb = new Rectangle();
                        mb.Size = this.Measure(s, g, line, lineWidth);
                        mb = s.Inflate(mb);
                        if (mb.Height <= this.Height && (_owner.WordWrap || mb.Width <= this.Width)) break;
                        // The tooltip gets the full text, captured before the first character is
                        // removed.
                        if (!doneTip)
                        {
                            // in GaldaZoPanel we do not have element with a reliable autotool attribute set,
                            // so just assign the tip manually
                            _owner.EllipsisToolTip = InputUtil.StringToToolTip(line);
                            doneTip = true;
                        }
                        i--;
                        bool first = true;
                        // Counts the ampersands just before the cut: an odd run means the last
                        // kept character is a hotkey prefix, which is dropped as well so the
                        // ellipsis is not shown as a mnemonic. For example, "A&&B" cut to 3 keeps
                        // "A&…", but "A&B" cut to 2 keeps only "…".
                        for (int invset = i - 2; invset >= 0 && linebuilder[invset] == '&'; invset--)
                        {
                            first = !first;
                        }
                        if (!first) i--;
                        linebuilder.Length = i;
                        linebuilder[i - 1] = '…';
                        line = linebuilder.ToString();
                    }
                }
                // Text that fits clears any tooltip left from an earlier, narrower render.
                if (!doneTip)
                {
                    // in GaldaZoPanel we do not have element with a reliable autotool attribute set,
                    // so just assign the tip manually
                    _owner.EllipsisToolTip = string.Empty;
                }
                base.RenderContent(s, g, line, r);
            }
        }

        private C1.Framework.TextElement _textElement;
        private HotkeyPrefix _hotkeyPrefix = HotkeyPrefix.Show;
        private bool _wordWrap = true;

        internal override bool WantsMnemonic(char charCode)
        {
            return IsEnabled && IsVisible && Control.IsMnemonic(charCode, Text);
        }

        /// <summary>
        /// Gives focus to the next sibling, or failing that to the previous one at index 2 or
        /// above, so the label's mnemonic selects its input.
        /// </summary>
        internal override bool ProcessMnemonic(char charCode)
        {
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
        #endregion Private Members
    }
}
