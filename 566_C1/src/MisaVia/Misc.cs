using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using C1.Silverlight.Data;
using C1.Util.Localization;
using Color = Windows.UI.Color;

namespace C1.MisaVia
{
    /// <summary>
    /// Platform-independent representation of Colors and brushes.
    /// </summary>
    internal static class PlatformIndependenceHelper
    {
        /// <summary>
        /// Gets the color from its packed ARGB value.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <returns></returns>
        public static Color GetColor(uint color)
        {
            // The value is unpacked as AARRGGBB. 0xFF336699 gives A=FF, R=33, G=66, B=99, and
            // 0xFFFFFF gives A=0 with R, G and B at FF.
            return Color.FromArgb((byte)(color >> 24 & 0xFF), (byte)(color >> 16 & 0xFF), (byte)(color >> 8 & 0xFF), (byte)(color & 0xFF));
        }
        /// <summary>
        /// Determines whether the specified color is empty.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <returns>
        ///   <c>true</c> if the specified color is empty; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsEmptyColor(Color color)
        {
            // Only all-zero channels count as empty, which is the value ParseARGBString returns
            // for input it cannot read.
            return color.A == 0 && color.R == 0 && color.G == 0 && color.B == 0;
        }

        /// <summary>
        /// Parses the ARGB string.
        /// </summary>
        /// <param name="str">The STR.</param>
        /// <returns></returns>
        public static Color ParseARGBString(string str)
        {
            int[] colors = new int[4] { 255, 0, 0, 0 };
            bool isEmpty = true;

            if (!string.IsNullOrEmpty(str))
            {
                var array = str.Split(',');
                // Three or four comma-separated parts are accepted. Any other count yields the
                // empty color.
                if (array.Length >= 3 && array.Length <= 4)
                {
                    int j = 3;

                    // Parts are filled from the end into slots 3 down to 0, so "10,20,30" sets R,
                    // G and B and leaves A opaque (255), while "0,10,20,30" sets A to 0 too.
                    for (int i = array.Length - 1; i >= 0; i--)
                    {
                        int col = 0;
                        // A part that does not parse leaves its channel at 0. The result is empty
                        // only when no part parses at all.
                        if (int.TryParse(array[i].Trim(), out col))
                        {
                            colors[j] = col;
                            isEmpty = false;
                        }
                        j--;
                    }
                }
            }

            if (isEmpty)
            {
                return Color.FromArgb(0, 0, 0, 0);
            }
            else
            {
                // Values are narrowed to bytes without a range check, so 256 becomes 0 and 300
                // becomes 44.
                return Color.FromArgb((byte)colors[0], (byte)colors[1], (byte)colors[2], (byte)colors[3]);
            }
        }      
    }

    /// <summary>
    /// Base collection which contains <see cref="MappingInfo"/> objects for properties of scheduler objects.
    /// </summary>
    /// <typeparam name="T">Type of objects which can be mapped with this collection.</typeparam>
	public class MappingCollectionBase<T> : KeyedCollection<string, MappingInfo> where T : BasePersistableObject, new()
    {
        MappingInfo _idMapping;
        MappingInfo _indexMapping;

        /// <summary>
        /// Initializes a new instance of the <see cref="MappingCollectionBase&lt;T&gt;"/> class.
        /// </summary>
        public MappingCollectionBase()
            : base()
        {
            // Id and Index are registered in every mapping collection. Items are keyed by property
            // name, so a derived collection cannot add either name again.
            _idMapping = this.Add(typeof(BasePersistableObject), "Id", false, Guid.Empty);
            _indexMapping = this.Add(typeof(BasePersistableObject), "Index", false, -1);
        }

        /// <summary>
        /// Gets or sets id mapping.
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
        /// Gets or sets index mapping.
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

