#region ä½¿ç¨à·¦
using System;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Collections;
using System.Collections.Specialized;
#endregion

namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// Represents a column that is rendered with templates.
	/// </summary>
	[Layout(LayoutType.None)]
	public class  C1TemplateField : C1Field
	{

		#region å¿å¶é    

		private const bool DEF_CONVERTEMPTYSTRINGTONULL = true;

		private ITemplate _alternatingItemTemplate;
		private ITemplate _editItemTemplate;
		private ITemplate _footerTemplate;
		private ITemplate _headerTemplate;
		private ITemplate _itemTemplate;
		private C1GridViewUpdateBindingCollection _updateBindings;
		private bool _convertEmptyStringToNull = DEF_CONVERTEMPTYSTRINGTONULL;
		#endregion

		#region µµ

		/// <summary>
		/// Initializes a new instance of the C1TemplateField class.
		/// </summary>
        public C1TemplateField()
            : base()
        {
        }
		#endregion

		#region Properties


		/// <summary>
		/// Gets or sets a value indicating whether an empty String object("") is automatically converted to a null reference when 
		/// the column is converted to a data field. 
		/// </summary>
		[DefaultValue(DEF_CONVERTEMPTYSTRINGTONULL)]
        [Json(true, true, true)]
		public virtual bool ConvertEmptyStringToNull
		{
			get
			{
				return _convertEmptyStringToNull;
			}
			set
			{
				_convertEmptyStringToNull = value;
			}
		}

		/// <summary>
		/// Gets or sets the template used to display alternating items in the column.
		/// </summary>
		[NotifyParentProperty(true)]
		[TemplateContainer(typeof(IDataItemContainer), BindingDirection.TwoWay)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public virtual ITemplate AlternatingItemTemplate
		{
			get
			{
				return _alternatingItemTemplate;
			}
			set
			{
				_alternatingItemTemplate = value;
				OnColumnChanged();
			}
		}

		/// <summary>
		/// Gets or sets the template used to display the edit item for each item in the column. This property is used in a 
		/// edit state.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TemplateContainer(typeof(IDataItemContainer), BindingDirection.TwoWay)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[NotifyParentProperty(true)]
		public virtual ITemplate EditItemTemplate
		{
			get
			{
				return _editItemTemplate;
			}
			set
			{
				_editItemTemplate = value;
				OnColumnChanged();
			}
		}

		/// <summary>
		/// Gets or sets the template used to display the footer.
		/// </summary>
		[TemplateContainer(typeof(IDataItemContainer))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		public virtual ITemplate FooterTemplate
		{
			get
			{
				return _footerTemplate;
			}
			set
			{
				_footerTemplate = value;
				OnColumnChanged();
			}
		}

		/// <summary>
		/// Gets or sets the template used to display the header.
		/// </summary>
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(IDataItemContainer))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public virtual ITemplate HeaderTemplate
		{
			get
			{
				return _headerTemplate;
			}
			set
			{
				_headerTemplate = value;
				OnColumnChanged();
			}
		}

		/// <summary>
		/// Gets or sets the template used to display each item in the column.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(IDataItemContainer), BindingDirection.TwoWay)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		public virtual ITemplate ItemTemplate
		{
			get
			{
				return _itemTemplate;
			}
			set
			{
				_itemTemplate = value;
				OnColumnChanged();
			}
		}

		/// <summary>
		/// Gets a C1GridViewUpdateBindingCollection object, which maps form field input to database fields 
		/// in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1GridViewUpdateBindingsEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[NotifyParentProperty(true)]
		public C1GridViewUpdateBindingCollection UpdateBindings
		{
			get
			{
				if (_updateBindings == null)
				{
					_updateBindings = new C1GridViewUpdateBindingCollection();
					if (IsTrackingViewState)
						((IStateManager)_updateBindings).TrackViewState();
				}
				return _updateBindings;
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Copies the values bound by the row's two-way template into values, overwriting keys that
		/// already exist. Nothing is added when cell is null or the chosen template is not
		/// bindable, as with a template built in code.
		/// </summary>
		public override void ExtractValuesFromCell(TableCell cell, IOrderedDictionary values, C1GridViewRowType rowType, C1GridViewRowState rowState, bool includeReadonly)
		{
			if (cell != null)
			{

				// The template is picked the same way InitializeCell picks it, so the values are
				// read from the controls that were actually created. In edit state the alternating
				// template is never used.
				ITemplate template = ItemTemplate;
				if ((rowState & C1GridViewRowState.Edit) == 0 && (rowState & C1GridViewRowState.Alternate) != 0 && AlternatingItemTemplate != null)
				{
					template = AlternatingItemTemplate;
				}
				if ((rowState & C1GridViewRowState.Edit) != 0 && EditItemTemplate != null)
				{
					template = EditItemTemplate;
				}
				IBindableTemplate bindableTemplate = template as IBindableTemplate;
				if (bindableTemplate != null)
				{
					bool nullTest = ConvertEmptyStringToNull;
					foreach (DictionaryEntry de in bindableTemplate.ExtractValues(cell))
					{
						object o = de.Value;
						// With ConvertEmptyStringToNull on, an empty text box yields null rather
						// than "", so a blank entry clears the field instead of storing an empty
						// string.
						if (nullTest && (o is string) && ((string)o).Length == 0)
							o = null;
						if (values.Contains(de.Key))
						{
							values[de.Key] = o;
						}
						else
						{
							values.Add(de.Key, o);
						}
					}
				}
			}
		}

		/// <summary>
		/// Templates cannot go into view state, so the column always reports data that has to be
		/// carried separately.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override bool HasUnviewstatedData
		{
			get
			{
				return true;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override void LoadUnviewstatedData(object data)
		{
			if (data != null)
			{
				// The slot order must match SaveUnviewstatedData: 0 base data, 1 edit, 2 footer, 3
				// header, 4 item, 5 alternating. A null slot leaves the current template in place.
				object[] unviewstatedData = (object[])data;
				base.LoadUnviewstatedData(unviewstatedData[0]);
				if (unviewstatedData[1] != null)
				{
					_editItemTemplate = (ITemplate)unviewstatedData[1];
				}
				if (unviewstatedData[2] != null)
				{
					_footerTemplate = (ITemplate)unviewstatedData[2];
				}
				if (unviewstatedData[3] != null)
				{
					_headerTemplate = (ITemplate)unviewstatedData[3];
				}
				if (unviewstatedData[4] != null)
				{
					_itemTemplate = (ITemplate)unviewstatedData[4];
				}
				if (unviewstatedData[5] != null)
				{
					_alternatingItemTemplate = (ITemplate)unviewstatedData[5];
				}
			}
		}

		protected internal override object SaveUnviewstatedData()
		{
			object[] unviewstatedData = new object[] {base.SaveUnviewstatedData(),
					_editItemTemplate,
					_footerTemplate,
					_headerTemplate,
					_itemTemplate,
					_alternatingItemTemplate};
			// Returns null when the base data and all five templates are null, so an empty column
			// carries nothing.
			if (!AllIsNull(unviewstatedData))
			{
				return unviewstatedData;
			}
			return null;
		}

		protected override C1BaseField CreateColumn()
		{
			return new C1TemplateField();
		}

		/// <summary>
		/// Templates are shared by reference with the source column. The update bindings are copied
		/// into a new collection, so the two columns never share it.
		/// </summary>
		protected override void CopyPropertiesFrom(C1BaseField other)
		{
			base.CopyPropertiesFrom(other);

			C1TemplateField dest = other as C1TemplateField;
			if (dest != null)
			{
				this.ConvertEmptyStringToNull = dest.ConvertEmptyStringToNull;
				this._alternatingItemTemplate = dest._alternatingItemTemplate;
				this._editItemTemplate = dest._editItemTemplate;
				this._footerTemplate = dest._footerTemplate;
				this._headerTemplate = dest._headerTemplate;
				this._itemTemplate = dest._itemTemplate;
				if (dest._updateBindings != null)
				{
					this._updateBindings = new C1GridViewUpdateBindingCollection();
					((ICreateable)this._updateBindings).CopyFrom(dest._updateBindings);
				}
				else
					_updateBindings = null;
			}
		}

		/// <summary>
		/// Creates a new cell and adds it to the specified row based on cell type.
		/// </summary>
		/// <param name="cell">The cell to initialize.</param>
		/// <param name="rowType">One of the <see cref="C1GridViewRowType" /> enumeration values.</param>
		/// <param name="rowState">A combination of C1GridViewRowState enumeration values.</param>
		/// <param name="columnIndex">The zero based index of the column to initialize.</param>
		protected internal override void InitializeCell(TableCell cell, int columnIndex, C1GridViewRowType rowType, C1GridViewRowState rowState)
		{
			base.InitializeCell(cell, columnIndex, rowType, rowState);

			ITemplate template = null;
			switch (rowType)
			{
				case C1GridViewRowType.Header:
					template = _headerTemplate;
					break;

				case C1GridViewRowType.Footer:

					template = _footerTemplate;
					break;

				// In edit state an alternating template is never used; a row falls back to the
				// item template when it has no edit template.
				case C1GridViewRowType.DataRow:
					// Determine which template is going to be used
					template = _itemTemplate;
					if ((rowState & C1GridViewRowState.Edit) != 0)
					{
						if (_editItemTemplate != null)
						{
							template = _editItemTemplate;
						}
					}
					else if ((rowState & C1GridViewRowState.Alternate) != 0 &&
							_alternatingItemTemplate != null)
						template = _alternatingItemTemplate;
					break;
			}

			// A row type other than header, footer or data row, or a template that is not set,
			// leaves the cell holding only what the base class put in it.
			if (template != null)
			{
				template.InstantiateIn(cell);
			}

		}

		/// <summary>
		/// Marks the starting point to begin tracking and saving changes to the control as part of the view state.
		/// </summary>
		protected override void TrackViewState()
		{
			base.TrackViewState();
			((IStateManager)this.UpdateBindings).TrackViewState();
		}

		/// <summary>
		/// ViewState overload.
		/// </summary>
		/// <returns>Object which contain current state.</returns>
		protected override object SaveViewState()
		{
			// The bindings' state goes into this column's ViewState before the base save runs, so
			// it is carried in the same state object.
			object updateBindings = ((IStateManager)this.UpdateBindings).SaveViewState();
			if (updateBindings != null)
			{
				ViewState["UpdateBindings"] = updateBindings;
			}
			return base.SaveViewState();
		}

		/// <summary>
		/// Loads the state stored earlier.
		/// </summary>
		/// <param name="savedState">State object.</param>
		protected override void LoadViewState(object savedState)
		{
			base.LoadViewState(savedState);
			object updateBindings = ViewState["UpdateBindings"];
			if (updateBindings != null)
			{
				object[] states = (object[])((object[])updateBindings);
				// Placeholder bindings are added first so the collection has at least as many
				// entries as saved states. For example, 3 saved states and 1 existing binding add
				// 2 new ones before the states are applied.
				for (int count = states.Length - this.UpdateBindings.Count, i = 0; i < count; i++)
				{
					this.UpdateBindings.Add(new C1GridViewUpdateBinding());
				}
				((IStateManager)this.UpdateBindings).LoadViewState(updateBindings);
			}
		}

		/// <summary>
		/// Returns the string that represents the content of this column.
		/// </summary>
		/// <returns>String object.</returns>
		public override string ToString()
		{
			if (!String.IsNullOrEmpty(HeaderText))
				return HeaderText;
			else
				return C1.Web.UI.Localization.C1Localizer.GetString("Template Column");
		}
		#endregion

		#region Json
		protected override void RestoreStateFromJson(object state)
		{
			base.RestoreStateFromJson(state);
			var hash = (Hashtable)state;
            var data = (hash == null) ? null : hash["ConvertEmptyStringToNull"];
            // A missing or null value restores the default of true, matching
            // DEF_CONVERTEMPTYSTRINGTONULL.
            _convertEmptyStringToNull = (data == null) ? true : (bool)data;
		}
		#endregion
	}
}
