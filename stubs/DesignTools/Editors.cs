// Stand-in for the collection editor of Visual Studio's out-of-process designer SDK client
// (Microsoft.DotNet.DesignTools.Client.Editors), which no registry serves: the modal editor of a collection property
// and its dialog (a list of the items, a property grid for the selected one, add, remove, up, down, OK and cancel,
// named as the design client's editors look them up). Called members only, written from the design client's calls
// (067_C1, 542_C1WinDesignClient); in one process the edited collection is the view model the dialog edits. The
// editor is a service provider over the provider that Visual Studio hands EditValue (its dialogs find the UI service
// there), and an item maker may answer a list, whose entries are all added.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Protocol.Types;

namespace Microsoft.DotNet.DesignTools.Client.Editors
{
    /// <summary>Edits a collection property in a modal dialog.</summary>
    public abstract class CollectionEditor : UITypeEditor, IServiceProvider
    {
        /// <summary>The dialog of a collection editor.</summary>
        public interface ICollectionForm
        {
            string Text { get; set; }
        }

        private IServiceProvider _provider;

        protected CollectionEditor(Type collectionType)
        {
            CollectionType = collectionType;
        }

        protected Type CollectionType { get; }

        /// <summary>The name of the designer's editor this one stands for.</summary>
        protected abstract string Name { get; }

        protected ITypeDescriptorContext Context { get; private set; }

        protected object GetService(Type serviceType) => _provider?.GetService(serviceType);

        object IServiceProvider.GetService(Type serviceType) => GetService(serviceType);

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.Modal;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            Context = context;
            _provider = provider;
            var form = (Form)CreateCollectionForm(value.ToObjectProxy());
            try
            {
                var editorService = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
                DialogResult result = editorService != null ? editorService.ShowDialog(form) : form.ShowDialog();
                if (result == DialogResult.OK && form is CollectionForm collectionForm && value is IList list)
                {
                    context?.OnComponentChanging();
                    list.Clear();
                    // the server's list takes the objects themselves, not the client's proxies of them
                    foreach (object item in collectionForm.Items)
                        list.Add(item is Protocol.IRemoteObject remote ? remote.Target : item);
                    context?.OnComponentChanged();
                }
            }
            finally
            {
                form.Dispose();
            }
            return value;
        }

        protected virtual ICollectionForm CreateCollectionForm(ObjectProxy viewModel) => new CollectionForm(this, viewModel);

        protected virtual object CreateInstance(Type itemType) => Activator.CreateInstance(itemType);

        internal object NewItem(Type itemType) => CreateInstance(itemType);

        internal Type ItemType
        {
            get
            {
                var indexer = CollectionType?.GetProperty("Item", new[] { typeof(int) });
                return indexer != null ? indexer.PropertyType : typeof(object);
            }
        }
    }

    /// <summary>The collection editor's dialog.</summary>
    public class CollectionForm : Form, CollectionEditor.ICollectionForm
    {
        private readonly CollectionEditor _editor;
        private readonly ListBox _listBox = new ListBox { Name = "listbox", Dock = DockStyle.Fill };
        private readonly PropertyGrid _propertyBrowser = new PropertyGrid { Name = "propertyBrowser", Dock = DockStyle.Fill };

        /// <summary>A list entry: the item under its text.</summary>
        private sealed class ListItem
        {
            public ListItem(object value) { Value = value; }
            public object Value { get; }
            public override string ToString() => Value?.ToString() ?? string.Empty;
        }

        public CollectionForm(CollectionEditor editor, ObjectProxy viewModel)
        {
            _editor = editor;
            var upButton = new Button { Name = "upButton", Text = "\u2191", Width = 24 };
            var downButton = new Button { Name = "downButton", Text = "\u2193", Width = 24 };
            var addButton = new Button { Name = "addButton", Text = "&Add" };
            var removeButton = new Button { Name = "removeButton", Text = "&Remove" };
            var okButton = new Button { Name = "okButton", Text = "OK", DialogResult = DialogResult.OK };
            var cancelButton = new Button { Name = "cancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel };
            var addRemove = new TableLayoutPanel { Name = "addRemoveTableLayoutPanel", ColumnCount = 2, AutoSize = true };
            addRemove.Controls.Add(addButton, 0, 0);
            addRemove.Controls.Add(removeButton, 1, 0);
            var okCancel = new TableLayoutPanel { Name = "okCancelTableLayoutPanel", ColumnCount = 2, AutoSize = true };
            okCancel.Controls.Add(okButton, 0, 0);
            okCancel.Controls.Add(cancelButton, 1, 0);
            var overArching = new TableLayoutPanel { Name = "overArchingTableLayoutPanel", Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 5 };
            // in this order: the OK/Cancel row is the seventh control, where the client's editors add their buttons
            overArching.Controls.Add(new Label { Name = "membersLabel", Text = "&Members:", AutoSize = true }, 0, 0);
            overArching.Controls.Add(_listBox, 0, 1);
            overArching.Controls.Add(upButton, 1, 1);
            overArching.Controls.Add(downButton, 1, 2);
            overArching.Controls.Add(new Label { Name = "propertiesLabel", Text = "&Properties:", AutoSize = true }, 2, 0);
            overArching.Controls.Add(_propertyBrowser, 2, 1);
            overArching.Controls.Add(okCancel, 2, 4);
            overArching.Controls.Add(addRemove, 0, 3);
            Controls.Add(overArching);
            AcceptButton = okButton;
            CancelButton = cancelButton;

            if (viewModel?.Target is IEnumerable items)
                foreach (object item in items)
                    _listBox.Items.Add(new ListItem(item));
            _listBox.SelectedIndexChanged += (s, e) => _propertyBrowser.SelectedObject = (_listBox.SelectedItem as ListItem)?.Value;
            addButton.Click += (s, e) => PerformAdd(_editor.ItemType);
            removeButton.Click += (s, e) => { if (_listBox.SelectedIndex >= 0) _listBox.Items.RemoveAt(_listBox.SelectedIndex); };
            upButton.Click += (s, e) => Move(-1);
            downButton.Click += (s, e) => Move(1);
        }

        /// <summary>The items as the dialog holds them.</summary>
        public IList Items
        {
            get
            {
                var list = new ArrayList();
                foreach (ListItem item in _listBox.Items)
                    list.Add(item.Value);
                return list;
            }
        }

        /// <summary>Whether items may be added and removed.</summary>
        internal bool CollectionEditable { get; set; } = true;

        private void PerformAdd(Type itemType)
        {
            if (!CollectionEditable)
                return;
            object item = _editor.NewItem(itemType);
            if (item == null)
                return;
            // a list that is no item (several files picked at once) adds each of its entries
            if (item is IList entries && !itemType.IsInstanceOfType(item))
            {
                foreach (object entry in entries)
                    _listBox.SelectedIndex = _listBox.Items.Add(new ListItem(entry));
                return;
            }
            _listBox.SelectedIndex = _listBox.Items.Add(new ListItem(item));
        }

        private void Move(int by)
        {
            int i = _listBox.SelectedIndex, j = i + by;
            if (i < 0 || j < 0 || j >= _listBox.Items.Count)
                return;
            object item = _listBox.Items[i];
            _listBox.Items.RemoveAt(i);
            _listBox.Items.Insert(j, item);
            _listBox.SelectedIndex = j;
        }
    }

    public static class TypeIdentityExtensions
    {
        /// <summary>The type identity of an object of the design server, or of its proxy.</summary>
        public static TypeIdentity GetTypeIdentity(this object value) => value.ToObjectProxy().GetTypeIdentity();
    }
}
