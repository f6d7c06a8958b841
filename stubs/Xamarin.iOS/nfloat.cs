// Stand-in for Xamarin.iOS's native float (a double here), with the conversions and operators that the iOS parts use.
using System.Globalization;

namespace System
{
    public struct nfloat : IComparable, IComparable<nfloat>, IEquatable<nfloat>, IFormattable
    {
        private readonly double v;
        public nfloat(double value) { v = value; }
        public nfloat(float value) { v = value; }
        public static readonly nfloat MaxValue = new nfloat(double.MaxValue);
        public static readonly nfloat MinValue = new nfloat(double.MinValue);
        public static readonly nfloat NaN = new nfloat(double.NaN);
        public static readonly nfloat Epsilon = new nfloat(double.Epsilon);
        public static bool IsNaN(nfloat f) => double.IsNaN(f.v);
        public static bool IsInfinity(nfloat f) => double.IsInfinity(f.v);
        public static bool IsPositiveInfinity(nfloat f) => double.IsPositiveInfinity(f.v);
        public static bool IsNegativeInfinity(nfloat f) => double.IsNegativeInfinity(f.v);
        public static implicit operator nfloat(float f) => new nfloat(f);
        public static implicit operator nfloat(int i) => new nfloat(i);
        public static implicit operator nfloat(long i) => new nfloat(i);
        public static explicit operator nfloat(double d) => new nfloat(d);
        public static explicit operator nfloat(decimal d) => new nfloat((double)d);
        public static implicit operator double(nfloat f) => f.v;
        public static explicit operator float(nfloat f) => (float)f.v;
        public static explicit operator int(nfloat f) => (int)f.v;
        public static explicit operator long(nfloat f) => (long)f.v;
        public static explicit operator decimal(nfloat f) => (decimal)f.v;
        public static nfloat operator +(nfloat a) => a;
        public static nfloat operator -(nfloat a) => new nfloat(-a.v);
        public static nfloat operator ++(nfloat a) => new nfloat(a.v + 1);
        public static nfloat operator --(nfloat a) => new nfloat(a.v - 1);
        public static nfloat operator +(nfloat a, nfloat b) => new nfloat(a.v + b.v);
        public static nfloat operator -(nfloat a, nfloat b) => new nfloat(a.v - b.v);
        public static nfloat operator *(nfloat a, nfloat b) => new nfloat(a.v * b.v);
        public static nfloat operator /(nfloat a, nfloat b) => new nfloat(a.v / b.v);
        public static nfloat operator %(nfloat a, nfloat b) => new nfloat(a.v % b.v);
        public static bool operator ==(nfloat a, nfloat b) => a.v == b.v;
        public static bool operator !=(nfloat a, nfloat b) => a.v != b.v;
        public static bool operator <(nfloat a, nfloat b) => a.v < b.v;
        public static bool operator >(nfloat a, nfloat b) => a.v > b.v;
        public static bool operator <=(nfloat a, nfloat b) => a.v <= b.v;
        public static bool operator >=(nfloat a, nfloat b) => a.v >= b.v;
        public int CompareTo(object o) => o is nfloat f ? v.CompareTo(f.v) : v.CompareTo(o);
        public int CompareTo(nfloat o) => v.CompareTo(o.v);
        public bool Equals(nfloat o) => v.Equals(o.v);
        public override bool Equals(object o) => o is nfloat f && Equals(f);
        public override int GetHashCode() => v.GetHashCode();
        public override string ToString() => v.ToString(CultureInfo.CurrentCulture);
        public string ToString(string format, IFormatProvider provider) => v.ToString(format, provider);
        public string ToString(string format) => v.ToString(format);
    }
}
