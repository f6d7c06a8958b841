// In no part: the binary form of a generated document's pages and fragments, written from their callers: 019's
// C1PrintDocument.NS_Serialize writes its pages as a list (FastListSerializer, each page with its type) and then
// hands itself to 019's PrintDocumentSerializer, which writes each page's fragments with their types and reads them
// back onto their page (fragment.Page: the page of the fragment's PageIndex in its object's document) and onto
// their objects. A page keeps its place, number, settings and resolved page (its areas); a
// fragment its object (a reference to one written with the body or the layouts before the pages, else the copy
// itself), bounds, offsets, page, area (its place in the page's resolved page) and children; a table's fragment
// its rows and columns.
using C1.FenleVel.NativeSerialization;

namespace C1.FenleVel
{
    public partial class C1Page : IC1NativeSerializable
    {
        private const int FieldX = 1;
        private const int FieldY = 2;
        private const int FieldPageNo = 3;
        private const int FieldPageCount = 4;
        private const int FieldPageSettings = 5;
        private const int FieldResolvedPage = 6;

        void IC1NativeSerializable.Serialize(NativeWriter writer)
        {
            writer.WriteInt32IfChanged(FieldX, _x, 0);
            writer.WriteInt32IfChanged(FieldY, _y, 0);
            writer.WriteInt32Field(FieldPageNo, _pageNo);
            writer.WriteInt32Field(FieldPageCount, _pageCount);
            writer.WriteObjectValueField(FieldPageSettings, _pageSettings, false, false);
            // the page's areas (header, footer, body and its columns), which the fragments lie in
            writer.WriteObjectValueIfPresent(FieldResolvedPage, _resolvedPage, false, false);
        }

        void IC1NativeSerializable.Deserialize(NativeReader reader)
        {
            while (reader.NextProp())
            {
                switch (reader.PropId)
                {
                    case FieldX: _x = reader.ReadInt32(); break;
                    case FieldY: _y = reader.ReadInt32(); break;
                    case FieldPageNo: _pageNo = reader.ReadInt32(); break;
                    case FieldPageCount: _pageCount = reader.ReadInt32(); break;
                    case FieldPageSettings: reader.ReadObjectWithContext(_pageSettings, null, typeof(C1PageSettings)); break;
                    case FieldResolvedPage: _resolvedPage = (ResolvedPage)reader.ReadObjectWithContext(null, null, typeof(ResolvedPage)); break;
                    default: throw new System.IO.InvalidDataException("Unknown field " + reader.PropId + " of a page.");
                }
            }
        }
    }

    public abstract partial class RenderFragment : IC1NativeSerializable
    {
        private const int FieldRenderObject = 1;
        private const int FieldBounds = 2;
        private const int FieldBorderOffsets = 3;
        private const int FieldContentOffsets = 4;
        private const int FieldPageIndex = 5;
        private const int FieldChildren = 6;
        private const int FieldPageArea = 7;

        void IC1NativeSerializable.Serialize(NativeWriter writer)
        {
            NS_Serialize(writer);
        }

        void IC1NativeSerializable.Deserialize(NativeReader reader)
        {
            while (reader.NextProp())
                NS_DeserializeProp(reader);
        }

        internal virtual void NS_Serialize(NativeWriter writer)
        {
            // the object: a reference to one written with the body or the layouts, else (a copy the layout made for
            // a page, such as a page header's) the object itself
            writer.WriteObjectFlagsIfPresent(FieldRenderObject, _renderObject, true, false);
            writer.WriteRectangleDField(FieldBounds, _bounds);
            writer.WriteOffsetsDField(FieldBorderOffsets, _borderOffsets);
            writer.WriteOffsetsDField(FieldContentOffsets, _contentOffsets);
            writer.WriteInt32IfChanged(FieldPageIndex, _pageIndex, -1);
            // the area of the page the fragment lies in (its bounds clip the fragment when the page draws), by its
            // place in the page's resolved page, which the page keeps
            int area, column;
            if (NS_FindPageArea(out area, out column))
            {
                writer.WriteInt32(FieldPageArea);
                writer.WriteInt32(area);
                writer.WriteInt32(column);
            }
            if (HasChildren)
            {
                writer.WriteInt32(FieldChildren);
                writer.WriteInt32(_children.Count);
                foreach (RenderFragment child in _children)
                    writer.WriteObjectValue(child, true, false);
            }
        }

