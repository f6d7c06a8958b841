/*
 * A checked list box with one entry per enum name, used as the drop-down for flag enums. Start
 * checks the entries whose bits are set in the current value, and Value ORs the checked bits back
 * into a value of the same enum type.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace C1.Web.Wijmo.Controls.Design.UITypeEditors
{
	[ToolboxItem(false)]
	internal class C1FlatEnumCheckedListBoxUI : CheckedListBox
	{
		#region fields

		IWindowsFormsEditorService _editorService;
		string[] _items; 
		#endregion

		#region constructors

		public C1FlatEnumCheckedListBoxUI(C1FlagEnumEditor editor, Type type)
		{
			this.BorderStyle = BorderStyle.None;
			this.CheckOnClick = true;
			this.Type = type;

			var items = Enum.GetNames(type);
			// Enum.GetNames orders names by value, so a trailing name "all", in any case, is left
			// out of the list.
			if(items[items.Length-1].ToLower() == "all")
			{
				this._items = new string[items.Length-1];
				Array.Copy(items, 0, this._items, 0, this._items.Length);
			}
			else
			{
				this._items = items; 
			}

			this.Items.AddRange(this._items);
		} 
		#endregion

		#region private members

		private Type Type { get; set; } 
		#endregion

		#region public

		public object Value
		{
			get
			{
				var value = 0;
				for (var i = 0; i < this.Items.Count; i++)
				{
					if (this.GetItemChecked(i))
					{
						// Example: with flags 1, 2 and 4 and the first and third checked, value
						// becomes 5 and is converted from the string "5".
						value |= (int)Enum.Parse(this.Type, this._items[i]);
					}
				}
				var converter = TypeDescriptor.GetConverter(this.Type);
				return converter.ConvertFrom(value.ToString());
			}
		}

		public void Start(IWindowsFormsEditorService editorService, object value)
		{
			try
			{
				_editorService = editorService;
				// Makes room for one row more than the item count: 3 items at ItemHeight 13 give
				// 14 * 4 = 56 pixels.
				this.Height = (this.ItemHeight + 1) * (this.Items.Count + 1);

				var val = (int)value;
				for (var i = 0; i < _items.Length; i++)
				{
					this.SetItemChecked(i, (val & (int)Enum.Parse(this.Type, this._items[i])) != 0);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.StackTrace);
			}
		}
		public void End()
		{
			this._editorService = null;
		}
		#endregion

		#region event handling

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (e.KeyChar == (char)Keys.Return)
			{
				this._editorService.CloseDropDown();
			}
		} 
		#endregion
	}
}
