using System;
using System.Data;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Util.DLL2XSD;
using C1.Web.C1WebGrid.Design;
using C1.Util.Localization;

namespace C1.Web.C1WebGrid
{
	/// <summary>
	/// Represents a grid column that contains hyperlink text that can be bound to either a static formatted or indirectly 
    /// through the data source to render, for example, a mail link or link for further detailed information. 
	/// </summary>
    [Intellisense(true)]
	public class C1HyperLinkColumn: C1Column
	{
		/// <summary>
		/// Cached descriptors found on the first bind; ResetBindings clears them so a new data
		/// source is searched again.
		/// </summary>
		private PropertyDescriptor	_textProperty;
		private PropertyDescriptor	_navURLProperty;

		/// <summary>
		/// Creates a new <see cref="C1HyperLinkColumn"/> object.
		/// </summary>
		public C1HyperLinkColumn() : base() {}

		internal C1HyperLinkColumn(C1HyperLinkColumn other)
            : base(other)
		{
			DataNavigateUrlField			= other.DataNavigateUrlField;
			DataNavigateUrlFormatString		= other.DataNavigateUrlFormatString;
			DataTextField					= other.DataTextField;
			DataTextFormatString			= other.DataTextFormatString;
			NavigateUrl						= other.NavigateUrl;
			Target							= other.Target;
			Text							= other.Text;
        }

        internal override C1Column CreateCopy()
        {
            return new C1HyperLinkColumn(this);
        }

        /// <summary>
        /// Null and DBNull give an empty URL; with a format string, for example "page.aspx?id={0}"
        /// and 5, the result is "page.aspx?id=5".
        /// </summary>
        protected virtual string FormatDataNavigateUrlValue(object dataUrlValue)
        {
			string resultUrl = string.Empty;
			if ((null != dataUrlValue) && (System.DBNull.Value != dataUrlValue)) 
			{
				if (DataNavigateUrlFormatString.Length == 0)
					resultUrl = dataUrlValue.ToString();
				else 
					resultUrl= string.Format(DataNavigateUrlFormatString, dataUrlValue);
			}
			return resultUrl;
		}

		/// <summary>
		/// Same null, DBNull and format rules as the URL, applied to the link text.
		/// </summary>
		protected virtual string FormatDataTextValue(object dataTextValue)
		{
			string resultText = string.Empty;
			if ((null != dataTextValue) && (System.DBNull.Value != dataTextValue)) 
			{
				if (DataTextFormatString.Length == 0)
					resultText = dataTextValue.ToString();
				else 
					resultText= string.Format(DataTextFormatString, dataTextValue);
			}
			return resultText;
		}

		internal override void ResetBindings()
		{
			base.ResetBindings ();
			_navURLProperty = null;
			_textProperty = null;
		}

        internal override void OnInitializeCell(System.Web.UI.WebControls.TableCell cell, int index, C1ListItemType itemType)
		{
			base.OnInitializeCell(cell, index, itemType);

			// A GroupColumn item, HeaderItem or FooterItem has no hyperlinks.
			if (itemType != C1ListItemType.Header && itemType != C1ListItemType.Footer && itemType != C1ListItemType.GroupColumn)
			{
                HyperLink hyperLink = new HyperLink();
				hyperLink.Text = Text;
				hyperLink.NavigateUrl = NavigateUrl;
				hyperLink.Target = Target;

				// The handler is attached only when a data field is set, so static links skip
				// reflection.
				if (this.DataNavigateUrlField.Length != 0 || this.DataTextField.Length != 0)
					hyperLink.DataBinding += new System.EventHandler(this.OnDataBindColumn);

				cell.Controls.Add(hyperLink);
			}
		}

