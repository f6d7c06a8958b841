// JsonReader: stands in no part, written here from its caller (JSONHelper). Reads one JSON value; the parsing
// is handed to System.Web.Extensions' JavaScriptSerializer, objects come back as Hashtable, arrays as ArrayList.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Web.Script.Serialization;

namespace C1.Web.UI.Utils.Json
{
    internal sealed class JsonReader
    {
        private readonly TextReader _reader;

        public JsonReader(TextReader reader)
        {
            _reader = reader;
        }

        public object ReadValue()
        {
            return Convert(new JavaScriptSerializer().DeserializeObject(_reader.ReadToEnd()));
        }

        private static object Convert(object value)
        {
            IDictionary<string, object> obj = value as IDictionary<string, object>;
            if (obj != null)
            {
                Hashtable table = new Hashtable();
                foreach (KeyValuePair<string, object> pair in obj)
                    table[pair.Key] = Convert(pair.Value);
                return table;
            }
            object[] array = value as object[];
            if (array != null)
            {
                ArrayList list = new ArrayList(array.Length);
                foreach (object item in array)
                    list.Add(Convert(item));
                return list;
            }
            return value;
        }
    }
}
