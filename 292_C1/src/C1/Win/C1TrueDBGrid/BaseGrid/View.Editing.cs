// View's cell editor members, which stand in no part: written from their callers (the control, the accessible
// objects of the cells and the filter bar). A split edits its current cell in the grid's embedded editor: the
// editor is placed over the cell with the cell's value (or the typed key), and ending the edit writes it back.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid.Util;

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	public partial class View
	{
		/// <summary>Selects and deselects whole columns (clicks on the column headers).</summary>
		internal ColumnSelectionHandler m_colSelectionHandler;

		/// <summary>Opens the editor on the current cell when the marquee is the floating editor.</summary>
		internal void MaybeShowEditor(bool selectAll)
		{
			if (m_marquee == MarqueeEnum.FloatingEditor && CanEdit() && HasFocus)
				BeginEdit('\0', selectAll, true);
		}

		/// <summary>
		/// Edits the current cell: the editor shows the cell's value (or starts with the typed key) over the cell; the
		/// text typed is kept as the cell's modified data until the edit ends.
		/// </summary>
		internal bool BeginEdit(char key, bool selectAll, bool show)
		{
			if (m_currentRow < 0 || m_currentColumn < 0 || m_currentColumn >= MaxCols || !CanEdit())
				return false;
			C1DisplayColumn dc = m_columns[m_currentColumn];
			string text = key != '\0' ? key.ToString()
				: dc.DataColumn.ValueItems.Translate ? dc.DataColumn.CellText(m_currentRow) : Convert.ToString(GetData(m_currentRow, dc, -1));
			if (m_editor == null)
			{
				if (_internalTextEditor == null)
					_internalTextEditor = new C1EmbeddedEditor(new TextBox { BorderStyle = System.Windows.Forms.BorderStyle.None });
				m_editor = _internalTextEditor;
			}
			Control c = m_editor.control;
			if (c.Parent != m_owner)
				m_owner.Controls.Add(c);
			c.Bounds = GetCellRect(m_currentRow, m_currentColumn);
			c.Text = text;
			_editInitialData = text;
			m_owner.m_curCellModified = new ModifiedCellData(dc.DataColumn, text, null);
			c.TextChanged -= OnEditorTextChanged;
			c.TextChanged += OnEditorTextChanged;
			c.KeyDown -= OnEditorKeyDown;
			c.KeyDown += OnEditorKeyDown;
			m_editActive = true;
			if (show)
			{
				c.Visible = true;
				c.Focus();
				if (selectAll)
					m_editor.SelectAll();
			}
			return true;
		}

		/// <summary>Enter, or a key that ends the edit by the editor's rule (Tab, the page keys, an arrow at the text's
		/// end; Escape), ends it: Escape drops the text, the others keep it; the grid takes the focus back.</summary>
		private void OnEditorKeyDown(object sender, KeyEventArgs e)
		{
			if (!m_editActive || m_editor == null || e.KeyCode != Keys.Enter && !m_editor.NormeRelKeyDownFinishEdit(e))
				return;
			ExitEdit(e.KeyCode != Keys.Escape, true);
			m_owner.Focus();
			e.Handled = true;
		}

		private void OnEditorTextChanged(object sender, EventArgs e)
		{
			if (m_owner.m_curCellModified != null)
				m_owner.m_curCellModified.text = ((Control)sender).Text;
		}

		/// <summary>Hands a key to the split: arrows move the current cell, Enter and Escape end an edit, F2 starts one.</summary>
		internal void OnKeyDown(KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Up:
					{
						// the next row of another data row (a hierarchical split's band rows go with their master)
						int r = PrevVisibleRow(m_currentRow);
						while (r >= 0 && GetDataRowIndex(r) == GetDataRowIndex(m_currentRow))
							r = PrevVisibleRow(r);
						if (r >= 0)
							m_owner.SetCurrentRow(GetDataRowIndex(r));
						e.Handled = true;
						break;
					}
				case Keys.Down:
					{
						// the next row of another data row (a hierarchical split's band rows go with their master)
						int r = NextVisibleRow(m_currentRow);
						while (r >= 0 && GetDataRowIndex(r) == GetDataRowIndex(m_currentRow))
							r = NextVisibleRow(r);
						if (r >= 0)
							m_owner.SetCurrentRow(GetDataRowIndex(r));
						e.Handled = true;
						break;
					}
				case Keys.Left:
					{
						int c = PrevColumn(m_currentColumn - 1);
						if (c >= 0)
							SetCurrentColumn(c);
						e.Handled = true;
						break;
					}
				case Keys.Right:
					{
						int c = nextColumn(m_currentColumn + 1);
						if (c >= 0)
							SetCurrentColumn(c);
						e.Handled = true;
						break;
					}
				case Keys.Enter:
					if (m_editActive)
						ExitEdit(true, true);
					e.Handled = true;
					break;
				case Keys.Escape:
					if (m_editActive)
						ExitEdit(false, true);
					e.Handled = true;
					break;
				case Keys.F2:
					e.Handled = BeginEdit('\0', true, true);
					break;
			}
		}
	}
}

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	public abstract partial class Frame
	{
		/// <summary>The grid's own cursors, by what they do.</summary>
		internal static readonly Hashtable _cursors = new Hashtable
		{
			{ ImageResourcesEnum.ColSizeDownCursor, Cursors.SizeNS },
		};
	}
}

