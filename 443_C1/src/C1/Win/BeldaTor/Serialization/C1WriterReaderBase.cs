// Written from the callers (443's C1XmlWriter and C1XmlNodeReader use these names): the element and attribute names
// of the document library's XML form, shared by its writers and readers.
using System.ComponentModel;

namespace C1.Win.BeldaTor.Serialization
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class C1WriterReaderBase : System.IDisposable
    {
        internal const string c_RefAttrName = "ref";
        internal const string c_NullAttrName = "null";
        internal const string c_TypeAttrName = "type";
        internal const string c_SysAttrName = "sys";
        internal const string c_sysString = "string";
        internal const string c_sysInteger = "int";
        internal const string c_sysEnum = "enum";
        internal const string c_sysDouble = "double";
        internal const string c_sysFloat = "float";
        internal const string c_sysColor = "color";
        internal const string c_sysImage = "image";
        internal const string c_sysDateTime = "datetime";
        internal const string c_sysBoolean = "bool";
        internal const string c_sysBytes = "bytes";
        internal const string c_True = "true";
        internal const string c_False = "false";

        readonly C1Serializer _serializer;

        protected C1WriterReaderBase(C1Serializer serializer)
        {
            _serializer = serializer;
        }

        public C1Serializer Serializer { get { return _serializer; } }

        public virtual void Dispose() { }
    }
}
