/*
 * Builds the filter editor for one grid column as a div that holds a one-row table: the first cell
 * has an editor chosen by DataType, and the second has either a clear link (for bool) or a
 * drop-down button. For non-bool types, a hidden nested list of the allowed operators is added
 * beside the table. FilterValue and FilterOperator set what the editor shows, its wrapper class
 * and which list entry is marked selected. The numeric and date editors copy their visual style
 * settings from GridOwner, so the owner must be set before child controls are built for those
 * types.
 */
#region using

using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;

#endregion

namespace C1.Web.UI.Controls.C1GridView.Controls
{
	/// <summary>
	/// WebControl, which is used for AutoGeneration Filter. 
	/// </summary>
    internal class C1FilterControl : WebControl, INamingContainer
	{
		#region constants

		private const string CONST_CSS_FILTERCOLUMN = "C1FilterColumn";
		private const string CONST_CSS_EDITOR = "C1TextBox";
		private const string CONST_CSS_DROPDOWNBUTTON = "C1DropDownButton";
		private const string CONST_CSS_DROPDOWNCALENDARBUTTON = "C1CalendarIcon";
		private const string CONST_CSS_DROPDOWNBUTTONIMAGE = "C1ButtonImage";
		private const string CONST_CSS_CLEARBUTTON = "C1ClearButton";
		private const string CONST_CSS_CLEARFILTERBUTTONIMAGE = "C1ClearButtonImage";
		private const string CONST_CSS_CLOSED = "C1Closed";
		private const string CONST_CSS_OPENED = "C1Opened";
		private const string CONST_CSS_NESTEDLIST = "C1NestedList";
		private const string CONST_CSS_LIST = "C1List";
		private const string CONST_CSS_LISTITEM = "C1ListItem";
		private const string CONST_CSS_FIRSTLISTITEM = "C1FirstListItem";
		private const string CONST_CSS_ALTERNATINGLISTITEM = "C1AlternatingListItem";
		private const string CONST_CSS_LASTLISTITEM = "C1LastListItem";
		private const string CONST_CSS_FIRSTLASTLISTITEM = "C1FirstItem-LastItem";
		private const string CONST_CSS_LINK = "C1Link";
		private const string CONST_CSS_TEXTNODE = "C1TextNode";
		private const string CONST_CSS_SELECTED = "C1Selected";
		private const string CONST_CSS_EQUALS = "C1Equals";
		private const string CONST_CSS_NOTEQUAL = "C1NotEqual";
		private const string CONST_CSS_GREATER = "C1Greater";
		private const string CONST_CSS_LESS = "C1Less";
		private const string CONST_CSS_GREATEROREQUAL = "C1GreaterOrEqual";
		private const string CONST_CSS_LESSOREQUAL = "C1LessOrEqual";
		private const string CONST_CSS_CONTAINS = "C1Contains";
		private const string CONST_CSS_NOTCONTAIN = "C1NotContain";
		private const string CONST_CSS_BEGINWITH = "C1BeginsWith";
		private const string CONST_CSS_ENDSWITH = "C1EndsWith";
		private const string CONST_CSS_ISEMPTY = "C1IsEmpty";
		private const string CONST_CSS_NOTISEMPTY = "C1NotIsEmpty";
		private const string CONST_CSS_ISNULL="C1IsNull";
		private const string CONST_CSS_NOTISNULL="C1NotIsNull";

		/// <summary>
		/// Because the class is an INamingContainer, these short IDs are prefixed with this
		/// control's ID on the client, so several filter columns do not clash.
		/// </summary>
		private const string CONST_ID_TEXTBOX = "editor";
		private const string CONST_ID_CHECKBOX = "chkbox";
		private const string CONST_ID_DATEINPUT = "date";
		private const string CONST_ID_NUMBERICINPUT = "number";
		private const string CONST_ID_DROPDOWNBUTTON = "drpBtn";
		private const string CONST_ID_DROPDOWNLIST = "drpBtnList";
		private const string CONST_ID_DROPDOWNCALENDARBUTTON = "drpCalBtn";
		private const string CONST_ID_CLEARFILTERBUTTON = "clearBtn";
		#endregion

