/*
 * Drop-down button whose list is a ListBox filling a separate helper Form. Click places the form
 * under the button, sizes it to the list, shows it and pumps messages until the form hides.
 * Escape, loss of activation, or a mouse release inside the list hides it. The list's selection
 * then becomes Value, the button repaints and Click is raised. Subclasses fill Items and draw the
 * rows and the button face.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Collections;
using C1.Win.DorviRoBase;
using System.Xml.Serialization;

namespace C1.Win.DorviRo.Designer
{
    /// <summary>
    /// Provide drop-down button to show the picure and the text.
    /// </summary>
	internal class ListButton : DropDownButton
	{
		protected ListBox _lb;
		protected Form _frm;
		protected object _value;

        /// <summary>
        /// New instance of <see cref="ListButton"/>.
        /// </summary>
		public ListButton()
		{
			// configure list
			_lb = new ListBox();
			_lb.Font = this.Font;
			_lb.BorderStyle = BorderStyle.None;
			_lb.IntegralHeight = false;
			_lb.Dock = DockStyle.Fill;
			_lb.MouseUp += new MouseEventHandler(_lb_MouseUp);

			// configure drop-down
			_frm = new Form();
			_frm.FormBorderStyle = FormBorderStyle.FixedDialog;
			_frm.StartPosition = FormStartPosition.Manual;
			_frm.Font = this.Font;
			_frm.Controls.Add(_lb);
			_frm.Deactivate += new EventHandler(_frm_Deactivate);
			_frm.KeyDown += new KeyEventHandler(_frm_KeyDown);
			_frm.KeyPreview = true;
			_frm.Name = "";
			_frm.ControlBox = false;
			_frm.ShowInTaskbar = false;
			_lb.BackColor = _frm.BackColor;
		}

        /// <summary>
        /// Write-only; clears the list and adds each element of any sequence, such as an enum's
        /// values.
        /// </summary>
        public IEnumerable Items
		{
			set 
			{
				_lb.Items.Clear();
				foreach (object o in value)
				{
					_lb.Items.Add(o);
				}
			}
		}

		public object Value
		{
			get { return _value; }
			set 
			{ 
				// Keeps the list selection and the stored value in step and repaints the button
				// face.
				_lb.SelectedItem = value;
				_value = value;
				Invalidate();
			}
		}

		public ListBox.ObjectCollection LBItems
		{
			get { return _lb.Items; }
		}

		protected override void OnClick(EventArgs e)
		{
			_isDialog = true;
			ChartWizard2Form frm = FindForm() as ChartWizard2Form;
			if(frm != null)
			{
				frm.IsPopup = true;
			}

			ShowDialog(this);

			if(frm != null)
			{
				frm.IsPopup = false;
			}

			// When nothing is selected, Value keeps its previous content.
			if (_lb.SelectedItem != null)
			{
				_value = _lb.SelectedItem;
			}
			Invalidate();
			base.OnClick(e);
			_isDialog = false;
		}

		private DialogResult ShowDialog(Control owner)
		{
			// show form
			_frm.Location = PointToScreen(new Point(0, Height));
			// Allows one row more than the item count, capped at 400 pixels: 10 rows of 15 px give
			// 165.
			int h = _lb.ItemHeight * (_lb.Items.Count + 1);
			if (h > 400)
				h = 400;
            _frm.SuspendLayout();

            // Equal minimum and maximum sizes pin the form to exactly the button width and the
            // list height.
            _frm.MaximumSize = new Size(Width, h);
			_frm.MinimumSize = new Size(Width, h);
			_frm.Size = new Size(Width, h);

            _frm.ResumeLayout();
            if (owner != null)
				C1.Win.DorviRoBase.baseChartUtils.PlaceForm(owner, _frm);
			_frm.Show();
			_frm.Width = this.Width;
			// Blocks the caller while still processing messages; the loop ends only when one of
			// the handlers below hides the form.
			while (_frm.Visible)
			{
				Application.DoEvents();
			}

			// done
			if (owner != null)
				owner.Focus();
			return _frm.DialogResult;
		}

		private void _frm_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				_frm.Hide();
			}
		}

		private void _frm_Deactivate(object sender, EventArgs e)
		{
			_frm.Hide();
		}

		private void _lb_MouseUp(object sender, MouseEventArgs e)
		{
			Control ctl = (Control)sender;
			// A release outside the list area, such as after dragging out, leaves the form open.
			if (ctl.ClientRectangle.Contains(new Point(e.X, e.Y)))
			{
				_frm.Hide();
			}
		}
	}
}