        /// <summary>
        /// Adds the specified mapping info to the set.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="propName">Name of the prop.</param>
        /// <param name="required">if set to <c>true</c> [required].</param>
        /// <param name="defaulValue">The defaul value.</param>
        /// <returns></returns>
        protected internal MappingInfo Add(Type type, string propName, bool required, object defaulValue)
        {
            MappingInfo map = new MappingInfo(type, propName, required, defaulValue);
            this.Add(map);
            return map;
        }

        /// <summary>
        /// Adds the specified mapping info to the set.
        /// </summary>
        /// <param name="type">Type of scheduler object which properties are being mapped.</param>
        /// <param name="dataType">Type of data field which is being mapped.</param>
        /// <param name="propName">Name of property of scheduler object which is being mapped.</param>
        /// <param name="required">Indicates if mapping is required or optional.</param>
        /// <param name="defaulValue">Default value for property.</param>
        /// <returns>A <see cref="MappingInfo"/> object</returns>
        protected internal MappingInfo Add(Type type, Type dataType, string propName, bool required, object defaulValue)
        {
            MappingInfo map = new MappingInfo(type, dataType, propName, required, defaulValue);
            this.Add(map);
            return map;
        }

        /// <summary>
        /// Resets internal property link cache (for example, to allow dynamic assigning / changing data source).
        /// </summary>
        internal void Reset()
        {
            foreach (MappingInfo mi in this.Items)
            {
                mi.Reset();
            }
        }

        /// <summary>
        /// Determines key for the given <see cref="MappingInfo"/> object.
        /// </summary>
        /// <param name="item"><see cref="MappingInfo"/> object which is tested to determine its key.</param>
        /// <returns>A String value.</returns>
        protected override string GetKeyForItem(MappingInfo item)
        {
            return item.PropertyName;
        }

        /// <summary>
        /// Reads the dependency object properties from object bound to DataSource.
        /// </summary>
        /// <param name="internalObject">Internal object with appropriate properties.</param>
        /// <param name="boundObject">External object with the source of values to be assigned to internal object.</param>
        /// <param name="raiseChanged">Indicates if onChanged event should be raised.</param>
        /// <returns><c>True</c> if internal object has been changed, otherwise <c>False</c>.</returns>
        protected internal virtual bool ReadObject(T internalObject, object boundObject, bool raiseChanged)
        {
            return ReadObject(internalObject, boundObject, raiseChanged, false);
        }

        /// <summary>
        /// Reads the dependency object properties from object bound to DataSource.
        /// </summary>
        /// <param name="internalObject">Internal object with appropriate properties.</param>
        /// <param name="boundObject">External object with the source of values to be assigned to internal object.</param>
        /// <param name="raiseChanged">Indicates if onChanged event should be raised.</param>
        /// <param name="dirty">Indicates that object is marked as "dirty", i.e. it contains some kind of changes which are not related to properties provided by this class.</param>
        /// <returns><c>True</c> if internal object has been changed or marked as dirty, otherwise <c>False</c>.</returns>
        protected internal virtual bool ReadObject(T internalObject, object boundObject, bool raiseChanged, bool dirty)
        {
            // An Id mapping takes precedence. Index is read only when Id is not mapped.
            if (_idMapping.IsMapped)
            {
                object id = _idMapping.GetPropertyValue(boundObject);
                // A Guid stored in the source as text is parsed here. Any other non-Guid type
                // fails the cast to string.
                if (id != null && !(id is Guid))
                {
                    id = new Guid((string)id);
                }
                // A missing value keeps the object's current Id and does not mark it dirty.
                if (id == null)
                {
                    id = internalObject.Id;
                }
                else if (!id.Equals(internalObject.Id))
                {
                    internalObject.SetId((Guid)id);
                    dirty = true;
                }
            }
            else if (_indexMapping.IsMapped)
            {
                object index = _indexMapping.GetPropertyValue(boundObject);
                if (index == null)
                {
                    index = internalObject.Index;
                }
                else if (!index.Equals(internalObject.Index))
                {
                    internalObject.SetIndex(Convert.ToInt32(index));
                    dirty = true;
                }
            }
            // Dirty state passed in by derived readers is reported even when Id and Index have not
            // changed.
            if (dirty && raiseChanged)
            {
                internalObject.OnChanged();
            }
            return dirty;
        }

