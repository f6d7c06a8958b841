using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Web.UI.Localization;
using System.ComponentModel;
using System.Web.UI.Design;
using System.Drawing.Design;

namespace C1.Web.UI.Controls.C1GridView
{
    /// <summary>
    /// The CalviNixField class represents the column that contains edit/update/select/delete/etc. commands.
    /// </summary>
    public class CalviNixField : C1BaseButtonField
    {
        /// <summary>
        /// These constants feed the DefaultValue and Json attributes and the fallbacks in
        /// RestoreStateFromJson. The *TEXT values are also the localizer keys and are passed as the
        /// fixed first text argument to GetContentControl in InitializeCell.
        /// </summary>
        private const bool DEF_CAUSESVALIDATION = true;
        private const string DEF_CANCELIMAGEURL = "";
        private const string DEF_CANCELTEXT = "Cancel";
        private const string DEF_DELETEIMAGEURL = "";
        private const string DEF_DELETETEXT = "Delete";
        private const string DEF_EDITIMAGEURL = "";
        private const string DEF_EDITTEXT = "Edit";
        private const string DEF_FILTERTEXT = "Filter";
        private const string DEF_FILTERIMAGEURL = "";
        private const string DEF_SELECTIMAGEURL = "";
        private const string DEF_SELECTTEXT = "Select";
        private const string DEF_UPDATEIMAGEURL = "";
        private const string DEF_UPDATETEXT = "Update";

        private const bool DEF_SHOWCANCELBUTTON = true;
        private const bool DEF_SHOWDELETEBUTTON = false;
        private const bool DEF_SHOWEDITBUTTON = false;
        private const bool DEF_SHOWFILTERBUTTON = false;
        private const bool DEF_SHOWSELECTBUTTON = false;

        private bool _showDeleteButton;
        private bool _showEditButton;
        private bool _showFilterButton;
        private bool _showSelectButton;

        // if set, the value is taken from the base class; otherwise the default value is used.
        private bool _isCausesValidationSet;

        /// <summary>
        /// The English initial texts are replaced by localized ones in the constructor.
        /// </summary>
        private string _cancelImageUrl = "";
        private string _cancelText = "Cancel";
        private string _deleteImageUrl = "";
        private string _deleteText = "Delete";
        private string _editImageUrl = "";
        private string _editText = "Edit";
        private string _filterText = "Filter";
        private string _filterImageUrl = "";
        private string _selectImageUrl = "";
        private string _selectText = "Select";
        private string _updateImageUrl = "";
        private string _updateText = "Update";
        private bool _showCancelButton = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="CalviNixField"/> class.
        /// </summary>
        public CalviNixField()
        {
            // Each text goes through its setter, so a localized string that differs from the
            // English initial value raises OnColumnChanged during construction.
            this.CancelText = C1Localizer.GetString(DEF_CANCELTEXT);
            this.DeleteText = C1Localizer.GetString(DEF_DELETETEXT);
            this.EditText = C1Localizer.GetString(DEF_EDITTEXT);
            this.FilterText = C1Localizer.GetString(DEF_FILTERTEXT);
            this.SelectText = C1Localizer.GetString(DEF_SELECTTEXT);
            this.UpdateText = C1Localizer.GetString(DEF_UPDATETEXT);
        }

        /// <summary>
        /// Gets or sets whether validation is performed 
        /// when the associated button control is clicked.
        /// </summary>
        [DefaultValue(DEF_CAUSESVALIDATION)]
        [Json(true, true, DEF_CAUSESVALIDATION)]
        public override bool CausesValidation
        {
            get
            {
                // Until the setter has run, this returns true whatever the base property holds.
                return this._isCausesValidationSet ? base.CausesValidation : DEF_CAUSESVALIDATION;
            }
            set
            {
                // Any assignment marks the value as set, including one equal to the default.
                this._isCausesValidationSet = true;
                base.CausesValidation = value;
            }
        }

