/*
 * Holds one geometry record's attribute values by name, ignoring case, along with its field
 * descriptors; missing names read as null, and only code in the assembly can set values.
 */
using System.Collections.Generic;

namespace C1.FlexMap
{
	internal class GeoGeometryRecordData : IGeoGeometryRecordData
	{
		private readonly IDictionary<string, object> _attrs;

		private IList<IGeoGeometryRecordField> _fields;

		public GeoGeometryRecordData()
		{
			_attrs = new Dictionary<string, object>(System.StringComparer.OrdinalIgnoreCase);
			_fields = new List<IGeoGeometryRecordField>();
		}

		public IList<IGeoGeometryRecordField> Fields
		{ 
			get { return _fields; }
			set { _fields = value; }
		}

		public object this[string name]
		{
			get { return _attrs.ContainsKey(name) ? _attrs[name] : null; }
			internal set { _attrs[name] = value; }
		}
	}
}
