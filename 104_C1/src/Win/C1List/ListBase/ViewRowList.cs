/*
 * ViewRow holds one row's display state: tag, visibility, selection, size, location and ordinal,
 * and can copy itself through Clone. ViewRowList is a typed list of these rows built on
 * CollectionBase. Its copy constructor builds an independent list by cloning each row through the
 * virtual Clone, so a subclass that overrides Clone gets copies of its own type.
 */
namespace C1.Win.C1List.ListBase
{
    using System;
    using System.Collections;
    using System.Drawing;

    internal class ViewRow
    {
        internal ViewRow()
        {
            
        }

        /// <summary>
        /// Copies tag, visibility, selection and size only, so Location stays (0,0) and Ordinal
        /// stays -1. Tag is copied by reference, while size is copied by value because Size is a
        /// struct.
        /// </summary>
        internal ViewRow(ViewRow other)
        {
            m_tag = other.m_tag;
            m_visible = other.m_visible;
            m_selected = other.m_selected;
            m_size = other.m_size;
        }

        internal virtual ViewRow Clone()
        {
            return new ViewRow(this);
        }
        
        internal object Tag
        {
            get
            {
                return m_tag;
            }
            set
            {
                m_tag = value;
            }
        }

        internal bool Visible
        {
            get
            {
                return m_visible;
            }
            set
            {
                m_visible = value;
            }
        }

        internal bool Selected
        {
            get
            {
                return m_selected;
            }
            set
            {
                m_selected = value;
            }
        }


        internal int Height
        {
            get
            {
                return m_size.Height;
            }
            set
            {
                m_size.Height = value;
            }
        }

        internal int Width
        {
            get
            {
                return m_size.Width;
            }
            set
            {
                m_size.Width = value;
            }
        }

        internal int Left
        {
            get
            {
                return m_location.X;
            }
            set
            {
                m_location.X = value;
            }
        }

        internal int Top
        {
            get
            {
                return m_location.Y;
            }
            set
            {
                m_location.Y = value;
            }
        }

        internal int Ordinal
        {
            get
            {
                return m_ordinal;
            }
            set
            {
                m_ordinal = value;
            }
        }

        private object m_tag;
        private bool m_visible = true;
        private bool m_selected;
        /// <summary>
        /// Width and height start at -1 until set.
        /// </summary>
        private Size m_size = new Size(-1, -1);
        private Point m_location = new Point(0, 0);
        /// <summary>
        /// -1 until set.
        /// </summary>
        private int m_ordinal = -1;
    }

    internal class ViewRowList : CollectionBase
    {
        internal ViewRowList()
        {

        }
        /// <summary>
        /// Rows are cloned, so changes to a row in one list don't show in the other, apart from
        /// shared Tag objects.
        /// </summary>
        internal ViewRowList(ViewRowList other)
        {
            for (int i = 0; i < other.Count; i++)
            {
                this.Add(other[i].Clone());
            }
        }

        internal ViewRow this[int index]
        {
            get
            {
                return (ViewRow)this.InnerList[index];
            }
            // Writes to InnerList directly, so CollectionBase's OnSet and OnValidate hooks are not
            // called, as with Add and Insert below.
            set
            {
                this.InnerList[index] = value;
            }
        }

        internal int Add(ViewRow vr)
        {
            return this.InnerList.Add(vr);
        }

        internal void Insert(int index, ViewRow vr)
        {
            this.InnerList.Insert(index, vr);
        }
    
        internal int IndexOf(ViewRow vr)
        {
            return this.InnerList.IndexOf(vr);
        }

    }
}
