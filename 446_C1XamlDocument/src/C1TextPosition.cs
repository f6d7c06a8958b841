using System;
using System.ComponentModel;
using Windows.Foundation;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Represents the base class for position inside a document.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    abstract public partial class BeldaTorTextPosition
	{
        /// <summary>
        /// Determines whether two specified instances of <see cref="BeldaTorTextPosition"/> are equal. 
        /// </summary>
        /// <param name="left">The first object to compare.</param>
        /// <param name="right">The second object to compare.</param>
        /// <returns>True if <c>left</c> and <c>right</c> are the same instance or both are a null reference; otherwise, false.</returns>
        /// <remarks>Calls the <see cref="Equals"/> method.</remarks>
        public static bool operator == (BeldaTorTextPosition left, BeldaTorTextPosition right)
        {
            // The casts to object prevent this operator from calling itself. A null on the left
            // compares equal only to another null.
            if ((object)left != null)
                return left.Equals (right);
            return (object)right == null;
        }

        /// <summary>
        /// Determines whether two specified instances of <see cref="BeldaTorTextPosition"/> are not equal. 
        /// </summary>
        /// <param name="left">The first object to compare.</param>
        /// <param name="right">The second object to compare.</param>
        /// <returns>True if <c>left</c> and <c>right</c> are not the same instance or the test for equality of any corresponding members is false; otherwise, true.</returns>
        /// <remarks>Calls the <see cref="Equals"/> method.</remarks>
        public static bool operator != (BeldaTorTextPosition left, BeldaTorTextPosition right)
        {
            if ((object)left != null)
                return !left.Equals (right);
            return (object)right != null;
        }

        #region overrides

        /// <inheritdoc />
        public override bool Equals (object obj)
        {
            return base.Equals (obj);
        }

        /// <inheritdoc />
        public override int GetHashCode ()
        {
            return base.GetHashCode ();
        }
        #endregion overrides

        /// <summary>
        /// Returns the view position of the document.
        /// </summary>
        /// <returns>The <see cref="Rect"/> object.</returns>
        public abstract Rect GetVisualPosition();
    }

    class C1TextFragmentTextPosition : BeldaTorTextPosition
    {
        RenderTextFragment _fragment;
        int _index;
        Rect _visualPosition;

        public C1TextFragmentTextPosition(RenderTextFragment fragment, int index, Rect visualPosition)
        {
            _fragment = fragment;
            _index = index;
            _visualPosition = visualPosition;
        }

        public override bool Equals(object obj)
        {
            C1TextFragmentTextPosition pos = obj as C1TextFragmentTextPosition;
            if (pos == null) return false;
            // Two positions are equal when they have the same fragment instance and the same
            // index; the visual rectangle is not compared.
            return _fragment == pos._fragment
                ? _index == pos._index : false;
        }

        public override int GetHashCode()
        {
            // Matches Equals by hashing only the fragment and the index.
            return _fragment.GetHashCode() ^ _index;
        }

        public RenderTextFragment Fragment
        {
            get { return _fragment; } 
        }

        public int Index
        {
            get { return _index; } 
        }

        /// <summary>
        /// The stored rectangle is relative to the fragment's children, so the fragment's page
        /// bounds and child offset are added to place it on the page.
        /// </summary>
        public override Rect GetVisualPosition()
        {
            Rect fragmentPageBounds = _fragment.GetPageBounds();
            Point offs = _fragment.GetTopLeftChildrenOffset();
            return new Rect(
                fragmentPageBounds.X + offs.X + _visualPosition.X,
                fragmentPageBounds.Y + offs.Y + _visualPosition.Y,
                _visualPosition.Width,
                _visualPosition.Height);
        }
    }
}
