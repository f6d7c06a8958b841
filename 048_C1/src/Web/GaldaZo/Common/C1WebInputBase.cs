// Written from its callers: no part holds the input editors' base control. C1WebInputDesignerAutoFormat and
// AutoFormatStylesWorker set its colours, border, font and its spin and custom button styles; ResourcesWorker hands
// it the scripts of its kind; the mask-text editor reads its Culture; C1ButtonStyle writes the style of its button
// cells. It renders an editor's text box (named by its UniqueID, so the page hands the posted text back to it) with
// its spin and custom button cells, and on a postback lets the editor kind parse and validate the posted text.
using System;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.GaldaZo.Common
{
	/// <summary>
	/// Base of the web input editors (mask, date, numeric).
	/// </summary>
	public abstract class C1WebInputBase : WebControl, IPostBackDataHandler
	{
		private C1SpinButtonsStyle _upDownStyle;
		private C1CustomButtonStyle _customButtonStyle;
		private bool _isValid = true;

		/// <summary>
		/// Occurs when a postback changed the text.
		/// </summary>
		public event EventHandler TextChanged;

		protected C1WebInputBase() : base(HtmlTextWriterTag.Table)
		{
			Width = Unit.Pixel(Constants.DefaultInputWidthPx);
		}

		/// <summary>
		/// The text of the editor, as it is shown.
		/// </summary>
		[Category("Behavior"), DefaultValue("")]
		public virtual string Text
		{
			get { return (string)ViewState["Text"] ?? string.Empty; }
			set { ViewState["Text"] = value; }
		}

		/// <summary>
		/// The culture that parses and formats the text; the current culture when not set.
		/// </summary>
		[Category("Behavior"), TypeConverter(typeof(CultureInfoConverter))]
		public CultureInfo Culture
		{
			get
			{
				string name = (string)ViewState["Culture"];
				return name == null ? CultureInfo.CurrentCulture : CultureInfo.GetCultureInfo(name);
			}
			set { ViewState["Culture"] = value == null ? null : value.Name; }
		}

		/// <summary>
		/// Whether the spin (up and down) buttons are shown.
		/// </summary>
		[Category("Appearance"), DefaultValue(false)]
		public bool ShowSpinButtons
		{
			get { object o = ViewState["ShowSpinButtons"]; return o != null && (bool)o; }
			set { ViewState["ShowSpinButtons"] = value; }
		}

		/// <summary>
		/// Whether the custom button is shown.
		/// </summary>
		[Category("Appearance"), DefaultValue(false)]
		public bool ShowCustomButton
		{
			get { object o = ViewState["ShowCustomButton"]; return o != null && (bool)o; }
			set { ViewState["ShowCustomButton"] = value; }
		}

		/// <summary>
		/// Whether the text last posted back was accepted.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsValid
		{
			get { return _isValid; }
		}

		/// <summary>
		/// Style of the spin buttons.
		/// </summary>
		[Category("Style"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), PersistenceMode(PersistenceMode.InnerProperty)]
		public C1SpinButtonsStyle UpDownStyle
		{
			get
			{
				if (_upDownStyle == null)
				{
					_upDownStyle = new C1SpinButtonsStyle(this);
					if (IsTrackingViewState)
						((IStateManager)_upDownStyle).TrackViewState();
				}
				return _upDownStyle;
			}
		}

		/// <summary>
		/// Style of the custom button.
		/// </summary>
		[Category("Style"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), PersistenceMode(PersistenceMode.InnerProperty)]
		public C1CustomButtonStyle CustomButtonStyle
		{
			get
			{
				if (_customButtonStyle == null)
				{
					_customButtonStyle = new C1CustomButtonStyle(this);
					if (IsTrackingViewState)
						((IStateManager)_customButtonStyle).TrackViewState();
				}
				return _customButtonStyle;
			}
		}

		/// <summary>
		/// Reads a posted text: returns whether it is accepted and the text to keep.
		/// </summary>
		protected abstract bool ParseText(string postedText, out string text);

		/// <summary>
		/// The text written into the text box.
		/// </summary>
		protected virtual string GetDisplayText()
		{
			return Text;
		}

		protected virtual void OnTextChanged(EventArgs e)
		{
			if (TextChanged != null)
				TextChanged(this, e);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			string scripts = ResourcesWorker.getJSIncludesTextForComponent(this);
			if (scripts.Length > 0)
				writer.Write(scripts);
			base.Render(writer);
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			base.AddAttributesToRender(writer);
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);

			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
			writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_input");
			writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
			writer.AddAttribute(HtmlTextWriterAttribute.Value, GetDisplayText());
			if (!Enabled)
				writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();
			writer.RenderEndTag();

			if (ShowSpinButtons)
			{
				RenderButton(writer, "_up", UpDownStyle.ButtonStyleUp, Constants.SpinButtonUp_ImageUrl_Default);
				RenderButton(writer, "_down", UpDownStyle.ButtonStyleDown, Constants.SpinButtonDown_ImageUrl_Default);
			}
			if (ShowCustomButton)
				RenderButton(writer, "_custom", CustomButtonStyle.ButtonStyle, Constants.CustomButton_ImageUrl_Default);

			writer.RenderEndTag();
		}

		private void RenderButton(HtmlTextWriter writer, string idSuffix, C1ButtonStyle style, string defaultImageUrl)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + idSuffix);
			writer.AddAttribute(HtmlTextWriterAttribute.Style, style.GetStyleStringForTdTag());
			writer.AddAttribute(HtmlTextWriterAttribute.Width, Constants.Buttons_ButtonWidth_Default.ToString());
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			string imageUrl = style.ImageUrl.Length > 0 ? style.ImageUrl : defaultImageUrl;
			// "res:" names an image embedded in this assembly; no part holds those images
			if (!imageUrl.StartsWith("res:"))
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveClientUrl(imageUrl));
				writer.RenderBeginTag(HtmlTextWriterTag.Img);
				writer.RenderEndTag();
			}
			writer.RenderEndTag();
		}

		#region IPostBackDataHandler

		bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			string posted = postCollection[postDataKey];
			if (posted == null)
				return false;
			string old = Text;
			string text;
			_isValid = ParseText(posted, out text);
			Text = _isValid ? text : posted;
			return !string.Equals(old, Text);
		}

		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
			OnTextChanged(EventArgs.Empty);
		}

		#endregion

		#region View state of the button styles

		protected override void TrackViewState()
		{
			base.TrackViewState();
			if (_upDownStyle != null)
				((IStateManager)_upDownStyle).TrackViewState();
			if (_customButtonStyle != null)
				((IStateManager)_customButtonStyle).TrackViewState();
		}

		protected override object SaveViewState()
		{
			object baseState = base.SaveViewState();
			object upDown = _upDownStyle == null ? null : ((IStateManager)_upDownStyle).SaveViewState();
			object custom = _customButtonStyle == null ? null : ((IStateManager)_customButtonStyle).SaveViewState();
			if (baseState == null && upDown == null && custom == null)
				return null;
			return new Triplet(baseState, upDown, custom);
		}

		protected override void LoadViewState(object savedState)
		{
			Triplet state = savedState as Triplet;
			if (state == null)
			{
				base.LoadViewState(savedState);
				return;
			}
			base.LoadViewState(state.First);
			if (state.Second != null)
				((IStateManager)UpDownStyle).LoadViewState(state.Second);
			if (state.Third != null)
				((IStateManager)CustomButtonStyle).LoadViewState(state.Third);
		}

		#endregion
	}
}
