/*
 * Presents an ICollectionView as a non-generic IList. Reads (indexer, IndexOf, CopyTo, enumeration
 * and the Count fallback) walk the view's items in view order. Writes go through Mutate to the
 * view itself when it is an IList, else to its SourceCollection when that is one, and throw
 * InvalidOperationException otherwise. A null Base reads as an empty, read-only, fixed-size list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.LiveLinq.Utils.DataBinding
{
    [DoNotObfuscateType]
    [DoNotPruneType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class CollectionViewList : IList
    {
        private ICollectionView _base;
        public ICollectionView Base
        {
            get { return _base; }
            [DoNotPrune]
            set { _base = value; }
        }

        IEnumerable<object> Seq
        {
            get { return Base == null ? Enumerable.Empty<object>() : Base.Cast<object>(); }
        }

        /// <summary>
        /// Tries the view first, then its source collection; returns null when Base is null or
        /// neither is an IList.
        /// </summary>
        private IList GetIList()
        {
            if (Base != null)
            {
                IList list = Base as IList ?? Base.SourceCollection as IList;
                if (list != null)
                {
                    return list;
                }
            }
            return null;
        }

        private void Mutate(Action<IList> action)
        {
            var list = GetIList();
            if (list != null)
            {
                action(list);
            }
            else
            {
                throw new InvalidOperationException();
            }
        }

        public CollectionViewList(ICollectionView @base)
        {
            Base = @base;
        }

        /// <summary>
        /// The returned index comes from scanning the view, so it can differ from the item's
        /// position in the backing list when the view sorts or filters.
        /// </summary>
        public int Add(object value)
        {
            Mutate(l => l.Add(value));

            return IndexOf(value);
        }

        public void Clear()
        {
            Mutate(l => l.Clear());
        }

        public bool Contains(object value)
        {
            if (Base == null) return false;
            return Base.Contains(value);
        }

        public int IndexOf(object value)
        {
            return Seq.IndexOf(x => Equals(x, value));
        }

        public void Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        public bool IsFixedSize
        {
            get
            {
                var list = GetIList();
                return list == null || list.IsFixedSize;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                var list = GetIList();
                return list == null || list.IsReadOnly;
            }
        }

        public void Remove(object value)
        {
            Mutate(l => l.Remove(value));
        }

        /// <summary>
        /// index is a view position. The item is read from the view first, then removed from the
        /// backing list at that same index only if the list holds the same reference there;
        /// otherwise it is removed at the list's IndexOf for that item. For example, with a view
        /// sorted descending over [a, b, c], RemoveAt(0) reads c, finds that l[0] is a, and removes
        /// at index 2.
        /// </summary>
        public void RemoveAt(int index)
        {
            var item = this[index];
            Mutate(l =>
            {
                if (index >= l.Count || l[index] != item)
                {
                    index = l.IndexOf(item);
                }
                l.RemoveAt(index);
            });
        }

        public object this[int index]
        {
            get { return Seq.ElementAt(index); }
            // Maps the view position to the backing list's position by the same reference check as
            // RemoveAt, then replaces that element.
            set
            {
                var item = this[index];
                Mutate(l =>
                {
                    if (l[index] != item)
                    {
                        index = l.IndexOf(item);
                    }
                    l[index] = value;
                });
            }
        }

        public void CopyTo(Array array, int index)
        {
            Seq.ToList().CopyToArray(array, index);
        }

        /// <summary>
        /// Uses ICollection.Count when the view provides it, otherwise counts by enumerating the
        /// view.
        /// </summary>
        public int Count
        {
            get
            {
                var collection = Base as ICollection;
                return collection != null ? collection.Count : Seq.Count();
            }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return true; }
        }

        public IEnumerator GetEnumerator()
        {
            return Seq.GetEnumerator();
        }
    }
}