		#region fields

		/// <summary>
		/// Holds the enum's zero value until it is assigned.
		/// </summary>
		private FilterOperator _filterOperator;
		private C1.Web.UI.Controls.C1GridView.C1GridView _gridOwner;
		/// <summary>
		/// Starts empty rather than null; the create methods treat an empty string as no filter
		/// value.
		/// </summary>
		private string _filterValue = string.Empty;
		private Type _dataType = null;

		#endregion

		#region ctrs

		public C1FilterControl(Type dataType, C1.Web.UI.Controls.C1GridView.C1GridView gridOwner)
		{
			DataType = dataType;
			GridOwner = gridOwner;
		}
		#endregion

		#region properties

		/// <summary>
		/// A null type falls back to string, so such a control gets a TextBox and the string
		/// operator list.
		/// </summary>
		internal virtual Type DataType
		{
			get
			{ 
				if (_dataType == null)
					return typeof(string);
				return _dataType;
			}
			set
			{
				_dataType = value;
			}
		}

		internal C1.Web.UI.Controls.C1GridView.C1GridView GridOwner
		{
			get
			{
				return _gridOwner;
			}
			set
			{
				_gridOwner = value;
			}
		}

		public virtual string FilterValue
		{
			get
			{
				return _filterValue;
			}
			set
			{
				if (!_filterValue.Equals(value))
					_filterValue = value;
			}
		}

		public virtual FilterOperator FilterOperator
		{
			get
			{
				return _filterOperator;
			}
			set
			{
				if (!_filterOperator.Equals(value))
					_filterOperator = value;
			}
		}

		/// <summary>
		/// string and char get 13 operators, including the text-matching ones and
		/// IsEmpty/NotIsEmpty. DateTime, TimeSpan and every other type get the same 9, with
		/// IsNull/NotIsNull. Each read builds a new array.
		/// </summary>
		public virtual FilterOperator[] FilterOperators
		{
			get
			{
				if (DataType.Equals(typeof(string)) || DataType.Equals(typeof(char)))
				{
					FilterOperator[] result = new FilterOperator[]{
						FilterOperator.NoFilter,
						FilterOperator.Contains,
						FilterOperator.NotContain,
						FilterOperator.BeginsWith,
						FilterOperator.EndsWith,
						FilterOperator.Equals,
						FilterOperator.NotEqual, 
						FilterOperator.IsEmpty,
						FilterOperator.NotIsEmpty,
						FilterOperator.Greater,
						FilterOperator.GreaterOrEqual,
						FilterOperator.Less,
						FilterOperator.LessOrEqual
						};
					return result;
				}
				else if (DataType.Equals(typeof(DateTime)) || DataType.Equals(typeof(TimeSpan)))
				{
					return new FilterOperator[]{
												  FilterOperator.NoFilter,
												  FilterOperator.Equals,
												  FilterOperator.NotEqual, 
												  FilterOperator.Greater,
												  FilterOperator.GreaterOrEqual,
												  FilterOperator.Less,
												  FilterOperator.LessOrEqual,
												  FilterOperator.IsNull,
												  FilterOperator.NotIsNull
												  };
				}
				else
				{
					//number type
					return new FilterOperator[]{
												  FilterOperator.NoFilter,
												  FilterOperator.Equals,
												  FilterOperator.NotEqual, 
												  FilterOperator.Greater,
												  FilterOperator.GreaterOrEqual,
												  FilterOperator.Less,
												  FilterOperator.LessOrEqual,
												  FilterOperator.IsNull,
												  FilterOperator.NotIsNull
												  };
				}
			}
		}

		protected override HtmlTextWriterTag TagKey
		{
			get
			{
				return HtmlTextWriterTag.Div;
			}
		}
		#endregion

		#region methods

