namespace C1.Web.UI.Controls.GaldaZo
{
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using C1.Web.UI.Localization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Web.UI.HtmlControls;

	/// <summary>
	/// Represents the masked input control. This is the input
	/// control in C1 family. It allows combining graphical
	/// representation for input with strict data validation algorithms.
	/// </summary>
	[ValidationProperty("TextWithPromptAndLiterals")]
	[ToolboxBitmap(typeof(C1MaskedInput), "C1MaskedInput.C1MaskedInput.png")]
	[ToolboxData("<{0}:C1MaskedInput runat=server Height=\"22px\" Width=\"155px\"></{0}:C1MaskedInput>")]
	[LicenseProvider]
	[DefaultProperty("Mask")]
	public class C1MaskedInput : GaldaZoBase
	{
		private bool renderingInDesignMode;
		private C1MaskedTextProvider _maskProvider;


		/// <summary>
		/// Initializes a new instance of C1MaskedInput control.
		/// </summary>
		public C1MaskedInput() : base()
		{
		}

        internal C1MaskedInput(string key)
            : base(key)
		{
		}
		
		#region ** options
		/// <summary>
		/// Gets or sets if user allowed to enter the prompt symbol as an input value. The prompt (by default: _ ) can be erased by pressing Delete key.
		/// </summary>
		[Bindable(false), C1Category("Category.Behavior"), JsonAttribute(true, true, false)]
		[C1Description("C1MaskedInput.AllowPromptAsInput")]
		[DefaultValue(false)]
		public virtual bool AllowPromptAsInput
		{
			get
			{
				object o = this.ViewState["AllowPromptAsInput"];
				return o == null ? false : (bool)o;
			}
			set
			{
				this.ViewState["AllowPromptAsInput"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the input mask to be applied to user input.
		/// </summary>
		[Bindable(false)]
		[C1Category("Category.Behavior")]
		[Editor("C1.Web.UI.Design.UITypeEditors.GaldaZoMaskUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[DefaultValue("")]
		[C1Description("C1MaskedInput.Mask")]
		[JsonAttribute(true, true, "")]
		public virtual string Mask
		{
			get
			{
				object o = this.ViewState["Mask"];
				return o == null ? String.Empty : (string)o;
			}
			set
			{
				// Assigning a mask rebuilds the text provider right away, so an invalid mask fails
				// here and the previous mask is put back before the exception is rethrown. This
				// keeps ViewState and the provider from disagreeing about the mask.
				object prevValue = this.ViewState["Mask"];

				try
				{
					this.ViewState["Mask"] = value;
					updateMaskedTextProvider();
				}
				catch (Exception ex)
				{
					this.ViewState["Mask"] = prevValue;
					throw ex;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the Prompt characters should be displayed when the control loses foucs.
		/// If true Prompt characters will be displayed only when control has focus.
		/// </summary>
		[Bindable(false)]
		[DefaultValue(false)]
		[C1Category("Category.Behavior"), JsonAttribute(true, true, false)]
		[C1Description("C1MaskedInput.HidePromptOnLeave")]
		public virtual bool HidePromptOnLeave
		{
			get
			{
				object o = this.ViewState["HidePromptOnLeave"];
				return o == null ? false : (bool)o;
			}
			set
			{
				this.ViewState["HidePromptOnLeave"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the character used in password mode, the value of this char depends on value of the UseSystemPasswordChar of the as well.
		/// If UseSystemPasswordChar property is true, the value specified in PasswordChar property or browser defaults if PasswordChar property is null will be ignored, system password char will be alwasy used.
		/// </summary>
		[C1Description("C1MaskedInput.PasswordChar")]
		[C1Category("Category.Behavior")]
		[DefaultValue("")]
		[Bindable(false), JsonAttribute(true, true, "")]
		public virtual string PasswordChar
		{
			get
			{
				object o = this.ViewState["PasswordChar"];
				return o == null ? System.String.Empty : (string)o;
			}
			set
			{
				// The setter only ever looks at the first character, so "ab" is stored as "a". An
				// empty string clears the password char, and a character the provider rejects is
				// dropped without any error.
				if (value.Length > 0)
				{
					if (MaskedTextProvider.IsValidPasswordChar(value[0]))
					{
						// A password char equal to the prompt char is ignored, because the two
						// could not be told apart in the output. PromptChar keeps the same rule
						// from its own side.
						if (value[0] == this.PromptChar)
							return;
						else
						{
							if (_maskProvider != null && this.Mask.Length >= 0)
							{
								// If the provider refuses the character, ViewState is left as it
								// was, so the stored PasswordChar always matches the one the
								// provider accepted.
								try
								{
									_maskProvider.PasswordChar = value[0];
									this.ViewState["PasswordChar"] = value[0].ToString();
								}
								catch (Exception)
								{ }
							}
							else
							{
								this.ViewState["PasswordChar"] = value[0].ToString();
								return;
							}
						}
					}
				}
				else
				{
					this.ViewState["PasswordChar"] = System.String.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets value indicating whether system password char is used (true) or user defined password char is used (false), user an define password char via PasswordChar property.
		/// </summary>
		[Bindable(false)]
		[C1Category("Category.Behavior")]
		[C1Description("C1MaskedInput.UseSystemPasswordChar")]
		[DefaultValue(false)]
		[JsonAttribute(true, true, false)]
		public bool UseSystemPasswordChar
		{
			get
			{
				object o = this.ViewState["UseSystemPasswordChar"];
				return o == null ? false : (bool)o;
			}
			set
			{
				this.ViewState["UseSystemPasswordChar"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the character used as a prompt in the masked edit control.
		/// </summary>
		[DefaultValue('_')]
		[C1Description("C1MaskedInput.PromptChar")]
		[C1Category("Category.Behavior")]
		[Bindable(false), JsonAttribute(true, true, '_')]
		public virtual char PromptChar
		{
			get
			{
				object o = this.ViewState["PromptChar"];
				return o == null ? '_' : (char)o;
			}
			set
			{
				// A prompt equal to the current password char, or '\0', is ignored and the old
				// prompt is kept. Otherwise the provider is rebuilt so it uses the new prompt.
				if (this.PasswordChar.Length > 0 &&
					value == this.PasswordChar[0])
					return;

				if (value == '\0')
					return;

				this.ViewState["PromptChar"] = value;
				updateMaskedTextProvider();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether a mask location should be reset when it is replaced with a user input character.
		/// If true, mask character (specified with MaskChars property) will be replaced with prompt when user inputs another mask char.
		/// If false - the previous input will be overwritten with the new mask char.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("C1MaskedInput.ResetOnPrompt")]
		[C1Category("Category.Behavior")]
		[Bindable(false), JsonAttribute(true, true, true)]
		public virtual bool ResetOnPrompt
		{
			get
			{
				object o = this.ViewState["ResetOnPrompt"];
				return o == null ? true : (bool)o;
			}
			set
			{
				this.ViewState["ResetOnPrompt"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to reset the mask position when the Space key is pressed.
		/// If true then prompt will be set when user tries to input space as the mask value, the mask char in the previous position will be deleted.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("C1MaskedInput.ResetOnSpace")]
		[C1Category("Category.Behavior")]
		[Bindable(false), JsonAttribute(true, true, true)]
		public virtual bool ResetOnSpace
		{
			get
			{
				object o = this.ViewState["ResetOnSpace"];
				return o == null ? true : (bool) o;
			}
			set
			{
				this.ViewState["ResetOnSpace"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether hints for filling enumerated parts are displayed.
		/// </summary>
		[C1Description("C1MaskedInput.ShowHintForEnumParts")]
		[DefaultValue(true)]
		[C1Category("Category.Behavior")]
		[Bindable(false), JsonAttribute(true, true, true)]
		public virtual bool ShowHintForEnumParts
		{
			get
			{
				object o = this.ViewState["ShowHintForEnumParts"];
				return o == null ? true : (bool) o;
			}
			set
			{
				this.ViewState["ShowHintForEnumParts"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether promts are automatically replaced by spaces (DateTime format coma and colon etc.).
		/// </summary>
		[DefaultValue(true)]
		[C1Description("C1MaskedInput.SkipLiterals")]
		[C1Category("Category.Behavior")]
		[Bindable(false), JsonAttribute(true, true, true)]
		public virtual bool SkipLiterals
		{
			get
			{
				object o = this.ViewState["SkipLiterals"];
				return o == null ? true : (bool) o;
			}
			set
			{
				this.ViewState["SkipLiterals"] = value;
			}
		}


		#endregion

		#region ** public text operations
		/// <summary>
		/// Gets or sets the text placed in the input field.
		/// </summary>
		[Bindable(true)]
		[Editor("C1.Web.UI.Design.UITypeEditors.GaldaZoTextUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[C1Category("Category.Appearance")]
		[C1Description("C1MaskedInput.Text")]
		
		public override string Text
		{
			get
			{
				// The provider is rebuilt on every read, so Mask, PromptChar, PasswordChar and
				// culture changes are picked up even when they were made without going through the
				// setters.
				updateMaskedTextProvider();

				// With no mask, the raw stored text is returned unchanged.
				if (_maskProvider == null || this.Mask.Length <= 0)
					return base.Text;
				else if (renderingInDesignMode)
				{
					// At design time the text includes prompts so the designer can show the
					// pattern. Password mode leaves the prompts out.
					if (this.PasswordChar.Length > 0)
						return _maskProvider.ToString(false);
					else
						return _maskProvider.ToString(true, true);
				}
				else
					return _maskProvider.ToString(false, false);
			}
			set
			{
				string text = value;

				// Length is never negative, so only the null check on the provider has any effect
				// here. Text is stored in its filtered form, without prompts or literals, so the
				// base keeps only the characters the mask accepted.
				if (_maskProvider != null && this.Mask.Length >= 0)
				{
					_maskProvider.Set(value);
					text = _maskProvider.ToString(false, false);
				}

				base.Text = text;
			}
		}

		/// <summary>
		/// Internal property for generating XML JSON.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never), JsonAttribute(true, true, "")]
		public string InternalText
		{
			// Rendered to the client through the JSON data, and read back on postback through
			// LoadTextOrValue.
			get { return this.Text; }
			set { this.Text = value; }
		}

		/// <summary>
		/// Gets the text placed in the input field with prompts.
		/// </summary>
		[Bindable(false)]
		[Browsable(false)]
		[C1Category("Category.Appearance")]
		[C1Description("C1MaskedInput.TextWithPrompts")]
		
		public virtual string TextWithPrompts
		{
			get
			{
				if (_maskProvider == null || this.Mask.Length == 0)
					return base.Text;
				else
					return _maskProvider.ToString(true, false);
			}
		}

		/// <summary>
		/// Gets the text placed in the input field with prompts and literals.
		/// </summary>
		[Bindable(false)]
		[Browsable(false)]
		[C1Category("Category.Appearance")]
		[C1Description("C1MaskedInput.TextWithPromptAndLiterals")]
		
		public virtual string TextWithPromptAndLiterals
		{
			get
			{
				if (_maskProvider == null || this.Mask.Length == 0)
					return base.Text;
				else
					return _maskProvider.ToString(true, true);
			}
		}

		/// <summary>
		/// Gets the text placed in the input field with literals.
		/// </summary>
		[Bindable(false)]
		[Browsable(false)]
		[C1Category("Category.Appearance")]
		[C1Description("C1MaskedInput.TextWithLiterals")]
		
		public String TextWithLiterals
		{
			get
			{
				if (_maskProvider == null || this.Mask.Length == 0)
					return base.Text;
				else
					return _maskProvider.ToString(false, true);
			}
		}
		#endregion

		#region ** other options
		/// <summary>
		/// Gets or sets the foreground color of invalid mask symbols.
		/// </summary>
		[Bindable(false)]
		[C1Category("Category.Behavior")]
		[DefaultValue(typeof(Color), "")]
		[C1Description("C1MaskedInput.InvalidInputColor")]
		[JsonAttribute(true, true, null)]
		public Color InvalidInputColor
		{
			get
			{
				object o = this.ViewState["InvalidInputColor"];
				return o == null ? Color.Empty : (Color)o;
			}
			set
			{
				this.ViewState["InvalidInputColor"] = value;
			}
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Raises the PreRender event, to initialize the required resources for rendering the control.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains event data.</param>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			if (this.Visible)
			{
				string key =
					GetCultureInfoScriptBlockText();
				// Culture data and text provider data are registered under keys built from their
				// IDs, so each ID is emitted only once per page.
				ScriptManagerHelper.RegisterStartupScript(this, typeof(GaldaZoBase), this.CultureInfoID +
					@"_script", key);

				key =
				   GetTextProviderScript();
				ScriptManagerHelper.RegisterStartupScript(this, typeof(GaldaZoBase), this.TextProviderID +
					@"_script", key);

				// Registering for postback makes the page call back into the control, so text
				// typed in the browser reaches LoadTextOrValue.
				this.Page.RegisterRequiresPostBack(this);
			}
		}

		/// <summary>
		/// This method is used internally to get the CssClass property for the whole control. 
		/// </summary>
		/// <returns></returns>
		protected virtual string GetControlCssClass()
		{
			string css = "GaldaZo";
			if (this.VisualStyle != "")
			{
				css += "_" + this.VisualStyle;
			}

			if (!this.Enabled)
			{
				css += " " + "C1Disabled";
			}

			// Trim removes the trailing space that is left when CssClass is empty.
			css += " " + this.CssClass;
			css = css.Trim();

				return css;
			
		}

		/// <summary>
		/// This method is used internally to get the view-state value for the TextAlign property. 
		/// </summary>
		/// <returns></returns>
		protected virtual string GetTextAlign()
		{
			if (this.TextAlign == HorizontalAlign.NotSet)
			{
				return "left";
			}
			else
			{
				return this.TextAlign.ToString();
			}
		}

		/// <summary>
		/// Raises the Init event to initialize child controls used to display the input window.
		/// </summary>
		protected override void CreateChildControls()
		{
			// Children are rebuilt from scratch so the buttons and margins always match the
			// current alignment settings.
			this.Controls.Clear();

			Panel container = new Panel();
			Panel textContainer = new Panel();
			TextBox inputControl = new TextBox();

			container.CssClass = "GaldaZoContainer";
			textContainer.CssClass = "GaldaZoContent";
			inputControl.CssClass = "C1TextBox";

			inputControl.ID = this.ID + "_C1TextBox";
			inputControl.ToolTip = this.ToolTip;
			inputControl.AccessKey = this.AccessKey;
			inputControl.Style.Add(HtmlTextWriterStyle.TextAlign, GetTextAlign());
			// The system password char is realised by making the inner box an HTML password input.
			// A custom char is applied to the text itself in GetDisplayableTextValue instead.
			inputControl.TextMode = UseSystemPasswordChar ? TextBoxMode.Password : TextBoxMode.SingleLine;
			inputControl.Text = GetDisplayableTextValue();

			if (this.DesignMode)
			{
				Unit height = this.Height;

				if (height.IsEmpty)
				{
					height = Unit.Pixel(20);  //when in design mode force control height to 20 pixels if it's not set
				}
				inputControl.Height = height;
				inputControl.Style.Add("line-height", height.ToString());
			}

			textContainer.Controls.Add(inputControl);

			container.Controls.Add(textContainer);

			this.Controls.Add(container);

			// Margins reserve room for the floated buttons, 18px each. For example, spin on the
			// left and custom on the right gives occupiedSize 36, a left margin of 18 and a right
			// margin of 36 - 18 + 3 = 21px.
			int empty1 = 0;
			int empty2 = 0;
			int spinWidth = 18;
			int customWidth = 18;

			int occupiedSize = 0;

			if (this.CustomButtonAlign != ButtonsDisplayPosition.NoSet)
			{
				this.Controls.Add(this.CreateCustomButton());
				occupiedSize += customWidth;
			}

			if (this.UpDownAlign != ButtonsDisplayPosition.NoSet)
			{
				this.Controls.Add(this.CreateSpinButtons());
				occupiedSize += spinWidth;
			}

			if (this.UpDownAlign == ButtonsDisplayPosition.Left)
			{
				empty1 += spinWidth;
			}

			if (CustomButtonAlign == ButtonsDisplayPosition.Left)
			{
				empty1 += customWidth;
			}

			// The extra 3px on the right is added every time, even when there are no buttons.
			empty2 = occupiedSize - empty1 + 3;

			container.Style.Add(HtmlTextWriterStyle.MarginLeft, empty1.ToString() + "px");
			container.Style.Add(HtmlTextWriterStyle.MarginRight, empty2.ToString() + "px");
		}

		//Create spin buttons panel
		private Panel CreateSpinButtons()
		{
			Panel outter = new Panel();
			Panel upButton = new Panel();
			Panel downButton = new Panel();

			HyperLink upImage = new HyperLink();
			HyperLink downImage = new HyperLink();

			outter.CssClass = "C1SpinContainer";
			upButton.CssClass = "C1SpinUp";
			downButton.CssClass = "C1SpinDown";

			upImage.CssClass = "C1SpinUpImage";
			downImage.CssClass = "C1SpinDownImage";

			// The links are only click targets. The real behaviour comes from the client-side
			// mouse handlers.
			upImage.NavigateUrl = "javascript:void(0);";
			downImage.NavigateUrl = "javascript:void(0);";

			upButton.Controls.Add(upImage);
			downButton.Controls.Add(downImage);

			outter.Controls.Add(upButton);
			outter.Controls.Add(downButton);

			if (this.UpDownAlign == ButtonsDisplayPosition.Left)
			{
				outter.Style.Add("float", "left");
			}
			else if (this.UpDownAlign == ButtonsDisplayPosition.Right)
			{
				outter.Style.Add("float", "right");
			}

			// Handlers are attached only when the control is enabled, so a disabled control
			// renders inert buttons. Each handler checks $find first, so clicks before the client
			// component exists do nothing.
			if (this.Enabled)
			{
				string handlerUpMouseDown = string.Format("if ($find('{0}') != null) $find('{0}').spinUpMouseDown(event);", this.ClientID);
				string handlerUpMouseUp = string.Format("if ($find('{0}') != null) $find('{0}').spinUpMouseUp(event);", this.ClientID);
				string buttonOut = string.Format("if ($find('{0}') != null) $find('{0}').buttonMouseOut(event);", this.ClientID);

				upImage.Attributes.Add("onmousedown", handlerUpMouseDown);
				upImage.Attributes.Add("onmouseup", handlerUpMouseUp);
				upImage.Attributes.Add("onmouseout", buttonOut);

				handlerUpMouseDown = string.Format("if ($find('{0}') != null) $find('{0}').spinDownMouseDown(event);", this.ClientID);
				handlerUpMouseUp = string.Format("if ($find('{0}') != null) $find('{0}').spinDownMouseUp(event);", this.ClientID);
				downImage.Attributes.Add("onmousedown", handlerUpMouseDown);
				downImage.Attributes.Add("onmouseup", handlerUpMouseUp);
				downImage.Attributes.Add("onmouseout", buttonOut);
			}

			if (this.DesignMode)
			{
				Unit height = this.Height;

				if (height.IsEmpty)
				{
					height = Unit.Pixel(18);  //when in design mode force control height to 18 pixels if it's not set
				}
				outter.Style.Add(HtmlTextWriterStyle.Height, height.ToString());
			}

			return outter;
		}

		//Create custom button panel
		private Panel CreateCustomButton()
		{
			Panel outter = new Panel();
			Panel customButton = new Panel();

			HyperLink buttonImage = new HyperLink();

			outter.CssClass = "C1CustomContainer";
			customButton.CssClass = "C1CustomButton";

			buttonImage.CssClass = "C1ButtonImage";
			buttonImage.NavigateUrl = "javascript:void(0);";

			customButton.Controls.Add(buttonImage);
			outter.Controls.Add(customButton);

			if (this.CustomButtonAlign == ButtonsDisplayPosition.Left)
			{
				outter.Style.Add("float", "left");
			}
			else if (this.CustomButtonAlign == ButtonsDisplayPosition.Right)
			{
				outter.Style.Add("float", "right");
			}

			if (this.Enabled)
			{
				string handlerMouseDown = string.Format("if ($find('{0}') != null) $find('{0}').customButtonMouseDown(event);", this.ClientID);
				string handlerMouseUp = string.Format("if ($find('{0}') != null) $find('{0}').customButtonMouseUp(event);", this.ClientID);
				string buttonOut = string.Format("if ($find('{0}') != null) $find('{0}').buttonMouseOut(event);", this.ClientID);

				buttonImage.Attributes.Add("onmousedown", handlerMouseDown);
				buttonImage.Attributes.Add("onmouseup", handlerMouseUp);
				buttonImage.Attributes.Add("onmouseout", buttonOut);
			}

			if (this.DesignMode)
			{
				Unit height = this.Height;

				if (height.IsEmpty)
				{
					height = Unit.Pixel(18);  //when in design mode force control height to 18 pixels if it's not set
				}
				outter.Style.Add(HtmlTextWriterStyle.Height, height.ToString());
			}

			return outter;
		}

		#region ** Rendering

		/// <summary>
		/// Renders the control to the specified HTML writer.
		/// </summary>
		/// <param name="writer">The <see cref="HtmlTextWriter"/> object that receives the control content.</param>
		protected override void Render(HtmlTextWriter writer)
		{
			if (!this.DesignMode && !this.Visible)
				return;

			if (this.Page != null)
				this.Page.VerifyRenderingInServerForm(this);

			this.EnsureChildControls();

			// AccessKey and CssClass are swapped in only for the outer render, so the outer
			// element gets the composite class and does not repeat the access key that was already
			// given to the inner box. Both are restored afterwards so the changes never reach
			// ViewState.
			string accessKey = this.AccessKey;
			this.AccessKey = null;
			string cssClass = this.CssClass;
			this.CssClass = GetControlCssClass();

			base.Render(writer);

			this.CssClass = cssClass;
			this.AccessKey = accessKey;

			this.ThemeHelper.RenderDesignTimeVisualStyle(writer);

			if (!IsDesignMode)
			{
				jsonSerializableImpl.RenderJsonDataField(writer);
				// Script descriptors are skipped during callbacks, because the client component
				// already exists at that point.
				if (this.Page != null && !this.Page.IsCallback)
					this.CurrentScriptManager.RegisterScriptDescriptors(this);
			}
		}

		internal bool IsCss1Compat()
		{
			return true;
		}

		bool IsIe()
		{
			bool result = true;
			if (!IsDesignMode)
			{
				string browser = this.Page.Request.Browser.Browser.ToUpperInvariant();
				if (!browser.Equals("IE") && !browser.Equals("EXPLORER") &&
				  !browser.Equals("INTERNET EXPLORER"))
					result = false;
			}

			return result;
		}

		int GetBordersOffset()
		{
			int offset = 0;
			if (BorderStyle != BorderStyle.NotSet && BorderStyle != BorderStyle.None)
			{
				Unit bW = BorderWidth;
				if (bW.Type == UnitType.Pixel)
					offset = (int)BorderWidth.Value * 2 - 2;
			}
			return offset;
		}
		#endregion

		/// <summary>
		/// This method is used internally to create MaskedTextProvider when the suitable mask was set.
		/// </summary>
		private void updateMaskedTextProvider()
		{
			if (this.Mask.Length == 0)
			{
				_maskProvider = null;
				return;
			}

			// The provider is seeded from the stored base text, so it always reflects the last
			// accepted value under the current mask, prompt and password settings.
			_maskProvider = new C1MaskedTextProvider(Mask, UsedCulture);

			if (this.Mask.Length > 0)
			{
				_maskProvider.IncludeLiterals = true;
				_maskProvider.IncludePrompt = true;

				_maskProvider.PromptChar = this.PromptChar;
				// A password char the provider rejects is ignored, and the text is still loaded
				// without it.
				try
				{
					if (this.PasswordChar.Length > 0)
					{
						_maskProvider.PasswordChar = this.PasswordChar[0];
					}
				}
				catch (Exception)
				{ }
			}

			_maskProvider.Set(base.Text);
		}

		/// <summary>
		/// This method is used to get the displayable value of the text box. 
		/// </summary>
		/// <returns></returns>
		private string GetDisplayableTextValue()
		{
			updateMaskedTextProvider();

			if (_maskProvider == null || this.Mask.Length <= 0)
			{
				if (this.UseSystemPasswordChar || this.PasswordChar.Length > 0)
				{
					// With no mask, the display is simply one password char per stored character.
					// For example, "abc" becomes three copies of that char.
					char maskChar = this.UseSystemPasswordChar ? MaskedTextProvider.DefaultPasswordChar : this.PasswordChar[0];
					string ret = "";
					for (int i = 0; i < base.Text.Length; i++)
						ret += maskChar;

					return ret;
				}
				else
					return base.Text;
			}
			else
			{
				bool ignorePromptChar = true;
				bool ignoreMask = true;

				// When HidePromptOnLeave is set at run time, prompts are sent in the text as well.
				// The display is capped at 10000 characters, and prompts are included only when no
				// custom password char is set.
				if (!IsDesignMode && this.HidePromptOnLeave)
				{
					ignorePromptChar = false;
				}

				return _maskProvider.ToString((this.PasswordChar.Length <= 0), ignorePromptChar, ignoreMask, 0, 10000);
			}
		}

		/// <summary>
		/// This function is called during WebControl's OnChange callback processing and gives a chance for the control
		/// to modify the contents of the HttpRequest object before the framework uses it to update control's values.
		/// </summary>
		/// <param name="key">Name of the field that was rendered by the renderer.</param>
		/// <param name="value">Value of the field that was rendered by the renderer.</param>
		/// <returns>Whether field's value has been changed.</returns>
		protected override bool LoadTextOrValue(string key, object value)
		{
			if (key == "InternalText")
			{
				// Returning true only when the value really differs is what signals that the text
				// has changed.
				if (this.InternalText != (string)value)
				{
					this.InternalText = (string)value;
					return true;
				}
			}
			return false;
		}

#endregion

#region ** IC1Serializable
		internal override bool  OnPropertyChanging(string propName, object oldValue)
		{
			// This always returns false for every property.
			return false;
		}

		internal override void OnPropertyChanged(string propName, object newValue)
		{
			switch (propName)
			{
				case "Culture":
					// The provider depends on the culture, so it is rebuilt when the culture
					// changes.
					updateMaskedTextProvider();
					break;
			}
		}

		/// <summary>
		/// Used by ScriptManager on rendering.
		/// Override this method to provide the scripts for the control.
		/// </summary>
		/// <returns>A list of <see cref="ScriptDescriptor"/>.</returns>
		protected override List<ScriptDescriptor> GetScriptDescriptors()
		{
			List<ScriptDescriptor> descriptors = base.GetScriptDescriptors();
			ScriptControlDescriptor descriptor = new ScriptControlDescriptor("C1.Web.UI.Controls.GaldaZo.C1MaskedInput", this.ClientID);
			// These IDs must match the keys of the startup scripts registered in OnPreRender,
			// because the client component finds its culture and pattern data through them.
			descriptor.AddProperty("textProviderID", this.TextProviderID);
			descriptor.AddProperty("cultureID", this.CultureInfoID);
			descriptors.Add(descriptor);

			return descriptors;
		}
#endregion
    }
}
