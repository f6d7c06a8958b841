using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.MisaVia;
using C1.Win.RenvaLin;
using C1.Win.RenvaLin.Localization;
using DesignStrings = C1.Win.RenvaLin.Localization.Strings.DesignStrings;

namespace C1.GanttView
{
	/// <summary>
	/// Holds mapping information for calendar properties.
	/// </summary>
	[ToolboxItem(false)]
	public class CalendarMappingCollection : MappingCollectionBase<CustomCalendar>
	{
		/// <summary>
		/// Maps each mapping to its caption text; filled once in the constructor, and a second add
		/// of the same mapping would throw.
		/// </summary>
		private Dictionary<MappingInfo, string> _caps = new Dictionary<MappingInfo, string>();

		/// <summary>
		/// Creates a new instance of CalendarMappingCollection class using default mapping names for specific calendar fields.
		/// </summary>
		public CalendarMappingCollection()
		{
			_caps.Add(IdMapping, DesignStrings.IdMapping);
			_caps.Add(IndexMapping, DesignStrings.IndexMapping);

			// The ID mapping is created with a default of -1; it is the only required calendar
			// field, so ReadObject reads it without an IsMapped check.
			_caps.Add(CalendarID = Add(typeof(CustomCalendar), typeof(int), "CalendarID", true, -1), DesignStrings.CalendarID);
			_caps.Add(Name = Add(typeof(CustomCalendar), "Name", false, ""), DesignStrings.Name);
			_caps.Add(Data = Add(typeof(CustomCalendar), typeof(string), "Data", false, ""), DesignStrings.Data);
		}

		protected override bool ReadObject(CustomCalendar calendar, object boundObject, bool raiseChanged)
		{
			bool changed = false;

			// The assignment runs inside the comparison, so the old ID is read first and the new
			// one stored; changed turns true only when the two differ.
			changed |= calendar.ID != (calendar.ID = (int)CalendarID.GetPropertyValue(boundObject));
			if (Name.IsMapped)
			{
				changed |= calendar.Name != (calendar.Name = (string)Name.GetPropertyValue(boundObject));
			}
			// The whole calendar travels as one XML string in the Data field, so a single column
			// holds the full calendar content.
			if (Data.IsMapped)
			{
				var doc = new XmlDocument();
				// With no resolver, LoadXml does not fetch external DTDs or entities named in the
				// stored text.
				doc.XmlResolver = null;
				var s = Data.GetPropertyValue(boundObject) as string;
				// A null or empty Data value leaves the calendar content as it was and does not
				// count as a change.
				if (!string.IsNullOrEmpty(s))
				{
					doc.LoadXml(s);
					calendar.Load(doc.DocumentElement);
					// Loaded XML is always reported as a change, even when it matches what the
					// calendar already held.
					changed = true;
				}
			}

			return base.ReadObject(calendar, boundObject, raiseChanged, changed);
		}

		protected override void WriteObject(CustomCalendar calendar, object boundObject)
		{
			// The base values are written first, then the calendar fields, so the calendar's own
			// values are the ones left in the row.
			base.WriteObject(calendar, boundObject);
			CalendarID.SetPropertyValue(boundObject, calendar.ID);
			Name.SetPropertyValue(boundObject, calendar.Name);
			if (Data.IsMapped)
			{
				var sb = new StringBuilder();
				// The writer is disposed before sb is read, so everything it buffered is flushed
				// into the string first.
				using (var writer = XmlWriter.Create(sb))
				{
					calendar.SaveXml(writer, "Calendars");
				}
				Data.SetPropertyValue(boundObject, sb.ToString());
			}
		}

		/// <summary>
		/// Allows the ID property of the calendar to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.CalendarID", "Allows the ID property of the calendar to be bound to appropriate field in the data source.")]
		public MappingInfo CalendarID { get; internal set; }

		/// <summary>
		/// Allows the Name property of the calendar to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.CalendarName", "Allows the Name property of the calendar to be bound to appropriate field in the data source.")]
		public MappingInfo Name { get; internal set; }

		/// <summary>
		/// Allows the calendar's data to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.CalendarData", "Allows the calendar's data to be bound to appropriate field in the data source.")]
		public MappingInfo Data { get; internal set; }

		internal Dictionary<MappingInfo, string> Captions
		{
			get { return _caps; }
		}
	}

	/// <summary>
	/// The <see cref="CalendarStorage"/> is responsible for all aspects of managing (loading, grouping, saving, etc.) 
	/// custom calendars associated with the <see cref="RenvaLin"/> control.
	/// </summary>
	/// <seealso cref="CalendarMappingCollection"/>
	public class CalendarStorage : 
		BaseStorage<CustomCalendar, CalendarMappingCollection>, IMappingCollection
	{
		internal CalendarStorage(StorageComponent storage, RenvaLin control) : base(storage) 
		{
			Objects = control.Schedule.CustomCalendars;
		}

		Dictionary<MappingInfo, string> IMappingCollection.Captions
		{
			get { return Mappings.Captions; }
		}

		string IMappingCollection.Caption
		{
			get { return "Custom Calendar"; }
		}
	}

