// Written from the callers (TreeModel.SetDataSource, TwoWay sync in OnTreeChanged, DataProvider_ConnectorChanged):
// the data connectors that fill the tree from a list and write the tree's edits back, and the provider that picks
// one, which stand in no part. A list with KeyField and ParentKeyField is self-referencing (one flat list, a row's
// parent key names its parent row); otherwise each level is a list, the next level's list being the property that
// BindingInfo.DataMember names for that level ("Orders\Lines").
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.TreeView
{
    internal class TreeDataConnetorProvider : IDisposable
    {
        private readonly BindingInfo _bindingInfo;

        public TreeDataConnetorProvider(BindingInfo bindingInfo)
        {
            _bindingInfo = bindingInfo;
        }

        public BaseDataConnector DataConnector { get; private set; }

        /// <summary>Raised when the bound list was changed from outside, so the tree must be filled again.</summary>
        public event EventHandler ConnectorChanged;

        public void SetDataConnetor(object dataSource, string keyField, string parentKeyField)
        {
            if (DataConnector != null)
            {
                DataConnector.ListReset -= DataConnector_ListReset;
                DataConnector.Dispose();
                DataConnector = null;
            }
            if (dataSource == null)
            {
                return;
            }
            if (!string.IsNullOrEmpty(keyField) && !string.IsNullOrEmpty(parentKeyField))
            {
                DataConnector = new BaseSelfReferencingDataConnector(_bindingInfo);
            }
            else
            {
                DataConnector = new HierarchicalDataConnector(_bindingInfo);
            }
            DataConnector.ListReset += DataConnector_ListReset;
        }

        private void DataConnector_ListReset(object sender, EventArgs e)
        {
            ConnectorChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            SetDataConnetor(null, null, null);
        }
    }

    internal abstract class BaseDataConnector : IDisposable
    {
        private IBindingList _watched;

        protected BaseDataConnector(BindingInfo bindingInfo)
        {
            BindingInfo = bindingInfo;
        }

        protected BindingInfo BindingInfo { get; private set; }

        protected TreeModel Model { get; private set; }

        protected IList RootList { get; private set; }

        /// <summary>While set, changes of the bound list are not handed on (the tree is writing to it).</summary>
        public bool EventsLook { get; set; }

        public event EventHandler ListReset;

        public void BindDataSource(object dataSource, TreeModel model)
        {
            Model = model;
            RootList = GetList(dataSource, model.GetDataMemberByLevel(0));
            Watch(RootList as IBindingList);
            if (RootList != null)
            {
                Fill();
            }
        }

        protected abstract void Fill();

        public abstract void AddNode(C1TreeNode node);

        public virtual void InsertNode(C1TreeNode node, int index)
        {
            AddNode(node);
        }

        public abstract void RemoveNode(C1TreeNode node, C1TreeNode parentNode);

        public virtual void MoveNode(C1TreeNode node, int oldIndex, int newIndex)
        {
        }

        public void ClearNodes(C1TreeNode parentNode, C1TreeNode[] childs)
        {
            foreach (var child in childs)
            {
                RemoveNode(child, parentNode);
            }
        }

        protected static IList GetList(object dataSource, string dataMember)
        {
            if (dataSource == null)
            {
                return null;
            }
            return ListBindingHelper.GetList(dataSource, string.IsNullOrEmpty(dataMember) ? null : dataMember) as IList;
        }

        protected static object GetField(object item, string field)
        {
            if (item == null || string.IsNullOrEmpty(field))
            {
                return null;
            }
            var pd = TypeDescriptor.GetProperties(item).Find(field, true);
            return pd == null ? null : pd.GetValue(item);
        }

        protected static void SetField(object item, string field, object value)
        {
            var pd = item == null || string.IsNullOrEmpty(field) ? null : TypeDescriptor.GetProperties(item).Find(field, true);
            if (pd != null && !pd.IsReadOnly)
            {
                pd.SetValue(item, value ?? (pd.PropertyType.IsValueType ? Activator.CreateInstance(pd.PropertyType) : null));
            }
        }

        /// <summary>Adds an item to a list for a new node: the node's value, or a new row when it holds none.</summary>
        protected object AddItem(IList list, C1TreeNode node)
        {
            if (list == null)
            {
                return null;
            }
            object item = node.GetValue();
            EventsLook = true;
            try
            {
                var bindingList = list as IBindingList;
                if ((item == null || list.Contains(item)) && bindingList != null && bindingList.AllowNew)
                {
                    item = bindingList.AddNew();
                    (item as IEditableObject)?.EndEdit();
                    (list as ICancelAddNew)?.EndNew(list.IndexOf(item));
                    node.SetValue(item);
                }
                else if (item != null && !list.Contains(item))
                {
                    list.Add(item);
                }
            }
            finally
            {
                EventsLook = false;
            }
            return item;
        }

        protected void RemoveItem(IList list, object item)
        {
            if (list == null || item == null)
            {
                return;
            }
            EventsLook = true;
            try
            {
                list.Remove(item);
            }
            finally
            {
                EventsLook = false;
            }
        }

        private void Watch(IBindingList list)
        {
            if (_watched != null)
            {
                _watched.ListChanged -= List_ListChanged;
            }
            _watched = list;
            if (_watched != null)
            {
                _watched.ListChanged += List_ListChanged;
            }
        }

        private void List_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (!EventsLook && e.ListChangedType != ListChangedType.PropertyDescriptorChanged)
            {
                ListReset?.Invoke(this, EventArgs.Empty);
            }
        }

        public virtual void Dispose()
        {
            Watch(null);
        }
    }

    /// <summary>One flat list whose rows name their parent row by ParentKeyField.</summary>
    internal class BaseSelfReferencingDataConnector : BaseDataConnector
    {
        public BaseSelfReferencingDataConnector(BindingInfo bindingInfo)
            : base(bindingInfo)
        {
        }

        protected override void Fill()
        {
            if (BindingInfo.AutoGenerateColumns)
            {
                foreach (PropertyDescriptor pd in ListBindingHelper.GetListItemProperties(RootList))
                {
                    if (pd.Name != BindingInfo.KeyField && pd.Name != BindingInfo.ParentKeyField)
                    {
                        Model.Columns.Add(pd.Name, pd.Name, pd.DisplayName);
                    }
                }
            }

            var nodes = new Hashtable();
            foreach (object item in RootList)
            {
                object key = GetField(item, BindingInfo.KeyField);
                if (key != null && !nodes.ContainsKey(key))
                {
                    nodes.Add(key, new C1TreeNode(item));
                }
            }
            foreach (object item in RootList)
            {
                object key = GetField(item, BindingInfo.KeyField);
                object parentKey = GetField(item, BindingInfo.ParentKeyField);
                var node = key == null ? new C1TreeNode(item) : (C1TreeNode)nodes[key];
                var parent = parentKey == null || parentKey is DBNull || Equals(parentKey, key) ? null : (C1TreeNode)nodes[parentKey];
                (parent == null ? Model.Nodes : parent.Nodes).Add(node);
            }
        }

        public override void AddNode(C1TreeNode node)
        {
            object item = AddItem(RootList, node);
            var parent = node.ParentNode;
            EventsLook = true;
            try
            {
                SetField(item, BindingInfo.ParentKeyField, parent == null ? null : GetField(parent.GetValue(), BindingInfo.KeyField));
            }
            finally
            {
                EventsLook = false;
            }
        }

        public override void RemoveNode(C1TreeNode node, C1TreeNode parentNode)
        {
            foreach (var child in node.Nodes)
            {
                RemoveNode(child, node);
            }
            RemoveItem(RootList, node.GetValue());
        }
    }

    /// <summary>A list of lists: a node's children are the list its item holds in the next level's data member.</summary>
    internal class HierarchicalDataConnector : BaseDataConnector
    {
        public HierarchicalDataConnector(BindingInfo bindingInfo)
            : base(bindingInfo)
        {
        }

        protected override void Fill()
        {
            Fill(RootList, Model.Nodes, 0);
        }

        private void Fill(IList list, C1TreeNodeCollection nodes, int level)
        {
            foreach (object item in list)
            {
                var node = new C1TreeNode(item);
                nodes.Add(node);
                var children = ChildList(item, level + 1);
                if (children != null)
                {
                    Fill(children, node.Nodes, level + 1);
                }
            }
        }

        private IList ChildList(object item, int level)
        {
            string member = Model.GetDataMemberByLevel(level);
            return string.IsNullOrEmpty(member) ? null : GetList(GetField(item, member), null);
        }

        private IList ListOf(C1TreeNode parentNode)
        {
            return parentNode == null ? RootList : ChildList(parentNode.GetValue(), parentNode.Level + 1);
        }

        public override void AddNode(C1TreeNode node)
        {
            AddItem(ListOf(node.ParentNode), node);
        }

        public override void RemoveNode(C1TreeNode node, C1TreeNode parentNode)
        {
            RemoveItem(ListOf(parentNode), node.GetValue());
        }

        public override void MoveNode(C1TreeNode node, int oldIndex, int newIndex)
        {
            var list = ListOf(node.ParentNode);
            object item = node.GetValue();
            if (list == null || !list.Contains(item))
            {
                return;
            }
            EventsLook = true;
            try
            {
                list.Remove(item);
                list.Insert(Math.Min(newIndex, list.Count), item);
            }
            finally
            {
                EventsLook = false;
            }
        }
    }
}