		/// <summary>
		/// Gives the class for the editor's wrapper div. NoFilter and any unlisted value return "",
		/// and CreateFilterBox then adds no class.
		/// </summary>
		private string GetCssClassByFilterOperator(FilterOperator filterOperator)
		{
			switch (filterOperator)
			{
				case FilterOperator.Equals:
					return CONST_CSS_EQUALS;

				case FilterOperator.NotEqual:
					return CONST_CSS_NOTEQUAL;

				case FilterOperator.Greater:
					return CONST_CSS_GREATER;

				case FilterOperator.Less:
					return CONST_CSS_LESS;

				case FilterOperator.GreaterOrEqual:
					return CONST_CSS_GREATEROREQUAL;

				case FilterOperator.LessOrEqual:
					return CONST_CSS_LESSOREQUAL;

				case FilterOperator.Contains:
					return CONST_CSS_CONTAINS;

				case FilterOperator.NotContain:
					return CONST_CSS_NOTCONTAIN;

				case FilterOperator.BeginsWith:
					return CONST_CSS_BEGINWITH;

				case FilterOperator.EndsWith:
					return CONST_CSS_ENDSWITH;

				case FilterOperator.IsEmpty:
					return CONST_CSS_ISEMPTY;

				case FilterOperator.NotIsEmpty:
					return CONST_CSS_NOTISEMPTY;

				case FilterOperator.IsNull:
					return CONST_CSS_ISNULL;

				case FilterOperator.NotIsNull:
					return CONST_CSS_NOTISNULL;

				default:
					return "";
			}
		}


		/// <summary>
		/// A bool column gets a check box and a clear link, then returns early: it has no drop-down
		/// list and base.CreateChildControls is not called. Other types get an editor, a drop-down
		/// button and, at run time, the operator list.
		/// </summary>
		protected override void CreateChildControls()
		{
			Table table = new Table();

			table.CellPadding = 0;
			table.CellSpacing = 0;

			TableRow row = new TableRow();
			TableCell cell = new TableCell();
			this.Controls.Add(table);
			table.Controls.Add(row);
			row.Controls.Add(cell);

			if (DataType.Equals(typeof(bool)))
			{
				cell.Controls.Add(this.CreateBooleanFilterBox());
				cell = new TableCell();
				cell.CssClass = CONST_CSS_CLEARBUTTON;
				cell.Controls.Add(this.CreateClearButton());
				row.Controls.Add(cell);
				return;
			}
			else
			{
				cell.Controls.Add(this.CreateFilterBox());
				cell = new TableCell();
				cell.CssClass = CONST_CSS_DROPDOWNBUTTON;
				cell.Controls.Add(this.CreateDropDownButton());
				row.Controls.Add(cell);
				// The operator list is left out in the designer, so only the table is shown there.
				if (!this.DesignMode)
				{
					// Added to this div beside the table rather than inside a cell.
					this.Controls.Add(this.CreateDropDownList());
				}
			}


			base.CreateChildControls();
		}

		private Control CreateClearButton()
		{
			HtmlAnchor clearFilterButton = new HtmlAnchor();
			clearFilterButton.Attributes.Add("class", string.Format("{0} {1}", CONST_CSS_LINK, CONST_CSS_CLEARFILTERBUTTONIMAGE));
			// A void script href keeps a click on the link from navigating.
			clearFilterButton.HRef = "javascript:void(0);";
			clearFilterButton.ID = CONST_ID_CLEARFILTERBUTTON;
			clearFilterButton.Title = "NoFilter";
			return clearFilterButton;
		}

		private Control CreateDropDownButton()
		{

			HtmlAnchor dropDownButton = new HtmlAnchor();
			dropDownButton.Attributes.Add("class", string.Format("{0} {1}", CONST_CSS_LINK, CONST_CSS_DROPDOWNBUTTONIMAGE));
			dropDownButton.HRef = "javascript:void(0);";
			dropDownButton.ID = CONST_ID_DROPDOWNBUTTON;
			return dropDownButton;
		}

