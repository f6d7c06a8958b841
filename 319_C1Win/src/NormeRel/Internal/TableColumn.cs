using System;
using System.Xml;
using C1.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
    internal class TableColumn : TableItemBase
    {
        private Table _owner;

        public TableColumn(Table owner, XmlNode node)
            :base(node)
        {
            _owner = owner;
        }

        public TableColumn InsertColumn(bool before)
        {
            int columnIndex = ColumnIndex;
            TableColumn newColumn = CreateInXml(before) as TableColumn;

            newColumn.HAlignment = this.HAlignment;
            newColumn.VAlignment = this.VAlignment;

            bool after = !before;

            // Идем по колонкам ряда
            for (int rowIndex = 0; rowIndex < _owner.RowCount; )
            {
                // Если colSpan = 1, то добавляем ячейку в текущую строчку.
                // Если colSpan > 1, то если это ячейка начала (ReadCellType == Start)
                // или если -- это ячейка присоединения (ReadCellType == Attach) 
                //    и мы добавляем колонку внутрь объединенных колонок - 
                //    тогда расширяем количество колонок у объединенной ячейки,
                // иначе, если мы вставляем в начало элемент (before == true), и
                // текущая ячейка является присоединительной (ReadCellType == Attach),
                // тогда есть вариант - добавить ячейку присоединения перед
                // текущей ячейкой.
                // В любом случае, если мы вставили ячейку в текущую строчку, 
                // надо расширить ее rowSpan на количество строчек присоединений.
                TableCell cell = _owner[rowIndex, columnIndex];

                int colSpan = cell.ColSpan;
                int rowSpan = cell.RowSpan;
                
                // A cell that spans columns is widened and gets a dummy in every row it covers
                // when the new column falls inside it: always when inserting after, and when
                // inserting before only at a dummy position, which is inside the span and not at
                // its left edge.
                if (colSpan > 1 && (after || before && cell is DummyTableCell))
                {
                    cell.ColSpan += 1;
                    for (int index = rowIndex; index < rowIndex + rowSpan && index < _owner.RowCount; index++)
                    {
                        _owner.Row(index)
                            .Insert(before ? columnIndex : columnIndex + 1, new DummyTableCell(cell));
                    }
                }
                else if (cell.IsReal)
                {
                    TableCell newCell = cell.CreateInXml(before) as TableCell;

                    // The new cell takes the row span of its neighbour, so the rows below are
                    // covered and the loop skips them.
                    newCell.RowSpan = rowSpan;
                    newCell.HAlignment = cell.HAlignment;
                    newCell.VAlignment = cell.VAlignment;

                    _owner.Row(rowIndex)
                        .Insert(before ? columnIndex : columnIndex + 1, newCell);
                    for (int index = rowIndex + 1; index < rowIndex + rowSpan && index < _owner.RowCount; index++)
                    {
                        _owner.Row(index)
                            .Insert(before ? columnIndex : columnIndex + 1, new DummyTableCell(newCell));
                    }
                }
                else if (cell.IsNull)
                {
                    _owner.Row(rowIndex)
                        .Insert(before ? columnIndex : columnIndex + 1, new NullTableCell());
                }
                
                rowIndex += rowSpan;
            }

            return newColumn;
        }

        public void Delete()
        {
            int columnIndex = ColumnIndex;

            // Удаляем все ячейки этой колонки
            for (int rowIndex = 0; rowIndex < _owner.RowCount; )
            {
                // Здесь ищем ячейку той колонки, где располагается объединяемая
                // колонка до удаления содержимого оной.
                TableCell cell = _owner[rowIndex, columnIndex];
                int colSpan = cell.ColSpan;
                if (colSpan > 1)
                    cell.ColSpan -= 1;
                else if (cell.IsReal)
                    cell.RemoveFromXml();

                // For a real spanning cell, the dropped entry is the dummy just to its right,
                // which keeps the real cell in place; for a dummy, the entry itself is dropped.
                int colIndex = colSpan > 1 && !cell.IsDummy ? columnIndex + 1 : columnIndex;
                _owner.Row(rowIndex)
                    .Remove(colIndex);

                var rowSpan = cell.RowSpan;

                // Rows covered by the rowspan lose their entry at this column as well, since the
                // outer loop skips them.
                for (int index = rowIndex + 1; index < rowIndex + rowSpan && index < _owner.RowCount; index++)
                {
                    _owner.Row(index)
                        .Remove(columnIndex);

                }
                rowIndex += cell.RowSpan;
            }

            if( _node != null )
                RemoveFromXml();
        }

        public XmlNode Node { get { return _node; } }

        #region Атрибуты

        public int Span
        {
            get
            {
                if (_node != null)
                {
                    return Math.Max(_node.Attributes.ReadIntAttribute("span", 1), 1);
                }

                return 1;
            }
            set
            {
                if (_node != null)
                {
                    _node.SetAttribute("span", value > 1 ? value.ToString() : string.Empty);
                }
            }
        }

        #endregion

        protected override TableItemBase CreateNew()
        {
            return new TableColumn(_owner, CreateElement("col"));
        }

        /// <summary>
        /// Resolved by reference identity in the owner's column list; -1 when the column is not
        /// listed, such as after it was removed.
        /// </summary>
        private int ColumnIndex
        {
            get
            {
                for (int i = _owner.ColumnCount - 1; i >= 0; i--)
                {
                    if (_owner.Column(i) == this)
                        return i;
                }

                return -1;
            }
        }
    }
}
