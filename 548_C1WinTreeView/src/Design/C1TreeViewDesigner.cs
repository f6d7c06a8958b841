/*
 * Supplies Windows Forms design-time support for the tree view control: a control designer with
 * verbs and smart-tag actions, plus type editors for columns, check images, display field names
 * and expressions. The designer acts as its own ITypeDescriptorContext and
 * IWindowsFormsEditorService, so when a verb opens a property's UITypeEditor, that editor calls
 * back into the designer for services, change notifications and dialog display. The action list
 * forwards each smart-tag item to the designer's internal methods, so verbs and smart tags share
 * one code path. Editors that modify the tree wrap their work in a designer transaction and raise
 * changing/changed notifications through IComponentChangeService. They commit only when their
 * dialog returns OK and cancel otherwise.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.Win.TreeView.ExpressionEditor;
using C1.Win.TreeView.Localization;

namespace C1.Win.TreeView.Design
{
    /// <summary>
    /// Designer for the tree view; the edited control, the property descriptor being edited and the
    /// subscribed change service are state shared between Initialize, the verbs and the interface
    /// callbacks.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    public class C1TreeViewDesigner : ControlDesigner, ITypeDescriptorContext, IWindowsFormsEditorService
    {
        // Fields

        private C1TreeView _tv;

        /// <summary>
        /// Set by Edit before an editor runs and read back through
        /// ITypeDescriptorContext.PropertyDescriptor and the change notifications, so it always
        /// describes the property edited last.
        /// </summary>
        private PropertyDescriptor _pd;
        /// <summary>
        /// Built on the first read of ActionLists and reused afterwards.
        /// </summary>
        private DesignerActionListCollection _actions;
        /// <summary>
        /// Change service subscribed in Initialize; kept so the same handler can be detached in
        /// Dispose or on a repeated Initialize.
        /// </summary>
        private IComponentChangeService _cs;

        /// <summary>
        /// Runs before any component on the design surface changes; CheckExpressions receives null
        /// for components that are not tree views and ignores them.
        /// </summary>
        private void Cs_ComponentChanging(object sender, ComponentChangingEventArgs e)
        {
            CheckExpressions(e.Component as C1TreeView);
        }

        // Methods
        /// <summary>
        /// Gets the caption of the about box verb for the specified type name.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        internal static string GetAboutVerbCaption(string name)
        {
            // Inserts the type name into the localized caption format using the current culture.
            return string.Format(CultureInfo.CurrentCulture, DesignStrings.StrAboutVerbCaption, name);
        }

        /// <summary>
        /// Allows users to edit a C1TreeView's Nodes property
        /// </summary>
        internal void EditNodes()
        {
            // Opens the UITypeEditor registered on the Nodes property, with this designer as both
            // context and service provider.
            this.Edit("Nodes", _tv.Nodes);
        }

        /// <summary>
        /// Allows users to edit a C1TreeView's Columns property
        /// </summary>
        internal void EditColumns()
        {
            this.Edit("Columns", _tv.Columns);
        }

        /// <summary>
        /// Calls the <see cref="C1TreeView.CheckAll()"/> method.
        /// </summary>
        internal void CheckAll()
        {
            // An empty tree has nothing to check, so no transaction or notification is raised.
            if (_tv.Nodes.Count > 0)
            {
                IDesignerHost host = (IDesignerHost)this.GetService(typeof(IDesignerHost));
                if (host != null)
                {
                    IComponentChangeService _changeService = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                    // The transaction groups the notifications and the state change into one
                    // undoable step named after the action.
                    using (DesignerTransaction transactionObj = host.CreateTransaction("CheckAll"))
                    {
                        // A throwaway tree only serves as a container for a deep copy of the
                        // current nodes, giving the changed notification a snapshot that is
                        // separate from the live collection CheckAll is about to modify.
                        C1TreeView tmp = new C1TreeView();
                        Populate(_tv.Nodes, tmp.Nodes);
                        PropertyDescriptor p1 = TypeDescriptor.GetProperties(_tv)["Nodes"];
                        // Changing is raised before Changed, and both are raised before the node
                        // states are actually altered.
                        _changeService.OnComponentChanging(_tv, p1);
                        _changeService.OnComponentChanged(_tv, p1, _tv.Nodes, tmp.Nodes);
                        _tv.CheckAll();
                        // If an exception escapes before Commit, disposing the uncommitted
                        // transaction cancels it.
                        transactionObj.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Calls the <see cref="C1TreeView.UncheckAll()"/> method.
        /// </summary>
        internal void UncheckAll()
        {
            // Same snapshot, notification and transaction sequence as CheckAll, ending in
            // UncheckAll instead.
            if (_tv.Nodes.Count > 0)
            {
                IDesignerHost host = (IDesignerHost)this.GetService(typeof(IDesignerHost));
                if (host != null)
                {
                    IComponentChangeService _changeService = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                    using (DesignerTransaction transactionObj = host.CreateTransaction("UncheckAll"))
                    {
                        C1TreeView tmp = new C1TreeView();
                        Populate(_tv.Nodes, tmp.Nodes);
                        PropertyDescriptor p1 = TypeDescriptor.GetProperties(_tv)["Nodes"];
                        _changeService.OnComponentChanging(_tv, p1);
                        _changeService.OnComponentChanged(_tv, p1, _tv.Nodes, tmp.Nodes);
                        _tv.UncheckAll();
                        transactionObj.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Registers five designer verbs and subscribes to component-changing notifications.
        /// </summary>
        public override void Initialize(IComponent c)
        {
            base.Initialize(c);
            // Only the Control check is enforced; the tree view itself is obtained with an
            // as-cast.
            if (!(c is Control))
            {
                throw new ArgumentException();
            }
            this._tv = c as C1TreeView;

            // Each verb calls the same internal method that the matching smart-tag item forwards
            // to.
            this.Verbs.Add(new DesignerVerb(DesignStrings.EditNodes, delegate (object s, EventArgs e) { EditNodes(); }));
            this.Verbs.Add(new DesignerVerb(DesignStrings.EditColumns, delegate (object s, EventArgs e) { EditColumns(); }));
            this.Verbs.Add(new DesignerVerb(DesignStrings.CheckAll, delegate (object s, EventArgs e) { CheckAll(); }));
            this.Verbs.Add(new DesignerVerb(DesignStrings.UncheckAll, delegate (object s, EventArgs e) { UncheckAll(); }));

            // The about caption uses the runtime type name, so a derived control shows its own
            // name.
            this.Verbs.Add(new DesignerVerb(GetAboutVerbCaption(c.GetType().Name), delegate (object s, EventArgs e) { _tv.ShowAboutBox(); }));
            // Detaching first keeps a repeated Initialize from leaving a handler attached to the
            // previously obtained service.
            if (this._cs != null)
            {
                this._cs.ComponentChanging -= new ComponentChangingEventHandler(this.Cs_ComponentChanging);
            }

            this._cs = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            if (this._cs != null)
            {
                this._cs.ComponentChanging += new ComponentChangingEventHandler(this.Cs_ComponentChanging);
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="C1TreeViewDesigner"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; 
        /// false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The handler is removed only on explicit disposal.
            if (disposing && (this._cs != null))
            {
                this._cs.ComponentChanging -= new ComponentChangingEventHandler(this.Cs_ComponentChanging);
            }
            base.Dispose(disposing);
        }

        // Properties
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // The action list keeps a back-reference to this designer so its items can call
                // the designer's methods.
                if (this._actions == null)
                {
                    this._actions = new DesignerActionListCollection();
                    this._actions.Add(new TreeViewDesignerActionList(this));
                }
                return this._actions;
            }
        }

        // Methods
        private void Populate(C1TreeNodeCollection src, C1TreeNodeCollection dst)
        {
            // Depth-first copy: each node is cloned through ICloneable and added to the
            // destination, then the recursive call copies its children into the clone's Nodes. A
            // root with two children therefore yields one cloned root holding two cloned children.
            foreach (C1TreeNode n in src)
            {
                C1TreeNode n2 = (n as ICloneable).Clone() as C1TreeNode;
                dst.Add(n2);
                this.Populate(n.Nodes, n2.Nodes);
            }
        }
        /// <summary>
        /// Looks up the property by exact name (ignoreCase is false) and stores it in _pd so the
        /// context callbacks report it. It hides the smart-tag panel, then invokes the property's
        /// editor with the live collection as current value, discarding what the editor returns. An
        /// unknown name does nothing.
        /// </summary>
        private void Edit(string propertyName, object property)
        {
            this._pd = TypeDescriptor.GetProperties(this._tv).Find(propertyName, false);
            if (this._pd != null)
            {
                // The smart-tag panel is closed before the modal editor opens.
                this.HideUI();
                ((UITypeEditor)this._pd.GetEditor(typeof(UITypeEditor))).EditValue(this, this, property);
            }
        }
        /// <summary>
        /// Without a site or a DesignerActionUIService nothing is hidden.
        /// </summary>
        private void HideUI()
        {
            ISite site = this._tv.Site;
            if (site != null)
            {
                DesignerActionUIService service = site.GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
                if (service != null)
                {
                    service.HideUI(this._tv);
                }
            }
        }

        // IServiceProvider
        object IServiceProvider.GetService(Type serviceType)
        {
            if (serviceType == typeof(IWindowsFormsEditorService))
            {
                return this;
            }
            ISite site = this._tv.Site;
            if (site != null)
            {
                return site.GetService(serviceType);
            }
            return null;
        }

        // ITypeDescriptorContext
        IContainer ITypeDescriptorContext.Container
        {
            // Null when the control has no site.
            get
            {
                ISite site = this._tv.Site;
                if (site == null)
                {
                    return null;
                }
                return site.Container;
            }
        }
        object ITypeDescriptorContext.Instance
        {
            get
            {
                return this._tv;
            }
        }
        PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
        {
            get
            {
                return this._pd;
            }
        }
        /// <summary>
        /// Returns true only when a change service exists and accepted the changing notification.
        /// An InvalidOperationException from it is shown through DisplayError and reported as
        /// false.
        /// </summary>
        bool ITypeDescriptorContext.OnComponentChanging()
        {
            IComponentChangeService service = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            bool flag = false;
            if (service != null)
            {
                try
                {
                    service.OnComponentChanging(this._tv, this._pd);
                    flag = true;
                }
                catch (InvalidOperationException x)
                {
                    this.DisplayError(x);
                }
            }
            return flag;
        }
        /// <summary>
        /// Old and new values are passed as null, so the notification names the changed property in
        /// _pd without carrying snapshots.
        /// </summary>
        void ITypeDescriptorContext.OnComponentChanged()
        {
            IComponentChangeService service = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            if (service != null)
            {
                service.OnComponentChanged(this._tv, this._pd, null, null);
            }
        }

        //IWindowsFormsEditorService
        void IWindowsFormsEditorService.CloseDropDown()
        {
        }
        void IWindowsFormsEditorService.DropDownControl(Control control)
        {
        }
        /// <summary>
        /// A modal editor's dialog is shown with Form.ShowDialog and its result returned as is.
        /// </summary>
        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            return dialog.ShowDialog();
        }

        /// <summary>
        /// Checks the expressions of all columns of the C1TreeView and adds the expression editor reference if any column uses them.
        /// </summary>
        /// <param name="treeView">C1TreeView instance.</param>
        private void CheckExpressions(C1TreeView treeView)
        {
            // The handler passes e.Component through an as-cast, so any other component arrives
            // here as null.
            if (treeView == null)
            {
                return;
            }
            foreach (C1TreeColumn column in treeView.Columns)
            {
                // One column with either AllowEdit or Expressions set is enough: the reference is
                // added once and the scan stops.
                if (column.ExpressionInfo.AllowEdit != null || column.ExpressionInfo.Expressions != null)
                {
                    TreeViewExpressionsHelper.AddExpressionEditorReference(this);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Smart-tag list for the tree view. Each item names a private method of this class by string,
    /// and the designer-action framework finds that method by reflection, so a renamed method needs
    /// its string changed too.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class TreeViewDesignerActionList : DesignerActionList
    {
        private C1TreeViewDesigner _designer;
        private DesignerActionItemCollection _actions;
        private C1TreeView _tv;

        public TreeViewDesignerActionList(C1TreeViewDesigner designer)
            : base(designer.Component)
        {
            this._designer = designer;
            // designer.Component is the component the designer was initialized with.
            this._tv = designer.Component as C1TreeView;
        }
        /// <summary>
        /// Items are built once and cached. The third argument is the display text and the fourth
        /// the category, which groups the items under Edit, CheckBoxes and Information.
        /// </summary>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            if (this._actions == null)
            {
                this._actions = new DesignerActionItemCollection();
                this._actions.Add(new DesignerActionMethodItem(this, "EditNodes", DesignStrings.EditNodes, "Edit"));
                this._actions.Add(new DesignerActionMethodItem(this, "EditColumns", DesignStrings.EditColumns, "Edit"));
                this._actions.Add(new DesignerActionMethodItem(this, "CheckAll", DesignStrings.CheckAll, "CheckBoxes"));
                this._actions.Add(new DesignerActionMethodItem(this, "UncheckAll", DesignStrings.UncheckAll, "CheckBoxes"));
                this._actions.Add(new DesignerActionMethodItem(this, "ShowAboutBox", C1TreeViewDesigner.GetAboutVerbCaption(this._tv.GetType().Name), "Information"));
            }
            return this._actions;
        }

        private void ShowAboutBox()
        {
            _tv.ShowAboutBox();
        }
        private void EditNodes()
        {
            this._designer.EditNodes();
        }
        private void EditColumns()
        {
            this._designer.EditColumns();
        }
        private void CheckAll()
        {
            this._designer.CheckAll();
        }
        private void UncheckAll()
        {
            this._designer.UncheckAll();
        }
    }

    /// <summary>
    /// Collection editor for tree columns; only C1TreeColumn can be created as a new item.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class ColumnCollectionEditor : CollectionEditor
    {
        public ColumnCollectionEditor(Type type)
            : base(type)
        {
        }

        protected override Type CreateCollectionItemType()
        {
            return typeof(C1TreeColumn);
        }

        protected override Type[] CreateNewItemTypes()
        {
            return new Type[]{typeof(C1TreeColumn)};
        }

        protected override object CreateInstance(Type itemType)
        {
            object res = base.CreateInstance(itemType);

            // The default name and header are applied only when the collection being edited
            // belongs to a C1TreeView; otherwise the item keeps what the base editor created.
            if (res is C1TreeColumn && Context != null && Context.Instance is C1TreeView)
            {
                (res as C1TreeColumn).Name = DesignStrings.NewColName;
                (res as C1TreeColumn).HeaderText = DesignStrings.NewColName;
            }

            return res;
        }
    }

    /// <summary>
    /// Designer support for CheckImageList editor.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class CheckImageListEditor : UITypeEditor
    {
        /// <summary>
        /// Modal only when there is a context with an instance; otherwise the base edit style is
        /// returned.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context == null || context.Instance == null) return base.GetEditStyle(context);

            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Hook for subclasses whose edited object holds a tree rather than being one.
        /// </summary>
        protected virtual C1TreeView GetTree(object instance)
        {
            return instance as C1TreeView;
        }

        /// <summary>
        /// Raises changing and changed for CheckImageList, then copies the dialog's list into the
        /// tree's existing image list inside BeginUpdate/EndUpdate. The tree keeps its own
        /// ImageList instance; only its size and contents are replaced.
        /// </summary>
        protected virtual void UpdateImageList(ITypeDescriptorContext context, IComponentChangeService changeService, ImageList displayImageList)
        {
            object instance = context.Instance;
            C1TreeView treeView = GetTree(instance);

            PropertyDescriptor pd = TypeDescriptor.GetProperties(instance)["CheckImageList"];

            // check
            changeService.OnComponentChanging(instance, pd);
            changeService.OnComponentChanged(instance, pd, treeView.CheckImageList, displayImageList);

            treeView.BeginUpdate();

            // update treeView
            treeView.CheckImageList.ImageSize = displayImageList.ImageSize;
            treeView.CheckImageList.Images.Clear();

            // Images are copied under their keys so keyed lookups on the tree's list keep working.
            foreach (string key in displayImageList.Images.Keys)
            {
                treeView.CheckImageList.Images.Add(key, displayImageList.Images[key]);
            }

            treeView.EndUpdate();
        }

        /// <summary>
        /// Name of the undo transaction; the check-list variant overrides it.
        /// </summary>
        protected virtual string TransactionName
        {
            get
            {
                return "Edit CheckImageListEditor";
            }
        }

        /// <summary>
        /// Edit a picture list for the tree and update the CheckImageList of the selected tree.
        /// </summary>
        /// <param name="context">Instance context.</param>
        /// <param name="provider">Service provider.</param>
        /// <param name="value">The current image list value.</param>
        /// <returns>The unchanged value.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // A missing context, instance, provider, editor service or designer host leaves the
            // value untouched and shows no dialog.
            if (context?.Instance == null || provider == null) return value;
            C1TreeView treeView = GetTree(context.Instance);
            if (treeView != null)
            {
                var editorService = provider.GetService<IWindowsFormsEditorService>();
                if (editorService == null) return value;

                var host = context.GetService<IDesignerHost>();
                if (host == null) return value;


                var changeService = host.GetService<IComponentChangeService>();
                // The transaction is committed only after an OK result and the image-list update;
                // any other result cancels it.
                using (DesignerTransaction transaction = host.CreateTransaction(TransactionName))
                {
                    using (CheckImageListForm form = new CheckImageListForm(treeView))
                    {
                        if (editorService.ShowDialog(form) == DialogResult.OK)
                        {
                            UpdateImageList(context, changeService, form.DisplayImageList);

                            transaction.Commit();
                        }
                        else
                        {
                            transaction.Cancel();
                        }
                    }
                }
            }

            // The incoming value is always returned; the change is made in place on the tree's own
            // image list rather than by replacing the property value.
            return value;
        }
    }

    /// <summary>
    /// Designer support for CheckList CheckImageList editor.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class CheckListCheckImageListEditor : CheckImageListEditor
    {
        /// <summary>
        /// A C1CheckList yields its inner TreeView; any other instance falls back to the plain
        /// cast.
        /// </summary>
        protected override C1TreeView GetTree(object instance)
        {
            var cl = instance as C1CheckList;
            return cl == null ? base.GetTree(instance) : cl.TreeView;
        }

        protected override string TransactionName
        {
            get
            {
                return "Edit CheckListCheckImageListEditor";
            }
        }
    }

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class DisplayFieldNameEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal only when there is a context with an instance; otherwise the base edit style
            // is returned.
            if (context == null || context.Instance == null) return base.GetEditStyle(context);

            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Raises changing, then changed with the old and new names, and only then assigns the new
        /// name to the column.
        /// </summary>
        protected virtual void UpdateDisplayFieldName(C1TreeColumn column, string newDisplayFieldName, IComponentChangeService changeService)
        {
            PropertyDescriptor pd = TypeDescriptor.GetProperties(column)["DisplayFieldName"];

            // check
            changeService.OnComponentChanging(column, pd);
            changeService.OnComponentChanged(column, pd, column.DisplayFieldName, newDisplayFieldName);

            // do the work
            column.DisplayFieldName = newDisplayFieldName;
        }
        /// <summary>
        /// Edits a column's DisplayFieldName in a dialog that needs the owning tree, found either
        /// from the context or from the hosting collection editor.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context?.Instance == null || provider == null) return value;
            var editorService = provider.GetService<IWindowsFormsEditorService>();
            if (editorService == null) return value;
            // Try to retrieve treeview object
            C1TreeView treeView = context.Instance as C1TreeView;
            if (treeView == null)
            {
                // Fallback: takes the editor service's top-level control and reads its "Context"
                // property, public or non-public, by reflection. If that context's instance is a
                // tree view, it is used as the owning tree.
                if (editorService is System.Windows.Forms.Control)
                {
                    Control control = (editorService as Control).TopLevelControl;
                    if (control != null)
                    {
                        PropertyInfo info = control.GetType().GetProperty("Context", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                        if (info != null)
                        {
                            ITypeDescriptorContext context2 = info.GetValue(control, null) as ITypeDescriptorContext;
                            if (context2 != null && context2.Instance != null)
                            {
                                treeView = context2.Instance as C1TreeView;
                            }
                        }
                    }
                }
            }
            if (treeView == null) return value;

            // The edited object must also be a column, so with the tree itself as instance nothing
            // is edited.
            C1TreeColumn column = context.Instance as C1TreeColumn;
            if (column == null) return value;

            // Without a designer host no dialog is shown and the value is returned unchanged.
            var host = context.GetService<IDesignerHost>();
            if (host != null)
            {
                var changeService = host.GetService<IComponentChangeService>();
                // The transaction name carries the column name: a column named Col1 gives "Edit
                // DisplayFieldName of Col1".
                using (DesignerTransaction transaction = host.CreateTransaction("Edit DisplayFieldName of " + column.Name))
                {
                    using (DisplayFieldNameForm form = new DisplayFieldNameForm(treeView, column.DisplayFieldName))
                    {
                        if (editorService.ShowDialog(form) == DialogResult.OK)
                        {
                            UpdateDisplayFieldName(column, form.GetDisplayFieldName(), changeService);

                            transaction.Commit();
                        }
                        else
                        {
                            transaction.Cancel();
                        }
                    }
                }
            }

            // The value is returned unchanged, because the column's property was set directly
            // inside the transaction.
            return value;
        }
    }

    /// <summary>
    /// Designer support for expressions editor.
    /// </summary>
    internal class ExpressionEditorUITypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Always modal, even without a context.
            return UITypeEditorEditStyle.Modal;
        }
        /// <summary>
        /// Try to retrieve treeview object.
        /// </summary>
        /// <param name="instance">Selected object.</param>
        /// <param name="editorService">Editor service.</param>
        /// <returns>C1TreeView instance.</returns>
        protected virtual C1TreeView GetTree(object instance, IWindowsFormsEditorService editorService)
        {
            // Direct case: the edited object is the tree itself.
            C1TreeView treeView = instance as C1TreeView;
            if (treeView != null)
            {
                return treeView;
            }
            if (!(editorService is System.Windows.Forms.Control))
            {
                return null;
            }
            Control control = (editorService as Control).TopLevelControl;
            if (control == null)
            {
                return null;
            }
            // Same reflection fallback as DisplayFieldNameEditor: the top-level form's "Context"
            // property, public or non-public, may hold the tree as its instance.
            PropertyInfo info = control.GetType().GetProperty("Context", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
            if (info == null)
            {
                return null;
            }
            ITypeDescriptorContext context2 = info.GetValue(control, null) as ITypeDescriptorContext;
            if (context2 != null && context2.Instance != null)
            {
                return context2.Instance as C1TreeView;
            }
            return null;
        }
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // A missing context, instance, provider, editor service, host or tree leaves the value
            // untouched.
            if (context?.Instance == null || provider == null) return value;
            var editorService = provider.GetService<IWindowsFormsEditorService>();
            if (editorService == null) return value;

            var host = context.GetService<IDesignerHost>();
            if (host == null) return value;

            C1TreeView treeView = GetTree(context.Instance, editorService);
            if (treeView == null) return value;

            // The reference is added and the tree's expressions attached before the dialog opens,
            // so both happen even when the dialog is cancelled.
            TreeViewExpressionsHelper.AddExpressionEditorReference(provider);
            treeView.TreeModel.Expressions.Attach();

            using (DesignerTransaction transaction = host.CreateTransaction("Edit ExpressionEditor"))
            {
                // A value that is not a string array reaches the form as null.
                using (UI.ExpressionsForm form = new UI.ExpressionsForm(treeView, value as string[]))
                {
                    if (editorService.ShowDialog(form) == DialogResult.OK)
                    {
                        string[] expressions = form.Expressions;
                        value = form.Expressions;
                        // An empty array from the dialog is stored as null, so removing every
                        // expression and pressing OK clears the property; a null result stays
                        // null.
                        if (expressions != null && expressions.Length == 0)
                        {
                            value = null;
                        }

                        transaction.Commit();
                    }
                    else
                    {
                        // On cancel, value still holds the incoming array, which is what gets
                        // returned.
                        transaction.Cancel();
                    }
                }
            }

            return value;
        }
    }
}
