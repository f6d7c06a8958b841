using System.Collections;
using C1.Framework;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// The items of a C1ListBox: each value added gets its element (C1ListBox.CreateListElement) in the
    /// list panel at the same index, so the panel shows the items in order.
    /// Written from its caller (C1ListBox).
    /// </summary>
    internal class ListBoxItemCollection : CollectionBase
    {
        private readonly C1ListBox _owner;

        public ListBoxItemCollection(C1ListBox owner)
        {
            _owner = owner;
        }

        protected override void OnInsertComplete(int index, object value)
        {
            ElementList elements = _owner.GetElements();
            if (elements != null)
                elements.Insert(index, _owner.CreateListElement(value));
            _owner.Invalidate();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            ElementList elements = _owner.GetElements();
            if (elements != null && index < elements.Count)
                elements.RemoveAt(index);
            _owner.Invalidate();
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            ElementList elements = _owner.GetElements();
            if (elements != null && index < elements.Count)
                elements[index] = _owner.CreateListElement(newValue);
            _owner.Invalidate();
        }

        protected override void OnClearComplete()
        {
            ElementList elements = _owner.GetElements();
            if (elements != null)
                elements.Clear();
            _owner.Invalidate();
        }
    }
}
