// The PDF object model that the parser, the dictionary and array accessors and the library's wrappers work on:
// object ids, references, the direct values (strings, arrays, dictionaries, null) and the indirect objects that
// the parser reads ("N G obj ... endobj", with stream objects). Written from their callers (PdfDocStreamReaderBase,
// PdfParser, PdfObjParser, IPdfArrayHolderExt, PdfDictWrapperObject).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GrapeCity.Documents.Pdf.Log;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf
{
    /// <summary>
    /// Object number and generation of an indirect object; the object number 0 marks no object.
    /// </summary>
    internal struct PdfObjID : IEquatable<PdfObjID>
    {
        public static readonly PdfObjID Empty = new PdfObjID(0, 0);

        public int ObjID;
        public int Gen;

        public PdfObjID(int objID, int gen)
        {
            ObjID = objID;
            Gen = gen;
        }

        public bool IsEmpty()
        {
            return ObjID == 0;
        }

        public bool Equals(PdfObjID other)
        {
            return ObjID == other.ObjID && Gen == other.Gen;
        }

        public override bool Equals(object obj)
        {
            return obj is PdfObjID id && Equals(id);
        }

        public override int GetHashCode()
        {
            return ObjID * 31 + Gen;
        }

        public static bool operator ==(PdfObjID a, PdfObjID b) => a.Equals(b);
        public static bool operator !=(PdfObjID a, PdfObjID b) => !a.Equals(b);

        public override string ToString()
        {
            return string.Format("{0} {1} R", ObjID, Gen);
        }
    }

}

// The direct and indirect objects stand in the Spec namespace, where the library's files name them (Spec.PdfString).
namespace GrapeCity.Documents.Pdf.Spec
{
    /// <summary>
    /// The PDF null object.
    /// </summary>
    internal sealed class PdfNull
    {
        public static readonly PdfNull Instance = new PdfNull();

        private PdfNull()
        {
        }

        public override string ToString() => "null";
    }

    /// <summary>
    /// A PDF string: its bytes as read (literal or hex), decoded to text by <see cref="AsString"/>.
    /// </summary>
    internal class PdfString : List<byte>
    {
        public PdfString()
        {
        }

        public PdfString(IEnumerable<byte> bytes) : base(bytes)
        {
        }

        /// <summary>
        /// Text strings with characters above 255 are kept as UTF-16BE with the FE FF marker, others as single bytes.
        /// </summary>
        public PdfString(string value)
        {
            if (value == null)
                return;
            bool unicode = false;
            foreach (char c in value)
                if (c > 255)
                {
                    unicode = true;
                    break;
                }
            if (unicode)
            {
                base.Add(0xfe);
                base.Add(0xff);
                foreach (char c in value)
                {
                    base.Add((byte)(c >> 8));
                    base.Add((byte)(c & 0xff));
                }
            }
            else
            {
                foreach (char c in value)
                    base.Add((byte)c);
            }
        }

        public void Add(int value)
        {
            base.Add((byte)value);
        }

        /// <summary>
        /// UTF-16BE when the string starts with FE FF, UTF-8 when it starts with EF BB BF, else one byte a character.
        /// </summary>
        public string AsString()
        {
            if (Count >= 2 && this[0] == 0xfe && this[1] == 0xff)
            {
                var sb = new StringBuilder((Count - 2) / 2);
                for (int i = 2; i + 1 < Count; i += 2)
                    sb.Append((char)((this[i] << 8) | this[i + 1]));
                return sb.ToString();
            }
            if (Count >= 3 && this[0] == 0xef && this[1] == 0xbb && this[2] == 0xbf)
                return Encoding.UTF8.GetString(ToArray(), 3, Count - 3);
            var chars = new char[Count];
            for (int i = 0; i < Count; i++)
                chars[i] = (char)this[i];
            return new string(chars);
        }

        public override string ToString() => AsString();

        public static implicit operator string(PdfString s) => s?.AsString();
    }

    /// <summary>
    /// A direct PDF array; it is its own holder (no object id).
    /// </summary>
    internal class PdfArray : List<object>, IPdfArrayHolder
    {
        public PdfArray()
        {
        }

        public PdfArray(IEnumerable<object> items) : base(items)
        {
        }

        /// <summary>
        /// A rectangle as the array [left top right bottom] (its corners' coordinates).
        /// </summary>
        public PdfArray(System.Drawing.RectangleF rect)
            : base(new object[] { rect.Left, rect.Top, rect.Right, rect.Bottom })
        {
        }

