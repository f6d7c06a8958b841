using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.ComponentModel;
using System.Resources;
using System.Drawing.Design;
using System.Collections;

namespace C1.Web.Wijmo.Controls.Design.UITypeEditors
{
	/// <summary>
	/// The editor provides additional descriptions for the values.
	/// </summary>
	public class C1AnnoFormatStringEditor : UITypeEditor
	{
        private IWindowsFormsEditorService _editorService;
        private System.Windows.Forms.ListBox _lstAnnoFormat;
        private System.Windows.Forms.ToolTip _tipAnnoFormat;
        private bool _dropDownEventAdded = false;
        /// <summary>
        /// Index of the item whose tooltip is currently shown, with -1 meaning none. It stops the
        /// tooltip from being reset on every mouse move over the same item.
        /// </summary>
        private int _prevAnnoFormatIndex = -1;

		/// <summary>
		/// Keys must cover every list item, because the tooltip lookup calls ToString on the result
		/// and a missing key throws.
		/// </summary>
		private Hashtable _desciptions = new Hashtable();

		/// <summary>
		/// Initializes a new instance of the <see cref="C1AnnoFormatStringEditor"/> class.
		/// </summary>
		public C1AnnoFormatStringEditor()
		{
            _tipAnnoFormat = new ToolTip();
			
			_desciptions.Add("n", "n for number");
			_desciptions.Add("p", "p for percentage");
			_desciptions.Add("c", "c for currency");
			// also numbers and dates
			_desciptions.Add("f", "Long Date, Short Time");
			_desciptions.Add("F", "Long Date, Long Time");
			_desciptions.Add("t", "Short Time");
			_desciptions.Add("T", "Long Time");
			_desciptions.Add("d", "Short Date or decimal digits");
			_desciptions.Add("D", "Long Date");
			// only dates
			_desciptions.Add("Y", "Month/Year");
			_desciptions.Add("M", "Month/Day");

            _lstAnnoFormat = new ListBox();
            _lstAnnoFormat.BorderStyle = BorderStyle.None;
            _lstAnnoFormat.Items.AddRange(new object[]
                                              {
                                                  "n", "p", "c", "f", "F", "t", "T", "d", "D", "Y", "M"
                                                  });
		}

        /// <summary>
        /// Edit the property.
        /// </summary>
        /// <param name="context">A type descriptor that indicates the context from 
        /// which this editor is being invoked. Provides methods to obtain additional 
        /// information about the property, and change the property's value.</param>
        /// <param name="provider">The provider is used to obtain the IWindowsFormsEditorService.</param>
        /// <param name="value">The current value of the property.</param>
        /// <returns>The modified value.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The editor instance is reused across edits, so the handlers are attached only once
            // to avoid closing or updating the tooltip several times.
            if (!_dropDownEventAdded)
            {
                _dropDownEventAdded = true;
                _lstAnnoFormat.Click += ListBox_Click;
                _lstAnnoFormat.MouseMove += ListBox_MouseMove;
            }
			//A popup that have AnnoFomat needs to be selceted.
            _lstAnnoFormat.SelectedItem = value;
            
            // The service is stored in a field because ListBox_Click needs it to close the
            // drop-down.
            _editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (_editorService == null)
            {
                return value;
            }
			
			// display the listbox
            _editorService.DropDownControl(_lstAnnoFormat);
			//if no values selected
            if (_lstAnnoFormat.SelectedIndex == -1)
            {
                return value;
            }
			// return the new value for the property value
            return _lstAnnoFormat.SelectedItem;
        }

        /// <summary>
        /// Gets the UITypeEditorEditStyle for this editor.
        /// </summary>
        /// <returns></returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // The drop-down is offered only when editing a real property. Otherwise no editing UI
            // appears.
            if (context != null && context.PropertyDescriptor != null)
            {
                return UITypeEditorEditStyle.DropDown;
            }
            return UITypeEditorEditStyle.None;
        }

        /// <summary>
        /// Close the drop-down window when a value is clicked in the listbox.
        /// </summary>
        private void ListBox_Click(object sender, EventArgs e)
        {
            _editorService.CloseDropDown();
        }

        /// <summary>
        /// Update the description when the mouse moves over a value in the listbox.
        /// </summary>
        private void ListBox_MouseMove(object sender, MouseEventArgs e)
        {
            int index = _lstAnnoFormat.IndexFromPoint(new Point(e.X, e.Y));

            // IndexFromPoint returns a negative value when the mouse is over no item, and the
            // tooltip is left as it is.
            if (index >= 0)
            {
                if (index == _prevAnnoFormatIndex)
                {
                    return;
                }

                _prevAnnoFormatIndex = index;
                _tipAnnoFormat.SetToolTip(_lstAnnoFormat, _desciptions[_lstAnnoFormat.Items[index].ToString()].ToString());
            }
        }
    }
}
