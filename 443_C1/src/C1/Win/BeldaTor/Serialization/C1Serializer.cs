// Written from the callers (443's C1XmlWriter, C1XmlNodeReader, CornerRadius; 078's C1LinkTarget, whose TypesTable
// derives from it to encode link targets): saves an object tree to XML and reads it back, resolving types by their
// aliases or names and shared objects by reference ids.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using C1.Win.Interop;

namespace C1.Win.BeldaTor.Serialization
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1Serializer
    {
        readonly Dictionary<int, object> _refs = new Dictionary<int, object>();
        readonly Dictionary<object, int> _refIds = new Dictionary<object, int>(new IdentityComparer());
        int _curRefId;

        /// <summary>The type aliases this serializer writes and resolves; may be null.</summary>
        public TypeAliases Aliases { get; set; }

        /// <summary>The object written or read at the root.</summary>
        public IC1Serializable RootObject { get; set; }

        /// <summary>The format version of the objects read or written (a report definition's).</summary>
        public C1FormatVersion FormatVersion { get; set; }

        /// <summary>The folder relative file names in the saved objects are resolved against (a report's base path).</summary>
        public string BasePath { get; set; }

        /// <summary>Writes <paramref name="rootObject"/> as the element <paramref name="name"/>, without its type.</summary>
        public void Serialize(System.Xml.XmlWriter xmlWriter, IC1Serializable rootObject, string name)
        {
            Serialize(xmlWriter, rootObject, name, C1TypeNameEncodingMode.None);
        }

        /// <summary>Writes <paramref name="rootObject"/> as the element <paramref name="name"/>.</summary>
        public void Serialize(System.Xml.XmlWriter xmlWriter, IC1Serializable rootObject, string name, C1TypeNameEncodingMode typeNameEncoding)
        {
            if (rootObject == null)
                throw new ArgumentNullException("rootObject");
            Reset();
            RootObject = rootObject;
            InitSerialize();
            new C1XmlWriter(this, xmlWriter).WriteRootObject(name, rootObject, typeNameEncoding);
        }

        /// <summary>
        /// Reads the element <paramref name="node"/> into <paramref name="rootObject"/>, or, when that is null, into a
        /// new object of the type the element names (then in <see cref="RootObject"/>).
        /// </summary>
        public void Deserialize(XmlNodeWrapperBase node, IC1Serializable rootObject)
        {
            if (node == null)
                throw new ArgumentNullException("node");
            Reset();
            RootObject = rootObject;
            InitDeserialize();
            new C1XmlNodeReader(this, node).ReadRootObject();
        }

        /// <summary>Called before an object tree is written (a derived serializer resets its own counters).</summary>
        internal virtual void InitSerialize()
        {
        }

        /// <summary>Called before an object tree is read.</summary>
        internal virtual void InitDeserialize()
        {
        }

        /// <summary>Loads an assembly a type name names (a derived serializer may find it elsewhere).</summary>
        internal virtual Assembly LoadAssembly(string assemblyName)
        {
            return Assembly.Load(assemblyName);
        }

        void Reset()
        {
            _refs.Clear();
            _refIds.Clear();
            _curRefId = 0;
        }

        /// <summary>Creates an object through its parameterless constructor, public or not.</summary>
        internal object CreateObject(Type type)
        {
            return Activator.CreateInstance(type, true);
        }

        /// <summary>Finds a type by its alias, its full name, or "assembly,full name".</summary>
        internal Type ResolveType(string typeName)
        {
            if (Aliases != null)
            {
                var t = Aliases.GetTypeByAlias(typeName);
                if (t != null)
                    return t;
            }
            int pos = typeName.IndexOf(',');
            if (pos < 0)
                return FindType(typeName, null);
            return FindType(typeName.Substring(pos + 1).Trim(), typeName.Substring(0, pos).Trim());
        }

        Type FindType(string fullName, string assemblyName)
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assemblyName != null && a.GetName().Name != assemblyName)
                    continue;
                var t = a.GetType(fullName);
                if (t != null)
                    return t;
            }
            if (assemblyName == null)
                return Type.GetType(fullName);
            try
            {
                return LoadAssembly(assemblyName).GetType(fullName);
            }
            catch (System.IO.IOException)
            {
                return null;
            }
        }

        /// <summary>The name a type is written under: its alias, else its full name, with its assembly if asked.</summary>
        internal string EncodeTypeName(Type type, C1TypeNameEncodingMode encoding)
        {
            var alias = GetTypeAlias(type);
            if (alias != null)
                return alias;
            if (encoding == C1TypeNameEncodingMode.AssemblyName)
                return type.Assembly.GetName().Name + "," + type.FullName;
            return type.FullName;
        }

        internal string GetTypeAlias(Type type)
        {
            var alias = Aliases == null ? null : Aliases.GetAliasByType(type);
            return alias == null ? null : alias.Alias;
        }

        /// <summary>Registers an object read under a reference id.</summary>
        internal void AddRef(int refId, object v)
        {
            if (refId == 0 || v == null)
                return;
            if (_refs.ContainsKey(refId))
                throw new Exception(string.Format(DevStrings.IdAlreadyUsed, refId, v.GetType()));
            _refs.Add(refId, v);
        }

        /// <summary>The reference id of an object being written, a new one the first time.</summary>
        internal int GetRefId(object v)
        {
            int id;
            if (!_refIds.TryGetValue(v, out id))
            {
                id = ++_curRefId;
                _refIds.Add(v, id);
            }
            return id;
        }

        public static string RectToString(Rect v)
        {
            return string.Join(",", Array.ConvertAll(new[] { v.X, v.Y, v.Width, v.Height }, d => d.ToString("R", CultureInfo.InvariantCulture)));
        }

        public static bool TryRectFromString(string s, out Rect v)
        {
            v = new Rect();
            double[] d;
            if (!TryParseDoubles(s, 4, out d))
                return false;
            v = new Rect(d[0], d[1], d[2], d[3]);
            return true;
        }

        /// <summary>The eight radii, top left x and y first, clockwise, comma separated.</summary>
        public static string CornerRadiusToString(CornerRadius v)
        {
            return string.Join(",", Array.ConvertAll(new[] { v.TopLeftX, v.TopLeftY, v.TopRightX, v.TopRightY, v.BottomRightX, v.BottomRightY, v.BottomLeftX, v.BottomLeftY },
                d => d.ToString("R", CultureInfo.InvariantCulture)));
        }

        public static bool TryCornerRadiusFromString(string s, out CornerRadius v)
        {
            v = CornerRadius.Default;
            double[] d;
            if (!TryParseDoubles(s, 8, out d))
                return false;
            v = new CornerRadius(d[0], d[1], d[2], d[3], d[6], d[7], d[4], d[5]); // the constructor takes bottom left before bottom right
            return true;
        }

        static bool TryParseDoubles(string s, int count, out double[] values)
        {
            values = null;
            if (s == null)
                return false;
            var parts = s.Split(',');
            if (parts.Length != count)
                return false;
            values = new double[count];
            for (int i = 0; i < count; i++)
                if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
                    return false;
            return true;
        }

        sealed class IdentityComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(object obj) { return RuntimeHelpers.GetHashCode(obj); }
        }
    }
}
