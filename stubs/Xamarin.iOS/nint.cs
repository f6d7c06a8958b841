// Stand-in for Xamarin.iOS's native integers (64-bit here).
namespace System
{
    public struct nint : IComparable<nint>, IEquatable<nint>
    {
        private readonly long v;
        public nint(long value) { v = value; }
        public static implicit operator nint(int i) => new nint(i);
        public static implicit operator nint(long i) => new nint(i);
        public static implicit operator long(nint n) => n.v;
        public static explicit operator int(nint n) => (int)n.v;
        public static implicit operator double(nint n) => n.v;
        public static implicit operator IntPtr(nint n) => new IntPtr(n.v);
        public static implicit operator nint(IntPtr p) => new nint(p.ToInt64());
        public static implicit operator nfloat(nint n) => (nfloat)(double)n.v;
        public int CompareTo(nint o) => v.CompareTo(o.v);
        public bool Equals(nint o) => v == o.v;
        public override bool Equals(object o) => o is nint n && n.v == v;
        public override int GetHashCode() => v.GetHashCode();
        public override string ToString() => v.ToString();
    }

    public struct nuint : IComparable<nuint>, IEquatable<nuint>
    {
        private readonly ulong v;
        public nuint(ulong value) { v = value; }
        public static implicit operator nuint(uint i) => new nuint(i);
        public static explicit operator nuint(int i) => new nuint((ulong)i);
        public static implicit operator ulong(nuint n) => n.v;
        public static explicit operator int(nuint n) => (int)n.v;
        public int CompareTo(nuint o) => v.CompareTo(o.v);
        public bool Equals(nuint o) => v == o.v;
        public override bool Equals(object o) => o is nuint n && n.v == v;
        public override int GetHashCode() => v.GetHashCode();
        public override string ToString() => v.ToString();
    }
}
