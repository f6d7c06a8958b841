using System;
using Android.Text;
using Android.Content.Res;
using Android.Content;
using C1.Android.Core;
using Android.Util;
using Android.Runtime;
using Android.Graphics;
using Android.Widget;
using System.ComponentModel;
using Android.Views;
using Android.Views.InputMethods;

namespace C1.Android.Input
{
    /// <summary>
    /// Represents a control that allows entering and editing an input text using a mask.
    /// </summary>
    [C1LicensedControl]
    public class C1MaskedTextView : C1ClearableEditText, IDependencyObject, IComponent, IFlowDirection
    {
        /// <summary>
        /// This is true only while the Text setter raises TextChanged.
        /// </summary>
        private bool _changingText;

        private const string MaskPropertyName = "Mask";
        private const string PromptCharPropertyName = "PromptChar";
        private const string ValuePropertyName = "Value";
        private const string PaddingPropertyName = "Padding";
        private const string PlaceholderPropertyName = "Placeholder";
        private const string PlaceholderColorPropertyName = "PlaceholderColor";
        /// <summary>
        /// This is the mask applied to empty input; it is recomputed on every mask change.
        /// </summary>
        internal string initMaskedString;
        private DelayCallback laterCallback;

        /// <summary>
        /// These statics must stay declared above the property registrations that read them. Static
        /// initializers run in textual order, so moving them below would register 0 and null as the
        /// defaults.
        /// </summary>
        private static float s_fontSize = 15F;
        private static string s_fontFamilyName = "";

