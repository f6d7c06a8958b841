using System;
using System.ComponentModel;
using System.Data;
using System.Threading;

namespace C1.Data
{
	/// <summary>
	/// Base class for all the data access business logic components that are used to implement the C1/Data framework.
	/// </summary>
	[
	Designer("C1.Data.Design.C1DataComponentDesigner, C1.Data.Design.2, Version=2.0.20141.273, Culture=neutral, PublicKeyToken=900b028620cd3a1b")
	]
	public abstract class BaseLogic : BaseComponent
	{
		/// <summary>
		/// Return a standard name (used to name the logic in the component model). This method is
		/// called at in run-time when properties of the logic are altered (e.g. SchemaComponent) and
		/// the new name of the logic is required.
		/// </summary>
		protected internal abstract string StandardName();

		/// <summary>
		/// The schema definition is unregistered before the field is cleared, so the schema never
		/// keeps a reference to a disposed logic component. Base disposal runs last, after this
		/// class has released its own links.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (schemaDef != null)
				schemaDef.UnregisterComponent(this);
			schemaDef = null;
			SchemaComponent = null;
			base.Dispose(disposing);
		}

		/// <summary>
		/// Set the owning schema definition of the logic component.
		/// </summary>
		/// <param name="value">The schema definition component.</param>
		internal void AttachSchema(C1SchemaDef value)
		{
			// Unregister from the previous schema first, so the component is never registered with
			// two schema definitions at once. Passing the same schema again unregisters it and
			// then registers it again.
			if (schemaDef != null)
				schemaDef.UnregisterComponent(this);

			// Null is accepted and only detaches the component from its current schema.
			schemaDef = value;
			if (schemaDef != null)
				schemaDef.RegisterComponent(this);
		}

		/// <summary>
		/// Assigns a unique name, derived from the standard name, to the component site.
		/// </summary>
		internal void ResetSiteName()
		{
			// A component without a site, such as one created at run time outside a designer, has
			// no name to reset.
			if (Site == null)
				return;
			// The helper asks OnNameRequest whether each candidate is free. That gives the
			// container's own component list the final say on uniqueness.
			IdentifierHelper names = new IdentifierHelper();
			names.AddNameRequestHandler(new ItemChangedEventHandler(OnNameRequest));
			// The name comes from StandardName, so any change that affects StandardName also
			// changes the generated site name.
			string name = names.GenerateUniqueName(StandardName(), true, null, this);
			// Removing the handler right after generating the name keeps this helper from holding
			// a reference to the component.
			names.RemoveNameRequestHandler(new ItemChangedEventHandler(OnNameRequest));
			Site.Name = name;
		}

		/// <summary>
		/// Accepts a candidate name when no component in the container uses it, or when the only
		/// holder is this same component. Renaming a component to its current name therefore
		/// succeeds.
		/// </summary>
		private void OnNameRequest(object sender, UniqueNameEventArgs e)
		{
			// The request value must be a sited component in a container, because Site and
			// Container are used without null checks.
			IComponent component = (IComponent)e.Value();
			ISite site = component.Site;
			IComponent existing = site.Container.Components[e.Name()];
			// The comparison uses reference identity, so an overridden equality on a component
			// cannot make a different component look like this one.
			e.Accepted(existing == null || (object)existing == (object)component);
		}
	
		/// <summary>
		/// Fired before a field value is set.
		/// </summary>
		[
		C1.Util.Localization.C1Description("BaseLogic.BeforeFieldChange", "Fired before a field value is set."), 
		C1.Util.Localization.LocalizedCategory("Modification")
		]
		public event FieldChangeEventHandler BeforeFieldChange
		{
			// Adds the handler without a lock. Delegates are immutable, so Combine builds a new
			// list. The exchange stores it only if no other thread replaced the field since it was
			// read, and otherwise the loop retries with the fresh value. All the add and remove
			// accessors below follow this same pattern.
			add		
			{
				FieldChangeEventHandler oldValue;
				FieldChangeEventHandler newValue;
				do 
				{
					// A fresh snapshot is taken on every pass, so a retry combines with whatever
					// another thread stored.
					oldValue = beforeFieldChange;
					newValue = (FieldChangeEventHandler) System.Delegate.Combine(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref beforeFieldChange, newValue, oldValue));
			}
			// Removing a handler that was never added leaves the list unchanged. When the last
			// handler is removed, the field goes back to null.
			remove	
			{
				FieldChangeEventHandler oldValue;
				FieldChangeEventHandler newValue;
				do 
				{
					oldValue = beforeFieldChange;
					newValue = (FieldChangeEventHandler) System.Delegate.Remove(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref beforeFieldChange, newValue, oldValue));
			}
		}