        /// <summary>
        /// Writes the dependency object properties to object bound to DataSource.
        /// </summary>
        /// <param name="internalObject">Internal object with appropriate properties.</param>
        /// <param name="boundObject">External object which is being updated.</param>
        protected internal virtual void WriteObject(T internalObject, object boundObject)
        {
            _idMapping.SetPropertyValue(boundObject, internalObject.Id);
            // An object not yet indexed (-1) takes a real index from the source instead of writing
            // -1 over it.
            if (_indexMapping.IsMapped && internalObject.Index == -1)
            {
                // avoid syncing -1 index, useful for virtual storage only
                object index = _indexMapping.GetPropertyValue(boundObject);
                int value = index == null ? -1 : Convert.ToInt32(index);
                if (value != -1)
                {
                    internalObject.SetIndex(value);
                }
            }
            // The Index write runs after that adoption, so the source keeps its own value in that
            // case.
            _indexMapping.SetPropertyValue(boundObject, internalObject.Index);
        }

        /// <summary>
        /// Creates new item for collection.
        /// </summary>
        /// <returns>A new object.</returns>
        protected internal virtual T NewItem()
        {
            // Derived collections override this to attach the new object to its parent collection.
            return new T();
        }

        /// <summary>
        /// Gets the number of elements contained in the <see cref="T:System.Collections.ObjectModel.KeyedCollection`2"/>.
        /// </summary>
        /// <returns>
        /// The number of elements contained in the <see cref="T:System.Collections.ObjectModel.KeyedCollection`2"/>.
        /// </returns>
        public new int Count
        {
            get
            {
                return base.Count;
            }
        }

        /// <summary>
        /// Gets the equality comparer that is used to determine whether keys are equal.
        /// </summary>
        /// <returns>
        /// The generic equality comparer that is used to determine whether keys are equal.
        /// </returns>
        public new IEqualityComparer<string> Comparer
        {
            get
            {
                return base.Comparer;
            }
        }

        /// <summary>
        /// Inserts an item to the specified index.
        /// </summary>
        /// <param name="index">Index of the inserted item.</param>
        /// <param name="item">Inserted item.</param>
        protected override void InsertItem(int index, MappingInfo item)
        {
            base.InsertItem(index, item);
        }

        /// <summary>
        /// Fires once collection is being disposed.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Disposes the object.
        /// </summary>
        public virtual void Dispose()
        {
            if (Disposed != null)
            {
                Disposed(this, EventArgs.Empty);
            }
        }

        // this property is used to set ScheduleStorage for individual MappingInfo object
        MisaViaStorage _scheduleStorage;
        /// <summary>
        /// The storage is copied to each mapping present at the time of setting. Mappings added
        /// later do not receive it.
        /// </summary>
        internal MisaViaStorage ScheduleStorage
        {
            get { return _scheduleStorage; }
            set 
            { 
                _scheduleStorage = value;
                foreach (var mi in this.Items)
                {
                    mi.ScheduleStorage = _scheduleStorage;
                }
            }
        }
    }

    /// <summary>
    /// Collection of <see cref="MappingInfo"/> objects related to <see cref="Appointment"/> object.
    /// </summary>
    public class AppointmentMappingCollection : MappingCollectionBase<Appointment>
    {
        /// <summary>
        /// Must be set before ReadObject or WriteObject runs, because both convert times through
        /// its CalendarInfo.
        /// </summary>
        AppointmentCollection _collection;
        MappingInfo _body;
        MappingInfo _end;
        MappingInfo _location;
        MappingInfo _start;
        MappingInfo _subject;
        MappingInfo _properties;
        MappingInfo _ownerIdMapping;
        MappingInfo _ownerIndexMapping;

