/*
 * Holds the child nodes of one owning C1TreeNode in an ArrayList and keeps each child's
 * ParentInternal link in step with whether it is in the list. The owner is fixed at construction.
 * Overrides that add nodes point each incoming node at the owner before the base list stores it.
 * Overrides that remove or replace nodes set the old node's link to null. Mutating overrides call
 * CheckWritable first and check indexes through CheckRange, and the serialization type-name
 * mapping is handed on to the owner.
 */
using System;
using System.Collections;

using System.Xml;
using System.Xml.Serialization;

using C1.Util.Xml.Serialization;

namespace C1.Util
{
    /// <summary>
    /// C1TreeNodeChildren - collection of C1TreeNode.
    /// Used to implement Children property.
    /// </summary>
    public class C1TreeNodeChildren : ArrayList, C1.Util.Xml.Serialization.IMemberTypeEncoder
    {
        //--------------------------------------------------------------------
        #region ** fields

        private C1TreeNode                  _master         = null;

        #endregion

        //--------------------------------------------------------------------
        #region ** ctor

        public C1TreeNodeChildren(C1TreeNode master)
        {
            // The owner becomes ParentInternal of every attached child and supplies the child type
            // mapping.
            _master = master;
        }

        #endregion

        //--------------------------------------------------------------------
        #region ** access
        //--------------------------------------------------------------------
        #region ** public

        /// <summary>
        /// Returns child with specified index.
        /// </summary>
        /// <param name="i">The zero-based index of the child to get.</param>
        public C1TreeNode ChildAt(int i)
        {
            // An index outside 0..Count-1 throws ArgumentOutOfRangeException before the base list
            // is read.
            CheckRange(i);

            return (C1TreeNode)base[i];
        }

        /// <summary>
        /// Returns true if the collection is empty (has no children).
        /// </summary>
        public bool IsEmpty
        {
            get {return Count == 0;}
        }

        #endregion

        //--------------------------------------------------------------------
        #region ** private

        private void CheckRange(int start, int count)
        {
            // A count of zero checks only the start. Otherwise the last covered index is checked
            // too: start 1 with count 3 checks index 3.
            CheckRange(start);
            if (count < 0)
                throw new ArgumentOutOfRangeException();
            if (count > 0)
                CheckRange(start + count - 1);
        }

        private void CheckRange(int i)
        {
            if (i < 0 || i >= Count)
                throw new ArgumentOutOfRangeException();
        }

        private void CheckWritable()
        {
            if (IsReadOnly || IsFixedSize)
                throw new NotSupportedException();
        }

        #endregion
        //--------------------------------------------------------------------
        #endregion

        //--------------------------------------------------------------------
        #region ** IList implementation

        public override object this[int index]
        {
            get {return ChildAt(index);}
            set 
            {
                CheckWritable();
                // ChildAt validates the index, so an out-of-range setter throws before the old
                // child is detached. The replaced node loses its parent before the new one is
                // stored and attached.
                C1TreeNode tn = ChildAt(index);
                if (tn != null)
                    tn.ParentInternal = null;
                base[index] = value;
                ((C1TreeNode)this[index]).ParentInternal = _master;
            }
        }

        public override int Add(object o)
        {
            CheckWritable();
            ((C1TreeNode)o).ParentInternal = _master;
            return base.Add(o);
        }

        public override void AddRange(ICollection c)
        {
            CheckWritable();
            foreach (object o in c)
                ((C1TreeNode)o).ParentInternal = _master;
            base.AddRange(c);
        }

        public override void Clear()
        {
            CheckWritable();
            foreach (object o in this)
                ((C1TreeNode)o).ParentInternal = null;
            base.Clear();
        }

        public override object Clone()
        {
            return base.Clone();
        }

        public override void Insert(int index, object o)
        {
            CheckWritable();
            // Index equal to Count is allowed and appends. With Count 3, index 3 is accepted and
            // index 4 throws.
            if (index != Count)
                CheckRange(index);
            ((C1TreeNode)o).ParentInternal = _master;
            base.Insert(index, o);
        }

        public override void InsertRange(int index, ICollection c)
        {
            CheckWritable();
            if (index != Count)
                CheckRange(index);
            foreach (object o in c)
                ((C1TreeNode)o).ParentInternal = _master;
            base.InsertRange(index, c);
        }

        public override void Remove(object o)
        {
            // A node not in the list gives IndexOf -1, so RemoveAt throws
            // ArgumentOutOfRangeException through ChildAt.
            RemoveAt(IndexOf(o));
        }

        public override void RemoveAt(int index)
        {
            CheckWritable();
            C1TreeNode tn = ChildAt(index);
            tn.ParentInternal = null;
            base.RemoveAt(index);
        }

        public override void RemoveRange(int index, int count)
        {
            CheckWritable();
            CheckRange(index, count);
            // Each RemoveAt shifts later items down, so removing at the same index count times
            // clears the range. Index 2 with count 3 removes the original items 2, 3 and 4,
            // detaching each one.
            for (int i = 0; i < count; i++)
                RemoveAt(index);
        }

        public override void SetRange(int index, ICollection c)
        {
            CheckWritable();
            CheckRange(index);
            foreach (object o in c)
                ((C1TreeNode)o).ParentInternal = _master;
            base.SetRange(index, c);
        }

        #endregion

        #region IMemberTypeEncoder Members

        public string TypeToString(object node)
        {
            // Both encoder methods pass straight to the owner, which decides how child types are
            // named.
            return _master.TypeNameOfChild(node);
        }

        public Type StringToType(string nodeType)
        {
            return _master.TypeOfChild(nodeType);
        }

        
        #endregion

    }
}
