namespace C1.Win.GaldaZoPanel
{
    using System;
    using System.ComponentModel;
    using System.Xml;
    using System.Windows.Forms;
    using System.ComponentModel.Design.Serialization;
    using System.ComponentModel.Design;
    using System.Drawing.Design;
    using C1.Win.GaldaZoPanel.Design;
    using C1.Win.GaldaZoPanel.Localization;

    /// <summary>
    /// Displays a single line of text with a mask specification on it.
    /// </summary>
    /// <seealso cref="MaskedTextBox"/>
    [DefaultEvent("TextChanged")]
    public class InputMaskedTextBox : InputComponent
    {
        #region Constructors and destructors
        // Public constructors
        /// <summary>
        /// Initializes a new instance of the InputMaskedTextBox class.
        /// </summary>
        public InputMaskedTextBox()
        {
        }
        #endregion

        #region Internal methods
        internal override void CreateElement()
        {
            XInputElement = new MaskedTextBoxElement(this);
        }

        /// <summary>
        /// Restores the state written by Save. Every fallback here must equal the value that Save
        /// leaves out, because Save writes no attribute for a default. If the two disagree, a saved
        /// default comes back as something else on reload.
        /// </summary>
        internal override void Load(System.Xml.XmlNode node)
        {
            // Loads the shared properties first, so the masked-box attributes below are applied on
            // top of them.
            LoadProperties(node, ElementKeys.AllProperties);

            // The mask is applied before the prompt and format options that act on it. A missing
            // attribute gives an empty mask.
            this.Mask = InputUtil.Read(node, "mask", string.Empty);
            // Only the first character of the attribute is used. An absent or empty attribute
            // falls back to '_', the value Save omits.
            string s = InputUtil.Read(node, "promptChar", string.Empty);
            if (s.Length > 0) this.PromptChar = s[0];
            else this.PromptChar = '_';
            this.ResetOnPrompt = InputUtil.Read(node, "resetOnPrompt", true);
            this.ResetOnSpace = InputUtil.Read(node, "resetOnSpace", true);
            this.AllowPromptAsInput = InputUtil.Read(node, "allowPromptAsInput", true);
            this.HidePromptOnLeave = InputUtil.Read(node, "hidePromptOnLeave", false);
            this.AsciiOnly = InputUtil.Read(node, "asciiOnly", false);
            this.BeepOnError = InputUtil.Read(node, "beepOnError", false);
            // Enum attributes are stored by name, for example "Insert". Enum.Parse throws
            // ArgumentException on a name it does not recognise, so a bad attribute aborts the
            // whole load. It does not fall back to the default.
            s = InputUtil.Read(node, "insertKeyMode", string.Empty);
            if (s.Length > 0) this.InsertKeyMode =
                (InsertKeyMode)Enum.Parse(typeof(InsertKeyMode), s);
            else this.InsertKeyMode = InsertKeyMode.Default;
            this.SkipLiterals = InputUtil.Read(node, "skipLiterals", true);
            // The fallback IncludeLiterals matches the value Save omits for CutCopyMaskFormat.
            s = InputUtil.Read(node, "cutCopyMaskFormat", string.Empty);
            if (s.Length > 0) this.CutCopyMaskFormat =
                (MaskFormat)Enum.Parse(typeof(MaskFormat), s);
            else this.CutCopyMaskFormat = MaskFormat.IncludeLiterals;
            // The fallback IncludeLiterals matches the value Save omits for TextMaskFormat.
            s = InputUtil.Read(node, "textMaskFormat", string.Empty);
            if (s.Length > 0) this.TextMaskFormat =
                (MaskFormat)Enum.Parse(typeof(MaskFormat), s);
            else this.TextMaskFormat = MaskFormat.IncludeLiterals;
            // This goes through the ReadOnly property, so the contained control is updated only
            // when the value actually changes.
            this.ReadOnly = InputUtil.Read(node, "readOnly", false);
            // The fallback Left matches the value Save omits for TextAlign.
            s = InputUtil.Read(node, "textAlign", string.Empty);
            if (s.Length > 0) this.TextAlign = 
                (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), s);
            else this.TextAlign = HorizontalAlignment.Left;
        }

