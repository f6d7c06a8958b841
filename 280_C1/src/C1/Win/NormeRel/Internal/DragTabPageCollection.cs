using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
#if (SMARTASSEMBLY16PLUS && !DEBUG)
    [SmartAssembly.Attributes.DoNotObfuscateType]
#else
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
    internal class DragTabPageCollection : CollectionBase
    {
        DragTabControl _owner;
        bool _moving;

        internal DragTabPageCollection(DragTabControl owner)
        {
            _owner = owner;
        }

        public DragTabPage this[int index]
        {
            get
            {
                return (DragTabPage)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        public int IndexOf(DragTabPage page)
        {
            return List.IndexOf(page);
        }

        public int Add(string text)
        {
            return Add(new DragTabPage(text));
        }

        public int Add(DragTabPage page)
        {
            return List.Add(page);
        }

        public void Insert(int index, DragTabPage page)
        {
            if (IndexOf(page) > -1)
            {
                throw new ArgumentException("page is already a member of the tab");
            }
            List.Insert(index, page);
        }

        public void Remove(DragTabPage page)
        {
            var index = _owner.SelectedIndex;
            List.Remove(page);
            index = Math.Min(index, Count - 1);
            for (int i = index; i > -1; i--)
            {
                if (this[i].TabVisible)
                {
                    _owner.SelectedIndex = i;
                    return;
                }
            }
            for (int i = Math.Max(index, 0); i < Count; i++)
            {
                if (this[i].TabVisible)
                {
                    _owner.SelectedIndex = i;
                    return;
                }
            }

        }
        public void Move(DragTabPage page, int index)
        {
            _moving = true;
            List.Remove(page);
            List.Insert(index, page);
            _moving = false;

            _owner.ItemsChanged();
        }

        public DragTabPage Find(object tag)
        {
            foreach (DragTabPage page in this)
            {
                if (object.Equals(tag, page.Tag))
                {
                    return page;
                }
            }
            return null;
        }

        protected override void OnClear()
        {
            base.OnClear();
            foreach (DragTabPage page in this)
            {
                _owner.Controls.Remove(page);
            }
            _owner.ItemsChanged();
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            if (!_moving)
            {
                var page = (DragTabPage)value;
                _owner.Controls.Add(page);
                _owner.ItemsChanged();
            }
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            if (!_moving)
            {
                _owner.ItemsChanged();

                var page = (DragTabPage)value;
                _owner.Controls.Remove(page);
                index = Math.Min(Count - 1, index);
                if (index > -1 && page == _owner.SelectedTab)
                {
                    _owner.SelectedIndex = index;
                }
            }
        }

        protected override void OnSet(int index, object oldValue, object newValue)
        {
            base.OnSet(index, oldValue, newValue);
            _owner.ItemsChanged();
        }
    }
}
