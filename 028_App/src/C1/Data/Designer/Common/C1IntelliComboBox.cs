using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Data.Designer.Common
{
	/// <summary>
	/// Connection string box of the connection page: the text is typed freely, and its drop-down
	/// lists the recently used connections by name; choosing one puts its connection string into
	/// the text. Written from its caller DBConnectionCtrl (ClearItems, AddItem, DroppedDown); no
	/// part declares it.
	/// </summary>
	public class C1IntelliComboBox : ComboBox
	{
		/// <summary>
		/// A recent connection in the drop-down: shown by its name, standing for its string.
		/// </summary>
		private class Entry
		{
			internal readonly string Name;
			internal readonly string Value;

			internal Entry(string name, string value)
			{
				Name = name;
				Value = value;
			}

			public override string ToString()
			{
				return Name;
			}
		}

		public C1IntelliComboBox(IContainer container)
		{
			if (container != null)
				container.Add(this);
			DropDownStyle = ComboBoxStyle.DropDown;
		}

		internal void ClearItems()
		{
			Items.Clear();
		}

		internal void AddItem(string name, string value)
		{
			Items.Add(new Entry(name, value));
		}

		/// <summary>
		/// The chosen entry's connection string replaces the text once the selection is made.
		/// </summary>
		protected override void OnSelectionChangeCommitted(EventArgs e)
		{
			base.OnSelectionChangeCommitted(e);
			Entry entry = SelectedItem as Entry;
			if (entry != null)
				BeginInvoke(new MethodInvoker(delegate { Text = entry.Value; SelectionStart = Text.Length; }));
		}
	}
}
