using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Reflection;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using C1.Web.UI.Localization;

namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// Provides the ability to specify a <see cref="C1GridView"/> control button column
	/// through code or declaratively.
	/// </summary>
	public class C1ButtonField : C1BaseButtonField
	{
		#region Static
		private static List<string> _knownCommands = new List<string>(new string[] { 
			"Cancel", 
			"Edit", 
			"Delete",
			"Select",
			"Update"
		});
		#endregion
		#region Private Vars

		private const string DEF_COMMANDNAME = "";
		private const string DEF_DATATEXTFIELD = "";
		private const string DEF_DATATEXTFORMATSTRING = "";
		private const string DEF_IMAGEURL = "";
		private const string DEF_TEXT = "";

		private PropertyDescriptor _textFieldDesc;


		private string _commandName = DEF_COMMANDNAME;
		private string _dataTextField = DEF_DATATEXTFIELD;
		private string _dataTextFormatString = DEF_DATATEXTFORMATSTRING;
		private string _imageUrl = DEF_IMAGEURL;
		private string _text = DEF_TEXT;
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="C1ButtonField"/> class.
		/// </summary>
		public C1ButtonField()
			: base()
		{
		}
		#endregion

		#region Override methods

		/// <summary>
		/// Creates an empty C1ButtonField object.
		/// </summary>
		protected override C1BaseField CreateColumn()
		{
			return new C1ButtonField();
		}

		/// <summary>
		/// Copies the properties of another C1ButtonField object into the current
		/// object.
		/// </summary>
		/// <param name="other">A C1ButtonField that represents the field to copy.</param>
		protected override void CopyPropertiesFrom(C1BaseField other)
		{
			base.CopyPropertiesFrom(other);

			C1ButtonField copySource = other as C1ButtonField;
			if (copySource != null)
			{
				CommandName = copySource.CommandName;
				DataTextField = copySource.DataTextField;
				DataTextFormatString = copySource.DataTextFormatString;
				ImageUrl = copySource.ImageUrl;
				Text = copySource.Text;
			}
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the command name to perform.
		/// </summary>
		/// <remarks>
		/// The <b>CommandName</b> is one of <see cref="C1GridView.SelectCommand"/>,
		/// <see cref="C1GridView.EditCommand"/>, <see cref="C1GridView.DeleteCommand"/>, <see cref="C1GridView.UpdateCommand"/>,
		/// <see cref="C1GridView.CancelCommand"/> or user defined value.
		/// </remarks>
		[DefaultValue(DEF_COMMANDNAME)]
		[Json(true, true, DEF_COMMANDNAME)]
		public virtual string CommandName
		{
			get
			{
				return _commandName;
			}
			set
			{
				if (_commandName != value)
				{
					_commandName = value;
					OnColumnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the field of the data item whose value to display as
		/// button text.
		/// </summary>
		[DefaultValue(DEF_DATATEXTFIELD)]
		[Json(true, true, DEF_DATATEXTFIELD)]
		[TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design")]
		public virtual string DataTextField
		{
			get
			{
				return _dataTextField;
			}
			set
			{
				if (_dataTextField != value)
				{
					_dataTextField = value;
					OnColumnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the structure for a formatted text string for the
		/// value that is displayed in column if DataTextField value.
		/// </summary>
		[TypeConverter("C1.Web.UI.Design.C1GridViewFormatConverter, C1.Web.UI.Design.3")]
		[DefaultValue(DEF_DATATEXTFORMATSTRING)]
		[Json(true, true, DEF_DATATEXTFORMATSTRING)]
		public virtual string DataTextFormatString
		{
			get
			{
				return _dataTextFormatString;
			}
			set
			{
				if (_dataTextFormatString != value)
				{
					_dataTextFormatString = value;
					OnColumnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the path to an image to display for the
		/// button control.
		/// </summary>
		[Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue(DEF_IMAGEURL)]
		[Json(true, true, DEF_IMAGEURL)]
		public virtual string ImageUrl
		{
			get
			{
				return _imageUrl;
			}
			set
			{
				if (_imageUrl != value)
				{
					_imageUrl = value;
					OnColumnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the caption to display for the button field.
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
				if (_text != value)
				{
					_text = value;
					OnColumnChanged();
				}
			}
		}

		/// <summary>
		/// Returns a string representation of C1ButtonField.
		/// </summary>
		public override string ToString()
		{
			if (HeaderText != string.Empty)
				return base.ToString();
			if (CommandName != string.Empty)
				return C1Localizer.GetString(CommandName);
			return C1Localizer.GetString("Button");
		}

		#endregion

		#region Protected and internal Methods

		protected virtual string FormatDataTextValue(object dataTextValue)
		{
			string text = string.Empty;
			if (dataTextValue != null && dataTextValue != DBNull.Value)
			{
				if (DataTextFormatString.Length == 0)
				{
					text = dataTextValue.ToString();
				}
				else
				{
					text = string.Format(DataTextFormatString, dataTextValue);
				}
			}

			return text;
		}

		/// <summary>
		/// Performs initialization tasks such as setting the default header text.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			// invalidate the cache of the property descriptor of the DataTextField when the field is initialized
			this._textFieldDesc = null;
		}

		/// <summary>
		/// Initializes the cells of a button column based on the state of
		/// the row they will belong to.
		/// </summary>
		/// <param name="cell">The cell to initialize.</param>
		/// <param name="columnIndex">The index of the field that the cell belongs to.</param>
		/// <param name="rowType">A value in the <see cref="C1GridViewRowType"/> enumeration.</param>
		/// <param name="rowState">A bitwise combination of <see cref="C1GridViewRowState"/> enumeration.</param>
		/// <remarks>
		/// The cell used to control the button created by ButtonField class is different from other field classes.
		/// It initializes a cell which contains a Web control that represents the button corresponding with the
		/// <see cref="CommandName"/> property.
		/// </remarks>
		protected internal override void InitializeCell(TableCell cell, int columnIndex, C1GridViewRowType rowType, C1GridViewRowState rowState)
		{
			base.InitializeCell(cell, columnIndex, rowType, rowState);

			string commandName = CommandName;
			switch (rowType)
			{
				case C1GridViewRowType.DataRow:
					bool isCallback = false;
					bool isKnown = C1ButtonField._knownCommands.IndexOf(commandName) >= 0;
					if (isKnown)
					{
						if (commandName == "Select")
						{
							if (this.GridOwner.CallbackSelection)
								isCallback = true;
						}
						else
						{
							if (this.GridOwner.CallbackEditing)
								isCallback = true;
						}
					}
					bool forceUseOfButton =
						(isKnown && commandName != "Update") ? 
						true : isCallback;

					System.Web.UI.Control target =  this.GetContentControl(GridOwner.Rows.Count, commandName, this.Text,
						!forceUseOfButton && this.CausesValidation,
						forceUseOfButton ? string.Empty : this.ValidationGroup,
						this.ImageUrl, isCallback);
					if (DataTextField.Length != 0)
					{
						target.DataBinding +=
							new EventHandler(OnDataBindColumn);
					}
					cell.Controls.Add(target);
					break;
			}
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Handles the <b>DataBinding</b> event of ButtonField object.
		/// </summary>
		private void OnDataBindColumn(object sender, EventArgs e)
		{
			string text = C1Localizer.GetString("Databound");

			Control control = (Control)sender;
			object dataItem = ((C1GridViewRow)control.NamingContainer).DataItem;

			if (DataTextField.Length != 0)
			{
				this._textFieldDesc = TypeDescriptor.GetProperties(dataItem).Find(DataTextField, true);
				if (this._textFieldDesc == null)
				{
					if (!DesignMode)
						throw new System.Exception(C1Localizer.GetString("DataTextField Not Found"));
				}
				else
					text = FormatDataTextValue(this._textFieldDesc.GetValue(dataItem));
			}

			IButtonControl buttonSender = sender as IButtonControl;
			if (buttonSender != null)
			{
				buttonSender.Text = text;
			}
			else
			{
				((HyperLink)sender).Text = text;
			}
		}
		#endregion

		#region State handling

		/// <summary>
		/// Restores the state of the field from its deserialized JSON representation.
		/// </summary>
		/// <param name="state">The deserialized state.</param>
		protected override void RestoreStateFromJson(object state)
		{
			base.RestoreStateFromJson(state);

			Hashtable map = (Hashtable)state;
			if (map == null || map.Count == 0)
			{
				this._commandName = DEF_COMMANDNAME;
				this._dataTextField = DEF_DATATEXTFIELD;
				this._dataTextFormatString = DEF_DATATEXTFORMATSTRING;
				this._imageUrl = DEF_IMAGEURL;
				this._text = DEF_TEXT;
				return;
			}

			Object value;
			value = map["CommandName"];
			this._commandName = (value == null) ? DEF_COMMANDNAME : (string)value;
			value = map["DataTextField"];
			this._dataTextField = (value == null) ? DEF_DATATEXTFIELD : (string)value;
			value = map["DataTextFormatString"];
			this._dataTextFormatString = (value == null) ? DEF_DATATEXTFORMATSTRING : (string)value;
			value = map["ImageUrl"];
			this._imageUrl = (value == null) ? DEF_IMAGEURL : (string)value;
			value = map["Text"];
			this._text = (value == null) ? DEF_TEXT : (string)value;
		}

		#endregion
	}
}
