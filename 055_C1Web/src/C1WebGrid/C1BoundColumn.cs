// C1BoundColumn, the grid's data-bound column, which no part declares: written from its callers (the grid's column
// generation, sorting, grouping aggregates and row update, the column collection, the designer). Its data cells show
// a field of the data item, formatted and, when the column has a value list, shown through it; an edited row gets a
// text box (unless the column is read-only) whose text the grid's Update writes back through the same list.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Util.DLL2XSD;
using C1.Web.C1WebGrid.Data;
using C1.Web.C1WebGrid.Design;
using C1.Web.C1WebGrid.Util.Serialization;

namespace C1.Web.C1WebGrid
{
	/// <summary>
	/// Represents a grid column bound to a field of the data source.
	/// </summary>
	[Intellisense(true)]
	public class C1BoundColumn : C1Column
	{
		private PropertyDescriptor _fieldDescriptor;

		public C1BoundColumn()
		{
		}

		/// <summary>A generated column for a field of the data source.</summary>
		internal C1BoundColumn(ColumnAccessor field)
		{
			DataField = field.Name;
			HeaderText = field.Name;
		}

		internal C1BoundColumn(C1BoundColumn other)
			: base(other)
		{
		}

		internal override C1Column CreateCopy()
		{
			return new C1BoundColumn(this);
		}

		[DefaultValue("")]
		[TypeConverter(typeof(BoundFieldConverter))]
		[Layout(LayoutTypeFlags.Columns)]
		public virtual string DataField
		{
			get { object o = ViewState["DataField"]; return o == null ? string.Empty : (string)o; }
			set { ViewState["DataField"] = value; OnColumnChanged(); }
		}

		[DefaultValue("")]
		[TypeConverter(typeof(FormatConverter))]
		[Layout(LayoutTypeFlags.Columns)]
		public virtual string DataFormatString
		{
			get { object o = ViewState["DataFormatString"]; return o == null ? string.Empty : (string)o; }
			set { ViewState["DataFormatString"] = value; OnColumnChanged(); }
		}

		[DefaultValue(false)]
		[Layout(LayoutTypeFlags.Behavior)]
		public virtual bool ReadOnly
		{
			get { object o = ViewState["ReadOnly"]; return o == null ? false : (bool)o; }
			set { ViewState["ReadOnly"] = value; OnColumnChanged(); }
		}

		/// <summary>
		/// Maps the field's values (keys) to the texts the column shows for them; null shows the values themselves.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual IDictionary ValueList
		{
			get { return (IDictionary)ViewState["ValueList"]; }
			set { ViewState["ValueList"] = value; OnColumnChanged(); }
		}

		/// <summary>The field values of the bound items, by item index, as text (the group aggregates read them).</summary>
		internal ArrayList KA
		{
			get { return GroupValues; }
		}

		internal override void ResetBindings()
		{
			base.ResetBindings();
			_fieldDescriptor = null;
		}

		internal override void OnInitializeCell(TableCell cell, int index, C1ListItemType itemType)
		{
			base.OnInitializeCell(cell, index, itemType);
			switch (itemType)
			{
				case C1ListItemType.Item:
				case C1ListItemType.AlternatingItem:
				case C1ListItemType.SelectedItem:
					if (DataField.Length > 0)
						cell.DataBinding += new EventHandler(OnDataBindCell);
					break;
				case C1ListItemType.EditItem:
					if (ReadOnly)
					{
						if (DataField.Length > 0)
							cell.DataBinding += new EventHandler(OnDataBindCell);
					}
					else
					{
						TextBox textBox = new TextBox();
						cell.Controls.Add(textBox);
						if (DataField.Length > 0)
							textBox.DataBinding += new EventHandler(OnDataBindCell);
					}
					break;
			}
		}

		/// <summary>Null and DBNull show as nothing; a value list shows the text of the value's key.</summary>
		protected virtual string FormatDataValue(object value)
		{
			if (value == null || value == DBNull.Value)
				return string.Empty;
			IDictionary list = ValueList;
			if (list != null && list.Contains(value.ToString()))
				return Convert.ToString(list[value.ToString()], CultureInfo.CurrentCulture);
			if (DataFormatString.Length == 0)
				return value.ToString();
			return string.Format(CultureInfo.CurrentCulture, DataFormatString, value);
		}

		private void OnDataBindCell(object sender, EventArgs e)
		{
			Control control = (Control)sender;
			C1GridItem item = (C1GridItem)control.NamingContainer;
			object dataItem = item.DataItem;
			if (_fieldDescriptor == null && dataItem != null)
			{
				_fieldDescriptor = TypeDescriptor.GetProperties(dataItem).Find(DataField, true);
				if (_fieldDescriptor == null && !DesignMode)
					throw new Exception("Field " + DataField + " not found in the data source.");
			}
			object value = _fieldDescriptor != null && dataItem != null ? _fieldDescriptor.GetValue(dataItem) : null;
			string text = FormatDataValue(value);
			SetGroupValue(item.ItemIndex, value);
			TextBox textBox = sender as TextBox;
			if (textBox != null)
				textBox.Text = text;
			else
				((TableCell)sender).Text = text.Length == 0 ? "&nbsp;" : text;
		}

		public override string ToString()
		{
			if (HeaderText.Length > 0)
				return HeaderText;
			return DataField;
		}
	}
}
