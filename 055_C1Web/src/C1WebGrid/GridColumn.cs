/*
 * Defines a grid column whose cells are built from templates, together with a typed collection of
 * update bindings. Setting any of its four templates calls OnColumnChanged. OnCellBinding picks a
 * template by row type and instantiates it into the cell. The update bindings are created on first
 * access and kept in view state under the "UpdateBindings" key, alongside the column's own state.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using C1.Util.DLL2XSD;
using C1.Util.Localization;

using C1.Web.C1WebGrid.Util.Serialization;
using C1.Web.C1WebGrid.Design;

namespace C1.Web.C1WebGrid
{
	/// <summary>
	/// Represents a column of the C1WebGrid control whose cells are built from templates.
	/// </summary>

	[
	Layout(LayoutTypeFlags.None),
	C1.Util.DLL2XSD.Intellisense(true)
	]
	public class C1TemplateColumn: C1Column
	{
		#region Templates
		
		ITemplate _editTemplate=null;
		ITemplate _footerTemplate=null;
		ITemplate _headerTemplate=null;
		ITemplate _itemTemplate=null;
		
		/// <summary>
		/// Stays null until UpdateBindings is first read, or until the copy constructor fills it.
		/// </summary>
		GridUpdateBindingCollection m_bindings = null;
		
		/// <summary>
		/// Used for EditItem rows; when null, OnCellBinding falls back to ItemTemplate.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TemplateContainer(typeof(C1GridItem))]
		[NotifyParentProperty(true)]
		public virtual ITemplate EditItemTemplate 
		{	
			get 
			{
				return _editTemplate;
			}
			set 
			{
				_editTemplate = value;
				this.OnColumnChanged();
			}
		}
		
		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TemplateContainer(typeof(C1GridItem))]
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
				this.OnColumnChanged();
			}
		}		
		
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TemplateContainer(typeof(C1GridItem))]
		[NotifyParentProperty(true)]
		public virtual ITemplate HeaderTemplate 
		{	
			get 
			{
				return _headerTemplate;
			}
			set 
			{
				_headerTemplate = value;
				this.OnColumnChanged();
			}
		}
		
		/// <summary>
		/// Used for Item, AlternatingItem and SelectedItem rows, and for EditItem rows when there
		/// is no edit template.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TemplateContainer(typeof(C1GridItem))]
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
				this.OnColumnChanged();
			}
		}

		#endregion

		#region Bindings and BoundColumnBase overrides


		[Editor(typeof(Design.UpdateBindingsEditor), typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[NotifyParentProperty(true)]
		public GridUpdateBindingCollection UpdateBindings
		{
			get
			{
				// A collection created after tracking has begun starts tracking at once, so later
				// changes still reach view state.
				if (m_bindings == null)
				{
					m_bindings = new GridUpdateBindingCollection();
					if (IsTrackingViewState)
						((IStateManager)m_bindings).TrackViewState(); 
				}
				return m_bindings;
			}
		}

		protected override void TrackViewState()
		{
			// Reading UpdateBindings here forces the collection to exist, so its changes are
			// tracked from the start.
			base.TrackViewState ();
			((IStateManager)this.UpdateBindings).TrackViewState(); 
		}

		protected override object SaveViewState()
		{
			object bindingState = ((IStateManager)this.UpdateBindings).SaveViewState(); 
			// Binding state is stored in ViewState before base.SaveViewState runs, so it is
			// included in what the base saves. When the bindings have nothing to save, the key is
			// left unset.
			if (bindingState != null)
				ViewState["UpdateBindings"] = bindingState; 

			return base.SaveViewState ();
		}

		protected override void LoadViewState(object savedState)
		{
			// Base state is loaded first so that ViewState["UpdateBindings"] is available before
			// the bindings read it.
			base.LoadViewState(savedState);

			object bindstate = ViewState["UpdateBindings"];
			if (bindstate != null)
				((IStateManager)this.UpdateBindings).LoadViewState(bindstate); 
		}
		#endregion

		public C1TemplateColumn()
			: base()
		{
		}

		/// <summary>
		/// Template objects are shared by reference. Bindings go into a new collection in which
		/// each one is a new GridUpdateBinding built from the original; null bindings stay null.
		/// </summary>
		internal C1TemplateColumn(C1TemplateColumn other)
			: base((C1Column)other)
		{
			_editTemplate = other._editTemplate;
			_footerTemplate = other._footerTemplate;
			_headerTemplate = other._headerTemplate;
			_itemTemplate = other._itemTemplate;
			if (other.m_bindings != null)
			{
				m_bindings = new GridUpdateBindingCollection();
				m_bindings.CopyFrom(other.m_bindings);
			}
		}

		internal override C1Column Clone()
		{
			return new C1TemplateColumn(this);
		}


		/// <summary>
		/// Pager, Separator and group rows match no case, so t stays null and the cell keeps what
		/// base binding gave it.
		/// </summary>
		internal override void OnCellBinding(TableCell cell, int col, C1ListItemType itemType)
		{
			base.OnCellBinding(cell, col, itemType);
			
			ITemplate t = null;
			switch(itemType)
			{
				case C1ListItemType.Header:
					t = _headerTemplate;
					break;
				case C1ListItemType.Footer:
					t = _footerTemplate;
					break;
				case C1ListItemType.AlternatingItem:
				case C1ListItemType.Item:
				case C1ListItemType.SelectedItem:
					t = _itemTemplate;
					break;
				case C1ListItemType.EditItem:
					if(_editTemplate == null)
						t = _itemTemplate;
					else
						t = _editTemplate;
					break;
			}
			if(t != null)
			{
				// Clears any text in the cell before the template's controls are added.
				cell.Text = string.Empty;
				t.InstantiateIn(cell);
			}
		}

		//override ToString		
		public override string ToString()
		{
			// Returns the header text when it is non-empty, and otherwise the localized "Template
			// Column" text.
			string s = this.HeaderText;
			if (s != null && s.Length >= 1)
				return s;
			else
				return Localizer.GetString("Template Column");
			
		}
	}

	/// <summary>
	/// Grid-specific binding type, so that the collection's indexer can return a typed element.
	/// </summary>
	public class GridUpdateBinding : C1.Web.Data.WebControls.UpdateBinding
	{
		public GridUpdateBinding()
			: base()
		{
		}

		internal GridUpdateBinding(C1.Web.Data.WebControls.UpdateBinding other)
			: base(other)
		{
		}
	}
	/// <summary>
	/// A collection of update bindings, that map the bound fields in the grid to 
	/// its associated update controls (such as data-bound textboxes). This collection is used 
	/// only for initializing bound edit controls.
	/// </summary>
	public class GridUpdateBindingCollection : C1.Web.Data.WebControls.UpdateBindingCollection
	{
		/// <summary>
		/// Creates new instance of the collection.
		/// </summary>
		public GridUpdateBindingCollection()
			: base()
		{
		}

		/// <summary>
		/// Adds an update binding for the specified column.
		/// </summary>
		/// <param name="binding">The update binding to add.</param>
		public void Add(GridUpdateBinding binding)
		{
			this.List.Add(binding);
		}

		/// <summary>
		/// A <see cref="GridUpdateBinding" /> at the specified index.
		/// </summary>
		public GridUpdateBinding this[int index]
		{
			// The cast throws InvalidCastException if an element is not a GridUpdateBinding.
			get { return (GridUpdateBinding)this.List[index]; }
			set { this.List[index] = value; }
		}

		protected internal override void CopyFrom(C1.Web.Data.WebControls.UpdateBindingCollection other)
		{
			// The collection is cleared first, so copying replaces its contents instead of
			// appending.
			this.Clear();
			foreach (C1.Web.Data.WebControls.UpdateBinding t in other)
				this.Add(new GridUpdateBinding(t));
		}

		/// <summary>
		/// Makes the base collection create GridUpdateBinding elements, which the indexer's cast
		/// requires.
		/// </summary>
		protected internal override C1.Web.Data.WebControls.UpdateBinding NewBinding()
		{
			return new GridUpdateBinding();
		}


	}
}