        PdfArray IPdfArrayHolder.Value => this;
        PdfObjID IPdfArrayHolder.ObjID => PdfObjID.Empty;
    }

    /// <summary>
    /// A direct PDF dictionary, keys without the leading slash; it is its own holder (no object id).
    /// </summary>
    internal class PdfDict : Dictionary<string, object>, IPdfDictHolder
    {
        public PdfDict()
        {
        }

        public bool Contains(KeyValuePair<string, object> item)
        {
            return ((ICollection<KeyValuePair<string, object>>)this).Contains(item);
        }

        PdfDict IPdfDictHolder.Value => this;
        PdfObjID IPdfDictHolder.ObjID => PdfObjID.Empty;
    }

    /// <summary>
    /// An indirect reference "N G R", resolved through the document's parser when its value is asked for.
    /// </summary>
    internal class PdfRef
    {
        private readonly PdfObjID _refID;
        private readonly GcPdfDocument _doc;

        public PdfRef(PdfObjID refID, GcPdfDocument doc)
        {
            _refID = refID;
            _doc = doc;
        }

        public PdfObjID RefID => _refID;

        public GcPdfDocument Doc => _doc;

        /// <summary>
        /// The parser of the document the reference was read from.
        /// </summary>
        public PdfParser Parser => _doc?.Parser;

        public bool IsObjReferenced(PdfObjID objID)
        {
            return _refID == objID;
        }

        /// <summary>
        /// The referenced object as the parser reads it; null when the cross-reference table lacks it.
        /// </summary>
        public bool TryGetReferencedObj(out PdfObject obj)
        {
            obj = null;
            var parser = _doc?.Parser;
            if (parser == null)
                return false;
            try
            {
                obj = parser.ReadPdfObject(_refID);
            }
            catch (Exception ex)
            {
                GcPdfDocument.ParserLog?.AddItem(new LogEntryFailedToResolveReference(ex, _refID));
                obj = null;
            }
            return obj != null;
        }

        public bool TryGetReferencedDict(out IPdfDictHolder dict)
        {
            dict = null;
            if (!TryGetValue(out object v))
                return false;
            dict = v as IPdfDictHolder;
            return dict != null;
        }

        /// <summary>
        /// Containers (dictionaries, streams, arrays) are returned as the indirect object, so their id stays known;
        /// scalars as their value.
        /// </summary>
        public bool TryGetValue(out object value)
        {
            value = null;
            if (!TryGetReferencedObj(out PdfObject obj))
                return false;
            value = ToValue(obj);
            return true;
        }

        /// <summary>
        /// Null when the object is not in the cross-reference table or not found at its offset; an object that
        /// can't be parsed throws.
        /// </summary>
        public object GetValue()
        {
            var obj = _doc.Parser.ReadPdfObject(_refID);
            return obj == null ? null : ToValue(obj);
        }

        private static object ToValue(PdfObject obj)
        {
            if (obj is PdfDictObject || obj is PdfArrayObject)
                return obj;
            return obj.GetValue();
        }

        public override string ToString() => _refID.ToString();
    }

    /// <summary>
    /// An indirect object read from the file.
    /// </summary>
    internal abstract class PdfObject
    {
        protected PdfObject(PdfObjID objID)
        {
            ObjID = objID;
        }

        public PdfObjID ObjID { get; set; }

        public abstract object GetValue();
    }

    internal abstract class PdfObject<T> : PdfObject
    {
        public T Value;

        protected PdfObject(PdfObjID objID, T value) : base(objID)
        {
            Value = value;
        }

        public override object GetValue() => Value;
    }

    internal class PdfIntObject : PdfObject<int>
    {
        public PdfIntObject(PdfObjID objID, int value) : base(objID, value) { }
    }

    internal class PdfFloatObject : PdfObject<float>
    {
        public PdfFloatObject(PdfObjID objID, float value) : base(objID, value) { }
    }

    internal class PdfBoolObject : PdfObject<bool>
    {
        public PdfBoolObject(PdfObjID objID, bool value) : base(objID, value) { }
    }

    internal class PdfNullObject : PdfObject<PdfNull>
    {
        public PdfNullObject(PdfObjID objID) : base(objID, PdfNull.Instance) { }
    }

    internal class PdfStringObject : PdfObject<PdfString>
    {
        public PdfStringObject(PdfObjID objID, PdfString value) : base(objID, value) { }
    }

    /// <summary>
    /// A name object (names are plain strings in this model).
    /// </summary>
    internal class PdfNameObject : PdfObject<string>
    {
        public PdfNameObject(PdfObjID objID, string value) : base(objID, value) { }
    }