	[ComplexBindingProperties("DataSource", "DataMember")]
	/// <summary>
	/// The <see cref="PropertyStorage{T}"/> is responsible for all aspects of managing (loading, grouping, saving, etc.) 
	/// custom data bound properties.
	/// </summary>
	public class PropertyStorage<T> : C1BindingSource, IMappingCollection, ISite where T : IKeyName
	{
		#region Fields
		/// <summary>
		/// Objects whose properties are stored as key/value rows; the PropertyChanged handlers are
		/// hooked up in the Objects setter.
		/// </summary>
		private T[] _objects = null;
		[NonSerialized]
		private readonly StorageComponent _storageComponent;
		/// <summary>
		/// _setting and _getting stop the loop between the two directions: an object change written
		/// to a row must not be applied back to the object, and a row applied to an object must not
		/// be written back to a row.
		/// </summary>
		private bool _setting = false;
		private bool _getting = false;

		private Dictionary<MappingInfo, string> _caps = new Dictionary<MappingInfo, string>();
		#endregion
		#region Ctors
		protected internal PropertyStorage(StorageComponent storageComponent)	  
		{
			_storageComponent = storageComponent;
			_caps.Add(Key = new MappingInfoEx(typeof(string), "Key", true, ""), DesignStrings.Key);
			_caps.Add(Value = new MappingInfoEx(typeof(string), "Value", true, ""), DesignStrings.Value);
		}
		#endregion
		#region Properties
		/// <summary>
		/// Allows the property key to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.Key", "Allows the property key to be bound to appropriate field in the data source.")]
		public MappingInfo Key { get; internal set; }

		/// <summary>
		/// Allows the property value to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.Value", "Allows the property value to be bound to appropriate field in the data source.")]
		public MappingInfo Value { get; internal set; }

		protected internal T[] Objects
		{
			get { return _objects; }
			set
			{
				// Handlers come off the old objects only when the new value is null; a non-null
				// replacement keeps the old subscriptions, so an object that is in both arrays
				// gets a second handler.
				if (_objects != null)
				{
					foreach (T obj in _objects)
					{
						if (obj != null && value == null)
						{
							obj.PropertyChanged -= _object_PropertyChanged;
						}
					}
				}

				_objects = value;
				if (value != null)
				{
					foreach (T obj in _objects)
					{
						if (obj != null)
						{
							obj.PropertyChanged += _object_PropertyChanged;
						}
					}
				}
			}
		}
		#endregion
		#region Methods
		/// <summary>
		/// Builds the row key "KeyName/propertyName"; with KeyName "Bar1" and property "Color" the
		/// key is "Bar1/Color".
		/// </summary>
		private string GetName(object sender, string name)
		{
			return (sender as IKeyName).KeyName + "/" + name;
		}

		private void _object_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Changes raised while a row is being applied to an object are ignored, so the value
			// is not written back into the list.
			if (_getting) return;
			try
			{
				_setting = true;
				PropertyDescriptor prop = TypeDescriptor.GetProperties(sender).Find(e.PropertyName, true);

				C1BindAttribute attr = (prop.Attributes[typeof(C1BindAttribute)] as C1BindAttribute);
				// Only properties marked with C1BindAttribute are stored; all other changes are
				// dropped.
				if (attr == null)
					return; // property is not bindable

				// check PropertyStorage correctness
				PropertyDescriptor keyProperty = KeyDesc;
				PropertyDescriptor valueProperty = ValueDesc;
				if (keyProperty == null || valueProperty == null)
					return;

				// convert property name into property key : "obj_name" + "/" + prop_name
				string name = GetName(sender, e.PropertyName);
				// look for appropriate property row (name and value)
				int index = Find(Key.MappingName, name);
				object row;
				// With no row for this key yet, a new row is added and given the key; FinishAddNew
				// below commits it.
				if (index == -1)
				{
					row = AddNew();
					keyProperty.SetValue(row, name);
				}
				else
				{
					row = this[index];
				}
				// store string representation in the row
				object val = prop.GetValue(sender);
				// A null value leaves the stored value as it was; a new row then keeps the Value
				// mapping's default.
				if (val != null)
				{
					// DateTime is written with the invariant "g" pattern so that SetPropertyValue
					// can parse it back with the invariant culture whatever the thread culture is.
					string s = (attr.UseConverter)
						? attr.ToString(val)
						: ((prop.PropertyType == typeof(DateTime))
							? ((DateTime)val).ToString("g", CultureInfo.InvariantCulture)
							: val.ToString());
					valueProperty.SetValue(row, s);
				}
				FinishAddNew();
			}
			finally
			{
				_setting = false;
			}
		}

		private PropertyDescriptor KeyDesc
		{
			get
			{
				return GetListOrTypeItemProperties(this).Find(Key.MappingName, true);
			}
		}

