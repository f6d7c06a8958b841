// The grid's combo editing, which stands in no part: written from its callers (451's View.ShowCombo/CloseDropDown,
// 131's C1TrueDBDropdown, C1DataColumn). A column whose value items are a combo box edits through an internal
// drop-down (a C1TrueDBDropdown listing the items) shown in a borderless popup form under the cell; the popup
// closes on a pick, on Enter or Escape, or when it loses the focus.
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid.BaseGrid;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>The popup form a grid's drop-down is shown in.</summary>
	internal class DropDownForm : Form
	{
		private Control m_content;
		private bool m_closing;

		internal DropDownForm()
		{
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			TopMost = true;
			KeyPreview = true;
		}

		/// <summary>Shows a control in the popup at a screen rectangle.</summary>
		internal void ShowPopup(Form owner, Control content, Rectangle screenBounds)
		{
			if (m_content != content)
			{
				Controls.Clear();
				m_content = content;
				content.Dock = DockStyle.Fill;
				Controls.Add(content);
			}
			Bounds = screenBounds;
			content.Visible = true;
			if (owner != null && Owner != owner)
				Owner = owner;
			Show();
			content.Focus();
		}

		/// <summary>Closes the popup and gives the focus back to the owner form.</summary>
		internal void ClosePopup(Form owner, bool modified, bool enterPressed)
		{
			if (m_closing || !Visible)
				return;
			m_closing = true;
			try
			{
				Hide();
				C1TrueDBDropdown dd = m_content as C1TrueDBDropdown;
				if (dd != null)
					dd.HideCombo(modified, enterPressed);
				if (owner != null)
					owner.Activate();
			}
			finally
			{
				m_closing = false;
			}
		}

		/// <summary>Alt+Up or Alt+Down (and Escape) close the popup, as a combo box's do.</summary>
		internal void DropKeyDown(KeyEventArgs e)
		{
			if (e.Alt && (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down) || e.KeyCode == Keys.Escape)
			{
				ClosePopup(Owner, false, false);
				e.Handled = true;
			}
		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			ClosePopup(Owner, false, false);
		}
	}
}

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	public abstract partial class Frame
	{
		private DropDownForm m_dropDownForm;

		/// <summary>The popup the grid's drop-downs are shown in.</summary>
		internal DropDownForm DropDownForm
		{
			get
			{
				if (m_dropDownForm == null || m_dropDownForm.IsDisposed)
					m_dropDownForm = new DropDownForm();
				return m_dropDownForm;
			}
		}

		/// <summary>The grid's border.</summary>
		public BorderStyle BorderStyle
		{
			get { return m_borderStyle; }
			set
			{
				m_borderStyle = value;
				Invalidate();
			}
		}

		/// <summary>The bound list as a data view (null when it is not one).</summary>
		internal DataView _getDataView()
		{
			return m_currencyManager == null ? null : m_currencyManager.List as DataView;
		}
	}

	public partial class View
	{
		/// <summary>Whether the current column edits through its own internal drop-down (a combo of its value items), made here.</summary>
		internal bool CreateInternalDropdown()
		{
			if (!HasInternalCombo())
				return false;
			C1DataColumn dc = m_columns[m_currentColumn].DataColumn;
			if (dc.m_internalDropDown == null)
				dc.setCombo(true);
			return dc.m_internalDropDown != null;
		}

		/// <summary>Where the current cell's drop-down goes: under the cell, in screen coordinates.</summary>
		internal Rectangle GetComboRect()
		{
			Rectangle cell = GetCellRect(m_currentRow, m_currentColumn);
			return m_owner.RectangleToScreen(new Rectangle(cell.X, cell.Bottom, cell.Width, cell.Height));
		}

		/// <summary>The internal drop-down lists the column's value items (their shown values), one column.</summary>
		internal void InitDropDisplayColumns(C1TrueDBDropdown dropDown, bool multiSelect)
		{
			C1DataColumn dc = m_columns[m_currentColumn].DataColumn;
			DataTable t = new DataTable("ValueItems");
			t.Columns.Add("Value", typeof(string));
			t.Columns.Add("DisplayValue", typeof(string));
			foreach (ValueItem vi in dc.ValueItems.Values)
				t.Rows.Add(vi.Value, Convert.ToString(vi.DisplayValue));
			dropDown.SetDataBinding(t, string.Empty);
			dropDown.ValueMember = "Value";
			dropDown.DisplayMember = dc.ValueItems.Translate ? "DisplayValue" : "Value";
			dropDown.SetMultiselect(multiSelect);
		}

		/// <summary>Shows a drop-down in the grid's popup under the current cell (when open).</summary>
		internal void BeginComboEdit(C1TrueDBDropdown dropDown, bool open)
		{
			m_comboVisible = open;
			if (!open)
				return;
			Rectangle r = GetComboRect();
			int height = dropDown.Height > 0 ? dropDown.Height : r.Height * 5;
			m_owner.DropDownForm.ShowPopup(m_owner.FindForm(), dropDown, new Rectangle(r.X, r.Y, Math.Max(r.Width, dropDown.Width), height));
		}
	}
}
