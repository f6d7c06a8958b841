using CoreGraphics;
using Foundation;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using UIKit;
using C1.iOS.Core;
using C1.CollectionView;


namespace C1.iOS.Input
{
    /// <summary>
    /// OldText comes from GetOldText. NewText is the value exactly as passed in, before the mask is
    /// applied.
    /// </summary>
    public class TextChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets old text value.
        /// </summary>
        public string OldText { get; private set; }

        /// <summary>
        /// Gets new text value.
        /// </summary>
        public string NewText { get; private set; }

        /// <summary>
        /// Cerate instance of <see cref="C1.iOS.Input.TextChangedEventArgs"/>.
        /// </summary>
        public TextChangedEventArgs(string oldText, string newText)
        {
            this.OldText = oldText;
            this.NewText = newText;
        }
    }

    /// <summary>
    /// Represent text box which supports input mask.
    /// </summary>
    [C1LicensedControl]
    [Register("C1MaskedTextField")]
    [DesignTimeVisible(true)]
    public class C1MaskedTextField : C1TextField, IDependencyObject, IComponent, IDisposable
    {
        /// <summary>
        /// These statics also supply the FontSize and FontFamily dependency-property defaults. The
        /// size is cast to double at registration.
        /// </summary>
        private static nfloat FONT_SIZE_DEFAULT = 15;
        private static string FONT_FAMILYNAME_DEFAULT = "Helvetica";

        private const string PaddingPropertyName = "Padding";
        private const string PlaceholderPropertyName = "Placeholder";
        private const string PlaceholderColorPropertyName = "PlaceholderColor";

        private const string MaskPropertyName = "Mask";
        /// <summary>
        /// Identifies the <see cref="Mask"/> dependency property.
        /// </summary>
        public readonly static DependencyProperty MaskProperty =
            DependencyPropertyEx.Register<C1MaskedTextField, String>(
                p => p.Mask, 
                string.Empty, 
                null,
                (g, o, n) =>
                {
                    // Changing the mask re-masks the current text and recomputes initMaskedString.
                    // Placeholder handling compares against that string.
                    g.OnMaskPropertyChanged(MaskPropertyName, o, n,true);
                }
            );

        private const string PromptCharPropertyName = "PromptChar";
        /// <summary>
        /// Identifies the <see cref="PromptChar"/> dependency property.
        /// </summary>
        public readonly static DependencyProperty PromptCharProperty =
            DependencyPropertyEx.Register<C1MaskedTextField, char>(
                p => p.PromptChar, 
                '_', 
                null, 
                (g, o, n) => 
                {
                    // A '\0' prompt is rejected in the callback with an exception.
                    g.OnPromptCharPropertyChanged(PromptCharPropertyName, o, n,true);
                });

        private const string ValuePropertyName = "Value";
        /// <summary>
        /// Identifies the <see cref="Value"/> dependency property.
        /// </summary>
        public readonly static DependencyProperty ValueProperty =
            DependencyPropertyEx.Register<C1MaskedTextField, String>(
                p => p.Value, 
                string.Empty, 
                null, 
                (g, o, n) => 
                {
                    // The stored value is pushed into the text through the mask. The Value getter
                    // never reads this property back.
                    g.OnValuePropertyChanged(ValuePropertyName, o, n,true);
                });

        /// <summary>
        /// Identifies the <see cref="Text"/> dependency property.
        /// </summary>
        public readonly static DependencyProperty TextProperty =
            DependencyPropertyEx.Register<C1MaskedTextField, string>(
                p => p.Text,
                string.Empty,
                null,
                (s, o, n) => s.OnTextPropertyChanged(o, n)
            );

        /// <summary>
        /// Identifies the <see cref="Placeholder"/> dependency property.
        /// </summary>
        public readonly static DependencyProperty PlaceholderProperty =
            DependencyPropertyEx.Register<C1MaskedTextField, string>(
                p => p.Placeholder,
                string.Empty,
                null,
                (s, o, n) => s.OnPlaceholderPropertyChanged(o, n)
            );

        /// <summary>
        /// Identifies the <see cref="FontSize"/> dependency property.
        /// </summary>
        public readonly static DependencyProperty FontSizeProperty =
            DependencyPropertyEx.Register<C1MaskedTextField, double>(
                p => p.FontSize,
                (double)FONT_SIZE_DEFAULT,
                null,
                (s, o, n) => s.OnFontSizePropertyChanged(o, n)
            );

        /// <summary>
        /// Identifies the <see cref="FontFamily"/> dependency property.
        /// </summary>
        public readonly static DependencyProperty FontFamilyProperty =
            DependencyPropertyEx.Register<C1MaskedTextField, string>(
                p => p.FontFamily,
                FONT_FAMILYNAME_DEFAULT,
                null,
                (s, o, n) => s.OnFontFamilyPropertyChanged(o, n)
            );

        /// <summary>
        /// Identifies the <see cref="FontAttributes"/> dependency property.
        /// </summary>
        public readonly static DependencyProperty FontAttributesProperty =
            DependencyPropertyEx.Register<C1MaskedTextField, UIFontDescriptorSymbolicTraits?>(
                p => p.FontAttributes,
                default(UIFontDescriptorSymbolicTraits?),
                null,
                (s, o, n) => s.OnFontAttributesPropertyChanged(o, n)
            );

        /// <summary>
        /// Identifies the <see cref="TextColor"/> dependency property.
        /// </summary>
        public readonly static DependencyProperty TextColorProperty =
            DependencyPropertyEx.Register<C1MaskedTextField, UIColor>(                
                p => p.TextColor,
                ColorEx.ThemeForegroundColor,
                null,
                (s, o, n) => s.OnTextColorPropertyChanged(o, n)
            );

        /// <summary>
        /// Identifies the <see cref="PlaceholderColor"/> dependency property.
        /// </summary>
        public readonly static DependencyProperty PlaceholderColorProperty =
            DependencyPropertyEx.Register<C1MaskedTextField, UIColor>(
                p => p.PlaceholderColor,
                ColorEx.ThemeForegroundColor,
                null,
                null
            );

        /// <summary>
        /// Identifies the <see cref="TextAlignment"/> dependency property.
        /// </summary>
        public readonly static DependencyProperty TextAlignmentProperty =
            DependencyPropertyEx.Register<C1MaskedTextField, UITextAlignment>(
                p => p.TextAlignment,             
                default(UITextAlignment) ,
                null,
                (s, o, n) => s.OnTextAlignmentPropertyChanged(o, n)
            );

        /// <summary>
        /// Identifies the <see cref="KeyboardType"/> dependency property.
        /// </summary>
        public readonly static DependencyProperty KeyboardTypeProperty = 
            DependencyPropertyEx.Register<C1MaskedTextField, UIKeyboardType>(
                p => p.KeyboardType, 
                default(UIKeyboardType), 
                null, 
                null
            );

        /// <summary>
        /// Set the value of dependency properties.
        /// </summary>
        /// <param name="dp">Dependency property</param>
        /// <param name="value">value</param>
        protected void SetValue(DependencyProperty dp, object value)
        {
            // Every property write in this class goes through here, passing true to the dependency
            // property.
            dp.SetValue(this, value, true);
        }

        /// <summary>
        /// Get the value of dependency properties.
        /// </summary>
        /// <param name="dp">Dependency property</param>
        /// <returns>The value of dependency properties.</returns>
        protected object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        /// <summary>
        /// The mask applied to empty input, i.e. what the field shows before anything is typed. It
        /// is recomputed only when Mask changes.
        /// </summary>
        internal string initMaskedString;

        /// <summary>
        /// Initialize a new instance of the C1MaskedTextField class.
        /// </summary>
        /// <param name="handle">A pointer(IntPtr) to the native object managed by this C# instance.</param>
        public C1MaskedTextField(IntPtr handle) : base(handle) { }

        /// <summary>
        /// Performs further initialization after the view or its visual elements are loaded in.
        /// </summary>
        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
            // Nib-loaded instances use the IntPtr constructor, which does not initialize, so setup
            // happens here after the base wakes up.
            Initialize();
        }

        /// <summary>
        /// Create instance of <see cref="C1.iOS.Input.C1MaskedTextField"/>.
        /// </summary>
        public C1MaskedTextField()
        {
            Initialize();
        }

        /// <summary>
        /// Create instance of <see cref="C1.iOS.Input.C1MaskedTextField"/>.
        /// </summary>
        /// <param name="frame">The position of <see cref="C1.iOS.Input.C1MaskedTextField"/>.</param>
        public C1MaskedTextField(CGRect frame) : base(frame)
        {
            Initialize();
        }


        /// <summary>
        /// Initialize instance.
        /// </summary>
        void Initialize()
        {
            BorderStyle = UITextBorderStyle.RoundedRect;
            Padding = new UIEdgeInsets(0, 0, 0, 0);

            // Mask or Value callbacks can create the handler before Initialize runs. Reusing it
            // keeps a mask that was already set.
            if (MaskHandler == null)
            {
                MaskHandler = new MaskHandler(this);
            }

            // Replaces any delegate set earlier. The instance is kept in DelegateImpl so
            // GetOldText can read its OldText.
            DelegateImpl = new MaskTextFieldDelegate(this.MaskHandler, this);
            Delegate = DelegateImpl;
        }

        /// <summary>
        /// Backing field for <see cref="Mask"/>.
        /// </summary>
        [Export("Mask")]
        [Browsable(true)]
        public string Mask
        {
            get
            {
                return (string)GetValue(MaskProperty);
            }
            set
            {
                SetValue(MaskProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the UIColor for the placeholder text.
        /// </summary>
        [Export("PlaceholderColor")]
        [Browsable(true)]
        public UIColor PlaceholderColor
        {
            get
            {
                return (UIColor)GetValue(PlaceholderColorProperty);
            }
            set
            {
                SetValue(PlaceholderColorProperty, value);
            }
        }

        /// <summary>
        /// Gets wether the string  includes all of input characters.
        /// </summary>
        public bool MaskFull
        {
            get
            {
                return MaskHandler.MaskFull;
            }
        }

        /// <summary>
        /// Backing field for <see cref="PromptChar"/>.
        /// </summary>
        [Export("PromptChar")]
        [Browsable(true)]
        public char PromptChar
        {
            get
            {
                return (char)GetValue(PromptCharProperty);
            }
            set
            {
                SetValue(PromptCharProperty, value);
            }
        }

        /// <summary>
        /// Backing field for <see cref="Text"/>.
        /// </summary>
        public override string Text
        {
            set
            {
                // Null and unchanged values are ignored and raise no event. This setter writes
                // base.Text directly and does not update TextProperty.
                if ((Text != value)&& value!=null)
                {
                    // The old text must be captured before base.Text is overwritten.
                    var args = new TextChangedEventArgs(GetOldText(Text), value);
                    // An empty string with a placeholder clears the text to null so UIKit shows
                    // the placeholder. Any other value is stored masked.
                    base.Text = (!string.IsNullOrEmpty(Placeholder) && value=="") ? null : MaskHandler.ApplyMaskTo(value);
                    OnTextChanged(args);
                }
            }
            get
            {
                return base.Text;
            }
        }

        /// <summary>
        /// Gets or sets the text that is displayed in the text field when the text field is empty.
        /// </summary>
        [Export("Placeholder")]
        [Browsable(true)]
        public override string Placeholder
        {
            get
            {
                return (string)GetValue(PlaceholderProperty);
            }
            set
            {
                SetValue(PlaceholderProperty, value);
            }
        }

        /// <summary>
        /// Backing field for <see cref="FontSize"/>.
        /// </summary>
        public double FontSize
        {
            get
            {
                return (double)GetValue(FontSizeProperty);
            }
            set
            {
                SetValue(FontSizeProperty, value);
            }
        }

        /// <summary>
        /// Backing field for <see cref="KeyboardType"/>.
        /// </summary>
        public override UIKeyboardType KeyboardType
        {
            get
            {
                return (UIKeyboardType)GetValue(KeyboardTypeProperty);
            }
            set
            {
                SetValue(KeyboardTypeProperty, value);
            }
        }

        /// <summary>
        /// Backing field for <see cref="TextAlignment"/>.
        /// </summary>
        public override UITextAlignment TextAlignment
        {
            get
            {
                return (UITextAlignment)GetValue(TextAlignmentProperty);
            }
            set
            {
                SetValue(TextAlignmentProperty, value);
            }
        }

        /// <summary>
        /// Backing field for <see cref="FontFamily"/>.
        /// </summary>
        public string FontFamily
        {
            get
            {
                return (string)GetValue(FontFamilyProperty);
            }
            set
            {
                SetValue(FontFamilyProperty, value);
            }
        }

        /// <summary>
        /// Backing field for <see cref="UIFontDescriptorSymbolicTraits"/>.
        /// </summary>
        public UIFontDescriptorSymbolicTraits? FontAttributes
        {
            get
            {
                return (UIFontDescriptorSymbolicTraits?)GetValue(FontAttributesProperty);
            }
            set
            {
                SetValue(FontAttributesProperty, value);
            }
        }

        /// <summary>
        /// Backing field for <see cref="Value"/>.
        /// </summary>
        [Export("Value")]
        [Browsable(true)]
        public string Value
        {
            get
            {
                // Derived from the current masked Text on each read, so it reflects typing rather
                // than the last value assigned.
                return MaskHandler.GetRawValue(Text);
            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }

        /// <summary>
        /// Gets the padding of this  instance.
        /// </summary>
        [Export("Padding")]
        [Browsable(true)]
        private UIEdgeInsets Padding { get; set; }

        /// <summary>
        /// Gets or sets the method that determinate whether the mask string is filled with all or none of the input elements that are obtional. 
        /// </summary>
        internal Func<bool> MaskFullFunc { get; set; }

        /// <summary>
        /// Occurs when the text has been changed before all characters are input.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> TextChanged;

        /// <summary>
        /// Raise the <see cref="E:C1.iOS.Input.C1MaskedTextField.TextChanged"/>.
        /// </summary>
        internal virtual void OnTextChanged(TextChangedEventArgs e)
        {
            if (TextChanged != null)
            {
                TextChanged(this, e);
            }
        }

        public override void LayoutSubviews()
        {
            base.LayoutSubviews();

            // validate license
            var site = Site as ISite;
            // Validation runs on every layout pass unless a site reports design mode. With no Site
            // assigned it always runs.
            if (site == null || !site.DesignMode)
            {
                LicenseManager.Validate();
            }
        }

        /// <summary>
        /// Generate font with properties
        /// </summary>
        /// <returns>Font</returns>
        private UIFont GetFont()
        {
            // Passed as lambdas, so C1Font reads the current values when it builds the font.
            Func<double> fontSizeValueGetter = () => { return FontSize; };
            Func<string> fontFamilyValueGetter = () => { return FontFamily; };
            // These are exact comparisons: Bold combined with Italic matches neither getter, and
            // null gives false for both.
            Func<bool?> fontBoldValueGetter = () => { return FontAttributes == UIFontDescriptorSymbolicTraits.Bold; };
            Func<bool?> fontItalicValueGetter = () => { return FontAttributes == UIFontDescriptorSymbolicTraits.Italic; };

            return C1Font.Create(fontSizeValueGetter, fontFamilyValueGetter, fontBoldValueGetter, fontItalicValueGetter).GetUIFont();
        }

        /// <summary>
        /// Cut the text to clipboard
        /// </summary>
        /// <param name="sender">Sender</param>
        public override void Cut(NSObject sender)
        {
            // cuting is true only while base.Cut runs, so code called during the cut can tell it
            // apart from other edits.
            cuting = true;
            base.Cut(sender);
            cuting = false;
        }

        internal bool cuting;

        internal void SetBasePlaceHolder()
        {
            // The text must be null for UIKit to show base.Placeholder.
            base.Text = null;
            base.Placeholder = Placeholder;
        }

        /// <summary>
        /// Gets or sets an instance of <see cref="MaskHandler"/>
        /// </summary>
        internal MaskHandler MaskHandler { get; set; }

        /// <summary>
        /// Gets or sets <see cref="C1.iOS.Input.MaskTextFieldDelegate"/>.
        /// </summary>
        internal MaskTextFieldDelegate DelegateImpl { get; set; }

        private void OnKeyboardTypePropertyChanged(UIKeyboardType oldValue, UIKeyboardType newValue)
        {
        }

        private void OnTextAlignmentPropertyChanged(UITextAlignment oldValue, UITextAlignment newValue)
        {
            if (oldValue != newValue)
            {
                // The TextAlignment override only stores the value, so the native alignment is set
                // on base here.
                base.TextAlignment = newValue;
            }
        }

        private void OnTextColorPropertyChanged(UIColor oldValue, UIColor newValue)
        {
            if (oldValue != newValue)
            {
                TextColor = newValue;
            }
        }

        private void OnTextPropertyChanged(string oldValue, string newValue)
        {
            // The extra Text check avoids masking and raising TextChanged again when the text
            // already holds this value.
            if (oldValue!=newValue && Text != newValue && newValue!=null)
            {
                var args = new TextChangedEventArgs(GetOldText(oldValue), newValue);
                base.Text = (!string.IsNullOrEmpty(Placeholder) && newValue == "") ? null : MaskHandler.ApplyMaskTo(newValue);
                OnTextChanged(args);
            }
        }

        private void OnFontSizePropertyChanged(double oldValue, double newValue)
        {
            if (oldValue != newValue)
            {
                // Any of the three font properties rebuilds the whole font from all current
                // values.
                Font = GetFont();
            }
        }

        private void OnFontFamilyPropertyChanged(string oldValue, string newValue)
        {
            if (oldValue != newValue)
            {
                Font = GetFont();
            }
        }

        private void OnFontAttributesPropertyChanged(UIFontDescriptorSymbolicTraits? oldValue, UIFontDescriptorSymbolicTraits? newValue)
        {
            if (oldValue != newValue)
            {
                Font = GetFont();
            }
        }

        private void OnMaskPropertyChanged(string propertyName,string oldValue, string newValue, bool needRefresh)
        {
            // The callback can fire before Initialize, e.g. for a nib-loaded field before
            // AwakeFromNib, so the handler is created on demand.
            if (MaskHandler == null)
            {
                MaskHandler = new MaskHandler(this);
            }

            // Order matters: the new mask must be in place before both the current text and the
            // empty rendering are recomputed.
            MaskHandler.Mask = newValue;
            base.Text = MaskHandler.ApplyMaskTo(base.Text);
            initMaskedString = MaskHandler.ApplyMaskTo("");
        }

        private void OnPromptCharPropertyChanged(string propertyName, char oldValue, char newValue, bool needRefresh)
        {
            if (newValue == '\0')
            {
                // '\0' is also the "none" marker in MaskElement, so it cannot serve as a prompt.
                throw new InvalidCastException("Invalid value for property PromptChar.");
            }
            else if (oldValue != newValue)
            {
                // Re-renders unfilled positions and the blank mask with the new prompt.
                base.Text = MaskHandler.ApplyMaskTo(base.Text);
                initMaskedString = MaskHandler.ApplyMaskTo("");
            }
        }

        private void OnValuePropertyChanged(string propertyName, string oldValue, string newValue, bool needRefresh)
        {
            if (MaskHandler == null)
            {
                MaskHandler = new MaskHandler(this);
            }

            // Writes base.Text directly, so setting Value raises no TextChanged event.
            base.Text = MaskHandler.ApplyMaskTo(newValue);
        }

        private void OnPlaceholderPropertyChanged(string oldValue, string newValue)
        {
            // The placeholder replaces the text only while the field shows the bare mask.
            // Otherwise typed content stays visible.
            if (newValue != null && string.Equals(Text,initMaskedString))
            {
                base.Text = null;
                base.Placeholder = newValue;
                MaskHandler.Placeholder = newValue;
            }
            else if (newValue == null)
            {
                // A field emptied for the placeholder shows the bare mask again.
                if (string.IsNullOrEmpty(base.Text))
                {
                    base.Text = initMaskedString;
                }
                base.Placeholder = null;
                MaskHandler.Placeholder = null;
            }
        }

        /// <summary>
        /// Convert text to masked string with <see cref="P:C1.iOS.Input.TextChangedEventArgs.OldText"/>.
        /// </summary>
        /// <param name="tempOldText">Target string.</param>
        /// <returns>Masksed string.</returns>
        private string GetOldText(string tempOldText)
        {
            // The delegate's last recorded text takes precedence over the argument whenever a
            // delegate is attached.
            string oldText = tempOldText;
            if (DelegateImpl != null)
            {
                oldText = DelegateImpl.OldText;
            }
            // Non-empty text is returned as is. Null or empty becomes the mask applied to empty
            // input, so the event never reports an empty old text.
            if (!string.IsNullOrEmpty(oldText)) return oldText;
            return MaskHandler.ApplyMaskTo(oldText);
        }

        /// <summary>
        /// Fill the string in the drawing region.
        /// </summary>
        /// <param name="rect">Drawing region.</param>
        public override void DrawPlaceholder(CGRect rect)
        {
            // Centres one line vertically. E.g. rect height 44 and LineHeight 18 give an offset of
            // 13. The height stays the full rect height.
            var vCenter = (rect.Height - Font.LineHeight) / 2;
            CGRect phRect = new CGRect(rect.X, vCenter, rect.Width, rect.Height);

            // Sets the colour on the current graphics context, so it must happen before
            // DrawString. A null colour leaves the context colour unchanged.
            if (PlaceholderColor != null)
            {
                var color = PlaceholderColor;
                color.SetFill();
                color.SetStroke();
                color.SetColor();
            }
            Placeholder.DrawString(phRect, Font);
        }

        /// <summary>
        /// Null unless assigned. LayoutSubviews reads it to skip license validation in design mode.
        /// </summary>
        public ISite Site { get; set; }

        public event EventHandler Disposed;
    }
}