        /// <summary>
        /// Initializes a new instance of the <see cref="AppointmentMappingCollection"/> class.
        /// </summary>
        public AppointmentMappingCollection()
            : base()
        {
            this._body = this.Add(typeof(Appointment), "Body", true, "");
            // Default values are taken when the collection is created. End defaults to 15 minutes
            // after the Start default.
            this._end = this.Add(typeof(Appointment), "End", true, DateTime.UtcNow.AddMinutes(15));
            this._location = this.Add(typeof(Appointment), "Location", true, "");
            this._start = this.Add(typeof(Appointment), "Start", true, DateTime.UtcNow);
            this._subject = this.Add(typeof(Appointment), "Subject", true, "");
            // The data type is given explicitly, because the mapped value is the serialized form
            // of the properties, a string.
            this._properties = this.Add(typeof(Appointment), typeof(string), "AppointmentProperties", false, "");
            this._ownerIdMapping = this.Add(typeof(Appointment), "OwnerId", false, Guid.Empty);
            this._ownerIndexMapping = this.Add(typeof(Appointment), "OwnerIndex", false, -1);
        }

        /// <summary>
        /// Reads the dependency object properties from object bound to DataSource.
        /// </summary>
        /// <param name="internalObject">Internal object with appropriate properties.</param>
        /// <param name="boundObject">External object with the source of values to be assigned to internal object.</param>
        /// <param name="raiseChanged">Indicates if onChanged event should be raised.</param>
        /// <returns><c>True</c> if internal object has been changed, otherwise <c>False</c>.</returns>
        protected internal override bool ReadObject(Appointment internalObject, object boundObject, bool raiseChanged)
        {
            bool dirty = false;
            // Every setter runs whatever the earlier results; dirty only records whether any of
            // them reported a change.
            dirty = internalObject.SetBody((string)_body.GetPropertyValue(boundObject)) ? true : dirty;
            dirty = internalObject.SetLocation((string)_location.GetPropertyValue(boundObject)) ? true : dirty;
            dirty = internalObject.SetSubject((string)_subject.GetPropertyValue(boundObject)) ? true : dirty;
            // The source holds data-source time; the appointment holds local time. WriteObject
            // converts back the other way.
            DateTime dt = _collection.CalendarInfo.ToLocalTime((DateTime)_start.GetPropertyValue(boundObject));
            dirty = internalObject.SetStart(dt) ? true : dirty;
            dt = _collection.CalendarInfo.ToLocalTime((DateTime)_end.GetPropertyValue(boundObject));
            dirty = internalObject.SetEnd(dt) ? true : dirty;
            if (_properties.IsMapped)
            {
                string props = _properties.GetPropertyValue(boundObject) as string;
                dirty = internalObject.SetAppointmentProperties(props) ? true : dirty;
            }
            // The owner is read by Id when that is mapped and by index only otherwise, as for the
            // object's own Id.
            if (_ownerIdMapping.IsMapped)
            {
                object id = _ownerIdMapping.GetPropertyValue(boundObject);
                if (id != null && !(id is Guid))
                {
                    id = new Guid((string)id);
                }
                if (id == null)
                {
                    id = internalObject.Id;
                }
                else if (!id.Equals(internalObject.Id))
                {
                    dirty = internalObject.SetOwnerId((Guid)id) ? true : dirty;
                }
            }
            else if (_ownerIndexMapping.IsMapped)
            {
                object index = _ownerIndexMapping.GetPropertyValue(boundObject);
                if (index != null)
                {
                    dirty = internalObject.SetOwnerIndex(Convert.ToInt32(index)) ? true : dirty;
                }
            }
            return base.ReadObject(internalObject, boundObject, raiseChanged, dirty);
        }

