/*
 * Builds the header layout of nested bands as a grid of RowColSpan cells, with one row per depth
 * level and one column per leaf. GetDimension runs first: it pushes each parent's visibility down,
 * marks leaves and finds the depth. SetTableValues then walks the tree depth-first, places each
 * field, and sets its RowSpan or ColSpan after its children are placed. Hidden fields still take
 * cells.
 */
using System.Collections.Generic;
using System;

namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// Lays out nested bands as a header table: one row per band depth and one column per leaf
	/// field. All layout state is static and kept per thread, so it is shared across instances
	/// on the same thread during a call.
	/// </summary>
	internal class BandProcessor
	{
		/// <summary>
		/// Number of leaf columns placed so far.
		/// </summary>
		[ThreadStatic]
		private static int shift = 0;
		[ThreadStatic]
		private static int height = 0;
		[ThreadStatic]
		private static int width = 0;
		/// <summary>
		/// Extra columns taken by hidden fields.
		/// </summary>
		[ThreadStatic]
		private static int inc = 0;
		/// <summary>
		/// Column where each visible field was written, so its span can be set after its children
		/// are placed.
		/// </summary>
		[ThreadStatic]
		private static Dictionary<C1BaseField, int> savedXPos = null;

		public struct RowColSpan
		{
			public C1BaseField Column;
			public int ColSpan;
			public int RowSpan;

			public RowColSpan(C1BaseField band, int colspan, int rowspan)
			{
				Column = band;
				ColSpan = colspan;
				RowSpan = rowspan;
			}
		}

		[ThreadStatic]
		private static RowColSpan[,] table = null;

		/// <summary>
		/// Appends to leaves, so leaves should start empty; width counts hidden leaves too.
		/// </summary>
		public RowColSpan[,] GenerateTable(C1BaseFieldCollection root, List<C1BaseField> leaves, bool parentVisibility)
		{
			// Must run before the leaf scan, which reads the IsLeaf values that GetDimension sets.
			height = GetDimension(root, parentVisibility);

			foreach (C1BaseField column in root.Traverse())
			{
				if (column.IsLeaf)
				{
					leaves.Add(column);
				}
			}

			width = leaves.Count;

			table = new RowColSpan[height, width];

			shift = 0;
			inc = 0;
			savedXPos = new Dictionary<C1BaseField, int>();

			SetTableValues(root, 0, 0);

			return table;
		}

		/// <summary>
		/// Returns the header rows a subtree needs: 1 for a visible field, 0 for a hidden one, and
		/// one more than its deepest child for a visible band.
		/// </summary>
		private int GetDimension(object root, bool parentVisibility)
		{
			int dimension = 0;
			C1BaseFieldCollection currentRoot = root as C1BaseFieldCollection;
			if (currentRoot != null)
			{
				for (int i = 0, n = currentRoot.Count; i < n; ++i)
				{
					currentRoot[i].ParentVisibility = parentVisibility;
					int currentDimension = GetDimension(currentRoot[i], currentRoot[i].ParentVisibility);
					dimension = Math.Max(dimension, currentDimension);
				}
			}
			else
			{
				C1Band currentColumn = root as C1Band;
				if (currentColumn != null)
				{
					for (int i = 0, n = currentColumn.Columns.Count; i < n; ++i)
					{
						C1BaseField currentSubColumn = currentColumn.Columns[i];
						currentSubColumn.ParentVisibility = parentVisibility;
						int currentDimension = GetDimension(currentSubColumn, currentSubColumn.ParentVisibility);
						dimension = Math.Max(dimension, currentDimension);
					}
					if (!currentColumn.ParentVisibility)
						return dimension;
					currentColumn.IsLeaf = (dimension == 0);
					++dimension;
				}
				else
				{
					C1BaseField column = (C1BaseField)root;
					column.IsLeaf = true;
					column.ParentVisibility = parentVisibility;
					if (column.ParentVisibility)
					{
						dimension = 1;
					}
				}
			}

			return dimension;
		}


		private void SetTableValues(object root, int y, int x)
		{
			C1BaseFieldCollection currentRoot = root as C1BaseFieldCollection;
			if (currentRoot != null)
			{
				for (int i = 0, n = currentRoot.Count; i < n; ++i)
				{
					SetTableValues(currentRoot[i] , y, x);
				}
				return;
			}

			C1BaseField column = (C1BaseField)root;
			int tempX = x + shift;
			if (column.ParentVisibility)
			{
				int index = tempX + inc;
				table[y, index].Column = column;
				savedXPos.Add(column, index);
			}

			C1Band currentColumn = column as C1Band;
			if (currentColumn != null)
			{
				for (int i = 0, n = currentColumn.Columns.Count; i < n; ++i)
				{
					SetTableValues(currentColumn.Columns[i], y + 1, x);
				}
			}

			// Trace for [A(f1, f2), f3] with height 2: f1 and f2 each find shift equal to their
			// start, so each gets RowSpan 1 and advances shift. A then sees shift 2, so it gets
			// ColSpan 2. f3 gets RowSpan 2.
			if (column.ParentVisibility)
			{
				if (shift - tempX == 0)
				{
					table[y, savedXPos[column]].RowSpan = height - y;
					++shift;
				}
				else
				{
					table[y, savedXPos[column]].ColSpan = shift - tempX;
				}
			}
			else if(!(column is C1Band) && height > 0)
			{
				C1Band band = C1Band.Helper.GetVisibleParent(column);
				bool isBandLeaf = ((band != null) ? band.IsLeaf : false);
				if (isBandLeaf)
				{
					++inc;
				}
				if (y >= height)
				{
					y = height - 1;
				}
				int index = x + shift + inc;
				table[y, index].Column = column;
				if (!isBandLeaf) 
				{
					// If the hidden field would take its band's header cell, the rows above are
					// first moved one column right.
					if (band != null && (savedXPos[band] == index))
					{
						ShiftTableElements(index, y);
					}
					++inc;
				}
			}
		}

		/// <summary>
		/// Moves rows 0 to untilY - 1 from column x to x + 1 and updates savedXPos to match.
		/// </summary>
		private void ShiftTableElements(int x, int untilY)
		{
			for (int i = 0; i < untilY; ++i)
			{
				table[i, x + 1] = table[i, x];

				table[i, x].Column = null;
				table[i, x].RowSpan = 0;
				table[i, x].ColSpan = 0;

				if (table[i, x + 1].Column != null)
				{
					savedXPos[table[i, x + 1].Column]++;
				}
			}
		}
	}
}