        /// <summary>
        /// Gets or sets the URL to an image to display for the Cancel button in a <see cref="CalviNixField"/>
        /// field that is in edit mode.
        /// </summary>
        [Json(true, true, DEF_CANCELIMAGEURL)]
        [DefaultValue(DEF_CANCELIMAGEURL)]
        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        public virtual string CancelImageUrl
        {
            get
            {
                return this._cancelImageUrl;
            }
            set
            {
                if (this._cancelImageUrl != value)
                {
                    this._cancelImageUrl = value;
                    this.OnColumnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for the Cancel button in a <see cref="CalviNixField"/>
        /// column that is in edit mode.
        /// </summary>
        [Json(true, true, DEF_CANCELTEXT)]
        [DefaultValue(DEF_CANCELTEXT)]
        public virtual string CancelText
        {
            get
            {
                return this._cancelText;
            }
            set
            {
                if (this._cancelText != value)
                {
                    this._cancelText = value;
                    this.OnColumnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the URL to an image used for the delete button in a CalviNixField field.
        /// </summary>
        [Json(true, true, DEF_DELETEIMAGEURL)]
        [DefaultValue(DEF_DELETEIMAGEURL)]
        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        public virtual string DeleteImageUrl
        {
            get
            {
                return this._deleteImageUrl;
            }
            set
            {
                if (this._deleteImageUrl != value)
                {
                    this._deleteImageUrl = value;
                    this.OnColumnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the text to display for the delete button in a CalviNixField field.
        /// </summary>
        [Json(true, true, DEF_DELETETEXT)]
        [DefaultValue(DEF_DELETETEXT)]
        public virtual string DeleteText
        {
            get
            {
                return this._deleteText;
            }
            set
            {
                if (this._deleteText != value)
                {
                    this._deleteText = value;
                    this.OnColumnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the URL to an image to display for the editing command button in a CalviNixField field.
        /// </summary>
        [Json(true, true, DEF_EDITIMAGEURL)]
        [DefaultValue(DEF_EDITIMAGEURL)]
        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        public virtual string EditImageUrl
        {
            get
            {
                return this._editImageUrl;
            }
            set
            {
                if (this._editImageUrl != value)
                {
                    this._editImageUrl = value;
                    this.OnColumnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the text to display for the editing button in a CalviNixField field.
        /// </summary>
        [Json(true, true, DEF_EDITTEXT)]
        [DefaultValue(DEF_EDITTEXT)]
        public virtual string EditText
        {
            get
            {
                return this._editText;
            }
            set
            {
                if (this._editText != value)
                {
                    this._editText = value;
                    this.OnColumnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the text to display for the filter toggle button.
        /// </summary>
        [Json(true, true, DEF_FILTERTEXT)]
        [DefaultValue(DEF_FILTERTEXT)]
        public virtual string FilterText
        {
            get
            {
                return this._filterText;
            }
            set
            {
                if (this._filterText != value)
                {
                    this._filterText = value;
                    this.OnColumnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the URL to an image to display for the filter toggle button in a CalviNixField field.
        /// </summary>
        [Json(true, true, DEF_FILTERIMAGEURL)]
        [DefaultValue(DEF_FILTERIMAGEURL)]
        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        public virtual string FilterImageUrl
        {
            get
            {
                return this._filterImageUrl;
            }
            set
            {
                if (this._filterImageUrl != value)
                {
                    this._filterImageUrl = value;
                    this.OnColumnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the URL to an image to display for the select command button in a <see cref="CalviNixField"/> field.
        /// </summary>
        [Json(true, true, DEF_SELECTIMAGEURL)]
        [DefaultValue(DEF_SELECTIMAGEURL)]
        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        public virtual string SelectImageUrl
        {
            get
            {
                return this._selectImageUrl;
            }
            set
            {
                if (this._selectImageUrl != value)
                {
                    this._selectImageUrl = value;
                    this.OnColumnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the text to display for the select button in a <see cref="CalviNixField"/> field.
        /// </summary>
        [Json(true, true, DEF_SELECTTEXT)]
        [DefaultValue(DEF_SELECTTEXT)]
        public virtual string SelectText
        {
            get
            {
                return this._selectText;
            }
            set
            {
                if (this._selectText != value)
                {
                    this._selectText = value;
                    this.OnColumnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the URL to an image to display for the Update button in a <see cref="CalviNixField"/>
        /// field when the row is in edit mode.
        /// </summary>
        [Json(true, true, DEF_UPDATEIMAGEURL)]
        [DefaultValue(DEF_UPDATEIMAGEURL)]
        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        public virtual string UpdateImageUrl
        {
            get
            {
                return this._updateImageUrl;
            }
            set
            {
                if (this._updateImageUrl != value)
                {
                    this._updateImageUrl = value;
                    this.OnColumnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for the Update button in a <see cref="CalviNixField"/> field when the row is in edit mode.
        /// </summary>
        [Json(true, true, DEF_UPDATETEXT)]
        [DefaultValue(DEF_UPDATETEXT)]
        public virtual string UpdateText
        {
            get
            {
                return this._updateText;
            }
            set
            {
                if (this._updateText != value)
                {
                    this._updateText = value;
                    this.OnColumnChanged();
                }
            }
        }

        
        /// <summary>
        ///  Gets or sets a value indicating whether a Cancel button is displayed for each 
        /// <see cref="CalviNixField"/> field when the row is in edit mode.
        /// </summary>
        [DefaultValue(DEF_SHOWCANCELBUTTON)]
        [Json(true, true, DEF_SHOWCANCELBUTTON)]
        public bool ShowCancelButton
        {
            get
            {
                return this._showCancelButton;
            }
            set
            {
                if (this._showCancelButton != value)
                {
                    this._showCancelButton = value;
                    this.OnColumnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a Delete button is displayed for each 
        /// <see cref="CalviNixField"/> field at the specified row position.
        /// </summary>
        [Json(true, true, DEF_SHOWDELETEBUTTON)]
        [DefaultValue(DEF_SHOWDELETEBUTTON)]
        public bool ShowDeleteButton
        {
            get
            {
                return this._showDeleteButton;
            }
            set
            {
                if (this._showDeleteButton != value)
                {
                    this._showDeleteButton = value;
                    this.OnColumnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether edit buttons are displayed in the cells in a <see cref="CalviNixField"/> field. 
        /// When a row is not in edit mode, the button is an edit button; otherwise, the button is in update and cancel buttons.
        /// </summary>
        [Json(true, true, DEF_SHOWEDITBUTTON)]
        [DefaultValue(DEF_SHOWEDITBUTTON)]
        public bool ShowEditButton
        {
            get
            {
                return this._showEditButton;
            }
            set
            {
                if (this._showEditButton != value)
                {
                    this._showEditButton = value;
                    this.OnColumnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a Filter Toggle button 
        /// is displayed in the <see cref="CalviNixField"/> field.
        /// </summary>
        [Json(true, true, DEF_SHOWFILTERBUTTON)]
        [DefaultValue(DEF_SHOWFILTERBUTTON)]
        public bool ShowFilterButton
        {
            get
            {
                return this._showFilterButton;
            }
            set
            {
                if (this._showFilterButton != value)
                {
                    this._showFilterButton = value;
                    this.OnColumnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a select button is displayed 
        /// for each item in the <see cref="CalviNixField"/> field.
        /// </summary>
        [Json(true, true, DEF_SHOWSELECTBUTTON)]
        [DefaultValue(DEF_SHOWSELECTBUTTON)]
        public bool ShowSelectButton
        {
            get
            {
                return this._showSelectButton;
            }
            set
            {
                if (this._showSelectButton != value)
                {
                    this._showSelectButton = value;
                    this.OnColumnChanged();
                }
            }
        }

        /// <summary>
        /// Copies the properties of another CalviNixField object to the instance of CalviNixField the method is called on.
        /// </summary>
        /// <param name="other">The CalviNixField object from which to copy properties.</param>
        protected override void CopyPropertiesFrom(C1BaseField other)
        {
            base.CopyPropertiesFrom(other);

            CalviNixField otherCmd = other as CalviNixField;

            if (otherCmd != null)
            {
                // Copying always marks CausesValidation as set on the target, even when the source
                // never set it.
                this.CausesValidation = otherCmd.CausesValidation;
                this.CancelImageUrl = otherCmd.CancelImageUrl;
                this.CancelText = otherCmd.CancelText;
                this.DeleteImageUrl = otherCmd.DeleteImageUrl;
                this.DeleteText = otherCmd.DeleteText;
                this.EditImageUrl = otherCmd.EditImageUrl;
                this.EditText = otherCmd.EditText;
                this.FilterImageUrl = otherCmd.FilterImageUrl;
                this.FilterText = otherCmd.FilterText;
                this.SelectImageUrl = otherCmd.SelectImageUrl;
                this.SelectText = otherCmd.SelectText;
                this.ShowCancelButton = otherCmd.ShowCancelButton;
                this.ShowDeleteButton = otherCmd.ShowDeleteButton;
                this.ShowEditButton = otherCmd.ShowEditButton;
                this.ShowFilterButton = otherCmd.ShowFilterButton;
                this.ShowSelectButton = otherCmd.ShowSelectButton;
                this.UpdateImageUrl = otherCmd.UpdateImageUrl;
                this.UpdateText = otherCmd.UpdateText;
            }
        }

        /// <summary>
        /// Creates a new column object for this column type.
        /// </summary>
        /// <returns>A new column object for this column type.</returns>
        protected override C1BaseField CreateColumn()
        {
            return new CalviNixField();
        }

        /// <summary>
        /// Initializes the supplied <see cref="TableCell"/> to the contents 
        /// of the <see cref="C1GridViewRowType"/>/> and <see cref="C1GridViewRowState"/>
        /// Adds Filter button, Edit/Update/Delete/Select buttons 
        /// to the TableCell to control.
        /// </summary>
        /// <param name="cell">A TableCell object to initialize.</param>
        /// <param name="columnIndex">The zero-based index of the column in the <see cref="C1GridView.Columns"/> collection.</param>
        /// <param name="rowType">The row type of the cell in <see cref="C1GridView"/>/></param>        
        /// <param name="rowState">A bitwise combination of <see cref="C1GridViewRowState"/> values.</param>
        protected internal override void InitializeCell(TableCell cell, int columnIndex, C1GridViewRowType rowType, C1GridViewRowState rowState)
        {
            base.InitializeCell(cell, columnIndex, rowType, rowState);

            // The same grid row count is passed to every button created below.
            int rowsCount = this.GridOwner.Rows.Count;

            switch (rowType)
            {
                case C1GridViewRowType.DataRow:
                    // Edit-mode rows show only Update and Cancel, and only when ShowEditButton is
                    // on; Delete and Select appear only in rows that are not being edited.
                    if ((rowState & C1GridViewRowState.Edit) != 0)
                    {
                        if (this.ShowEditButton)
                        {
                            // When editing runs through callbacks, Update never triggers
                            // validation, whatever CausesValidation says.
                            cell.Controls.Add(this.GetContentControl(rowsCount, DEF_UPDATETEXT,
                                this.UpdateText,
                                !this.GridOwner.CallbackEditing && this.CausesValidation,
                                this.ValidationGroup,
                                this.UpdateImageUrl,
                                this.GridOwner.CallbackEditing));

                            // Cancel depends on ShowEditButton as well; ShowCancelButton alone
                            // adds nothing.
                            if (this.ShowCancelButton)
                            {
                                // The separator literal is inserted before Cancel because Update
                                // is always present here.
                                cell.Controls.Add(new LiteralControl("&nbsp"));
                                // Cancel never validates and uses no validation group.
                                cell.Controls.Add(this.GetContentControl(rowsCount, DEF_CANCELTEXT,
                                    this.CancelText,
                                    false,
                                    string.Empty,
                                    this.CancelImageUrl,
                                    this.GridOwner.CallbackEditing));
                            }
                        }
                    }
                    else
                    {
                        // Tracks whether a button is already in the cell, so separators go only
                        // between buttons and never before the first one.
                        bool spaceRequired = false;
                        if (this.ShowEditButton)
                        {
                            cell.Controls.Add(this.GetContentControl(rowsCount, DEF_EDITTEXT,
                                this.EditText,
                                false,
                                string.Empty,
                                this.EditImageUrl,
                                this.GridOwner.CallbackEditing));
                            spaceRequired = true;
                        }

                        if (this.ShowDeleteButton)
                        {
                            if (spaceRequired)
                            {
                                cell.Controls.Add(new LiteralControl("&nbsp"));
                            }
                            cell.Controls.Add(this.GetContentControl(rowsCount, DEF_DELETETEXT,
                                this.DeleteText,
                                false,
                                string.Empty,
                                this.DeleteImageUrl,
                                this.GridOwner.CallbackEditing));
                            spaceRequired = true;
                        }

                        if (this.ShowSelectButton)
                        {
                            if (spaceRequired)
                            {
                                cell.Controls.Add(new LiteralControl("&nbsp"));
                            }
                            // Select is driven by CallbackSelection rather than CallbackEditing.
                            cell.Controls.Add(this.GetContentControl(rowsCount, DEF_SELECTTEXT,
                                this.SelectText,
                                false,
                                string.Empty,
                                this.SelectImageUrl,
                                this.GridOwner.CallbackSelection));
                        }
                    }
                    break;
                // Filter rows get only the filter button; every other row type keeps just the
                // content added by the base class.
                case C1GridViewRowType.Filter:
                    if (this.ShowFilterButton)
                    {
                        cell.Controls.Add(this.GetContentControl(rowsCount, DEF_FILTERTEXT,
                                this.FilterText,
                                false,
                                string.Empty,
                                this.FilterImageUrl,
                                this.GridOwner.CallbackFiltering));
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns a System.String that represents the current CalviNixField.
        /// </summary>
        /// <returns>A System.String that represents the current CalviNixField.</returns>
        public override string ToString()
        {
            string baseValue = string.Empty;

            if (!string.IsNullOrEmpty(this.HeaderText))
            {
                baseValue = base.ToString();
            }
            else
            {
                // Flags are Edit = 1, Select = 2, Delete = 4. Only a single flag gets a specific
                // name; a combination such as Edit plus Delete (5), or no flag at all (0), gives
                // "Command Column". ShowFilterButton is not counted.
                int btnHash = 0;
                if (this.ShowEditButton)
                {
                    btnHash |= 1;
                }
                if (this.ShowSelectButton)
                {
                    btnHash |= 2;
                }
                if (this.ShowDeleteButton)
                {
                    btnHash |= 4;
                }

                switch (btnHash)
                {
                    case 1: // Edit, Update, Cancel
                        baseValue = C1Localizer.GetString("Edit, Update, Cancel");
                        break;

                    case 2: // Select
                        baseValue = C1Localizer.GetString(DEF_SELECTTEXT);
                        break;

                    case 4: // Delete
                        baseValue = C1Localizer.GetString(DEF_DELETETEXT);
                        break;

                    default: // unknown
                        baseValue = C1Localizer.GetString("Command Column");
                        break;
                }
            }
            return baseValue;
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

            // Fields are written directly, so no OnColumnChanged is raised. The texts revert to
            // the unlocalized English constants, not to the localized values set by the
            // constructor. CausesValidation is not handled in this method.
            if (map == null)
            {
                this._cancelImageUrl = DEF_CANCELIMAGEURL;
                this._cancelText = DEF_CANCELTEXT;
                this._deleteImageUrl = DEF_DELETEIMAGEURL;
                this._deleteText = DEF_DELETETEXT;
                this._editImageUrl = DEF_EDITIMAGEURL;
                this._editText = DEF_EDITTEXT;
                this._filterText = DEF_FILTERTEXT;
                this._filterImageUrl = DEF_FILTERIMAGEURL;
                this._selectImageUrl = DEF_SELECTIMAGEURL;
                this._selectText = DEF_SELECTTEXT;
                this._updateImageUrl = DEF_UPDATEIMAGEURL;
                this._updateText = DEF_UPDATETEXT;

                this._showCancelButton = DEF_SHOWCANCELBUTTON;
                this._showDeleteButton = DEF_SHOWDELETEBUTTON;
                this._showEditButton = DEF_SHOWEDITBUTTON;
                this._showFilterButton = DEF_SHOWFILTERBUTTON;
                this._showSelectButton = DEF_SHOWSELECTBUTTON;
            }
            else
            {
                this._cancelImageUrl = (map["CancelImageUrl"] == null) ? DEF_CANCELIMAGEURL : (string)map["CancelImageUrl"];
                this._cancelText = (map["CancelText"] == null) ? DEF_CANCELTEXT : (string)map["CancelText"];
                this._deleteImageUrl = (map["DeleteImageUrl"] == null) ? DEF_DELETEIMAGEURL : (string)map["DeleteImageUrl"];
                this._deleteText = (map["DeleteText"] == null) ? DEF_DELETETEXT : (string)map["DeleteText"];
                this._editImageUrl = (map["EditImageUrl"] == null) ? DEF_EDITIMAGEURL : (string)map["EditImageUrl"];
                this._editText = (map["EditText"] == null) ? DEF_EDITTEXT : (string)map["EditText"];
                this._filterText = (map["FilterText"] == null) ? DEF_FILTERTEXT : (string)map["FilterText"];
                this._filterImageUrl = (map["FilterImageUrl"] == null) ? DEF_FILTERIMAGEURL : (string)map["FilterImageUrl"];
                this._selectImageUrl = (map["SelectImageUrl"] == null) ? DEF_SELECTIMAGEURL : (string)map["SelectImageUrl"];
                this._selectText = (map["SelectText"] == null) ? DEF_SELECTTEXT : (string)map["SelectText"];
                this._updateImageUrl = (map["UpdateImageUrl"] == null) ? DEF_UPDATEIMAGEURL : (string)map["UpdateImageUrl"];
                this._updateText = (map["UpdateText"] == null) ? DEF_UPDATETEXT : (string)map["UpdateText"];

                // A non-null entry must be a boxed bool, or the cast throws InvalidCastException.
                this._showCancelButton = (map["ShowCancelButton"] == null) ? DEF_SHOWCANCELBUTTON : (bool)map["ShowCancelButton"];
                this._showDeleteButton = (map["ShowDeleteButton"] == null) ? DEF_SHOWDELETEBUTTON : (bool)map["ShowDeleteButton"];
                this._showEditButton = (map["ShowEditButton"] == null) ? DEF_SHOWEDITBUTTON : (bool)map["ShowEditButton"];
                this._showFilterButton = (map["ShowFilterButton"] == null) ? DEF_SHOWFILTERBUTTON : (bool)map["ShowFilterButton"];
                this._showSelectButton = (map["ShowSelectButton"] == null) ? DEF_SHOWSELECTBUTTON : (bool)map["ShowSelectButton"];
            }
        }
    }
}
