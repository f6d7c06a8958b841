/*
 * Design-time drop-down for choosing a data source from a tree. The tree holds a None node and,
 * under a form node, each container component that implements IListSource or IBindingList.
 * EditValue creates the DataSourceSelector once and refills it through FillTreeWithData, which
 * also caches the designer host and the data source provider service. It hooks the selection and
 * click handlers only while the drop-down is shown, then returns the selector's Value. The
 * handlers map the chosen node to a value and close the drop-down, and the cached services are
 * cleared after each edit.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Security.Permissions;
using System.ComponentModel.Design.Data;
using SmartAssembly.Attributes;
using System.ComponentModel.Design.Serialization;
using System.Resources;
using C1.Win.MisaVia.Localization;
using C1.Win.MisaVia;

namespace C1.Win.MisaVia.Design
{
    [DoNotObfuscateType]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class DataSourceEditor : ObjectSelectorEditor
    {
        #region ** fields
        /// <summary>
        /// Static and shared by all instances. EditValue overwrites it, and both handlers use it to
        /// close the drop-down.
        /// </summary>
        static IWindowsFormsEditorService _edSvc;
        /// <summary>
        /// Created on the first drop-down and kept for later ones. Its Value carries the result out
        /// of EditValue.
        /// </summary>
        public DataSourceSelector _selector;
        DataSourceProviderService _dsProvider;
        IDesignerHost _designerHost;
        #endregion ** fields

        public DataSourceEditor()
            : base(false)
        {
            SubObjectSelector = true;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// The selector's Value is seeded with the incoming value, so closing without a choice
        /// returns that value unchanged.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
        {
            _edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (_edSvc != null)
            {
                // the tree is made when first dropped down (Mono does not implement the constructor of
                // ObjectSelectorEditor.Selector: there the picker is built, without its drop-down)
                if (_selector == null)
                    _selector = new DataSourceSelector(this);
                // Must run before SelectNode, because it clears and rebuilds the FormNode children
                // that SelectNode searches.
                FillTreeWithData(_selector, ctx, provider);
                _selector.AfterSelect += new TreeViewEventHandler(_selector_AfterSelect);
                _selector.MouseClick += new MouseEventHandler(_selector_MouseClick);
                _selector.Value = value;
                SelectNode(value);
                _edSvc.DropDownControl(_selector);
                _selector.AfterSelect -= new TreeViewEventHandler(_selector_AfterSelect);
                _selector.MouseClick -= new MouseEventHandler(_selector_MouseClick);
                // Both services are dropped after the edit; FillTreeWithData fetches them again on
                // the next drop-down.
                _dsProvider = null;
                _designerHost = null;
                return _selector.Value;
            }
            _dsProvider = null;
            _designerHost = null;
            return value;
        }

        /// <summary>
        /// Clicking the already selected node raises no AfterSelect, so this handler closes the
        /// drop-down to confirm the current choice.
        /// </summary>
        void _selector_MouseClick(object sender, MouseEventArgs e)
        {
            if (_selector.HitTest(e.Location).Node == _selector.SelectedNode)
            {
                _edSvc.CloseDropDown();
            }
        }

        /// <summary>
        /// Expand, collapse and programmatic selections are ignored, so the SelectedNode set by
        /// SelectNode before showing does not close the drop-down.
        /// </summary>
        void _selector_AfterSelect(object sender, TreeViewEventArgs e)
        {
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
            if (e.Node.Tag == null)
            {
                return;
            }
            // A descriptor node asks the provider service to add a new data source instance to the
            // designer host, and that instance becomes the value.
            if (e.Node.Tag is DataSourceDescriptor)
            {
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


            // Any other node is matched to a component by site name. If nothing matches, the
            // drop-down stays open.
            foreach (object c in _designerHost.Container.Components)
            {
                if (((IComponent)c).Site.Name == e.Node.Text)
                {
                    _selector.Value = c;
                    _edSvc.CloseDropDown();
                    return;
                }
            }
        }

        /// <summary>
        /// Only the direct children of FormNode are searched. A non-null value that is not found
        /// leaves the current selection in place.
        /// </summary>
        void SelectNode(object value)
        {
            if (value == null)
            {
                _selector.SelectedNode = _selector.NoneNode;
                return;
            }
            foreach (TreeNode node in _selector.FormNode.Nodes)
            {
                if (node.Tag.Equals(value))
                {
                    _selector.SelectedNode = node;
                    return;
                }
            }
        }

        /// <summary>
        /// Each listed node is labelled with the component's site name and tagged with the
        /// component, which is what SelectNode compares against. The FormNode caption becomes the
        /// root component's site name followed by the ListInstances string.
        /// </summary>
        protected override void FillTreeWithData(ObjectSelectorEditor.Selector selector, ITypeDescriptorContext context, IServiceProvider provider)
        {
            _selector.FormNode.Nodes.Clear();
            _designerHost = provider.GetService(typeof(IDesignerHost)) as IDesignerHost;
            _dsProvider = (DataSourceProviderService)provider.GetService(typeof(DataSourceProviderService));
            _selector.FormNode.Text = _designerHost.RootComponent.Site.Name + Strings.DesignStrings.ListInstances;
            foreach (object o in _designerHost.Container.Components)
            {
                if (o is IListSource || (o is IBindingList))
                {
                    ObjectSelectorEditor.SelectorNode node = selector.AddNode(((IComponent)o).Site.Name, o, _selector.FormNode);
                    node.Tag = o;
                    continue;
                }
            }
        }


    }
}
