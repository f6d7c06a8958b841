/*
 * Edits an array property whose element type is fixed at construction. The collection editor works
 * on a plain object[] copy, and on commit the items are copied into a new array of that element
 * type. The editor form is resized, retitled and adjusted, and its list box is remembered so that
 * pressing Add selects the last entry.
 */
using System;
using System.ComponentModel.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.GaldaZo.Design
{
	[Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType()]
	class CustomArrayEditor : CollectionEditor
	{
		private Type _itemType;
		private ListBox _listBox;
		
		public CustomArrayEditor(Type defaultItemType) : base(typeof(object[]))
		{
			_itemType = defaultItemType;
		}
		
		protected override Type CreateCollectionItemType()
		{
			return _itemType;
		}
		
		protected override object[] GetItems(object editValue)
		{
			// Only the first dimension is read, so the value is treated as a one-dimensional
			// array.
			Array arr = (Array)editValue;
			int len = arr.GetLength(0);
			object[] retVal = new object[len];
			for(int i = 0; i < len; i++)
			{
				retVal[i] = arr.GetValue(i);
			}
			return retVal;
		}
		
		protected override object SetItems(object editValue, object[] value)
		{
			int len = value.Length;
			// A fresh array is returned rather than editValue, so each item must be assignable to
			// the element type; e.g. three items with an Int32 element type produce an int[3].
			Array retVal = Array.CreateInstance(_itemType, len);
			for(int i = 0; i < len; i++)
			{
				retVal.SetValue(value[i], i);
			}
			return retVal;
		}

		internal void SelectLastItem(object sender, EventArgs e)
		{
			if(_listBox != null && _listBox.Items.Count > 0)
				_listBox.SelectedIndex = _listBox.Items.Count - 1;
		}

		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm collForm = base.CreateCollectionForm();
			collForm.Text = GaldaZoStrings.strValueCollectionEditor;
			collForm.MinimumSize = new System.Drawing.Size(collForm.MinimumSize.Width, 312 );
			collForm.Size = new System.Drawing.Size(collForm.Size.Width, 312 );
			collForm.Font = new Font( "Tahoma", collForm.Font.Size, collForm.Font.Style );

			foreach(Control c in collForm.Controls)
			{
				if(c is PropertyGrid)
				{
					PropertyGrid pg = (PropertyGrid)c;
					pg.PropertySort = PropertySort.Alphabetical;
					pg.HelpVisible = true;
					pg.BackColor = System.Drawing.SystemColors.Control;
				}
				else if(c is Button)
				{
					Button b = (Button)c;
					if(b.Name == "addButton")
					{
						b.Size = new Size(90, b.Size.Height);
						b.Click += new EventHandler( SelectLastItem );
					}
				}
				else if(c is ListBox)
				{
					_listBox = (ListBox)c;
					_listBox.SelectionMode = SelectionMode.One;
				}
			}
			return collForm;
		}
	}
}