		private Control CreateFilterBox()
		{
			HtmlGenericControl filterBox = new HtmlGenericControl("div");
			// The wrapper's class follows the current operator, for example C1Greater for Greater.
			string cssFilterOperator = this.GetCssClassByFilterOperator(this.FilterOperator);
			if (!cssFilterOperator.Equals(string.Empty))
			{
				filterBox.Attributes.Add("class", cssFilterOperator);
			}

			Control editor = null;


			// Only DateTime gets the date editor. TimeSpan, decimal, double and other non-string
			// types fall through to the numeric editor, even though TimeSpan shares the date
			// operator list.
			if (DataType.Equals(typeof(string)) || DataType.Equals(typeof(char)))
			{
				editor = CreateStringFilterBox();
			}
			else if (DataType.Equals(typeof(DateTime)))
			{
				editor = CreateDateTimeFilterBox();
			}
			else
			{
				//number type
				editor = this.CreateNumberFilterBox();
			}

			filterBox.Controls.Add(editor);
			return filterBox;
		}

		private Control CreateBooleanFilterBox()
		{
			CheckBox editor = new CheckBox();
			// Empty text leaves the box unchecked. Otherwise Convert.ToBoolean accepts only "True"
			// or "False" in any case and throws FormatException for text such as "1".
			editor.Checked = !FilterValue.Equals(string.Empty)
				&& Convert.ToBoolean(FilterValue);
			editor.CssClass = CONST_CSS_EDITOR;
			editor.ID = CONST_ID_CHECKBOX;
			return editor;
		}

		private Control CreateNumberFilterBox()
		{
			GaldaZo.C1NumericInput editor = new GaldaZo.C1NumericInput();
			editor.Width = System.Web.UI.WebControls.Unit.Pixel(100);
			editor.Text = FilterValue;
			editor.CssClass = CONST_CSS_EDITOR;
			editor.ID = CONST_ID_NUMBERICINPUT;
			editor.UseEmbeddedVisualStyles = this.GridOwner.UseEmbeddedVisualStyles;
			editor.VisualStyle = this.GridOwner.VisualStyle;
			editor.VisualStylePath = this.GridOwner.VisualStylePath;
			// Only these integer types force zero decimal places. byte, sbyte, float, double and
			// decimal keep the editor's default.
			if (DataType.Equals(typeof(Int16))
				|| DataType.Equals(typeof(int))
				|| DataType.Equals(typeof(Int64))
				|| DataType.Equals(typeof(UInt16))
				|| DataType.Equals(typeof(UInt32))
				|| DataType.Equals(typeof(UInt64))
				)
			{
				editor.DecimalPlaces = 0;
			}
			return editor;
		}

		private Control CreateDateTimeFilterBox()
		{
			HtmlAnchor dropDownCalendarButton = new HtmlAnchor();
			dropDownCalendarButton.Attributes.Add("class", CONST_CSS_DROPDOWNCALENDARBUTTON);
			dropDownCalendarButton.ID = CONST_ID_DROPDOWNCALENDARBUTTON;

			GaldaZo.C1DateInput editor = new GaldaZo.C1DateInput();
			// With no value, the null text is set to "", so the input shows blank instead of a
			// default date.
			if (FilterValue.Equals(string.Empty))
			{
				editor.ShowNullText = true;
				editor.NullText = "";
			}
            // When the grid is splitting, the input fills its container; otherwise it is a fixed
            // 100 pixels like the numeric editor.
            if (GridOwner.IsSpliting)
            {
                editor.Width = System.Web.UI.WebControls.Unit.Percentage(100);
            }
            else
            {
                editor.Width = System.Web.UI.WebControls.Unit.Pixel(100);
            }
			editor.Text = FilterValue;
			editor.CssClass = CONST_CSS_EDITOR;
			editor.ID = CONST_ID_DATEINPUT;
			editor.UpDownAlign = GaldaZo.ButtonsDisplayPosition.None;
			editor.UseEmbeddedVisualStyles = this.GridOwner.UseEmbeddedVisualStyles;
			editor.VisualStyle = this.GridOwner.VisualStyle;
			editor.VisualStylePath = this.GridOwner.VisualStylePath;
			// The date input is nested inside the calendar anchor, and the anchor is what goes
			// into the filter box.
			dropDownCalendarButton.Controls.Add(editor);
			return dropDownCalendarButton;
		}

