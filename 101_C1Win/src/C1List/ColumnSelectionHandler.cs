/*
 * Turns a click on a column into changes to the shared SelectedColumnCollection by the usual
 * modifier rules: Shift selects from an anchor column to the clicked one, Control adds the column,
 * and a plain click makes that column the only selection. The anchor is stored as a data column
 * rather than an index, so each time a range is built it is looked up again in the view's current
 * column order.
 */
using System;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using C1.Win.C1List;
using C1.Win.C1List.Functions;
using C1.Win.C1List.ListBase;
using C1.Win.C1List.Design;

namespace C1.Win.C1List
{
	internal class ColumnSelectionHandler
	{
		private C1.Win.C1List.ListBase.View			m_owner;
		private C1DataColumn						m_startsel = null;
		private SelectedColumnCollection			m_selCols = null;

		internal ColumnSelectionHandler(C1.Win.C1List.ListBase.View v, SelectedColumnCollection sc)
		{
			m_owner = v;
			m_selCols = sc;
		}

		internal void handleSelection(int col)
		{
			Keys keys = Control.ModifierKeys;
			if( (keys & Keys.Shift) != 0)
				_selectColRange(col);
			else if( (keys & Keys.Control) != 0)
			{
				if(m_owner.m_columns[col].m_dataCol.m_selected == false)
					_selectCol(col);
			}
			else
			{
				_deSelectCols();
				_selectCol(col);
			}
		}

		/// <summary>
		/// Example: anchor at display index 2 and a Shift-click on 5 select columns 2 through 5. If
		/// the anchor is no longer in the view, add stays 0 and the range starts at the first
		/// column.
		/// </summary>
		internal void _selectColRange(int col)
		{
			if(m_startsel == null)
			{
				C1DisplayColumn dc = m_owner.m_columns[col];
				m_startsel = dc.m_dataCol;
				dc.m_dataCol.m_selected = true;
				m_selCols.Add(dc.m_dataCol);
				m_owner.invalidateColumn(col);
			}
			else
			{
				int add = 0;
				int j;
				for(j = 0; j < m_owner.m_columns.Count; j++)
				{
					if((m_startsel == m_owner.m_columns[j].m_dataCol))
					{
						add = j;
						break;
					}
				}
				m_selCols.Clear();
				int min = Math.Min(col, add);
				int max = Math.Max(col, add);
				for(int i = min; i <= max; ++i)
					m_selCols.Add(m_owner.m_columns[i].m_dataCol);
			}
		}

		
		internal void _selectCol(int col)
		{
			if(m_selCols.Count > 0)
			{
				C1DisplayColumn dc = m_owner.m_columns[col];
				if(m_selCols.IndexOf(dc.m_dataCol) == -1)
					m_selCols.Add(dc.m_dataCol);
			}	    
			else 
			{
				C1DisplayColumn dc = m_owner.m_columns[col];
				m_startsel = dc.m_dataCol;
				m_selCols.Add(dc.m_dataCol);
			}
		}

		internal void _deSelectCols()
		{
			m_startsel = null;
			m_selCols.Clear();
		}
	}
}
