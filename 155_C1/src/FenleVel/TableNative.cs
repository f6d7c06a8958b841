// In no part: a table's binary form (019's NativeWriter/NativeReader), written from what its callers need to lay
// it out again and from what the C1d form keeps of it (015's RenderTable: its rows, columns and cells): the
// stretch and sizing modes, each row and column that exists (its size, visibility, page break, sizing mode and
// style) and each cell (its place, spans, split rules, style and object, which the cell makes the table's child).
using C1.FenleVel.NativeSerialization;

namespace C1.FenleVel
{
    public partial class RenderTable
    {
        private const int FieldStretchColumns = 1001;
        private const int FieldStretchRows = 1002;
        private const int FieldRowSizingMode = 1003;
        private const int FieldColumnSizingMode = 1004;
        private const int FieldRows = 1005;
        private const int FieldCols = 1006;
        private const int FieldCells = 1007;

        internal override bool NS_WritesChildren
        {
            get { return false; }
        }

        internal override void NS_Serialize(NativeWriter writer)
        {
            base.NS_Serialize(writer);
            writer.WriteLongIfChanged(FieldStretchColumns, (long)_stretchColumns, 0L);
            writer.WriteLongIfChanged(FieldStretchRows, (long)_stretchRows, 0L);
            writer.WriteLongIfChanged(FieldRowSizingMode, (long)_rowSizingMode, 0L);
            writer.WriteLongIfChanged(FieldColumnSizingMode, (long)_columnSizingMode, 0L);
            WriteVectors(writer, FieldRows, Rows);
            WriteVectors(writer, FieldCols, Cols);
            if (Cells.Count > 0)
            {
                writer.WriteInt32(FieldCells);
                writer.WriteInt32(Cells.Count);
                foreach (TableCell cell in Cells)
                    cell.NS_Write(writer);
            }
        }

        private static void WriteVectors(NativeWriter writer, int fieldId, TableVectorCollection vectors)
        {
            var list = new System.Collections.Generic.List<TableVector>();
            foreach (TableVector v in vectors)
                list.Add(v);
            if (list.Count == 0)
                return;
            writer.WriteInt32(fieldId);
            writer.WriteInt32(list.Count);
            foreach (TableVector v in list)
            {
                writer.WriteInt32(v.Ordinal);
                writer.WriteString(v.SizeInt.ToString());
                writer.WriteBoolean(v.Visible);
                writer.WriteLongValue((long)v.PageBreakBehavior);
                writer.WriteLongValue((long)v.SizingMode);
                NS_WriteStyle(writer, v.Style);
            }
        }

        /// <summary>A style where it holds anything (a flag, then the style with its type).</summary>
        internal static void NS_WriteStyle(NativeWriter writer, Style style)
        {
            bool has = style != null && style.ShouldSerialize();
            writer.WriteBoolean(has);
            if (has)
                writer.WriteObjectValue((object)style, true, false);
        }

        private static int NS_ReadCount(NativeReader reader)
        {
            int count = reader.ReadInt32();
            if (count < 0)
                throw new System.IO.InvalidDataException("A negative count of a table's rows, columns or cells.");
            return count;
        }

        internal override void NS_DeserializeProp(NativeReader reader)
        {
            switch (reader.PropId)
            {
                case FieldStretchColumns: _stretchColumns = (StretchTableEnum)reader.ReadLongValue(); break;
                case FieldStretchRows: _stretchRows = (StretchTableEnum)reader.ReadLongValue(); break;
                case FieldRowSizingMode: _rowSizingMode = (TableSizingModeEnum)reader.ReadLongValue(); break;
                case FieldColumnSizingMode: _columnSizingMode = (TableSizingModeEnum)reader.ReadLongValue(); break;
                case FieldRows:
                case FieldCols:
                    bool rows = reader.PropId == FieldRows;
                    for (int i = NS_ReadCount(reader); i > 0; i--)
                    {
                        TableVector v = rows ? (TableVector)Rows[reader.ReadInt32()] : Cols[reader.ReadInt32()];
                        v.SizeInt = new Unit(reader.ReadString());
                        v.Visible = reader.ReadBoolean();
                        v.PageBreakBehavior = (PageBreakBehaviorEnum)reader.ReadLongValue();
                        v.SizingMode = (TableSizingModeEnum)reader.ReadLongValue();
                        if (reader.ReadBoolean())
                            reader.ReadStyle(v.Style);
                    }
                    break;
                case FieldCells:
                    for (int i = NS_ReadCount(reader); i > 0; i--)
                    {
                        int row = reader.ReadInt32();
                        int col = reader.ReadInt32();
                        Cells[row, col].NS_Read(reader);
                    }
                    break;
                default:
                    base.NS_DeserializeProp(reader);
                    break;
            }
        }
    }

    public partial class TableCell
    {
        /// <summary>The cell: its place (read by the table), spans, split rules, style and object.</summary>
        internal void NS_Write(NativeWriter writer)
        {
            writer.WriteInt32(_row);
            writer.WriteInt32(_col);
            writer.WriteInt32(_spanRows);
            writer.WriteInt32(_spanCols);
            writer.WriteLongValue((long)_vertSplitBehavior);
            writer.WriteLongValue((long)_horzSplitBehavior);
            RenderTable.NS_WriteStyle(writer, _style);
            writer.WriteObjectValue(_renderObject, true, true);
        }

        internal void NS_Read(NativeReader reader)
        {
            SpanRows = reader.ReadInt32();
            SpanCols = reader.ReadInt32();
            _vertSplitBehavior = (CellSplitBehaviorEnum)reader.ReadLongValue();
            _horzSplitBehavior = (CellSplitBehaviorEnum)reader.ReadLongValue();
            if (reader.ReadBoolean())
                reader.ReadStyle(Style);
            RenderObject = (RenderObject)reader.ReadObjectWithContext(null, null, null);
        }
    }
}
