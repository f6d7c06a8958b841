/*
 * One grid row for Table: the tr node plus its grid entries, real cells and placeholders, in
 * column order. CreateNewRow builds the neighbouring tr and a matching entry list so the grid
 * stays rectangular across spans.
 */
using System.Collections.Generic;
using System.Xml;
using C1.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
    internal class TableRow : TableItemBase
    {
		private List<TableCell> _cells;

		public TableRow(XmlNode node)
			: base(node)
		{
			_cells = new List<TableCell>();
		}

        /// <summary>
        /// Name of the element holding the tr, such as table or tbody; Table.AddRows uses it to
        /// choose a template row.
        /// </summary>
        public string ParentName
        {
            get { return _node.ParentNode.Name; }
        }

		public int Count
		{
			get { return _cells.Count; }
		}

		public TableCell this[int columnIndex]
		{
			get
			{
				return _cells[columnIndex];
			}
		}

		public void Add(TableCell cell)
		{
			_cells.Add(cell);
		}

		public void Insert(int index, TableCell cell)
		{
			// An index past the end appends instead of throwing.
			_cells.Insert(_cells.Count >= index ? index : _cells.Count,  cell);
		}

		public void Remove(int columnIndex)
		{
			_cells.RemoveAt(columnIndex);
		}

        #region New overridings

        public TableRow CreateNewRow(bool before)
        {
            // The new tr is created beside this one and takes its alignment.
            TableRow newRow = CreateInXml(before) as TableRow;

            newRow.HAlignment = this.HAlignment;
            newRow.VAlignment = this.VAlignment;

            bool after = !before;

            // Переносим все ячейки так, чтобы сделать их внутренние структуры правильными.
            // Для первой ячейки создаем новый TableItemBase, для rowSpan > 1,
            // сделаем соответствующее добавление таким образом, чтобы получить 
            // тождественные внутренние структуры таблицы.
            // Элементы DummyTableCell и NullTableCell - создаем им аналоги.
            for (int index = 0; index < _cells.Count; )
            {
                // Entries are visited one cell at a time, stepping by ColSpan, which a placeholder
                // reads from its owner.
                TableCell cell = this[index];
                int colSpan = cell.ColSpan;

                // A vertical span continues into the new row when adding after, or when adding
                // before a row the span already covers; the span grows by one and the new row gets
                // colSpan placeholders. Adding before the first row of a span gives the new row a
                // cell of its own instead.
                if (cell.RowSpan > 1 && (after || before && cell is DummyTableCell))
                {
                    cell.RowSpan += 1;
                    // Добавляем ячейки присоединений.
                    for (int i = 0; i < colSpan; i++)
                    {
                        newRow._cells.Add(new DummyTableCell(cell));
                    }
                }
                else if (cell.IsReal)
                {
                    // A real cell gets a fresh td with the same colspan and alignment, followed by
                    // colSpan - 1 placeholders; for example, colspan 3 yields one cell and two
                    // placeholders.
                    TableCell newCell = newRow.CreateNewCell();
                    newCell.ColSpan = colSpan;

                    newCell.HAlignment = cell.HAlignment;
                    newCell.VAlignment = cell.VAlignment;

                    newRow._cells.Add(newCell);

                    // Добавляем ячейки присоединений.
                    for (int i = 1; i < colSpan; i++)
                    {
                        newRow._cells.Add(new DummyTableCell(newCell));
                    }
                }
                else if (cell.IsNull)
                {
                    // A padding entry is copied as padding.
                    newRow._cells.Add(new NullTableCell());
                }

                index += colSpan;
            }

            return newRow;
        }

        public TableCell CreateNewCell()
        {
            XmlNode td = CreateElement("td");
            XmlNode paragraph = CreateElement("p");
            paragraph.AppendChild(paragraph.OwnerDocument.CreateTextNode(char.ConvertFromUtf32(160)));
            td.AppendChild(paragraph);

            // The td becomes the last child of this row's tr.
            XmlNode result = _node.AppendChild(td);
            return new TableCell(result);
        }

        #endregion

        protected override TableItemBase CreateNew()
        {
            return new TableRow(CreateElement("tr"));
        }
    }
}
