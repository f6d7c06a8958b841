using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Controls;
using SmartAssembly.Attributes;
using System.Windows;

#pragma warning disable 1591

namespace C1.WPF
{
    #region Nested type: TypedCollectionWrapperExtensions

    [DoNotObfuscateType]
    internal static class TypedCollectionWrapperExtensions
    {
        /// <summary>
        /// Casts each item to TItem lazily; a wrong item type throws only when that item is read.
        /// </summary>
        public static IEnumerable<TItem> GetTypedEnumerableWrapper<TItem>(this IEnumerable baseEnumerable)
        {
            return new TypedEnumerableWrapper<TItem>(baseEnumerable);
        }

        public static IEnumerable<UIElement> GetTypedUIElementCollectionWrapper(this UIElementCollection collection)
        {
            return new TypedEnumerableWrapper<UIElement>(collection);
        }
    }

    #endregion Nested type: TypedCollectionWrapperExtensions

    #region Nested type: TypedEnumerableWrapper

    /// <summary>
    ///   Wraps an <see cref = "IEnumerator" /> in an <see cref = "IEnumerableT" />, converting each value returned by the base enumerator's Current object.
    /// </summary>
    /// <typeparam name = "TItem">The type the wrapped enumerator returns in its Current object.</typeparam>
    [DoNotObfuscateType]
    internal class TypedEnumerableWrapper<TItem> : IEnumerable<TItem>
    {
        private readonly IEnumerable _baseEnumerable;

        /// <summary>
        ///   Initializes a new instance of the TypedEnumerableWrapper <see cref = "IEnumerableT" />.
        /// </summary>
        /// <param name = "baseEnumerable">The <see cref = "IEnumerator" /> that will be wrapped by the TypedEnumerableWrapper.</param>
        public TypedEnumerableWrapper(IEnumerable baseEnumerable)
        {
            // Checked here so misuse fails at construction, not on first enumeration.
            if (baseEnumerable == null)
                throw new ArgumentNullException("baseEnumerable");

            _baseEnumerable = baseEnumerable;
        }

        protected IEnumerable BaseEnumerable
        {
            get { return _baseEnumerable; }
        }

        #region IEnumerableT Members

        public IEnumerator<TItem> GetEnumerator()
        {
            return new TypedEnumeratorWrapper<TItem>(BaseEnumerable.GetEnumerator());
        }

        #endregion IEnumerableT Members

        #region IEnumerable Members

        /// <summary>
        /// The non-generic path hands back the base enumerator, so no casting happens there.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return BaseEnumerable.GetEnumerator();
        }

        #endregion IEnumerable Members
    }

    #endregion Nested type: TypedEnumerableWrapper

    #region Nested type: TypedEnumeratorWrapper

    /// <summary>
    ///   Wraps an <see cref = "IEnumerator" /> in an <see cref = "IEnumeratorT" />, converting each value returned by the base enumerator's Current object.
    /// </summary>
    /// <typeparam name = "TItem">The type the wrapped enumerator returns in its Current object.</typeparam>
    [DoNotObfuscateType]
    internal class TypedEnumeratorWrapper<TItem> : IEnumerator<TItem>
    {
        private readonly IEnumerator _baseEnumerator;

        /// <summary>
        ///   Initializes a new instance of the TypedEnumeratorWrapper <see cref = "IEnumeratorT" />.
        /// </summary>
        /// <param name = "baseEnumerator">The <see cref = "IEnumerator" /> that will be wrapped by the TypedEnumeratorWrapper.</param>
        public TypedEnumeratorWrapper(IEnumerator baseEnumerator)
        {
            if (baseEnumerator == null)
                throw new ArgumentNullException("baseEnumerator");

            _baseEnumerator = baseEnumerator;
        }

        #region IEnumeratorT Members

        public TItem Current
        {
            // An item that is not a TItem throws InvalidCastException here.
            get { return (TItem)_baseEnumerator.Current; }
        }

        public bool MoveNext()
        {
            return _baseEnumerator.MoveNext();
        }

        public void Reset()
        {
            _baseEnumerator.Reset();
        }

        #endregion IEnumeratorT Members

        #region IEnumerator Members

        object IEnumerator.Current
        {
            get { return _baseEnumerator.Current; }
        }

        #endregion IEnumerator Members

        #region IDisposable Members

        /// <summary>
        /// Disposes the base enumerator only when it is disposable; non-generic enumerators often
        /// are not.
        /// </summary>
        void IDisposable.Dispose()
        {
            var disposable = _baseEnumerator as IDisposable;
            if (disposable != null)
                disposable.Dispose();
        }

        #endregion IDisposable Members
    }

    #endregion Nested type: TypedEnumeratorWrapper
}
