using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

namespace C1.Xaml.Document.Serialization
{
    /// <summary>
    /// Defines a class description that can be used to serialize the props of a C1 CS object - <seealso cref="IC1Serializable" />.
    /// </summary>
    /// <typeparam name="T">Object's type.</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1PropsTable<T> : IC1PropsTable where T : IC1Serializable
    {
        /// <summary>
        /// Defines a signature for a method writing the prop value into an instance of C1WriterBase.
        /// </summary>
        /// <param name="writer">Instance of C1WriterBase that the value is being written into.</param>
        /// <param name="obj">Instance of the object that the value is being read from.</param>
        public delegate void WriteDelegate(C1WriterBase writer, T obj);
        /// <summary>
        /// Defines a signature for a method reading the prop value from an instance of C1ReaderBase.
        /// </summary>
        /// <param name="reader">Instance of C1ReaderBase that the value is being read from.</param>
        /// <param name="obj">Instance of the object that the value is being written into.</param>
        public delegate void ReadDelegate(C1ReaderBase reader, T obj);
        private Items _items = new Items();
        /// <summary>
        /// Creates a new instance of the <see cref="C1PropsTable{T}" />.
        /// </summary>
        public C1PropsTable()
        {
        }

        /// <summary>
        /// Registers a property available for serialization.
        /// </summary>
        /// <param name="propName">Name of the property.</param>
        /// <param name="writeMethod">Method to write the property value into an instance of C1WriterBase.</param>
        /// <param name="readMethod">Method to read the property value from an instance of C1ReaderBase.</param>
        public void RegisterProp(string propName, WriteDelegate writeMethod, ReadDelegate readMethod)
        {
            // A KeyedCollection rejects duplicate keys, so registering the same name twice throws
            // ArgumentException. A null name is also rejected, by the dictionary key.
            _items.Add(new Prop(propName, writeMethod, readMethod));
        }

        /// <summary>
        /// Serializes instance of the object using the instance of C1WriterBase.
        /// </summary>
        /// <param name="writer">Instance of C1WriterBase.</param>
        /// <param name="obj">Instance of the object.</param>
        public void Serialize(C1WriterBase writer, T obj)
        {
            // Properties are written in the order they were registered.
            foreach (Prop prop in _items)
            {
                prop.WriteMethod(writer, obj);
            }
        }

        /// <summary>
        /// Deserializes instance of the object from an instance of C1ReaderBase.
        /// </summary>
        /// <param name="reader">Instance of C1ReaderBase.</param>
        /// <param name="obj">Instance of the object.</param>
        public void Deserialize(C1ReaderBase reader, T obj)
        {
            // Reading is driven by whatever order the input uses, not by the registration order. A
            // registered property that does not appear in the input leaves that member unchanged
            // on obj.
            while (reader.ReadProp())
            {
                PropBase prop;
                if (_items.TryGetValue(reader.PropName, out prop))
                {
                    prop.Read(reader, obj);
                }
                else
                {
                    obj.ReadProp(reader); // unregistered property: let the object read it itself
                }
            }
        }

        /// <summary>
        /// The cast throws if the object does not match T.
        /// </summary>
        void IC1PropsTable.Serialize(C1WriterBase writer, IC1Serializable obj)
        {
            Serialize(writer, (T)obj);
        }

        void IC1PropsTable.Deserialize(C1ReaderBase reader, IC1Serializable obj)
        {
            Deserialize(reader, (T)obj);
        }

        abstract class PropBase
        {
            public string PropName;
            public abstract void Read(C1ReaderBase reader, T obj);
            public abstract void Write(C1WriterBase writer, T obj);
            public PropBase(string propName)
            {
                PropName = propName;
            }
        }

        class Prop : PropBase
        {
            public WriteDelegate WriteMethod;
            public ReadDelegate ReadMethod;

            public Prop(string propName, WriteDelegate writeMethod, ReadDelegate readMethod) : base(propName)
            {
                WriteMethod = writeMethod;
                ReadMethod = readMethod;
            }

            public override void Read(C1ReaderBase reader, T obj)
            {                
                ReadMethod(reader, obj);
            }

            public override void Write(C1WriterBase writer, T obj)
            {
                WriteMethod(writer, obj);
            }
        }

        /// <summary>
        /// Lookup by name is case-sensitive, because the default string comparer is used.
        /// </summary>
        class Items : KeyedCollection<string, PropBase>
        {
            protected override string GetKeyForItem(PropBase item)
            {
                return item.PropName;
            }

            public bool TryGetValue(string key, out PropBase item)
            {
                // The base Dictionary is created lazily and is null while the collection is empty.
                // If that holds here, looking up a name before anything is registered would throw
                // NullReferenceException rather than return false.
                return Dictionary.TryGetValue(key, out item);
            }
        }
    }
}