		/// <summary>
		/// Identifies the <see cref="Mask"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaskProperty = 
			DependencyPropertyEx.Register<C1MaskedTextView, string>(MaskPropertyName, 
                                          string.Empty,
                                          null,
										  (s, o, n) =>
										  {
											  s.OnMaskPropertyChanged(MaskPropertyName, o, n, true);
										  }); 
		/// <summary>
		/// Identifies the <see cref="PromptChar"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PromptCharProperty = 
			DependencyPropertyEx.Register<C1MaskedTextView, char>(PromptCharPropertyName, 
										  '_', 
                                          null,
										  (s, o, n) =>
										  {
											  s.OnPromptCharPropertyChanged(PromptCharPropertyName, o, n, true);
										  }); 
		/// <summary>
		/// Identifies the <see cref="Value"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ValueProperty = 
			DependencyPropertyEx.Register<C1MaskedTextView, string>(ValuePropertyName, 
                                          string.Empty,
                                          null,
										  (s, o, n) =>
										  {
											  s.OnValuePropertyChanged(ValuePropertyName, o, n, true);
										  });
        /// <summary>
        /// Identifies the <see cref="ShowClearButton"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowClearButtonProperty =
            DependencyPropertyEx.Register<C1MaskedTextView, bool>(nameof(ShowClearButton),
                                          false,
                                          null,
                                          (s , o, n) =>
                                          {
                                              s.OnShowClearButtonPropertyChanged(o, n);
                                          }); 
        /// <summary>
        /// Identifies the <see cref="PlaceholderColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PlaceholderColorProperty =
            DependencyPropertyEx.Register<C1MaskedTextView, Color>(nameof(PlaceholderColor),
                                          C1.Android.Core.ThemeEx.ForegroundColor,
                                          null,
                                          (s, o, n) =>
                                          {
                                              s.OnPlaceholderColorPropertyChanged(o, n);
                                          });
        /// <summary>
        /// Identifies the FlowDirection dependency property.
        /// </summary>
        public static readonly DependencyProperty FlowDirectionProperty =
            DependencyPropertyEx.Register<C1MaskedTextView, FlowDirection>(nameof(FlowDirection),
                                          C1.Android.Core.FlowDirection.Default,
                                          null,
                                          (s, o, n) =>
                                          {
                                              s.OnFlowDirectionPropertyChanged(o, n);
                                          });
        /// <summary>
        /// Identifies the Text dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyPropertyEx.Register<C1MaskedTextView, string>(nameof(Text),
                                          string.Empty,
                                          null,
                                          (s, o, n) =>
                                          {
                                              s.OnTextPropertyChanged(o, n);
                                          });
        /// <summary>
        /// Identifies the <see cref="Placeholder"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PlaceholderProperty =
            DependencyPropertyEx.Register<C1MaskedTextView, string>(nameof(Placeholder),
                                          string.Empty,
                                          null,
                                          (s, o, n) =>
                                          {
                                              s.OnPlaceholderPropertyChanged(o, n);
                                          });
        /// <summary>
        /// Identifies the FontSize dependency property.
        /// </summary>
        public static readonly DependencyProperty FontSizeProperty =
            DependencyPropertyEx.Register<C1MaskedTextView, double>(nameof(FontSize),
                                          s_fontSize,
                                          null,
                                          (s, o, n) =>
                                          {
                                              s.OnFontSizePropertyChanged(o, n);
                                          });
        /// <summary>
        /// Identifies the FontFamily dependency property.
        /// </summary>
        public static readonly DependencyProperty FontFamilyProperty =
            DependencyPropertyEx.Register<C1MaskedTextView, string>(nameof(FontFamily),
                                          s_fontFamilyName,
                                          null,
                                          (s, o, n) =>
                                          {
                                              s.OnFontFamilyPropertyChanged(o, n);
                                          });
        /// <summary>
        /// Identifies the FontAttributes dependency property.
        /// </summary>
        public static readonly DependencyProperty FontAttributesProperty =
            DependencyPropertyEx.Register<C1MaskedTextView, TypefaceStyle?>(nameof(FontAttributes),
                                          default(TypefaceStyle?),
                                          null,
                                          (s, o, n) =>
                                          {
                                              s.OnFontAttributesPropertyChanged(o, n);
                                          });
        /// <summary>
        /// Identifies the TextColor dependency property.
        /// </summary>
        public static readonly DependencyProperty TextColorProperty =
            DependencyPropertyEx.Register<C1MaskedTextView, Color>(nameof(TextColor),
                                          C1.Android.Core.ThemeEx.ForegroundColor,
                                          null,
                                          (s, o, n) =>
                                          {
                                              s.OnTextColorPropertyChanged(o, n);
                                          });
        /// <summary>
        /// Identifies the TextAlignment dependency property.
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty =
            DependencyPropertyEx.Register<C1MaskedTextView, TextAlignment>(nameof(TextAlignment),
                                          TextAlignment.TextStart,
                                          null,
                                          (s, o, n) =>
                                          {
                                              s.OnTextAlignmentPropertyChanged(o, n);
                                          });
        /// <summary>
        /// Identifies the KeyboardType dependency property.
        /// </summary>
        public static readonly DependencyProperty KeyboardTypeProperty = 
            DependencyPropertyEx.Register<C1MaskedTextView, InputTypes>(nameof(KeyboardType), 
                                          InputTypes.ClassText,
                                          null,
                                          (s, o, n) =>
                                          {
                                              s.OnKeyboardTypePropertyChanged(o, n);
                                          });
        internal MaskHandler MaskHandler { get; set; }
        private ITextWatcher TextWatcher { get; set; }

        /// <summary>
        /// Gets or sets the site of the component.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Occurs when the component is disposed.
        /// </summary>
        public event EventHandler Disposed;

        protected void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        protected object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        #region Internal events

        /// <summary>
        /// These are kept as fields so the same delegate instances can be removed and re-added
        /// around programmatic edits.
        /// </summary>
        private event EventHandler<global::Android.Text.TextChangedEventArgs> beforeTextChanged;
        private event EventHandler<global::Android.Text.TextChangedEventArgs> onTextChanged;

        #endregion

        public C1MaskedTextView(Context context) : base(context, false)
        {
            Init(context);
        }

        public C1MaskedTextView(Context context, IAttributeSet attrs) : base(context, false, attrs)
        {
            Init(context, attrs);
        }

