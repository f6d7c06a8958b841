/*
 * Holds the child elements of one DxBasePanel and keeps each element's parent link and the panel's
 * dirty state in step with every insert, replace, remove and clear. Changes made through the base
 * Collection go through the four overridden hooks. These hooks set the parent to the panel when an
 * element enters, set it to null when it leaves, then call SetDirty. The dispose overloads of
 * Clear and RemoveAt raise a flag only for the length of the inner call, so the removal hooks also
 * dispose the elements they drop. The flag is exposed so a subclass can branch on it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace C1.Xaml.DxToolkit
{
    internal class DxElementCollection : Collection<DxElement>
    {
        DxBasePanel _panel;
        bool _disposingItems;
        internal DxElementCollection(DxBasePanel panel)
        {
            _panel = panel;
        }
        internal DxBasePanel Panel
        {
            get
            {
                return _panel;
            }
        }
        internal IList<DxElement> InnerList
        {
            get
            {
                return this.Items;
            }
        }
        internal bool DisposingItems
        {
            get
            {
                return _disposingItems;
            }
        }
        public void Clear(bool dispose)
        {
            if (!dispose)
                Clear();
            else
            {
                // The flag must be set before the inner call because the ClearItems override reads
                // it. The finally resets it even if an element's Dispose throws, so later plain
                // removals do not dispose.
                _disposingItems = true;
                try
                {
                    Clear();
                }
                finally
                {
                    _disposingItems = false;
                }
            }
        }
        public void RemoveAt(int index, bool dispose)
        {
            if (!dispose)
                RemoveAt(index);
            else
            {
                _disposingItems = true;
                try
                {
                    RemoveAt(index);
                }
                finally
                {
                    _disposingItems = false;
                }
            }
        }
        protected override void InsertItem(int index, DxElement element)
        {
            if (element == null)
                throw new ArgumentNullException("element");
            base.InsertItem(index, element);
            element.SetParent(_panel);
            _panel.SetDirty();
        }
        protected override void SetItem(int index, DxElement element)
        {
            if (element == null)
                throw new ArgumentNullException("element");
            // The replaced element only loses its parent; SetItem never checks the flag, so it is
            // not disposed even during a disposing call.
            base.Items[index].SetParent(null);
            base.SetItem(index, element);
            element.SetParent(_panel);
            _panel.SetDirty();
        }
        protected override void RemoveItem(int index)
        {
            DxElement element = base.Items[index];
            base.RemoveItem(index);
            element.SetParent(null);
            if (_disposingItems)
                element.Dispose();
            _panel.SetDirty();
        }
        protected override void ClearItems()
        {
            int count = base.Items.Count;
            if (count > 0)
            {
                // Elements are copied out first because base.ClearItems empties the list before
                // their parents are reset. An empty collection skips all of this and does not mark
                // the panel dirty.
                DxElement[] elementArray1 = new DxElement[count];
                base.Items.CopyTo(elementArray1, 0);
                base.ClearItems();
                for (int i = 0; i < count; i++)
                {
                    DxElement element = elementArray1[i];
                    element.SetParent(null);
                    if (_disposingItems)
                        element.Dispose();
                }
                _panel.SetDirty();
            }
        }
    }
}
