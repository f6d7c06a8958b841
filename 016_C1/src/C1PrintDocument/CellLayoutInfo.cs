/*
 * Holds layout data for one table cell: the cell, a draw element, a width and a height, each set
 * on its own with no checks tying them together.
 */
using System.ComponentModel.Design;

using C1.C1PrintDocument.Internal;
using C1.C1PrintDocument.DocEngine.Src;

namespace C1.C1PrintDocument
{
	internal class CellLayoutInfo
	{
		private C1.C1PrintDocument.DocEngine.Src.Drawel drawElement = null;
		private TableCell cell = null;
		/// <summary>
		/// Both sizes stay at zero until set.
		/// </summary>
		private double width = 0;
		private double height = 0;

		public CellLayoutInfo()
		{
		}

		public C1.C1PrintDocument.DocEngine.Src.Drawel DrawElement
		{
			get { return drawElement; }
			set { drawElement = value; }
		}

		public TableCell Cell
		{
			get { return cell; }
			set { cell = value; }
		}

		public double Width
		{
			get { return width; }
			set { width = value; }
		}

		public double Height
		{
			get { return height; }
			set { height = value; }
		}
	}
}
