/*
 * Connects a data set to Windows Forms data binding. A form-aware base keeps track of the control
 * or form that supplies a BindingContext. A data-source base takes its CurrencyManager from that
 * context and turns position and list changes into PositionChanged and CurrentRowChanged events.
 * When UpdatingLeavingRow is on, it can also update the row being left. ListDescriptorCollection
 * is the ITypedList that binding sees: its single item exposes one TableViewDescriptor per
 * bindable table view, and binding paths of descriptors are resolved into dotted list names or
 * item property sets. A shared _InternalChange counter makes the handlers ignore events that the
 * component causes itself while reading the context or restoring a position.
 */
namespace C1.Data
{
	using System;
	using System.Data;
	using System.Collections;
	using System.Xml.Schema;
	using System.Xml.XPath;
	using System.ComponentModel;
	using System.Runtime.InteropServices;
	using System.Reflection;
	using System.Data.SqlTypes;
	using System.ComponentModel.Design;
	using System.Collections.Generic;
	using System.Web;
	using System.Web.SessionState;
	using System.Runtime.Remoting;
	using C1.Util.Licensing;
	using C1.Data.SchemaObjects;
	using System.Data.Common;
	using System.Windows.Forms;
	using System.Runtime.CompilerServices;
	using System.Drawing.Design;
	using C1.Data.Design;
	using System.Reflection.Emit;
	using Microsoft.Win32;
	using System.ComponentModel.Design.Serialization;

	[EditorBrowsable( EditorBrowsableState.Never )]
	[Designer( "C1.Data.Design.BaseFormAwareDesigner, C1.Data.Design.2, Version=2.0.20141.273, Culture=neutral, PublicKeyToken=900b028620cd3a1b" )]
	public abstract class BaseFormAwareComponent : BaseComponent
	{
		/// <summary>
		/// Clearing BindingContextCtrl first makes the setter detach its handlers from the control
		/// and its form before the base class disposes.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			BindingContextCtrl = null;
			base.Dispose( disposing );
		}

		protected virtual void OnBindingContextChanged( object sender, EventArgs e )
		{
		}

		protected virtual void OnFormClosed( object sender, EventArgs e )
		{
		}

		#region CommonInterface

		/// <summary>
		/// Control whose BindingContext is used when none is set directly; its form, or its parent
		/// form, is also watched for closing.
		/// </summary>
		Control _BindingContextCtrl = null;

		[Browsable( false )]
		[EditorBrowsable( EditorBrowsableState.Never )]
		public Control BindingContextCtrl
		{
			get { return _BindingContextCtrl; }
			// Detach from the old control, assign, then attach to the new one; in design mode only
			// the field changes and no handlers are hooked.
			set
			{
				bool inDesignMode = DesignMode;
				if ( !inDesignMode )
				{
					if ( _BindingContextCtrl != null )
						_BindingContextCtrl.BindingContextChanged -= new EventHandler( OnBindingContextChanged );
					if ( _Form != null )
						_Form.Closed -= new EventHandler( OnFormClosed );
					else if ( _BindingContextCtrl is UserControl )
						( (UserControl)_BindingContextCtrl ).Load -= new EventHandler( OnControlLoad );
				}
				_BindingContextCtrl = value;

				if ( !inDesignMode )
				{
					// The form is the control itself or, for a ContainerControl, its ParentForm. A
					// UserControl that is not yet on a form gets null here, so its Load event is
					// hooked instead to retry later.
					_Form = _BindingContextCtrl as Form;
					if ( _Form == null && _BindingContextCtrl is ContainerControl )
						_Form = ( (ContainerControl)_BindingContextCtrl ).ParentForm;
					if ( _BindingContextCtrl != null )
						_BindingContextCtrl.BindingContextChanged += new EventHandler( OnBindingContextChanged );
					if ( _Form != null )
						_Form.Closed += new EventHandler( OnFormClosed );
					else if ( _BindingContextCtrl is UserControl )
						( (UserControl)_BindingContextCtrl ).Load += new EventHandler( OnControlLoad );
				}
			}
		}

		/// <summary>
		/// Assigning null and then the same control again reruns the setter's lookup, so a
		/// ParentForm available at load time gets its Closed handler hooked; if there is still
		/// none, Load is hooked again.
		/// </summary>
		void OnControlLoad( object sender, EventArgs e )
		{
			Control tmp = BindingContextCtrl;
			BindingContextCtrl = null;
			BindingContextCtrl = tmp;
		}

