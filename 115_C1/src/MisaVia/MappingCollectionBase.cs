using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using C1.Win.MisaVia.Localization;

namespace C1.MisaVia
{
	/// <summary>
	/// Represents a collection of <see cref="MappingInfo"/> objects.
	/// </summary>
	/// <typeparam name="T"><see cref="BasePersistableObject"/> object type that this collection works with.</typeparam>
	/// <remarks>Each item in the collection provides mapping information for a specify property of <see cref="BasePersistableObject"/> class.</remarks>
	[TypeConverter(typeof(ComponentConverter))]
	public class MappingCollectionBase<T> : KeyedCollection<string, MappingInfo>, IComponent where T : BasePersistableObject, new()
	{
		#region Ctor
		private MappingInfo _mappingId;
		private MappingInfo _intMappingIndex;
		private EventHandler _disposed;
		private ISite _site;

		/// <summary>
		/// Initializes a new instance of the <see cref="MappingCollectionBase&lt;T&gt;"/> class.
		/// </summary>
		public MappingCollectionBase()
		{
			// Every mapping collection maps Id and Index; derived classes add their own after
			// these.
			_mappingId = Add(typeof(BasePersistableObject), "Id", false, Guid.Empty);
			_intMappingIndex = Add(typeof(BasePersistableObject), "Index", false, -1);
		}
		#endregion Ctor

