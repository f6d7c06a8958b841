using System;
using System.Drawing;

using C1.FenleVelClient.Serialization;
using C1.FenleVelClient.Util;

namespace C1.FenleVelClient {
	/// <summary>
	/// Cell collection with position-based TableCells.
	/// </summary>
	[C1ClassSerialization(true)]
	internal partial class TableCellCollection : FastList, IC1SerializableObject {

		#region IC1SerializableObject
		
		void IC1SerializableObject.SetParent(object root) {
		}

		string IC1SerializableObject.Text {
			get { return null; }
			set { }
		}
		
		/// <summary>
		/// Deserialized cells do not pass through the constructor or span setters that maintain the
		/// bounds, so the bounds are recomputed once all cells are loaded.
		/// </summary>
		void IC1SerializableObject.AfterDeserialization(SerializerBase serializer) {
			CalcExternalBounds();
		}

		#endregion
		
		/// <summary>
		/// Empty collection, serialization only.
		/// </summary>
		internal TableCellCollection() {
		}
		
		/// <summary>
		/// Used internally for creation.
		/// </summary>
		/// <param name="owner">Collection owner.</param>
		internal TableCellCollection(RenderTable owner) {
			_owner = owner;
		}
		
		/// <summary>
		/// Highest column number.
		/// </summary>
		private int				_maxCol;

		/// <summary>
		/// Highest row number.
		/// </summary>
		private int				_maxRow;
		
		#region Public Members
		
		/// <summary>
		/// Copies the source collection into current.
		/// </summary>
		/// <param name="source">Source collection</param>
		/// <param name="assignFormat">Copy format of source cells into destination.</param>
		/// <param name="content">Copy content of source cells into destination.</param>
		/// <param name="assignStyle">Copy changed styles in cell. Types of cell styles are Style and SellaRex.</param>
		/// <param name="keepContentObjectsRefs">If same objects used in source cells then keep this references in new collection.<para/>For example: two cells content cells of table with same Area object (not RenderArea). Result isn't defined.</param>
		internal void Assign(TableCellCollection source, bool assignFormat, bool content, bool assignStyle, bool keepContentObjectsRefs) {
			// Each source cell gets a new cell owned by this collection, copied with the given
			// flags. The bounds are then taken from the source rather than recomputed.
			Clear();
			TableCell cell;
			foreach(TableCell srcCell in source) {
				cell = new TableCell(this, srcCell.Row, srcCell.Col);
				cell.Assign(srcCell, assignFormat, content, assignStyle, keepContentObjectsRefs);
				InnerList.Add(cell);
			}
			_maxCol = source._maxCol;
			_maxRow = source._maxRow;
		}

		internal void CalcExternalBounds() {
			// Bounds start at 0, so an empty collection reports a single row and column.
			_maxRow = 0;
			_maxCol = 0;
			foreach(TableCell cell in InnerList) {
				_maxCol = Math.Max(_maxCol, cell.LastCol);
				_maxRow = Math.Max(_maxRow, cell.LastRow);
			}
		}
		
		/// <summary>
		/// Adds or deletes a table cols or rows (one at a time).
		/// </summary>
		/// <param name="insertPositionCol">Insertion point for cols.</param>
		/// <param name="countCols">Number of cols to insert or delete.</param>
		/// <param name="insertPositionRow">Insertion point for rows.</param>
		/// <param name="countRows">Number of rows to insert or delete.</param>
		/// <remarks>Insertion row/col does not create a row.</remarks>
		internal void Insert(int insertPositionCol, int countCols, int insertPositionRow, int countRows) {
			// Cells that straddle the insertion point have their span extended. Cells that start
			// at or after it are shifted. Example: inserting 2 columns at 3 turns columns 2–4 into
			// 2–6 and moves a cell starting at 3 to 5.
			foreach(TableCell cell in InnerList) {
				if (cell.LastCol >= insertPositionCol) {
					if (cell.Col < insertPositionCol) cell.SpanColsInt += countCols;
                	else cell.ColInt += countCols;
					// A negative count deletes, but the bounds only grow here. Lowering them needs
					// CalcExternalBounds.
					_maxCol = Math.Max(_maxCol, cell.LastCol);
				}
				if (cell.LastRow >= insertPositionRow) {
					if (cell.Row < insertPositionRow) cell.SpanRowsInt += countRows;
					else cell.RowInt += countRows;
					_maxRow = Math.Max(_maxRow, cell.LastRow);
				}
			}
		}
		
		/// <summary>
		/// Number of cells in collection.
		/// </summary>
		internal int Count { get { return InnerList.Count; } }
		
		/// <summary>
		/// Direct access by index.
		/// </summary>
		internal TableCell this[int index] { get { return (TableCell)InnerList[index]; } }

		/// <summary>
		/// Highest column number.
		/// </summary>
		internal int MaxCol { get { return _maxCol; } set { _maxCol = value; } }

		/// <summary>
		/// Highest row number.
		/// </summary>
		internal int MaxRow { get { return _maxRow; } set { _maxRow = value; } }

		#endregion

		/// <summary>
		/// Lower-right cell position size.
		/// </summary>
		public Size GetSize() {
			bool[,] a;
			GetAllCoords(out a);
			// The returned size counts indices 0 through the maximum, so MaxCol 4 and MaxRow 2
			// give a size of 5 by 3.
			return new Size(_maxCol+1, _maxRow+1);
		}

		/// <summary>
		/// Copies data from other collection into this collection.
		/// </summary>
		/// <param name="cells">RenderCells collection to copy.</param>
		public void Assign(TableCellCollection cells) {
			Assign(cells, true, true, true, true);
		}
		
		/// <summary>
		/// Collection owner.
		/// </summary>
		public RenderTable Owner { get { return _owner; } }
		
		#region Default Property
		/// <summary>
		/// Returns cell at given row and column numbers; a cell not there yet is made (the print builders and
		/// the rows' and columns' indexers set what they get).
		/// </summary>
		public TableCell this[int row, int col] { get {
			int idx;
			// The Point is built as (column, row) to match how TableCell.CompareTo reads it.
			System.Drawing.Point p = new Point(col, row);
			if (FindObjectIndex(p, out idx)) return (TableCell)InnerList[idx];
			TableCell cell = new TableCell(this, row, col);
			Insert(idx, cell);
			_maxCol = Math.Max(_maxCol, col);
			_maxRow = Math.Max(_maxRow, row);
			return cell;
			} }
		#endregion
		
		[C1ParentReference]
		private RenderTable		_owner;
	}
}