        /// <summary>
        /// Writes the dependency object properties to object bound to DataSource.
        /// </summary>
        /// <param name="internalObject">Internal object with appropriate properties.</param>
        /// <param name="boundObject">External object which is being updated.</param>
        protected internal override void WriteObject(Appointment internalObject, object boundObject)
        {
            base.WriteObject(internalObject, boundObject);
            _body.SetPropertyValue(boundObject, internalObject.Body);
            _end.SetPropertyValue(boundObject, _collection.CalendarInfo.ToDataSourceTime(internalObject.End));
            _location.SetPropertyValue(boundObject, internalObject.Location);
            _start.SetPropertyValue(boundObject, _collection.CalendarInfo.ToDataSourceTime(internalObject.Start));
            _subject.SetPropertyValue(boundObject, internalObject.Subject);
            if (_properties.IsMapped)
            {
                _properties.SetPropertyValue(boundObject, internalObject.GetAppointmentProperties());
            }
            // Without an owner, Guid.Empty and -1 are written, which are also the defaults of
            // these mappings.
            if (internalObject.Owner != null)
            {
                _ownerIdMapping.SetPropertyValue(boundObject, internalObject.Owner.Id);
                _ownerIndexMapping.SetPropertyValue(boundObject, internalObject.Owner.Index);
            }
            else
            {
                _ownerIdMapping.SetPropertyValue(boundObject, Guid.Empty);
                _ownerIndexMapping.SetPropertyValue(boundObject, -1);
            }
        }

        /// <summary>
        /// Creates new item for collection.
        /// </summary>
        /// <returns>A new object.</returns>
        protected internal override Appointment NewItem()
        {
            Appointment a = new Appointment();
            // Reading this appointment later depends on the parent collection being set here.
            a.ParentCollection = _collection;
            return a;
        }

        /// <summary>
        /// Gets Body mapping - it is required for appointment.
        /// </summary>
        [C1Description("Mapping.Body", "Allows the Body property of the appointment to be bound to appropriate field in the data source.")]
        [C1Category("Mapping")]
        public MappingInfo Body
        {
            get
            {
                return _body;
            }
        }

        /// <summary>
        /// Gets End mapping - it is required for appointment.
        /// </summary>
        [C1Category("Mapping")]
        [C1Description("Mapping.End", "Allows the End property of the appointment to be bound to appropriate field in the data source.")]
        public MappingInfo End
        {
            get
            {
                return _end;
            }
        }

        /// <summary>
        /// Gets Location mapping - it is required for appointment.
        /// </summary>
        [C1Description("Mapping.Location", "Allows the Location property of the appointment to be bound to appropriate field in the data source.")]
        [C1Category("Mapping")]
        public MappingInfo Location
        {
            get
            {
                return _location;
            }
        }

        /// <summary>
        /// Gets Start mapping - it is required for appointment.
        /// </summary>
        [C1Description("Mapping.Start", "Allows the Start property of the appointment to be bound to appropriate field in the data source.")]
        [C1Category("Mapping")]
        public MappingInfo Start
        {
            get
            {
                return _start;
            }
        }

        /// <summary>
        /// Gets Subject mapping - it is required for appointment.
        /// </summary>
        [C1Description("Mapping.Subject", "Allows the Subject property of the appointment to be bound to appropriate field in the data source.")]
        [C1Category("Mapping")]
        public MappingInfo Subject
        {
            get
            {
                return _subject;
            }
        }

        /// <summary>
        /// Gets AppointmentProperties mapping.
        /// </summary>
        [C1Category("Mapping")]
        [C1Description("Mapping.AppointmentProperties", "Allows the other properties of the appointment to be bound to appropriate field in the data source.")]
        public MappingInfo AppointmentProperties
        {
            get
            {
                return _properties;
            }
        }

        /// <summary>
        /// Gets Owner Id mapping.
        /// </summary>
        [C1Description("Mapping.OwnerId", "Allows the Owner property of the appointment to be bound to appropriate field in the data source.")]
        [C1Category("Mapping")]
        public MappingInfo OwnerIdMapping
        {
            get
            {
                return _ownerIdMapping;
            }
        }

