using System;
using System.Linq;

namespace C1.Xaml.Document
{
    internal struct PageObjectKey
    {
        private int[] _indexes;

        /// <summary>
        /// Builds the path of indexes from the root down to this object. An object with no parent
        /// gets a path holding only its own index.
        /// </summary>
        public PageObjectKey(IPageObject pageObject)
        {
            int len = 0;
            for (IPageObject parent = pageObject.Parent; parent != null; parent = parent.Parent)
                len++;
            // The array holds one slot per ancestor plus the object itself. The root's index
            // is written into slot 0 as well, so a child at index 2 of a root gives two
            // entries, root index then 2.
            _indexes = new int[len + 1];
            do
            {
                _indexes[len] = pageObject.Index;
                len--;
                pageObject = pageObject.Parent;
            } while (pageObject != null);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is PageObjectKey))
                return false;
            int[] arr = ((PageObjectKey)obj)._indexes;
            if (_indexes.Length != arr.Length)
                return false;
            for (int i = 0; i < _indexes.Length; i++)
                if (_indexes[i] != arr[i])
                    return false;
            return true;
        }

        public override int GetHashCode()
        {
            int hc = 0;
            // XOR of the path indexes; equal keys always give equal hashes, but paths such as 1,2
            // and 2,1 collide.
            for (int i = 0; i < _indexes.Length; i++)
                hc ^= _indexes[i];
            return hc;
        }

        public static bool operator ==(PageObjectKey left, PageObjectKey right)
        {
            if (left._indexes.Length != right._indexes.Length)
                return false;
            for (int i = 0; i < left._indexes.Length; i++)
                if (left._indexes[i] != right._indexes[i])
                    return false;
            return true;
        }

        public static bool operator !=(PageObjectKey left, PageObjectKey right)
        {
            if (left._indexes.Length != right._indexes.Length)
                return true;
            for (int i = 0; i < left._indexes.Length; i++)
                if (left._indexes[i] != right._indexes[i])
                    return true;
            return false;
        }

        /// <summary>
        /// Lexicographic order by path: the first differing index decides, and when one path is a
        /// prefix of the other the longer one, the descendant, is greater. Equal paths are neither
        /// greater nor less.
        /// </summary>
        public static bool operator >(PageObjectKey left, PageObjectKey right)
        {
            int len = Math.Min(left._indexes.Length, right._indexes.Length);
            for (int i = 0; i < len; i++)
            {
                if (left._indexes[i] > right._indexes[i])
                    return true;
                else if (left._indexes[i] < right._indexes[i])
                    return false;
            }
            return left._indexes.Length > right._indexes.Length; //check for identical length
        }

        public static bool operator <(PageObjectKey left, PageObjectKey right)
        {
            int len = Math.Min(left._indexes.Length, right._indexes.Length);
            for (int i = 0; i < len; i++)
            {
                if (left._indexes[i] < right._indexes[i])
                    return true;
                else if (left._indexes[i] > right._indexes[i])
                    return false;
            }
            return left._indexes.Length < right._indexes.Length; //check for identical length
        }
    }

    /// <summary>
    /// Represents page objects (elements, layout objects) that has parents and indexes in parents (ostensibly as a part of the C1XBook document).
    /// </summary>
    public abstract class PageObject : IPageObject, ICloneableObject
    {
        private IPageObject _parent;
        private int _index;

        /// <summary>
        /// Override ICloneableObject.CreateSame to return the particular implementor.
        /// All object model classes that implement ICloneableObject and have 
        /// CreateSame override specific type with 'new' keyword.
        /// </summary>
        public abstract PageObject CreateSame();

        /// <summary>
        /// Override ICloneableObject.AssignFrom to assigns properties from source to this object.
        /// </summary>
        /// <param name="source">Source object.</param>
        public abstract void AssignFrom(PageObject source);

        #region IPageObject Members

        /// <summary>
        /// Determines whether given child is child, subchild, etc. to the current element.
        /// </summary>
        /// <param name="child">Potential child element to test.</param>
        /// <returns>true if given parameter is child, subchild, etc. to the current element.</returns>
        public bool IsParentFor(IPageObject child)
        {
            // Starting from the child's parent means an object is never reported as a parent of
            // itself.
            child = child.Parent;
            while (child != null)
            {
                if (child == this)
                    return true;
                child = child.Parent;
            }
            return false;
        }

        /// <summary>
        /// Get parent object or null if this object has no parent.
        /// </summary>
        public virtual IPageObject Parent
        {
            get { return _parent; }
            internal set { _parent = value; }
        }

        /// <summary>
        /// Get index of the object in the parent element or -1 otherwice.
        /// </summary>
        public int Index
        {
            // Set by the owning collection: the insertion position while contained, -1 after
            // removal or clear. An insert renumbers the later siblings; removing in the middle
            // leaves their stored indexes unchanged.
            get { return _index; }
            internal set { _index = value; }
        }

        #endregion

        #region ICloneableObject Members

        object ICloneableObject.CreateSame()
        {
            return CreateSame();
        }

        void ICloneableObject.AssignFrom(object source)
        {
            // The cast throws InvalidCastException when source is not a PageObject.
            AssignFrom((PageObject)source);
        }
        #endregion

        #region IPageObject Members

        IPageObject IPageObject.Parent
        {
            get { return _parent; }
        }

        #endregion
    }
}
