using System.Collections.Generic;

namespace C1.FlexMap
{
	using System;

	/// <summary>
	/// Defines methods that allow operations on generic record in spatial (geometry) format.
	/// </summary>
	public class GeoGeometryRecord
	{
		/// <summary>
		/// Creates new instance of <see cref="GeoGeometryRecord"/>.
		/// </summary>
		/// <param name="geometry">Geometry of the record.</param>
		/// <param name="data">Additional data of the record.</param>
		public GeoGeometryRecord(GeoGeometry geometry, IGeoGeometryRecordData data)
		{
			Geometry = geometry;
			Data = data;
		}

		/// <summary>
		/// Gets or sets a value that represent the geometry of the record.
		/// </summary>
		public GeoGeometry Geometry { get; set; }

		/// <summary>
		/// Gets or sets a value that represents additional data about the record.
		/// </summary>
		public IGeoGeometryRecordData Data { get; set; }
	}

	/// <summary>
	/// Defines methods that allow operations on geometry record field.
	/// </summary>
	internal class GeoGeometryRecordField : IGeoGeometryRecordField
	{
		/// <summary>
		/// Creates new instance of <see cref="GeoGeometryRecordField"/>.
		/// </summary>
		/// <param name="name">Name of the field.</param>
		/// <param name="type">Type of the field.</param>
		public GeoGeometryRecordField(string name, GeoGeometryRecordFieldType type)
		{
			Name = name;
			Type = type;
		}

		/// <summary>
		/// Gets name of the field.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Gets type of the field.
		/// </summary>
		public GeoGeometryRecordFieldType Type { get; private set; }
	}

	/// <summary>
	/// Defines methods that allow operations on geometry record data.
	/// </summary>
	internal class GeoGeometryRecordData : IGeoGeometryRecordData
	{
		/// <summary>
		/// Attribute names are looked up ignoring case, so keys that differ only in case overwrite
		/// one another.
		/// </summary>
		private readonly IDictionary<string, object> _attrs;
		private IList<IGeoGeometryRecordField> _fields;

		public GeoGeometryRecordData()
		{
			_attrs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			_fields = new List<IGeoGeometryRecordField>();
		}

		public IList<IGeoGeometryRecordField> Fields
		{
			get { return _fields; }
			set { _fields = value; }
		}

		public object this[string name]
		{
			// A missing attribute gives null instead of throwing.
			get { return _attrs.ContainsKey(name) ? _attrs[name] : null; }
			// Only code in this assembly can fill in attributes.
			internal set { _attrs[name] = value; }
		}
	}
}