        /// <summary>
        /// Gets Owner Index mapping.
        /// </summary>
        [C1Category("Mapping")]
        [C1Description("Mapping.OwnerIndex", "Allows the Owner property of the appointment to be bound to appropriate field in the data source.")]
        public MappingInfo OwnerIndexMapping
        {
            get
            {
                return _ownerIndexMapping;
            }
        }

        /// <summary>
        /// Gets or sets collection mapping belongs to.
        /// </summary>
        internal AppointmentCollection Collection
        {
            get
            {
                return _collection;
            }
            set
            {
                _collection = value;
            }
        }
    }

    /// <summary>
    /// Collection of <see cref="MappingInfo"/> objects related to <see cref="BaseObject"/> object.
    /// </summary>
    /// <typeparam name="T">Type of <see cref="BaseObject"/>.</typeparam>
    public class BaseObjectMappingCollection<T> : MappingCollectionBase<T> where T : BaseObject, new()
    {
        MappingInfo _textMapping;
        MappingInfo _colorMapping;
        MappingInfo _captionMapping;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseObjectMappingCollection&lt;T&gt;"/> class.
        /// </summary>
        public BaseObjectMappingCollection()
            : base()
        {
            this._textMapping = this.Add(typeof(T), "Text", true, "");
            // The default color string is built from 0xFFFFFF, which GetColor unpacks as alpha 0
            // with R, G and B at FF.
            this._colorMapping = this.Add(typeof(T), typeof(string), "Color", false, C1Brush.GetARGBstring(PlatformIndependenceHelper.GetColor(0xFFFFFF)));
            this._captionMapping = this.Add(typeof(T), "MenuCaption", false, "");
        }

        /// <summary>
        /// Gets Text mapping.
        /// </summary>
        [C1Category("Mapping")]
        [C1Description("Mapping.Text", "Allows the Text property of the object to be bound to appropriate field in the data source.")]
        public MappingInfo TextMapping
        {
            get
            {
                return _textMapping;
            }
        }

        /// <summary>
        /// Gets Color mapping.
        /// </summary>
        [C1Category("Mapping")]
        [C1Description("Mapping.Color", "Allows the Color property of the object to be bound to appropriate field in the data source.")]
        public MappingInfo ColorMapping
        {
            get
            {
                return _colorMapping;
            }
        }

        /// <summary>
        /// Gets MenuCaption mapping.
        /// </summary>
        [C1Category("Mapping")]
        [C1Description("Mapping.MenuCaption", "Allows the MenuCaption property of the object to be bound to appropriate field in the data source.")]
        public MappingInfo CaptionMapping
        {
            get
            {
                return _captionMapping;
            }
        }

        /// <summary>
        /// Reads the dependency object properties from object bound to DataSource.
        /// </summary>
        /// <param name="internalObject">Internal object with appropriate properties.</param>
        /// <param name="boundObject">External object with the source of values to be assigned to internal object.</param>
        /// <param name="raiseChanged">Indicates if onChanged event should be raised.</param>
        /// <returns><c>True</c> if internal object has been changed, otherwise <c>False</c>.</returns>
        protected internal override bool ReadObject(T internalObject, object boundObject, bool raiseChanged)
        {
            bool dirty = false;

            // Text is required. When unmapped and not in design mode, reading it throws.
            dirty = internalObject.SetText((string)_textMapping.GetPropertyValue(boundObject)) ? true : dirty;
            if (_captionMapping.IsMapped)
            {
                dirty = internalObject.SetMenuCaption((string)_captionMapping.GetPropertyValue(boundObject)) ? true : dirty;
            }
            if (_colorMapping.IsMapped)
            {
                // The color is parsed from text, so a value that is missing or unreadable becomes
                // the empty color.
                string str = (string)_colorMapping.GetPropertyValue(boundObject);
                // use helper method instead of brush.
                dirty = internalObject.SetColor(PlatformIndependenceHelper.ParseARGBString(str)) ? true : dirty;
            }
            return base.ReadObject(internalObject, boundObject, raiseChanged, dirty);
        }

