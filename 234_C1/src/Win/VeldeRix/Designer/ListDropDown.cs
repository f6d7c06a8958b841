/*
 * Drop-down selector that shows a list of arbitrary items in a popup form placed under the
 * control, without a control box. OnClick shows the popup and waits, pumping messages, until the
 * popup hides on Escape, on losing activation, or on a mouse release inside the list. The list's
 * selection, if any, then becomes the selected item. The same form and list are reused for every
 * popup.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.DorviRoBase;

namespace C1.Win.VeldeRix.Designer
{
    /// <summary>
    /// Modeless popup button. (often used in PropertyGrid)
    /// </summary>
    internal class ListDropDown : SwatchBase
    {
        protected ListBox itemList;
        protected Form dropDownForm;
        /// <summary>
        /// The committed selection; it changes when the popup closes or through SetSelectedItem,
        /// not while the user browses the list.
        /// </summary>
        protected object selectedItem;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ListDropDown()
        {
            itemList = new ListBox();
            itemList.Font = Font;
            itemList.BorderStyle = BorderStyle.None;
            itemList.IntegralHeight = false;
            itemList.Dock = DockStyle.Fill;
            itemList.MouseUp += new MouseEventHandler(_popup_MouseUp);

            dropDownForm = new Form();
            dropDownForm.FormBorderStyle = FormBorderStyle.FixedDialog;
            dropDownForm.StartPosition = FormStartPosition.Manual;
            dropDownForm.Font = Font;
            dropDownForm.Controls.Add(itemList);
            dropDownForm.Deactivate += new EventHandler(Item_MouseUp);
            dropDownForm.KeyDown += new KeyEventHandler(_popup_KeyDown);
            // Lets the form see Escape before the focused list does.
            dropDownForm.KeyPreview = true;
            dropDownForm.Name = "";
            dropDownForm.ControlBox = false;
            dropDownForm.ShowInTaskbar = false;
            itemList.BackColor = dropDownForm.BackColor;
        }

        /// <summary>
        /// Populate list
        /// </summary>
        /// <param name="list"></param>
        public void LoadItems(System.Collections.IEnumerable list)
        {
            // Replaces the items but leaves selectedItem untouched.
            itemList.Items.Clear();
            foreach (object item in list)
                itemList.Items.Add(item);
        }

        public object SelectedItem()
        {
            return selectedItem;
        }

        public void SetSelectedItem(object value)
        {
            itemList.SelectedItem = value;
            selectedItem = value;
            Invalidate();
        }

        /// <summary>
        /// Items of current list
        /// </summary>
        public ListBox.ObjectCollection GetItems()
        {
            return itemList.Items;
        }

        protected override void OnClick(EventArgs e)
        {
            jh = true;
            Popup(this);
            // A popup closed with nothing selected keeps the previous item.
            if (itemList.SelectedItem != null)
                selectedItem = itemList.SelectedItem;
            Invalidate();
            base.OnClick(e);
            jh = false;
        }

        DialogResult Popup(Control owner)
        {
            dropDownForm.Location = PointToScreen(new Point(0, this.Height));
            // Allows one extra row of height, capped at 400: with 13-pixel items, 10 items give
            // 143 and 40 items give 400.
            int h = itemList.ItemHeight * (itemList.Items.Count + 1);
            if (h > 400)
                h = 400;
            dropDownForm.SuspendLayout();
            // Equal minimum and maximum sizes pin the popup to the control's width and the
            // computed height.
            dropDownForm.MaximumSize = new Size(Width, h);
            dropDownForm.MinimumSize = new Size(Width, h);
            dropDownForm.Size = new Size(Width, h);
            dropDownForm.ResumeLayout();

            if (owner != null)
                ChartDrawing.a(owner, dropDownForm);

            dropDownForm.Show();
            dropDownForm.Width = this.Width;
            // Waits here, processing messages, until one of the hide handlers runs.
            while (dropDownForm.Visible)
                Application.DoEvents();
            if (owner != null)
                owner.Focus();
            return dropDownForm.DialogResult;
        }

        void _popup_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                dropDownForm.Hide();
        }

        /// <summary>
        /// Handles Deactivate, so clicking elsewhere hides the popup.
        /// </summary>
        void Item_MouseUp(object sender, EventArgs e)
        {
            dropDownForm.Hide();
        }

        void _popup_MouseUp(object sender, MouseEventArgs e)
        {
            // Hides only when the button is released inside the list, so releasing after dragging
            // out keeps the popup open.
            if (((Control)sender).ClientRectangle.Contains(new Point(e.X, e.Y)))
                dropDownForm.Hide();
        }
    }
}