    internal class PdfRefObject : PdfObject<PdfRef>
    {
        public PdfRefObject(PdfObjID objID, PdfRef value) : base(objID, value) { }
    }

    internal class PdfArrayObject : PdfObject<PdfArray>, IPdfArrayHolder
    {
        public PdfArrayObject(PdfObjID objID, PdfArray value) : base(objID, value) { }

        PdfArray IPdfArrayHolder.Value => Value;
        PdfObjID IPdfArrayHolder.ObjID => ObjID;
    }

    internal class PdfDictObject : PdfObject<PdfDict>, IPdfDictHolder
    {
        public PdfDictObject(PdfObjID objID, PdfDict value) : base(objID, value) { }

        PdfDict IPdfDictHolder.Value => Value;
        PdfObjID IPdfDictHolder.ObjID => ObjID;
    }

    /// <summary>
    /// A stream object: its dictionary and the offset of its data in the file; the data is read (and decrypted
    /// and decoded) by the parser on demand.
    /// </summary>
    internal class PdfStreamObject : PdfDictObject, IPdfStreamProvider
    {
        private readonly GcPdfDocument _doc;
        private readonly long _offset;

        public PdfStreamObject(GcPdfDocument doc, long offset, PdfObjID objID, PdfDict dict) : base(objID, dict)
        {
            _doc = doc;
            _offset = offset;
        }

        public GcPdfDocument Doc => _doc;

        public long Offset => _offset;

        /// <summary>
        /// A cross-reference stream (type XRef) is never encrypted.
        /// </summary>
        public bool IsCrossReferenceStream()
        {
            return Value.TryGetValue("Type", out object type) && type as string == "XRef";
        }

        /// <summary>
        /// The stream's data, decoded through its filters.
        /// </summary>
        /// <summary>
        /// Which of the security handler's stream methods decrypts the data (the document's metadata may be left
        /// unencrypted).
        /// </summary>
        public Security.EncryptionStreamType EncryptionStreamType { get; set; } = Security.EncryptionStreamType.Default;

        public PdfMemoryStream GetStream(bool decode = true)
        {
            return _doc.Parser.GetObjectStream(this, EncryptionStreamType, decode);
        }

        // The image decoders' stream: the general filters applied, the image filter (DCT, JBIG2, JPX, CCITT fax) named
        // with its parameters and its data left for them.
        IPdfStream IPdfStreamProvider.GetPdfStream() => GetStream(true);

        Stream IPdfStreamProvider.GetStream() => GetStream(true);
    }

    /// <summary>
    /// Stream data held in memory (such as a sample table made in code), unencoded.
    /// </summary>
    internal class PdfMemoryStreamProvider : IPdfStreamProvider
    {
        private readonly byte[] _data;

        public PdfMemoryStreamProvider(byte[] data)
        {
            _data = data;
        }

        public IPdfStream GetPdfStream()
        {
            var s = new PdfMemoryStream(_data.Length) { FilterType = "Raw" };
            s.Write(_data, 0, _data.Length);
            s.Seek(0, SeekOrigin.Begin);
            return s;
        }

        public Stream GetStream() => new MemoryStream(_data, false);
    }

    internal static class PdfStreamProviderExt
    {
        /// <summary>
        /// Two providers are the same when they are one object or their decoded data are equal.
        /// </summary>
        public static bool IsSame(this IPdfStreamProvider a, IPdfStreamProvider b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (a == null || b == null)
                return false;
            using (var sa = a.GetStream())
            using (var sb = b.GetStream())
            {
                int ca, cb;
                do
                {
                    ca = sa.ReadByte();
                    cb = sb.ReadByte();
                    if (ca != cb)
                        return false;
                }
                while (ca >= 0);
            }
            return true;
        }
    }

    /// <summary>
    /// A memory stream with the filter that its data is (still) encoded with and its decode parameters.
    /// </summary>
    internal class PdfMemoryStream : MemoryStream, IPdfStream
    {
        public PdfMemoryStream()
        {
        }

        public PdfMemoryStream(int capacity) : base(capacity)
        {
        }

        /// <summary>
        /// A read-only stream over data that is still encoded with the given image filter and its parameters.
        /// </summary>
        public PdfMemoryStream(byte[] data, string filterType, IPdfDictHolder decodeParams) : base(data, false)
        {
            FilterType = filterType;
            DecodeParams = decodeParams;
        }

        public string FilterType { get; set; }

        public IPdfDictHolder DecodeParams { get; set; }

        Stream IPdfStream.Stream => this;
    }
}