        /// <summary>
        /// Writes the dependency object properties to object bound to DataSource.
        /// </summary>
        /// <param name="internalObject">Internal object with appropriate properties.</param>
        /// <param name="boundObject">External object which is being updated.</param>
        protected internal override void WriteObject(T internalObject, object boundObject)
        {
            base.WriteObject(internalObject, boundObject);
            _textMapping.SetPropertyValue(boundObject, internalObject.Text);
            // use helper method instead of brush.
            _colorMapping.SetPropertyValue(boundObject, C1Brush.GetARGBstring(internalObject.Color));
            _captionMapping.SetPropertyValue(boundObject, internalObject.MenuCaption);
        }
    }

    /// <summary>
    /// This class holds meta information for mapping external objects to appointments.
    /// </summary>
    public class MappingInfo
    {
        string _propertyName;
        System.Reflection.PropertyInfo _propertyInfo = null;
        Type _propertyDataType;
        bool _required;
        bool _isMapped = false;
        object _defaultValue = null;
		string _mappingName = string.Empty;
        MisaViaStorage _scheduleStorage;

        internal MappingInfo(Type type, string propName, bool required, object defaultValue)
        {
            // The data type is taken from the scheduler object's own property. A name the type and
            // its bases do not declare makes GetProperty return null, and this line then throws.
            _propertyDataType = GetProperty(type, propName).PropertyType;
            _propertyName = propName;
            _mappingName = string.Empty;
            _required = required;
            _defaultValue = defaultValue;
        }

