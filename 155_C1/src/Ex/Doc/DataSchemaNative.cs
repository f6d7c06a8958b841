// C1DataSchema's binary form, in no part: 019's C1PrintDocument.cs writes the document's schema as an
// IC1NativeSerializable value (WriteObjectValueIfPresent, field 34) and reads it back in place
// (ReadObjectWithContext). Its data sources and data sets go as owned lists, the way 019's document writes its
// other owned collections. Written from those callers. Compiled only with -p:TryCore=1.
using C1.FenleVel.NativeSerialization;

namespace C1.FenleVel.DataBinding
{
    public partial class C1DataSchema : IC1NativeSerializable
    {
        private const int FieldDataSources = 1;
        private const int FieldDataSets = 2;

        void IC1NativeSerializable.Serialize(NativeWriter writer)
        {
            writer.WriteObjectListField(FieldDataSources, _dataSources, PlainOwnedCollectionSerializer.Instance, false);
            writer.WriteObjectListField(FieldDataSets, _dataSets, PlainOwnedCollectionSerializer.Instance, false);
        }

        /// <summary>Empties the schema, then reads the sources before the sets (the sets' queries name them).</summary>
        void IC1NativeSerializable.Deserialize(NativeReader reader)
        {
            Clear();
            while (reader.NextProp())
            {
                switch (reader.PropId)
                {
                    case FieldDataSources:
                        reader.ReadObjectWithContext(_dataSources, PlainOwnedCollectionSerializer.Instance, null);
                        break;
                    case FieldDataSets:
                        reader.ReadObjectWithContext(_dataSets, PlainOwnedCollectionSerializer.Instance, null);
                        break;
                    default:
                        throw new System.IO.InvalidDataException("Unknown field " + reader.PropId + " of a data schema.");
                }
            }
        }
    }
}
