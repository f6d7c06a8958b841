// Written from its callers (no part holds it): the base of the chart wizard's list controls in LineControlBase.cs
// (line pattern, line width, colour generation, symbol shape). The control draws a closed face (its text and a
// drop-down arrow, the derived class adds its sample); clicking it drops the list of a combo box that the derived
// classes fill (AddItems) and draw (DrawItem). _items holds the items in the combo box's order, _lastWidth the item
// last chosen, which the face shows.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.DorviRo.Designer
{
	internal class C1ComboBoxOwnerDrawControl : Control
	{
		protected ComboBox _comboBox;
		protected ArrayList _items = new ArrayList();
		protected object _lastWidth;

		public C1ComboBoxOwnerDrawControl()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
			_comboBox = new ComboBox();
			_comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			_comboBox.Visible = false;
			_comboBox.SelectedIndexChanged += new EventHandler(ComboBox_SelectedIndexChanged);
			_comboBox.DropDownClosed += new EventHandler(ComboBox_DropDownClosed);
			Controls.Add(_comboBox);
		}

		protected void AddItems(IEnumerable items)
		{
			foreach (object item in items)
			{
				_items.Add(item);
				_comboBox.Items.Add(item);
			}
		}

		private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			_lastWidth = _comboBox.SelectedItem;
			Invalidate();
		}

		private void ComboBox_DropDownClosed(object sender, EventArgs e)
		{
			_comboBox.Visible = false;
			Invalidate();
		}

		// drops the list over the face
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			_comboBox.Bounds = ClientRectangle;
			_comboBox.Visible = true;
			_comboBox.DroppedDown = true;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle rc = ClientRectangle;
			using (SolidBrush back = new SolidBrush(BackColor))
				e.Graphics.FillRectangle(back, rc);
			ControlPaint.DrawBorder(e.Graphics, rc, SystemColors.ControlDark, ButtonBorderStyle.Solid);
			using (SolidBrush text = new SolidBrush(ForeColor))
				e.Graphics.DrawString(Text, Font, text, rc.X + 4, rc.Y + (rc.Height - Font.Height) / 2);
			// the arrow as the designer's drop-down buttons draw it
			Rectangle arrow = new Rectangle(rc.Right - 20, rc.Top + 3, 15, rc.Height - 6);
			ControlPaint.DrawComboButton(e.Graphics, arrow, ButtonState.Flat);
		}
	}
}