        /// <summary>
        /// Writes one "maskedTextBox" element. Attributes equal to their defaults are left out to
        /// keep the XML short, and Load restores those same defaults.
        /// </summary>
        internal override void Save(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("maskedTextBox");
            // Attributes can only be written while the start tag is still open. All of these calls
            // must therefore come before any child content and before WriteEndElement.
            SaveProperties(writer, ElementKeys.AllProperties);

            // The last argument is the same default that Load falls back to for this attribute.
            InputUtil.Write(writer, "mask", this.Mask, string.Empty);
            // A prompt of '_' is not written at all. Load treats a missing attribute as '_'.
            if (this.PromptChar != '_') 
                writer.WriteAttributeString("promptChar", this.PromptChar.ToString());
            InputUtil.Write(writer, "resetOnPrompt", this.ResetOnPrompt, true);
            InputUtil.Write(writer, "resetOnSpace", this.ResetOnSpace, true);
            InputUtil.Write(writer, "allowPromptAsInput", this.AllowPromptAsInput, true);
            InputUtil.Write(writer, "hidePromptOnLeave", this.HidePromptOnLeave, false);
            InputUtil.Write(writer, "asciiOnly", this.AsciiOnly, false);
            InputUtil.Write(writer, "beepOnError", this.BeepOnError, false);
            // Enum values are written by name with ToString(), which is the form Enum.Parse reads
            // back in Load.
            if (this.InsertKeyMode != InsertKeyMode.Default) writer.WriteAttributeString(
                "insertKeyMode", this.InsertKeyMode.ToString()); 
            InputUtil.Write(writer, "skipLiterals", this.SkipLiterals, true);
            if (this.CutCopyMaskFormat != MaskFormat.IncludeLiterals) writer.WriteAttributeString(
                "cutCopyMaskFormat", this.CutCopyMaskFormat.ToString()); 
            if (this.TextMaskFormat != MaskFormat.IncludeLiterals) writer.WriteAttributeString(
                "textMaskFormat", this.TextMaskFormat.ToString()); 
            InputUtil.Write(writer, "readOnly", this.ReadOnly, false);
            if (this.TextAlign != HorizontalAlignment.Left) writer.WriteAttributeString(
                "textAlign", this.TextAlign.ToString()); 
            // Closes the element opened at the start. Skipping this would leave the writer's
            // element stack unbalanced for whatever is saved next.
            writer.WriteEndElement();
        }
        #endregion

        #region Input masked text box properties
        // Input masked text box properties
        /// <summary>
        /// Indicates whether the prompt character is valid as input.
        /// </summary>
        /// <value>
        /// <b>True</b> if the prompt character is valid as input; otherwise, <b>false</b>.
        /// The default is <b>true</b>.
        /// </value>
        [C1Category("Behavior")]
        [C1Description("InputMaskedTextBox.AllowPromptAsInput", "Indicates whether the prompt character is valid as input.")]
        [DefaultValue(true)]
        public bool AllowPromptAsInput
        {
            // This and most properties below hold no state of their own. They read and write the
            // contained MaskedTextBox directly.
            get { return this.MaskedTextBox.AllowPromptAsInput; }
            set { this.MaskedTextBox.AllowPromptAsInput = value; }
        }

