using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using C1.Web.UI.Localization;
using C1.Web.UI.Controls.C1GridView.Data;

namespace C1.Web.UI.Controls.C1GridView
{
    /// <summary>
    /// The C1CheckBoxField class implements the column functionality such as CheckBoxField.
    /// </summary>    
    public class C1CheckBoxField : C1BoundField
    {
        /// <summary>
        /// Must stay a constant: it feeds the DefaultValue and Json attributes and is also the
        /// fallback in RestoreStateFromJson.
        /// </summary>
        private const string DEF_TEXT = "";
        private string _text = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="C1CheckBoxField"/> class.
        /// </summary>
        public C1CheckBoxField()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1CheckBoxField"/> class.
        /// </summary>
        /// <param name="columnInfo">Column info.</param>
        internal C1CheckBoxField(ColumnInfo columnInfo)
            : base(columnInfo)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether the formatting of
        /// the data in a bound field is applied to the field's value
        /// when the field is in edit mode.
        /// </summary>
        /// <value>
        /// Always returns false.
        /// </value>
        [Json(false)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool ApplyFormatInEditMode
        {
            get
            {
                // The setter below discards its value, so assignments from markup or JSON have no
                // effect and this always reads false.
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets a value whether empty string values are automatically converted to a null when the underlying data source fields are updated.
        /// </summary>
        /// <remarks>
        /// Always returns false.
        /// </remarks>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Json(false)]
        public override bool ConvertEmptyStringToNull
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the field in the data source used to populate the column.
        /// </summary>
        [TypeConverter(typeof(DataSourceBooleanViewSchemaConverter))]
        public override string DataField
        {
            get
            {
                // Overridden only to attach the type converter; reading and writing still go
                // straight to the base property.
                return base.DataField;
            }
            set
            {
                base.DataField = value;
            }
        }

        /// <summary>
        /// Gets or sets a formatting string used to control
        /// how data bound to the column is displayed.
        /// </summary>
        /// <value>
        /// Always returns string.Empty (CheckBox field doesn't support formatting).
        /// </value>
        [Browsable(false)]
        [Json(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string DataFormatString
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether 
        /// field values are HTML-encoded before they are displayed in a bound field.
        /// </summary>
        /// <value>
        /// Always returns false.
        /// </value>
        [Json(false)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool HtmlEncode
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the text 
        /// specified by the System.Web.UI.WebControls.BoundField.DataFormatString property is
        /// HTML-encoded before it is displayed in a bound field.
        /// </summary>
        /// <value>
        /// Always returns false.
        /// </value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Json(false)]
        public override bool HtmlEncodeFormatString
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the text that is displayed for a System.DBNull value in a bound field.
        /// </summary>
        /// <value>
        /// Always returns string.Empty ("").
        /// </value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Json(false)]
        public override string NullDisplayText
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the text associated with each <see cref="CheckBox"/> in this <see cref="C1CheckBoxField"/>
        /// </summary>
        [DefaultValue(DEF_TEXT)]
        [Json(true, true, DEF_TEXT)]
        public virtual string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // Assigning an equal value does not raise OnColumnChanged.
                if (_text != value)
                {
                    _text = value;
                    OnColumnChanged();
                }
            }
        }

        /// <summary>
        /// Extracts the values in a row's cells and stores them in the specified dictionary.
        /// </summary>
        /// <param name="cell">The cell that contains the values to extract.</param>
        /// <param name="values">An System.Collections.IOrderedDictionary that stores the field values extracted from the row.</param>
        /// <param name="rowType">One of the <see cref="C1GridViewRowType"/> values.</param>
        /// <param name="rowState">A bitwise combination of <see cref="C1GridViewRowState"/> values.</param>
        /// <param name="includeReadonly">true to include the values of read-only fields; otherwise, false.</param>
        public override void ExtractValuesFromCell(System.Web.UI.WebControls.TableCell cell, IOrderedDictionary values, C1GridViewRowType rowType, C1GridViewRowState rowState, bool includeReadonly)
        {
            // Stays null unless a CheckBox is found, and then the dictionary is left untouched, so
            // any existing entry for DataField keeps its value.
            object newValue = null;

            if (cell.Controls.Count > 0)
            {
                // Only the first control is inspected, so this relies on the checkbox from
                // InitializeDataCell being the first control in the cell.
                CheckBox cb = cell.Controls[0] as CheckBox;

                if (cb != null)
                {
                    newValue = (object)cb.Checked;
                }
            }

            if (newValue != null)
            {
                // Overwrites an existing key rather than calling Add again, so extracting the same
                // cell twice replaces the value instead of failing on a duplicate key.
                if (!(values.Contains(this.DataField)))
                {
                    values.Add(this.DataField, newValue);
                }
                else
                {
                    values[this.DataField] = newValue;
                }
            }
        }

        /// <summary>
        /// Returns a System.String that represents the current C1CheckBoxField.
        /// </summary>
        /// <returns>A System.String that represents the current C1CheckBoxField.</returns>
        public override string ToString()
        {
            string baseValue = string.Empty;

            // The base text is used only when DataField is set; an empty or null DataField, or an
            // empty base result, falls back to the localized column name.
            if (!string.IsNullOrEmpty(this.DataField))
            {
                baseValue = base.ToString();
            }

            if (!string.IsNullOrEmpty(baseValue))
            {
                return baseValue;
            }

            return C1Localizer.GetString("CheckBox Column");
        }

        /// <summary>
        /// Creates a new column object for this column type.
        /// </summary>
        /// <returns>A new column object for this column type.</returns>
        protected override C1BaseField CreateColumn()
        {
            return new C1CheckBoxField();
        }

        /// <summary>
        /// Copies the properties of another C1CheckBoxField object to the instance of C1CheckBoxField the method is called on.
        /// </summary>
        /// <param name="other">The C1CheckBoxField object from which to copy properties.</param>
        protected override void CopyPropertiesFrom(C1BaseField other)
        {
            base.CopyPropertiesFrom(other);

            C1CheckBoxField otherEdit = other as C1CheckBoxField;

            if (otherEdit != null)
            {
                // Goes through the Text setter, so OnColumnChanged fires only when the copied text
                // differs.
                this.Text = otherEdit.Text;
            }
        }

        /// <summary>
        /// Gets the value of Checked property of System.Web.UI.WebControls.CheckBox
        /// based on whether the row is an alternating row.
        /// </summary>
        /// <param name="rowState">A bitwise combination of <see cref="C1GridViewRowState"/> values.</param>
        /// <returns>
        /// true if the row is not an alternating row; otherwise, false.
        /// </returns>
        protected override object GetDesignTimeValue(C1GridViewRowState rowState)
        {
            // For the design-time preview, normal rows show checked and alternating rows show
            // unchecked, so both states are visible.
            return ((rowState & C1GridViewRowState.Alternate) != 0) ? false : true;
        }

        /// <summary>
        /// Initializes the specified table cell to a checkbox.
        /// </summary>
        /// <param name="cell">A System.Web.UI.WebControls.TableCell object to initialize.</param>
        /// <param name="columnIndex">The zero-based index of the column in the System.Web.UI.WebControls.DataControlField.C1GridView.Columns collection.</param>
        /// <param name="rowType">One of the <see cref="C1GridViewRowType"/> values.</param>
        /// <param name="rowState">A bitwise combination of <see cref="C1GridViewRowState"/> values.</param>
        protected override void InitializeDataCell(System.Web.UI.WebControls.TableCell cell, int columnIndex, C1GridViewRowType rowType, C1GridViewRowState rowState)
        {
            CheckBox checkBox = new CheckBox();

            checkBox.Text = this.Text;

            // Outside edit mode the checkbox is only a disabled display of the value.
            if ((rowState & C1GridViewRowState.Edit) == 0)
            {
                checkBox.Enabled = false;
            }

            cell.Controls.Add(checkBox);

            // A hidden column gets no binding handler, so its checkbox stays unchecked.
            if (this.Visible)
            {
                checkBox.DataBinding += new EventHandler(this.OnDataBindField);
            }
        }

        /// <summary>
        /// Binds data of the data source to the checkbox.
        /// </summary>
        /// <param name="sender">The source of the System.Web.UI.Control.DataBinding event (checkbox).</param>
        /// <param name="e">System.EventArgs that contains no event data.</param>
        protected override void OnDataBindField(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;

            if (checkBox != null)
            {
                // Assumes the checkbox sits directly in a C1GridViewRow; any other naming
                // container makes this cast throw InvalidCastException.
                C1GridViewRow row = (C1GridViewRow)((Control)sender).NamingContainer;

                object value = this.GetValue(row);

                bool isChecked = false;

                // Null and DBNull both show as unchecked.
                if ((value != null)
                        && (!System.Convert.IsDBNull(value)))
                {
                    if (value is bool)
                    {
                        isChecked = (bool)value;
                    }
                    else
                    {
                        bool tValue;

                        // Non-bool values are parsed from their string form. "True", "false" and "
                        // TRUE " parse, while 1, "1" or "yes" fail and leave the box unchecked.
                        if (bool.TryParse(value.ToString(), out tValue))
                        {
                            isChecked = tValue;
                        }
                    }
                }

                checkBox.Checked = isChecked;
            }
        }

        /// <summary>
        /// Restores the column state from the deserialized json object.
        /// </summary>
        /// <param name="state">The deserialized json object.</param>
        protected override void RestoreStateFromJson(object state)
        {
            base.RestoreStateFromJson(state);

            // A null state passes the cast; any state that is not a Hashtable throws
            // InvalidCastException.
            System.Collections.Hashtable map = (System.Collections.Hashtable)state;

            // Writes the field directly, so no OnColumnChanged is raised. A missing or null "Text"
            // entry resets the value to DEF_TEXT.
            this._text = ((map == null) || (map["Text"] == null)) ? DEF_TEXT : (string)map["Text"];
        }
    }
}