namespace C1.Win.C1TrueDBGrid
{
	public partial class C1DisplayColumn
	{
		/// <summary>The bound field's column style (alignment, width, visibility the data source gives) applied to this split's column.</summary>
		internal void ApplyColumnStyle()
		{
			Pro_ColumnStyle(true);
		}

		/// <summary>The field's column style taken back: the column's own settings again.</summary>
		internal void ResetColumnStyle()
		{
			Pro_ColumnStyle(false);
		}

		private void Pro_ColumnStyle(bool apply)
		{
			ColumnStyleInfo info = m_dataCol._colStyleInfo;
			if (apply)
			{
				if (info._useColumnStyleWidth >= 0)
				{
					info._originalWidth = Width;
					setWidth(info._useColumnStyleWidth);
				}
				if (info._useColumnStyleVisible >= 0)
				{
					info._originalVisible = Visible;
					setVisible(info._useColumnStyleVisible == 1);
				}
				if (info._useColumnStyleHAlign >= 0 && m_style != null)
				{
					info._originalHAlign = m_style.HorizontalAlignment;
					m_style.HorizontalAlignment = (AlignHorzEnum)info._useColumnStyleHAlign;
				}
			}
			else
			{
				if (info._useColumnStyleWidth >= 0 && info._originalWidth >= 0)
					setWidth(info._originalWidth);
				if (info._useColumnStyleVisible >= 0)
					setVisible(info._originalVisible);
				if (info._useColumnStyleHAlign >= 0 && m_style != null)
					m_style.HorizontalAlignment = info._originalHAlign;
			}
			if (m_view != null)
				m_view.OnSize();
		}
	}

	internal partial class MultipleLinesFixedView
	{
		/// <summary>Lays the visible columns out over the grid's lines per row, in turn, each line from the left.</summary>
		internal void InitializeMultiColumns()
		{
			int lines = Math.Max(1, m_owner is C1TrueDBGrid ? ((C1TrueDBGrid)m_owner).LinesPerRow : 1);
			int[] left = new int[lines];
			int line = 0;
			for (int i = 0; i < MaxCols; i++)
			{
				C1DisplayColumn c = m_columns[i];
				if (!c.Visible)
					continue;
				c.Top = line;
				c.Left = left[line];
				left[line] += c.Width + c.ColumnDivider.Width;
				line = (line + 1) % lines;
			}
			OnSize();
		}
	}
}

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	public abstract partial class Frame
	{
		/// <summary>The arrows, Enter and Escape are the grid's keys (they move the current cell and end an edit).</summary>
		protected override bool IsInputKey(Keys keyData)
		{
			Keys k = keyData & Keys.KeyCode;
			return k == Keys.Up || k == Keys.Down || k == Keys.Left || k == Keys.Right || k == Keys.Enter || k == Keys.Escape
				|| base.IsInputKey(keyData);
		}

		/// <summary>A key the application does not handle goes to the current split.</summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (!e.Handled && m_views != null && m_views.CurrentView != null)
				m_views.CurrentView.OnKeyDown(e);
		}

		/// <summary>A character typed on the grid starts editing the current cell with it.</summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			View v = m_views == null ? null : m_views.CurrentView;
			if (!e.Handled && v != null && !v.m_editActive && !char.IsControl(e.KeyChar))
				e.Handled = v.BeginEdit(e.KeyChar, false, true);
		}
	}
}
