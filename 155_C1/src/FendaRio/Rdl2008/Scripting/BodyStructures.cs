/*
 * Builds the tree that mirrors how report items nest in the report body. Each StructureNode holds
 * the item links declared at its level and a StructureNodes collection of children tied to linked
 * objects. Adding a node to a collection sets its Owner, and Parent is read through that
 * collection's owner. Lookups match linked objects by reference, among direct children or
 * depth-first through all descendants.
 */
using System;
using C1.FendaRio.Rdl2008;
using C1.TalleRen;
using System.Collections.Generic;
using C1.FenleVel;
using static C1.FenleVel.Localization.Strings;

namespace C1.FendaRio.Rdl2008.Scripting
{
    internal class StructureNode
    {
        public StructureNode(object linkedObject)
        {
            _linkedObject = linkedObject;
            _items = new ReportItemLinks();
            _children = new StructureNodes(this);
        }

        public bool Contains(ReportItemLinkBase ril)
        {
            return _items.Contains(ril);
        }

        /// <summary>
        /// Checks this node and then each ancestor up to the root, which has no parent.
        /// </summary>
        public bool SelfOrParentContains(ReportItemLinkBase ril)
        {
            if (_items.Contains(ril)) return true;

            StructureNode parent = this.Parent;
            return parent == null ? false : parent.SelfOrParentContains(ril);
        }

        /// <summary>
        /// Recursively finds link by item of the specified node and children nodes
        /// </summary>
        public ReportItemLinkBase FindLinkByItem(IValueReportItem item)
        {
            // Own items are checked before any child, and children in insertion order, so the
            // first match in a depth-first preorder wins.
            ReportItemLinkBase link = _items.FindByItem(item);
            if (link != null) return link;

            for (int i = 0; i < _children.Count; i++)
            {
                link = _children[i].FindLinkByItem(item);
                if (link != null) return link;
            }
            return null;
        }

        /// <summary>
        /// Null for the root and for any node never added through StructureNodes.Add.
        /// </summary>
        public StructureNode Parent
        {
            get
            {
                return _owner == null ? null : _owner.Owner;
            }
        }

        public StructureNodes Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                _owner = value;
            }
        }

        public object LinkedObject
        {
            get
            {
                return _linkedObject;
            }
        }

        public ReportItemLinks Items
        {
            get
            {
                return _items;
            }
        }

        public StructureNodes Children
        {
            get
            {
                return _children;
            }
        }

        StructureNodes _owner;
        object _linkedObject;
        ReportItemLinks _items;
        StructureNodes _children;
    }

    internal class StructureNodes
    {
        public StructureNodes(StructureNode owner)
        {
            _owner = owner;
        }
        /// <summary>
        /// Setting Owner here is what links the node to its parent; the list does not reject
        /// duplicates.
        /// </summary>
        public void Add(StructureNode node)
        {
            node.Owner = this;
            _data.Add(node);
        }

        /// <summary>
        /// Compares by reference and searches direct children only, returning the first match or
        /// null.
        /// </summary>
        public StructureNode FindByLinkedObject(object linkedObject)
        {
            foreach (StructureNode node in _data)
            {
                if (node.LinkedObject == linkedObject) return node;
            }
            return null;
        }

        /// <summary>
        /// Recursively finds node by linked object
        /// </summary>
        public StructureNode FindByLinkedObjectNested(object linkedObject)
        {
            foreach (StructureNode node in _data)
            {
                // Each node is checked before its own subtree, so a match closer to the top of a
                // branch wins.
                if (node.LinkedObject == linkedObject) return node;

                StructureNode n = node.Children.FindByLinkedObjectNested(linkedObject);
                if (n != null) return n;
            }
            return null;
        }

        public StructureNode Owner
        {
            get
            {
                return _owner;
            }
        }

        public int Count
        {
            get
            {
                return _data.Count;
            }
        }

        public StructureNode this[int index]
        {
            get
            {
                return _data[index];
            }
        }

        StructureNode _owner;
        List<StructureNode> _data = new List<StructureNode>();
    }
}