        private void Init(Context context, IAttributeSet attrs = null)
        {
            AfterTextChanged += C1MaskedTextView_AfterTextChanged;
            EditorAction += C1MaskedTextView_EditorAction;
            this.MaskHandler = new MaskHandler(this);

            //styled attribute of the C1MaskedTextView
            if (attrs != null)
            {
                TypedArray styled = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.C1MaskedTextView, 0, 0);
                try
                {
                    string strMask = styled.GetString(Resource.Styleable.C1MaskedTextView_c1_mask);

                    if (Mask != strMask)
                        Mask = strMask;

                    string strPromptChar = styled.GetString(Resource.Styleable.C1MaskedTextView_c1_promptChar);
                    // Only the first character of the attribute string is used, for example "#*"
                    // gives '#'.
                    if (!string.IsNullOrEmpty(strPromptChar) && strPromptChar.ToCharArray()[0] != PromptChar)
                       PromptChar = strPromptChar.ToCharArray()[0];

                    string strPlaceholder = styled.GetString(Resource.Styleable.C1MaskedTextView_c1_placeholder1);
                    if (!string.IsNullOrEmpty(strPlaceholder) && Placeholder != strPlaceholder)
                        Placeholder = strPlaceholder;

                    string colorPlaceholder = styled.GetString(Resource.Styleable.C1MaskedTextView_c1_placeholderColor);
                    // Color.ParseColor throws for strings it cannot parse, such as anything other
                    // than "#RRGGBB", "#AARRGGBB" or a known color name.
                    if (!string.IsNullOrEmpty(colorPlaceholder) && Color.ParseColor(colorPlaceholder)!=PlaceholderColor)
                        PlaceholderColor = Color.ParseColor(colorPlaceholder);

                    string um = styled.GetString(Resource.Styleable.C1MaskedTextView_c1_textAlignment);
                    // Enum.Parse is case-sensitive and throws for names that are not TextAlignment
                    // members, so the attribute must read like "Center".
                    if (!string.IsNullOrEmpty(um) && (TextAlignment)System.Enum.Parse(typeof(TextAlignment), um) != TextAlignment)
                        TextAlignment = (TextAlignment)System.Enum.Parse(typeof(TextAlignment), um);
                }
                finally
                {
                    // Recycle runs in finally so the TypedArray is returned even when parsing
                    // throws.
                    styled.Recycle();
                }
            }

            if (this.MaskHandler == null)
                this.MaskHandler = new MaskHandler(this);

            this.TextWatcher = new MaskTextFieldDelegate(this.MaskHandler, this);
            laterCallback = new DelayCallback(this, HandleMessageCallback);

            // Before-change notifications are forwarded synchronously so the watcher records the
            // text before the edit. Only the after-change step is deferred.
            beforeTextChanged = (sender, e) =>
            {
                TextWatcher.BeforeTextChanged(e.Text.ToString(), e.Start, e.BeforeCount, e.AfterCount);
            };
            // Both handlers are detached before deferring, so edits the watcher makes while
            // reformatting do not re-enter this handler. They stay detached until
            // HandleMessageCallback runs, and any path that skips it leaves the control ignoring
            // edits.
            onTextChanged = (sender, e) =>
            {
                RemoveTextChanged();
                laterCallback.ProcessMessage(e, true);
            };

