namespace C1.Web.UI.Controls.GaldaZo
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Reflection;
    using System.Globalization;
    using C1.Web.UI.Localization;

    [LicenseProvider()]
    [Designer("C1.Web.UI.Design.GaldaZoDesigner, C1.Web.UI.Design.3")]
    [DefaultEvent("TextChanged")]
    [ParseChildren(true)]
    [DefaultProperty("Text")]
    public abstract class GaldaZoBase : C1ThemeableControl, IPostBackDataHandler, IPostBackEventHandler, C1.Web.UI.Interfaces.IC1UrlResolutionService
	{
        private const string RESOURCES_PATH_PREFIX = "C1.Web.UI.Controls.GaldaZo.Resources."; 

		private bool _productLicensed = false;
		internal C1.Web.UI.Interfaces.JsonSerializableHelper jsonSerializableImpl;

        internal abstract bool OnPropertyChanging(string propName, object oldValue);

        internal abstract void OnPropertyChanged(string propName, object newValue);

		#region constructor

		public GaldaZoBase() : base(HtmlTextWriterTag.Div) 
		{
            VerifyLicense();
          jsonSerializableImpl = new C1.Web.UI.Interfaces.JsonSerializableHelper(this, this);
		}
		
		internal GaldaZoBase(string key) : base(HtmlTextWriterTag.Div)
		{
            C1.Util.Licensing.LicenseInfo licInfo = C1.Util.Licensing.ProviderInfo.Validate(typeof(GaldaZoBase), this, System.Reflection.Assembly.GetCallingAssembly(), key);
            _productLicensed = licInfo.IsValid || licInfo.IsLocalHost;
		}

        internal virtual void VerifyLicense()
        {
            C1.Util.Licensing.LicenseInfo licInfo = C1.Util.Licensing.ProviderInfo.Validate(typeof(GaldaZoBase), this);
            _productLicensed = licInfo.IsValid || licInfo.IsLocalHost;
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string[] EmbeddedVisualStyles
        {
            get
            {
                return new string[] { "ArcticFox", "Office2007Black", "Office2007Blue", "Office2007Silver", "Vista" };
            }
        }

        #endregion

        #region properties
        #region general properties

		/// <summary>
		/// Gets or sets the programmatic identifier of the control.
		/// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        public override string ID
        {
            get { return base.ID; }
            set { base.ID = value; }
        }
        
        /// <summary>
		/// Gets the client-side identifier of the control.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string ClientID
		{
			get
			{
				return base.ClientID;
			}
		}

		/// <summary>
		/// Gets or sets the text associated with this control.
		/// </summary>
		[Bindable(true), DefaultValue("")]
		[C1Category("Category.Appearance")]
		[C1Description("GaldaZoBase.Text")]
		public virtual string Text
		{
			get
			{
				object s = this.ViewState["Text"];
				return ((s == null) ? string.Empty : (string)s);
            }
            set
            {
				if (value != (string)this.ViewState["Text"])
				{
					this.ViewState["Text"] = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the text align for text. 
		/// </summary>
        [C1Category("Category.Appearance")]
        [DefaultValue(HorizontalAlign.NotSet)]
		[C1Description("GaldaZoBase.TextAlign")]
        [Bindable(false)]
        public virtual HorizontalAlign TextAlign
        {
            get
            {
                object s = this.ViewState["TextAlign"];
                return ((s == null) ? HorizontalAlign.NotSet : (HorizontalAlign)s);
            }
            set
            {
                this.ViewState["TextAlign"] = value;
                this.OnPropertyChanged("TextAlign", value);
            }
        }

        
		/// <summary>
		/// Gets current CultureInfo.
		/// </summary>
        [Browsable(false)]
		[C1Description("GaldaZoBase.UsedCulture")]
        public CultureInfo UsedCulture
        {
            get
            {
                CultureInfo ci = this.Culture;
                if (ci == null || ci.Name == "")
                    ci = CultureInfo.CurrentCulture;

                return ci;
            }
        }

        /// <summary>
		/// Gets or sets the language culture information for the control.
		/// It is the culture specifies the numeric, date, time and currency fomatting of controls.
		/// </summary>
		[Editor(typeof(UITypeEditor), typeof(CultureInfoConverter))]
		[C1Description("GaldaZoBase.Culture")]
		[Bindable(false)]
		[C1Category("Category.Behavior")]
        public CultureInfo Culture
        {
            get
            {
                return (CultureInfo)this.ViewState["Culture"];
            }
            set
            {            	
				if (value != null && value.IsNeutralCulture)
					throw new ArgumentException(C1Localizer.GetString("NeutralCulture is not supported for Culture property"));

                if (OnPropertyChanging("Culture", ViewState["Culture"]))
                    return;

                this.ViewState["Culture"] = value;
                this.OnPropertyChanged("Culture", value);
            }
        }

		/// <summary>
		/// Specifies whether the control will work in smart input mode.
		/// When in smart input mode, automatically append defaults will not be triggered until the control losts the focus
        /// or user press Insert button.
		/// defaultValue is true
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("GaldaZoBase.SmartInputMode")]
		[DefaultValue(true)]
        [Bindable(false)]
        [Json(true, true, true)]
        public virtual bool SmartInputMode
        {
            get
            {
                object s = this.ViewState["SmartInputMode"];
                return ((s == null) ? true : (bool)s);
            }
            set
            {
                this.ViewState["SmartInputMode"] = value;
            }
        }

		/// <summary>
		/// Gets or sets whether the Enter key should be filtered out.
		/// When the flag is true, pressing Enter key will trigger the ClientCustomButtonClick event.
		/// So user may deal with Enter key by handling ClientCustomButtonClick event on client script when the flag is true.
		/// defaultValue is false
		/// </summary>
		[Bindable(false)]
		[C1Category("Category.Behavior")]
		[C1Description("GaldaZoBase.HideEnter")]
		[DefaultValue(false)]
		[Json(true,true,false)]
        public virtual bool HideEnter
        {
            get
            {
                object s = this.ViewState["HideEnter"];
                return ((s == null) ? false : (bool)s);
            }
            set
            {
                this.ViewState["HideEnter"] = value;
            }
        }
         #endregion
        #region Buttons
        [Bindable(false)]
		[C1Category("Category.Buttons")]
		[C1Description("GaldaZoBase.CustomButtonAlign")]
		[DefaultValue(ButtonsDisplayPosition.None)]
        public virtual ButtonsDisplayPosition CustomButtonAlign
        {
            get
            {
                object s = this.ViewState["CustomButtonAlign"];
                return ((s == null) ? ButtonsDisplayPosition.None : (ButtonsDisplayPosition)s);
            }
            set
            {
                this.ViewState["CustomButtonAlign"] = value;
            }
        }

		/// <summary>
		/// Determines if the up/down button will be displayed and its display position.
		/// </summary>
		[Bindable(false)]
		[C1Category("Category.Buttons")]
		[C1Description("GaldaZoBase.UpDownAlign")]
		[DefaultValue(ButtonsDisplayPosition.None)]
		[NotifyParentProperty(true)]
        public virtual ButtonsDisplayPosition UpDownAlign
        {
            get
            {
                object s = this.ViewState["UpDownAlign"];
                return ((s == null) ? ButtonsDisplayPosition.None : (ButtonsDisplayPosition)s);
            }
            set
            {
                this.ViewState["UpDownAlign"] = value;
            }
        }
        #endregion
		#region ClientEvent
		
		/// <summary>
		/// Gets or sets name of client event handler for Blur event.
		/// The format of OnClientBlur event handler must be
		/// function [Handler_name](sender, e).
		/// </summary>
        [C1Description("GaldaZoBase.OnClientBlur")]
		[C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [Json(true, true, "")]
        [Bindable(false)]
        [ClientSideHandlerArgs("sender, e")]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		public string OnClientBlur
		{
			get
			{
                object s = this.ViewState["OnClientBlur"];
                return ((s == null) ? string.Empty : (string)s);
            }
            set
            {
                this.ViewState["OnClientBlur"] = value;
            }
        }

        [C1Description("GaldaZoBase.TextChanged")]
        public event C1TextChangedEventHandler TextChanged
        {
            add
            {
                base.Events.AddHandler(TextChangedEventKey, value);
            }
            remove
            {
                base.Events.RemoveHandler(TextChangedEventKey, value);
            }
        }

		/// <summary>
		/// Gets or sets name of client event handler for Focus event.
		/// The format of OnClientFocus event handler must be
		/// function OnClientFocus(sender, e).
		/// </summary>
        [C1Description("GaldaZoBase.OnClientFocus")]
		[C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [Bindable(false)]
        [ClientSideHandlerArgs("sender, e")]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        [Json(true, true, "")]
        public string OnClientFocus
		{
			get
			{
                object s = this.ViewState["OnClientFocus"];
                return ((s == null) ? string.Empty : (string)s);
            }
            set
            {
                this.ViewState["OnClientFocus"] = value;
            }
        }

		/// <summary>
		/// Gets or sets name of client event handler for Init event(the start of time when the client script is initialized).
		/// The format of the OnClientInit event handler must be
		/// function OnClientInit(sender, e).
		/// </summary>
		[C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [Json(true, true, "")]
        [C1Description("GaldaZoBase.OnClientInit")]
        [Bindable(false)]
        [ClientSideHandlerArgs("sender, e")]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        public string OnClientInit
		{
			get
			{
                object s = this.ViewState["OnClientInit"];
                return ((s == null) ? string.Empty : (string)s);
            }
            set
            {
                this.ViewState["OnClientInit"] = value;
            }
        }

		/// <summary>
		/// Gets or sets name of client event handler for Invalid input event(when user types an invalid symbol).
		/// The format of OnClientInvalidInput event handler must be
		/// function OnClientInvalidInput(sender, e).
		/// </summary>
		[C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [Json(true, true, "")]
        [C1Description("GaldaZoBase.OnClientInvalidInput")]
        [Bindable(false)]
        [ClientSideHandlerArgs("sender, e")]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        public string OnClientInvalidInput
		{
			get
			{
                object s = this.ViewState["OnClientInvalidInput"];
                return ((s == null) ? string.Empty : (string)s);
            }
            set
            {
                this.ViewState["OnClientInvalidInput"] = value;
            }
        }

    	/// <summary>
		/// Gets or sets name of client event handler for TextChanged event(when text has changed and losts the focus or user presses Insert button).
    	/// The format of OnClientTextChanged event handler must be
    	/// function OnClientTextChanged(sender, e).
    	/// </summary>
		[C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [Json(true, true, "")]
        [C1Description("GaldaZoBase.OnClientTextChanged")]
        [Bindable(false)]
        [ClientSideHandlerArgs("sender, e")]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        public string OnClientTextChanged
    	{
    		get
    		{
                object s = this.ViewState["OnClientTextChanged"];
                return ((s == null) ? string.Empty : (string)s);
            }
            set
            {
                this.ViewState["OnClientTextChanged"] = value;
            }
        }

		/// <summary>
		/// Gets or sets name of client event handler for KeyDown event.
		/// The format of OnClientKeyDown event handler must be
		/// function OnClientKeyDown(sender, e).
		/// </summary>
        [C1Description("GaldaZoBase.OnClientKeyDown")]
		[C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [Bindable(false)]
        [ClientSideHandlerArgs("sender, e")]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        [Json(true, true, "")]
        public string OnClientKeyDown
		{
			get
			{
                object s = this.ViewState["OnClientKeyDown"];
                return ((s == null) ? string.Empty : (string)s);
            }
            set
            {
                this.ViewState["OnClientKeyDown"] = value;
            }
        }

		/// <summary>
		/// Gets or sets name of client event handler for KeyPress event.
		/// The format of OnClientKeyPress event handler must be
		/// function OnClientKeyPress(sender, e).
		/// </summary>
        [C1Description("GaldaZoBase.OnClientKeyPress")]
		[C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [Bindable(false)]
        [ClientSideHandlerArgs("sender, e")]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        [Json(true, true, "")]
        public string OnClientKeyPress
		{
			get
			{
                object s = this.ViewState["OnClientKeyPress"];
                return ((s == null) ? string.Empty : (string)s);
            }
            set
            {
                this.ViewState["OnClientKeyPress"] = value;
            }
        }

		/// <summary>
		/// Gets or sets name of client event handler for KeyUp event event.
		/// The format of OnClientKeyUp event handler must be
		/// function OnClientKeyUp(sender, e).
		/// </summary>
        [C1Description("GaldaZoBase.OnClientKeyUp")]
		[C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [Bindable(false)]
        [ClientSideHandlerArgs("sender, e")]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        [Json(true, true, "")]
        public string OnClientKeyUp
		{
			get
			{
                object s = this.ViewState["OnClientKeyUp"];
                return ((s == null) ? string.Empty : (string)s);
            }
            set
            {
                this.ViewState["OnClientKeyUp"] = value;
            }
        }

		/// <summary>
		/// Gets or sets name of client event handler for MouseDown event.
		/// The format of OnClientMouseDown event handler must be
		/// function OnClientMouseDown(sender, e).
		/// </summary>
        [Json(true, true, "")]
        [C1Description("GaldaZoBase.OnClientMouseDown")]
		[C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [Bindable(false)]
        [ClientSideHandlerArgs("sender, e")]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        public string OnClientMouseDown
		{
			get
			{
                object s = this.ViewState["OnClientMouseDown"];
                return ((s == null) ? string.Empty : (string)s);
            }
            set
            {
                this.ViewState["OnClientMouseDown"] = value;
            }
        }

		/// <summary>
		/// Gets or sets name of client event handler for MouseUp event.
		/// The format of OnClientMouseUp event handler must be
		/// function OnClientMouseUp(sender, e).
		/// </summary>
        [Json(true, true, "")]
        [C1Description("GaldaZoBase.OnClientMouseUp")]
		[C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [Bindable(false)]
        [ClientSideHandlerArgs("sender, e")]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        public string OnClientMouseUp
		{
			get
			{
                object s = this.ViewState["OnClientMouseUp"];
                return ((s == null) ? string.Empty : (string)s);
            }
            set
            {
                this.ViewState["OnClientMouseUp"] = value;
            }
        }

		/// <summary>
		/// Gets or sets name of client event handler for MouseOver event.
		/// The format of OnClientMouseOver event handler must be
		/// function OnClientMouseOver(sender, e).
		/// </summary>
        [C1Description("GaldaZoBase.OnClientMouseOver")]
		[C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [Bindable(false)]
        [ClientSideHandlerArgs("sender, e")]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        [Json(true, true, "")]
        public string OnClientMouseOver
		{
			get
			{
                object s = this.ViewState["OnClientMouseOver"];
                return ((s == null) ? string.Empty : (string)s);
            }
            set
            {
                this.ViewState["OnClientMouseOver"] = value;
            }
        }

		/// <summary>
		/// Gets or sets name of client event handler for MouseOut event.
		/// The format of OnClientMouseOut event handler must be
		/// function OnClientMouseOut(sender, e).
		/// </summary>
        [Json(true, true, "")]
        [C1Description("GaldaZoBase.OnClientMouseOut")]
		[C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [Bindable(false)]
        [ClientSideHandlerArgs("sender, e")]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        public string OnClientMouseOut
		{
			get
			{
                object s = this.ViewState["OnClientMouseOut"];
                return ((s == null) ? string.Empty : (string)s);
            }
            set
            {
                this.ViewState["OnClientMouseOut"] = value;
            }
        }

		/// <summary>
		/// Gets or sets name of client event handler for Custom button click event.
		/// The format of OnClientCustomButtonClick event handler must be
		/// function OnClientCustomButtonClick(sender, e).
		/// </summary>
		[C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [Json(true, true, "")]
        [C1Description("GaldaZoBase.OnClientCustomButtonClick")]
        [Bindable(false)]
        [ClientSideHandlerArgs("sender, e")]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        public string OnClientCustomButtonClick
		{
			get
			{
                object s = this.ViewState["OnClientCustomButtonClick"];
                return ((s == null) ? string.Empty : (string)s);
            }
            set
            {
                this.ViewState["OnClientCustomButtonClick"] = value;
            }
        }
        #endregion
		#endregion

		/// <summary>
		/// use this method to fire the TextChanged event on the server
		/// </summary>
		/// <param name="args"></param>
        internal void OnTextChanged(EventArgs args)
        {
            C1TextChangedEventHandler textChangedHandler = (C1TextChangedEventHandler)base.Events[TextChangedEventKey];
            if (textChangedHandler != null)
            {
                textChangedHandler(this, args);
            }
        }

        #region event handlers

        protected override void OnPreRender(EventArgs e)
        {
            C1.Web.UI.Controls.Licensing.LicCheck.OnPreRenderCheckLicense(_productLicensed, this.Page, this);
            
            base.OnPreRender(e);

            if (!DesignMode)
            {
               ThemeHelper.RegisterRunTimeVisualStyle();

                CurrentScriptManager.RegisterScriptControl<GaldaZoBase>(this);
            }
        }
		#endregion

        /// <summary>
        /// Gets the control name.
        /// </summary>
        [C1Description("GaldaZoBase.ControlName")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string ControlName
        {
            get
            {
                return "GaldaZo";
            }
        }

        internal static string GetClientResourceFullName(string value)
        {
            // input name is already an resource full name
            if (value.IndexOf(RESOURCES_PATH_PREFIX) != -1)
                return value;

            return string.Format("{0}{1}", RESOURCES_PATH_PREFIX, value);
        }

        #region IC1UrlResolutionService

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ResolveClientUrlOrResource(string url)
        {
            return ResolveResourceClientUrl(url);
        }

        internal string ResolveResourceClientUrl(string url)
        {
            string resolvedUrl = "";
            if (url.StartsWith("res:"))
            {
                string resName = url.Remove(0, 4);
                string fullResourceName = GetClientResourceFullName(resName);
                if (this.Page == null) return "";
                resolvedUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(GaldaZoBase), fullResourceName);
            }
            else
            {
                resolvedUrl = ResolveClientUrl(url);
            }
            return resolvedUrl;
        }

        protected override List<ScriptReference> GetScriptReferences()
        {
            var references = base.GetScriptReferences();
            ScriptReference reference = new ScriptReference(GetClientResourceFullName("GaldaZoClient.js"), "C1.Web.UI.Controls.3");
            reference.NotifyScriptLoaded = true;
            references.Add(reference);
            return references;
        }
        #endregion

        #region Helper methods

        internal static bool IsEmpty(string value)
        {
            if (value == null || value == string.Empty)
                return true;

            return false;
        }

        internal static bool IsEmpty(Color value)
        {
            if (value == Color.Empty)
                return true;

            return false;
        }

        internal static bool IsEmpty(Unit value)
        {
            if (value == Unit.Empty)
                return true;

            return false;
        }

        internal static bool IsEmpty(FontUnit value)
        {
            if (value == FontUnit.Empty)
                return true;

            return false;
        }

        internal static bool IsEmpty(BorderStyle value)
        {
            if (value == BorderStyle.NotSet)
                return true;

            return false;
        }
        #endregion
		
		#region Can't remove it, ImplicityButton(WebUserControl) need it.
		void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
        }
		#endregion

        /// <summary>
        /// Load data sent by client control.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        protected virtual bool LoadClientData(Hashtable data)
        {
            if (data == null)
                return false;

            bool textChanged = false;

            foreach (string key in data.Keys)
            {
                PropertyInfo propInfo = GetType().GetProperty(key);
                if (propInfo == null || !propInfo.CanWrite)
                    continue;

                // only serializable, non client handler properties may be loaded from client data.
                if (!Attribute.IsDefined(propInfo, typeof(JsonAttribute)) || Attribute.IsDefined(propInfo, typeof(ClientSideHandlerArgsAttribute)))
                    continue;

                if (propInfo.PropertyType == typeof(Color))
                    continue;
				
                object propValue = data[key];
				
				if (propInfo.PropertyType == typeof(char)) {
					if ((propValue == null) || (propValue.GetType() != typeof(string)) || (((string)propValue).Length <= 0))
						continue;
					else
						propValue = ((string)propValue)[0];
				}

                // for InternalText/InternalValue, we use our way to set TextValue in
                // the target control, because the Text property in some control may
                // not represent the value.
                if (key == "InternalText" || key == "InternalValue")
                    textChanged |= LoadTextOrValue(key, propValue);
                else if (propInfo.GetValue(this, null) != propValue)
                    propInfo.SetValue(this, propValue, null);
            }	
            return textChanged;
        }

        protected virtual bool LoadTextOrValue(string key, object value)
        {
            return false;
        }

		#region IPostBackDataHandler

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            // parse the serialized data sent by client side.
            Hashtable data = jsonSerializableImpl.GetJsonData(postCollection);
            
            return LoadClientData(data);
		}

		void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            OnTextChanged(EventArgs.Empty);
		}
		
		#endregion

        /// <summary>
        /// Gets string to match the culture passed to client side script(Client key).
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual string CultureInfoID
        {
            get
            {
                return "C1_Culture_" + this.UsedCulture.LCID;
            }
        }

        /// <summary>
        /// Gets string to match the provider passed to client side script(Client key).
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual string TextProviderID
        {
            get
            {
                return this.ClientID + "_TextProvider";
            }
        }

        internal string getScriptInitStartText()
        {
            string s = "";

            s += "<script type=\"text/javascript\" language=\"javascript\">";
            s += "function __initialize" + this.ClientID + "() {";
            s += "var aInputElem = get_Element_By_Id(\"" + this.ClientID + "\");";
            s += "if(aInputElem == null) {";
            s += "add__EventListener('load', window, __initialize" + this.ClientID + ");";
            s += "return;";
            s += "}";

            return s;
        }
        internal string getScriptInitEndText()
        {
            string s = "";

            s += "}";
            s += "__initialize" + this.ClientID + "();";
            s += "</script>\n";

            return s;
        }

        /// <summary>
        /// Generates and gets culture info script block text.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public string GetCultureInfoScriptBlockText()
        {
            string cultureInfoID = this.CultureInfoID;

            string s = "";

            s += "<script language=\"javascript\" type=\"text/javascript\">\n";
            s += "var " + cultureInfoID + " = new C1.Web.UI.Controls.GaldaZo.CultureInfo();";
            s += cultureInfoID + ".numberFormat.lCID = " + this.UsedCulture.LCID + ";";
            s += cultureInfoID + ".numberFormat.name = \"" + this.UsedCulture.Name + "\";";
            s += cultureInfoID + ".numberFormat.nativeName = \"" + this.UsedCulture.NativeName + "\";";
            s += cultureInfoID + ".numberFormat.displayName = \"" + this.UsedCulture.DisplayName + "\";";
            s += cultureInfoID + ".numberFormat.englishName = \"" + this.UsedCulture.EnglishName + "\";";

            s += cultureInfoID + ".dateTimeFormat.dateSeparator = \"" + this.UsedCulture.DateTimeFormat.DateSeparator + "\";";
            s += cultureInfoID + ".dateTimeFormat.timeSeparator = \"" + this.UsedCulture.DateTimeFormat.TimeSeparator + "\";";

            string[] names;
            int i;

            names = this.UsedCulture.DateTimeFormat.AbbreviatedDayNames;
            s += cultureInfoID + ".dateTimeFormat.abbreviatedDayNames = new Array(";
            for (i = 0; i < names.Length; i++)
            {
                if (i != 0)
                    s += ", \"" + names[i] + "\"";
                else
                    s += "\"" + names[i] + "\"";
            }
            s += ");";

            names = this.UsedCulture.DateTimeFormat.DayNames;
            s += cultureInfoID + ".dateTimeFormat.dayNames = new Array(";
            for (i = 0; i < names.Length; i++)
            {
                if (i != 0)
                    s += ", \"" + names[i] + "\"";
                else
                    s += "\"" + names[i] + "\"";
            }
            s += ");";

            names = this.UsedCulture.DateTimeFormat.AbbreviatedMonthGenitiveNames;
            s += cultureInfoID + ".dateTimeFormat.abbreviatedMonthGenitiveNames = new Array(";
            for (i = 0; i < names.Length; i++)
            {
                if (i != 0)
                    s += ", \"" + names[i] + "\"";
                else
                    s += "\"" + names[i] + "\"";
            }
            s += ");";

            names = this.UsedCulture.DateTimeFormat.AbbreviatedMonthNames;
            s += cultureInfoID + ".dateTimeFormat.abbreviatedMonthNames = new Array(";
            for (i = 0; i < names.Length; i++)
            {
                if (i != 0)
                    s += ", \"" + names[i] + "\"";
                else
                    s += "\"" + names[i] + "\"";
            }
            s += ");";

            names = this.UsedCulture.DateTimeFormat.MonthNames;
            s += cultureInfoID + ".dateTimeFormat.monthNames = new Array(";
            for (i = 0; i < names.Length; i++)
            {
                if (i != 0)
                    s += ", \"" + names[i] + "\"";
                else
                    s += "\"" + names[i] + "\"";
            }
            s += ");";

            s += cultureInfoID + ".dateTimeFormat.amDesignator = \"" + this.UsedCulture.DateTimeFormat.AMDesignator + "\";";
            s += cultureInfoID + ".dateTimeFormat.pmDesignator = \"" + this.UsedCulture.DateTimeFormat.PMDesignator + "\";";
            s += cultureInfoID + ".dateTimeFormat.firstDayOfWeek = \"" + this.UsedCulture.DateTimeFormat.FirstDayOfWeek.ToString() + "\";";

            s += cultureInfoID + ".numberFormat.currencySymbol = \"" + this.UsedCulture.NumberFormat.CurrencySymbol + "\";";
            s += cultureInfoID + ".numberFormat.percentSymbol = \"" + this.UsedCulture.NumberFormat.PercentSymbol + "\";";

            s += cultureInfoID + ".numberFormat.numberDecimalDigits = " + this.UsedCulture.NumberFormat.NumberDecimalDigits + ";";
            s += cultureInfoID + ".numberFormat.percentDecimalDigits = " + this.UsedCulture.NumberFormat.PercentDecimalDigits + ";";
            s += cultureInfoID + ".numberFormat.currencyDecimalDigits = " + this.UsedCulture.NumberFormat.CurrencyDecimalDigits + ";";

            s += cultureInfoID + ".numberFormat.numberDecimalSeparator = \"" + this.UsedCulture.NumberFormat.NumberDecimalSeparator + "\";";
            s += cultureInfoID + ".numberFormat.percentDecimalSeparator = \"" + this.UsedCulture.NumberFormat.PercentDecimalSeparator + "\";";
            s += cultureInfoID + ".numberFormat.currencyDecimalSeparator = \"" + this.UsedCulture.NumberFormat.CurrencyDecimalSeparator + "\";";
            s += cultureInfoID + ".numberFormat.numberGroupSeparator = \"" + this.UsedCulture.NumberFormat.NumberGroupSeparator + "\";";
            s += cultureInfoID + ".numberFormat.percentGroupSeparator = \"" + this.UsedCulture.NumberFormat.PercentGroupSeparator + "\";";
            s += cultureInfoID + ".numberFormat.currencyGroupSeparator = \"" + this.UsedCulture.NumberFormat.CurrencyGroupSeparator + "\";";

            s += cultureInfoID + ".numberFormat.numberNegativePattern = " + this.UsedCulture.NumberFormat.NumberNegativePattern + ";";
            s += cultureInfoID + ".numberFormat.percentPositivePattern = " + this.UsedCulture.NumberFormat.PercentPositivePattern + ";";
            s += cultureInfoID + ".numberFormat.percentNegativePattern = " + this.UsedCulture.NumberFormat.PercentNegativePattern + ";";
            s += cultureInfoID + ".numberFormat.currencyPositivePattern = " + this.UsedCulture.NumberFormat.CurrencyPositivePattern + ";";
            s += cultureInfoID + ".numberFormat.currencyNegativePattern = " + this.UsedCulture.NumberFormat.CurrencyNegativePattern + ";";

            int[] groupSizes;

            groupSizes = this.UsedCulture.NumberFormat.NumberGroupSizes;
            s += cultureInfoID + ".numberFormat.numberGroupSizes = new Array(";
            for (i = 0; i < groupSizes.Length; i++)
            {
                if (i != 0)
                    s += ", \"" + groupSizes[i] + "\"";
                else
                    s += "\"" + groupSizes[i] + "\"";
            }
            s += ");";

            groupSizes = this.UsedCulture.NumberFormat.PercentGroupSizes;
            s += cultureInfoID + ".numberFormat.percentGroupSizes = new Array(";
            for (i = 0; i < groupSizes.Length; i++)
            {
                if (i != 0)
                    s += ", \"" + groupSizes[i] + "\"";
                else
                    s += "\"" + groupSizes[i] + "\"";
            }
            s += ");";

            groupSizes = this.UsedCulture.NumberFormat.CurrencyGroupSizes;
            s += cultureInfoID + ".numberFormat.currencyGroupSizes = new Array(";
            for (i = 0; i < groupSizes.Length; i++)
            {
                if (i != 0)
                    s += ", \"" + groupSizes[i] + "\"";
                else
                    s += "\"" + groupSizes[i] + "\"";
            }
            s += ");";
            s += "</script>";

            return s;
        }

        /// <summary>
        /// Generates and gets text provider script block text.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public virtual string GetTextProviderScript()
        {
            string s = "";

            s += "<script language=\"javascript\" type=\"text/javascript\">\n";
            s += "</script>";

            return s;
        }

		#region 

        private static readonly object TextChangedEventKey = new object();
		#endregion
	}
}
