// Written from the callers (the props tables of 443's Parameter, Border, ImageAlign, EllipsePartShape, C1LinkTargetPage
// and 078's link targets): an object type's serialized properties by name, each with its write and read method.
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.BeldaTor.Serialization
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1PropsTable<T> : IC1PropsTable where T : IC1Serializable
    {
        public delegate void WriteDelegate(C1WriterBase writer, T obj);
        public delegate void ReadDelegate(C1ReaderBase reader, T obj);

        readonly List<string> _order = new List<string>();
        readonly Dictionary<string, KeyValuePair<WriteDelegate, ReadDelegate>> _props = new Dictionary<string, KeyValuePair<WriteDelegate, ReadDelegate>>();

        /// <summary>Registers a property; a name can be registered once.</summary>
        public void RegisterProp(string propName, WriteDelegate writeMethod, ReadDelegate readMethod)
        {
            _props.Add(propName, new KeyValuePair<WriteDelegate, ReadDelegate>(writeMethod, readMethod));
            _order.Add(propName);
        }

        /// <summary>Writes the properties in the order they were registered.</summary>
        public void Serialize(C1WriterBase writer, T obj)
        {
            foreach (var name in _order)
                _props[name].Key(writer, obj);
        }

        /// <summary>Reads the properties in the order the input has them; an unknown one goes to the object.</summary>
        public void Deserialize(C1ReaderBase reader, T obj)
        {
            while (reader.ReadProp())
            {
                KeyValuePair<WriteDelegate, ReadDelegate> p;
                if (_props.TryGetValue(reader.PropName, out p))
                    p.Value(reader, obj);
                else
                    obj.ReadProp(reader);
            }
        }

        void IC1PropsTable.Serialize(C1WriterBase writer, IC1Serializable obj) { Serialize(writer, (T)obj); }
        void IC1PropsTable.Deserialize(C1ReaderBase reader, IC1Serializable obj) { Deserialize(reader, (T)obj); }
    }
}