		private void OnDataBindColumn(object sender, System.EventArgs e)
		{
            HyperLink hyperLink = (HyperLink)sender;

            // The hyperlink's naming container must be the grid row; the cast throws otherwise.
            C1GridItem item = (C1GridItem)hyperLink.NamingContainer;
			object dataItem = item.DataItem;

			// Get the Text property by cached name, using Reflection if this is the first bind.
			if (null == _textProperty)
			{
				PropertyDescriptorCollection props = TypeDescriptor.GetProperties(dataItem);
				if (0 != DataTextField.Length) 
				{
					_textProperty = props.Find(DataTextField, true);
					// A missing field throws at run time; at design time it falls through to
					// placeholder text.
					if (null == _textProperty && !this.DesignMode)
						throw new Exception(Localizer.Text("DataTextField Not Found"));

				}
			}

            if (null == _navURLProperty)
            {
                PropertyDescriptorCollection props = TypeDescriptor.GetProperties(dataItem);
                if (0 != DataNavigateUrlField.Length)
                {
                    _navURLProperty = props.Find(DataNavigateUrlField, true);
                    if (null == _navURLProperty && !this.DesignMode)
                        throw new Exception(Localizer.Text("DataNavigateUrlField Not Found"));
                }
            }

			// Set the Text property if it is being data bound.
			if (null != _textProperty) 
			{
				hyperLink.Text = FormatDataTextValue(_textProperty.GetValue(dataItem));
			}
			else
				if (DesignMode && DataTextField.Length != 0) 
					hyperLink.Text = Localizer.Text("Databound");

			// Set the NavigateURL property if it is being data bound.
			if (null != _navURLProperty)
				hyperLink.NavigateUrl = FormatDataNavigateUrlValue(_navURLProperty.GetValue(dataItem));
			else
			{
				if (DesignMode && DataNavigateUrlField.Length != 0)
					hyperLink.NavigateUrl = "url";
			}
		}

		/// <summary>
		/// Gets or sets the field from the data source to bind to the column's 
        /// <see cref="System.Web.UI.WebControls.HyperLink.NavigateUrl"/> property.
		/// </summary>
		[
		DefaultValue(""),
        TypeConverter(typeof(BoundFieldConverter))
		]
		public virtual string DataNavigateUrlField
		{
			get{object o = ViewState["DataNavigateUrlField"]; return (o == null)? string.Empty:(string)o;}
			set{ViewState["DataNavigateUrlField"] = value;OnColumnChanged();}
		}

		/// <summary>
		/// Gets or sets the formatting that is applied to the URL field specified in the 
        /// <see cref="DataNavigateUrlField"/> property when it is bound to the column.
		/// </summary>
		[
		DefaultValue(""),
        TypeConverter(typeof(FormatConverter))
		]
		public virtual string DataNavigateUrlFormatString
		{
			get{object o = ViewState["DataNavigateUrlFormatString"]; return (o == null)? string.Empty:(string)o;}
			set{ViewState["DataNavigateUrlFormatString"] = value;OnColumnChanged();}
		}

		/// <summary>
        /// Gets or sets the field from the data source to bind to the column's 
        /// <see cref="P:System.Web.UI.WebControls.HyperLink.Text"/> property.
		/// </summary>
		[
		DefaultValue(""),
        TypeConverter(typeof(BoundFieldConverter))
		]
		public virtual string DataTextField
		{
			get{object o = ViewState["DataTextField"]; return (o == null)? string.Empty:(string)o;}
			set{ViewState["DataTextField"] = value;OnColumnChanged();}
		}

		/// <summary>
        /// Gets or sets the formatting that is applied to the value specified in the <see cref="DataTextField"/> property
        /// when it is bound to the column.
		/// </summary>
		[
		DefaultValue(""),
        TypeConverter(typeof(FormatConverter))
		]
		public virtual string DataTextFormatString
		{
			get{object o = ViewState["DataTextFormatString"]; return (o == null)? string.Empty:(string)o;}
			set{ViewState["DataTextFormatString"] = value;OnColumnChanged();}
		}

		/// <summary>
		/// Gets or sets the URL to link to when the hyperlink column is clicked.
		/// </summary>
		[
		DefaultValue("")
		]
		public virtual string NavigateUrl
		{
			get{object o = ViewState["NavigateUrl"]; return (o == null)? string.Empty:(string)o;}
			set{ViewState["NavigateUrl"] = value;OnColumnChanged();}
		}

		/// <summary>
		/// Gets or sets the target window or frame to display the Web page referenced by 
		/// the <see cref="C1HyperLinkColumn.NavigateUrl "/> property.
		/// </summary>
		[
		DefaultValue(""),
        TypeConverter(typeof(Design.TargetConverter))
		]
		public virtual string Target
		{
			get{object o = ViewState["Target"]; return (o == null)? string.Empty:(string)o;}
			set{ViewState["Target"] = value;OnColumnChanged();}
		}

		/// <summary>
		/// Gets or sets the text displayed for the hyperlinks in the column.
		/// </summary>
		[
		DefaultValue("")
		]
		public virtual string Text
		{
			get{object o = ViewState["Text"]; return (o == null)? string.Empty:(string)o;}
			set{ViewState["Text"] = value;OnColumnChanged();}
		}

        /// <summary>
        /// Falls back to a localised name when no static text is set.
        /// </summary>
        public override string ToString()
        {
            string text = Text;
            if ((null != text) && (text.Length >= 1))
                return text;
            return Localizer.Text("HyperLink Column");
        }
	}
}