		private PropertyDescriptor ValueDesc
		{
			get
			{
				return GetListOrTypeItemProperties(this).Find(Value.MappingName, true);
			}
		}

		/// <summary>
		/// Returns the item properties of the specified list.
		/// </summary>
		internal static PropertyDescriptorCollection GetListOrTypeItemProperties(object list)
		{
			return C1BindingSource.GetListOrTypeItemProperties(list);
		}

		/// <summary>
		/// Applies property value specified by string representation in the row to corresponding object property.
		/// </summary>
		/// <param name="row">Row where where property value is stored in the form "object key" / "property name"</param>
		/// <returns>Returns false only if corresponding object or property is not found. Otherwise, - true.</returns>
		private bool SetPropertyValue(object row)
		{
			// check PropertyStorage correctness
			PropertyDescriptor keyProperty = KeyDesc;
			PropertyDescriptor valueProperty = ValueDesc;
			if (keyProperty == null || valueProperty == null)
				return false;

			// extract values from property storage
			string[] keyValue = ((keyProperty.GetValue(row) as string) ?? "").Split('/');
			// key name and property name should present
			if (keyValue.Length < 2)
				return false;
			string keyName = keyValue[0];
			string propName = keyValue[1];

			// find corresponding object and property
			object parent = null;
			// The first object with a matching KeyName wins; if two share a name, the later ones
			// never receive values.
			foreach (T obj in _objects)
			{
				if (obj.KeyName == keyName)
				{
					parent = obj;
					break;
				}
			}
			if (parent == null)
				return false;
			PropertyDescriptor pd = TypeDescriptor.GetProperties(parent).Find(propName, true);
			if (pd == null || pd.Attributes[typeof(C1BindAttribute)] == null)
				return false;

			// convert string value to the object value and apply to object property
			string stringValue = valueProperty.GetValue(row) as string;
			C1BindAttribute attr = (pd.Attributes[typeof(C1BindAttribute)] as C1BindAttribute);
			// Converter-backed properties are never set through the descriptor; FromString gets
			// the current value and must update it itself.
			if (attr != null && attr.UseConverter)
			{
				object prevValue = pd.GetValue(parent);
				attr.FromString(prevValue, stringValue);
			}
			else if (pd.PropertyType == typeof(DateTime))
			{
				// Parsed with the invariant culture to match the "g" format written in
				// _object_PropertyChanged.
				pd.SetValue(parent, DateTime.Parse(stringValue, CultureInfo.InvariantCulture));
			}
			else if (pd.PropertyType.IsEnum)
			{
				pd.SetValue(parent, Enum.Parse(pd.PropertyType, stringValue));
			}
			else
			{
				// Convert.ChangeType uses the current culture, so numbers written under another
				// culture may not parse back the same way.
				pd.SetValue(parent, Convert.ChangeType(stringValue, pd.PropertyType));
			}

			return true;
		}

		protected override void OnListChanged(ListChangedEventArgs e)
		{
			// List changes caused by writing an object's value into a row are ignored, so they are
			// not applied back to the object.
			if (_setting) return;
			try
			{
				_getting = true;
				base.OnListChanged(e);

				// After a Reset, every row is applied again because it is unknown which rows
				// changed; rows with no matching object or property are skipped.
				if (e.ListChangedType == ListChangedType.Reset)
				{
					PropertyDescriptorCollection objectProps = TypeDescriptor.GetProperties(_objects);
					for (int i = 0; i < List.Count; i++)
					{
						SetPropertyValue(List[i]);
					}
				}
				else
				if (e.ListChangedType == ListChangedType.ItemAdded
					|| e.ListChangedType == ListChangedType.ItemChanged)
				{
					SetPropertyValue(List[e.NewIndex]);
				}
			}
			finally
			{
				_getting = false;
			}
		}
		#endregion

		#region ISite members
		[Browsable(false)]
		IComponent ISite.Component
		{
			get { return _storageComponent; }
		}

		IContainer ISite.Container
		{
			get { return _storageComponent.Container; }
		}

		bool ISite.DesignMode
		{
			get { return DesignMode; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		string ISite.Name
		{
			// A null name keeps this site out of designer naming; values set here are dropped.
			get { return null; }
			set { /*ignorable*/ }
		}

		object IServiceProvider.GetService(Type serviceType)
		{
			return null;
		}
		#endregion

		Dictionary<MappingInfo, string> IMappingCollection.Captions
		{
			get { return _caps; }
		}

		string IMappingCollection.Caption
		{
			get { return "Property"; }
		}
	}

	/// <summary>
	/// Base marker for bindable properties; the default uses no converter, so plain string
	/// conversion applies.
	/// </summary>
	internal class C1BindAttribute : Attribute
	{
		internal virtual bool UseConverter { get { return false; } }
		internal virtual string ToString(object obj) { return null; }
		internal virtual void FromString(object obj, string value) { }
	}
}
