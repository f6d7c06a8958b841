using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.DorviRo.Designer
{
	/// <summary>
	/// Drop-down button that shows a list of items.
	/// </summary>
	internal class ListDropDown : DropDownButton
	{
		/// <summary>
		/// ListBox to show items what must be displayed for selecting.
		/// </summary>
		protected ListBox itemList;

		/// <summary>
		/// Initializes a new instance of the <see cref="ListDropDown"/> class.
		/// </summary>
		public ListDropDown()
		{
			// Initializes list
			itemList = new ListBox();
			this.itemList.Font = this.Font;
			this.itemList.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.itemList.IntegralHeight = false;
			this.itemList.Dock = System.Windows.Forms.DockStyle.Fill ;
			this.itemList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUpCallback);

			dropDownForm = new System.Windows.Forms.Form();
			dropDownForm.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.dropDownForm.StartPosition = System.Windows.Forms.FormStartPosition.Manual ;
			dropDownForm.Font = this.Font;
			dropDownForm.Controls.Add(itemList);
			dropDownForm.Deactivate += new System.EventHandler(this.OnDropDownWindowLostFocus);
			dropDownForm.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDownCallback);
			dropDownForm.KeyPreview = true;
			dropDownForm.Name = "";
			dropDownForm.ControlBox = false;
			dropDownForm.ShowInTaskbar = false;
			itemList.BackColor = dropDownForm.BackColor;
		}

		#region Properties
		/// <summary>
		/// Fills the list with the items of a generic collection.
		/// </summary>
		/// <param name="Collection">An generic collection object.</param>
		/// <remarks>For each object in the collection, the ListDropDown component
		/// will call the ToString method to display it in the list.</remarks>
		public void SetItems(IEnumerable Collection) 
		{
			// Items are replaced rather than merged; the current selection is lost and has to be
			// set again.
			this.itemList.Items.Clear();
			foreach( object o in Collection)
				this.itemList.Items.Add(o);
		}

		/// <summary>
		/// Gets the last selected item in a <see cref="ListDropDown"/> control.
		/// </summary>
		/// <returns>The currently selected item.</returns>
		public object GetSelectedValue() 
		{
			return selectedValue;
		}
		/// <summary>
		/// Sets the currently selected item in a <see cref="ListDropDown"/> control.
		/// </summary>
		/// <param name="value">The item to select.</param>
		public void SetSelectedValue(System.Object value) 
		{
			// Setting an item that is not in the list leaves the list without a selection, but
			// selectedValue still stores it.
			this.itemList.SelectedItem = value;
			selectedValue = value;
			this.Invalidate();
		}

		/// <summary>
		/// Gets an collection of items in the drop-down portion of a <see cref="ListDropDown"/> control.
		/// </summary>
		public System.Windows.Forms.ListBox.ObjectCollection GetItems() 
		{
			return itemList.Items;
		}
		#endregion
		#region Internal members
		/// <summary>
		/// Holds last selected item.
		/// </summary>
		protected object selectedValue;

		/// <summary>
		/// Form that represents dropDown part.
		/// </summary>
		protected Form dropDownForm;

		/// <summary>
		/// Raises the <see cref="Button.Click"/> event.
		/// This method, is called when the Button is clicked.
		/// </summary>
		/// <param name="e">EventArgs that contains the event data.</param>
		protected override void OnClick(System.EventArgs e)
		{
			// isOpen stays true for the whole modal loop and the Click handlers raised by
			// base.OnClick, so listeners can tell the click came from the drop-down.
			isOpen = true;
			// IsPopup is raised on the hosting wizard while the list is shown so it can treat its
			// own deactivation differently; it is reset afterwards even if nothing was chosen.
			ChartWizard2Form parent	=  this.FindForm() as ChartWizard2Form;
			if (parent!=null)
				parent.IsPopup = true;
			DialogResult res = ShowDropDown(this);
			if (parent!=null)
				parent.IsPopup = false;

			// Closing with Escape or by losing focus leaves no selection, so the previous value is
			// kept in that case.
			if (itemList.SelectedItem != null)
				selectedValue = itemList.SelectedItem;
			this.Invalidate(); 
			// Click listeners run only after selectedValue has been updated, so they see the new
			// choice.
			base.OnClick(e);
			isOpen = false;
		}
		

		/// <summary>
		/// Shows the DropDown window.
		/// </summary>
		/// <param name="CallingControl">Control that called the DropDown window.</param>
		private DialogResult ShowDropDown(System.Windows.Forms.Control CallingControl)
		{
			// The popup opens directly below the button, in screen coordinates.
			this.dropDownForm.Location = this.PointToScreen(
				new Point(0, this.Height));
			// One extra row of height is reserved beyond the item count; with 16-pixel items and 5
			// entries the window is 96 pixels tall, and it is never taller than 400.
			int iHeight =  itemList.ItemHeight * (itemList.Items.Count+1);
			if (iHeight>400) iHeight=400;
			this.dropDownForm.SuspendLayout();
			// Minimum, maximum and size are all pinned to the same value so the fixed dialog
			// border cannot be resized by the user.
			this.dropDownForm.MaximumSize = new System.Drawing.Size(this.Width, iHeight);
			this.dropDownForm.MinimumSize = new System.Drawing.Size(this.Width, iHeight);
			this.dropDownForm.Size = new System.Drawing.Size(this.Width, iHeight);
			this.dropDownForm.ResumeLayout();

			if (CallingControl != null)
			{
				C1.Win.DorviRoBase.baseChartUtils.PlaceForm(CallingControl, this.dropDownForm);
			}

			// Show is non-modal, so the loop below pumps messages until one of the hide handlers
			// runs; this keeps the designer responsive while making the call behave like a modal
			// dialog.
			this.dropDownForm.Show();
			// Width is set again after Show because showing the window can change its size.
			this.dropDownForm.Width = this.Width;
			while(this.dropDownForm.Visible)
			{
				Application.DoEvents();
			}

			if (CallingControl != null)
				CallingControl.Focus();

			return dropDownForm.DialogResult;
		}

		/// <summary>
		/// Callback function. Hide DropDown window on ESC pressed.
		/// </summary>
		/// <param name="sender">Object that raised event.</param>
		/// <param name="e">Additional event information.</param>
		private void OnKeyDownCallback(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode==System.Windows.Forms.Keys.Escape)
			{
				this.dropDownForm.Hide();
			}
		}

		/// <summary>
		/// Callback function. Hide DropDown window.
		/// </summary>
		/// <param name="sender">Object that raised event.</param>
		/// <param name="e">Additional event information.</param>
		private void OnDropDownWindowLostFocus(object sender, System.EventArgs e)
		{
			this.dropDownForm.Hide();
		}

		/// <summary>
		/// Callback function for mouse up event. Hide DropDown window if the listbox contains mouse point.
		/// </summary>
		/// <param name="sender">Object that raised event.</param>
		/// <param name="e">Additional event information.</param>
		private void OnMouseUpCallback(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A mouse-up outside the list's client area, for example on the scroll bar, does not
			// close the window.
			if(((Control)sender).ClientRectangle.Contains(new Point(e.X, e.Y)))
			{
				dropDownForm.Hide();
			}
		}

		#endregion
		}
	}
