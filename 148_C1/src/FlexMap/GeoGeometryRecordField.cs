/*
 * Pairs an attribute field's name with its type; both are set once in the constructor.
 */
namespace C1.FlexMap
{
	internal class GeoGeometryRecordField : IGeoGeometryRecordField
	{

		public GeoGeometryRecordField(string name, GeoGeometryRecordFieldType type)
		{
			Name = name;
			Type = type;
		}

		public string Name { get; private set; }

		public GeoGeometryRecordFieldType Type { get; private set; }
	}
}
