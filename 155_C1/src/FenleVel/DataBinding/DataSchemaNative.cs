// In no part: the binary form (019's NativeWriter/NativeReader: the core's IC1NativeSerializable) of the document's
// data schema, written from its caller (019's C1PrintDocument.NS_Serialize writes it as an object value,
// NS_DeserializeProp reads it back into the document's schema): the data sources (name, provider, connection
// string, integrated security, transaction) and the data sets (name, query over a data source by name, parameters,
// fields, filters, row filter, most records), each list as one field of its own.
using System.IO;
using System.Text;
using C1.FenleVel.NativeSerialization;

namespace C1.FenleVel.DataBinding
{
    public partial class C1DataSchema : IC1NativeSerializable
    {
        private const int FieldDataSources = 1;
        private const int FieldDataSets = 2;

        void IC1NativeSerializable.Serialize(NativeWriter writer)
        {
            writer.WriteByteArrayField(FieldDataSources, Pack(w =>
            {
                w.Write(_dataSources.Count);
                foreach (DataSource source in _dataSources)
                {
                    WriteText(w, source.Name);
                    w.Write((int)source.ConnectionProperties.DataProvider);
                    WriteText(w, source.ConnectionProperties.ConnectString);
                    w.Write(source.ConnectionProperties.IntegratedSecurity);
                    w.Write(source.Transaction);
                }
            }));
            writer.WriteByteArrayField(FieldDataSets, Pack(w =>
            {
                w.Write(_dataSets.Count);
                foreach (DataSet set in _dataSets)
                {
                    WriteText(w, set.Name);
                    Query q = set.Query;
                    WriteText(w, q.DataSource != null ? q.DataSource.Name : null);
                    w.Write((int)q.CommandType);
                    WriteText(w, q.CommandText);
                    w.Write(q.Timeout);
                    w.Write(q.Parameters.Count);
                    foreach (QueryParameter p in q.Parameters)
                    {
                        WriteText(w, p.Name);
                        WriteText(w, p.Value);
                    }
                    w.Write(set.Fields.Count);
                    foreach (DataSetField f in set.Fields)
                    {
                        WriteText(w, f.Name);
                        WriteText(w, f.DataField);
                        WriteText(w, f.ExpressionText);
                    }
                    w.Write(set.Filters.Count);
                    for (int i = 0; i < set.Filters.Count; i++)
                        WriteText(w, set.Filters[i].Text);
                    WriteText(w, set.RowFilter);
                    w.Write(set.MaxRecords);
                }
            }));
        }

        void IC1NativeSerializable.Deserialize(NativeReader reader)
        {
            Clear();
            while (reader.NextProp())
            {
                switch (reader.PropId)
                {
                    case FieldDataSources:
                        Unpack(reader.ReadByteArray(), ReadDataSources);
                        break;
                    case FieldDataSets:
                        Unpack(reader.ReadByteArray(), ReadDataSets);
                        break;
                    default:
                        throw new InvalidDataException("Unknown field " + reader.PropId + " of the data schema.");
                }
            }
        }

        private void ReadDataSources(BinaryReader r)
        {
            int count = r.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var source = new DataSource();
                source.Name = ReadText(r);
                source.ConnectionProperties.DataProvider = (DataProviderEnum)r.ReadInt32();
                source.ConnectionProperties.ConnectString = ReadText(r);
                source.ConnectionProperties.IntegratedSecurity = r.ReadBoolean();
                source.Transaction = r.ReadBoolean();
                _dataSources.Add(source);
            }
        }

        // the data sources are read first (they are written first): a query names its source
        private void ReadDataSets(BinaryReader r)
        {
            int count = r.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var set = new DataSet();
                set.Name = ReadText(r);
                Query q = set.Query;
                string sourceName = ReadText(r);
                q.DataSource = sourceName != null ? _dataSources[sourceName] : null;
                q.CommandType = (CommandTypeEnum)r.ReadInt32();
                q.CommandText = ReadText(r);
                q.Timeout = r.ReadInt32();
                for (int n = r.ReadInt32(); n > 0; n--)
                {
                    var p = new QueryParameter();
                    p.Name = ReadText(r);
                    p.Value = ReadText(r);
                    q.Parameters.Add(p);
                }
                for (int n = r.ReadInt32(); n > 0; n--)
                {
                    var f = new DataSetField();
                    f.Name = ReadText(r);
                    f.DataField = ReadText(r);
                    f.ExpressionText = ReadText(r);
                    set.Fields.Add(f);
                }
                for (int n = r.ReadInt32(); n > 0; n--)
                    set.Filters.Add(ReadText(r));
                set.RowFilter = ReadText(r);
                set.MaxRecords = r.ReadInt32();
                _dataSets.Add(set);
            }
        }

        private static byte[] Pack(System.Action<BinaryWriter> write)
        {
            using (var stream = new MemoryStream())
            {
                using (var w = new BinaryWriter(stream, Encoding.UTF8))
                    write(w);
                return stream.ToArray();
            }
        }

        private static void Unpack(byte[] data, System.Action<BinaryReader> read)
        {
            using (var r = new BinaryReader(new MemoryStream(data ?? new byte[0]), Encoding.UTF8))
                read(r);
        }

        private static void WriteText(BinaryWriter w, string s)
        {
            w.Write(s != null);
            if (s != null)
                w.Write(s);
        }

        private static string ReadText(BinaryReader r)
        {
            return r.ReadBoolean() ? r.ReadString() : null;
        }
    }
}