        /// <summary>
        /// Indicates whether only ASCII characters are accepted as valid input.
        /// </summary>
        /// <value>
        /// <b>True</b> if the masked text box accepts only ASCII input; otherwise, 
        /// <b>false</b>. The default is <b>false</b>.<para/>
        /// When this property is set to <b>true</b>, non-ASCII characters are rejected
        /// when they are typed in or pasted into the masked text box. When this property 
        /// is set to <b>false</b>, non-ASCII input is treated as valid character input.
        /// </value>
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1Category("Behavior")]
        [C1Description("InputMaskedTextBox.AsciiOnly", "Indicates whether only ASCII characters are accepted as valid input.")]
        [DefaultValue(false)]
        public bool AsciiOnly
        {
            get { return this.MaskedTextBox.AsciiOnly; }
            set { this.MaskedTextBox.AsciiOnly = value; }
        }

        /// <summary>
        /// Indicates whether the masked text box will beep when an invalid character is 
        /// typed.
        /// </summary>
        /// <value>
        /// <b>True</b> if the masked text box is set to beep on error; otherwise, 
        /// <b>false</b>. The default is <b>false</b>.
        /// </value>
        [C1Category("Behavior")]
        [C1Description("InputMaskedTextBox.BeepOnError", "Indicates whether the masked text box will beep when an invalid character is typed.")]
        [DefaultValue(false)]
        public bool BeepOnError
        {
            get { return this.MaskedTextBox.BeepOnError; }
            set { this.MaskedTextBox.BeepOnError = value; }
        }

        /// <summary>
        /// Indicates whether the text to be copied to the clipboard includes literals 
        /// and/or prompt characters.
        /// </summary>
        /// <value>
        /// One of the <see cref="MaskFormat"/> values. The default is 
        /// <b>MaskFormat.IncludeLiterals</b>.
        /// </value>
        [C1Category("Behavior")]
        [C1Description("InputMaskedTextBox.CutCopyMaskFormat", "Indicates whether the text to be copied to the clipboard includes literals and/or prompt characters.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(MaskFormat.IncludeLiterals)]
        public MaskFormat CutCopyMaskFormat
        {
            get { return this.MaskedTextBox.CutCopyMaskFormat; }
            set { this.MaskedTextBox.CutCopyMaskFormat = value; }
        }

        /// <summary>
        /// Indicates whether the prompt characters in the input mask are hidden when the
        /// masked text box loses focus.
        /// </summary>
        /// <value>
        /// <b>True</b> to have the prompt text hidden when the masked text box does not
        /// have the input focus; otherwise, <b>false</b>. The default is <b>false</b>.
        /// </value>
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1Category("Behavior")]
        [C1Description("InputMaskedTextBox.HidePromptOnLeave", "Indicates whether the prompt characters in the input mask are hidden when the masked text box loses focus.")]
        [DefaultValue(false)]
        public bool HidePromptOnLeave
        {
            get { return this.MaskedTextBox.HidePromptOnLeave; }
            set { this.MaskedTextBox.HidePromptOnLeave = value; }
        }

        /// <summary>
        /// The text insertion mode of the masked text box.
        /// </summary>
        /// <value>
        /// One of the <see cref="InsertKeyMode"/> values. The default is 
        /// <b>InsertKeyMode.Default</b>.
        /// </value>
        [DefaultValue(InsertKeyMode.Default)]
        [C1Category("Behavior")]
        [C1Description("InputMaskedTextBox.InsertKeyMode", "The text insertion mode of the masked text box.")]
        public InsertKeyMode InsertKeyMode
        {
            get { return this.MaskedTextBox.InsertKeyMode; }
            set { this.MaskedTextBox.InsertKeyMode = value; }
        }

        /// <summary>
        /// The input mask to use at run time.
        /// </summary>
        /// <value>A mask specifying the valid input characters and their position in the
        /// masked text box. The default is an empty string ("").</value>
        /// <exception cref="ArgumentException">
        /// The mask specified is not a valid mask.
        /// </exception>
        [C1Category("Behavior")]
        [C1Description("InputMaskedTextBox.Mask", "The input mask to use at run time.")]
        [DefaultValue("")]
        [Localizable(true)]
        [Editor(typeof(InputMaskPropertyEditor), typeof(UITypeEditor))]
        public string Mask
        {
            // An invalid mask throws ArgumentException from the contained control, as the
            // documentation above notes.
            get { return this.MaskedTextBox.Mask; }
            set { this.MaskedTextBox.Mask = value; }
        }

        /// <summary>
        /// The character used to represent the absence of user input in InputMaskedTextBox.
        /// </summary>
        /// <remarks>
        /// On display, each prompt character position in the input mask will have the 
        /// prompt character.
        /// </remarks>
        /// <value>The character used as a placeholder for unassigned masked data 
        /// positions. The default is '_'.</value>
        /// <seealso cref="ResetOnPrompt"/>
        [C1Category("Behavior")]
        [C1Description("InputMaskedTextBox.PromptChar", "The character used to represent the absence of user input in InputMaskedTextBox.")]
        [DefaultValue('_')]
        [Localizable(true)]
        public char PromptChar
        {
            get { return this.MaskedTextBox.PromptChar; }
            set { this.MaskedTextBox.PromptChar = value; }
        }

        /// <summary>
        /// Indicates whether the contents of the component can be changed.
        /// </summary>
        /// <value>
        /// A value of <b>true</b> if the component cannot be edited at run time; otherwise, 
        /// <b>false</b>. The default is false.
        /// </value>
        [C1Category("Behavior")]
        [C1Description("InputMaskedTextBox.ReadOnly", "Indicates whether the contents of the component can be changed.")]
        [DefaultValue(false)]
        public bool ReadOnly
        {
            // The read-only flag is stored on the element, not on the contained control. The
            // control is synchronised from IsReadOnly through UpdateReadOnly.
            get { return this.XInputElement.ReadOnly; }
            set
            {
                // Only a real change updates the stored flag and pushes it to the control. Setting
                // the same value again does nothing.
                if (this.XInputElement.ReadOnly != value)
                {
                    this.XInputElement.ReadOnly = value;
                    this.UpdateReadOnly();
                }
            }
        }

        /// <summary>
        /// Determines how an input character that matches the prompt character is handled.
        /// </summary>
        /// <value>
        /// <b>True</b> if the prompt character entered as input resets the current
        /// editable position; otherwise, <b>false</b>. The default is <b>true</b>.
        /// </value>
        [DefaultValue(true)]
        [C1Category("Behavior")]
        [C1Description("InputMaskedTextBox.ResetOnPrompt", "Indicates whether the contents of the component can be changed.")]
        public bool ResetOnPrompt
        {
            get { return this.MaskedTextBox.ResetOnPrompt; }
            set { this.MaskedTextBox.ResetOnPrompt = value; }
        }

        /// <summary>
        /// Gets or sets a value that determines how a space input character should be 
        /// handled.
        /// </summary>
        /// <remarks>
        /// The default for this property is <b>true</b>.
        /// </remarks>
        [C1Category("Behavior")]
        [C1Description("InputMaskedTextBox.ResetOnSpace", "Gets or sets a value that determines how a space input character should be handled.")]
        [DefaultValue(true)]
        public bool ResetOnSpace
        {
            get { return this.MaskedTextBox.ResetOnSpace; }
            set { this.MaskedTextBox.ResetOnSpace = value; }
        }

        /// <summary>
        /// Indicates whether the user is allowed to reenter literal values.
        /// </summary>
        /// <value>
        /// <b>True</b> to have the user reenter any non-editable character that might 
        /// already exist in the succeeding character positions in the input mask; 
        /// otherwise, <b>false</b>. The default is <b>true</b>.
        /// </value>
        [C1Category("Behavior")]
        [C1Description("InputMaskedTextBox.SkipLiterals", "Indicates whether the user is allowed to reenter literal values.")]
        [DefaultValue(true)]
        public bool SkipLiterals
        {
            get { return this.MaskedTextBox.SkipLiterals; }
            set { this.MaskedTextBox.SkipLiterals = value; }
        }

        /// <summary>
        /// Gets or sets the current text in the masked text box.
        /// </summary>
        /// <value>The current text in the masked text box.</value>
        [Editor(typeof(InputMaskedTextEditor), typeof(UITypeEditor))]
        public override string Text
        {
            get
            {
                // The contained control formats the returned text according to TextMaskFormat.
                // With ExcludePromptAndLiterals, for example, the literals and prompts are
                // dropped.
                return this.MaskedTextBox.Text;
            }

            set
            {
                // A null value is stored as an empty string, so the element never receives null.
                if (value == null)
                    value = string.Empty;
                // Text is assigned through the element rather than straight to the MaskedTextBox,
                // while the getter reads the control directly.
                this.XInputMaskedTextBox.Text = value;
            }
        }

        /// <summary>
        /// Indicates whether the string returned from the Text property includes literals
        /// and/or prompt characters.
        /// </summary>
        /// <value>
        /// One of the <see cref="MaskFormat"/> values. The default is
        /// <b>MaskFormat.IncludeLiterals</b>.
        /// </value>
        [C1Category("Behavior")]
        [C1Description("InputMaskedTextBox.TextMaskFormat", "Indicates whether the string returned from the Text property includes literals and/or prompt characters.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(MaskFormat.IncludeLiterals)]
        public MaskFormat TextMaskFormat
        {
            get { return this.MaskedTextBox.TextMaskFormat; }
            set { this.MaskedTextBox.TextMaskFormat = value; }
        }

        /// <summary>
        /// Gets or sets how text is aligned in the InputMaskedTextBox.
        /// </summary>
        /// <value>One of the <see cref="HorizontalAlignment"/> values. The default is 
        /// HorizontalAlignment.Left.</value>
        [C1Category("Appearance")]
        [C1Description("InputMaskedTextBox.TextAlign", "Gets or sets how text is aligned in the InputMaskedTextBox.")]
        [DefaultValue(HorizontalAlignment.Left)]
        [Localizable(true)]
        public HorizontalAlignment TextAlign
        {
            get { return this.XInputMaskedTextBox.TextAlign; }
            set { this.XInputMaskedTextBox.TextAlign = value; }
        }

        // Input masked text box properties hidden in the designer
        /// <summary>
        /// Contains the masked output version of the text, without prompt characters
        /// and literals.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Content
        {
            // Both flags are false, so prompt and literal characters are excluded whatever
            // TextMaskFormat is set to. For example, mask "000-0000" holding "555-12__" gives
            // "55512".
            get { return this.MaskedTextProvider.ToString(false, false); }
        }

        /// <summary>
        /// Indicates the shortcut menu for the InputMaskedTextBox.
        /// </summary>
        /// <value>The <b>ContextMenu</b> for the masked text box.</value>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ContextMenu ContextMenu
        {
            get { return this.MaskedTextBox.ContextMenu; }
            set { this.MaskedTextBox.ContextMenu = value; }
        }

        /// <summary>
        /// Indicates whether the text insertion mode of the InputMaskedTextBox is 
        /// currently set to overwrite mode.
        /// </summary>
        /// <value>
        /// <b>True</b> if the masked text box is in overwrite mode; otherwise, <b>false</b>.
        /// </value>
        /// <remarks>
        /// This property is read-only and will change value when the insert mode changes.
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsOverwriteMode
        {
            get { return this.MaskedTextBox.IsOverwriteMode; }
        }

        /// <summary>
        /// Indicates whether all required inputs have been entered into the input mask.
        /// </summary>
        /// <value>
        /// <b>True</b> if all required input has been entered into the mask; otherwise,
        /// <b>false</b>.
        /// </value>
        /// <remarks>
        /// This property is read-only and will change value when all the required input
        /// has been entered.
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool MaskCompleted
        {
            get { return this.MaskedTextBox.MaskCompleted; }
        }

        /// <summary>
        /// Indicates whether all required and optional inputs have been entered into the 
        /// input mask.
        /// </summary>
        /// <value>
        /// <b>True</b> if all required and optional input has been entered; otherwise,
        /// <b>false</b>.
        /// </value>
        /// <remarks>
        /// This property is read-only and will change value when all the required and
        /// optional input has been entered.
        /// </remarks>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool MaskFull
        {
            get { return this.MaskedTextBox.MaskFull; }
        }

        /// <summary>
        /// Gets the internal .NET Framework MaskedTextBox instance associated with this 
        /// InputMaskedTextBox component.
        /// </summary>
        /// <value>A <see cref="System.Windows.Forms.MaskedTextBox"/> instance that provides
        /// the underlying functionality for the component.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public MaskedTextBox MaskedTextBox
        {
            // The control belongs to the element created in CreateElement. It is valid only after
            // that element exists.
            get { return this.XInputMaskedTextBox.MaskedTextBox; }
        }

        /// <summary>
        /// Gets the internal MaskedTextProvider instance that is currently in use by the 
        /// InputMaskedTextBox.
        /// </summary>
        /// <value>The <see cref="System.Windows.Forms.MaskedTextBox.MaskedTextProvider"
        /// /> that the InputMaskedTextBox is using to process user input.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public MaskedTextProvider MaskedTextProvider
        {
            get { return this.MaskedTextBox.MaskedTextProvider; }
        }

        /// <summary>
        /// Indicates the type to use when validating the input.
        /// </summary>
        /// <value>A non-null <see cref="System.Type"/> to use for limiting the input to 
        /// member of that type; null to indicate that a type is not being specified.
        /// The default is null.</value>
        [DefaultValue((string)null)]
        [Browsable(false)]
        public Type ValidatingType
        {
            get { return this.MaskedTextBox.ValidatingType; }
            set { this.MaskedTextBox.ValidatingType = value; }
        }
        #endregion

        #region Input masked text box events
        // Input masked text box events

        /// <summary>
        /// Fires when the value of the Mask property changes.
        /// </summary>
        [C1Category("PropertyChanged", "Property Changed")]
        [C1Description("InputMaskedTextBox.MaskChanged", "Fires when the value of the Mask property changes.")]
        public event EventHandler MaskChanged;

        /// <summary>
        /// Raises the <see cref="MaskChanged"/> event.
        /// </summary>
        /// <param name="e">Contains event data.</param>
        protected virtual void OnMaskChanged(EventArgs e)
        {
            // When no handler is attached the event field is null, so nothing is invoked.
            if (this.MaskChanged != null)
                this.MaskChanged(this, e);
        }

        internal void RaiseMaskChanged(EventArgs e)
        {
            // Events arriving from the element after disposal are dropped, so handlers never see a
            // disposed component.
            if (this.IsDisposed) return;
            this.OnMaskChanged(e);
        }

        /// <summary>
        /// Fires after the insert mode has changed.
        /// </summary>
        [C1Category("PropertyChanged", "Property Changed")]
        [C1Description("InputMaskedTextBox.IsOverwriteModeChanged", "Fires after the insert mode has changed.")]
        public event EventHandler IsOverwriteModeChanged;

        /// <summary>
        /// Raises the <see cref="IsOverwriteModeChanged"/> event.
        /// </summary>
        /// <param name="e">Contains event data.</param>
        protected virtual void OnIsOverwriteModeChanged(EventArgs e)
        {
            if (this.IsOverwriteModeChanged != null)
                this.IsOverwriteModeChanged(this, e);
        }

        internal void RaiseIsOverwriteModeChanged(EventArgs e)
        {
            // Events arriving after disposal are dropped here as well.
            if (this.IsDisposed) return;
            this.OnIsOverwriteModeChanged(e);
        }

        /// <summary>
        /// Occurs when the input character or text does not comply with the mask
        /// specification.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("InputMaskedTextBox.MaskInputRejected", "Occurs when the input character or text does not comply with the mask specification.")]
        public event MaskInputRejectedEventHandler MaskInputRejected;

        /// <summary>
        /// Raises the <see cref="MaskInputRejected"/> event.
        /// </summary>
        /// <param name="e">Contains event data.</param>
        protected virtual void OnMaskInputRejected(MaskInputRejectedEventArgs e)
        {
            if (this.MaskInputRejected != null)
                this.MaskInputRejected(this, e);
        }

        internal void RaiseMaskInputRejected(MaskInputRejectedEventArgs e)
        {
            // A rejection reported after disposal is ignored rather than raised.
            if (this.IsDisposed) return;
            this.OnMaskInputRejected(e);
        }

        /// <summary>
        /// Fires when InputMaskedTextBox has finished parsing the current value using 
        /// the ValidatingType property.
        /// </summary>
        [C1Category("Focus")]
        [C1Description("InputMaskedTextBox.TypeValidationCompleted", "Fires when InputMaskedTextBox has finished parsing the current value using the ValidatingType property.")]
        public event TypeValidationEventHandler TypeValidationCompleted;

        /// <summary>
        /// Raises the <see cref="TypeValidationCompleted"/> event.
        /// </summary>
        /// <param name="e">Contains event data.</param>
        protected virtual void OnTypeValidationCompleted(TypeValidationEventArgs e)
        {
            if (this.TypeValidationCompleted != null)
                this.TypeValidationCompleted(this, e);
        }

        internal void RaiseTypeValidationCompleted(TypeValidationEventArgs e)
        {
            // A validation result arriving after disposal is ignored rather than raised.
            if (this.IsDisposed) return;
            this.OnTypeValidationCompleted(e);
        }
        #endregion

        #region Input masked text box methods
        // Input masked text box methods
        /// <summary>
        /// Parses the text in the masked text box using the <see cref="ValidatingType"/>.
        /// </summary>
        /// <returns>An instance of the <see cref="ValidatingType"/>.</returns>
        public object ValidateText()
        {
            // Parsing is done by the contained MaskedTextBox, using its current text and
            // ValidatingType.
            return this.MaskedTextBox.ValidateText();
        }
        #endregion

        #region Protected methods
        internal override NewItemType GetItemType()
        {
            // Identifies this component's item kind to the panel.
            return NewItemType.InputMaskedTextBox;
        }
        #endregion

        #region Protected properties
        /// <summary>
        /// The default element width.
        /// </summary>
        protected override int DefaultElementWidth
        {
            // The default element width, in the panel's layout units.
            get { return 100; }
        }

        /// <summary>
        /// The default width.
        /// </summary>
        protected override int DefaultWidth
        {
            get { return 100; }
        }

        /// <summary>
        /// The not set vertical align.
        /// </summary>
        protected override InputContentAlignment NotSetVerticalAlign
        {
            // Near is used when no vertical alignment has been set.
            get { return InputContentAlignment.Near; }
        }
        #endregion

        #region Internal properties
        internal override Control ContainedControl
        {
            // The hosted control is the inner MaskedTextBox, not the element that wraps it.
            get { return this.MaskedTextBox; }
        }
        #endregion

        #region Internal methods
        internal override void UpdateReadOnly()
        {
            // The effective IsReadOnly is pushed rather than the stored ReadOnly value, so any
            // other read-only state the base type folds into IsReadOnly also reaches the control.
            this.XInputMaskedTextBox.MaskedTextBox.ReadOnly = this.IsReadOnly;
        }
        #endregion

        #region Private XInputMaskedTextBox property
        // Private XInputMaskedTextBox properties
        private MaskedTextBoxElement XInputMaskedTextBox
        {
            // This cast holds because CreateElement always assigns a MaskedTextBoxElement. A
            // different element type there would make this throw InvalidCastException.
            get { return (MaskedTextBoxElement)this.XInputElement; }
        }
        #endregion
    }
}
