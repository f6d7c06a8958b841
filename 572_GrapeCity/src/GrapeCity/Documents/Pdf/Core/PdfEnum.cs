// A PDF name entry read as an enum: one of the enum's members (whose names are the PDF names), or the name as
// written when the enum has no such member (so it survives unchanged). Written from its callers (the layers'
// list mode, visibility policy and usage states, the soft mask type, the font stretch) with the dictionary
// accessors they use.
using System;
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf
{
    internal struct PdfEnum<T> : IEquatable<PdfEnum<T>> where T : struct, Enum
    {
        private readonly T _value;
        private readonly string _name;

        public PdfEnum(T value)
        {
            _value = value;
            _name = null;
        }

        private PdfEnum(string unknownName)
        {
            _value = default;
            _name = unknownName;
        }

        /// <summary>
        /// The member for a known name, else the name kept as unknown.
        /// </summary>
        public static PdfEnum<T> FromName(string name)
        {
            if (Enum.TryParse(name, false, out T v) && Enum.IsDefined(typeof(T), v) && v.ToString() == name)
                return new PdfEnum<T>(v);
            return new PdfEnum<T>(name);
        }

        public bool IsKnown => _name == null;

        public T Value => _value;

        /// <summary>
        /// The PDF name.
        /// </summary>
        public string Name => _name ?? _value.ToString();

        public static implicit operator PdfEnum<T>(T value) => new PdfEnum<T>(value);

        /// <summary>
        /// The member; a name that is no member's gives the enum's default.
        /// </summary>
        public static explicit operator T(PdfEnum<T> value) => value._value;

        public static bool operator ==(PdfEnum<T> a, PdfEnum<T> b) => a.Equals(b);

        public static bool operator !=(PdfEnum<T> a, PdfEnum<T> b) => !a.Equals(b);

        public bool Equals(PdfEnum<T> other) => Name == other.Name;

        public override bool Equals(object obj) => obj is PdfEnum<T> e && Equals(e);

        public override int GetHashCode() => Name.GetHashCode();

        public override string ToString() => Name;
    }

    internal static class PdfEnumDictExt
    {
        public static bool TryGetPdfEnum<T>(this IPdfDictHolder pdh, string key, out PdfEnum<T> value) where T : struct, Enum
        {
            if (pdh.TryGetName(key, out string name))
            {
                value = PdfEnum<T>.FromName(name);
                return true;
            }
            value = default;
            return false;
        }

        public static PdfEnum<T> GetPdfEnum<T>(this IPdfDictHolder pdh, string key, T defValue) where T : struct, Enum
        {
            return pdh.TryGetPdfEnum(key, out PdfEnum<T> v) ? v : defValue;
        }

        public static PdfEnum<T>? GetPdfEnum<T>(this IPdfDictHolder pdh, string key) where T : struct, Enum
        {
            return pdh.TryGetPdfEnum(key, out PdfEnum<T> v) ? v : (PdfEnum<T>?)null;
        }

        /// <summary>
        /// The default value is not written: its entry is removed.
        /// </summary>
        public static void SetPdfEnum<T>(this IPdfDictHolder pdh, string key, PdfEnum<T> value, T defValue) where T : struct, Enum
        {
            if (value == defValue)
                pdh.Value.Remove(key);
            else
                pdh.Value[key] = value.Name;
        }

        public static void SetPdfEnum<T>(this IPdfDictHolder pdh, string key, PdfEnum<T>? value) where T : struct, Enum
        {
            if (value.HasValue)
                pdh.Value[key] = value.Value.Name;
            else
                pdh.Value.Remove(key);
        }
    }
}
