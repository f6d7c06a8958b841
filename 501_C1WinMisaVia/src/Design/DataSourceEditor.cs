/*
 * Supplies a drop-down tree editor for picking a data source at design time. DataSourceSelector is
 * the tree: a fixed None node, plus a node listing the design container's list components. On each
 * EditValue call, DataSourceEditor refills that list from the designer host and preselects the
 * node matching the current value. It then shows the tree through the editor service and returns
 * whatever the selector's Value holds when the drop-down closes. The selection handlers write
 * Value and close the drop-down, so the host and data-source services fetched during the fill are
 * needed only while the tree is open.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Data;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.Win.MisaVia;

namespace C1.Win.MisaVia.Design
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class DataSourceSelector : ObjectSelectorEditor.Selector
    {
        /// <summary>
        /// Holds the edit result. EditValue seeds it with the incoming value, and the selection
        /// handler overwrites it.
        /// </summary>
        private object _value;
        private ObjectSelectorEditor.SelectorNode _none;
        private ObjectSelectorEditor.SelectorNode _form;

        public DataSourceSelector(ObjectSelectorEditor editor) : base(editor)
        {
            ShowLines = true;
            ShowRootLines = true;
            ShowPlusMinus = true;
            BorderStyle = BorderStyle.FixedSingle;
             
            // The None node comes first, and selecting it makes the result null.
            _none = AddNode(C1.Win.MisaVia.Localization.DesignStrings.Misc.None, C1.Win.MisaVia.Localization.DesignStrings.Misc.None, null);
            // This parent node gets its text and its children on each FillTreeWithData call, and
            // it carries no value, so the select handler ignores it.
            _form = AddNode(C1.Win.MisaVia.Localization.DesignStrings.Misc.ListInstances, null, null);
        }
        public object Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }
        public ObjectSelectorEditor.SelectorNode NoneNode
        {
            get
            {
                return _none;
            }
        }
        public ObjectSelectorEditor.SelectorNode FormNode
        {
            get
            {
                return _form;
            }
        }
    }

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class DataSourceEditor : ObjectSelectorEditor
    {
        /// <summary>
        /// Static, so all instances share the service from the latest EditValue call, which the
        /// handlers use to close the drop-down.
        /// </summary>
        static IWindowsFormsEditorService _edSvc;
        public DataSourceSelector _selector;
        DataSourceProviderService _dsProvider;
        IDesignerHost _designerHost;

        public DataSourceEditor()
            : base(false)
        {
            _selector = new DataSourceSelector(this);
            SubObjectSelector = true;            
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
        {
            _edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (_edSvc != null)
            {
                FillTreeWithData(_selector, ctx, provider);
                _selector.AfterSelect += _selector_AfterSelect;
                _selector.MouseClick += _selector_MouseClick;

                _selector.Value = value;
                // SelectNode runs after the handlers are attached, but its programmatic selection
                // is reported with the Unknown action, which the AfterSelect handler skips, so the
                // drop-down does not close before it opens.
                SelectNode(value);

                _edSvc.DropDownControl(_selector);

                _selector.AfterSelect -= _selector_AfterSelect;
                _selector.MouseClick -= _selector_MouseClick;

                // The services are cleared on both paths, so they are held only while the tree is
                // shown.
                _dsProvider = null;
                _designerHost = null;

                return _selector.Value;
            }
            _dsProvider = null;
            _designerHost = null;

            return value;
        }

        void _selector_MouseClick(object sender, MouseEventArgs e)
        {
            // AfterSelect does not fire when the already selected node is clicked, so this handler
            // closes the drop-down in that case and keeps the current Value.
            if (_selector.HitTest(e.Location).Node == _selector.SelectedNode)
            {
                _edSvc.CloseDropDown();
            }
        }

        void _selector_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Only user selections count: expanding, collapsing and programmatic selection leave
            // Value and the drop-down alone.
            if (e.Action == TreeViewAction.Expand ||
                e.Action == TreeViewAction.Collapse ||
                e.Action == TreeViewAction.Unknown)
            {
                return;
            }
            if (e.Node.Equals(_selector.NoneNode))
            {
                _selector.Value = null;
                _edSvc.CloseDropDown();
                return;
            }
            // Nodes without a Tag, such as the list parent node, are group headings and cannot be
            // chosen.
            if (e.Node.Tag == null)
            {
                return;
            }
            if (e.Node.Tag is DataSourceDescriptor)
            {
                // A data source descriptor is turned into a new instance in the designer host, and
                // that instance becomes the result.
                _selector.Value = _dsProvider.AddDataSourceInstance(_designerHost, (DataSourceDescriptor)e.Node.Tag);
                _edSvc.CloseDropDown();
                return;
            }
            // A property node closes the drop-down without changing Value.
            if (e.Node.Tag is PropertyDescriptor)
            {
                _edSvc.CloseDropDown();
                return;
            }
            // Otherwise the node is matched to a container component by site name; if no name
            // matches, the drop-down stays open.
            foreach (object component in _designerHost.Container.Components)
            {
                if (((IComponent)component).Site.Name == e.Node.Text)
                {
                    _selector.Value = component;
                    _edSvc.CloseDropDown();
                    return;
                }
            }
        }

        private void SelectNode(object value)
        {
            if (value == null)
            {
                _selector.SelectedNode = _selector.NoneNode;
                return;
            }
            // Only the list nodes are searched; if none has the value as its Tag, the selection is
            // left as it was.
            foreach (TreeNode node in _selector.FormNode.Nodes)
            {
                if (node.Tag.Equals(value))
                {
                    _selector.SelectedNode = node;
                    return;
                }
            }
        }

        protected override void FillTreeWithData(ObjectSelectorEditor.Selector selector, ITypeDescriptorContext context, IServiceProvider provider)
        {
            _selector.FormNode.Nodes.Clear();

            _designerHost = provider.GetService(typeof(IDesignerHost)) as IDesignerHost;
            _dsProvider = (DataSourceProviderService)provider.GetService(typeof(DataSourceProviderService));
            
            // For example, a root component sited as "Form1" gives "Form1" followed by the
            // localized ListInstances text.
            _selector.FormNode.Text = _designerHost.RootComponent.Site.Name + C1.Win.MisaVia.Localization.DesignStrings.Misc.ListInstances;

            foreach (IComponent component in _designerHost.Container.Components)
            {
                // Only components that can serve as lists, IListSource or IBindingList, are
                // offered, each tagged with the component itself so SelectNode and the handlers
                // can match it.
                if (component is IListSource || component is IBindingList)
                {
                    selector.AddNode(component.Site.Name, component, _selector.FormNode).Tag = component;
                }
            }
        }
    }
}
