// In no part: SerializerBase's document side, which 018's C1PrintDocument (Save, Load, FromFile, FromStream, its
// progress and error reporting) and 519's multi-document handler call: the format of a file by its extension, a
// document written to or read from a file or stream in a format, the types' aliases and the root type (the
// "magic" information) registered for the reading, the format version read, the progress of a long save or load.
// The writing and reading of a document's content is the derived serializer's (155's XML Serializer writes and
// reads the C1d form); a serializer of no document form refuses.
using System;
using System.Collections.Generic;
using System.IO;

namespace C1.FenleVel
{
    public abstract partial class SerializerBase
    {
        private readonly Dictionary<Type, Alias> _aliasesByType = new Dictionary<Type, Alias>();
        private readonly Dictionary<string, Type> _typesByAlias = new Dictionary<string, Type>(StringComparer.Ordinal);
        private readonly Dictionary<Type, string> _magicKeys = new Dictionary<Type, string>();
        private Type _rootType;

        /// <summary>The format of the document written or read last.</summary>
        public BeldaTorFormatEnum Format { get; protected set; }

        /// <summary>The format version of the document read (null before one is read, or when it did not say).</summary>
        public C1FormatVersion FormatVersion { get; protected set; }

        /// <summary>The steps a long save or load is counted in (0: no progress is reported).</summary>
        public int ProgressMax { get; set; }

        /// <summary>The types whose objects count as steps.</summary>
        public Type[] ProgressTypes { get; set; }

        /// <summary>Raised as a long save or load goes on.</summary>
        public event LongOperationEventHandler LongOperation;

        /// <summary>Tells of the progress (0 to 1) of the save or load.</summary>
        protected virtual void OnLongOperation(double complete)
        {
            LongOperationEventHandler handler = LongOperation;
            if (handler != null)
                handler(this, new LongOperationEventArgs(complete));
        }

        /// <summary>The format of a document file by its extension (.c1db, .c1dx; else .c1d).</summary>
        public static BeldaTorFormatEnum GetFormat(string fileName)
        {
            string extension = Path.GetExtension(fileName ?? string.Empty);
            if (string.Equals(extension, ".c1db", StringComparison.OrdinalIgnoreCase))
                return BeldaTorFormatEnum.C1db;
            if (string.Equals(extension, ".c1dx", StringComparison.OrdinalIgnoreCase))
                return BeldaTorFormatEnum.C1dx;
            return BeldaTorFormatEnum.C1d;
        }

        /// <summary>Registers the name and id documents save a type under (each once).</summary>
        public virtual void RegisterTypeAlias(Type type, string name, int id)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException(nameof(name));
            Type known;
            if (_typesByAlias.TryGetValue(name, out known) && known != type)
                throw new ArgumentException(string.Format("The alias '{0}' already names the type {1}.", name, known.FullName));
            _aliasesByType[type] = new Alias(type, name, id);
            _typesByAlias[name] = type;
            OnTypeAliasRegistered(type, name);
        }

        /// <summary>A derived serializer's own naming of the type.</summary>
        protected virtual void OnTypeAliasRegistered(Type type, string name)
        {
        }

        /// <summary>The type a saved name stands for, null when none.</summary>
        internal Type GetTypeByAlias(string name)
        {
            Type type;
            return name != null && _typesByAlias.TryGetValue(name, out type) ? type : null;
        }

        /// <summary>Registers the root type of the documents read and the key that marks them.</summary>
        internal void RegisterMagicInfo(Type type, string magicKey)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));
            _magicKeys[type] = magicKey;
            _rootType = type;
        }

        internal bool TryGetMagicKey(Type type, out string magicKey)
        {
            return _magicKeys.TryGetValue(type, out magicKey);
        }

        public void Serialize(string fileName, object o, BeldaTorFormatEnum format)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                Serialize(stream, o, format);
        }

        /// <summary>Writes the document in the format.</summary>
        public void Serialize(Stream stream, object o, BeldaTorFormatEnum format)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            if (o == null)
                throw new ArgumentNullException(nameof(o));
            Format = format;
            OnLongOperation(0);
            WriteDocument(stream, o);
            OnLongOperation(1);
        }

        public object Deserialize(string fileName, object o, BeldaTorFormatEnum format)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                return Deserialize(stream, o, format);
        }

        /// <summary>Reads a document in the format into <paramref name="o"/>, or into a new object of the
        /// registered root type when it is null, else (no type registered: 018's FromStream without its info, 519's
        /// multi-document loading its stored documents) into a new object of the type the stream names; gives the
        /// object read.</summary>
        public object Deserialize(Stream stream, object o, BeldaTorFormatEnum format)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            Format = format;
            FormatVersion = null;
            if (o == null && _rootType != null)
                o = Activator.CreateInstance(_rootType, true);
            OnLongOperation(0);
            if (o == null)
                o = ReadNewDocument(stream);
            else
                ReadDocument(stream, o);
            OnLongOperation(1);
            return o;
        }

        /// <summary>Reads a document in <see cref="Format"/> into a new object of the type the stream names.</summary>
        protected virtual object ReadNewDocument(Stream stream)
        {
            throw new InvalidOperationException("No object to read into and no root type registered.");
        }

        /// <summary>Writes a document's content in <see cref="Format"/>.</summary>
        protected virtual void WriteDocument(Stream stream, object o)
        {
            throw new NotSupportedException(string.Format("{0} does not write documents in the {1} format.", GetType().Name, Format));
        }

        /// <summary>Reads a document's content in <see cref="Format"/> into <paramref name="o"/>.</summary>
        protected virtual void ReadDocument(Stream stream, object o)
        {
            throw new NotSupportedException(string.Format("{0} does not read documents in the {1} format.", GetType().Name, Format));
        }
    }
}