		#region Public Methods
		/// <summary>
		/// Gets the mapping information for the Id property of the <see cref="BasePersistableObject"/>.
		/// </summary>
		[C1Category("Mapping")]
		[C1Description("Mapping.Id", "Allows the Id property of BasePersistableObject to be bound to appropriate field in the data source.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MappingInfo IdMapping
		{
			get { return _mappingId; }
			// Replacing this field does not change the item stored in the collection under the key
			// "Id".
			set { _mappingId = value; }
		}
		/// <summary>
		/// Gets the mapping information for the Index property of the <see cref="BasePersistableObject"/>.
		/// </summary>
		[C1Category("Mapping")]
		[C1Description("Mapping.Index", "Allows the Index property of BasePersistableObject to be bound to appropriate field in the data source.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MappingInfo IndexMapping
		{
			get { return _intMappingIndex; }
			set { _intMappingIndex = value; }
		}

		/// <summary>
		/// Adds a new item to the collection.
		/// </summary>
		/// <param name="type">Object that owns the property. </param>
		/// <param name="propName">Name of the appointment property.</param>
		/// <param name="required">If value is <b>true</b> then the appointment property must be mapped.</param>
		/// <param name="defaulValue">Default value for the property if not mapped.</param>
		/// <returns>Added <see cref="MappingInfo"/> object.</returns>
		protected internal MappingInfo Add(Type type, string propName, bool required, object defaulValue)
		{
			MappingInfo val = new MappingInfo(type, propName, required, defaulValue);
			this.Add(val);
			return val;
		}

		/// <summary>
		/// Adds a new item to the collection.
		/// </summary>
		/// <param name="type">Object that owns the property.</param>
		/// <param name="dataType">Type of the property.</param>
		/// <param name="propName">Name of the appointment property.</param>
		/// <param name="required">If value is <b>true</b> then the appointment property must be mapped.</param>
		/// <param name="defaulValue">Default value for the property if not mapped.</param>
		/// <returns>Added <see cref="MappingInfo"/> object.</returns>
		protected internal MappingInfo Add(Type type, Type dataType, string propName,  bool required, object defaulValue)
		{
			MappingInfo val = new MappingInfo(type, dataType, propName, required, defaulValue);
			this.Add(val);
			return val;
		}

		/// <summary>
		/// Resets every mapping in the collection.
		/// </summary>
		internal void Reset()
		{
			foreach (MappingInfo info in this.Items)
			{
				info.Reset();
			}
		}
		#endregion Public Methods

		#region Implementation
		/// <override/>
		protected override string GetKeyForItem(MappingInfo item)
		{
			// The property name is the key, so collection["Start"] finds the Start mapping.
			return item.PropertyName;
		}

		/// <summary>
		/// Fill internal <see cref="BasePersistableObject"/> object's values from specified bound object.
		/// </summary>
		protected internal virtual bool ReadObject(T internalObject, object boundObject, bool raiseChanged)
		{
			return ReadObject(internalObject, boundObject, raiseChanged, false);
		}

		/// <summary>
		/// Fill internal <see cref="BasePersistableObject"/> object's values from specified bound object.
		/// </summary>
		protected internal virtual bool ReadObject(T internalObject, object boundObject, bool raiseChanged, bool dirty)
		{
			// Id takes priority; Index is read only when Id is not mapped.
			if (_mappingId.IsMapped)
			{
				object val = _mappingId.GetPropertyValue(boundObject);
				// A non-Guid id is cast to string, so any other type throws InvalidCastException.
				if (val != null && !(val is Guid))
					val = new Guid((string)val);
				if (val == null)
					val = internalObject.Id;
				else if (!val.Equals(internalObject.Id))
				{
					internalObject.SetId((Guid)val);
					dirty = true;
				}
			}
			else if (_intMappingIndex.IsMapped)
			{
				object val = _intMappingIndex.GetPropertyValue(boundObject);
				if (val == null)
					val = internalObject.Index;
				else if (!val.Equals(internalObject.Index))
				{
					// Convert.ToInt32 accepts other numeric types and numeric strings from the
					// source.
					internalObject.SetIndex(Convert.ToInt32(val));
					dirty = true;
				}
			}
			// Changed is raised at most once per read, after every field has been applied.
			if (dirty && raiseChanged)
				internalObject.OnChanged();
			return dirty;
		}

		/// <summary>
		/// Write to specified bound object internal <see cref="BasePersistableObject"/> object's values.
		/// </summary>
		protected internal virtual void WriteObject(T internalObject, object boundObject)
		{
			_mappingId.SetPropertyValue(boundObject, internalObject.Id);
			// An object without an index (-1) takes the stored index first, so the write below
			// does not overwrite it with -1.
			if (_intMappingIndex.IsMapped && internalObject.Index == -1)
			{
				object val = _intMappingIndex.GetPropertyValue(boundObject);
				int index = val == null ? -1 : Convert.ToInt32(val);
				if (index != -1)
					internalObject.SetIndex(index);
			}
			_intMappingIndex.SetPropertyValue(boundObject, internalObject.Index);
		}

		/// <summary>
		/// When overridden in a derived class, creates a new <see cref="BasePersistableObject"/> item.
		/// </summary>
		protected internal virtual T NewItem()
		{
			return new T();
		}

		#endregion Implementation
		#region IComponent Members

		/// <summary>Gets the count elements contained in the <see cref="T:System.Collections.ObjectModel.KeyedCollection`2" />.</summary>
		/// <returns>The number of elements contained in the <see cref="T:System.Collections.ObjectModel.KeyedCollection`2" /> instance.</returns>
		[Browsable(false)]
		public new int Count
		{
			get { return base.Count; }
		}

		/// <summary>Gets the equality comparer for keys.</summary>
		/// <returns>The equality comparer for the keys contained in the <see cref="T:System.Collections.ObjectModel.KeyedCollection`2" />.</returns>
		[Browsable(false)]
		public new IEqualityComparer<string> Comparer
		{
			get { return base.Comparer; }
		}

		/// <summary>
		/// Inserts an element into the <see cref="T:System.Collections.ObjectModel.Collection`1" /> at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which <paramref name="item" /> should be inserted.</param>
		/// <param name="item">The element to insert.</param>
		protected override void InsertItem(int index, MappingInfo item)
		{
			// New mappings inherit the collection's site so they show up in the designer.
			item.Site = this.Site;
			base.InsertItem(index, item);
		}

		/// <summary>
		///  Occurs when the component is disposed by a call to the <see cref="M:System.ComponentModel.MarshalByValueComponent.Dispose" /> method.
		/// </summary>
		public event EventHandler Disposed
		{
			add
			{
				_disposed = (EventHandler)Delegate.Combine(_disposed, value);
			}
			remove
			{
				_disposed = (EventHandler)Delegate.Remove(_disposed, value);
			}
		}

		/// <summary>Gets or sets the site of the <see cref="T:System.ComponentModel.Component" />.</summary>
		/// <returns>The <see cref="T:System.ComponentModel.ISite" /> object associate  with the <see cref="T:System.ComponentModel.Component" />.</returns>
		/// <PermissionSet>
		///   <IPermission class="System.Security.Permissions.SecurityPermission, mscorlib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Flags="Assertion" />
		///   <IPermission class="System.Security.Permissions.EnvironmentPermission, mscorlib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true" />
		///   <IPermission class="System.Diagnostics.PerformanceCounterPermission, System, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true" />
		///   <IPermission class="System.Diagnostics.EventLogPermission, System, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true" />
		///   <IPermission class="System.Security.Permissions.FileIOPermission, mscorlib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true" />
		/// </PermissionSet>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual ISite Site
		{
			get
			{
				return _site;
			}
			set
			{
				// Changing the site passes it on to every existing mapping.
				_site = value;
				foreach (MappingInfo info in this.Items)
				{
					info.Site = value;
				}
			}
		}

		/// <summary>Releases all resources used by the <see cref="T:System.ComponentModel.Component" />.</summary>
		/// <PermissionSet>
		///   <IPermission class="System.Security.Permissions.SecurityPermission, mscorlib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Flags="UnmanagedCode" />
		///   <IPermission class="System.Diagnostics.PerformanceCounterPermission, System, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Flags="UnmanagedCode" />
		///   <IPermission class="System.Diagnostics.EventLogPermission, System, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Flags="UnmanagedCode" />
		/// </PermissionSet>
		public virtual void Dispose()
		{
			// Disposal only raises the Disposed event; mappings and the site are kept.
			if (_disposed != null)
			{
				_disposed(this, EventArgs.Empty);
			}
		}
		#endregion IComponent Members
	}
}