		/// <summary>
		/// Follows the ShouldSerialize naming pattern, so the property is persisted only while a
		/// control is assigned.
		/// </summary>
		protected bool ShouldSerializeBindingContextCtrl()
		{
			return _BindingContextCtrl != null;
		}

		/// <summary>
		/// An explicitly set context, which takes precedence over the one from BindingContextCtrl.
		/// </summary>
		System.Windows.Forms.BindingContext _BindingContext = null;

		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public System.Windows.Forms.BindingContext BindingContext
		{
			// The explicit context comes first, then the control's context; with neither, null,
			// which OnBindingContextChanged in the data-source base treats as unbound.
			get
			{
				if ( _BindingContext != null )
					return _BindingContext;
				if ( _BindingContextCtrl != null )
					return _BindingContextCtrl.BindingContext;
				return null;
			}
			// Calling the change hook with null arguments lets a derived class rebind at once,
			// just as when the control's context changes.
			set
			{
				_BindingContext = value;
				OnBindingContextChanged( null, null );
			}
		}
		private Form _Form;

		#endregion CommonInterface
	}

	/// <summary>
	/// Read-only list-typed property for one table view. For the child variant the name gets a
	/// leading underscore, so a view "Orders" can appear as both "Orders" and "_Orders".
	/// </summary>
	internal class TableViewDescriptor :
				System.ComponentModel.PropertyDescriptor
	{
		private C1DataSet _DataSet;
		private C1.Data.SchemaObjects.TableView _TableView;
		private bool _IsChild;
		public TableViewDescriptor( C1DataSet dataSet, C1.Data.SchemaObjects.TableView tableView, bool isChild )
			: base( ( isChild ? "_" : "" ) + tableView.Name, null )
		{
			_DataSet = dataSet;
			_TableView = tableView;
			_IsChild = isChild;
		}
		public override Type ComponentType
		{
			get
			{
				return typeof( C1DataTable );
			}
		}
		public override bool IsReadOnly
		{
			get
			{
				return true;
			}
		}
		public override Type PropertyType
		{
			get
			{
				return typeof( IBindingList );
			}
		}
		public override PropertyDescriptorCollection GetChildProperties( object component, Attribute[] AttributeArray )
		{
			return base.GetChildProperties( component, AttributeArray );
		}
		/// <summary>
		/// Ignores the component and builds a fresh InternalView on each call, passing along
		/// whether this is the child variant.
		/// </summary>
		public override object GetValue( object component )
		{
			return new InternalView( _DataSet, _TableView, null, _IsChild, null, null );
		}
		/// <summary>
		/// No-op, in line with IsReadOnly returning true.
		/// </summary>
		public override void SetValue( object component, object value )
		{
		}
		public override bool CanResetValue( object component )
		{
			return false;
		}
		public override void ResetValue( object component )
		{
		}
		public override bool ShouldSerializeValue( object component )
		{
			return false;
		}
		internal C1.Data.SchemaObjects.TableView GetTableView()
		{
			return _TableView;
		}
		internal bool IsChildView()
		{
			return _IsChild;
		}
	}

	[TypeConverter( typeof( C1.Data.Design.UniversalNullValueConverter ) )]
	internal class ListItemDescriptor : ICustomTypeDescriptor, System.ComponentModel.IEditableObject
	{
		private ITypedList _ListManager;
		private System.Collections.IList _Items;
		internal ListItemDescriptor( System.ComponentModel.ITypedList ListManager, IList Items )
		{
			_ListManager = ListManager;
			_Items = Items;
		}
		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return new AttributeCollection( new Attribute[ 0 ] );
		}

		string ICustomTypeDescriptor.GetClassName()
		{
			return null;
		}

		string ICustomTypeDescriptor.GetComponentName()
		{
			return null;
		}

		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return null;
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return null;
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return null;
		}

		object ICustomTypeDescriptor.GetEditor( Type editorBaseType )
		{
			return null;
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return null;
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents( Attribute[] attributes )
		{
			return null;
		}

		/// <summary>
		/// Both overloads ignore the attribute filter and pass a null path, which yields the
		/// top-level table-view properties.
		/// </summary>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return _ListManager.GetItemProperties( null );
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties( Attribute[] attributes )
		{
			return _ListManager.GetItemProperties( null );
		}

		object ICustomTypeDescriptor.GetPropertyOwner( PropertyDescriptor pd )
		{
			return this;
		}

		void System.ComponentModel.IEditableObject.BeginEdit()
		{
		}

		void System.ComponentModel.IEditableObject.EndEdit()
		{
		}

		/// <summary>
		/// Removes this item from its list, if it is there, when an edit is cancelled.
		/// </summary>
		void System.ComponentModel.IEditableObject.CancelEdit()
		{
			if ( _Items.Contains( this ) )
				_Items.Remove( this );
		}
	}

	/// <summary>
	/// One-item list that describes the data set's table views to data binding.
	/// </summary>
	internal class ListDescriptorCollection :
					System.Collections.CollectionBase, System.ComponentModel.ITypedList
	{
		private C1DataSet _DataSet;
		internal ListDescriptorCollection( C1DataSet dataSet )
		{
			_DataSet = dataSet;
			// The single item refers back to this collection for its properties, so the list is
			// never empty.
			List.Add( new ListItemDescriptor( this, List ) );
		}

		/// <summary>
		/// An empty path gives the first view's name, then the site name, then "". Otherwise the
		/// path must start with a TableViewDescriptor (unless firstView is given) and continue with
		/// RelationPropertyDescriptors. The names are joined with dots: [Customers, relation
		/// CustOrders] gives "Customers.CustOrders". Any other descriptor type makes the result "".
		/// </summary>
		internal static string BuildDisplayPath( C1DataSet dataSet, System.ComponentModel.PropertyDescriptor[] HierarchArray, C1.Data.SchemaObjects.TableView firstView )
		{
			if ( HierarchArray == null || HierarchArray.Length == 0 )
			{
				if ( firstView != null )
					return firstView.Name;
				if ( dataSet.Site != null )
					return dataSet.Site.Name;
				else
					return "";
			}
			C1.Data.SchemaObjects.Diagram diagram = dataSet.Diagram;
			if ( diagram == null )
				return "";
			diagram.EnsureInitialized();
			string retVal = "";
			int i = 0;
			if ( firstView == null )
			{
				TableViewDescriptor pr = HierarchArray[ 0 ] as TableViewDescriptor;
				if ( pr == null )
					return "";
				else
					firstView = pr.GetTableView();
				i = 1;
			}
			retVal = firstView.Name;
			for ( int ii = i; ii < HierarchArray.Length; ii++ )
			{
				RelationPropertyDescriptor rpijd = HierarchArray[ ii ] as RelationPropertyDescriptor;
				if ( rpijd == null )
					return "";
				retVal += "." + rpijd.Relation().Name;
				firstView = rpijd.Relation().Child;
			}
			return retVal;
		}
		/// <summary>
		/// Resolves a binding path into the item properties of the view at its end; an empty
		/// collection means no diagram or an invalid path.
		/// </summary>
		internal static PropertyDescriptorCollection BuildItemProperties( InternalView intView, C1DataSet dataSet, System.ComponentModel.PropertyDescriptor[] HierarchArray, C1.Data.SchemaObjects.TableView firstView )
		{
			C1.Data.SchemaObjects.Diagram diagram = dataSet.Diagram;
			if ( diagram == null )
				return new PropertyDescriptorCollection( new PropertyDescriptor[ 0 ] );
			diagram.EnsureInitialized();
			// Top level: a descriptor for each named view exposed in binding. Unless this is a web
			// component, a second "_" descriptor is added for each such view that has an exposed
			// relation to an exposed child.
			if ( HierarchArray == null || HierarchArray.Length == 0 )
			{
				ArrayList newRetValue = new ArrayList();
				for ( int i = 0; i < diagram.TableViews.Count; i++ )
				{
					C1.Data.SchemaObjects.TableView tableView = diagram.TableViews[ i ];
					if ( tableView.Name.Length != 0 && tableView.ExposedInBinding )
						newRetValue.Add( new TableViewDescriptor( dataSet, tableView, false ) );
				}

				if ( !dataSet.IsWebComponent )
				{
					for ( int i = 0; i < diagram.TableViews.Count; i++ )
					{
						C1.Data.SchemaObjects.TableView p = diagram.TableViews[ i ];
						if ( p.Name.Length != 0 && p.ExposedInBinding )
							foreach ( C1.Data.SchemaObjects.ViewRelation rel in p.Children )
							{
								if ( rel.ExposedInBinding && rel.Child != null )
								{
									if ( rel.Child.ExposedInBinding )
									{
										newRetValue.Add( new TableViewDescriptor( dataSet, p, true ) );
										// Stop at the first qualifying relation, so a parent gets
										// one child descriptor however many relations it has.
										break;
									}
								}
							}
					}
				}
				return new PropertyDescriptorCollection( (PropertyDescriptor[])newRetValue.ToArray( typeof( PropertyDescriptor ) ) );
			}

			bool validHierarch = true;
			int startFrom = 0;
			// Starts true when firstView is passed in. When the path starts with a plain
			// (non-child) view descriptor it becomes false, the loop does not run, and the
			// remaining relation descriptors are ignored.
			bool lastArgumentIsChild = true;
			ArrayList TablesColl = new ArrayList();
			if ( firstView == null )
			{
				TableViewDescriptor pr = HierarchArray[ 0 ] as TableViewDescriptor;
				if ( pr == null )
					return new PropertyDescriptorCollection( new PropertyDescriptor[ 0 ] );

				firstView = pr.GetTableView();
				TablesColl.Add( firstView );
				startFrom = 1;
				lastArgumentIsChild = pr.IsChildView();

			}

			// Each step moves firstView to the relation's child and records it in TablesColl; the
			// last view reached is the one whose properties are returned.
			for ( int i = startFrom; validHierarch && ( lastArgumentIsChild && i < HierarchArray.Length ); i++ )
			{
				RelationPropertyDescriptor rpijd = HierarchArray[ i ] as RelationPropertyDescriptor;
				if ( rpijd == null )
				{
					validHierarch = false;
					continue;
				}
				firstView = rpijd.Relation().Child;
				if ( firstView == null )
				{
					validHierarch = false;
					continue;
				}
				// Reaching a view already on the path makes the path invalid: Employees then a
				// relation back to Employees returns an empty collection.
				if ( TablesColl.IndexOf( firstView ) != -1 )
				{
					validHierarch = false;
					continue;
				}
				TablesColl.Add( firstView );
			}
			if ( !validHierarch )
				return new PropertyDescriptorCollection( new PropertyDescriptor[ 0 ] );
			return InternalView.CreateProperties( intView, dataSet, firstView, null, lastArgumentIsChild, TablesColl );

		}

		/// <summary>
		/// Returns nothing while the data set is disabled until initialized. At run time the
		/// structure is refreshed first; in design mode the current diagram is used as is.
		/// </summary>
		public PropertyDescriptorCollection GetItemProperties( System.ComponentModel.PropertyDescriptor[] HierarchArray )
		{
			if ( _DataSet.DisabledUntilInitialized )
				return new PropertyDescriptorCollection( new PropertyDescriptor[ 0 ] );
			if ( !_DataSet.InDesignMode )
				_DataSet.RefreshStructure();
			return BuildItemProperties( null, _DataSet, HierarchArray, null );
		}

		/// <summary>
		/// The "_" prefix for a child-view path matches the name TableViewDescriptor gives that
		/// view.
		/// </summary>
		public string GetListName( System.ComponentModel.PropertyDescriptor[] HierarchArray )
		{
			if ( _DataSet.DisabledUntilInitialized )
				return "";
			string prefix = "";
			if ( HierarchArray != null
				&& HierarchArray.Length != 0 )
			{
				TableViewDescriptor firstDescriptor = HierarchArray[ 0 ] as TableViewDescriptor;
				if ( firstDescriptor.IsChildView() )
					prefix = "_";
			}
			return prefix + BuildDisplayPath( _DataSet, HierarchArray, null );
		}
	}

	/// <summary>
	/// Binding-aware base for components that expose one table: it follows the CurrencyManager for
	/// this component and reports row changes.
	/// </summary>
	public abstract class BaseDataSourceComponent : BaseFormAwareComponent
	{
		private C1DataSet _DataSet;
		private CurrencyManager _CurrencyManager;
		private IBindingList _BindingList;
		/// <summary>
		/// Greater than zero while the component itself changes binding state;
		/// OnBindingContextChanged and HandlePositionChanged return early then.
		/// </summary>
		private int _InternalChange;
		/// <summary>
		/// Last position reported to listeners; -1 means no row yet or the list became empty.
		/// </summary>
		private int _CurrentRowNum = -1;
		private bool _PositionChangedRaised;

		protected abstract CurrentRowChangedEventArgs GetCurrentRowChangedEventArgs( bool forPosChanged, System.ComponentModel.ListChangedType changeType, int changeRowNo, string dataMember );

		public abstract C1DataTable DataTable
		{
			get;
		}

		protected override void Dispose( bool disposing )
		{
			if ( _CurrencyManager != null )
				_CurrencyManager.PositionChanged -= new EventHandler( OnCurrencyManagerPositionChanged );
			if ( _BindingList != null )
				_BindingList.ListChanged -= new System.ComponentModel.ListChangedEventHandler( OnBindingListListChanged );
			base.Dispose( disposing );
		}

		/// <summary>
		/// Rebinds: unhooks the old manager and list, reads the context with the counter raised,
		/// then hooks the new ones. Any BindingContextChanged raised while reading the context is
		/// ignored by the early return.
		/// </summary>
		protected override void OnBindingContextChanged( object sender, EventArgs e )
		{
			if ( _InternalChange > 0 )
				return;
			if ( _CurrencyManager != null )
				_CurrencyManager.PositionChanged -= new EventHandler( OnCurrencyManagerPositionChanged );
			if ( _BindingList != null )
				_BindingList.ListChanged -= new System.ComponentModel.ListChangedEventHandler( OnBindingListListChanged );
			System.Windows.Forms.BindingContext bc = null;
			_InternalChange++;
			try { bc = BindingContext; }
			finally { _InternalChange--; }
			if ( bc != null )
			{
				// Indexing with this component asks the context for its own manager; anything
				// other than a CurrencyManager leaves it null and nothing is hooked.
				_CurrencyManager = bc[ this ] as CurrencyManager;
				if ( _CurrencyManager != null )
				{
					_CurrencyManager.PositionChanged += new EventHandler( OnCurrencyManagerPositionChanged );
					_BindingList = _CurrencyManager.List as IBindingList;
					if ( _BindingList != null )
						_BindingList.ListChanged += new System.ComponentModel.ListChangedEventHandler( OnBindingListListChanged );
					// Runs once at once so the stored position and listeners match the new
					// manager.
					HandlePositionChanged();
				}
			}
		}

		private void OnCurrencyManagerPositionChanged( object sender, EventArgs e )
		{
			HandlePositionChanged();
		}

		/// <summary>
		/// Only a delete or reset that leaves the list empty while a row was current is handled
		/// here. The position logic runs so listeners hear about the move, then the stored position
		/// is reset to -1.
		/// </summary>
		private void OnBindingListListChanged( object sender, System.ComponentModel.ListChangedEventArgs e )
		{
			if ( e.ListChangedType == System.ComponentModel.ListChangedType.ItemDeleted
				|| e.ListChangedType == System.ComponentModel.ListChangedType.Reset )
				if ( _CurrentRowNum != -1 )
					if ( _CurrencyManager.Count == 0 )
					{
						OnCurrencyManagerPositionChanged( sender, new EventArgs() );
						_CurrentRowNum = -1;
					}
		}

		/// <summary>
		/// Returns false when suppressed or unbound, true otherwise, even if the position did not
		/// change. TriggerPositionChanged stores the new row first, so CurrentRowChanged and the
		/// skip check below both see the new row.
		/// </summary>
		protected virtual bool HandlePositionChanged()
		{
			C1DataTable dataTable = DataTable;
			if ( _InternalChange > 0 || _CurrencyManager == null || dataTable == null )
				return false;
			int oldRowNo = _CurrentRowNum;
			if ( _CurrencyManager.Position != _CurrentRowNum )
			{
				TriggerPositionChanged( oldRowNo, _CurrencyManager, "" );
				CurrentRowChangedEventArgs e = GetCurrentRowChangedEventArgs( true, System.ComponentModel.ListChangedType.Reset, -1, "" );
				if ( e != null )
					OnCurrentRowChanged( e );
				// With leaving-row updates on and a real old row, the update is skipped when the
				// new row is Added or Detached. For example, moving from row 2 to a just-added row
				// 5 saves nothing. Otherwise a CurrencyPosition is run for the old row.
				if ( UpdatingLeavingRow && oldRowNo >= 0 )
				{
					bool skipUpdating = _CurrentRowNum >= 0 && _CurrentRowNum < dataTable.Rows.Count;
					if ( skipUpdating )
					{
						DataRowStateEnum rowState = dataTable.Rows[ _CurrentRowNum ].RowState;
						skipUpdating = rowState == DataRowStateEnum.Added || rowState == DataRowStateEnum.Detached;
					}
					if ( !skipUpdating )
					{
						CurrencyPosition dpch = new CurrencyPosition( this, true, true, _CurrencyManager, oldRowNo, ResizeMode.Option4 );
						dpch.Run( false, CellState.State5 );
					}
				}
			}
			return true;
		}

		/// <summary>
		/// A position change always produces arguments. ItemChanged counts only for the current row
		/// and is reported as FieldsChanged. Deletes and adds count at or before the current
		/// position: with Position 3, an add at row 5 gives null and an add at row 2 gives
		/// arguments. An empty list gives row number -1 and a null row.
		/// </summary>
		protected internal static CurrentRowChangedEventArgs GetCurrentRowChangedEventArgs( bool forPosChanged, System.ComponentModel.ListChangedType changeType, int changeRowNo, CurrencyManager currencyManager, string tableName, string tableViewName, string dataMember )
		{
			if ( currencyManager == null || currencyManager.List == null )
				return null;
			CurrentRowChangedEventArgs rez = null;
			RowChangedTypeEnum type = RowChangedTypeEnum.CurrentRowChanged;
			bool doIt = false;
			if ( forPosChanged )
				doIt = true;
			else
				switch ( changeType )
				{
					case System.ComponentModel.ListChangedType.ItemChanged:
						if ( changeRowNo == currencyManager.Position )
						{
							doIt = true;
							type = RowChangedTypeEnum.FieldsChanged;
						}
						break;
					case System.ComponentModel.ListChangedType.ItemDeleted:
						if ( changeRowNo <= currencyManager.Position )
							doIt = true;
						break;
					case System.ComponentModel.ListChangedType.ItemAdded:
						if ( changeRowNo <= currencyManager.Position )
							doIt = true;
						break;
					default:
						doIt = true;
						break;
				}
			if ( doIt )
			{
				int newRow = currencyManager.Count > 0 ? currencyManager.Position : -1;
				DataItem current = newRow >= 0 && newRow < currencyManager.Count ? currencyManager.Current as DataItem : null;
				C1DataRow row = current == null ? null : current.UserRowObj;
				rez = new CurrentRowChangedEventArgs( type, row, newRow, tableName, tableViewName, dataMember, currencyManager );
			}
			return rez;
		}

		[C1.Util.Localization.LocalizedCategory( "Misc" )]
		[C1.Util.Localization.C1Description( "C1DataTableSource.PositionChanged", "Fired when controls bound to this component change their current row position." )]
		public event PositionChangeEventHandler PositionChanged;
		protected bool PositionChangedRaised
		{
			get { return _PositionChangedRaised; }
			set { _PositionChangedRaised = value; }
		}

		[C1.Util.Localization.C1Description( "BaseDataSourceComponent.CurrentRowChanged", "Fired when current row or field values in the current row have changed." )]
		[C1.Util.Localization.LocalizedCategory( "Misc" )]
		public event CurrentRowChangedEventHandler CurrentRowChanged;

		/// <summary>
		/// Update shows its message box only when this returns true; here that is whenever
		/// Assembly.GetEntryAssembly is not null.
		/// </summary>
		protected internal virtual bool OnUpdateError( Exception ex )
		{
			if ( Assembly.GetEntryAssembly() == null )
				return false;
			return true;
		}

		/// <summary>
		/// Stores the new position before firing, so handlers that read Position get the new value;
		/// the sender is the currency manager.
		/// </summary>
		protected void TriggerPositionChanged( int oldRowNo, CurrencyManager currencyManager, string dataMember )
		{
			PositionChangedRaised = true;
			_CurrentRowNum = currencyManager.Position;
			if ( PositionChanged != null )
			{
				PositionChangeEventArgs ea = new PositionChangeEventArgs( oldRowNo, currencyManager, dataMember );
				PositionChanged( currencyManager, ea );
			}
		}

		protected void OnCurrentRowChanged( CurrentRowChangedEventArgs e )
		{
			if ( CurrentRowChanged != null )
				CurrentRowChanged( this, e );
		}

		/// <summary>
		/// Update errors go to the data set's HandleError as ErrorsOccured; with no data set the
		/// exception is thrown on.
		/// </summary>
		internal void UpdateLeavingRow2()
		{
			if ( !UpdatingLeavingRow )
				return;
			try
			{
				Update( true, false, null, -1 );
			}
			catch ( Exception ex )
			{
				if ( _DataSet == null )
					throw ex;
				_DataSet.HandleError( DataSetEventStatusEnum.ErrorsOccured, ex );
			}
		}

		internal void CommitLeavingRow()
		{
			if ( !UpdatingLeavingRow )
				return;
			CurrencyPosition dpch = new CurrencyPosition( this, true, false, null, -1, ResizeMode.Option4 );
			dpch.Run( false, CellState.State5 );
		}

		internal C1DataSet InternalDataSet
		{
			get
			{
				return _DataSet;
			}
			set
			{
				_DataSet = value;
			}
		}
		protected internal CurrencyManager CurrencyManager
		{
			get
			{
				return _CurrencyManager;
			}
		}
		internal int CurrentRowNum
		{
			get
			{
				return _CurrentRowNum;
			}
			set
			{
				_CurrentRowNum = value;
			}
		}
		internal int InternalChange
		{
			get { return _InternalChange; }
			set { _InternalChange = value; }
		}
		/// <summary>
		/// For this component's own manager, Position reports oldRowNo while the update runs. On a
		/// reported failure it stays there; after success or a handled exception it follows the
		/// manager's position again.
		/// </summary>
		internal void SafeUpdate( bool reportError, bool restorePosition, System.Windows.Forms.CurrencyManager currencyManager, int oldRowNo )
		{
			if ( currencyManager == _CurrencyManager )
				_CurrentRowNum = oldRowNo;
			try
			{
				if ( Update( reportError, restorePosition, currencyManager, oldRowNo ) )
					return;//update failure
			}
			catch ( Exception updateException ) { if ( _DataSet == null ) throw updateException; _DataSet.HandleError( DataSetEventStatusEnum.Continue, updateException ); }
			if ( currencyManager == _CurrencyManager )
				_CurrentRowNum = _CurrencyManager.Position;
		}
		/// <summary>
		/// Returns true on failure. With no table it returns false and does nothing. With
		/// reportError false, any OperationFailureException is swallowed as a failure; with it on,
		/// failures of other operations are rethrown.
		/// </summary>
		protected bool Update( bool reportError, bool restorePosition, CurrencyManager currencyManager, int oldRowNo )
		{
			C1DataTable dataTable = DataTable;
			if ( dataTable == null )
				return false;

			try
			{
				_DataSet.Update();
			}
			catch ( OperationFailureException oe )
			{
				if ( !reportError )
					return true;
				if ( oe.Operation != OperationEnum.Update )
					throw oe;
				if ( OnUpdateError( oe ) )
					MessageBox.Show( !DbValueHelper.IsNullOrEmptyValue( oe.Message ) ? oe.Message : ResourceStrings.CommitFailedMessage, ResourceStrings.CommitRowErrorMessage, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification );
				// The position move back is made under the counter so HandlePositionChanged
				// ignores it, and only when oldRowNo is still within the table's rows.
				if ( restorePosition )
				{
					_InternalChange++;
					try
					{
						if ( oldRowNo >= 0 && oldRowNo < dataTable.Rows.Count )
							currencyManager.Position = oldRowNo;
					}
					finally
					{
						_InternalChange--;
					}
				}
				return true;//update failure
			}
			return false;
		}

		/// <summary>
		/// Off by default; leaving-row updates and commits run only in derived classes that return
		/// true.
		/// </summary>
		protected internal virtual bool UpdatingLeavingRow
		{
			get
			{
				return false;
			}
		}

		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[C1.Util.Localization.C1Description( "C1DataTableSource.Position", "Gets or sets the current row position for controls bound to this component." )]
		[C1.Util.Localization.LocalizedCategory( "Misc" )]
		public int Position
		{
			get
			{
				return _CurrentRowNum;
			}
			set
			{
				if ( _CurrencyManager != null && _CurrencyManager.Position != value )
					_CurrencyManager.Position = value;
				_CurrentRowNum = value;
			}
		}
	}
}
