/*
 * Defines the abstract base for toolbar entries, rendered as an li element that holds a link and a
 * span with an optional image and text. Most settings are kept in ViewState, so each getter falls
 * back to a default when its key is absent. Client-side changes come in as JSON through
 * LoadPropertiesFromJsonData, which updates properties and records each change. Hierarchical data
 * sources are turned into item trees by DataBindInternal and DataBind. The owning group or
 * toolbar, found through the Owner chain, controls effective enabled state, rounded corners,
 * selection rules and the postback link.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using C1.Web.UI.Localization;
using C1.Web.UI.Utils;

namespace C1.Web.UI.Controls.C1ToolBar
{
    #region DOCUMENTING

    /// <summary>
    /// The abstract base class for toolbar items.
    /// </summary>
    #endregion DOCUMENTING
	public abstract class C1ToolBarItem : C1ToolBarItemBase, ICloneable
	{
        #region Constructor

        /// <summary>
        /// Default constructor of the C1ToolBarItem class.
        /// </summary>
        public C1ToolBarItem()
        {
        }

        #endregion Constructor

        #region Private variables

        /// <summary>
        /// Created with the item and reused on every render; CreateChildControls adds it to
        /// TextContainer only when ImageUrl is non-empty.
        /// </summary>
        Image _imageContainer = new Image();
        /// <summary>
        /// Created lazily by the TextContainer getter, so a span exists on first access unless one
        /// was assigned earlier.
        /// </summary>
        HtmlGenericControl _textContainer;
        ITemplate _itemTemplate;
        /// <summary>
        /// When set, CreateChildControls adds this container in place of the generated link, span
        /// and image markup.
        /// </summary>
        C1ToolBarItemTemplateContainer _container;

        #endregion Private variables

        #region Overridden properties

        /// <summary>
        /// Hidden from the designer and editor; both accessors pass straight through to the base
        /// size.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override Unit Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override Unit Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = value;
            }
        }

        #endregion Overridden properties

        #region New added properties

		/// <summary>
		/// Caches the first C1ToolBar found by walking up the Owner chain, so later reads skip the
		/// walk.
		/// </summary>
		private C1ToolBar _toolbar;
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public virtual C1ToolBar ToolBar
		{
			// Walks Owner links until it reaches a C1ToolBar or runs out of owners. An item with
			// no toolbar ancestor, or no owner at all, gets the localized InvalidItem exception.
			// SetNavigateUrl and DataBindInternal reach the toolbar through this property, so they
			// throw in the same case.
			get
			{
				if(_toolbar == null)
				{
					IC1ToolBarItemCollectionOwner owner = this.Owner;
					while(owner != null && !(owner is C1ToolBar))
					{
						owner = owner.Owner;
					}
					if(owner != null && owner is C1ToolBar)
					{
						_toolbar = owner as C1ToolBar;
					}
				}
				if(_toolbar != null)
				{
					return _toolbar;
				}
				throw new Exception(C1Localizer.GetString("C1ToolBarItem.InvalidItem"));
			}
		}

        /// <summary>
        /// Holds the HTML in encoded form; RenderContents decodes it before writing it out.
        /// </summary>
        private string _clientSideHtml;
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        [Json(true)]
        public string ClientSideHtml
        {
            get { return _clientSideHtml; }
            // Encodes on assignment, so values copied in from the client JSON are stored encoded
            // as well.
            set { _clientSideHtml = C1.Web.UI.Utils.UTFSupport.EncodeString(value); }
        }

        /// <summary>
        /// Presents a template that will be displayed when an item is rendered.
        /// </summary>
        #region Documentation
        #endregion Documentation
        [
        TemplateInstance(TemplateInstance.Single),
        TemplateContainer(typeof(C1ToolBarItemTemplateContainer)),
        Bindable(false),
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public virtual ITemplate ItemTemplate
        {
            get { return _itemTemplate; }
            set { _itemTemplate = value; }
        }

        /// <summary>
        /// Set from internal code; a non-null value replaces all generated child markup in
        /// CreateChildControls.
        /// </summary>
        internal C1ToolBarItemTemplateContainer Container
        {
            get { return _container; }
            set { _container = value; }
        }

        #region Documentation
        #endregion Documentation
        [C1Description("C1ToolBarItem.CausesValidation")]
        [C1.Web.UI.Localization.C1Category("Category.Behavior")]
        [DefaultValue(false)]
        [Layout(LayoutType.Behavior)]
        [Json(true, true, false)]
        public virtual bool CausesValidation
        {
            // Returns false until a value has been stored in ViewState, which matches the declared
            // default.
            get
            {
                bool _causesValidation = false;
                if (this.ViewState["CausesValidation"] != null)
                {
                    _causesValidation = (bool)this.ViewState["CausesValidation"];
                }
                return _causesValidation;
            }
            set { this.ViewState["CausesValidation"] = value; }
        }


        #region Documentation
        #endregion Documentation
        [C1Description("C1ToolBarItem.CommandArgument")]
        [C1.Web.UI.Localization.C1Category("Category.Behavior")]
        [DefaultValue("")]
        [Json(true, true, "")]
        [Layout(LayoutType.Behavior)]
        public virtual string CommandArgument
        {
            get
            {
                string _commandArgument = String.Empty;
                if (this.ViewState["CommandArgument"] != null)
                {
                    _commandArgument = (string)this.ViewState["CommandArgument"];
                }
                return _commandArgument;
            }
            set { this.ViewState["CommandArgument"] = value; }
        }


        #region Documentation
        #endregion Documentation
        [C1Description("C1ToolBarItem.CommandName")]
        [C1.Web.UI.Localization.C1Category("Category.Behavior")]
        [DefaultValue("")]
        [Json(true, true, "")]
        [Layout(LayoutType.Behavior)]
        public virtual string CommandName
        {
            get
            {
                string _commandName = String.Empty;
                if (this.ViewState["CommandName"] != null)
                {
                    _commandName = (string)this.ViewState["CommandName"];
                }
                return _commandName;
            }
            set { this.ViewState["CommandName"] = value; }
        }

        #region Documentation
        #endregion Documentation
        /// <summary>
        /// Hidden from the designer and made internal. The effective setting also depends on the
        /// owners; see GlobeShowRoundedCorner.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        [C1Description("C1ToolBarItem.ShowRoundedCorner")]
        [C1.Web.UI.Localization.C1Category("Category.Appearance")]
        [DefaultValue(true)]
        [Layout(LayoutType.Appearance)]
        internal override bool ShowRoundedCorner
        {
            get
            {
                return base.ShowRoundedCorner;
            }
            set
            {
                base.ShowRoundedCorner = value;
            }
        }

        #endregion New added properties

        #region General properties
        
        #region Documentation
        #endregion Documentation
		[C1Description("C1ToolBarItem.Text")]
        [C1.Web.UI.Localization.C1Category("Category.Behavior")]
        [DefaultValue("")]
        [Layout(LayoutType.Behavior)]
		[Json(true, true, "")]
		public override string Text
		{
            get { return base.Text; }
            set { base.Text = value; }
		}

		#region Documentation
		#endregion Documentation
		[C1Description("C1ToolBarItem.ToolTip")]
        [DefaultValue("")]
        [Layout(LayoutType.Behavior)]
		[Json(true, true, "")]
		public override string ToolTip
		{
            get { return base.ToolTip; }
            set { base.ToolTip = value; }
		}

		#region Documentation
		#endregion Documentation
		[C1Description("C1ToolBarItem.AccessKey")]
		[C1.Web.UI.Localization.C1Category("Category.Accessibility")]
        [Layout(LayoutType.Behavior)]
        [Json(true, true, "")]
        public override string AccessKey
		{
            get { return base.AccessKey; }
            set { base.AccessKey = value; }
		}

		#region Documentation
		#endregion Documentation
		[Browsable(false)]
        [Json(true, true, "")]
        public override int Index
		{
            get { return base.Index; }
            set { base.Index = value; }
		}

		#region Documentation
		/// <summary>
		/// The URL of the target frame to link.
		/// </summary>
		#endregion Documentation
		[C1Description("C1ToolBarItem.NavigateUrl")]
        [C1.Web.UI.Localization.C1Category("Category.Behavior")]
		[DefaultValue("")]
        [Layout(LayoutType.Behavior)]
		[Bindable(true)]
		[UrlProperty]
        [Json(true, true, "")]
        public virtual string NavigateUrl
        {
			// An absent or null ViewState entry reads as an empty string. Assigning null therefore
			// reads back as empty, and SetNavigateUrl then falls back to the toolbar's postback
			// reference.
			get
            {
				object stored = this.ViewState["NavigateUrl"];
				if(stored == null)
                {
					return String.Empty;
				}
				return (string)this.ViewState["NavigateUrl"];
			}
			set
            {
				this.ViewState["NavigateUrl"] = value;
			}
		}

		#region Documentation
		/// <summary>
		/// The target window of the hyperlink.
		/// </summary>
		#endregion Documentation
		[C1Description("C1ToolBarItem.Target")]
        [C1.Web.UI.Localization.C1Category("Category.Behavior")]
		[DefaultValue("")]
        [Layout(LayoutType.Behavior)]
		[Json(true, true, "")]
		public virtual string Target
		{
			get
			{
				object stored = this.ViewState["Target"];
				if(stored == null)
				{
					return String.Empty;
				}
				return (string)this.ViewState["Target"];
			}
			set
			{
				this.ViewState["Target"] = value;
			}
		}

		#region Documentation
		#endregion Documentation
		[C1Description("C1ToolBarItem.Visible")]
        [C1.Web.UI.Localization.C1Category("Category.Behavior")]
        [Json(true, true, "")]
        [Layout(LayoutType.Behavior)]
		public override bool Visible
		{
            get { return base.Visible; }
            set { base.Visible = value; }
		}

		#region Documentation
		#endregion Documentation
		[C1Description("C1ToolBarItem.Enabled")]
        [DefaultValue(true)]
        [Json(true)]
        [Layout(LayoutType.Behavior)]
		public override bool Enabled
		{
            get { return base.Enabled; }
            set { base.Enabled = value; }
		}

		/// <summary>
		/// Effective enabled state: the item's own flag ANDed with its direct group's flag and the
		/// toolbar's flag. For example, an enabled item inside a disabled group reports false. An
		/// owner that is neither a group nor a toolbar leaves the item's own value unchanged.
		/// </summary>
		internal bool GlobeEnabled
		{
			get
			{
				bool enabled = Enabled;
				if(Owner is C1ToolBarGroup)
				{
					// Reads the group's owner as a C1ToolBar, so it requires the group to sit
					// directly under a toolbar; any other owner gives null and the .Enabled access
					// throws.
					enabled = enabled && (Owner as C1ToolBarGroup).Enabled && (((IC1ToolBarItemCollectionOwner)Owner).Owner as C1ToolBar).Enabled;
				}
				else if(Owner is C1ToolBar)
				{
					enabled = enabled && (Owner as C1ToolBar).Enabled;
				}
				return enabled;
			}
		}

		/// <summary>
		/// Combines the flags in the same way as GlobeEnabled, with the same need for a group to
		/// sit directly under a toolbar. CreateChildControls uses the result to choose between the
		/// rounded-corner panel and a plain anchor.
		/// </summary>
		internal bool GlobeShowRoundedCorner
		{
			get
			{
				bool showFlag = ShowRoundedCorner;
				if(Owner is C1ToolBarGroup)
				{
					showFlag = showFlag && (Owner as C1ToolBarGroup).ShowRoundedCorner && (((IC1ToolBarItemCollectionOwner)Owner).Owner as C1ToolBar).ShowRoundedCorner;
				}
				else if(Owner is C1ToolBar)
				{
					showFlag = showFlag && (Owner as C1ToolBar).ShowRoundedCorner;
				}
				return showFlag;
			}
		}

		#region Documentation
		/// <summary>
		/// Gets or sets the background color.
		/// </summary>
		#endregion Documentation
		[TypeConverter(typeof(WebColorConverter)),
        DefaultValue(typeof(System.Drawing.Color), ""),
        EditorBrowsable(EditorBrowsableState.Never),
        Browsable(false),
        Json(true, true, "")]
        [Layout(LayoutType.Appearance)]
		public override System.Drawing.Color BackColor
		{
            get { return base.BackColor; }
            set { base.BackColor = value; }
		}

		#region Documentation
		#endregion Documentation
		[C1Description("C1ToolBarItem.Selected")]
        [C1.Web.UI.Localization.C1Category("Category.Appearance")]
        [DefaultValue(false)]
        [Json(true)]
        [Layout(LayoutType.Appearance)]
        public virtual bool Selected
        {
            get
            {
                bool _selected = false;
                if (this.ViewState["Selected"] != null)
                {
                    _selected = (bool)this.ViewState["Selected"];
                }
                return _selected;
            }
            set
            {
                this.SetSelected(value, false);
            }
        }

        /// <summary>
        /// Stores the selection flag. When the item belongs to a C1ToolBarGroup and innerUse is
        /// false, the requested value is first adjusted by the group's SelectionMode flags.
        /// innerUse = true bypasses those rules, so group-driven calls can set the state directly.
        /// </summary>
        internal void SetSelected(bool value, bool innerUse)
        {
            if (this.Owner is C1ToolBarGroup && !innerUse)
            {
                C1ToolBarGroup ownerGroup = this.Owner as C1ToolBarGroup;
                if (ownerGroup != null)
                {
                    // The first flag test checks SelectionMode.None and forces the value to false
                    // when it matches.
                    if ((ownerGroup.SelectionMode & SelectionMode.None) == SelectionMode.None)
                    {
                        value = false;
                    }
                    else if ((ownerGroup.SelectionMode & SelectionMode.One) == SelectionMode.One)
                    {
                        // For single selection, selecting this item first clears every item in the
                        // group. If that leaves no selected items while this item still reads as
                        // selected, the value is kept true.
                        if (value)
                        {
                            ownerGroup.UnselectedAllItems();
                        }
                        if (ownerGroup.SelectedItemsCount == 0 && this.Selected)
                        {
                            value = true;
                        }
                    }
                    // Unless AllowUnselectItem is set, a selected item cannot be switched off: a
                    // request for false on a selected item is turned back into true.
                    if ((ownerGroup.SelectionMode & SelectionMode.AllowUnselectItem) != SelectionMode.AllowUnselectItem &&
                        this.Selected && !value)
                    {
                        value = true;
                    }
                    // With AlwaysHasSelected, the last selected item in the group cannot be
                    // cleared. For example, with SelectedItemsCount 1 and this item selected,
                    // setting false keeps it true.
                    if ((ownerGroup.SelectionMode & SelectionMode.AlwaysHasSelected) == SelectionMode.AlwaysHasSelected &&
                       !value && ownerGroup.SelectedItemsCount == 1 && this.Selected)
                    {
                        value = true;
                    }
                }
            }
            // The adjusted value is written even when it equals the current one. The Selected
            // getter reads this entry back.
            this.ViewState["Selected"] = value;
        }

        internal Image ImageContainer
        {
            get { return _imageContainer; }
        }

        /// <summary>
        /// An assigned value replaces the lazily created span. CreateChildControls gives it the id
        /// "it" and the text-node classes.
        /// </summary>
        internal HtmlGenericControl TextContainer
        {
            get
            {
                if (_textContainer == null)
                {
                    _textContainer = new HtmlGenericControl("span");
                }
                return _textContainer;
            }
            set { _textContainer = value; }
        }

		#region Documentation
		/// <summary>
		/// Gets/sets the URL to display the image of the control.
		/// </summary>
		#endregion Documentation
		[C1Description("C1ToolBarItem.ImageUrl")]
        [C1.Web.UI.Localization.C1Category("Category.Appearance")]
        [DefaultValue("")]
        [Layout(LayoutType.Appearance)]
		[Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
		[UrlProperty]
		[Json(true, true, "")]
		public virtual string ImageUrl
		{
        	get
			{
				object stored = this.ViewState["ImageUrl"];
				if(stored == null)
				{
					return String.Empty;
				}
				return (string)this.ViewState["ImageUrl"];
			}
			set
			{
				this.ViewState["ImageUrl"] = value;
			}
		}

		#region Documentation
		#endregion Documentation
		[C1Description("C1ToolBarItem.DisabledImageUrl")]
        [C1.Web.UI.Localization.C1Category("Category.Appearance")]
        [DefaultValue("")]
        [Layout(LayoutType.Appearance)]
		[Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
		[UrlProperty]
		[Json(true, true, "")]
		public virtual string DisabledImageUrl
		{
			get
			{
				object stored = this.ViewState["DisabledImageUrl"];
				if(stored == null)
				{
					return String.Empty;
				}
				return (string)this.ViewState["DisabledImageUrl"];
			}
			set
			{
				this.ViewState["DisabledImageUrl"] = value;
			}
		}

		#region Documentation
		#endregion Documentation
		[C1Description("C1ToolBarItem.SelectedImageUrl")]
        [C1.Web.UI.Localization.C1Category("Category.Appearance")]
        [DefaultValue("")]
        [Layout(LayoutType.Appearance)]
		[Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
		[UrlProperty]
		[Json(true, true, "")]
		public virtual string SelectedImageUrl
		{
			get
			{
				object stored = this.ViewState["SelectedImageUrl"];
				if(stored == null)
				{
					return String.Empty;
				}
				return (string)this.ViewState["SelectedImageUrl"];
			}
			set
			{
				this.ViewState["SelectedImageUrl"] = value;
			}
		}

		#region Documentation
		#endregion Documentation
		[C1Description("C1ToolBarItem.MouseOverImageUrl")]
        [C1.Web.UI.Localization.C1Category("Category.Appearance")]
        [DefaultValue("")]
        [Layout(LayoutType.Appearance)]
		[Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
		[UrlProperty]
		[Json(true, true, "")]
		public virtual string MouseOverImageUrl
		{
			get
			{
				object stored = this.ViewState["MouseOverImageUrl"];
				if(stored == null)
				{
					return String.Empty;
				}
				return (string)this.ViewState["MouseOverImageUrl"];
			}
			set
			{
				this.ViewState["MouseOverImageUrl"] = value;
			}
		}

		#region Documentation
		#endregion Documentation
		[C1Description("C1ToolBarItem.SelectedHoverImageUrl")]
        [C1.Web.UI.Localization.C1Category("Category.Appearance")]
        [DefaultValue("")]
        [Layout(LayoutType.Appearance)]
		[Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
		[UrlProperty]
		[Json(true, true, "")]
		public virtual string SelectedHoverImageUrl
		{
			get
			{
				object stored = this.ViewState["SelectedHoverImageUrl"];
				if(stored == null)
				{
					return String.Empty;
				}
				return (string)this.ViewState["SelectedHoverImageUrl"];
			}
			set
			{
				this.ViewState["SelectedHoverImageUrl"] = value;
			}
		}

		#region Documentation
		#endregion Documentation
		[C1Description("C1ToolBarItem.SelectedDisabledImageUrl")]
        [C1.Web.UI.Localization.C1Category("Category.Appearance")]
        [DefaultValue("")]
        [Layout(LayoutType.Appearance)]
		[Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
		[UrlProperty]
		[Json(true, true, "")]
		public virtual string SelectedDisabledImageUrl
		{
			get
			{
				object stored = this.ViewState["SelectedDisabledImageUrl"];
				if(stored == null)
				{
					return String.Empty;
				}
				return (string)this.ViewState["SelectedDisabledImageUrl"];
			}
			set
			{
				this.ViewState["SelectedDisabledImageUrl"] = value;
			}
		}

		#region Documentation
		#endregion Documentation
		[C1Description("C1ToolBarItem.TextImageRelation")]
        [C1.Web.UI.Localization.C1Category("Category.Appearance")]
        [DefaultValue(TextImageRelation.ImageBeforeText)]
        [Layout(LayoutType.Appearance)]
        [Json(true, true, "")]
        public virtual TextImageRelation TextImageRelation
		{
			get
			{
				object stored = this.ViewState["TextImageRelation"];
				if(stored == null)
				{
					return TextImageRelation.ImageBeforeText;
				}
				return (TextImageRelation)this.ViewState["TextImageRelation"];
			}
			set
			{
				this.ViewState["TextImageRelation"] = value;
			}
		}
        #endregion General properties
                
        #region Rendering

        /// <summary>
        /// The item renders as an li element, so its owner is expected to emit the enclosing list.
        /// </summary>
        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Li; }
        }

        /// <summary>
        /// When ClientSideHtml is present, the decoded HTML is written directly to the writer. The
        /// child controls are then replaced by a single empty Control before base.RenderContents
        /// runs, so the generated link markup is not rendered alongside the client HTML.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (!string.IsNullOrEmpty(ClientSideHtml))
            {
                Control clientSideHtmlControl = new Control();
                writer.Write(C1.Web.UI.Utils.UTFSupport.DecodeString(ClientSideHtml));
                clientSideHtmlControl.RenderControl(writer);
                this.Controls.Clear();
                this.Controls.Add(clientSideHtmlControl);
            }
            base.RenderContents(writer);
        }

        /// <summary>
        /// Brings the item in line with a JSON hashtable from the client and returns whether any
        /// tracked property changed. A missing key resets its property to the default: an empty
        /// string, false for Selected, true for Enabled, Visible and ShowRoundedCorner, and
        /// ImageBeforeText. Each change also appends an event-args entry to propertyChanged, in the
        /// order the properties are checked here.
        /// </summary>
        internal virtual bool LoadPropertiesFromJsonData(Hashtable jsonItem, List<C1ToolBarItemPropertyChangedEventArgs> propertyChanged)
        {
            bool isChanged = false;

            // StaticKey and ClientSideHtml are copied only when present, and never mark the item
            // as changed or add a change entry.
            if (jsonItem["StaticKey"] != null)
            {
                this.StaticKey = (string)jsonItem["StaticKey"];
            }

            if (jsonItem["ClientSideHtml"] != null)
            {
                this.ClientSideHtml = (string)jsonItem["ClientSideHtml"];
            }

            // The cast requires the JSON value to be a string, or null; any other type throws
            // InvalidCastException.
            string text = (string)jsonItem["Text"];
            if (text == null)
                text = "";
            if (this.Text != text)
            {
                this.Text = text;
                isChanged = true;
                propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "Text", text));
            }

            string toolTip = (string)jsonItem["ToolTip"];
            if (toolTip == null)
                toolTip = "";
            if (this.ToolTip != toolTip)
            {
                this.ToolTip = toolTip;
                propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "ToolTip", toolTip));
                isChanged = true;
            }

            // The color string is converted before comparing. A missing key converts the empty
            // string, so the stored color is reset to whatever ToColor returns for it.
            string backColor = (string)jsonItem["BackColor"];
            if (backColor == null)
                backColor = "";
            System.Drawing.Color propertyColor = C1WebColorConverter.ToColor(backColor);
            if (this.BackColor != propertyColor)
            {
                this.BackColor = propertyColor;
                propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "BackColor", propertyColor));
                isChanged = true;
            }

            bool selected = false;
            if (jsonItem["Selected"] != null)
                selected = (bool)jsonItem["Selected"];
            // Assigning Selected goes through SetSelected with the group rules applied. The stored
            // value can therefore differ from the JSON value, while the change entry still records
            // the JSON value.
            if (this.Selected != selected)
            {
                this.Selected = selected;
                isChanged = true;
                propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "Selected", selected));
            }

            bool enabled = true;
            if (jsonItem["Enabled"] != null)
                enabled = (bool)jsonItem["Enabled"];
            if (this.Enabled != enabled)
            {
                this.Enabled = enabled;
                isChanged = true;
                propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "Enabled", enabled));
            }

            bool visible = true;
            if (jsonItem["Visible"] != null)
                visible = (bool)jsonItem["Visible"];
            if (this.Visible != visible)
            {
                this.Visible = visible;
                isChanged = true;
                propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "Visible", visible));
            }

            string commandArgument = "";
            if (jsonItem["CommandArgument"] != null)
                commandArgument = (string)jsonItem["CommandArgument"];
            if (this.CommandArgument != commandArgument)
            {
                this.CommandArgument = commandArgument;
                isChanged = true;
                propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "CommandArgument", commandArgument));
            }

            string commandName = "";
            if (jsonItem["CommandName"] != null)
                commandName = (string)jsonItem["CommandName"];
            if (this.CommandName != commandName)
            {
                this.CommandName = commandName;
                isChanged = true;
                propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "CommandName", commandName));
            }

            string selectedDisabledImageUrl = "";
            if (jsonItem["SelectedDisabledImageUrl"] != null)
                selectedDisabledImageUrl = (string)jsonItem["SelectedDisabledImageUrl"];
            if (this.SelectedDisabledImageUrl != selectedDisabledImageUrl)
            {
                this.SelectedDisabledImageUrl = selectedDisabledImageUrl;
                isChanged = true;
                propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "SelectedDisabledImageUrl", selectedDisabledImageUrl));
            }

            // The variable selectedDisabledImageUrl is reused as scratch storage for each of the
            // remaining image URL properties.
            selectedDisabledImageUrl = "";
            if (jsonItem["SelectedHoverImageUrl"] != null)
                selectedDisabledImageUrl = (string)jsonItem["SelectedHoverImageUrl"];
            if (this.SelectedHoverImageUrl != selectedDisabledImageUrl)
            {
                this.SelectedHoverImageUrl = selectedDisabledImageUrl;
                isChanged = true;
                propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "SelectedHoverImageUrl", selectedDisabledImageUrl));
            }

            selectedDisabledImageUrl = "";
            if (jsonItem["ImageUrl"] != null)
                selectedDisabledImageUrl = (string)jsonItem["ImageUrl"];
            if (this.ImageUrl != selectedDisabledImageUrl)
            {
                this.ImageUrl = selectedDisabledImageUrl;
                isChanged = true;
                propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "ImageUrl", selectedDisabledImageUrl));
            }

            selectedDisabledImageUrl = "";
            if (jsonItem["DisabledImageUrl"] != null)
                selectedDisabledImageUrl = (string)jsonItem["DisabledImageUrl"];
            if (this.DisabledImageUrl != selectedDisabledImageUrl)
            {
                this.DisabledImageUrl = selectedDisabledImageUrl;
                isChanged = true;
                propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "DisabledImageUrl", selectedDisabledImageUrl));
            }

            selectedDisabledImageUrl = "";
            if (jsonItem["MouseOverImageUrl"] != null)
                selectedDisabledImageUrl = (string)jsonItem["MouseOverImageUrl"];
            if (this.MouseOverImageUrl != selectedDisabledImageUrl)
            {
                this.MouseOverImageUrl = selectedDisabledImageUrl;
                isChanged = true;
                propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "MouseOverImageUrl", selectedDisabledImageUrl));
            }

            selectedDisabledImageUrl = "";
            if (jsonItem["SelectedImageUrl"] != null)
                selectedDisabledImageUrl = (string)jsonItem["SelectedImageUrl"];
            if (this.SelectedImageUrl != selectedDisabledImageUrl)
            {
                this.SelectedImageUrl = selectedDisabledImageUrl;
                isChanged = true;
                propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "SelectedImageUrl", selectedDisabledImageUrl));
            }

            // The JSON value is unboxed directly as TextImageRelation, so it must already be that
            // enum type; a boxed number of another type throws InvalidCastException.
            TextImageRelation imageRelation = TextImageRelation.ImageBeforeText;
            if (jsonItem["TextImageRelation"] != null)
                imageRelation = (TextImageRelation)jsonItem["TextImageRelation"];
            if (this.TextImageRelation != imageRelation)
            {
                this.TextImageRelation = imageRelation;
                isChanged = true;
                propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "TextImageRelation", imageRelation));
            }

            bool useRoundedCorner = true;
            if (jsonItem["ShowRoundedCorner"] != null)
                useRoundedCorner = (bool)jsonItem["ShowRoundedCorner"];
            if (this.ShowRoundedCorner != useRoundedCorner)
            {
                this.ShowRoundedCorner = useRoundedCorner;
                isChanged = true;
                propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "ShowRoundedCorner", useRoundedCorner));
            }

            // A CssClass difference sets isChanged but adds no property-changed entry.
            string cssClass = "";
            if (jsonItem["CssClass"] != null)
                cssClass = (string)jsonItem["CssClass"];
            if (this.CssClass != cssClass)
            {
                this.CssClass = cssClass;
                isChanged = true;
            }

            return isChanged;
        }

        /// <summary>
        /// Builds the state classes in order: base list item, disabled, selected variants,
        /// no-rounded-corner, first, last, first-and-last and alternating. They are placed in front
        /// of the user's CssClass. For example, a selected item at index 1 of 2 gets C1tbListItem
        /// C1tbListItem-Selected C1tbLastItem C1tbLastItem-Selected C1tbAlternatingItems
        /// C1tbAlternatingItems-Selected.
        /// </summary>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            C1ToolBarConstant.CSS.CSSGroup css;

            css = new C1ToolBarConstant.CSS.CSSGroup();

            css.Add("C1tbListItem");

            if (!Enabled)
            {
                css.Add("C1tbDisabled");
            }

            if (Selected)
            {
                css.Add("C1tbListItem-Selected");

                if (!Enabled)
                {
                    css.Add("C1tbSelected-Disabled");
                }

                if (!ShowRoundedCorner)
                {
                    css.Add("C1tbListItem-NoRoundedCorner-Selected");
                }
            }

            // Added for every item without rounded corners, selected or not, in addition to the
            // selected-only variant above.
            if (!ShowRoundedCorner)
            {
                css.Add("C1tbListItem-NoRoundedCorner");
            }

            if (IsFirstItem())
            {
                css.Add("C1tbFirstItem");
                if (Selected)
                {
                    css.Add("C1tbFirstItem-Selected");
                }
            }


            if (IsLastItem())
            {
                css.Add("C1tbLastItem");
                if (Selected)
                {
                    css.Add("C1tbLastItem-Selected");
                }

                // A lone item (index 0 in a collection of one) is both first and last, so it
                // receives the combined class as well as both single ones.
                if (IsFirstItem())
                {
                    css.Add("C1tbFirstItem-LastItem");
                    if (Selected)
                    {
                        css.Add("C1tbFirstItem-LastItem-Selected");
                    }
                }
            }

            // Odd indexes 1, 3, 5 and so on get the alternating class; index 0 never does.
            if (IsOddItem())
            {
                css.Add("C1tbAlternatingItems");
                if (Selected)
                {
                    css.Add("C1tbAlternatingItems-Selected");
                }
            }

            // Generated classes from an earlier render are removed before the new ones are
            // prepended. Without this, CssClass would gain a duplicate set on every render.
            RemoveCssClass();
            this.CssClass = String.Format("{0} {1}", css.ToString(), this.CssClass.Trim());

            base.AddAttributesToRender(writer);
            this.EnsureChildControls();
        }

        /// <summary>
        /// Removes each generated class name from CssClass by plain substring replacement. Longer
        /// names are removed before their prefixes: if C1tbAlternatingItems were removed first,
        /// "C1tbAlternatingItems-Selected" would leave a stray "-Selected" behind.
        /// </summary>
        private void RemoveCssClass()
        {
            // Replace matches substrings anywhere, so a user class that contains one of these
            // names is also cut.
            this.CssClass = this.CssClass.Replace("C1tbAlternatingItems-Selected", "");
            this.CssClass = this.CssClass.Replace("C1tbAlternatingItems", "");
            this.CssClass = this.CssClass.Replace("C1tbFirstItem-LastItem-Selected", "");
            this.CssClass = this.CssClass.Replace("C1tbFirstItem-LastItem", "");
            this.CssClass = this.CssClass.Replace("C1tbLastItem-Selected", "");
            this.CssClass = this.CssClass.Replace("C1tbLastItem", "");
            this.CssClass = this.CssClass.Replace("C1tbFirstItem-Selected", "");
            this.CssClass = this.CssClass.Replace("C1tbFirstItem", "");
            this.CssClass = this.CssClass.Replace("C1tbListItem-NoRoundedCorner-Selected", "");
            this.CssClass = this.CssClass.Replace("C1tbListItem-NoRoundedCorner", "");
            this.CssClass = this.CssClass.Replace("C1tbSelected-Disabled", "");
            this.CssClass = this.CssClass.Replace("C1tbListItem-Selected", "");
            this.CssClass = this.CssClass.Replace("C1tbDisabled", "");
            this.CssClass = this.CssClass.Replace("C1tbListItem", "");
            // Collapses runs of two spaces in one pass. Runs of three or more, and leading or
            // trailing spaces, can remain; AddAttributesToRender trims the result.
            this.CssClass = this.CssClass.Replace("  ", " ");
        }

        /// <summary>
        /// Position is taken from Index, so the CSS results depend on Index matching the item's
        /// place in its owner's Items.
        /// </summary>
        internal bool IsFirstItem()
        {
            return Index == 0;
        }

        /// <summary>
        /// For example, with three items in Owner.Items, only Index 2 counts as last. Owner must be
        /// non-null here.
        /// </summary>
        internal bool IsLastItem()
        {
            return Index == Owner.Items.Count - 1;
        }

        /// <summary>
        /// Index 1 gives 1 % 2 == 1, so it is odd; index 0 and index 2 are not.
        /// </summary>
        internal bool IsOddItem()
        {
            return Index % 2 == 1;
        }

        #region Child Controls

        /// <summary>
        /// Builds the markup under the li. A template container, if set, is used alone. Otherwise
        /// an anchor with id "icr" is built, either a rounded-corner panel or a plain a element.
        /// The anchor wraps the text span "it", which holds the image "iim" and the text in the
        /// order set by TextImageRelation.
        /// </summary>
        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            if (Container != null)
            {
                Controls.Add(Container);
            }
            else
            {
                // Rounded corners need every owner level to allow them, and are never used when
                // the direct owner is a dropdown.
                if (GlobeShowRoundedCorner && !(Owner is C1ToolBarDropDownBase))
                {
                    C1RoundCornerPanel RoundCornerPanel = new C1RoundCornerPanel("a");

                    RoundCornerPanel.OuterTagName = "span";
                    RoundCornerPanel.InnerTagName = "span";
                    RoundCornerPanel.ContentTagName = "span";

                    // The fixed id is shared by both branches, so client code finds the link the
                    // same way whichever markup is produced.
                    RoundCornerPanel.ID = "icr";

                    RoundCornerPanel.ContainerCssClass = "C1tbContainer";
                    RoundCornerPanel.OuterCssClass = "C1tbOuter";
                    RoundCornerPanel.InnerCssClass = "C1tbInner";
                    RoundCornerPanel.ContentCssClass = "C1tbContent";

                    this.SetNavigateUrl(RoundCornerPanel);

                    if (!String.IsNullOrEmpty(this.Target))
                    {
                        RoundCornerPanel.Attributes.Add("target", this.Target);
                    }

                    RoundCornerPanel.CssClass = "C1tbLink";

                    RoundCornerPanel.AddChildControls(this.TextContainer);
                    this.Controls.Add(RoundCornerPanel);
                }
                else
                {
                    // Plain-anchor branch: it carries both C1tbLink and C1tbContainer, which the
                    // rounded panel spreads over its wrapper elements.
                    HtmlGenericControl linkElement = new HtmlGenericControl("a");
                    linkElement.ID = "icr";
                    this.SetNavigateUrl(linkElement);
                    if (!String.IsNullOrEmpty(this.Target))
                    {
                        linkElement.Attributes.Add("target", this.Target);
                    }
                    C1ToolBarConstant.CSS.CSSGroup css = new C1ToolBarConstant.CSS.CSSGroup();
                    css.Add("C1tbLink");
                    css.Add("C1tbContainer");
                    linkElement.Attributes.Add("class", css.ToString());

                    linkElement.Controls.Add(this.TextContainer);
                    this.Controls.Add(linkElement);
                }

                // Exactly one layout class is added for the four known TextImageRelation values;
                // any other value gets only C1tbTextNode.
                C1ToolBarConstant.CSS.CSSGroup textNodeCss = new C1ToolBarConstant.CSS.CSSGroup();

                if (this.TextImageRelation == TextImageRelation.ImageAboveText)
                {
                    textNodeCss.Add("C1tbImageAboveText");
                }
                else if (this.TextImageRelation == TextImageRelation.ImageBeforeText)
                {
                    textNodeCss.Add("C1tbImageBeforeText");
                }
                else if (this.TextImageRelation == TextImageRelation.TextAboveImage)
                {
                    textNodeCss.Add("C1tbTextAboveImage");
                }
                else if (this.TextImageRelation == TextImageRelation.TextBeforeImage)
                {
                    textNodeCss.Add("C1tbTextBeforeImage");
                }
                textNodeCss.Add("C1tbTextNode");


                TextContainer.Attributes.Add("class", textNodeCss.ToString());
                TextContainer.ID = "it";

                HtmlGenericControl imageTextBlank = null;

                // The image is created only when ImageUrl is non-empty. A SelectedImageUrl or
                // DisabledImageUrl on its own shows nothing.
                if (!String.IsNullOrEmpty(this.ImageUrl))
                {
                    ImageContainer.Attributes.Add("class", "C1tbImageNode");
                    ImageContainer.ID = "iim";

                    // URL priority: selected-and-disabled, then disabled, then selected, then the
                    // normal URL. Each step is taken only if its URL is set. Disabled here means
                    // GlobeEnabled, so a disabled group or toolbar also switches the image.
                    if (!GlobeEnabled && Selected && !string.IsNullOrEmpty(SelectedDisabledImageUrl))
                    {
                        ImageContainer.ImageUrl = SelectedDisabledImageUrl;
                    }
                    else if (!GlobeEnabled && !string.IsNullOrEmpty(DisabledImageUrl))
                    {
                        ImageContainer.ImageUrl = DisabledImageUrl;
                    }
                    else if (Selected && !string.IsNullOrEmpty(SelectedImageUrl))
                    {
                        ImageContainer.ImageUrl = SelectedImageUrl;
                    }
                    else
                    {
                        ImageContainer.ImageUrl = ImageUrl;
                    }

                    TextContainer.Controls.Add(ImageContainer);

                    // A spacer span is made only when an image exists; text without an image gets
                    // no spacer.
                    imageTextBlank = new HtmlGenericControl("span");
                    imageTextBlank.Attributes.Add("class", "C1tbImageTextBlank");
                }

                // Empty text adds nothing, so an image-only item holds just the image.
                if (!String.IsNullOrEmpty(this.Text))
                {
                    LiteralControl textLiteral = new LiteralControl(this.Text);

                    // Image-first layouts append after the image, giving image, spacer, text.
                    if (this.TextImageRelation == TextImageRelation.ImageBeforeText ||
                        this.TextImageRelation == TextImageRelation.ImageAboveText)
                    {
                        if (imageTextBlank != null)
                        {
                            TextContainer.Controls.Add(imageTextBlank);
                        }
                        TextContainer.Controls.Add(textLiteral);
                    }
                    else if (this.TextImageRelation == TextImageRelation.TextBeforeImage ||
                        this.TextImageRelation == TextImageRelation.TextAboveImage)
                    {
                        // Text-first layouts insert at position 0 twice: the spacer first, then
                        // the text in front of it, giving text, spacer, image.
                        if (imageTextBlank != null)
                        {
                            TextContainer.Controls.AddAt(0, imageTextBlank);
                        }
                        TextContainer.Controls.AddAt(0, textLiteral);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the href of the generated anchor: a no-op script URL when the item is effectively
        /// disabled, otherwise NavigateUrl, or the toolbar's postback reference when NavigateUrl is
        /// empty.
        /// </summary>
        private void SetNavigateUrl(HtmlGenericControl container)
        {
            if (!this.GlobeEnabled)
            {
                container.Attributes.Add("href", "javascript:void(0);");
            }
            else
            {
                if (String.IsNullOrEmpty(this.NavigateUrl))
                {
                    // Reaches the toolbar through the ToolBar property, which throws if the item
                    // has no toolbar ancestor.
                    container.Attributes.Add("href", this.ToolBar.PostBackReferenceString);
                }
                else
                {
                    container.Attributes.Add("href", this.NavigateUrl);
                }
            }
        }

        #endregion Child Controls

        #region DataBind Methods

        /// <summary>
        /// Fills properties from one data item and returns true if anything was assigned. With a
        /// binding, each property takes its value from the named data field when one is set,
        /// otherwise from the binding's static value. Without a binding, INavigateUIData data
        /// supplies text, URL and tooltip. When auto is true and the item still has neither text
        /// nor image, data.ToString() becomes the text.
        /// </summary>
        internal virtual bool DataBind(C1ToolBarItemBinding binding, IHierarchicalEnumerable enumerable, object data, bool auto)
        {
            bool dataExist = false;
            IHierarchyData hierarchyData = enumerable.GetHierarchyData(data);
            string typeName = hierarchyData.Type;

            if (binding != null)
            {
                // Property descriptors are fetched once and shared by every GetFieldValue lookup
                // below.
                PropertyDescriptorCollection propertyDescriptorCollection = TypeDescriptor.GetProperties(data);
                // Field values are cast directly, so a bound field whose type differs from the
                // property's (string or bool) throws InvalidCastException.
                if (!string.IsNullOrEmpty(binding.AccessKeyField))
                {
                    this.AccessKey = (string)GetFieldValue(data, propertyDescriptorCollection, binding.AccessKeyField);
                    dataExist = true;
                }
                else if (!string.IsNullOrEmpty(binding.AccessKey))
                {
                    this.AccessKey = binding.AccessKey;
                    dataExist = true;
                }

                // Enabled has no empty-string test, so the static value is used only when the
                // binding reports it as set.
                if (!string.IsNullOrEmpty(binding.EnabledField))
                {
                    this.Enabled = (bool)GetFieldValue(data, propertyDescriptorCollection, binding.EnabledField);
                    dataExist = true;
                }
                else if (!binding.IsEmpty("Enabled"))
                {
                    this.Enabled = binding.Enabled;
                    dataExist = true;
                }

                string strText = null;
                if (!string.IsNullOrEmpty(binding.TextField))
                {
                    strText = (string)GetFieldValue(data, propertyDescriptorCollection, binding.TextField);
                    dataExist = true;
                }
                else if (!string.IsNullOrEmpty(binding.Text))
                {
                    strText = binding.Text;
                    dataExist = true;
                }
                // FormatString is applied only to text that came from the binding. For example,
                // format "Open {0}" with text "File" gives "Open File". FormatString must be
                // non-null because its Length is read.
                if (strText != null)
                {
                    if (binding.FormatString.Length > 0)
                    {
                        this.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, binding.FormatString, new Object[] { strText });
                    }
                    else
                    {
                        this.Text = strText;
                    }
                }

                if (!string.IsNullOrEmpty(binding.NavigateUrlField))
                {
                    this.NavigateUrl = (string)GetFieldValue(data, propertyDescriptorCollection, binding.NavigateUrlField);
                    dataExist = true;
                }
                else if (!string.IsNullOrEmpty(binding.NavigateUrl))
                {
                    this.NavigateUrl = binding.NavigateUrl;
                    dataExist = true;
                }

                if (!string.IsNullOrEmpty(binding.ToolTipField))
                {
                    this.ToolTip = (string)GetFieldValue(data, propertyDescriptorCollection, binding.ToolTipField);
                    dataExist = true;
                }
                else if (!string.IsNullOrEmpty(binding.ToolTip))
                {
                    this.ToolTip = binding.ToolTip;
                    dataExist = true;
                }

                if (!string.IsNullOrEmpty(binding.TargetField))
                {
                    this.Target = (string)GetFieldValue(data, propertyDescriptorCollection, binding.TargetField);
                    dataExist = true;
                }
                else if (!string.IsNullOrEmpty(binding.Target))
                {
                    this.Target = binding.Target;
                    dataExist = true;
                }

                if (!string.IsNullOrEmpty(binding.ImageUrlField))
                {
                    this.ImageUrl = (string)GetFieldValue(data, propertyDescriptorCollection, binding.ImageUrlField);
                    dataExist = true;
                }
                else if (!string.IsNullOrEmpty(binding.ImageUrl))
                {
                    this.ImageUrl = binding.ImageUrl;
                    dataExist = true;
                }

                if (!string.IsNullOrEmpty(binding.DisabledImageUrlField))
                {
                    this.DisabledImageUrl = (string)GetFieldValue(data, propertyDescriptorCollection, binding.DisabledImageUrlField);
                    dataExist = true;
                }
                else if (!string.IsNullOrEmpty(binding.DisabledImageUrl))
                {
                    this.DisabledImageUrl = binding.DisabledImageUrl;
                    dataExist = true;
                }

                if (!string.IsNullOrEmpty(binding.MouseOverImageUrlField))
                {
                    this.MouseOverImageUrl = (string)GetFieldValue(data, propertyDescriptorCollection, binding.MouseOverImageUrlField);
                    dataExist = true;
                }
                else if (!string.IsNullOrEmpty(binding.MouseOverImageUrl))
                {
                    this.MouseOverImageUrl = binding.MouseOverImageUrl;
                    dataExist = true;
                }
            }
            else if (data is INavigateUIData)
            {
                // Uses Name for the text, NavigateUrl for the link and Description for the
                // tooltip.
                INavigateUIData navigateData = (INavigateUIData)data;

                this.Text = navigateData.Name;
                this.NavigateUrl = navigateData.NavigateUrl;
                this.ToolTip = navigateData.Description;

                dataExist = true;
            }

            // The fallback runs after both branches, so it also covers a binding that set neither
            // Text nor ImageUrl; it then counts as bound data.
            if (auto && String.IsNullOrEmpty(this.Text) && String.IsNullOrEmpty(this.ImageUrl))
            {
                this.Text = data.ToString();
                dataExist = true;
            }
            // A false result makes DataBindInternal skip this item and its whole subtree.
            return dataExist;
        }

        #region helper methods

        /// <summary>
        ///		Gets the value of the named property of the given data item.
        /// </summary>
        private object GetFieldValue(object data, PropertyDescriptorCollection propCollection, string propName)
        {
            // Find with ignoreCase true, so a field name matches a property regardless of case.
            PropertyDescriptor descriptor = propCollection.Find(propName, true);
            if (descriptor != null)
            {
                return descriptor.GetValue(data);
            }

            // An unknown field name is reported with the localized InvalidDataBinding message,
            // formatted with that name.
            throw new InvalidOperationException(string.Format(C1Localizer.GetString("C1ToolBarItem.InvalidDataBinding"), new Object[] { propName }));
        }

        /// <summary>
        /// Recursively turns each entry of a hierarchical enumerable into a child item. Each child
        /// is typed and bound by the toolbar according to the data's Type. An item is added to
        /// InnerItems only if DataBind assigned something, and its children are then bound under
        /// it.
        /// </summary>
        internal virtual void DataBindInternal(IHierarchicalEnumerable enumerable, C1ToolBarItemBinding parBinding)
        {
            foreach (object data in enumerable)
            {
                IHierarchyData hierarchyData = enumerable.GetHierarchyData(data);
                string typeName = hierarchyData.Type;

                // The toolbar creates the item by type name, and view-state tracking starts before
                // any property is set, so the bound values are saved in view state.
                C1ToolBarItem toolbarItem = this.ToolBar.CreateToolBarItem(typeName);
                ((IStateManager)toolbarItem).TrackViewState();

                // The binding is looked up per item type, and the same binding is passed down to
                // that item's children.
                C1ToolBarItemBinding binding = this.ToolBar.GetBinding(typeName);
                // Reads ToolBar on each iteration, so the parent item must already be inside a
                // toolbar.
                if (toolbarItem.DataBind(binding, enumerable, data, this.ToolBar.AutoGenerateDataBindings))
                {
                    // Added before its children are bound, so the child item is already in place
                    // when its own DataBindInternal runs.
                    this.InnerItems.Add(toolbarItem);
                    if (hierarchyData.HasChildren)
                    {
                        // HasChildren can be true while GetChildren still returns null; the null
                        // check guards that case.
                        IHierarchicalEnumerable childEnumerable = hierarchyData.GetChildren();
                        if (childEnumerable != null)
                        {
                            toolbarItem.DataBindInternal(childEnumerable, binding);
                        }

                    }
                }
            }
        }

        #endregion helper methods

        #endregion DataBind Methods

        #region ICloneable Members

        /// <summary>
        /// Clone is declared through ICloneable but throws NotSupportedException for every call.
        /// </summary>
        public object Clone()
        {
            throw new NotSupportedException();
        }
        #endregion
        #endregion
    }
}
