using System;
using System.ComponentModel;
using C1.FenleVel.Serialization;
using C1.FenleVel.NativeSerialization;

namespace C1.FenleVel
{
    /// <summary>
    /// Base for a rectangular region of a page. Only Bounds is written by the native serializer.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [C1ClassSerializationAttribute(true)]
    public abstract class PageAreaBase : IC1NativeSerializable
    {
        [System.Xml.Serialization.XmlAttribute("Bounds")]
        protected internal RectangleD m_Bounds;

        /// <summary>
        /// Tag 1 identifies Bounds in the native stream. It must stay stable for existing files to
        /// load.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int BoundsTag = 1;
        const int

            b_Bounds = BoundsTag;

        public abstract C1Page Page
        {
            get;
        }

        internal virtual void NS_Serialize(NativeWriter _sContext)
        {
            // Empty bounds are not written, so reading such a stream leaves m_Bounds at its
            // default.
            _sContext.WriteRectangleDIfNotEmpty(b_Bounds, m_Bounds);
        }

        internal virtual void NS_Deserialize(NativeReader _sContext)
        {
            // Reads properties until the reader returns false. Each property is handled by
            // NS_DeserializeProp, and unrecognized ones are left unread by this class.
            while (_sContext.NextProp())
                NS_DeserializeProp(_sContext);
        }

        internal virtual void NS_DeserializeProp(NativeReader _sContext)
        {
            if (_sContext.FormatVersion == b_Bounds)
                m_Bounds = _sContext.ReadRectangleD();
        }


        internal virtual void InternalClearTemporaryInfo() { }

        internal virtual void ClearTemporaryInfo()
        {
            InternalClearTemporaryInfo();
        }

        internal void SetBounds(double x, double y, double width, double height)
        {
            m_Bounds = new RectangleD(x, y, width, height);
        }

        public C1PrintDocument Document
        {
            get { return Page.Document; }
        }

        public RectangleD Bounds
        {
            get { return m_Bounds; }
        }

        #region IC1NativeSerializable
        void IC1NativeSerializable.Serialize(NativeWriter _sContext)
        {
            NS_Serialize(_sContext);
        }

        void IC1NativeSerializable.Deserialize(NativeReader _sContext)
        {
            NS_Deserialize(_sContext);
        }
        #endregion IC1NativeSerializable
    }

#if !PRINT_CORE // the shorter copies: 519's PageArea.cs builds PageArea, ChildPageArea and PageColumn
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class PageArea : PageAreaBase
    {
        internal PageArea()
        { }

        public virtual int ColumnCount
        {
            // By default there are no columns. The indexer throws for every index, so callers must
            // check ColumnCount first.
            get { return 0; }
        }
        public virtual PageColumn this[int index]
        {
            get { throw new ArgumentException("index"); }
        }
    }

    /// <summary>
    /// An area nested in a parent area. Its page is found by walking the parent chain.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ChildPageArea : PageArea
    {
        [C1ParentReference]
        PageArea m_Parent;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int ParentTag = 1001;

        internal ChildPageArea()
        { }

        public ChildPageArea(PageArea parent)
        {
            m_Parent = parent;
        }

        internal override void NS_Serialize(NativeWriter _sContext)
        {
            base.NS_Serialize(_sContext);
        }

        internal override void NS_Deserialize(NativeReader _sContext)
        {
            // The parent is taken from the object that owns the enclosing stream, not from stored
            // data. This must happen before the properties are read.
            m_Parent = (PageArea)_sContext._Stream._Parent._Object;
            base.NS_Deserialize(_sContext);
        }

        public ResolvedPage ResolvedPage
        {
            get
            {
                // Walks up through ChildPageArea parents to the first ResolvedPage. Returns null
                // if the chain ends at any other kind of PageArea.
                ResolvedPage resPage = m_Parent as ResolvedPage;
                if (resPage != null)
                    return resPage;
                ChildPageArea childPage = m_Parent as ChildPageArea;
                if (childPage == null)
                    return null;
                return childPage.ResolvedPage;
            }
        }

        public override C1Page Page
        {
            // Throws NullReferenceException when no ResolvedPage is found up the chain.
            get { return this.ResolvedPage.Page; }
        }

        public PageArea Parent
        {
            get { return m_Parent; }
        }
    }

    /// <summary>
    /// A column of a PageAreaBody. The parent must be a PageAreaBody, or the Parent cast throws
    /// InvalidCastException.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PageColumn : ChildPageArea
    {
        internal PageColumn()
        { }

        public PageColumn(PageArea parent)
            : base(parent)
        {
        }

        public int Index
        {
            // Looked up in the parent on each call, so the result follows the column's current
            // position.
            get { return Parent.IndexOfColumn(this); }
        }

        public new PageAreaBody Parent
        {
            get { return (PageAreaBody)base.Parent; }
        }

        public bool IsLast
        {
            // With no columns, this indexes Parent[-1].
            get { return object.ReferenceEquals(Parent[Parent.ColumnCount - 1], this); }
        }

        public bool IsFirst
        {
            get { return object.ReferenceEquals(Parent[0], this); }
        }

        public PageColumn Next
        {
            get
            {
                int iColumn = Index;
                // For example, with 3 columns the column at index 2 has no Next and returns null.
                if (iColumn >= Parent.ColumnCount - 1)
                    return null;
                return Parent[iColumn + 1];
            }
        }

        public PageColumn Prev
        {
            get
            {
                int iColumn = Index;
                if (iColumn <= 0)
                    return null;
                return Parent[iColumn - 1];
            }
        }
    }
#endif
}
