// In no part: the body of a resolved page (the area between its header and footer) and its columns, as 519's
// ResolvedPage lays them out and 519's PageColumn, 018's document and 519's page arrangers read them (Body[0],
// ColumnCount, a column's index and parent); and 519's and 015's names of PageAreaBase's bounds and temporary
// info (_SetBounds, InternalSetBounds, ResetTemporaryInfo), joined to 019's SetBounds and ClearTemporaryInfo.
namespace C1.FenleVel
{
    /// <summary>The body area of a resolved page: the columns content flows through, left to right.</summary>
    public class PageAreaBody : ChildPageArea
    {
        private const int FieldColumns = ChildTagBase + 1;

        private PageColumn[] _columns = new PageColumn[0];

        internal PageAreaBody()
        {
        }

        public PageAreaBody(PageArea parent)
            : base(parent)
        {
        }

        public override int ColumnCount
        {
            get { return _columns.Length; }
        }

        public override PageColumn this[int index]
        {
            get { return _columns[index]; }
        }

        /// <summary>The column's index in the body, or -1.</summary>
        public int IndexOfColumn(PageColumn column)
        {
            return System.Array.IndexOf(_columns, column);
        }

        /// <summary>Sets the columns the page's layout made (each a column of this body).</summary>
        internal void SetColumns(PageColumn[] columns)
        {
            _columns = columns ?? new PageColumn[0];
        }

        /// <summary>The body's and its columns' layout state goes.</summary>
        internal override void InternalClearTemporaryInfo()
        {
            base.InternalClearTemporaryInfo();
            foreach (PageColumn column in _columns)
                column.ClearTemporaryInfo();
        }

        internal override void NS_Serialize(NativeWriter writer)
        {
            base.NS_Serialize(writer);
            if (_columns.Length > 0)
                writer.WriteSerializableArrayField(FieldColumns, _columns);
        }

        internal override void NS_DeserializeProp(NativeReader reader)
        {
            if (reader.FormatVersion == FieldColumns)
                _columns = reader.ReadSerializableArray<PageColumn>();
            else
                base.NS_DeserializeProp(reader);
        }
    }

    /// <summary>519's names of an area's bounds, columns and temporary info.</summary>
    internal static class PageAreaNames
    {
        public static void _SetBounds(this PageAreaBase area, double x, double y, double width, double height)
        {
            area.SetBounds(x, y, width, height);
        }

        /// <summary>015's name (its columns laid out by PageAreaWithColumns).</summary>
        public static void InternalSetBounds(this PageAreaBase area, RectangleD bounds)
        {
            area.SetBounds(bounds.X, bounds.Y, bounds.Width, bounds.Height);
        }

        public static void _SetColumns(this PageAreaBody body, PageColumn[] columns)
        {
            body.SetColumns(columns);
        }

        public static void ResetTemporaryInfo(this PageAreaBase area)
        {
            area.ClearTemporaryInfo();
        }
    }
}
