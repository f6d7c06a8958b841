/*
 * Bridges the two collection-change event models, WinRT vector changes and .NET
 * NotifyCollectionChanged, converting arguments in both directions. It also classifies binding
 * path strings by shape so that accessors can be chosen for them.
 */
using System;
using System.Collections.Specialized;
using Windows.Foundation.Collections;

namespace C1.Xaml
{
	internal static class MiscHelpers
	{
		internal class VectorChangedEventArgs : IVectorChangedEventArgs
		{
			CollectionChange _cc;
			uint _index = 65535;

			/// <summary>
			/// Shared instance for reset notifications; its index is -1 cast to uint.
			/// </summary>
			public static readonly VectorChangedEventArgs Reset = new VectorChangedEventArgs(CollectionChange.Reset);

			public VectorChangedEventArgs(CollectionChange cc, int index = -1)
			{
				_cc = cc;
				// Unchecked cast: the default -1 becomes 4294967295, which
				// ToNotifyCollectionChanged casts back to -1.
				_index = (uint)index;
			}

			public CollectionChange CollectionChange
			{
				get
				{
					return _cc;
				}
			}

			public uint Index
			{
				get
				{
					return _index;
				}
			}
		}

        public static void CheckNotNull(object value)
        {
            if (value == null)
                throw new System.ArgumentNullException();
        }

        #region binding path helpers

        public enum BindingPathComplexity
		{
			Empty,
			SingleProperty,
			PropertyChain,
			Complex
		}

		/// <summary>
		/// Null or whitespace is Empty, any '/' or '[' returns Complex at once, and otherwise a '.'
		/// makes a PropertyChain. For example, "Name" is SingleProperty, "Address.City" is
		/// PropertyChain and "Items[0].Name" is Complex.
		/// </summary>
		public static BindingPathComplexity GetBindingPathComplexity(string path)
		{
			if (ValueConversionUtils.EmptyOrSpaceString(path))
				return BindingPathComplexity.Empty;

			bool hasDots = false;

			for (int i = 0; i < path.Length; i++)
			{
				switch (path[i])
				{
					case '.':	
						hasDots = true;
						break;

					case '/':
					case '[':
						return BindingPathComplexity.Complex;
				}
			}

			if (!hasDots)
				return BindingPathComplexity.SingleProperty;

			return BindingPathComplexity.PropertyChain;
		}

        #endregion

        /// <summary>
        /// The collection change that a vector change makes, its item read from the view (a removed item is gone from
        /// it, so its change carries none).
        /// </summary>
        public static NotifyCollectionChangedEventArgs ToNotifyCollectionChanged<T>(this IVectorChangedEventArgs args, System.Collections.Generic.IList<T> view)
        {
            int index = (int)args.Index;
            // The view must already reflect the change, since the item is read from it at this
            // index; any other change, Reset included, becomes a NotifyCollectionChanged Reset.
            switch (args.CollectionChange)
            {
                case CollectionChange.ItemInserted:
                    return new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, view[index], index);
                case CollectionChange.ItemRemoved:
                    return new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, null, index);
                case CollectionChange.ItemChanged:
                    return new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, view[index], null, index);
            }
            return new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
        }


        public static VectorChangedEventArgs AsVectorChanged(this NotifyCollectionChangedEventArgs args)
        {
            // Vector arguments carry a single index, so a change touching more than one item
            // becomes a Reset, as do Move and Reset actions.
            if (args.NewItems != null && args.NewItems.Count > 1 || args.OldItems != null && args.OldItems.Count > 1)
                return VectorChangedEventArgs.Reset;

            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    return new VectorChangedEventArgs(CollectionChange.ItemInserted, args.NewStartingIndex);
                case NotifyCollectionChangedAction.Remove:
                    return new VectorChangedEventArgs(CollectionChange.ItemRemoved, args.OldStartingIndex);
                case NotifyCollectionChangedAction.Replace:
                    // A replace reports the old starting index, the position of the item that was
                    // replaced.
                    return new VectorChangedEventArgs(CollectionChange.ItemChanged, args.OldStartingIndex);
            }

            return VectorChangedEventArgs.Reset;
        }
    }
}
