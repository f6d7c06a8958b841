using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Windows.UI.Xaml;


using C1.Util.Localization;

namespace C1.MisaVia
{
    /// <summary>
    /// A class that holds collection of the mapping info objects.
    /// </summary>
    public class MappingCollectionBase<T> : KeyedCollection<string, MappingInfo>
        where T : BasePersistableObject, new()
	{
        MappingInfo _idMapping;
        MappingInfo _indexMapping;
        StorageComponent _scheduleStorage;

        /// <summary>
        /// Creates new instance of the <see cref="MappingCollectionBase{T}"/>.
        /// </summary>
        public MappingCollectionBase()
            : base()
        {
            // Id and Index are always present, keyed by property name; adding another mapping with
            // either name throws a duplicate key error.
            _idMapping = Add(typeof(BasePersistableObject), "Id", false, Guid.Empty);
            _indexMapping = Add(typeof(BasePersistableObject), "Index", false, -1);
        }

        /// <summary>
        /// Gets or sets the data source field to which the Id property of 
        /// BasePersistableObject object is bound.
        /// </summary>
        [C1Category("Mapping")]
        [C1Description("Mapping.Id", "Allows the Id property of BasePersistableObject to be bound to appropriate field in the data source.")]
		public MappingInfo IdMapping
		{
			get
			{
				return _idMapping;
			}
			set
			{
				_idMapping = value;
			}
        }

        /// <summary>
        /// Gets or sets the data source field to which the Index property of 
        /// BasePersistableObject object is bound.
        /// </summary>
        [C1Category("Mapping")]
        [C1Description("Mapping.Index", "Allows the Index property of BasePersistableObject to be bound to appropriate field in the data source.")]
        public MappingInfo IndexMapping
		{
			get
			{
				return _indexMapping;
			}
			set
			{
				_indexMapping = value;
			}
		}

        #region methods
        #region protected
        internal protected MappingInfo Add(Type type, string propName, bool required, object defaulValue)
        {
            MappingInfo mi = new MappingInfo(type, propName, required, defaulValue);
            Add(mi);
            return mi;
        }

        internal protected MappingInfo Add(Type type, Type dataType, string propName, bool required, object defaulValue)
        {
            MappingInfo mi = new MappingInfo(type, dataType, propName, required, defaulValue);
            Add(mi);
            return mi;
        }

        internal void Reset()
        {
            foreach (MappingInfo mi in Items)
            {
                mi.Reset();
            }
        }
        #endregion protected
        #endregion methods
        #region overridden and explicitly implemented members
        /// <summary>
        /// Keys are property names, so lookups like this["Id"] find mappings by the property they
        /// fill.
        /// </summary>
        protected override string GetKeyForItem(MappingInfo item)
        {
            return item.PropertyName;
        }

        /// <summary>Reads collection item's properties from mapped bound object properties.</summary>
        /// <returns>True if any dirty properties of collection item were changed, otherwise false.</returns>
        /// <param name="internalObject">Target collection item object.</param>
        /// <param name="boundObject">Source bounded object.</param>
        /// <param name="raiseChanged">Determines whether to call collection item's OnChanged method when there is a dirty property found.</param>
        protected internal virtual Boolean ReadObject(T internalObject, object boundObject, bool raiseChanged)
        {
            return ReadObject(internalObject, boundObject, raiseChanged, false);
        }
        /// <summary>Reads collection item's properties from mapped bound object properties.</summary>
        /// <returns>True if any dirty properties of collection item were changed, otherwise false.</returns>
        /// <param name="internalObject">Target collection item object.</param>
        /// <param name="boundObject">Source bounded object.</param>
        /// <param name="raiseChanged">Determines whether to call collection item's OnChanged method when there is a dirty property found.</param>
        /// <param name="dirty">Initial value of dirty flag.</param>
        protected internal virtual Boolean ReadObject(T internalObject, object boundObject, bool raiseChanged, bool dirty)
        {
            // Id takes precedence: Index is read only when Id is not mapped.
            if (_idMapping.IsMapped)
            {
                object val = _idMapping.GetPropertyValue(boundObject);
                // A non-Guid source value is cast to string and parsed, so any other type or a
                // badly formed string throws here.
                if (val != null && val.GetType() != typeof(Guid))
                {
                    val = new Guid((string)val);
                }
                // A missing source Id leaves the item's Id as it is and does not count as a
                // change.
                if (val == null)
                {
                    val = internalObject.Id;
                }
                else if (!val.Equals(internalObject.Id))
                {
                    internalObject.SetId((Guid)val);
                    dirty = true;
                }
            }
            else if (_indexMapping.IsMapped)
            {
                object val = _indexMapping.GetPropertyValue(boundObject);
                if (val == null)
                {
                    val = internalObject.Index;
                }
                else if (!val.Equals(internalObject.Index))
                {
                    // Equals compares the boxed source value against an int, so a source value of
                    // another numeric type counts as changed even when numerically equal;
                    // Convert.ToInt32 then stores it.
                    internalObject.SetIndex(Convert.ToInt32(val));
                    dirty = true;
                }
            }

            // OnChanged is raised once per read, after all properties, and only when something
            // changed.
            if (dirty && raiseChanged)
            {
                internalObject.OnChanged();
            }
            return dirty;
        }

        /// <summary>Writes collection item's properties into mapped bound object properties.</summary>
        /// <param name="internalObject">Source collection item object.</param>
        /// <param name="boundObject">Bounded object.</param>
        protected internal virtual void WriteObject(T internalObject, object boundObject)
        {
            _idMapping.SetPropertyValue(boundObject, internalObject.Id);
            // An item not yet indexed (-1) takes the index already held by the source, so a
            // source-assigned index survives the write-back below.
            if (_indexMapping.IsMapped && internalObject.Index == -1)
            {
                object val = _indexMapping.GetPropertyValue(boundObject);
                int index = val == null ? -1 : Convert.ToInt32(val);
                if (index != -1)
                {
                    internalObject.SetIndex(index);
                }
            }
            _indexMapping.SetPropertyValue(boundObject, internalObject.Index);
        }

        /// <summary>Creates new instance of collection item.</summary>
        protected internal virtual T NewItem() => new T();

        /// <summary>Gets the number of mappings.</summary>
        public int Count => base.Count;

        /// <summary>Gets the equality comparer that is used to determine equality of keys in the <see cref="MappingCollectionBase{T}"/>.</summary>
        public new IEqualityComparer<string> Comparer => base.Comparer;

        /// <summary>Inserts a <see cref="MappingInfo"/> instance into the collection at the specified index.</summary>
        protected override void InsertItem(int index, MappingInfo item)
        {
            base.InsertItem(index, item);
        }

        public event EventHandler Disposed;

        public virtual void Dispose()
        {
            Disposed?.Invoke(this, EventArgs.Empty);
        }

        internal StorageComponent ScheduleStorage
        {
            get
            {
                return _scheduleStorage;
            }
            set
            {
                _scheduleStorage = value;

                // Each mapping keeps its own reference, used for the design-mode check when a
                // required mapping is missing.
                foreach (MappingInfo mi in Items)
                {
                    mi.ScheduleStorage = _scheduleStorage;
                }
            }
        }
        #endregion overridden and explicitly implemented members
    }
}
