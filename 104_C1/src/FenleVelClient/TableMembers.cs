using System;
using System.Collections;
using System.Drawing;

namespace C1.FenleVelClient
{
	// Written from their callers (103's row and column collections, 104's table vectors, 109's RenderTable and
	// TableCell): the members of the table's cell, group and user group collections that the newer row and
	// column collections call when rows or columns are deleted and when their styles are looked up.

	/// <summary>Deletes a span from one axis of a range.</summary>
	internal static class MInt
	{
		/// <summary>
		/// Takes [index, index + count) out of the range's X axis and [colIndex, colIndex + colCount) out of its
		/// Y axis: the parts before the span stay, the parts after it move back. False when nothing is left.
		/// </summary>
		public static bool RectangleDelete(ref Rectangle r, int index, int count, int colIndex, int colCount)
		{
			int x = r.X, w = r.Width, y = r.Y, h = r.Height;
			bool keepX = DeleteSpan(ref x, ref w, index, count);
			bool keepY = DeleteSpan(ref y, ref h, colIndex, colCount);
			r = new Rectangle(x, y, w, h);
			return keepX && keepY;
		}

		internal static bool DeleteSpan(ref int start, ref int length, int delStart, int delCount)
		{
			if (delCount <= 0)
				return length > 0;
			int end = start + length, delEnd = delStart + delCount;
			int before = Math.Max(0, Math.Min(end, delStart) - start);
			int after = Math.Max(0, end - Math.Max(start, delEnd));
			if (start >= delEnd)
				start -= delCount;
			else if (start > delStart)
				start = delStart;
			length = before + after;
			return length > 0;
		}
	}

	internal partial class TableCellCollection
	{
		/// <summary>Recomputes the bounds and marks every position that a cell (with its spans) covers.</summary>
		internal void GetAllCoords(out bool[,] coords)
		{
			CalcExternalBounds();
			coords = new bool[_maxRow + 1, _maxCol + 1];
			foreach (TableCell cell in InnerList)
				for (int r = cell.Row; r <= cell.LastRow && r <= _maxRow; r++)
					for (int c = cell.Col; c <= cell.LastCol && c <= _maxCol; c++)
						coords[r, c] = true;
		}

		/// <summary>
		/// Deletes columns [col, col + colCount) and rows [row, row + rowCount): cells inside are removed, cells
		/// across the span shrink, later cells move back.
		/// </summary>
		internal void Delete(int col, int colCount, int row, int rowCount)
		{
			for (int i = InnerList.Count - 1; i >= 0; i--)
			{
				TableCell cell = (TableCell)InnerList[i];
				int c = cell.Col, sc = cell.SpanColsInt, r = cell.Row, sr = cell.SpanRowsInt;
				bool keepCol = MInt.DeleteSpan(ref c, ref sc, col, colCount);
				bool keepRow = MInt.DeleteSpan(ref r, ref sr, row, rowCount);
				if (!keepCol || !keepRow)
				{
					InnerList.RemoveAt(i);
					continue;
				}
				cell.ColInt = c;
				cell.SpanColsInt = sc;
				cell.RowInt = r;
				cell.SpanRowsInt = sr;
			}
			CalcExternalBounds();
		}
	}

	internal partial class UserCellGroupCollection
	{
		/// <summary>The right and bottom edges furthest out among the groups' ranges.</summary>
		internal Size GetRightBottomBounds()
		{
			int right = 0, bottom = 0;
			foreach (UserCellGroup group in InnerList)
				foreach (Rectangle range in group.Ranges)
				{
					right = Math.Max(right, range.Right);
					bottom = Math.Max(bottom, range.Bottom);
				}
			return new Size(right, bottom);
		}
	}

	internal partial class TableVectorGroupCollection
	{
		/// <summary>Deletes [position, position + count): groups inside go, groups across it shrink, later ones move back.</summary>
		internal void Delete(int position, int count)
		{
			for (int i = InnerList.Count - 1; i >= 0; i--)
			{
				TableVectorGroup group = (TableVectorGroup)InnerList[i];
				int start = group.Position, length = group.Count;
				if (!MInt.DeleteSpan(ref start, ref length, position, count))
				{
					InnerList.RemoveAt(i);
					continue;
				}
				group.StartNumberInt = start;
				group.CountInt = length;
			}
		}

		/// <summary>The first value that a group covering the row or column sets for the key, or null.</summary>
		internal object GetPropValueNoDefTable(int ordinal, int propKey, Scripting.IScriptContext context)
		{
			ArrayList groups = GetGroupsForPos(ordinal);
			if (groups == null)
				return null;
			foreach (TableVectorGroup group in groups)
			{
				object o = group.Style.GetValue(propKey);
				if (o != null)
					return o;
			}
			return null;
		}
	}
}