        internal virtual void NS_DeserializeProp(NativeReader reader)
        {
            switch (reader.PropId)
            {
                case FieldRenderObject:
                    _renderObject = (RenderObject)reader.ReadObjectWithContext(null, null, null);
                    break;
                case FieldBounds:
                    _bounds = reader.ReadRectangleD();
                    break;
                case FieldBorderOffsets:
                    _borderOffsets = reader.ReadOffsetsD();
                    break;
                case FieldContentOffsets:
                    _contentOffsets = reader.ReadOffsetsD();
                    break;
                case FieldPageIndex:
                    _pageIndex = reader.ReadInt32();
                    break;
                case FieldPageArea:
                    int area = reader.ReadInt32();
                    int column = reader.ReadInt32();
                    C1Page page = Page;
                    _pageArea = page != null && page.ResolvedPage != null ? NS_PageArea(page.ResolvedPage, area, column) : null;
                    break;
                case FieldChildren:
                    int count = reader.ReadInt32();
                    if (count < 0)
                        throw new System.IO.InvalidDataException("A negative count of a fragment's children.");
                    for (int i = 0; i < count; i++)
                        AddChild((RenderFragment)reader.ReadObjectWithContext(null, null, null));
                    break;
                default:
                    throw new System.IO.InvalidDataException("Unknown field " + reader.PropId + " of a fragment.");
            }
        }
    }

    public abstract partial class RenderFragment
    {
        private const int AreaPage = 0;
        private const int AreaHeader = 1;
        private const int AreaFooter = 2;
        private const int AreaBody = 3;
        private const int AreaColumn = 4;

        /// <summary>Where the fragment's own area stands in its page's resolved page (a body column by its index).</summary>
        private bool NS_FindPageArea(out int area, out int column)
        {
            area = -1;
            column = -1;
            C1Page page = Page;
            ResolvedPage resolved = page != null ? page.ResolvedPage : null;
            if (_pageArea == null || resolved == null)
                return false;
            if (_pageArea == resolved)
                area = AreaPage;
            else if (_pageArea == resolved.Header)
                area = AreaHeader;
            else if (_pageArea == resolved.Footer)
                area = AreaFooter;
            else if (_pageArea == resolved.Body)
                area = AreaBody;
            else if (resolved.Body != null && _pageArea is PageColumn && (column = resolved.Body.IndexOfColumn((PageColumn)_pageArea)) >= 0)
                area = AreaColumn;
            return area >= 0;
        }

        private static PageAreaBase NS_PageArea(ResolvedPage resolved, int area, int column)
        {
            switch (area)
            {
                case AreaPage: return resolved;
                case AreaHeader: return resolved.Header;
                case AreaFooter: return resolved.Footer;
                case AreaBody: return resolved.Body;
                case AreaColumn: return resolved.Body != null && column < resolved.Body.ColumnCount ? resolved.Body[column] : null;
                default: throw new System.IO.InvalidDataException("Unknown page area " + area + " of a fragment.");
            }
        }
    }

    public partial class RenderTableFragment
    {
        private const int FieldRowsOrdinals = 101;
        private const int FieldColsOrdinals = 102;
        private const int FieldRowsSizes = 103;
        private const int FieldColsSizes = 104;

        internal override void NS_Serialize(NativeWriter writer)
        {
            base.NS_Serialize(writer);
            writer.WriteInt32ArrayField(FieldRowsOrdinals, _rowsOrdinals);
            writer.WriteInt32ArrayField(FieldColsOrdinals, _colsOrdinals);
            writer.WriteDoubleArrayField(FieldRowsSizes, _rowsSizes);
            writer.WriteDoubleArrayField(FieldColsSizes, _colsSizes);
        }

        internal override void NS_DeserializeProp(NativeReader reader)
        {
            switch (reader.PropId)
            {
                case FieldRowsOrdinals: RowsOrdinals = reader.ReadInt32Array(); break;
                case FieldColsOrdinals: ColsOrdinals = reader.ReadInt32Array(); break;
                case FieldRowsSizes: _rowsSizes = reader.ReadDoubleArray(); break;
                case FieldColsSizes: _colsSizes = reader.ReadDoubleArray(); break;
                default: base.NS_DeserializeProp(reader); break;
            }
        }
    }
}
