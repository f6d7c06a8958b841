// C1ButtonColumn, the grid's command-button column, which no part declares: written from its callers (the designer's
// column panel, which makes button, Select and Delete columns, and the group builder, which reads its format). Each
// data cell holds a link or push button whose command bubbles up to the grid as an ItemCommand (Select and Delete
// also as their own events); its text is fixed or taken from a field of the data item.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Util.DLL2XSD;
using C1.Web.C1WebGrid.Design;
using C1.Web.C1WebGrid.Util.Serialization;

namespace C1.Web.C1WebGrid
{
	/// <summary>
	/// Represents a grid column whose cells hold a command button.
	/// </summary>
	[Intellisense(true)]
	public class C1ButtonColumn : C1Column
	{
		private PropertyDescriptor _textProperty;

		public C1ButtonColumn()
		{
		}

		internal C1ButtonColumn(C1ButtonColumn other)
			: base(other)
		{
		}

		internal override C1Column CreateCopy()
		{
			return new C1ButtonColumn(this);
		}

		[DefaultValue(typeof(ButtonColumnType), "LinkButton")]
		[Layout(LayoutTypeFlags.Appearance)]
		public virtual ButtonColumnType ButtonType
		{
			get { object o = ViewState["ButtonType"]; return o == null ? ButtonColumnType.LinkButton : (ButtonColumnType)o; }
			set { ViewState["ButtonType"] = value; OnColumnChanged(); }
		}

		[DefaultValue("")]
		[Layout(LayoutTypeFlags.Behavior)]
		public virtual string CommandName
		{
			get { object o = ViewState["CommandName"]; return o == null ? string.Empty : (string)o; }
			set { ViewState["CommandName"] = value; OnColumnChanged(); }
		}

		[DefaultValue("")]
		[Layout(LayoutTypeFlags.Columns)]
		public virtual string Text
		{
			get { object o = ViewState["Text"]; return o == null ? string.Empty : (string)o; }
			set { ViewState["Text"] = value; OnColumnChanged(); }
		}

		[DefaultValue("")]
		[TypeConverter(typeof(BoundFieldConverter))]
		[Layout(LayoutTypeFlags.Columns)]
		public virtual string DataTextField
		{
			get { object o = ViewState["DataTextField"]; return o == null ? string.Empty : (string)o; }
			set { ViewState["DataTextField"] = value; OnColumnChanged(); }
		}

		[DefaultValue("")]
		[TypeConverter(typeof(FormatConverter))]
		[Layout(LayoutTypeFlags.Columns)]
		public virtual string DataTextFormatString
		{
			get { object o = ViewState["DataTextFormatString"]; return o == null ? string.Empty : (string)o; }
			set { ViewState["DataTextFormatString"] = value; OnColumnChanged(); }
		}

		[DefaultValue(false)]
		[Layout(LayoutTypeFlags.Behavior)]
		public virtual bool CausesValidation
		{
			get { object o = ViewState["CausesValidation"]; return o == null ? false : (bool)o; }
			set { ViewState["CausesValidation"] = value; OnColumnChanged(); }
		}

		internal override void ResetBindings()
		{
			base.ResetBindings();
			_textProperty = null;
		}

		internal override void OnInitializeCell(TableCell cell, int index, C1ListItemType itemType)
		{
			base.OnInitializeCell(cell, index, itemType);
			switch (itemType)
			{
				case C1ListItemType.Item:
				case C1ListItemType.AlternatingItem:
				case C1ListItemType.SelectedItem:
				case C1ListItemType.EditItem:
				{
					WebControl button;
					if (ButtonType == ButtonColumnType.LinkButton)
					{
						ColorInheritingLinkButton link = new ColorInheritingLinkButton();
						link.Text = Text;
						link.CommandName = CommandName;
						link.CausesValidation = CausesValidation;
						button = link;
					}
					else
					{
						Button push = new Button();
						push.Text = Text;
						push.CommandName = CommandName;
						push.CausesValidation = CausesValidation;
						button = push;
					}
					if (DataTextField.Length > 0)
						button.DataBinding += new EventHandler(OnDataBindColumn);
					cell.Controls.Add(button);
					break;
				}
			}
		}

		protected virtual string FormatDataTextValue(object value)
		{
			if (value == null || value == DBNull.Value)
				return string.Empty;
			if (DataTextFormatString.Length == 0)
				return value.ToString();
			return string.Format(CultureInfo.CurrentCulture, DataTextFormatString, value);
		}

		private void OnDataBindColumn(object sender, EventArgs e)
		{
			Control button = (Control)sender;
			object dataItem = ((C1GridItem)button.NamingContainer).DataItem;
			if (_textProperty == null && dataItem != null)
			{
				_textProperty = TypeDescriptor.GetProperties(dataItem).Find(DataTextField, true);
				if (_textProperty == null && !DesignMode)
					throw new Exception("Field " + DataTextField + " not found in the data source.");
			}
			if (_textProperty == null)
				return;
			string text = FormatDataTextValue(_textProperty.GetValue(dataItem));
			if (button is LinkButton)
				((LinkButton)button).Text = text;
			else
				((Button)button).Text = text;
		}

		public override string ToString()
		{
			if (HeaderText.Length > 0)
				return HeaderText;
			return Text;
		}
	}
}
