/*
 * Provides design-time support for C1OutPage. The page designer accepts only a C1OutBarDesigner as
 * parent, forbids moving and resizing, and forwards its add-page and add-toolbar verbs to the
 * parent outbar's designer. When a toolbar is dropped onto an empty page, the drop and the toolbar
 * setup happen in one transaction. The same file holds the page's smart-tag list and a collection
 * editor that wraps page updates in BeginUpdate/EndUpdate.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Reflection;

using C1.Util.Design.Floaties;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix.Design
{
    internal class C1OutPageDesigner : ParentControlDesigner
    {
        #region ** fields and constructor

        DesignerActionListCollection _actionLists;
        IDesignerHost _host;
        ISelectionService _ss;
        DesignerVerbCollection _verbs;
        C1OutPage _page;
        #endregion ** fields and constructor

        #region ** overrides

        public override void Initialize(IComponent component)
        {
            // The page is stored before base initialization, so it is available to any override
            // the base calls.
            _page = component as C1OutPage;
            base.Initialize(component);
            _host = GetService(typeof(IDesignerHost)) as IDesignerHost;
            _ss = GetService(typeof(ISelectionService)) as ISelectionService;
        }

        /// <summary>
        /// Checked on every read: if the parent outbar's tool window is open, no smart tags are
        /// shown.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                C1OutBarDesigner obd = DesignHelper.GetComponentDesigner(_page.Parent) as C1OutBarDesigner;
                if ((obd != null) && (obd.Manager != null) && (obd.Manager.IsToolWindowOpen))
                    return null;

                if (_actionLists == null)
                {
                    _actionLists = new DesignerActionListCollection();
                    _actionLists.Add(new VisualStyleActionList(Component));
                    _actionLists.Add(new C1OutPageActionList(this));
                    _actionLists.Add(new CommandDesignerActionList(Component));
                }
                return _actionLists;
            }

        }

        protected override void PreFilterProperties(IDictionary props)
        {
            base.PreFilterProperties(props);
            props.Remove("DrawGrid");
            props.Remove("GridSize");
            props.Remove("SnapToGrid");
        }

        /// <summary>
        /// A newly created page receives its design-time default text.
        /// </summary>
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            base.InitializeNewComponent(defaultValues);
            _page.SetDesignText();
        }

        /// <summary>
        /// Special handling applies only when a toolbar is the primary selection, the page sits in
        /// an outbar and the page is empty. The base drop runs first to reparent the toolbar, and
        /// then the toolbar is configured, all as one undoable transaction. Any other drop takes
        /// the normal path.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs de)
        {
            if ((_ss.PrimarySelection is C1ToolBar) && (_page.Parent is C1OutBar) && (_page.Controls.Count == 0))
            {
                using (DesignerTransaction transaction = _host.CreateTransaction(DesignStrings.DsgnDropTbarTrans))
                {
                    base.OnDragDrop(de);
                    // C1OutBarDesigner.SetToolBarProps will set default text if needed
                    C1OutBarDesigner.SetToolBarProps((C1ToolBar)_ss.PrimarySelection, _page);
                    transaction.Commit();
                }
            }
            else
                base.OnDragDrop(de);
        }

        /// <summary>
        /// A page can only be placed into a C1OutBar at design time.
        /// </summary>
        public override bool CanBeParentedTo(IDesigner parentDesigner)
        {
            if (parentDesigner is C1OutBarDesigner)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Visible plus Locked: the page shows selection but has no move or resize handles.
        /// </summary>
        public override SelectionRules SelectionRules
        {
            get
            {
                SelectionRules rules;

                rules = SelectionRules.Visible | SelectionRules.Locked;
                return rules;
            }
        }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                if (_verbs == null)
                {
                    _verbs = new DesignerVerbCollection();
                    _verbs.Add(new DesignerVerb(DesignStrings.DsgnVerbAddTbar, new EventHandler(OnVerbAddToolBar)));
                    _verbs.Add(new DesignerVerb(DesignStrings.DsgnVerbAddEmptyPage, new EventHandler(OnVerbAddPage)));
                    _verbs.Add(new CommandAboutVerb(Component));
                }
                return _verbs;
            }
        }

        /// <summary>
        /// Forwards to the parent outbar's designer; nothing happens when the parent is not a
        /// C1OutBar.
        /// </summary>
        internal void OnVerbAddPage(object sender, EventArgs e)
        {
            if (_page.Parent is C1OutBar)
            {
                C1OutBarDesigner obd = C1OutBarDesigner.GetOutBarDesigner(_page.Parent as C1OutBar);
                obd.OnVerbAddPage(sender, e);
            }
        }

        internal void OnVerbAddToolBar(object sender, EventArgs e)
        {
            if (_page.Parent is C1OutBar)
            {
                C1OutBarDesigner obd = C1OutBarDesigner.GetOutBarDesigner(_page.Parent as C1OutBar);
                obd.OnVerbAddToolBar(sender, e);
            }
        }

        #endregion ** overrides

        #region ** public methods

        /// <summary>
        /// Unlike GetOutBarDesigner, this also returns null while the host is still loading.
        /// </summary>
        internal static C1OutPageDesigner GetOutPageDesigner(C1OutPage page)
        {
            if (page == null || page.Site == null)
                return null;
            IDesignerHost host = page.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (host == null || host.Loading)
                return null;
            return host.GetDesigner(page) as C1OutPageDesigner;
        }
        #endregion ** public methods

    }

    internal class C1OutPageActionList : DesignerActionList
    {
        private C1OutPage _page;
        private C1OutPageDesigner _designer;

        #region ** constructor
        public C1OutPageActionList(C1OutPageDesigner designer)
            : base(designer.Component)
        {
            _page = (C1OutPage)designer.Component;
            _designer = designer;
        }
        #endregion ** constructor

        #region ** override

        /// <summary>
        /// The method items bind to AddPage and AddToolbar by name, and the property item binds to
        /// Text below.
        /// </summary>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            return DesignActionItems.Create(
                new DesignerActionItem[]{
                    new DesignerActionMethodItem(this,"AddPage",DesignStrings.AddOutPageBlankTip,"Verbs",DesignStrings.AddOutPageBlankTip,false),
                    new DesignerActionMethodItem(this,"AddToolbar",DesignStrings.AddOutPageToolbarTip, "Verbs",DesignStrings.AddOutPageToolbarTip,false),
                new DesignerActionPropertyItem("Text", "Text", "Appearance", DesignStrings.DsgnOutPgTextDesc),
            });
        }
        #endregion ** override

        #region ** helper methods
        private object GetProperty(string propertyName)
        {
            PropertyDescriptor res = TypeDescriptor.GetProperties(_page)[propertyName];
            if (res != null)
                return res.GetValue(_page);
            return null;
        }

        private void SetProperty(string propertyName, object value)
        {
            PropertyDescriptor res = TypeDescriptor.GetProperties(_page)[propertyName];
            if (res != null)
                res.SetValue(_page, value);
        }
        #endregion ** helper methods

        #region ** methods
        public void AddPage()
        {
            _designer.OnVerbAddPage(this, EventArgs.Empty);
        }

        public void AddToolbar()
        {
            _designer.OnVerbAddToolBar(this, EventArgs.Empty);
        }
        #endregion ** methods

        /// <summary>
        /// Reads and writes go through the property descriptor, so the designer host is notified of
        /// changes.
        /// </summary>
        public string Text 
        {
            get { return (string)GetProperty("Text"); }
            set
            {
                if (value != Text)
                {
                    SetProperty("Text", value);
                }
            }
        }
    }
    /// <summary>
    /// Edits the Pages collection in the standard collection editor.
    /// </summary>
    internal class C1OutPagesCollectionEditor : CollectionEditor
    {
        public C1OutPagesCollectionEditor(Type type)
            : base(type)
        {
        }

        /// <summary>
        /// For a C1OutPages value, the base replacement is wrapped in BeginUpdate/EndUpdate. Any
        /// other value is returned unchanged without calling the base.
        /// </summary>
        protected override object SetItems(object editValue, object[] value)
        {
            if (editValue is C1OutPages)
            {
                ((C1OutPages)editValue).BeginUpdate();
                editValue = base.SetItems(editValue, value);
                ((C1OutPages)editValue).EndUpdate();
            }
            return editValue;
        }
    }
}
