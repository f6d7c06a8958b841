/*
 * Renders a server combo box, carries its state across postbacks and answers its load-on-demand
 * callbacks. CreateChildControls builds the state container, text box, trigger and drop-down list
 * from Items or a data source, and PerformDataBinding records the bound row count so a postback
 * rebuilds as many items. On postback LoadViewState applies the JSON field posted by the client
 * script, including items matched by the static keys set at Init; LoadPostData compares text and
 * selection with the posted originals, and RaisePostDataChangedEvent raises the change events. In
 * callback mode, ItemsRequested handlers refill Items and ProcessCallBack returns their markup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Collections;
using System.Web.UI.HtmlControls;
using System.Reflection;
using System.IO;
using System.Collections.Specialized;
using C1.Web.UI.Localization;
using C1.Web.UI.Utils.Json;
using C1.Web.UI.Interfaces;
namespace C1.Web.UI.Controls.C1ComboBox
{
    /// <summary>
    /// The C1ComboBox control combines a text box with a drop-down list of items.
    /// </summary>
    [ToolboxData("<{0}:C1ComboBox runat=\"server\"></{0}:C1ComboBox>")]
    [DefaultProperty("Items")]
    [ControlValueProperty("SelectedValue")]
    [ValidationProperty("Text")]
    [DefaultEvent("SelectedIndexChanged")]
    [ToolboxBitmap(typeof(C1ComboBox), "C1ComboBox.png")]
    [Designer("C1.Web.UI.Design.C1ComboBoxDesigner, C1.Web.UI.Design.3")]
    [LicenseProvider]
    public partial class C1ComboBox : C1ThemeableDataBoundControl, IPostBackEventHandler, ICallbackEventHandler, IEditableTextControl, IPostBackDataHandler, INamingContainer, IC1Serializable
    {
        #region private key word
        /// <summary>
        /// Const strings to be rendered by the control
        /// </summary>
        private const string CSS_DISABLED = "C1cmbDisabled";
        private const string CSS_DROPDOWN = "C1cmbDropDown";
        private const string CSS_DROPDOWNINNER = "C1cmbDropDownInner";
        private const string CSS_FOOTER = "C1cmbFooter";
        private const string CSS_HEADER = "C1cmbHeader";
        private const string CSS_LEFT = "C1cmbLeft";
        internal const string CSS_LISTITEM = "C1cmbListItem";
        internal const string CSS_LISTITEM_DISABLED = "C1cmbListItem-Disabled";
        internal const string CSS_LISTITEM_SEPERATOR = "C1cmbListItem-Separator";
        private const string CSS_RESIZERHOLDER = "C1cmbResizerPlaceHolder";
        private const string CSS_SHOWMORE = "C1cmbShowMore";
        private const string CSS_TEXT_EMPTY = "C1cmbText_Empty";
        internal const string CSS_TEXTBOX = "C1cmbText";
        private const string CSS_TRIGGER = "C1cmbLink C1cmbTrigger";
        private const string CSS_DESIGNTIME2008 = "C1cmbDesignTime2008";
        private const string CSS_DESIGNTIME2005 = "C1cmbDesignTime2005";

        /// <summary>
        /// Child IDs for the generated parts. Because the control is an INamingContainer, the
        /// client IDs of these parts are prefixed with this control's ClientID.
        /// </summary>
        private const string ID_DROPDOWN = "dropdown";
        private const string ID_DROPDOWN_INNER = "dropdowninner";
        private const string ID_DROPDOWNLIST_CONTAINER = "listContainer";
        private const string ID_RESIZERPLACEHODLER = "resizerph";
        private const string ID_ROUNDER = "rounder";
        private const string ID_SHOWMORE = "showmore";
        private const string ID_STATE = "statecontainer";
        private const string ID_TEXTBOX = "textbox";
        private const string ID_TRIGGER = "toggler";

        #endregion


        #region private field

        private readonly Assembly _callingAssembly;
        private bool _clientVisible;
        /// <summary>
        /// Reads the JSON state posted back by the client in LoadViewState, and writes that state
        /// field in RenderContents.
        /// </summary>
        private readonly JsonSerializableHelper _jsonSerializableImpl;
        internal C1AjaxHelper _ajaxHelper;
        /// <summary>
        /// Holds the raw callback argument between RaiseCallbackEvent and GetCallbackResult, which
        /// ASP.NET calls in that order within one callback request.
        /// </summary>
        private string _callbackArgument;
        private C1ComboBoxItemCollection _children;
        private C1ComboBoxTemplateContainer _footer;
        private ITemplate _footerTemplate;
        private C1ComboBoxTemplateContainer _header;
        private ITemplate _headerTemplate;
        private ITemplate _itemTemplate;
        /// <summary>
        /// Baseline text and selected indices as reported by the client. LoadPostData compares the
        /// current values with these to decide which change events to raise. The constructor's
        /// defaults, an empty text and a list holding a single -1, apply when no OriginalText or
        /// OriginalSelectedIndices is posted.
        /// </summary>
        private string _oldText;
        private ArrayList _oldIndices;
        private HtmlInputText _textBox;
        private HtmlAnchor _triggerButton;
        /// <summary>
        /// Set by LoadPostData and read by RaisePostDataChangedEvent later in the same request.
        /// This code only ever sets them to true.
        /// </summary>
        private bool _textChanged;
        private bool _indicesChanged;
        private bool _productLicensed;
        /// <summary>
        /// The list element that hosts the item controls. Each CreateChildControls call replaces it
        /// with a new element, and SetItemOwner refills it.
        /// </summary>
        private HtmlGenericControl _ul;

        #endregion

        #region constructors & destructor

        public C1ComboBox()
        {
            _callingAssembly = Assembly.GetCallingAssembly();
            _clientVisible = true;
            var licinfo = C1.Util.Licensing.ProviderInfo.Validate(typeof(C1ComboBox), this);
            // A valid license and a local-host request both count as licensed. The result is
            // passed to the license check in OnPreRender.
            _productLicensed = licinfo.IsValid || licinfo.IsLocalHost;
            // create helper
            _ajaxHelper = new C1AjaxHelper(this);
            _oldText = string.Empty;
	        _jsonSerializableImpl = new JsonSerializableHelper(this);
            // The baseline selection starts as a list holding one -1. LoadPostData compares the
            // current selection with it when the client posts no original indices.
            _oldIndices = new ArrayList();
            _oldIndices.Add(-1);
            // Default width: the int converts to a pixel Unit. CreateDropDown falls back to this
            // width when DropDownWidth is not positive.
            Width = 160;
        }
        #endregion

        #region public property
        #region ClientVisible

        /// <summary>
        /// Not kept in view state here. It is set from the posted JSON, and when it is false,
        /// AddAttributesToRender hides the outer element with display:none.
        /// </summary>
        private bool ClientVisible
        {
            get
            {
                return _clientVisible;
            }
            set {
                _clientVisible = value;
            }
        }
        #endregion
        #endregion

        #region events
        #region BoundItemCreated

        /// <summary>
        /// Occurs when an item has been created while the control builds its item list.
        /// </summary>
        [C1Category("Category.Misc")]
        [C1Description("C1ComboBox.BoundItemCreated")]
        public event C1ComboBoxItemEventHandler BoundItemCreated;
        /// <summary>
        /// Raised for each item that CreateChildControls creates from a data source, including the
        /// placeholder items rebuilt on postback. For items already in the collection it is raised
        /// only while data binding.
        /// </summary>
        private void OnBoundItemCreated(C1ComboBoxItemEventArgs e)
        {
            if (BoundItemCreated != null)
            {
                BoundItemCreated(this, e);
            }
        }
        #endregion

        #region ItemDataBinding

        /// <summary>
        /// Occurs when an item is bound to a data record, before it is added to the items.
        /// </summary>
        [C1Category("Category.Misc")]
        [C1Description("C1ComboBox.ItemDataBinding")]
        public event C1ComboBoxItemEventHandler ItemDataBinding;
        /// <summary>
        /// Raised by PerformListData after a row's fields are copied onto a new item and before the
        /// item joins Items, so handlers can still change the item.
        /// </summary>
        private void OnItemDataBinding(C1ComboBoxItemEventArgs e)
        {
            if (ItemDataBinding != null)
            {
                ItemDataBinding(this, e);
            }
        }
        #endregion
        #region ItemsRequested

        /// <summary>
        /// Occurs when a new request is sent from the client side.
        /// </summary>
        [C1Description("C1ComboBox.ItemsRequested")]
        [C1Category("Category.Action")]
        public event C1ComboBoxItemsRequestedHandler ItemsRequested;
        /// <summary>
        /// Runs one callback command and returns its JSON reply. Any command other than
        /// LoadOnDemandCommand yields an empty string. For load on demand, Items is emptied and
        /// ItemsRequested handlers are expected to refill it for the filter text typed on the
        /// client.
        /// </summary>
        private string ProcessCallBack(string name, string clientArgs)
        {
            Hashtable args = JsonHelper.StringToObject(clientArgs);
            string result = "";
            switch (name)
            {
                case "LoadOnDemandCommand":
                    Items.Clear();
                    C1ComboBoxItemsRequestedEventArgs e = new C1ComboBoxItemsRequestedEventArgs();
                    e.FilterText = args["KeyWord"] as string;
                    // ClientItemsNumber falls back to 0 when the key is missing or its value did
                    // not parse as an int.
                    if (args["ClientItemsNumber"] is int)
                    {
                        e.ClientItemsNumber = (int)args["ClientItemsNumber"];
                    }
                    else
                    {
                        e.ClientItemsNumber = 0;
                    }
                    RaiseItemsRequested(e);
                    Hashtable ret = new Hashtable(4); 
                    // When there are items, the reply carries their rendered markup and the
                    // collection itself, with NotFound false. With no items, HTML and JSON are
                    // empty strings and NotFound is true. Message and EndOfItems come from the
                    // handler's event args in both cases.
                    if (Items.Count > 0)
                    {
                        StringWriter stringWriter = new StringWriter();
                        HtmlTextWriter htmlWriter = new HtmlTextWriter(stringWriter);
                        foreach (C1ComboBoxItem item in Items)
                        {
                            // Every item renders into one shared writer, so the HTML is the
                            // concatenation of all item markup in collection order.
                            item.RenderControl(htmlWriter);
                        }
                        ret["HTML"] = htmlWriter.InnerWriter.ToString();
                        ret["JSON"] = Items;
                        ret["NotFound"] = false;
                    }
                    else
                    {
                        ret["HTML"] = "";
                        ret["JSON"] = "";
                        ret["NotFound"] = true;
                    }
                    ret["Message"] = e.Message;
                    ret["EndOfItems"] = e.EndOfItems;
                    result = JsonHelper.ObjectToString(ret, this);
                    break;
                default:
                    break;
            }
            return result;
        }
        private void RaiseItemsRequested(C1ComboBoxItemsRequestedEventArgs args)
        {
            if (ItemsRequested != null)
            {
                ItemsRequested(this, args);
            }
        }
        #endregion
        #region SelectedIndexChanged

        /// <summary>
        /// Occurs when the selection in the list portion of combo-box control changed between posts to the server.
        /// </summary>
        [C1Description("C1ComboBox.SelectedIndexChanged")]
        [C1Category("Category.Action")]
        public event C1ComboBoxEventHandler SelectedIndexChanged;
        #endregion

        #region TextChanded

        /// <summary>
        /// Occurs when the <see cref="C1ComboBox.Text">Text</see> property is changed
        /// </summary>
        [C1Description("C1ComboBox.TextChanged")]
        [C1Category("Category.Action")]
        public new event EventHandler TextChanged;
        #endregion
        #endregion



        /// <summary>
        /// Validates this control's ValidationGroup before the change events fire, and does nothing
        /// when CausesValidation is false.
        /// </summary>
        private void CauseValidation()
        {
            // Perform validation only if it is enabled for this control.
            if (!CausesValidation) return;

            Page.Validate(ValidationGroup);
        }
        /// <summary>
        /// Sorts the items of the combo box.
        /// </summary>
        public void SortItems()
        {
            this.Items.Sort();
        }
        /// <summary>
        /// Sorts the items of a combo box. 
        /// </summary>
        /// <param name="comparer">The IComparer implementation to use when comparing the items.</param>
        public void SortItems(IComparer comparer)
        {
            this.Items.Sort(comparer);
        }
        /// <summary>
        /// Stamps static keys after base initialization. The items in the collection at Init get
        /// keys sk0, sk1 and so on in order, and RestoreItems later matches posted items to these
        /// keys.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            AddSysStaticKey(Items);
        }

        private static void AddSysStaticKey(C1ComboBoxItemCollection collection) {
            int staticKeyNumber = 0;
            foreach (C1ComboBoxItem item in collection)
            {
                // A key depends only on position, so the third item gets sk2. Reordering the items
                // before Init changes which key each item receives.
                item.StaticKey = "sk" + staticKeyNumber;
                staticKeyNumber++;
            }
        }

        /// <summary>
        /// Rebuilds the child tree. A stored item count, written by PerformDataBinding on the
        /// templated path, decides whether to recreate that many placeholder items or to build from
        /// the existing Items collection. A stored count of -1 also falls to the default list.
        /// </summary>
        protected override void CreateChildControls()
        {
            Controls.Clear();
            object itemCountObj = ViewState["_!ItemCount"];
            // With no stored count and binding still pending, data binding runs first. On the
            // templated path, PerformDataBinding builds the children itself.
            if (itemCountObj == null && RequiresDataBinding)
            {
                EnsureDataBound();
            }
            // If there is a count, create rows based on it, otherwise just create the table.
            if (itemCountObj != null && (int)itemCountObj != -1)
            {
                // Create Items
                Object[] dataSourceArray = new object[(int)itemCountObj];
                // The array of nulls only supplies the number of rows. With dataBinding false no
                // fields are read, so a stored count of 3 yields three items built with indexes 0
                // to 2 and null data. The child view state is then cleared.
                this.CreateChildControls(dataSourceArray, false);
                ClearChildViewState();
            }
            else
            {
                // Create a default List      
                CreateChildControls(null, false);
            }
        }
        /// <summary>
        /// Builds the child tree and returns how many rows of dataSource were consumed, or 0 when
        /// dataSource is null. Items created from a data source are added both to Items and to the
        /// list element. With no data source, the existing Items are attached to the list element.
        /// </summary>
        private int CreateChildControls(IEnumerable dataSource, bool dataBinding)
        {
            _ul = new HtmlGenericControl("ul");
            _ul.Attributes.Add("class", "C1cmbList");
            _ul.Attributes.Add("style", "margin: 0pt; padding: 0pt; list-style-position: outside; list-style-type: none; list-style-image: none;");
            // state container for JSON object
            HtmlGenericControl container = new HtmlGenericControl("div");
            // Class names are appended with a leading space. For example, an enabled control with
            // its trigger on the left gets " C1cmbLeft". The class attribute is written only when
            // at least one class was added.
            string cssProperty = "";
            if (!Enabled)
            {
                cssProperty = CSS_DISABLED;
            }
            if (TriggerPosition == TriggerPosition.Left)
            {
                cssProperty = cssProperty + " " + CSS_LEFT;
            }
            if (IsDesignMode)
            {
                if (C1Slider.Utility.IsVS2008)
                {
                    cssProperty = cssProperty + " " + CSS_DESIGNTIME2008;
                }
                else
                {
                    cssProperty = cssProperty + " " + CSS_DESIGNTIME2005;
                }
            }
            if (cssProperty.Length > 0)
            {
                container.Attributes.Add("class", cssProperty);
            }
            container.ID = ID_STATE;

            HtmlGenericControl listContainer = new HtmlGenericControl("div");

            C1RoundedCornerPanelBase rounderPanel = new C1RoundedCornerPanelBase();
            rounderPanel.ID = ID_ROUNDER;
            rounderPanel.ClassPrefix = "C1cmb";
            container.Controls.Add(rounderPanel);
            // The text box, and the trigger anchor when ShowTrigger is set, sit inside the rounded
            // panel's content area, ahead of the drop-down.
            rounderPanel.ContentPanel.Controls.Add(TextBox);
            if (ShowTrigger)
            {
                rounderPanel.ContentPanel.Controls.Add(TriggerButton);
            }
            Controls.Add(container);
            // The drop-down, and with it the list container and list element, is attached only
            // outside design mode. At design time the list is still filled but is not added to the
            // container.
            if (!this.DesignMode)
            {
                container.Controls.Add(CreateDropDown(listContainer));
            }
            listContainer.ID = ID_DROPDOWNLIST_CONTAINER;

            _ul.Attributes.Add("class", "C1cmbList");
            _ul.Attributes.Add("style", "margin: 0pt; padding: 0pt; list-style-position: outside; list-style-type: none; list-style-image: none;");
            listContainer.Controls.Add(_ul);
            int count = 0;
            if (dataSource != null)
            {
                foreach (object datarow in dataSource)
                {
                    // Each item gets its zero-based row position and the row object. Fields are
                    // copied only while data binding, and the item event fires after the item is
                    // in both Items and the list.
                    C1ComboBoxItem li = new C1ComboBoxItem(count, datarow);
                    if (dataBinding)
                    {
                        BindItemFields(li, datarow);
                    }
                    count++;
                    Items.Add(li);
                    _ul.Controls.Add(li);
                    OnBoundItemCreated(new C1ComboBoxItemEventArgs(li));
                }
               
            }
            else if (Items.Count > 0)
            {
                foreach (C1ComboBoxItem li in Items)
                {
                    _ul.Controls.Add(li);
                    if (dataBinding)
                    {
                        OnBoundItemCreated(new C1ComboBoxItemEventArgs(li));
                    }
                }
            }
            return count;
        }
        /// <summary>
        /// Temporarily rewrites inherited properties so the outer element gets the visual-style
        /// class followed by any user class, no access key, no height and no disabled state. The
        /// base then writes the attributes, and each changed property is restored afterwards. With
        /// VisualStyle "Blue" and CssClass "wide", the element's class is "C1ComboBox_Blue wide".
        /// </summary>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // Prevent inherited CSS to be rendered on the widget's html element:
            // store the external CSS class into a local variable and clear the automatically set CSS from widget
            var originalStrCssClass = CssClass;
            base.CssClass = GetVisualStyleClassName();
            if (!originalStrCssClass.Equals(String.Empty)) { base.CssClass = String.Format("{0} {1}", base.CssClass, originalStrCssClass); }

            var originalAccessKey = this.AccessKey;
            base.AccessKey = String.Empty;
            
            var originalheight = Height;
            Height = Unit.Empty;

            var originalenabled = Enabled;
            // Forcing Enabled to true keeps the base from rendering the outer element as disabled.
            // The disabled state shows instead through the C1cmbDisabled class that
            // CreateChildControls puts on the state container.
            Enabled = true;

            if (!this.ClientVisible)
            {
                this.Style.Add(HtmlTextWriterStyle.Display, "none");
            }

            base.AddAttributesToRender(writer);

            // Restoring the values keeps the real CssClass, Enabled, Height and AccessKey for any
            // code that reads them after rendering.
            base.CssClass = originalStrCssClass;
            Enabled = originalenabled;
            Height = originalheight;
            base.AccessKey = originalAccessKey;
        }
        /// <summary>
        /// Makes sure the child tree exists before rendering, because the rendered markup comes
        /// from the controls built in CreateChildControls.
        /// </summary>
        public override void RenderControl(HtmlTextWriter writer)
        {
            EnsureChildControls();
            base.RenderControl(writer);
        }
        /// <summary>
        /// Child markup is written first. Outside design mode, the JSON state field that
        /// LoadViewState reads back on postback follows it, then any design-time visual style.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            base.RenderContents(writer);
            if (!DesignMode)
            {
                this._jsonSerializableImpl.RenderJsonDataField(writer);
            }
            ThemeHelper.RenderDesignTimeVisualStyle(writer);
        }

        #region createchildcontrols
        /// <summary>
        /// Builds the drop-down, hidden by default: an outer div sized from DropDownWidth and
        /// DropDownHeight around an inner div. In order, the inner div holds the optional header,
        /// the scrolling list container, the optional footer, the optional show-more box and the
        /// optional resizer placeholder.
        /// </summary>
        private Control CreateDropDown(HtmlGenericControl listContainer)
        {
            // drop down
            HtmlGenericControl dropDown = new HtmlGenericControl("div");
            dropDown.Attributes.Add("class", CSS_DROPDOWN);
            dropDown.Style.Add("display", "none");
            // A positive DropDownWidth wins; otherwise the control's Width is used, so
            // DropDownWidth 0 with Width 160 gives "160px". Both values are written as pixels
            // whatever unit type Width has.
            dropDown.Style.Add("width", ((DropDownWidth > 0) ? DropDownWidth : Width.Value) + "px");
            dropDown.Style.Add("height", DropDownHeight + "px");
            dropDown.ID = ID_DROPDOWN;

            // inner dropdown
            HtmlGenericControl dropDownInner = new HtmlGenericControl("div");
            dropDownInner.Attributes.Add("class", CSS_DROPDOWNINNER);
            dropDownInner.ID = ID_DROPDOWN_INNER;
            dropDown.Controls.Add(dropDownInner);

            // for data binding
            if (this.HeaderTemplate != null || DropDownHeader.Controls.Count > 0)
            {
                dropDownInner.Controls.Add(DropDownHeader);
                if (this.HeaderTemplate != null)
                {
                    this.HeaderTemplate.InstantiateIn(this._header);
                }
            }

            // drop down list
            listContainer.Style.Add("overflow", "auto");
            listContainer.Attributes.Add("class", "C1cmbListContainer");
            dropDownInner.Controls.Add(listContainer);

            if (this.FooterTemplate != null || DropDownFooter.Controls.Count > 0)
            {
                dropDownInner.Controls.Add(DropDownFooter);
                if (this.FooterTemplate != null)
                {
                    this.FooterTemplate.InstantiateIn(this._footer);
                }
            }
            if (ShowMoreButton)
            {
                dropDownInner.Controls.Add(CreateMoreResultBox());
            }
            if (DropDownResizable)
            {
                HtmlGenericControl resizerPlaceHolder = new HtmlGenericControl("div");
                resizerPlaceHolder.ID = ID_RESIZERPLACEHODLER;
                resizerPlaceHolder.Attributes.Add("class", CSS_RESIZERHOLDER);
                dropDownInner.Controls.Add(resizerPlaceHolder);
            }
            return dropDown;
        }
        /// <summary>
        /// Builds the show-more box: a div holding an anchor and an empty span. The anchor's
        /// javascript:void(0) href makes a click do nothing by itself.
        /// </summary>
        private Control CreateMoreResultBox()
        {
            // show more image
            HtmlGenericControl moreSection = new HtmlGenericControl("div");
            moreSection.ID = ID_SHOWMORE;
            moreSection.Attributes.Add("class", CSS_SHOWMORE);
            HtmlGenericControl moreAnchor = new HtmlGenericControl("a");
            moreAnchor.Attributes.Add("href", "javascript:void(0)");
            moreSection.Controls.Add(moreAnchor);
            HtmlGenericControl imgSpan = new HtmlGenericControl("span");
            moreSection.Controls.Add(imgSpan);
            return moreSection;
        }

        #endregion
        #region on event
        /// <summary>
        /// Checks the license and makes sure the child tree exists. Outside design mode it then
        /// registers styles, the script control and its descriptors, and callback handling when
        /// callback mode is on. RegisterRequiresPostBack makes ASP.NET call LoadPostData on every
        /// postback, whether or not a form field carries this control's name, which is how the
        /// change events get raised.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            Licensing.LicCheck.OnPreRenderCheckLicense(_productLicensed, Page, this);

            EnsureChildControls();
            base.OnPreRender(e);

            if (!this.IsDesignMode)
            {
                ThemeHelper.RegisterRunTimeVisualStyle();
                CurrentScriptManager.RegisterScriptControl(this);
                Page.RegisterRequiresPostBack(this);
                CurrentScriptManager.RegisterScriptDescriptors(this);
                if (this.EnableCallBackMode)
                {
                    _ajaxHelper.RegisterToCallbacks();
                }
            }
        }
        #endregion
        #region override layout property
        /// <summary>
        /// Adds a descriptor that tells the client framework to create the client component type
        /// named here on the element with this control's ClientID.
        /// </summary>
        protected override System.Collections.Generic.List<System.Web.UI.ScriptDescriptor> GetScriptDescriptors()
        {
            List<ScriptDescriptor> descriptors = base.GetScriptDescriptors();
            ScriptControlDescriptor _descriptor;
            _descriptor = new ScriptControlDescriptor("C1.Web.UI.Controls.C1ComboBox.C1ComboBox", this.ClientID);
            descriptors.Add(_descriptor);
            return descriptors;
        }
        protected override System.Collections.Generic.List<ScriptReference> GetScriptReferences()
        {
            List<ScriptReference> references = base.GetScriptReferences();
            // The client script is an embedded resource of the assembly containing this code.
            // NotifyScriptLoaded is set so the script manager is told when the script has loaded.
            ScriptReference clientScriptReference = new ScriptReference("C1.Web.UI.Controls.C1ComboBox.Resources.C1ComboBoxClient.js", Assembly.GetExecutingAssembly().FullName);
            clientScriptReference.NotifyScriptLoaded = true;
            references.Add(clientScriptReference);
            return references;
        }
        #endregion
        #region internal new

        /// <summary>
        /// Reconciles Text with the selected item when there is text, a selection exists and
        /// callback mode is off. If the texts match, the item is just marked selected. Otherwise,
        /// when MultipleSelectionSeparator is empty and the item's text is not empty, that text
        /// replaces Text and the item is selected. In any other case Text stays as typed.
        /// </summary>
        internal void ExtractTextAndValue()
        {
            int index = this.SelectedIndex;
            if (Text != string.Empty && SelectedIndex >= 0 && (!EnableCallBackMode))
            {
                if (Items[SelectedIndex].Text == Text)
                {
                    Items[index].Selected = true;
                }
                else if (Items[SelectedIndex].Text != string.Empty && MultipleSelectionSeparator == string.Empty)
                {
                    Text = Items[SelectedIndex].Text;
                    Items[index].Selected = true;
                }
            }
        }

        /// <summary>
        /// Returns the first visible, non-separator item whose text matches exactly and
        /// case-sensitively, or null when none matches.
        /// </summary>
        public C1ComboBoxItem FindItemByText(string text)
        {
            foreach (C1ComboBoxItem item in Items)
            {
                if (item.Visible && !item.IsSeparator && item.Text == text)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike FindItemByText, this also considers hidden and separator items. It returns the
        /// first item whose value matches, or null.
        /// </summary>
        public C1ComboBoxItem FindItemByValue(string value)
        {
            foreach (C1ComboBoxItem item in Items)
            {
                if (item.Value == value)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Because this goes through FindItemByText, hidden items and separators never produce an
        /// index.
        /// </summary>
        public int FindItemIndexByText(string text)
        {
            C1ComboBoxItem item = FindItemByText(text);
            if (item == null)
            {
                return -1;
            }
            return Items.IndexOf(item);
        }

        /// <summary>
        /// A null or empty value returns -1 without searching, even when some item has an empty
        /// value.
        /// </summary>
        public int FindItemIndexByValue(string value)
        {
            if (value == null || value == string.Empty)
            {
                return -1;
            }
            C1ComboBoxItem item = FindItemByValue(value);
            if (item == null)
            {
                return -1;
            }
            return Items.IndexOf(item);
        }

        /// <summary>
        /// Maps VisualStyle to the outer element's class: an empty style gives "C1ComboBox", and
        /// "Blue" gives "C1ComboBox_Blue".
        /// </summary>
        private string GetVisualStyleClassName()
        {
            string _visualStyle = VisualStyle;
            if (_visualStyle == string.Empty)
            {
                return "C1ComboBox";
            }
            else
            {
                return string.Format("C1ComboBox_{0}", _visualStyle);
            }
        }

        /// <summary>
        /// Clears out the selected indices of the C1ComboBoxItemCollection
        /// </summary>
        public virtual void ClearSelection()
        {
            Items.InternalClearSelection();
        }
        #endregion
        #region ViewState
        /// <summary>
        /// Expects the two-slot array from SaveViewState and passes slot 1 to the base; slot 0 is
        /// not read. The JSON field posted by the client is applied afterwards, so for each key it
        /// contains, the posted value overrides what view state restored.
        /// </summary>
        protected override void LoadViewState(object savedState)
        {
            object[] rgState = savedState as object[];
            base.LoadViewState(rgState[1]);
            Hashtable data = this._jsonSerializableImpl.GetJsonData(this.Page.Request.Form);
            if (data != null)
            {
                this.AssignComboBoxProperties(data);
                // Items are restored only when the posted data holds an Items array.
                ArrayList items = data["Items"] as ArrayList;
                if (items != null)
                {
                    this.RestoreItems(items);
                }
            }
        }
        protected override object SaveViewState()
        {
            // Slot 0 holds the save time and slot 1 the base state, and LoadViewState depends on
            // this layout.
            DateTime time = DateTime.Now;
            object[] objArray = new object[] { 
                time, 
                base.SaveViewState()
            };
            return objArray;
        }

        #endregion

        #region data-binding
        /// <summary>
        /// When DataTextField or DataValueField is set and the control is outside design mode,
        /// Items is cleared unless AppendDataBoundItems is set. Without an item template,
        /// PerformListData then turns each row into an item. With an item template, the child tree
        /// is rebuilt from the data and the row count is stored under "_!ItemCount", so
        /// CreateChildControls can recreate that many items on postback.
        /// </summary>
        protected override void PerformDataBinding(IEnumerable data)
        {
            if (DataTextField.Trim() != "" || DataValueField.Trim() != "")
            {
                if (!DesignMode)
                {
                    // remove the controls created by datatextfield and value field 
                    // setting to prevent repeating controls. 
                    if (!AppendDataBoundItems)
                    {
                        Items.Clear();
                    }
                    if (_itemTemplate == null)
                    {
                        PerformListData(data);
                    }
                }
            }
            if (_itemTemplate != null)
            {
                base.PerformDataBinding(data);
                // Clearing the controls and child view state first keeps old children out of the
                // rebuilt tree. TrackViewState makes sure the count written below is saved.
                this.Controls.Clear();
                base.ClearChildViewState();
                TrackViewState();
                int count = this.CreateChildControls(data, true);
                // Marking the children as created stops EnsureChildControls from running
                // CreateChildControls again and replacing the bound tree.
                base.ChildControlsCreated = true;
                this.ViewState["_!ItemCount"] = count;
            }
            else
            {
                base.PerformDataBinding(data);
                // At design time the default child tree is built from Items right away.
                if (this.DesignMode)
                {
                    this.CreateChildControls(null, true);
                }
            }
        }
        /// <summary>
        /// Rows are enumerated once, in data order, and each row produces one new item.
        /// </summary>
        private void PerformListData(IEnumerable data)
        {
            foreach (object curitem in data)
            {
                C1ComboBoxItem _listItem = new C1ComboBoxItem();
                BindItemFields(_listItem, curitem);
                C1ComboBoxItemEventArgs e = new C1ComboBoxItemEventArgs(_listItem);
                OnItemDataBinding(e);
                Items.Add(_listItem);
            }
        }

        /// <summary>
        /// Copies the DataTextField and DataValueField values of a data row onto an item; a blank
        /// field name leaves that property as it is.
        /// </summary>
        private void BindItemFields(C1ComboBoxItem item, object row)
        {
            if (DataTextField.Trim() != "")
            {
                // Field names are trimmed before lookup, and DataBinder.GetPropertyValue with a
                // null format returns the property value as a string.
                item.Text = DataBinder.GetPropertyValue(row, DataTextField.Trim(), null);
            }
            if (DataValueField.Trim() != "")
            {
                item.Value = DataBinder.GetPropertyValue(row, DataValueField.Trim(), null);
            }
        }
        #endregion

        #region ICallbackEventHandler
        /// <summary>
        /// Decodes the stored argument through the AJAX helper, reads CommandName and CommandData,
        /// and runs ProcessCallBack. It returns the command name with its response, wrapped by the
        /// helper. The response is itself a JSON string nested inside the outer JSON object.
        /// </summary>
        string ICallbackEventHandler.GetCallbackResult()
        {
            Hashtable result;
            result = JsonHelper.StringToObject(_ajaxHelper.ProcessRequest(this._callbackArgument));
            string commandName = result["CommandName"].ToString();
            string commandData = result["CommandData"].ToString();
            Hashtable ret = new Hashtable(2);
            string data = ProcessCallBack(commandName, commandData);
            ret["CommandName"] = commandName;
            ret["Response"] = data;
            return _ajaxHelper.PrepareResponse(JsonHelper.ObjectToString(ret, this));
        }

        void ICallbackEventHandler.RaiseCallbackEvent(string eventArgument)
        {
            _callbackArgument = eventArgument;
        }
        #endregion
        #region public layout property
        //text
        /// <summary>
        /// Represents the current text of this C1ComboBox.
        /// </summary>
        [DefaultValue("")]
        [C1Description("C1ComboBox.Text")]
        [C1Category("Category.Appearance")]
        [Json(true, true, "")]
        [Layout(LayoutType.Appearance)]
        [Bindable(false)]
        public string Text
        {
            // The value is worked out in three ways. With no stored text, or with
            // ForceSelectionText set, single mode returns the selected item's text or "". Multiple
            // mode never returns the stored text: it joins the selected items' texts with
            // MultipleSelectionSeparator and drops the trailing separator. In every other case the
            // stored text is returned.
            get
            {
                if (ViewState["Text"] == null || ForceSelectionText)
                {
                    if (this.SelectionMode == C1ComboBoxSelectionMode.Single)
                    {
                        C1ComboBoxItem selectedItem = SelectedItem;
                        if (selectedItem != null)
                        {
                            return selectedItem.Text;
                        }
                        else
                        {
                            return "";
                        }
                    }
                }
                if (SelectionMode == C1ComboBoxSelectionMode.Multiple)
                {
                    string text = "";
                    foreach (C1ComboBoxItem item in SelectedItems)
                    {
                        text = text + item.Text + MultipleSelectionSeparator;
                    }
                    // For "A" and "B" with "," the loop builds "A,B,", whose last comma is at 3,
                    // giving "A,B". With no selected items the text is empty, LastIndexOf yields
                    // -1, and the clamp to 0 returns "".
                    int length = text.LastIndexOf(MultipleSelectionSeparator);
                    if (length < 0)
                    {
                        length = 0;
                    }
                    text = text.Substring(0, length);
                    return text;
                }
                return (string)(ViewState["Text"] ?? string.Empty);
            }
            set
            {
                // The setter always stores the text, but reads in multiple mode, and in single
                // mode with ForceSelectionText set, ignore it.
                ViewState["Text"] = value;
            }
        }
        #endregion



        #region IPostBackDataHandler
        /// <summary>
        /// Runs after all post data has loaded. Validation runs first, then SelectedIndexChanged
        /// before TextChanged when both changed.
        /// </summary>
        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            CauseValidation();

            if (_indicesChanged)
            {
                OnSelectedIndexChanged();
            }
            if (_textChanged)
            {
                OnTextChanged();
            }
        }
        /// <summary>
        /// OldValue is the baseline text posted by the client, and NewValue is the current Text.
        /// </summary>
        private void OnTextChanged()
        {
            C1ComboBoxEventArgs e = new C1ComboBoxEventArgs();
            e.OldValue = _oldText;
            e.NewValue = Text;
            if (TextChanged != null)
            {
                TextChanged(this, e);
            }
        }

        /// <summary>
        /// OldValue is the posted baseline list, and NewValue is the current SelectedIndices.
        /// </summary>
        private void OnSelectedIndexChanged()
        {
            C1ComboBoxEventArgs e = new C1ComboBoxEventArgs();
            e.OldValue = _oldIndices;
            e.NewValue = SelectedIndices;
            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this, e);
            }
        }

        /// <summary>
        /// Ignores postDataKey and the form collection, because the values were already restored
        /// from the posted JSON in LoadViewState. Returning true makes ASP.NET call
        /// RaisePostDataChangedEvent.
        /// </summary>
        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            if (Text != this._oldText)
            {
                _textChanged = true;
            }
            if (!ArrayEqual(SelectedIndices, _oldIndices))
            {
                _indicesChanged = true;
            }
            return _textChanged || _indicesChanged;
        }
        /// <summary>
        /// Compares two lists of boxed ints while ignoring order. Lists with different counts are
        /// unequal without sorting. Otherwise both lists are sorted in place, so [2, 0] and [0, 2]
        /// compare equal.
        /// </summary>
        private bool ArrayEqual(ArrayList indices, ArrayList ints)
        {
            int len = indices.Count;
            if (len != ints.Count)
            {
                return false;
            }
            indices.Sort();
            ints.Sort();
            for (int i = 0; i < len; i++)
            {
                // The casts require every element to be a boxed int.
                int p = (int)indices[i];
                int q = (int)ints[i];
                if (p != q)
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// This function restores the control's properties from the JSON data posted by the client.
        /// </summary>
        private void AssignComboBoxProperties(IDictionary hashtable)
        {
            // Each posted key is applied only when its value has the expected runtime type.
            // Numbers must arrive as int and are cast to their enum types. A missing key, or one
            // with a different type, leaves the property unchanged.
            if (hashtable["AccessKey"] is string)
            {
                AccessKey = (string)hashtable["AccessKey"];
            }
            if (hashtable["AppendDataBoundItems"] is bool)
            {
                AppendDataBoundItems = (bool)hashtable["AppendDataBoundItems"];
            }
            if (hashtable["AutoComplete"] is bool)
            {
                AutoComplete = (bool)hashtable["AutoComplete"];
            }
            if (hashtable["DropDownPositioningMode"] is int)
            {
                DropDownPositioningMode = (PositioningMode)hashtable["DropDownPositioningMode"];
            }
            if (hashtable["AutoCompleteDelay"] is int)
            {
                AutoCompleteDelay = (int)hashtable["AutoCompleteDelay"];
            }
            if (hashtable["ForceSelectionText"] is bool)
            {
                ForceSelectionText = (bool)hashtable["ForceSelectionText"];
            }
            if (hashtable["MultipleSelectionSeparator"] is string)
            {
                MultipleSelectionSeparator = (string)hashtable["MultipleSelectionSeparator"];
            }
            if (hashtable["SelectionMode"] is int)
            {
                SelectionMode = (C1ComboBoxSelectionMode)hashtable["SelectionMode"];
            }
            if (hashtable["AutoPostBack"] is bool)
            {
                AutoPostBack = (bool)hashtable["AutoPostBack"];
            }
            if (hashtable["CausesValidation"] is bool)
            {
                CausesValidation = (bool)hashtable["CausesValidation"];
            }
            if (hashtable["ValidationGroup"] is string)
            {
                ValidationGroup = (string)hashtable["ValidationGroup"];
            }
            if (hashtable["ShowTrigger"] is bool)
            {
                ShowTrigger = (bool)hashtable["ShowTrigger"];
            }
            if (hashtable["DropDownResizable"] is bool)
            {
                DropDownResizable = (bool)hashtable["DropDownResizable"];
            }
            if (hashtable["Enabled"] is bool)
            {
                Enabled = (bool)hashtable["Enabled"];
            }
            if (hashtable["SetTextOnArrowNavigation"] is bool)
            {
                SetTextOnArrowNavigation = (bool)hashtable["SetTextOnArrowNavigation"];
            }
            if (hashtable["HideDropDownListOnBlur"] is bool)
            {
                HideDropDownListOnBlur = (bool)hashtable["HideDropDownListOnBlur"];
            }
            if (hashtable["ExpandAnimation"] is int)
            {
                ExpandAnimation = (AnimationEffect)hashtable["ExpandAnimation"];
            }
            if (hashtable["ExpandDuration"] is int)
            {
                ExpandDuration = (int)hashtable["ExpandDuration"];
            }
            if (hashtable["ExpandEasing"] is int)
            {
                ExpandEasing = (Easing)hashtable["ExpandEasing"];
            }
            if (hashtable["DropDownWidth"] is int)
            {
                DropDownWidth = (int)hashtable["DropDownWidth"];
            }
            if (hashtable["Width"] is int)
            {
                Width = (int)hashtable["Width"];
            }
            if (hashtable["EnableCallBackMode"] is bool)
            {
                EnableCallBackMode = (bool)hashtable["EnableCallBackMode"];
            }
            if (hashtable["WindowCollisionDetection"] is bool)
            {
                WindowCollisionDetection = (bool)hashtable["WindowCollisionDetection"];
            }
            if (hashtable["CallBackOnScrollingToEnd"] is bool)
            {
                CallBackOnScrollingToEnd = (bool)hashtable["CallBackOnScrollingToEnd"];
            }
            if (hashtable["ErrorText"] is string)
            {
                ErrorText = (string)hashtable["ErrorText"];
            }
            if (hashtable["CollapseAnimation"] is int)
            {
                CollapseAnimation = (AnimationEffect)hashtable["CollapseAnimation"];
            }
            if (hashtable["CollapseDuration"] is int)
            {
                CollapseDuration = (int)hashtable["CollapseDuration"];
            }
            if (hashtable["CollapseEasing"] is int)
            {
                CollapseEasing = (Easing)hashtable["CollapseEasing"];
            }
            if (hashtable["TemplateItemHighlighted"] is bool)
            {
                TemplateItemHighlighted = (bool)hashtable["TemplateItemHighlighted"];
            }
            if (hashtable["IsCaseSensitive"] is bool)
            {
                IsCaseSensitive = (bool)hashtable["IsCaseSensitive"];
            }
            if (hashtable["LoadingText"] is string)
            {
                LoadingText = (string)hashtable["LoadingText"];
            }
            if (hashtable["OffsetX"] is int)
            {
                OffsetX = (int)hashtable["OffsetX"];
            }
            if (hashtable["OffsetY"] is int)
            {
                OffsetY = (int)hashtable["OffsetY"];
            }
            if (hashtable["OnClientBlur"] is string)
            {
                OnClientBlur = (string)hashtable["OnClientBlur"];
            }
            if (hashtable["OnClientDropDownCollapsing"] is string)
            {
                OnClientDropDownCollapsing = (string)hashtable["OnClientDropDownCollapsing"];
            }
            if (hashtable["OnClientDropDownCollapsed"] is string)
            {
                OnClientDropDownCollapsed = (string)hashtable["OnClientDropDownCollapsed"];
            }
            if (hashtable["OnClientDropDownExpanding"] is string)
            {
                OnClientDropDownExpanding = (string)hashtable["OnClientDropDownExpanding"];
            }
            if (hashtable["OnClientDropDownExpanded"] is string)
            {
                OnClientDropDownExpanded = (string)hashtable["OnClientDropDownExpanded"];
            }
            if (hashtable["OnClientFocus"] is string)
            {
                OnClientFocus = (string)hashtable["OnClientFocus"];
            }
            if (hashtable["OnClientItemsRequested"] is string)
            {
                OnClientItemsRequested = (string)hashtable["OnClientItemsRequested"];
            }
            if (hashtable["OnClientItemsRequestFailed"] is string)
            {
                OnClientItemsRequestFailed = (string)hashtable["OnClientItemsRequestFailed"];
            }
            if (hashtable["OnClientItemsRequesting"] is string)
            {
                OnClientItemsRequesting = (string)hashtable["OnClientItemsRequesting"];
            }
            if (hashtable["OnClientKeyPressing"] is string)
            {
                OnClientKeyPressing = (string)hashtable["OnClientKeyPressing"];
            }
            if (hashtable["OnClientInitialized"] is string)
            {
                OnClientInitialized = (string)hashtable["OnClientInitialized"];
            }
            if (hashtable["OnClientSelectedIndexChanged"] is string)
            {
                OnClientSelectedIndexChanged = (string)hashtable["OnClientSelectedIndexChanged"];
            }
            if (hashtable["OnClientSelectedIndexChanging"] is string)
            {
                OnClientSelectedIndexChanging = (string)hashtable["OnClientSelectedIndexChanging"];
            }
            if (hashtable["OnClientTextChanged"] is string)
            {
                OnClientTextChanged = (string)hashtable["OnClientTextChanged"];
            }
            if (hashtable["OnClientTextExceeded"] is string)
            {
                OnClientTextExceeded = (string)hashtable["OnClientTextExceeded"];
            }
            if (hashtable["OpenDropDownOnLoad"] is bool)
            {
                OpenDropDownOnLoad = (bool)hashtable["OpenDropDownOnLoad"];
            }
            if (hashtable["ShowMoreButton"] is bool)
            {
                ShowMoreButton = (bool)hashtable["ShowMoreButton"];
            }
            if (hashtable["TriggerPosition"] is int)
            {
                TriggerPosition = (TriggerPosition)hashtable["TriggerPosition"];
            }
            if (hashtable["EmptyText"] is string)
            {
                EmptyText = (string)hashtable["EmptyText"];
            }
            if (hashtable["ClientVisible"] is bool)
            {
                ClientVisible = (bool)hashtable["ClientVisible"];
            }
            if (hashtable["FilterType"] is int)
            {
                FilterType = (FilterSetting)hashtable["FilterType"];
            }
            if (hashtable["AutoFilter"] is bool)
            {
                AutoFilter = (bool)hashtable["AutoFilter"];
            }
            if (hashtable["DropDownHeight"] is int)
            {
                DropDownHeight = (int)hashtable["DropDownHeight"];
            }
            if (hashtable["MaxLength"] is int)
            {
                MaxLength = (int)hashtable["MaxLength"];
            }
            // Text comes from the client, and LoadPostData later compares it with OriginalText.
            if (hashtable["Text"] is string)
            {
                Text = (string)hashtable["Text"];
            }
            if (hashtable["ToolTip"] is string)
            {
                ToolTip = (string)hashtable["ToolTip"];
            }
            // OriginalText and OriginalSelectedIndices set no property. They set the baseline used
            // for change detection.
            if (hashtable["OriginalText"] is string)
            {
                _oldText = (string)hashtable["OriginalText"];
            }
            if (hashtable["OriginalSelectedIndices"] is ArrayList)
            {
                _oldIndices = (ArrayList)hashtable["OriginalSelectedIndices"];
            }
        }

        /// <summary>
        /// This function restores the items (data-bound and/or unbound) from the JSON data posted by the client.
        /// </summary>
        /// <param name="properties">The item property sets posted by the client</param>
        private void RestoreItems(ArrayList properties)
        {
            // Builds items from the posted property sets. When Items already holds items, each one
            // is matched by StaticKey to a posted item, takes that item's posted properties and
            // replaces it in the new list, so existing instances survive; the collection is then
            // rebuilt in posted order. For example, Items sk0, sk1, sk2 with posted sk2, sk0 gives
            // the existing sk2 then sk0, and sk1 is dropped.
            ArrayList newItems = C1ComboBoxItemCollection.CrateCollectionFromJson(properties);
            if (Items.Count > 0)
            { //data-bound
                int count = Items.Count;
                int length = newItems.Count;
                if (newItems.Count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        for (int j = 0; j < length; j++)
                        {
                            C1ComboBoxItem item = (C1ComboBoxItem)newItems[j];
                            if (Items[i].StaticKey == item.StaticKey)
                            {
                                // properties[j] is applied for newItems[j], which relies on the
                                // collection builder yielding one item per property set, in the
                                // same order.
                                Items[i].AssignProperties((Hashtable)properties[j]);
                                newItems[j] = Items[i];
                            }
                        }
                    }
                }
                ((C1ComboBoxItemCollection)Items).Clear();
                foreach (C1ComboBoxItem item in newItems)
                {
                    Items.Add(item);
                }
            }
            else
            { //unbound 
                // Without existing items, the posted items are added as they are.
                foreach (C1ComboBoxItem item in newItems)
                {
                    Items.Add(item);
                }
            }
        }
        #endregion

        #region IPostBackEventHandler
        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
        }
        #endregion

        #region IC1Serializable

        /// <summary>
        /// Both SaveLayout overloads serialize the layout through C1ComboBoxSerializer, to a file
        /// or a stream.
        /// </summary>
        public void SaveLayout(string filename)
        {
            C1ComboBoxSerializer serializer = new C1ComboBoxSerializer(this);
            serializer.SaveLayout(filename);
        }

        public void SaveLayout(Stream stream)
        {
            C1ComboBoxSerializer serializer = new C1ComboBoxSerializer(this);
            serializer.SaveLayout(stream);
        }

        public void LoadLayout(string filename)
        {
            LoadLayout(filename, LayoutType.All);
        }

        public void LoadLayout(Stream stream)
        {
            LoadLayout(stream, LayoutType.All);
        }

        /// <summary>
        /// Loading replaces the items: the collection is cleared, the serializer fills it, and
        /// SetItemOwner reattaches the loaded items to this control and its list.
        /// </summary>
        public void LoadLayout(string filename, LayoutType layoutTypes)
        {
            this.Items.Clear();
            C1ComboBoxSerializer serializer = new C1ComboBoxSerializer(this);
            serializer.LoadLayout(filename, layoutTypes);
            SetItemOwner();
        }

        public void LoadLayout(Stream stream, LayoutType layoutTypes)
        {
            this.Items.Clear();
            C1ComboBoxSerializer serializer = new C1ComboBoxSerializer(this);
            serializer.LoadLayout(stream, layoutTypes);
            SetItemOwner();
        }

        /// <summary>
        /// Empties the list element and adds every item back with this control as owner. _ul is set
        /// by CreateChildControls, so the child tree must exist before this runs.
        /// </summary>
        private void SetItemOwner()
        {
            this._ul.Controls.Clear();
            foreach (C1ComboBoxItem item in this.Items)
            {
                item.Owner = this;
                this._ul.Controls.Add(item);
            }
        }

        #endregion
    }
}