        /// <summary>
        /// This method is used to do inheritance mess workaround 
        /// If property is declared in the base class (for example "Content" from "DependencyObject")
        /// then we can't get propertyes via GetType().GetProperty() - as result exception is thrown.
        /// So, we need to find correct base class before calling this method.
        /// </summary>
        /// <returns></returns>
        private System.Reflection.PropertyInfo GetProperty(Type type, string propName)
        {
            // GetDeclaredProperty sees only members declared on the type itself, so the loop walks
            // up through base types until it reaches object.
            System.Reflection.PropertyInfo result = type.GetTypeInfo().GetDeclaredProperty(propName);
            while (result == null && type != typeof(object))
            {
                type = type.GetTypeInfo().BaseType;
                result = type.GetTypeInfo().GetDeclaredProperty(propName);
            }

            return result;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MappingInfo"/> class.
        /// </summary>
        /// <param name="type">Type of scheduler object which properties are being mapped.</param>
        /// <param name="dataType">Type of data field which is being mapped.</param>
        /// <param name="propName">Name of property of scheduler object which is being mapped.</param>
        /// <param name="required">Indicates if mapping is required or optional.</param>
        /// <param name="defaultValue">Default value for property.</param>
        protected internal MappingInfo(Type type, Type dataType, string propName, bool required, object defaultValue)
        {
            // This overload does no reflection, so the stored type can differ from the mapped
            // property's own type.
            _propertyDataType = dataType;
            _propertyName = propName;
            _mappingName = string.Empty;
            _required = required;
            _defaultValue = defaultValue;
        }

        /// <summary>
        /// Gets type of data field or property which can be bound to this object. 
        /// </summary>
        [C1Description("Mapping.DataType", "Type of data field or property which can be bound to this object.")]
        public Type DataType
        {
            get
            {
                return this._propertyDataType;
            }
        }

        /// <summary>
        /// Gets or sets name of data field or property to be bound to this object.
        /// </summary>
        [DefaultValue("")]
        [C1Description("Mapping.MappingName", "Name of data field or property to be bound to this object.")]
        public string MappingName
        {
            get
            {
                return _mappingName;
            }
            set
            {
                // An empty name turns the mapping off. The cached property is dropped so the new
                // name is resolved on the next use.
                _isMapped = value.Length > 0;
                this.Reset();
                this._mappingName = value;
            }
        }

        /// <summary>
        /// Gets if this objects is mapped to data field or property.
        /// </summary>
        [C1Description("Mapping.IsMapped", "Indicates if this objects is mapped to data field or property.")]
        public bool IsMapped
        {
            get
            {
                return _isMapped;
            }
        }

        /// <summary>
        /// Gets if mapping for this property is required or optional.
        /// </summary>
        [C1Description("Mapping.Required", "Indicates if mapping for this property is required or optional.")]
        public bool Required
        {
            get
            {
                return _required;
            }
        }

        /// <summary>
        /// Gets name of the property which should be mapped.
        /// </summary>
        [C1Description("Mapping.PropertyName", "Name of the property which should be mapped.")]
        public string PropertyName
        {
            get
            {
                return _propertyName;
            }
        }

        /// <summary>
        /// Gets value of the specified property.
        /// </summary>
        /// <param name="obj">The object which has necessary property.</param>
        /// <returns>The value of specified property.</returns>
        internal object GetPropertyValue(object obj)
        {
            object value = null;
            if (this.IsMapped)
            {
                // DataRow values are read by column name; DBNull from a row is replaced by the
                // default value below, as for a property.
                if (obj is DataRow)
                {
                    var drow = (DataRow)obj;
                    value = drow[this.MappingName];
                }
                else
                {
                    // The property found for the first bound object is cached and reused for
                    // later ones.
                    _propertyInfo = _propertyInfo ?? FindPropertyInfo(obj);
                    value = GetCachedPropertyValue(obj);
                }

                // Missing values fall back to the default, so readers can cast the result without
                // a null check.
                if (value == null || value is DBNull)
                {
                    value = _defaultValue;
                }
            }
            else if (this.Required && !ScheduleStorage.DesignMode)
            {
                ThrowRequiredMappingException();
            }
            return value;
        }

        private System.Reflection.PropertyInfo FindPropertyInfo(object source)
        {
            return C1BindingSource.GetListOrTypeItemProperty(source, this.MappingName);
        }

        private object GetCachedPropertyValue(object obj)
        {
            try
            {
                return _propertyInfo.GetValue(obj, null);
            }
            catch
            {
                // When the cached property does not fit this object (a different item type,
                // for example), it is looked up again once. A second failure propagates.
                _propertyInfo = FindPropertyInfo(obj);
                return _propertyInfo.GetValue(obj, null);
            }
        }

        /// <summary>
        /// Sets value of the specified property.
        /// </summary>
        /// <param name="obj">The object with necessary property.</param>
        /// <param name="value">The value to be assigned to the specified property.</param>
        internal void SetPropertyValue(object obj, object value)
        {
            if (this.IsMapped)
            {
                if (obj is DataRow)
                {
                    var drow = (DataRow)obj;
                    drow[this.MappingName] = value;

                    return;
                }

                _propertyInfo = _propertyInfo ?? FindPropertyInfo(obj);
                // A name that matches no property is skipped silently when writing.
                if (_propertyInfo != null)
                {
                    object objValue = GetCachedPropertyValue(obj);
                    // The value is written only when it differs, so unchanged fields raise no
                    // change notifications in the bound object.
                    if ((objValue != null && !objValue.Equals(value)) || (objValue == null && value != null))
                    {
                        _propertyInfo.SetValue(obj, value, null);
                    }
                }
            }
            else if (this.Required && !ScheduleStorage.DesignMode)
            {
                ThrowRequiredMappingException();
            }
        }

        /// <summary>
        /// Resets internal property link cache (for example, to allow dynamic assigning / changing data source).
        /// </summary>
        internal void Reset()
        {
            _propertyInfo = null;
        }

        private void ThrowRequiredMappingException()
        {
            // The missing mapping is named both as the parameter name and in the localized
            // message.
            throw new ArgumentNullException(this.PropertyName, string.Format(C1.Silverlight.Schedule.Resources.MisaVia_Exceptions.MappingRequired, this.PropertyName));
        }


        internal MisaViaStorage ScheduleStorage
        {
            get { return _scheduleStorage; }
            set { _scheduleStorage = value; }
        }
    }

}