            AddTextChanged();
            // Default is resolved once at construction from the device configuration's layout
            // direction.
            if (FlowDirection == FlowDirection.Default)
                FlowDirection = context.Resources.Configuration.LayoutDirection == LayoutDirection.Rtl ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            // This reapplies direction on attach and keeps the current TextAlignment.
            LayoutDirection = FlowDirection == FlowDirection.RightToLeft ? LayoutDirection.Rtl : LayoutDirection.Ltr;
            base.UpdateLayoutDirection(FlowDirection);
        }

        #region Events

        private void C1MaskedTextView_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            // When the text is back to the blank mask, the control is emptied so the placeholder
            // hint shows instead.
            if (!string.IsNullOrEmpty(Placeholder) && string.Equals(Text, initMaskedString))
                SetBasePlaceHolder();
        }

        /// <summary>
        /// Occurs when text value is changed.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> TextChanged;

        internal virtual void OnTextChanged(TextChangedEventArgs e)
        {
            if (TextChanged != null)
            {
                TextChanged(this, e);
            }
        }

        /// <summary>
        /// Occurs when the input mask has been entered completely.
        /// </summary>
        public event EventHandler<CompletedEventArgs> Completed;

        /// <summary>
        /// Called when the mask has been entered completely. 
        /// </summary>
        protected internal virtual void OnCompleted(CompletedEventArgs e)
        {
            if (Completed != null)
            {
                Completed(this, e);
            }
        }

        #endregion

        #region Internal methods

        private void AddTextChanged()
        {
            base.BeforeTextChanged += beforeTextChanged;
            base.TextChanged += onTextChanged;
        }

        private void RemoveTextChanged()
        {
            base.BeforeTextChanged -= beforeTextChanged;
            base.TextChanged -= onTextChanged;
        }

        private void HandleMessageCallback(object sender, object callbackInfo)
        {
            var args = (global::Android.Text.TextChangedEventArgs)callbackInfo;
            TextWatcher.OnTextChanged(args.Text.ToString(), args.Start, args.BeforeCount, args.AfterCount);
            // Must come after the watcher call so its own rewrite of the text is not processed
            // again.
            AddTextChanged();
        }

        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);

            try
            {
                // Validation is skipped only when a site reports design mode and the view is also
                // in edit mode.
                if (Site == null || !Site.DesignMode || !this.IsInEditMode)
                    C1.Android.Core.LicenseManager.Validate(this.Context);
            }
            catch(System.Exception ex)
            {
                // Only UnauthorizedAccessException propagates; every other exception from
                // validation is swallowed.
                if (ex is System.UnauthorizedAccessException)
                    throw ex;
            }
        }
        /// <summary>
        /// A hardware key event raises Completed only on Enter key-up. A null event, which comes
        /// from an IME action button, always raises it. MaskFull is not checked here.
        /// </summary>
        private void C1MaskedTextView_EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            if (e.Event != null)
            {
                if (e.Event.KeyCode == Keycode.Enter && e.Event.Action == KeyEventActions.Up)
                {
                    OnCompleted(new CompletedEventArgs(Text));
                }
            }
            else
            {
                OnCompleted(new CompletedEventArgs(Text));
            }
        }
        internal void SoftKeyboardControl(bool hasFocus)
        {
            if (hasFocus)
            {
                InputMethodManager inputManager = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);
                // Forced show keeps the keyboard up until it is hidden explicitly. A toggle hides
                // it again if it is already showing.
                inputManager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.ImplicitOnly);
                return;
            }
            InputMethodManager inputMethodManager = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);
            inputMethodManager.HideSoftInputFromWindow(this.WindowToken, 0);
        }
        internal void SetBasePlaceHolder()
        {
            // The text is cleared before the hint is set, because Android shows a hint only while
            // the text is empty.
            base.Text = null;
            base.Hint = Placeholder;
        }
        private bool IsMaskCompleted()
        {
            string str = this.Text;
            char[] chars = str.ToCharArray();
            // Any occurrence of PromptChar counts as an unfilled position, including a literal
            // equal to it. An empty text counts as complete.
            foreach (var c in chars)
            {
                if (c.Equals(this.PromptChar))
                {
                    return false;
                }
            }
            return true;
        }

        private void OnShowClearButton(bool isShowClearButton)
        {
            this.showClearButton = isShowClearButton;
        }

        #endregion

        #region Properties

        #region Read Only

        /// <summary>
        /// Gets a value indicating whether the text has been entered fully corresponding to the mask.
        /// </summary>
        public bool MaskFull => this.MaskHandler.MaskFull;

        /// <summary>
		/// Gets a value indicating whether the mask is completed.
		/// </summary>
		public bool MaskCompleted => this.MaskHandler.MaskFull;
        #endregion

        #region Read Write

        /// <summary>
        /// Gets or sets a value that determines whether the clear button displays when the control has a text value.
        /// </summary>
        public bool ShowClearButton
        {
            get { return (bool)GetValue(ShowClearButtonProperty); }
            set { SetValue(ShowClearButtonProperty, value); }
        }

        /// <summary>
        /// Gets or sets the raw value without the literals of the mask.
        /// </summary>
        public string Value
        {
            get
            {
                // This is derived from the displayed text on every read, with mask literals
                // stripped; the stored dependency value is not returned.
                return this.MaskHandler.GetRawValue(base.Text);
            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the mask describing the acceptable format of input text.
        /// </summary>
        public string Mask
        {
            get { return (string)GetValue(MaskProperty); }
            set { SetValue(MaskProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="Placeholder"/> font color.
        /// </summary>
        public Color PlaceholderColor
        {
            get { return (Color)GetValue(PlaceholderColorProperty); }
            set { SetValue(PlaceholderColorProperty, value);}
        }

        /// <summary>
        /// Gets or sets the flow direction of the layout.
        /// </summary>
        public FlowDirection FlowDirection
        {
            get { return (FlowDirection)GetValue(FlowDirectionProperty); }
            set { SetValue(FlowDirectionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the prompt character used to identify the character positions between mask separators.
        /// </summary>
        public char PromptChar
        {
            get { return (char)GetValue(PromptCharProperty); }
            set { SetValue(PromptCharProperty, value); }
        }
        /// <summary>
        /// Gets or sets the text with the mask applied.
        /// </summary>
        public string Text
        {
            get { return base.Text; }
            set {
                // A null value is ignored, and so is a value equal to the current text.
                if (base.Text != value && value != null)
                {
                    // The event args are built before base.Text changes so the old text is
                    // captured.
                    var args = new TextChangedEventArgs(GetOldText(base.Text), value);
                    // This reads Value from the text still displayed, before base.Text is replaced
                    // below.
                    ToggleClearButton(this.Value);
                    // With a placeholder set, an empty string clears the text so the hint shows
                    // instead of a row of prompt characters.
                    base.Text = !string.IsNullOrEmpty(this.Placeholder) && value == "" ? null : this.MaskHandler.ApplyMaskTo(value);

                    try
                    {
                        // While TextChanged handlers run, OnValuePropertyChanged returns early, so
                        // a Value set from a handler does not rewrite base.Text. The finally block
                        // resets the flag even if a handler throws.
                        _changingText = true;
                        OnTextChanged(args);
                    }
                    finally
                    {
                        _changingText = false;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the text to be displayed when the actual value is empty.
        /// </summary>
        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font size.
        /// </summary>
        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the type of keyboard.
        /// </summary>
        public InputTypes KeyboardType
        {
            get { return (InputTypes)GetValue(KeyboardTypeProperty); }
            set { SetValue(KeyboardTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text color.
        /// </summary>
        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text alignment setting for the text. 
        /// </summary>
        public override TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font family.
        /// </summary>
        public string FontFamily
        {
            get { return (string)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font attributes.
        /// </summary>
        public TypefaceStyle? FontAttributes
        {
            get { return (TypefaceStyle?)GetValue(FontAttributesProperty); }
            set { SetValue(FontAttributesProperty, value); }
        }
        #endregion
        #endregion
        /// <summary>
        /// Reacts to the change of the ShowClearButton DependencyProperty.
        /// </summary>
        /// <param name="oldValue">old value</param>
        /// <param name="newValue">new value</param>
        internal virtual void OnShowClearButtonPropertyChanged(bool oldValue, bool newValue)
        {
            if (oldValue != newValue)
            {
                OnShowClearButton(newValue);
            }
        }

        /// <summary>
        /// Reacts to the change of the KeyboardType DependencyProperty.
        /// </summary>
        /// <param name="oldValue">old value</param>
        /// <param name="newValue">new value</param>
        private void OnKeyboardTypePropertyChanged(InputTypes oldValue, InputTypes newValue)
        {
            if (oldValue != newValue)
            {
               // SetRawInputType changes the keyboard shown without replacing the text
               // transformation, so masked text is not altered.
               this.SetRawInputType(newValue);
            }
        }

        /// <summary>
        /// Reacts to the change of the TextAlignment DependencyProperty.
        /// </summary>
        /// <param name="oldValue">old value</param>
        /// <param name="newValue">new value</param>
        private void OnTextAlignmentPropertyChanged(TextAlignment oldValue, TextAlignment newValue)
        {
            if (oldValue != newValue)
            {
                // The view's own alignment and gravity are set together so both agree. Unknown
                // values fall back to Center.
                base.TextAlignment = newValue;
                switch (newValue)
                {
                    case TextAlignment.Center:
                        this.Gravity = (GravityFlags.Center);
                        break;
                    case TextAlignment.TextStart:
                        this.Gravity = (GravityFlags.Start);
                        break;
                    case TextAlignment.TextEnd:
                        this.Gravity = (GravityFlags.End);
                        break;
                    default:
                        this.Gravity = (GravityFlags.Center);
                        break;
                }
            }
        }

        /// <summary>
        /// Reacts to the change of the TextColor DependencyProperty.
        /// </summary>
        /// <param name="oldValue">old value</param>
        /// <param name="newValue">new value</param>
        private void OnTextColorPropertyChanged(Color oldValue, Color newValue)
        {
            if (oldValue != newValue)
            {
                this.SetTextColor(newValue);
            }
        }

        /// <summary>
        /// Reacts to the change of the Text DependencyProperty.
        /// </summary>
        /// <param name="oldValue">old value</param>
        /// <param name="newValue">new value</param>
        private void OnTextPropertyChanged(string oldValue, string newValue)
        {
            // This skips the update when the control already shows newValue. Unlike the Text
            // setter, it does not suppress Value changes made by handlers.
            if (oldValue != newValue && Text != newValue && newValue != null)
            {
                var args = new TextChangedEventArgs(GetOldText(oldValue), newValue);
                base.Text = !string.IsNullOrEmpty(this.Placeholder) && newValue == "" ? null : this.MaskHandler.ApplyMaskTo(newValue);
                OnTextChanged(args);
            }
        }

        /// <summary>
        /// Reacts to the change of the FontSize DependencyProperty.
        /// </summary>
        /// <param name="oldValue">old value</param>
        /// <param name="newValue">new value</param>
        private void OnFontSizePropertyChanged(double oldValue, double newValue)
        {
            if (oldValue != newValue)
            {
                // Sp units scale with the user's system font-size setting.
                this.SetTextSize(ComplexUnitType.Sp, (float)newValue);
            }
        }

        /// <summary>
        /// Reacts to the change of the FontFamily DependencyProperty.
        /// </summary>
        /// <param name="oldValue">old value</param>
        /// <param name="newValue">new value</param>
        private void OnFontFamilyPropertyChanged(string oldValue, string newValue)
        {
            if (oldValue != newValue)
            {
                // Null font attributes fall back to Normal, and the current style is kept when
                // only the family changes.
                this.Typeface = Typeface.Create(newValue, FontAttributes ?? TypefaceStyle.Normal);
            }
        }

        /// <summary>
        /// Reacts to the change of the FontAttributes DependencyProperty.
        /// </summary>
        /// <param name="oldValue">old value</param>
        /// <param name="newValue">new value</param>
        private void OnFontAttributesPropertyChanged(TypefaceStyle? oldValue, TypefaceStyle? newValue)
        {
            if (oldValue != newValue)
            {
                // The current family is kept when only the style changes.
                this.Typeface = Typeface.Create(this.FontFamily, newValue ?? TypefaceStyle.Normal);
            }
        }

        /// <summary>
        /// Reacts to the change of the FlowDirection DependencyProperty.
        /// </summary>
        /// <param name="oldValue">old value</param>
        /// <param name="newValue">new value</param>
        private void OnFlowDirectionPropertyChanged(FlowDirection oldValue, FlowDirection newValue)
        {
            if (oldValue != newValue)
            {
                UpdateLayoutDirection(newValue);
            }
        }

		/// <summary>
		/// Called when the layout direction is changed.
		/// </summary>
		/// <param name="layoutDirection">FlowDirection instance.</param>
		public void UpdateLayoutDirection(FlowDirection layoutDirection)
		{
			// The change handler acts only on differing values, which bounds re-entry through this
			// assignment.
			FlowDirection = layoutDirection;
			LayoutDirection = layoutDirection == FlowDirection.RightToLeft ? LayoutDirection.Rtl : LayoutDirection.Ltr;
            // Right-to-left aligns text to the end and left-to-right to the start. Any earlier
            // TextAlignment is replaced.
            TextAlignment = layoutDirection == FlowDirection.RightToLeft ? TextAlignment.TextEnd : TextAlignment.TextStart;
			base.UpdateLayoutDirection(layoutDirection);
		}

        /// <summary>
        /// Reacts to the change of the Mask DependencyProperty.
        /// </summary>
        /// <param name="propertyName">The property name is "Mask".</param>
        /// <param name="oldValue">old value</param>
        /// <param name="newValue">new value</param>
        /// <param name="needRefresh">A value indicating whether need refresh.</param>
        private void OnMaskPropertyChanged(string propertyName, string oldValue, string newValue, bool needRefresh)
        {
            
            // Handlers are detached while the text is re-masked so the watcher does not treat the
            // reformat as typing. They are reattached at the end of this method.
            RemoveTextChanged();
            if (this.MaskHandler == null)
                this.MaskHandler = new MaskHandler(this);
            this.MaskHandler.Mask = newValue;
            base.Text = this.MaskHandler.ApplyMaskTo(base.Text);
            ToggleClearButton(this.Value);
            // The blank mask (prompts and literals only) is kept so other code can tell "nothing
            // entered" by comparing it with Text.
            initMaskedString = this.MaskHandler.ApplyMaskTo("");
            AddTextChanged();
        }

        /// <summary>
        /// Reacts to the change of the PromptChar DependencyProperty.
        /// </summary>
        /// <param name="propertyName">The property name is "PromptChar".</param>
        /// <param name="oldValue">old value</param>
        /// <param name="newValue">new value</param>
        /// <param name="needRefresh">A value indicating whether need refresh.</param>
        private void OnPromptCharPropertyChanged(string propertyName, char oldValue, char newValue, bool needRefresh)
        {
            // A zero character is rejected, because prompt positions would be indistinguishable
            // from filled ones.
            if (newValue == 0)
            {
                throw new InvalidCastException("Invalid value for property PromptChar.");
            }
            if (oldValue != newValue)
            {
                RemoveTextChanged();
                base.Text = this.MaskHandler.ApplyMaskTo(base.Text);
                initMaskedString = this.MaskHandler.ApplyMaskTo("");
                AddTextChanged();
            }
        }

        private void OnValuePropertyChanged(string propertyName, string oldValue, string newValue, bool needRefresh)
        {
            if (_changingText)
                return;
            if (this.MaskHandler == null) this.MaskHandler = new MaskHandler(this);
            ToggleClearButton(newValue);
            // The raw value is run through the mask, so literals are inserted and prompt
            // characters fill unentered positions.
            base.Text = this.MaskHandler.ApplyMaskTo(newValue);
        }

        /// <summary>
        /// Reacts to the change of the PlaceholderColor DependencyProperty.
        /// </summary>
        /// <param name="oldValue">old value</param>
        /// <param name="newValue">new value</param>
        private void OnPlaceholderColorPropertyChanged(Color oldValue, Color newValue)
        {
            if (newValue != oldValue)
            {
                this.SetHintTextColor(PlaceholderColor);
            }
        }

        /// <summary>
        /// Reacts to the change of the Placeholder DependencyProperty.
        /// </summary>
        /// <param name="oldValue">old value</param>
        /// <param name="newValue">new value</param>
        private void OnPlaceholderPropertyChanged(string oldValue,string newValue)
        {
            // A null placeholder leaves the current hint and text untouched.
            if (newValue != null)
            {
                // The hint replaces the text only when nothing has been entered: the text equals
                // the blank mask, or there is no mask and the text is empty.
                if (string.Equals(Text, this.initMaskedString) || ((string.IsNullOrEmpty(this.Text)) && (string.IsNullOrEmpty(this.initMaskedString))))
                {
                    base.Text = null;
                    this.Hint = newValue;
                }
            }
        }

        private string GetOldText(string tempOldText)
        {
            var oldText = tempOldText;
            // The watcher's recorded OldText takes priority over the value passed in.
            if (this.TextWatcher != null && this.TextWatcher is MaskTextFieldDelegate)
                oldText = ((MaskTextFieldDelegate)this.TextWatcher).OldText;
            if (!string.IsNullOrEmpty(oldText))
                return oldText;

            // When no earlier text is known, the blank mask stands in. The event then reports the
            // empty masked form rather than an empty string.
            return this.MaskHandler.ApplyMaskTo(oldText);
        }

        private void ToggleClearButton(string value)
        {
            if(!string.IsNullOrEmpty(value))
            {
                // The base class shows the clear button only while hasRealValue is true. It is
                // driven by the raw value, so a blank mask alone does not count.
                hasRealValue = true;
                return;
            }
            hasRealValue = false;
        }
    }
}
