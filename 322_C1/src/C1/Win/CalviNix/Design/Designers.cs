/*
 * Supplies design-time support for the topic bar and command components. It has a smart-tag action
 * list that reads and writes properties of the topic bar, or of the page or link last pressed with
 * the mouse, through property descriptors. It also has drop-down editors that pick a command
 * category or an enum value from a list box, and an About action and verb. The action list passes
 * add, remove and edit requests to its C1TopicBarDesigner, and wraps page and link writes in that
 * designer's StartTrans/EndTrans pair. Both drop-down editors fetch the editor service on each
 * edit and show a list box until a click closes it. When nothing is selected, they return the old
 * value.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Win.CalviNix.Design;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Security.Permissions;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix.Design
{
    /// <summary>
    /// Smart-tag list bound to one C1TopicBar, taken from the designer passed in. Every page and
    /// link member acts on whichever object the bar reports as MouseDownTarget at the moment the
    /// member runs.
    /// </summary>
    internal class C1TopicBarActionList : System.ComponentModel.Design.DesignerActionList
    {
        private C1TopicBar _topicbar;
        private C1TopicBarDesigner _designer;

        public C1TopicBarActionList(C1TopicBarDesigner designer) : base(designer.Component)
        {
            _topicbar = (C1TopicBar)designer.Component;
            _designer = designer;
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            // Publishes the pressed item to the designer's static field each time the panel is
            // built, so the designer's verbs can see which page or link the panel was opened for.
            C1TopicBarDesigner.s_selectedObj = this._topicbar.MouseDownTarget;
            DesignerActionItemCollection items = new DesignerActionItemCollection();
            // The panel lists two commands in the Verbs category and the EnableUI property. The
            // false argument keeps both commands out of the designer verb list.
            items.Add(new DesignerActionMethodItem(this, "AddPage", DesignStrings.AddPage, "Verbs", DesignStrings.AddTopicPageTip, false));
            items.Add(new DesignerActionMethodItem(this, "EditPages", DesignStrings.EditPages, "Verbs", DesignStrings.EditTopicPagesTip, false));

            items.Add(new DesignerActionPropertyItem("EnableUI", DesignStrings.EnableSmartDesigner, "Appearance", string.Empty)); 
            return items;
        }

        #region Private Property

        /// <summary>
        /// Reads a topic bar property by name through its descriptor. Returns null when the bar has
        /// no property of that name.
        /// </summary>
        private object GetProperty(string propertyName)
        {
            PropertyDescriptor pd = TypeDescriptor.GetProperties(_topicbar)[propertyName];            
            if (pd != null)
            {
                return pd.GetValue(_topicbar);
            }
            return null;
        }

        /// <summary>
        /// Writes through the descriptor rather than the property itself, so any change handling
        /// attached to the descriptor applies. An unknown name is ignored. Unlike the page and link
        /// setters, no designer transaction is opened here.
        /// </summary>
        private void SetProperty(string propertyName, object value)
        {
            PropertyDescriptor pd = TypeDescriptor.GetProperties(_topicbar)[propertyName];            
            if (pd != null)
            {                
                pd.SetValue(_topicbar, value);
            }
        }

        #endregion

        #region NavBar Property

        /// <summary>
        /// The page under the last mouse press, or null when the press hit a link, nothing, or any
        /// other kind of object.
        /// </summary>
        private C1TopicPage SelectedPage
        {
            get
            {
                return _topicbar.MouseDownTarget as C1TopicPage;
            }
        }

        private C1TopicLink SelectedLink
        {
            get
            {
                return _topicbar.MouseDownTarget as C1TopicLink;
            }
        }
            
        /// <summary>
        /// Returns null when no page is selected or the page has no property of the given name.
        /// </summary>
        private object GetPageProperty(string propertyName)
        {
            if (SelectedPage != null)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(SelectedPage)[propertyName];
                if (pd != null)
                {
                    return pd.GetValue(SelectedPage);
                }
            }
            return null;
        }

        /// <summary>
        /// The write happens only when the designer's StartTrans returns true, and EndTrans follows
        /// it directly, so each page property change forms its own transaction.
        /// </summary>
        private void SetPageProperty(string propertyName, object value)
        {
            if (SelectedPage != null)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(SelectedPage)[propertyName];
                if (pd != null)
                {
                    if (_designer.StartTrans())
                    {
                        pd.SetValue(SelectedPage, value);
                        _designer.EndTrans();
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup as GetPageProperty, applied to the selected link instead of the page.
        /// </summary>
        private object GetLinkProperty(string propertyName)
        {
            if (SelectedLink != null)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(SelectedLink)[propertyName];
                if (pd != null)
                {
                    return pd.GetValue(SelectedLink);
                }
            }
            return null;
        }

        /// <summary>
        /// Mirrors SetPageProperty for the selected link, including the StartTrans/EndTrans pair
        /// around the write.
        /// </summary>
        private void SetLinkProperty(string propertyName, object value)
        {
            if (SelectedLink != null)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(SelectedLink)[propertyName];
                if (pd != null)
                {
                    if (_designer.StartTrans())
                    {
                        pd.SetValue(SelectedLink, value);
                        _designer.EndTrans();
                    }
                }
            }
        }

        #endregion

        public void AddPage()
        {
            _designer.OnVerbAddPage(this, EventArgs.Empty);
        }

        public void EditPages()
        {
            // Opens the collection editor for the topic bar's own Pages property.
            DesignHelper.EditPropertyValue(_designer, this.Component, "Pages");
        }

        public void RemovePage()
        {
            _designer.OnVerbRemovePage(this, EventArgs.Empty);
        }

        /// <summary>
        /// Stored in the designer's _enableUI field rather than on the component, so changing it
        /// writes no component property and opens no transaction.
        /// </summary>
        public bool EnableUI
        {
            get { return _designer._enableUI; }
            set
            {
                if (value != EnableUI)
                    _designer._enableUI = value;
            }
        }

        #region NavBar property

        /// <summary>
        /// Each bar-level setter below skips the write when the new value equals the current one,
        /// so an unchanged value never reaches SetProperty.
        /// </summary>
        public ImageList ImageList
        {
            get { return (ImageList)GetProperty("ImageList"); }
            set
            {
                if (value != ImageList)
                    SetProperty("ImageList", value);
            }
        }

        public HorizontalAlignment Align
        {
            get { return (HorizontalAlignment)GetProperty("Align"); }
            set
            {
                if (value != Align)
                    SetProperty("Align", value);
            }
        }

        public C1AnimationEnum Animation
        {
            get { return (C1AnimationEnum)GetProperty("Animation"); }
            set
            {
                if (value != Animation)
                    SetProperty("Animation", value);
            }
        }
        
        public bool ShowToolTips
        {
            get { return (bool)GetProperty("ShowToolTips"); }
            set
            {
                if (value != ShowToolTips)
                    SetProperty("ShowToolTips", value);
            }
        }

        #endregion

        #region C1NavBarPage

        /// <summary>
        /// Page properties read and write the selected page. With no page selected, the setters do
        /// nothing.
        /// </summary>
        public string PageText
        {
            get { return (string)GetPageProperty("Text"); }
            set
            {
                if (value != PageText)
                    SetPageProperty("Text", value);
            }
        }

        [Editor(typeof(TopicPageImageIndexEditor), typeof(UITypeEditor))]
        public int PageImageIndex
        {
            get { return (int)GetPageProperty("ImageIndex"); }
            set
            {
                if (value != PageImageIndex)
                    SetPageProperty("ImageIndex", value);
            }
        }

        public string PageToolTip
        {
            get { return (string)GetPageProperty("ToolTipText"); }
            set
            {
                if (value != PageToolTip)
                    SetPageProperty("ToolTipText", value);
            }
        }
        
        public bool SpecialStyle
        {
            get { return (bool)GetPageProperty("SpecialStyle"); }
            set
            {
                if (value != SpecialStyle)
                    SetPageProperty("SpecialStyle", value);
            }
        }
                
        public bool WrapText
        {
            get { return (bool)GetPageProperty("WrapText"); }
            set
            {
                if (value != WrapText)
                    SetPageProperty("WrapText", value);
            }
        }

        public bool Collapsed
        {
            get { return (bool)GetPageProperty("Collapsed"); }
            set
            {
                if (value != Collapsed)
                    SetPageProperty("Collapsed", value);
            }
        }
                
        public HorizontalAlignment PageAlign
        {
            get { return (HorizontalAlignment)GetPageProperty("Align"); }
            set
            {
                if (value != PageAlign)
                    SetPageProperty("Align", value);
            }
        }

        public ImageList PageImageList
        {
            get { return (ImageList)GetPageProperty("ImageList"); }
            set
            {
                if (value != PageImageList)
                    SetPageProperty("ImageList", value);
            }
        }

        #endregion

        #region C1NavBarLink


        public void AddLink()
        {
            _designer.OnVerbAddLink(this, EventArgs.Empty);
        }

        /// <summary>
        /// Opens the collection editor on the Links property of the page under the last mouse
        /// press, not on the bar.
        /// </summary>
        public void EditLinks()
        {
            DesignHelper.EditPropertyValue(_designer, SelectedPage, "Links");
        }

        /// <summary>
        /// Link properties act on the selected link. When the press hit a page instead, the setters
        /// do nothing.
        /// </summary>
        public string LinkText
        {
            get { return (string)GetLinkProperty("Text"); }
            set
            {
                if (value != LinkText)
                    SetLinkProperty("Text", value);
            }
        }

        public string LinkToolTip
        {
            get { return (string)GetLinkProperty("ToolTipText"); }
            set
            {
                if (value != LinkToolTip)
                    SetLinkProperty("ToolTipText", value);
            }
        }

        public void RemoveLink()
        {
            _designer.OnVerbRemoveLink(this, EventArgs.Empty);
        }

        [Editor(typeof(TopicLinkImageIndexEditor), typeof(UITypeEditor))]
        public int LinkImageIndex
        {
            get { return (int)GetLinkProperty("ImageIndex"); }
            set
            {
                if (value != LinkImageIndex)
                    SetLinkProperty("ImageIndex", value);
            }
        }

        #endregion

    }



#region C1CategoryEditor

/// <summary>
/// Drop-down editor that offers the categories already used by the commands belonging to the edited
/// command's holder.
/// </summary>
internal class CategoryEditor : UITypeEditor 
{
		/// <summary>
		/// Set at the start of each edit and cleared at its end, so the service is looked up again
		/// for the next edit.
		/// </summary>
		private IWindowsFormsEditorService _wfes;

        public CategoryEditor()
        {
        }

        /// <summary>
        /// A click on the list closes the drop-down, which ends the blocking DropDownControl call
        /// in EditValue.
        /// </summary>
        public void OnListBoxClick(object sender, EventArgs e)
        {
            _wfes.CloseDropDown();
        }

        [ReflectionPermission(SecurityAction.LinkDemand, Flags = ReflectionPermissionFlag.MemberAccess)]
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // A drop-down is offered only when there is an instance to edit; otherwise the base
            // edit style applies.
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle(context);
        }

        [ReflectionPermission(SecurityAction.LinkDemand, Flags = ReflectionPermissionFlag.MemberAccess)]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // A missing context, instance or provider yields null rather than the current value.
            if (context == null || context.Instance == null || provider == null)
            {
                return null;
            }
            
            if (_wfes == null)
            {
                _wfes = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
                if (_wfes == null)
                {
                    return null;
                }
            }

            // A fresh list box is created for each edit and disposed before returning.
            System.Windows.Forms.ListBox lb = new System.Windows.Forms.ListBox();
            lb.Click += new EventHandler(OnListBoxClick);

            // With several commands selected the instance is an array, and its first command is
            // used. A command with no holder returns null.
            CalviNix command = context.Instance as CalviNix;
            if (command == null)
            {
                object[] instances = context.Instance as object[];
                if (instances != null && instances.Length > 0)
                    command = instances[0] as CalviNix;
                if (command == null)
                    return value;
            }
            CalviNixHolder holder = command.Owner;
            if (holder == null)
                return null;

            string catgry;            
            // Collects each non-empty category once, in the order the commands appear. Example:
            // categories "File", "", "Edit", "File" give the list File, Edit.
            foreach (CalviNix cmd in holder.Commands)
            {
                catgry = cmd.Category;
                if (catgry != null && catgry.Length > 0 && !lb.Items.Contains(catgry))
                    lb.Items.Add(catgry);
            }

            // Preselects the current value when it is in the list. A value used by no command
            // stays unselected.
            int idx = lb.Items.IndexOf(value);
            if (idx >= 0 && idx < lb.Items.Count)
                lb.SelectedIndex = idx;

            // Blocks until the drop-down closes; the selected item is read afterwards.
            _wfes.DropDownControl(lb);
            object ret = lb.SelectedItem;
            _wfes.CloseDropDown();
            _wfes = null;
            lb.Dispose();
            // With no selection the current value is returned, so closing the drop-down without a
            // choice changes nothing.
            if (ret == null)
            {
                return value;
            }
            return ret; 
        }
}

#endregion
#region CalviNixDesignerActionList

/// <summary>
/// Smart-tag list holding a single About entry for its component.
/// </summary>
internal class CommandDesignerActionList : DesignerActionList
{
    DesignerActionItemCollection _actions;
	/// <summary>
	/// Passed to the method item. When true, the About entry is also offered as a designer verb.
	/// </summary>
	bool _includeAsDesignerVerb = false;

    public CommandDesignerActionList(IComponent component)
        : base(component)
    {
    }

    public  CommandDesignerActionList(IComponent component, bool includeAsDesignerVerb)
        : base(component)
    {
        _includeAsDesignerVerb = includeAsDesignerVerb;
    }

    private void ShowAboutBox()
    {
        C1.Util.Licensing.ProviderInfo.ShowAboutBox(Component);  
    }

    public override DesignerActionItemCollection GetSortedActionItems()
    {
        // The collection is built on the first call and the same instance is returned afterwards.
        if (_actions == null)
        {
            _actions = new DesignerActionItemCollection();
            _actions.Add( new DesignerActionMethodItem(this, "ShowAboutBox", string.Format(DesignStrings.DsgnVerbAbout, Component.GetType().Name), "About", _includeAsDesignerVerb));
        }
        return _actions;
    }
}

#endregion

#region CalviNixAboutVerb
/// <summary>
/// Designer verb whose text names the component's type and whose handler shows the About box.
/// </summary>
internal class CommandAboutVerb : System.ComponentModel.Design.DesignerVerb
{
    /// <summary>
    /// Static, so all instances share it. The handler shows the About box for the component passed
    /// to the most recently constructed verb.
    /// </summary>
    private static IComponent _component;
    public CommandAboutVerb(System.ComponentModel.IComponent component)
        : base(string.Format(DesignStrings.DsgnVerbAbout, component.GetType().Name), new EventHandler(OnVerbAbout))
    {
        _component = component;
    }    

    private static void OnVerbAbout(object sender, EventArgs e)
    {
        C1.Util.Licensing.ProviderInfo.ShowAboutBox(_component);
    }
}
#endregion

#region C1EnumEditor
    /// <summary>
    /// Drop-down editor listing the names of the enum type of the value being edited.
    /// </summary>
    internal class EnumEditor : UITypeEditor
    {
        private IWindowsFormsEditorService _wfes;

        public EnumEditor()
        {
        }

        public void OnListBoxClick(object sender, EventArgs e)
        {
            _wfes.CloseDropDown();
        }

        [ReflectionPermission(SecurityAction.LinkDemand, Flags = ReflectionPermissionFlag.MemberAccess)]
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle(context);
        }

        [ReflectionPermission(SecurityAction.LinkDemand, Flags = ReflectionPermissionFlag.MemberAccess)]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context == null || context.Instance == null || provider == null)
            {
                return null;
            }
            if (_wfes == null)
            {
                _wfes = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
                if (_wfes == null)
                {
                    return null;
                }
            }
            ListBox lb = new ListBox();
            lb.Click += new EventHandler(OnListBoxClick);

            // The type comes from the value itself, not from the property. A value that is not an
            // enum returns null.
            Type type = value.GetType();            
            if (!type.IsEnum) return null;

            // cs records the distinct values already listed, starting from -1 in every slot.
            // Example: with A=0, B=1, C=1, cs goes from {-1,-1,-1} to {0,1,-1}. A and B are added,
            // and C is skipped because 1 is already recorded, so aliases appear once, under their
            // first name.
            int[] enums = (int[])Enum.GetValues(type);
            string[] names = Enum.GetNames(type);
            int[] cs =  new int[enums.Length]; 
            for(int i=0; i<enums.Length; i++)
                cs[i] = -1;

            for(int i=0; i<enums.Length; i++)
            {
                if(Array.IndexOf(cs, enums[i])<0)
                {
                    cs[i] = enums[i];
                    if (!lb.Items.Contains(names[i]))
                        lb.Items.Add(names[i]);
                }
            }

            // Preselects the entry whose name equals the value's string form.
            int result= lb.Items.IndexOf(value.ToString());
            if(result >=0 && result<lb.Items.Count)
                lb.SelectedIndex = result;

            _wfes.DropDownControl(lb);
            object ret = lb.SelectedItem;
            _wfes.CloseDropDown();
            _wfes = null;
            lb.Dispose();
            // No selection keeps the current value. Otherwise the chosen name is parsed back into
            // a value of the same enum type.
            if(ret== null) return value;
            return Enum.Parse(type, (string)ret);
        }
    }
#endregion 
}