		private TextBox CreateStringFilterBox()
		{
			TextBox editor = new TextBox();
			editor.Text = FilterValue;
			editor.CssClass = CONST_CSS_EDITOR;
			editor.ID = CONST_ID_TEXTBOX;
			return editor;
		}

		private Control CreateDropDownList()
		{
			HtmlGenericControl dropDownList = new HtmlGenericControl("div");
			dropDownList.ID = CONST_ID_DROPDOWNLIST;
			dropDownList.Attributes.Add("class", CONST_CSS_NESTEDLIST);
			dropDownList.Style.Add(HtmlTextWriterStyle.Display, "none");
			HtmlGenericControl listUl = new HtmlGenericControl("ul");

			listUl.Attributes.Add("class", CONST_CSS_LIST);
			dropDownList.Controls.Add(listUl);

			// FilterOperators builds a new array on each read, and the loop reads it once per
			// item. With 9 operators, item 0 gets "C1ListItem C1FirstListItem", item 1 gets
			// "C1ListItem C1AlternatingListItem" and item 8 gets "C1ListItem C1LastListItem". A
			// single item would get the first, last and combined classes together.
			for (int i = 0, cnt = this.FilterOperators.Length; i < cnt; i++)
			{
				FilterOperator fo = this.FilterOperators[i];
				StringBuilder cssListItem = new StringBuilder(CONST_CSS_LISTITEM);

				if (i == 0)
					cssListItem.AppendFormat(" {0}", CONST_CSS_FIRSTLISTITEM);

				if (i % 2 == 1)
					cssListItem.AppendFormat(" {0}", CONST_CSS_ALTERNATINGLISTITEM);

				if (i == cnt - 1)
					cssListItem.AppendFormat(" {0}", CONST_CSS_LASTLISTITEM);

				if (cnt == 1)
					cssListItem.AppendFormat(" {0}", CONST_CSS_FIRSTLASTLISTITEM);


				HtmlGenericControl listItem = new HtmlGenericControl("li");
				listItem.Attributes.Add("class", cssListItem.ToString());
				// The operator's integer value is written on the li, the anchor and the span, so
				// the clicked element carries it whichever one it is.
				listItem.Attributes.Add("FO", ((int)fo).ToString());
				listUl.Controls.Add(listItem);


				HtmlAnchor filterMenuItemLink = new HtmlAnchor();
				listItem.Controls.Add(filterMenuItemLink);
				filterMenuItemLink.Attributes.Add("FO", ((int)fo).ToString());
				// Only the entry that matches the current FilterOperator gets C1Selected.
				if (fo == this.FilterOperator)
				{
					filterMenuItemLink.Attributes.Add("class", string.Format("{0} {1}", CONST_CSS_LINK, CONST_CSS_SELECTED));
				}
				else
				{
					filterMenuItemLink.Attributes.Add("class", CONST_CSS_LINK);
				}

				HtmlGenericControl filterMenuItemTextNode = new HtmlGenericControl("span");
				filterMenuItemLink.Controls.Add(filterMenuItemTextNode);
				filterMenuItemTextNode.Attributes.Add("class", CONST_CSS_TEXTNODE);
				filterMenuItemTextNode.Attributes.Add("FO", ((int)fo).ToString());
				// The visible text is the enum member name, such as GreaterOrEqual, and it is not
				// localized.
				filterMenuItemTextNode.Controls.Add(new LiteralControl(fo.ToString()));
			}

			return dropDownList;
		}

		#endregion

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			// The class is set again on every render, so a CssClass set from outside is replaced,
			// and the control always starts closed.
			this.CssClass = string.Format("{0} {1}", CONST_CSS_FILTERCOLUMN, CONST_CSS_CLOSED);

			// Builds the children here if nothing earlier has, so they exist before the contents
			// are rendered.
			this.EnsureChildControls();

			base.AddAttributesToRender(writer);
		}
	}
}