		/// <summary>
		/// Fired after a field value is set.
		/// </summary>
		[
		C1.Util.Localization.C1Description("BaseLogic.AfterFieldChange", "Fired after a field value is set."), 
		C1.Util.Localization.LocalizedCategory("Modification")
		]
		public event FieldChangeEventHandler AfterFieldChange
		{
			add		
			{
				FieldChangeEventHandler oldValue;
				FieldChangeEventHandler newValue;
				do 
				{
					oldValue = afterFieldChange;
					newValue = (FieldChangeEventHandler) System.Delegate.Combine(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref afterFieldChange, newValue, oldValue));
			}
			remove	
			{
				FieldChangeEventHandler oldValue;
				FieldChangeEventHandler newValue;
				do 
				{
					oldValue = afterFieldChange;
					newValue = (FieldChangeEventHandler) System.Delegate.Remove(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref afterFieldChange, newValue, oldValue));
			}
		}	
	
		/// <summary>
		/// Fired before a new (empty) row is added.
		/// </summary>
		[
		C1.Util.Localization.C1Description("BaseLogic.BeforeAddNew", "Fired before a new (empty) row is added."), 
		C1.Util.Localization.LocalizedCategory("AddNew")
		]
		public event RowChangeEventHandler BeforeAddNew
		{
			add		
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = beforeAddNew;
					newValue = (RowChangeEventHandler) System.Delegate.Combine(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref beforeAddNew, newValue, oldValue));
			}
			remove	
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = beforeAddNew;
					newValue = (RowChangeEventHandler) System.Delegate.Remove(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref beforeAddNew, newValue, oldValue));
			}
		}
		
		/// <summary>
		/// Fired after a new (empty) row is added.
		/// </summary>
		[
		C1.Util.Localization.C1Description("BaseLogic.AfterAddNew", "Fired after a new (empty) row is added."), 
		C1.Util.Localization.LocalizedCategory("AddNew")
		]
		public event RowChangeEventHandler AfterAddNew
		{
			add		
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = afterAddNew;
					newValue = (RowChangeEventHandler) System.Delegate.Combine(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref afterAddNew, newValue, oldValue));
			}
			remove	
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = afterAddNew;
					newValue = (RowChangeEventHandler) System.Delegate.Remove(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref afterAddNew, newValue, oldValue));
			}
		}

		/// <summary>
		/// Fired when all changes initiated by a field change are done and handled by the business logic code.
		/// </summary>
		[
		C1.Util.Localization.C1Description("BaseLogic.AfterChanges", "Fired when all changes initiated by a field change are done and handled by the business logic code."), 
		C1.Util.Localization.LocalizedCategory("Modification")
		]
		public event RowChangeEventHandler AfterChanges
		{
			add		
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = afterChanges;
					newValue = (RowChangeEventHandler) System.Delegate.Combine(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref afterChanges, newValue, oldValue));
			}
			remove	
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = afterChanges;
					newValue = (RowChangeEventHandler) System.Delegate.Remove(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref afterChanges, newValue, oldValue));
			}
		}

		/// <summary>
		/// Fired when the user starts editing a row, before the row enters edit mode.
		/// </summary>
		[
		C1.Util.Localization.C1Description("BaseLogic.BeforeBeginEdit", "Fired when the user starts editing a row, before the row enters edit mode."), 
		C1.Util.Localization.LocalizedCategory("Edit")
		]
		public event RowChangeEventHandler BeforeBeginEdit
		{
			add		
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = beforeBeginEdit;
					newValue = (RowChangeEventHandler) System.Delegate.Combine(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref beforeBeginEdit, newValue, oldValue));
			}
			remove	
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = beforeBeginEdit;
					newValue = (RowChangeEventHandler) System.Delegate.Remove(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref beforeBeginEdit, newValue, oldValue));
			}
		}

		/// <summary>
		/// Fired when the user starts editing a row, after the row enters edit mode.
		/// </summary>
		[
		C1.Util.Localization.C1Description("BaseLogic.AfterBeginEdit", "Fired when the user starts editing a row, after the row enters edit mode."), 
		C1.Util.Localization.LocalizedCategory("Edit")
		]
		public event RowChangeEventHandler AfterBeginEdit
		{
			add		
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = afterBeginEdit;
					newValue = (RowChangeEventHandler) System.Delegate.Combine(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref afterBeginEdit, newValue, oldValue));
			}
			remove	
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = afterBeginEdit;
					newValue = (RowChangeEventHandler) System.Delegate.Remove(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref afterBeginEdit, newValue, oldValue));
			}
		}
		
		/// <summary>
		/// Fired when the user finishes editing a row, before the row leaves edit mode.
		/// </summary>
		[
		C1.Util.Localization.C1Description("BaseLogic.BeforeEndEdit", "Fired when the user finishes editing a row, before the row leaves edit mode."), 
		C1.Util.Localization.LocalizedCategory("Edit")
		]
		public event RowChangeEventHandler BeforeEndEdit
		{
			add		
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = beforeEndEdit;
					newValue = (RowChangeEventHandler) System.Delegate.Combine(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref beforeEndEdit, newValue, oldValue));
			}
			remove	
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = beforeEndEdit;
					newValue = (RowChangeEventHandler) System.Delegate.Remove(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref beforeEndEdit, newValue, oldValue));
			}
		}

		/// <summary>
		/// Fired when the user finishes editing a row, after the row leaves edit mode.
		/// </summary>
		[
		C1.Util.Localization.C1Description("BaseLogic.AfterEndEdit", "Fired when the user finishes editing a row, after the row leaves edit mode."), 
		C1.Util.Localization.LocalizedCategory("Edit")
		]
		public event RowChangeEventHandler AfterEndEdit
		{
			add		
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = afterEndEdit;
					newValue = (RowChangeEventHandler) System.Delegate.Combine(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref afterEndEdit, newValue, oldValue));
			}
			remove	
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = afterEndEdit;
					newValue = (RowChangeEventHandler) System.Delegate.Remove(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref afterEndEdit, newValue, oldValue));
			}
		}

		/// <summary>
		/// Fired when the user cancels editing a row, before reverting the changes made to the row.
		/// </summary>
		[
		C1.Util.Localization.C1Description("BaseLogic.BeforeCancelEdit", "Fired when the user cancels editing a row, before reverting the changes made to the row."), 
		C1.Util.Localization.LocalizedCategory("Edit")
		]
		public event RowChangeEventHandler BeforeCancelEdit
		{
			add		
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = beforeCancelEdit;
					newValue = (RowChangeEventHandler) System.Delegate.Combine(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref beforeCancelEdit, newValue, oldValue));
			}
			remove	
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = beforeCancelEdit;
					newValue = (RowChangeEventHandler) System.Delegate.Remove(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref beforeCancelEdit, newValue, oldValue));
			}
		}
		
		/// <summary>
		/// Fired when the user cancels editing a row, after reverting the changes made to the row.
		/// </summary>
		[
		C1.Util.Localization.C1Description("BaseLogic.AfterCancelEdit", "Fired when the user cancels editing a row, after reverting the changes made to the row."), 
		C1.Util.Localization.LocalizedCategory("Edit")
		]
		public event RowChangeEventHandler AfterCancelEdit
		{
			add		
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = afterCancelEdit;
					newValue = (RowChangeEventHandler) System.Delegate.Combine(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref afterCancelEdit, newValue, oldValue));
			}
			remove	
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = afterCancelEdit;
					newValue = (RowChangeEventHandler) System.Delegate.Remove(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref afterCancelEdit, newValue, oldValue));
			}
		}
		
		/// <summary>
		/// Fired before a newly added row becomes a regular row in the rowset, that is, when its
		/// primary key and other required (AllowDbNull=false) fields are specified.
		/// </summary>
		[
		C1.Util.Localization.C1Description("BaseLogic.BeforeEndAddNew", "Fired before a newly added row becomes a regular row in the rowset, that is, when its primary key and other required (AllowDbNull=false) fields are specified."), 
		C1.Util.Localization.LocalizedCategory("AddNew")
		]
		public event RowChangeEventHandler BeforeEndAddNew
		{
			add		
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = beforeEndAddNew;
					newValue = (RowChangeEventHandler) System.Delegate.Combine(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref beforeEndAddNew, newValue, oldValue));
			}
			remove	
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = beforeEndAddNew;
					newValue = (RowChangeEventHandler) System.Delegate.Remove(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref beforeEndAddNew, newValue, oldValue));
			}
		}

		/// <summary>
		/// Fired after a newly added row becomes a regular row in the rowset, that is, when its
		/// primary key and other required (AllowDbNull=false) fields are specified.
		/// </summary>
		[
		C1.Util.Localization.C1Description("BaseLogic.AfterEndAddNew", "Fired after a newly added row becomes a regular row in the rowset, that is, when its primary key and other required (AllowDbNull=false) fields are specified."), 
		C1.Util.Localization.LocalizedCategory("AddNew")
		]
		public event RowChangeEventHandler AfterEndAddNew
		{
			add		
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = afterEndAddNew;
					newValue = (RowChangeEventHandler) System.Delegate.Combine(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref afterEndAddNew, newValue, oldValue));
			}
			remove	
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = afterEndAddNew;
					newValue = (RowChangeEventHandler) System.Delegate.Remove(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref afterEndAddNew, newValue, oldValue));
			}
		}
		
		/// <summary>
		/// Fired before first change is made to a row (a field value changes) after the row last entered edit mode.
		/// </summary>
		[
		C1.Util.Localization.C1Description("BaseLogic.BeforeFirstChange", "Fired before first change is made to a row (a field value changes) after the row last entered edit mode."), 
		C1.Util.Localization.LocalizedCategory("Edit")
		]
		public event RowChangeEventHandler BeforeFirstChange
		{
			add		
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = beforeFirstChange;
					newValue = (RowChangeEventHandler) System.Delegate.Combine(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref beforeFirstChange, newValue, oldValue));
			}
			remove	
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = beforeFirstChange;
					newValue = (RowChangeEventHandler) System.Delegate.Remove(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref beforeFirstChange, newValue, oldValue));
			}
		}
		
		/// <summary>
		/// Fired after first change is made to a row (a field value changes) after the row last entered edit mode.
		/// </summary>
		[
		C1.Util.Localization.C1Description("BaseLogic.AfterFirstChange", "Fired after first change is made to a row (a field value changes) after the row last entered edit mode."), 
		C1.Util.Localization.LocalizedCategory("Edit")
		]
		public event RowChangeEventHandler AfterFirstChange
		{
			add		
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = afterFirstChange;
					newValue = (RowChangeEventHandler) System.Delegate.Combine(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref afterFirstChange, newValue, oldValue));
			}
			remove	
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = afterFirstChange;
					newValue = (RowChangeEventHandler) System.Delegate.Remove(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref afterFirstChange, newValue, oldValue));
			}
		}

		/// <summary>
		/// Fired before a row is deleted.
		/// </summary>
		[
		C1.Util.Localization.C1Description("BaseLogic.BeforeDelete", "Fired before a row is deleted."), 
		C1.Util.Localization.LocalizedCategory("Delete")
		]
		public event RowChangeEventHandler BeforeDelete
		{
			add		
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = beforeDelete;
					newValue = (RowChangeEventHandler) System.Delegate.Combine(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref beforeDelete, newValue, oldValue));
			}
			remove	
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = beforeDelete;
					newValue = (RowChangeEventHandler) System.Delegate.Remove(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref beforeDelete, newValue, oldValue));
			}
		}

		/// <summary>
		/// Fired after a row is deleted.
		/// </summary>
		[
		C1.Util.Localization.C1Description("BaseLogic.AfterDelete", "Fired after a row is deleted."), 
		C1.Util.Localization.LocalizedCategory("Delete")
		]
		public event RowChangeEventHandler AfterDelete
		{
			add		
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = afterDelete;
					newValue = (RowChangeEventHandler) System.Delegate.Combine(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref afterDelete, newValue, oldValue));
			}
			remove	
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = afterDelete;
					newValue = (RowChangeEventHandler) System.Delegate.Remove(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref afterDelete, newValue, oldValue));
			}
		}

		/// <summary>
		/// Fired before modifications made to a row are committed to the database.
		/// </summary>
		[
		C1.Util.Localization.C1Description("BaseLogic.BeforeUpdateRow", "Fired before modifications made to a row are committed to the database."), 
		C1.Util.Localization.LocalizedCategory("Update")
		]
		public event RowUpdateEventHandler BeforeUpdateRow
		{
			add		
			{
				RowUpdateEventHandler oldValue;
				RowUpdateEventHandler newValue;
				do 
				{
					oldValue = beforeUpdateRow;
					newValue = (RowUpdateEventHandler) System.Delegate.Combine(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref beforeUpdateRow, newValue, oldValue));
			}
			remove	
			{
				RowUpdateEventHandler oldValue;
				RowUpdateEventHandler newValue;
				do 
				{
					oldValue = beforeUpdateRow;
					newValue = (RowUpdateEventHandler) System.Delegate.Remove(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref beforeUpdateRow, newValue, oldValue));
			}
		}

		/// <summary>
		/// Fired after modifications made to a row are commited to the database.
		/// </summary>
		[
		C1.Util.Localization.C1Description("BaseLogic.AfterUpdateRow", "Fired after modifications made to a row are commited to the database."), 
		C1.Util.Localization.LocalizedCategory("Update")
		]
		public event RowUpdateEventHandler AfterUpdateRow
		{
			add		
			{
				RowUpdateEventHandler oldValue;
				RowUpdateEventHandler newValue;
				do 
				{
					oldValue = afterUpdateRow;
					newValue = (RowUpdateEventHandler) System.Delegate.Combine(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref afterUpdateRow, newValue, oldValue));
			}
			remove	
			{
				RowUpdateEventHandler oldValue;
				RowUpdateEventHandler newValue;
				do 
				{
					oldValue = afterUpdateRow;
					newValue = (RowUpdateEventHandler) System.Delegate.Remove(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref afterUpdateRow, newValue, oldValue));
			}
		}

		/// <summary>
		/// Fired when AcceptChanges has been performed for a table or for the whole data set.
		/// </summary>
		[
		C1.Util.Localization.C1Description("BaseLogic.ChangesAccepted", "Fired when AcceptChanges has been performed for a table or for the whole data set."), 
		C1.Util.Localization.LocalizedCategory("Misc")
		]
		public event RowChangeEventHandler ChangesAccepted
		{
			add		
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = changesAccepted;
					newValue = (RowChangeEventHandler) System.Delegate.Combine(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref changesAccepted, newValue, oldValue));
			}
			remove	
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = changesAccepted;
					newValue = (RowChangeEventHandler) System.Delegate.Remove(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref changesAccepted, newValue, oldValue));
			}
		}

		/// <summary>
		/// Fired when RejectChanges has been performed for a table or for the whole data set.
		/// </summary>
		[
		C1.Util.Localization.C1Description("BaseLogic.ChangesRejected", "Fired when RejectChanges has been performed for a table or for the whole data set."), 
		C1.Util.Localization.LocalizedCategory("Misc")
		]
		public event RowChangeEventHandler ChangesRejected
		{
			add		
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = changesRejected;
					newValue = (RowChangeEventHandler) System.Delegate.Combine(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref changesRejected, newValue, oldValue));
			}
			remove	
			{
				RowChangeEventHandler oldValue;
				RowChangeEventHandler newValue;
				do 
				{
					oldValue = changesRejected;
					newValue = (RowChangeEventHandler) System.Delegate.Remove(oldValue, value);
				} while (oldValue != Interlocked.CompareExchange(ref changesRejected, newValue, oldValue));
			}
		}	

		/// <summary>
		/// Called before a row is added to a table.
		/// </summary>
		/// <param name="rowset">The table the row is added to.</param>
		protected internal virtual void OnPreAddNew(C1DataTable rowset)
		{
			// There is no row before an add, so the row argument is null and handlers get only the
			// table.
			if (beforeAddNew != null)
			{
				RowChangeEventArgs e = new RowChangeEventArgs(rowset, null, DataRowActionEnum.AddNew, false);
				beforeAddNew(rowset, e);
			}
		}

		/// <summary>
		/// Called before a row field value is changed; handlers may replace the new value.
		/// </summary>
		internal void RaiseBeforeFieldChange(C1DataRow row, int fieldNo, ref object val)
		{
			// With no subscribers, the proposed value passes through unchanged and no field lookup
			// is done.
			if (beforeFieldChange != null)
			{
				DataField field = row.DataTable.Fields[fieldNo];
				// A detached row has no stored versions, so its old value is reported as null.
				object objOld = null;
				if (row.RowState != DataRowStateEnum.Detached)
				{
					// While the row is being edited, the proposed version holds the latest value.
					// Otherwise the current version does. For example, after the field is edited
					// from 5 to 7 in one edit session, the next change reports 7 as the old value,
					// not 5.
					if (row.HasVersion(DataRowVersionEnum.Proposed))
						objOld = row[field, DataRowVersionEnum.Proposed];
					else
						objOld = row[field, DataRowVersionEnum.Current];
				}
				FieldChangeEventArgs e = new FieldChangeEventArgs(row.DataTable, row, field, val, objOld);
				beforeFieldChange(row.DataTable, e);
				// Handlers may replace NewValue, and the caller stores whatever comes back through
				// the ref parameter.
				val = e.NewValue;
			}
		}

		/// <summary>
		/// Called after a row field value is changed.
		/// </summary>
		protected internal virtual void OnPostFieldChanged(C1DataRow row, int fieldNo, object val, object oldVal)
		{
			// The old value is supplied by the caller, because by this point the row already holds
			// the new value.
			if (afterFieldChange != null)
			{
				FieldChangeEventArgs e = new FieldChangeEventArgs(row.DataTable, row, row.DataTable.Fields[fieldNo], val, oldVal);
				afterFieldChange(row.DataTable, e);
			}
		}
			
		/// <summary>
		/// Called when all changes of a row are done.
		/// </summary>
		internal void RaiseAfterChanges(C1DataRow row)
		{
			if (afterChanges != null)
			{
				RowChangeEventArgs e = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.AfterChanges, false);
				afterChanges(row.DataTable, e);
			}
		}
	
		/// <summary>
		/// Called before a row enters Edit state.
		/// </summary>
		internal void RaiseBeforeBeginEdit(C1DataRow row)
		{
			if (beforeBeginEdit != null)
			{
				RowChangeEventArgs e = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.BeginEdit, false);
				beforeBeginEdit(row.DataTable, e);
			}
		}

		/// <summary>
		/// Called after a row enters Edit state.
		/// </summary>
		internal void RaiseAfterBeginEdit(C1DataRow row)
		{
			if (afterBeginEdit != null)
			{
				RowChangeEventArgs e = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.BeginEdit, false);
				afterBeginEdit(row.DataTable, e);
			}
		}

		/// <summary>
		/// Called before a row leaves Edit state.
		/// </summary>
		internal void RaiseBeforeEndEdit(C1DataRow row, bool success)
		{
			// The success flag passes through so handlers can tell whether the edit is being
			// committed.
			if (beforeEndEdit != null)
			{
				RowChangeEventArgs e = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.EndEdit, success);
				beforeEndEdit(row.DataTable, e);
			}
		}
				
		/// <summary>
		/// Called after a row left the Edit state.
		/// </summary>
		internal void RaiseAfterEndEdit(C1DataRow row, bool success)
		{
			if (afterEndEdit != null)
			{
				RowChangeEventArgs e = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.EndEdit, success);
				afterEndEdit(row.DataTable, e);
			}
		}
			
		/// <summary>
		/// Called before the edit state of a row is canceled.
		/// </summary>
		internal void RaiseBeforeCancelEdit(C1DataRow row)
		{
			if (beforeCancelEdit != null)
			{
				RowChangeEventArgs e = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.CancelEdit, false);
				beforeCancelEdit(row.DataTable, e);
			}
		}
			
		/// <summary>
		/// Called after the edit state of a row is canceled.
		/// </summary>
		internal void RaiseAfterCancelEdit(C1DataRow row)
		{
			if (afterCancelEdit != null)
			{
				RowChangeEventArgs e = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.CancelEdit, false);
				afterCancelEdit(row.DataTable, e);
			}
		}
			
		/// <summary>
		/// Called before a row leaves the AddNew state.
		/// </summary>
		internal void RaiseBeforeEndAddNew(C1DataRow row)
		{
			if (beforeEndAddNew != null)
			{
				RowChangeEventArgs e = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.EndAddNew, false);
				beforeEndAddNew(row.DataTable, e);
			}
		}
		
		/// <summary>
		/// Called after a row has left the AddNew state.
		/// </summary>
		internal void RaiseAfterEndAddNew(C1DataRow row)
		{
			if (afterEndAddNew != null)
			{
				RowChangeEventArgs e = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.EndAddNew, false);
				afterEndAddNew(row.DataTable, e);
			}
		}
					
		/// <summary>
		/// Called before the first change is made to a row.
		/// </summary>
		internal void RaiseBeforeFirstChange(C1DataRow row)
		{
			if (beforeFirstChange != null)
			{
				RowChangeEventArgs e = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.FirstChange, false);
				beforeFirstChange(row.DataTable, e);
			}
		}
		
		/// <summary>
		/// Called after the first change is made to a row.
		/// </summary>
		internal void RaiseAfterFirstChange(C1DataRow row)
		{
			if (afterFirstChange != null)
			{
				RowChangeEventArgs e = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.FirstChange, false);
				afterFirstChange(row.DataTable, e);
			}
		}
				
		/// <summary>
		/// Called after a row is added to a table.
		/// </summary>
		internal void RaiseAfterAddNew(C1DataRow row, C1DataRow newRow)
		{
			if (afterAddNew != null)
			{
				// Both the row that started the add and the newly created row are passed to
				// handlers.
				RowChangeEventArgs e = new RowChangeEventArgs(row.DataTable, row, newRow, DataRowActionEnum.AddNew, false);
				afterAddNew(row.DataTable, e);
			}
		}
				
		/// <summary>
		/// Called before a row is deleted.
		/// </summary>
		internal void RaiseBeforeDelete(C1DataRow row)
		{
			if (beforeDelete != null)
			{
				RowChangeEventArgs e = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.Delete, false);
				beforeDelete(row.DataTable, e);
			}
		}
		
		/// <summary>
		/// Called when a row was successfully deleted.
		/// </summary>
		internal void RaiseAfterDelete(C1DataRow row, object[] vals)
		{
			if (afterDelete != null)
			{
				// The deleted row's values are passed separately, so handlers can still read them
				// once the row no longer exposes them.
				RowChangeEventArgs e = new RowChangeEventArgs(row.DataTable, row, vals, DataRowActionEnum.Delete, false);
				afterDelete(row.DataTable, e);
			}
		}
				
		/// <summary>
		/// Called when AcceptChanges is invoked on a table or on a dataset.
		/// </summary>
		internal void RaiseChangesAccepted(C1.Data.InternalImpl.DiagramSession diagram, C1DataTable table, C1DataRow row)
		{
			// Table and row come straight from the caller and not from the row, so the same event
			// covers acceptance on a single row, a table or a whole data set.
			if (changesAccepted != null)
			{
				RowChangeEventArgs e = new RowChangeEventArgs(table, row, DataRowActionEnum.AcceptChanges, false);
				changesAccepted(table, e);
			}
		}
				
		/// <summary>
		/// Called when RejectChanges is invoked on a table or on a dataset.
		/// </summary>
		internal void RaiseChangesRejected(C1.Data.InternalImpl.DiagramSession diagram, C1DataTable table, C1DataRow row)
		{
			if (changesRejected != null)
			{
				RowChangeEventArgs e = new RowChangeEventArgs(table, row, DataRowActionEnum.RejectChanges, false);
				changesRejected(table, e);
			}
		}
				
		/// <summary>
		/// Called before a row is committed to the database; handlers may replace the commands.
		/// </summary>
		internal RowEventStatusEnum RaiseBeforeUpdateRow(C1.Data.InternalImpl.DiagramSession diagram, 
			C1DataRow row, RowEventStatusEnum status, ref System.Exception sysex, ref SqlResultStatusEnum aphex,
			ref object insertCommand, ref object deleteCommand, ref object updateCommand, ref object selectCommand)
		{
			// Handlers may swap any of the four commands. The caller uses the returned ones, and
			// the returned status decides whether the update proceeds.
			if (beforeUpdateRow != null)
			{
				RowUpdateEventArgs e = new RowUpdateEventArgs(diagram, row, status, sysex, aphex, 
					insertCommand, deleteCommand, updateCommand, selectCommand);
				beforeUpdateRow(row.DataTable, e);
				insertCommand = e.InsertCommand;
				deleteCommand = e.DeleteCommand;
				updateCommand = e.UpdateCommand;
				selectCommand = e.SelectCommand;
				return e.Status;
			}
			// With no subscribers the update always continues, whatever status was passed in.
			return RowEventStatusEnum.Continue;
		}
						
		/// <summary>
		/// Called after a row has been committed to the database; handlers may replace the error and result status.
		/// </summary>
		internal RowEventStatusEnum RaiseAfterUpdateRow(C1.Data.InternalImpl.DiagramSession diagram, 
			C1DataRow row, RowEventStatusEnum status, ref System.Exception sysex, ref SqlResultStatusEnum aphex,
			object insertCommand, object deleteCommand, object updateCommand, object selectCommand)
		{
			// Handlers may replace the exception and the SQL status after the update. Both are
			// written back through the ref parameters.
			if (afterUpdateRow != null)
			{
				RowUpdateEventArgs e = new RowUpdateEventArgs(diagram, row, status, sysex, aphex, 
					insertCommand, deleteCommand, updateCommand, selectCommand);
				afterUpdateRow(row.DataTable, e);
				sysex = e.Error;
				aphex = e.SqlStatus;
				return e.Status;
			}
			// With no subscribers, the incoming status is returned unchanged. This differs from
			// the before-update event, which returns Continue.
			return status;
		}

		/// <summary>
		/// Each backing field is null while an event has no handlers. The raise methods rely on
		/// that null check to skip building event arguments.
		/// </summary>
		private FieldChangeEventHandler beforeFieldChange = null;
		private FieldChangeEventHandler afterFieldChange = null;
		private RowChangeEventHandler beforeAddNew = null;
		private RowChangeEventHandler afterAddNew = null;
		private RowChangeEventHandler afterChanges = null;
		private RowChangeEventHandler beforeBeginEdit = null;
		private RowChangeEventHandler afterBeginEdit = null;
		private RowChangeEventHandler beforeEndEdit = null;
		private RowChangeEventHandler afterEndEdit = null;
		private RowChangeEventHandler beforeCancelEdit = null;
		private RowChangeEventHandler afterCancelEdit = null;
		private RowChangeEventHandler beforeEndAddNew = null;
		private RowChangeEventHandler afterEndAddNew = null;
		private RowChangeEventHandler beforeFirstChange = null;
		private RowChangeEventHandler afterFirstChange = null;
		private RowChangeEventHandler beforeDelete = null;
		private RowChangeEventHandler afterDelete = null;
		private RowUpdateEventHandler beforeUpdateRow = null;
		private RowUpdateEventHandler afterUpdateRow = null;
		private RowChangeEventHandler changesAccepted = null;
		private RowChangeEventHandler changesRejected = null;

		/// <summary>
		/// Returns or sets the SchemaBase component holding the owner schema.
		/// </summary>
		[
		C1.Util.Localization.C1Description("BaseLogic.SchemaComponent", "Returns or sets the C1SchemaDef component holding the owner schema."), 
		C1.Util.Localization.LocalizedCategory("Schema")
		]
		public SchemaBase SchemaComponent
		{
			get { return schemaComponent; }
			// Unregister from the old schema before storing the new one, so registration always
			// matches the stored value. A null value only detaches.
			set 
			{ 
				if (schemaComponent != null) 
					schemaComponent.UnregisterComponent(this);
				schemaComponent = value;
				if (schemaComponent != null) 
					schemaComponent.RegisterComponent(this);
			}
		}
		
		/// <summary>
		/// Returns the C1SchemaDef component holding the owner schema.
		/// </summary>
		[
		Browsable(false),
		C1.Util.Localization.C1Description("BaseLogic.Schema", "Returns or sets the C1SchemaDef component holding the owner schema."), 
		C1.Util.Localization.LocalizedCategory("Schema")
		]
		public C1SchemaDef Schema
		{
			get 
			{ 
				// A directly attached schema definition takes priority over the one reached
				// through SchemaComponent.
				if (schemaDef != null)
					return schemaDef;
				// A schema reference resolves to the definition it points to. A definition
				// assigned directly is returned as it is. Any other SchemaBase yields null.
				if ((schemaComponent != null) && (schemaComponent is C1SchemaRef))
					return ((C1SchemaRef) schemaComponent).SchemaDefComp;
				if ((schemaComponent != null) && (schemaComponent is C1SchemaDef))
					return (C1SchemaDef) schemaComponent;
				return null;
			}
		}

		/// <summary>
		/// Returns or sets the Schema component holding the owner schema.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public C1SchemaDef SchemaPersist
		{
			get { return schemaDef; }
			// Setting the value goes through AttachSchema, so a loaded value registers with its
			// schema exactly as an assignment in code does.
			set { AttachSchema(value); }
		}

		private C1SchemaDef schemaDef = null;
		private SchemaBase schemaComponent = null;

		private bool valid = false;
		
		internal bool Valid 
		{
			get { return valid;  }
			set {  valid = value; }
		}

		/// <summary>
		/// CTor
		/// </summary>
		protected BaseLogic()
		{

		}
	}
}
