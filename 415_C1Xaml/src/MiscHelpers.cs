/*
 * Helpers for the collection view code: a null guard, a classifier that inspects a binding path
 * string to choose how values along it can be read, and a translator from .NET collection-change
 * notifications to the Windows Runtime vector-change form. ValueConversionUtils supplies the
 * whitespace test the classifier relies on, and an adapter that exposes a non-generic equality
 * comparer through the generic interface.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;

namespace C1.Xaml
{
    internal static class MiscHelpers
    {
        public static void CheckNotNull(object value)
        {
            if (value == null)
            {
                // Thrown without a parameter name, so the message does not say which argument was
                // null.
                throw new System.ArgumentNullException();
            }
        }

        public enum BindingPathComplexity { Empty, SingleProperty, PropertyChain, Complex };

        /// <summary>
        /// Example: "Name" gives SingleProperty, "Customer.Name" gives PropertyChain, and
        /// "Items[0].Name" returns Complex as soon as the bracket is reached. Null or
        /// whitespace-only input is Empty, and surrounding spaces are not trimmed in the other
        /// cases.
        /// </summary>
        public static BindingPathComplexity GetBindingPathComplexity(string path)
        {
            if (ValueConversionUtils.EmptyOrSpaceString(path))
            {
                return BindingPathComplexity.Empty;
            }
            bool hasChains = false;

            for (int i = 0; i < path.Length; i++)
            {
                switch (path[i])
                {
                    case '.':
                        hasChains = true;
                        break;
                    case '/':
                    case '[':
                        // Indexers and slash-separated paths cannot be walked as plain property
                        // names, so the scan stops here whatever characters follow.
                        return BindingPathComplexity.Complex;
                }
            }
            if (!hasChains)
            {
                return BindingPathComplexity.SingleProperty;
            }
            return BindingPathComplexity.PropertyChain;
        }

         public static VectorChangedEventArgs AsVectorChanged(NotifyCollectionChangedEventArgs args)
        {
             // A vector-change notification carries a single index, so any batch of more than one
             // item is reported as a full reset.
             if ((args.NewItems != null && args.NewItems.Count > 1) || (args.OldItems != null && args.OldItems.Count > 1))
             {
                 return VectorChangedEventArgs.Reset;
             }

             switch (args.Action)
             {
                 case NotifyCollectionChangedAction.Add:
                     return new VectorChangedEventArgs(Windows.Foundation.Collections.CollectionChange.ItemInserted, args.NewStartingIndex);
                 case NotifyCollectionChangedAction.Remove:
                     return new VectorChangedEventArgs(Windows.Foundation.Collections.CollectionChange.ItemRemoved, args.OldStartingIndex);
                 case NotifyCollectionChangedAction.Replace:
                     // Replace reports the old index, which for a single-item replace is the
                     // position being changed.
                     return new VectorChangedEventArgs(Windows.Foundation.Collections.CollectionChange.ItemChanged, args.OldStartingIndex);
                 default:
                     // Move and Reset also land here, since a move has no single-index equivalent.
                     return VectorChangedEventArgs.Reset;
             }
        }

        internal class VectorChangedEventArgs : IVectorChangedEventArgs {

            CollectionChange _cc;
            /// <summary>
            /// This initializer is always overwritten by the constructor.
            /// </summary>
            uint _index = UInt16.MaxValue;
            public VectorChangedEventArgs(CollectionChange cc, int index = -1)
            {
                _cc = cc;
                // The default index of -1 wraps in this unchecked cast to uint.MaxValue, and that
                // is the index the Reset instance carries.
                _index = (uint)index;
            }

            public CollectionChange CollectionChange
            {
                get { return _cc; }
            }

            public uint Index
            {
                get { return _index; }
            }

            /// <summary>
            /// One shared, immutable instance is returned for every reset.
            /// </summary>
            public static readonly VectorChangedEventArgs Reset = new VectorChangedEventArgs(CollectionChange.Reset);
        }
    }

    internal static class ValueConversionUtils
    {
        /// <summary>
        /// Helper to determine that a string does not contain any visible characters, i.e.
        /// it's empty or null, or consists of spaces only.
        /// </summary>
        internal static bool EmptyOrSpaceString(string s)
        {
            // Trim removes all leading and trailing whitespace, so tabs and line breaks also count
            // as blank.
            return s == null || s.Trim() == "";
        }

        /// <summary>
        /// Adapter class that allows using System.Collections.IEqualityComparer as 
        /// IEqualityComparer&lt;object&gt;.
        /// </summary>
        internal class ObjectEqualityComparerWrapper : IEqualityComparer<object>
        {
            readonly System.Collections.IEqualityComparer _comparer;
            public ObjectEqualityComparerWrapper(System.Collections.IEqualityComparer comparer)
            {
                _comparer = comparer;
            }

            public bool Equals(object x, object y)
            {
                return _comparer.Equals(x, y);
            }

            public int GetHashCode(object obj)
            {
                return _comparer.GetHashCode(obj);
            }
        }
    }

}
