using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.DorviRoBase
{
    using C1.Win.DorviRo;
    /// <summary>
	/// base class for type editors that show a list of items, values are
	/// converted to strings before being shown in the list. When the user
	/// selects an option, the string is converted back to the right data type.
	/// </summary>
	public abstract class BaseEnumEditor : UITypeEditor
	{
		private IWindowsFormsEditorService m_edSvc;

		/// <summary>
		/// Overridden by subclasses to put strings in the list box to pick from
		/// </summary>
		/// <param name="box"></param>
		protected abstract void FillListBox(ListBox box, ITypeDescriptorContext context);

		/// <summary>
		/// Converts a value to a string (to find the appropriate item in the list)
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		protected abstract string stringFromObject(object value);

		/// <summary>
		/// Converts a string to a value (when the user picks it from the list)
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		protected abstract object objectFromString(string value);

		/// <summary>
		/// instantiates the editor
		/// </summary>
		protected BaseEnumEditor()
		{
		}

		/// <summary>
		/// indicate that we'll use a drop down component to pick the values
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// A drop-down needs an instance to edit; without one the base style (no button) is
			// used.
			if (context != null && context.Instance != null)
				return UITypeEditorEditStyle.DropDown;

			return base.GetEditStyle(context);
		}

		/// <summary>
		/// edit the value (called by the PropertyGrid when the editing starts)
		/// </summary>
		/// <param name="context"></param>
		/// <param name="provider"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public override object EditValue(ITypeDescriptorContext context,
			IServiceProvider provider, object value)
		{
			if (context == null || provider == null)
				return value;

            // The editor service is kept in a field so the list box click handler can close the
            // drop-down.
            m_edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (m_edSvc == null)
                return value;

            // Create the listbox
            ListBox lb = new ListBox();
			// Without IntegralHeight the height set below is kept rather than snapped to whole
			// items.
			lb.IntegralHeight = false;
			// A single click ends the pick, so no separate OK step is needed.
			lb.Click += new EventHandler(lb_Click);
			lb.BorderStyle = BorderStyle.None;
			FillListBox(lb, context);

			// set the height to show all items (or close to it)
			int height = lb.PreferredHeight + lb.ItemHeight / 2;
			// The height is only shrunk, never grown, so a short list gets no empty space below
			// it.
			if (height < lb.ClientSize.Height)
				lb.ClientSize = new System.Drawing.Size(lb.ClientSize.Width, height);

			// select the current value in the list of options
			int selIndex = -1;
			// A null string leaves nothing selected, and so does a value whose string is not in
			// the list.
			string s = stringFromObject(value);
			if (s != null)
				selIndex = lb.Items.IndexOf(s);
			if (selIndex > -1)
				lb.SelectedIndex = selIndex;

			// show the drop-down, it blocks until user selects something
			m_edSvc.DropDownControl(lb);
			// Cleared after the blocking call returns, so a later click does not reach a stale
			// service.
			m_edSvc = null;

			// get the current type converted to a string
			object selValue = lb.SelectedItem;
			// Closing the drop-down without a selection keeps the original value.
			if (selValue == null)
				return value;

			// convert the string into the right type, return the user's choice
			selValue = objectFromString((string)lb.Items[lb.SelectedIndex]);
			// A string that cannot be converted back also keeps the original value.
			if (selValue == null)
				return value;

			return selValue;
		}

		// the picker hides when the user clicks the list box
		private void lb_Click(object sender, EventArgs e)
		{
			m_edSvc.CloseDropDown();
		}
    }
}
