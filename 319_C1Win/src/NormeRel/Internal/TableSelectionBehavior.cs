/*
 * Highlights the table cells covered by the browser selection by painting a filled box over each
 * cell, behind the content. A change enters through ProcessSimpleSelectionChanged, which hands a
 * single text range to ProcessContainerSelectionStart, or through ProcessCustomSelectionChanged
 * with a ready element list. Both refill selectedCellElements through ProcessCellSelection and
 * then call PixelizeData, which turns those elements into pixel rectangles in selectedCells and
 * repaints. RefreshSelection repeats only that last step. ClearSelectionData and Dispose release
 * the stored element references.
 */
using System.Collections.Generic;
using System.Drawing;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
	using System;
	using System.Drawing.Drawing2D;

	internal sealed class TableSelectionBehavior : RenderingBehaviorBase
	{
		/// <summary>
		/// Tags of a range's parent element that mean the selection spans several cells rather than
		/// lying inside one; the tag is compared in lower case.
		/// </summary>
		private static List<string> supportedTags = new List<string> {
			"table",
			"tbody",
			"tfoot",
			"thead",
			"tr"
		};

		public TableSelectionBehavior(C1WebBrowserBase browser)
		{
			this.cookie = 0;
			this.ZOrderFlag = HTML_PAINT_ZORDER.HTMLPAINT_ZORDER_REPLACE_BACKGROUND;
			this.PaintFlag = HTML_PAINTER.HTMLPAINTER_TRANSPARENT;
			this.selectedCells = new List<Rectangle>();
			this.selectedCellElements = new List<IHTMLElement>();
            this.browser = browser;
		}

		#region Private methods

		#region GetElementLocation()
		/// <summary>
		/// Sums offsetLeft and offsetTop up the offsetParent chain, stopping before body. For a
		/// cell at offset 5 inside a table at offset 20, the result X is 25. Intermediate elements
		/// are released, but the passed one is not.
		/// </summary>
		private Point GetElementLocation(IHTMLElement element)
		{
			int leftCord = 0, topCord = 0;
			IHTMLElement elem = element;
			while (elem != null && string.Compare(elem.tagName, "body", true) != 0)
			{
				leftCord += elem.offsetLeft;
				topCord += elem.offsetTop;
				IHTMLElement curr = elem;
				elem = elem.offsetParent;
				if (curr != element)
					Common.ReleaseComObject(curr);
			}
			return new Point(leftCord, topCord);
		}
		#endregion

		#region GetParentTable()
		/// <summary>
		/// Returns null when neither the element nor any ancestor is a table.
		/// </summary>
		private IHTMLTable GetParentTable(IHTMLElement element)
		{
			IHTMLElement parentElement = element;
			while (parentElement != null && !(parentElement is IHTMLTable))
			{
				IHTMLElement curr = parentElement;
				parentElement = parentElement.parentElement;
				if (curr != element)
					Common.ReleaseComObject(curr);
			}
			return parentElement as IHTMLTable;
		}
		#endregion

		#region GetParentCell()
		/// <summary>
		/// Walks up to the enclosing cell. If a caption is met first, the table's first cell is
		/// used instead, so a range end inside the caption maps to the top-left cell.
		/// </summary>
		private IHTMLTableCell GetParentCell(IHTMLElement element)
		{
			IHTMLElement parentElement = element;
			while (parentElement != null && !(parentElement is IHTMLTableCell))
			{
				if (isCaptionElement(parentElement))
				{
					IHTMLTable parentTable = parentElement.parentElement as IHTMLTable;
					if (parentElement != element)
						Common.ReleaseComObject(parentElement);
					parentElement = FindFirstChild(parentTable);
					Common.ReleaseComObject(parentTable);
					break;
				}
				else
				{
					IHTMLElement curr = parentElement;
					parentElement = parentElement.parentElement;
					if (curr != element)
						Common.ReleaseComObject(curr);
				}
			}
			return parentElement as IHTMLTableCell;
		}
		#endregion

		#region IsCaptionElement()
		private bool isCaptionElement(IHTMLElement element)
		{
			if (element == null)
				return false;
			return string.Equals(element.tagName, "caption", StringComparison.OrdinalIgnoreCase);
		}
		#endregion

		#region FindFirstChild()
		/// <summary>
		/// Only the first row is examined, and its first cell is returned; the result is null for a
		/// null table, a table without rows or an empty first row.
		/// </summary>
		private IHTMLElement FindFirstChild(IHTMLTable element)
		{
			IHTMLElement firstChild = null;
			if (element != null)
			{
				IHTMLElementCollection rows = element.rows;
				foreach (IHTMLTableRow row in rows)
				{
					IHTMLElementCollection cells = row.cells;
					foreach (IHTMLElement cell in cells)
					{
						firstChild = cell;
						break;
					}
					Common.ReleaseComObject(cells);
					break;
				}
				Common.ReleaseComObject(rows);
			}
			return firstChild;
		}
		#endregion

		#region ProcessContainerSelectionStart()
		/// <summary>
		/// Acts only when the range's parent is a structural table tag; otherwise the previous
		/// selection is cleared and nothing is highlighted.
		/// </summary>
		private void ProcessContainerSelectionStart(IHTMLTxtRange range)
		{
			IHTMLElement startElement = null;
			IHTMLElement endElement = null;
			IHTMLTableCell firstSelectedCell = null;
			IHTMLTableCell lastSelectedCell = null;

			//clear previous selection
			ClearSelectionData();

			//getting the element that contains the range
			IHTMLElement rangeParent = range.parentElement();

			if (rangeParent != null)
			{
				if (supportedTags.Contains(rangeParent.tagName.ToLowerInvariant()))
				{
					IMarkupServices markupServices = browser.Document as IMarkupServices;
					IMarkupPointer startPointer, endPointer;
					markupServices.CreateMarkupPointer(out startPointer);
					markupServices.CreateMarkupPointer(out endPointer);
					// The markup pointers mark both range ends, so the element in scope at each
					// end can be mapped to the first and last selected cells.
					markupServices.MovePointersToRange(range, startPointer, endPointer);
					startPointer.CurrentScope(out startElement);
					endPointer.CurrentScope(out endElement);
					Common.ReleaseComObject(startPointer);
					Common.ReleaseComObject(endPointer);
					firstSelectedCell = GetParentCell(startElement);
					lastSelectedCell = GetParentCell(endElement);
					if (startElement != firstSelectedCell)
						Common.ReleaseComObject(startElement);
					if (endElement != lastSelectedCell)
						Common.ReleaseComObject(endElement);

					//detect table coverage
					IHTMLTable table = GetParentTable(rangeParent);
					IHTMLElementCollection rows = table.rows;
					bool insideSelectedArea = false;
					bool selectionEnded = false;
					int cellCounter = 0;
					// Rows and cells are visited in document order. Every cell from the first
					// selected one through the last selected one, inclusive, is added, while
					// cellCounter counts all cells of the table.
					foreach (IHTMLTableRow row in rows)
					{
						IHTMLElementCollection cells = row.cells;
						Common.ReleaseComObject(row);
						cellCounter += cells.length;
						foreach (IHTMLTableCell cell in cells)
						{
							if (cell == firstSelectedCell)
								insideSelectedArea = true;

							if (insideSelectedArea && !selectionEnded)
								ProcessCellSelection(cell as IHTMLElement);

							if (cell == lastSelectedCell)
								selectionEnded = true;
							Common.ReleaseComObject(cell);
						}
					}

					// When every cell was added, the caption is highlighted too. Cells skipped for
					// lacking an id make the counts differ, and the caption is then left out.
					if (cellCounter == selectedCellElements.Count)
					{
						object caption = table.caption;
						if (caption != null)
						{
							IHTMLElement captionElement = caption as IHTMLElement;
							if (captionElement != null)
								ProcessCellSelection(captionElement);
							Common.ReleaseComObject(caption);
						}
					}
					Common.ReleaseComObject(rows);

					if (table != rangeParent)
						Common.ReleaseComObject(table);
				}
				Common.ReleaseComObject(rangeParent);
			}

			PixelizeData();
		}

		#region PixelizeData()
		/// <summary>
		/// Only cells and captions get rectangles. Invalidate runs before IsActive is set because
		/// the setter repaints only when its value flips, and a changed selection that stays
		/// non-empty still needs a repaint.
		/// </summary>
		private void PixelizeData()
		{
			selectedCells.Clear();
			foreach (IHTMLElement element in selectedCellElements)
			{
				if (element is IHTMLTableCell || isCaptionElement(element))
				{
                    Point pt = GetElementLocation(element);
                    selectedCells.Add(new Rectangle(pt.X, pt.Y, element.offsetWidth, element.offsetHeight));
				}
			}
			Invalidate();
			IsActive = selectedCells.Count > 0;
		}
		#endregion

		#region ClearSelectionData()
		private void ClearSelectionData()
		{
			foreach (IHTMLElement elem in selectedCellElements)
				Common.ReleaseComObject(elem);
			selectedCellElements.Clear();
		}
		#endregion

		#region ProcessCellSelection()
		/// <summary>
		/// Resolves the element again by its id and stores that result; an empty or null id, or a
		/// document without IHTMLDocument3, adds nothing.
		/// </summary>
		private void ProcessCellSelection(IHTMLElement cell)
		{
			IHTMLDocument3 document3 = browser.Document as IHTMLDocument3;
			if (document3 != null && !string.IsNullOrEmpty(cell.id))
			{
				IHTMLElement elem = document3.getElementById(cell.id);
				if (elem != null)
					selectedCellElements.Add(elem);
			}
		}
		#endregion

		#endregion

		#endregion

		#region Drawing method

		/// <summary>
		/// Each box is inset 2 pixels at the left and top and 1 pixel at the right and bottom. A
		/// 50x20 cell at (10,10) is filled from (12,12) with size 47x17.
		/// </summary>
		protected override void Draw(int leftBounds, int topBounds, int rightBounds, int bottomBounds, IntPtr hdc)
		{
			using (Graphics graphics = Graphics.FromHdc(hdc))
			{
				foreach (Rectangle rec in selectedCells)
					graphics.FillRectangle(Brushes.Black,
											leftBounds + rec.Left + 2,
											topBounds + rec.Top + 2,
											rec.Width - 3,
											rec.Height - 3);
			}
		}

		#endregion

		#region Public methods

		#region RefreshSelection()
		/// <summary>
		/// Rebuilds the rectangles from the stored elements without reading the selection again, so
		/// moved or resized cells are painted at their new positions.
		/// </summary>
		public void RefreshSelection()
		{
			PixelizeData();
		}
		#endregion

		#region ProcessCustomSelectionChanged()
		public void ProcessCustomSelectionChanged(List<IHTMLElement> selectedElements)
		{
			ClearSelectionData();

			foreach (IHTMLElement elem in selectedElements)
				ProcessCellSelection(elem);

			PixelizeData();
		}
		#endregion

		#region ProcessSimpleSelectionChanged()
		/// <summary>
		/// Only a selection with exactly one range is processed. If any object is missing or there
		/// are several ranges, the method returns early and the previous highlight stays as it was.
		/// The selection and the range collection are released in every case.
		/// </summary>
		public void ProcessSimpleSelectionChanged()
		{
			object selection = null;
			object ranges = null;
			try
			{
				selection = browser.Document.selection;
				if (selection == null)
					return;

				IHTMLSelectionObject2 sel2 = selection as IHTMLSelectionObject2;
				if (sel2 == null)
					return;

				ranges = sel2.createRangeCollection();
				if (ranges == null)
					return;

				IHTMLTxtRangeCollection txtRanges = ranges as IHTMLTxtRangeCollection;
				if (txtRanges == null)
					return;

				//default approach
				if (txtRanges.length == 1)
				{
					foreach (IHTMLTxtRange range in txtRanges)
					{
						ProcessContainerSelectionStart(range);
						Common.ReleaseComObject(range);
					}
				}
			}
			finally
			{
				if (selection != null)
					Common.ReleaseComObject(selection);
				if (ranges != null)
					Common.ReleaseComObject(ranges);
			}
		}
		#endregion

		#region Cookie
		public int Cookie
		{
			get { return cookie; }
			set { cookie = value; }
		}
		#endregion

        #region Dispose()
        /// <summary>
        /// Releases the stored cell references before the base drops its site references.
        /// </summary>
        public override void Dispose()
		{
			ClearSelectionData();
			base.Dispose();
		}
        #endregion

        #endregion

        #region Private stuff
        private int cookie;
        private C1WebBrowserBase browser;
        private List<Rectangle> selectedCells;
        private List<IHTMLElement> selectedCellElements;
        #endregion
    }
}
