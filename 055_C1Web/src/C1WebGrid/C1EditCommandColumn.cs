using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Util.DLL2XSD;
using C1.Util.Localization;

namespace C1.Web.C1WebGrid
{
	/// <summary>
	/// Represents a grid column that contains Edit, Update, and Cancel buttons.
	/// </summary>
    [Intellisense(true)]
	public class C1EditCommandColumn : C1Column
	{
		/// <summary>
		/// Creates a new instance of the <see cref="C1EditCommandColumn"/> class.
		/// </summary>
		public C1EditCommandColumn()
		{
			// Set the default properties.
			if(ViewState["UpdateText"] == null)
                UpdateText = Localizer.Text("Update");
			if(ViewState["EditText"] == null)
                EditText = Localizer.Text("Edit");
			if(ViewState["CancelText"] == null)
                CancelText = Localizer.Text("Cancel");
		}

		/// <summary>
		/// Copy constructor used by CreateCopy; the setters also raise OnColumnChanged.
		/// </summary>
		internal C1EditCommandColumn(C1EditCommandColumn other)
            : base(other)
		{
			ButtonType	= other.ButtonType;
			CancelText	= other.CancelText;
			EditText	= other.EditText;
			UpdateText	= other.UpdateText;
        }

        internal override C1Column CreateCopy()
        {
            return new C1EditCommandColumn(this);
        }

		internal override void OnInitializeCell(TableCell cell, int index, C1ListItemType itemType)
		{
			base.OnInitializeCell(cell, index, itemType);

			// A Headeritem or FooterItem has no interactive items.
			if (itemType != C1ListItemType.Header && itemType != C1ListItemType.Footer)
			{
				WebControl control;

				// Edit rows get Update and Cancel separated by a non-breaking space; other data
				// rows get only Edit.
				if (itemType == C1ListItemType.EditItem)
				{
					control = null;
					if (ButtonType == ButtonColumnType.LinkButton)
					{
						ColorInheritingLinkButton update = new ColorInheritingLinkButton(); 
						control = update;
						update.CommandName = "Update";
						update.Text = UpdateText;
					}
					else
					{
						Button change = new Button();
						control = change;
						change.CommandName = "Update";
						change.Text = UpdateText;
					}
					cell.Controls.Add(control);
					cell.Controls.Add(new LiteralControl("&nbsp;"));
					if (ButtonType == ButtonColumnType.LinkButton)
					{
						ColorInheritingLinkButton cancel = new ColorInheritingLinkButton(); 
						control = cancel;
						cancel.CommandName = "Cancel";
						cancel.Text = CancelText;
						// Cancel skips page validation so that invalid input cannot block leaving
						// edit mode.
						cancel.CausesValidation = false;
					}
					else
					{
						Button abort = new Button();
						control = abort;
						abort.CommandName = "Cancel";
						abort.Text = CancelText;
						abort.CausesValidation = false;
					}
					cell.Controls.Add(control);
					// Returns early so that edit rows never also get an Edit button.
					return;
				}
				
				WebControl edit = null;
				if (ButtonType == ButtonColumnType.LinkButton)
				{
					ColorInheritingLinkButton left = new ColorInheritingLinkButton(); 
					edit = left;
					left.CommandName = "Edit";
					left.Text = EditText;
					// Entering edit mode skips validation, like Cancel; only Update validates.
					left.CausesValidation = false;
				}
				else
				{
					Button up = new Button();
					edit = up;
					up.CommandName = "Edit";
					up.Text = EditText;
					up.CausesValidation = false;
				}
				cell.Controls.Add(edit);
			}
		}

		/// <summary>
		/// Gets or sets the button's type for the column.
        /// <see cref="ButtonColumnType"/> 
		/// </summary>
		[
		DefaultValue(typeof(ButtonColumnType) , "LinkButton")
		]
		public virtual ButtonColumnType ButtonType
		{
			get{object o = ViewState["ButtonType"]; return (o == null)? ButtonColumnType.LinkButton:(ButtonColumnType)o;}
			set{ViewState["ButtonType"] = value;OnColumnChanged();}
		}

		/// <summary>
		/// Gets or sets the text for the grid's Cancel button.
		/// </summary>
		public virtual string CancelText
		{
			get{object o = ViewState["CancelText"]; return (o == null)? string.Empty:(string)o;}
			set{ViewState["CancelText"] = value;OnColumnChanged();}
		}

		/// <summary>
		/// Gets or sets the text for the grid's Edit button.
		/// </summary>
		public virtual string EditText
		{
			get{object o = ViewState["EditText"]; return (o == null)? string.Empty:(string)o;}
			set{ViewState["EditText"] = value;OnColumnChanged();}
		}

		/// <summary>
		/// Gets or sets the text for the grid's Update button.
		/// </summary>
		public virtual string UpdateText
		{
			get{object o = ViewState["UpdateText"]; return (o == null)? string.Empty:(string)o;}
			set{ViewState["UpdateText"] = value;OnColumnChanged();}
		}

        public override string ToString()
        {
            if (this.HeaderText != string.Empty)
                return this.HeaderText;
            // Without a header, lists the three button texts, using localised defaults for empty
            // ones, for example "Edit,Update,Cancel".
            return ((EditText.Length == 0) ? Localizer.Text("Edit") : EditText) + 
                "," + ((UpdateText.Length == 0) ? Localizer.Text("Update") : UpdateText) + 
                "," + ((CancelText.Length == 0) ? Localizer.Text("Cancel") : CancelText);
        }
	}
}
