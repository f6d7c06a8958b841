using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

namespace C1.Xaml
{
    /// <summary>
    /// PortableLibrary要素。
    /// </summary>
    /// <remarks>
    /// お手軽 AddRange() の方が先に現れたので、しばらくは List を継承して使います。
    /// </remarks>
#pragma warning disable CA1036
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Diagnostics.DebuggerDisplay("Count = {Count}")]
    internal class ArrayList : List<object>
#pragma warning restore CA1036
    {
        /// <summary>
        /// 指定した初期容量を使用して <see cref="ArrayList"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="capacity">
        /// 新しいリストが最初に格納できる順位の数。
        /// </param>
        public ArrayList(int capacity) : base(capacity)
        {
        }

        /// <summary>
        /// 空の <see cref="ArrayList"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        public ArrayList()
        {
        }

        /// <summary>
        /// Adds a specified item to the list.
        /// </summary>
        /// <param name="value">The item to be added.</param>
        /// <returns>The index of the item added to the list.</returns>
        public int Add(object value)
        {
            // This hides List<object>.Add, which returns void, so the index is returned the way
            // the non-generic IList.Add does. Calls through a List<object> reference still reach
            // the base method.
            base.Add(value);
            return base.Count - 1;
        }

        /// <summary>
        /// 要素が指定した型であるリストを、新しい配列にコピーします。
        /// </summary>
        /// <param name="type">
        /// 取得する新しい配列の要素の型。
        /// </param>
        /// <returns>
        /// 戻り値： 指定した型のすべての要素を含む新しい配列。
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// 例外： ArgumentNullException、<paramref name="type" /> の値が null です。
        /// </exception>
        public Array ToArray(Type type)
        {
            return ArrayList.ToArray(this, type);
        }

        /// <summary>
        /// 要素が指定した型の <see cref="System.Collections.IList"/> を、新しい配列にコピーします。
        /// </summary>
        /// <param name="list">
        /// コピーする <see cref="System.Collections.IList"/>。
        /// </param>
        /// <param name="type">
        /// 取得する新しい配列の要素の <see cref="System.Type"/>。
        /// </param>
        /// <returns>
        /// 戻り値： 指定した <see cref="System.Type"/> の要素を含む <see cref="System.Array"/>。
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// 例外： ArgumentNullException、<paramref name="list"/> の値が null です (<b>指定項目</b> は <b>Nothing</b> )。または、ArgumentNullException、<paramref name="type"/> の値が null です (<B>指定項目</B> は <b>Nothing</b> です）。
        /// </exception>
        public static Array ToArray(IList list, Type type)
        {
            if (list == null)
                throw new ArgumentNullException("list");
            if (type == null)
                throw new ArgumentNullException("type");

            // The array has the given element type. CopyTo throws if an element cannot be stored
            // in it; a null element can be stored only when the type is a reference type.
            // KanaConvertedCharSet relies on this to get char[][].
            Array arr = Array.CreateInstance(type, list.Count);
            list.CopyTo(arr, 0);
            return arr;
        }

        /// <summary>
        /// Gets a value indicating whether the list has a fixed size.
        /// </summary>
        public virtual bool IsFixedSize
        {
            get
            {
                // These three flags are constant. SyncRoot is a plain settable property that stays
                // null until set, and nothing here locks on it.
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the list is read-only.
        /// </summary>
        public virtual bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether access to the list is synchronized
        /// (thread-safe).
        /// </summary>
        public virtual bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the list.
        /// </summary>
        public object SyncRoot { get; set; }

        /// <summary>
        /// Adds the elements of the specified collection to the end of the list.
        /// </summary>
        /// <param name="matches">The collection whose elements should be added to the end of the list.</param>
        internal void AddRange(ICollection matches)
        {
            // The exception carries no parameter name.
            if (matches == null)
                throw new ArgumentNullException();
            foreach (object o in matches)
            {
                // Each element goes through Add, so the order follows the collection's enumeration
                // order.
                Add(o);
            }
        }
    }
}
