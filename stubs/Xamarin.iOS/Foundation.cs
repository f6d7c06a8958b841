// Stand-in for Xamarin.iOS's Foundation: the objects, strings, numbers, dates and attributed strings that the iOS
// parts call; text is measured from the font's size (no font engine here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CoreGraphics;
using UIKit;

namespace Foundation
{
    public class NSObject : IDisposable, IEquatable<NSObject>
    {
        public NSObject() { }
        public virtual void Dispose() { Dispose(true); }
        protected virtual void Dispose(bool disposing) { }
        public bool Equals(NSObject o) => ReferenceEquals(this, o);
        public virtual void AwakeFromNib() { }
        public void BeginInvokeOnMainThread(Action action) => action();
        public void InvokeOnMainThread(Action action) => action();
        public virtual void SetValueForKey(NSObject value, NSString key) { }
    }

    public class NSNotification : NSObject
    {
        public NSObject Object { get; set; }
    }

    public struct NSRange
    {
        public nint Location, Length;
        public NSRange(nint location, nint length) { Location = location; Length = length; }
    }

    public class NSNotificationEventArgs : EventArgs
    {
        public NSNotificationEventArgs(NSNotification notification) { Notification = notification; }
        public NSNotification Notification { get; }
    }

    public class NSNotificationCenter : NSObject
    {
        public static NSNotificationCenter DefaultCenter { get; } = new NSNotificationCenter();
        // the observers registered with a selector: posting a notification calls the observer's method exported
        // under that selector
        private readonly List<Tuple<NSObject, string, string, NSObject>> _observers = new List<Tuple<NSObject, string, string, NSObject>>();
        public void RemoveObserver(NSObject observer) { _observers.RemoveAll(o => o.Item1 == observer); }
        public void RemoveObserver(NSObject observer, NSString name, NSObject obj) { _observers.RemoveAll(o => o.Item1 == observer && o.Item3 == name && o.Item4 == obj); }
        public void AddObserver(NSObject observer, ObjCRuntime.Selector selector, NSString name, NSObject obj) { _observers.Add(Tuple.Create(observer, selector.Name, (string)name, obj)); }
        public void PostNotificationName(string name, NSObject obj)
        {
            foreach (var o in _observers.Where(o => o.Item3 == name && (o.Item4 == null || o.Item4 == obj)).ToList())
            {
                var method = o.Item1.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.GetCustomAttributes(typeof(ExportAttribute), true).Cast<ExportAttribute>().Any(a => a.Selector == o.Item2));
                method?.Invoke(o.Item1, new object[] { new NSNotification { Object = obj } });
            }
        }
        public NSObject AddObserver(NSString name, Action<NSNotification> action) => new NSObject();
    }

    public class NSString : NSObject, IComparable<NSString>
    {
        private readonly string _s;
        public NSString(string s) { _s = s; }
        public nint Length => _s.Length;
        public static explicit operator NSString(string s) => s == null ? null : new NSString(s);
        public static implicit operator string(NSString s) => s?._s;
        public static bool operator ==(NSString a, NSString b) => (string)a == (string)b;
        public static bool operator !=(NSString a, NSString b) => !(a == b);
        public override bool Equals(object o) => o is NSString s && s._s == _s;
        public override int GetHashCode() => _s?.GetHashCode() ?? 0;
        public int CompareTo(NSString o) => string.CompareOrdinal(_s, o?._s);
        public override string ToString() => _s;
        /// <summary>The size from the attributes' font: an average glyph is 0.6 of the point size wide.</summary>
        public CGSize GetSizeUsingAttributes(UIStringAttributes attributes) => Measure(_s, attributes?.Font);
        public CGSize StringSize(UIFont font) => Measure(_s, font);
        public NSString Replace(NSRange range, NSString replacement) => new NSString(_s.Substring(0, (int)range.Location) + (string)replacement + _s.Substring((int)range.Location + (int)range.Length));
        internal static CGSize Measure(string s, UIFont font)
        {
            var size = font?.PointSize ?? UIFont.LabelFontSize;
            var lines = (s ?? "").Split('\n');
            return new CGSize(lines.Max(l => l.Length) * size * 0.6, lines.Length * size * 1.2);
        }
        public void WeakDrawString(CGPoint point, NSDictionary attributes) => DrawString(point, new UIStringAttributes(attributes));
        public void DrawString(CGPoint point, UIStringAttributes attributes) => UIGraphics.GetCurrentContext()?.Operations.Add(new CGContextOperation("DrawString", new object[] { _s, point }));
        public void DrawString(CGRect rect, UIStringAttributes attributes) => UIGraphics.GetCurrentContext()?.Operations.Add(new CGContextOperation("DrawString", new object[] { _s, rect }));
    }

    /// <summary>Bytes (an image's here is only the PNG signature's start: nothing is rasterised).</summary>
    public class NSData : NSObject
    {
        private readonly byte[] _bytes;
        public NSData(byte[] bytes) { _bytes = bytes; }
        public byte[] ToArray() => (byte[])_bytes.Clone();
        public nuint Length => (nuint)_bytes.Length;
        /// <summary>The stream's bytes from its position on.</summary>
        public static NSData FromStream(System.IO.Stream stream)
        {
            var buffer = new System.IO.MemoryStream();
            stream.CopyTo(buffer);
            return new NSData(buffer.ToArray());
        }
        /// <summary>A file URL's bytes; nothing is fetched over a network here, so other URLs give null.</summary>
        public static NSData FromUrl(NSUrl url)
        {
            var uri = new Uri(url.AbsoluteString);
            return uri.IsFile && System.IO.File.Exists(uri.LocalPath) ? new NSData(System.IO.File.ReadAllBytes(uri.LocalPath)) : null;
        }
    }

    public class NSUrl : NSObject
    {
        public NSUrl(string urlString) { AbsoluteString = urlString; }
        public string AbsoluteString { get; }
    }

    public class NSNumber : NSObject
    {
        private readonly double _v;
        public NSNumber(double v) { _v = v; }
        public NSNumber(int v) { _v = v; }
        public NSNumber(nfloat v) { _v = v; }
        public static NSNumber FromDouble(double v) => new NSNumber(v);
        public static NSNumber FromInt32(int v) => new NSNumber(v);
        public static NSNumber FromFloat(float v) => new NSNumber(v);
        public static NSNumber FromNFloat(nfloat v) => new NSNumber(v);
        public static NSNumber FromBoolean(bool v) => new NSNumber(v ? 1 : 0);
        public double DoubleValue => _v;
        public float FloatValue => (float)_v;
        public int Int32Value => (int)_v;
        public nint LongValue => (long)_v;
        public static NSNumber FromUInt32(uint v) => new NSNumber(v);
        public nfloat NFloatValue => (nfloat)_v;
        public bool BoolValue => _v != 0;
        public override bool Equals(object o) => o is NSNumber n && n._v == _v;
        public override int GetHashCode() => _v.GetHashCode();
        public override string ToString() => _v.ToString();
    }

    public class NSDate : NSObject
    {
        private static readonly DateTime Reference = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        public NSDate(double secondsSinceReferenceDate) { SecondsSinceReferenceDate = secondsSinceReferenceDate; }
        public double SecondsSinceReferenceDate { get; }
        public static NSDate Now => new NSDate((DateTime.UtcNow - Reference).TotalSeconds);
        public static NSDate FromTimeIntervalSinceReferenceDate(double seconds) => new NSDate(seconds);
        internal DateTime ToUniversal() => Reference.AddSeconds(SecondsSinceReferenceDate);
        public static explicit operator DateTime(NSDate d) => d.ToUniversal();
        public static explicit operator NSDate(DateTime d) => new NSDate((d.ToUniversalTime() - Reference).TotalSeconds);
    }

    public enum NSCalendarType { Gregorian }

    public class NSLocale : NSObject
    {
        public static NSLocale CurrentLocale { get; } = new NSLocale();
        public string LocaleIdentifier => System.Globalization.CultureInfo.CurrentCulture.Name;
        public string DecimalSeparator => System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        public string GroupingSeparator => System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator;
        public string CurrencySymbol => System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol;
    }

    public enum NSDateFormatterStyle { None, Short, Medium, Long, Full }

    /// <summary>Formats dates by the current culture's patterns.</summary>
    public class NSDateFormatter : NSObject
    {
        public NSDateFormatterStyle DateStyle { get; set; }
        public NSDateFormatterStyle TimeStyle { get; set; }
        public NSLocale Locale { get; set; }
        public string DateFormat
        {
            get
            {
                var f = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
                var d = DateStyle == NSDateFormatterStyle.None ? "" : DateStyle == NSDateFormatterStyle.Short ? f.ShortDatePattern : f.LongDatePattern;
                var t = TimeStyle == NSDateFormatterStyle.None ? "" : TimeStyle == NSDateFormatterStyle.Short ? f.ShortTimePattern : f.LongTimePattern;
                return (d + " " + t).Trim();
            }
            set { }
        }
        public string ToString(NSDate date) => ((DateTime)date).ToLocalTime().ToString(DateFormat);
    }

    [Flags]
    public enum NSCalendarUnit : ulong { Era = 2, Year = 4, Month = 8, Day = 16, Hour = 32, Minute = 64, Second = 128 }

    public class NSDateComponents : NSObject
    {
        public nint Year { get; set; }
        public nint Month { get; set; }
        public nint Day { get; set; }
        public nint Hour { get; set; }
        public nint Minute { get; set; }
        public nint Second { get; set; }
    }

    /// <summary>The Gregorian calendar in the machine's time zone.</summary>
    public class NSCalendar : NSObject
    {
        public NSCalendar(NSCalendarType type) { }
        public static NSCalendar CurrentCalendar { get; } = new NSCalendar(NSCalendarType.Gregorian);
        public string Identifier => "gregorian";
        public NSDateComponents Components(NSCalendarUnit units, NSDate date)
        {
            var d = date.ToUniversal().ToLocalTime();
            return new NSDateComponents { Year = d.Year, Month = d.Month, Day = d.Day, Hour = d.Hour, Minute = d.Minute, Second = d.Second };
        }
    }

    public class NSSet : NSObject, IEnumerable<NSObject>
    {
        private readonly List<NSObject> _items;
        public NSSet(params NSObject[] items) { _items = items.ToList(); }
        public nuint Count => (nuint)_items.Count;
        public NSObject AnyObject => _items.FirstOrDefault();
        public T[] ToArray<T>() where T : NSObject => _items.OfType<T>().ToArray();
        public IEnumerator<NSObject> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class NSDictionary : NSObject
    {
        internal readonly Dictionary<NSObject, NSObject> Items = new Dictionary<NSObject, NSObject>();
        public NSDictionary() { }
        public NSDictionary(NSDictionary other) { foreach (var kv in other.Items) Items[kv.Key] = kv.Value; }
        public NSObject this[NSObject key] { get => Items.TryGetValue(key, out var v) ? v : null; set => Items[key] = value; }
        public NSObject ObjectForKey(NSObject key) => this[key];
        public nuint Count => (nuint)Items.Count;
    }

    public class NSMutableDictionary : NSDictionary
    {
        public void SetValueForKey(NSObject value, NSObject key) => Items[key] = value;
        public void Add(NSObject key, NSObject value) => Items[key] = value;
        public void Remove(NSObject key) => Items.Remove(key);
        public void Clear() => Items.Clear();
    }

    public class NSAttributedString : NSObject
    {
        protected readonly List<(string Text, UIStringAttributes Attributes)> Runs = new List<(string, UIStringAttributes)>();
        public NSAttributedString() { }
        public NSAttributedString(string text) { Runs.Add((text, null)); }
        public NSAttributedString(string text, UIStringAttributes attributes) { Runs.Add((text, attributes)); }
        public string Value => string.Concat(Runs.Select(r => r.Text));
        public nint Length => Value.Length;
        /// <summary>The runs, each with its attributes (null: the defaults).</summary>
        public IReadOnlyList<(string Text, UIStringAttributes Attributes)> Spans => Runs;
        public CGSize Size => new CGSize(Runs.Sum(r => (double)NSString.Measure(r.Text, r.Attributes?.Font).Width), Runs.Count == 0 ? 0 : Runs.Max(r => (double)NSString.Measure(r.Text, r.Attributes?.Font).Height));
        public override string ToString() => Value;
        public void DrawString(CGPoint point) => UIGraphics.GetCurrentContext()?.Operations.Add(new CGContextOperation("DrawString", new object[] { Value, point }));
        public void DrawString(CGRect rect) => UIGraphics.GetCurrentContext()?.Operations.Add(new CGContextOperation("DrawString", new object[] { Value, rect }));
    }

    public class NSMutableAttributedString : NSAttributedString
    {
        public NSMutableAttributedString() { }
        public NSMutableAttributedString(string text) : base(text) { }
        public void Append(NSAttributedString s) => Runs.AddRange(s.Spans);
    }

    public enum NSRunLoopMode { Default, Common, UITracking }

    public class NSRunLoop : NSObject
    {
        public static NSRunLoop Main { get; } = new NSRunLoop();
        public static NSRunLoop Current => Main;
    }

    public class NSTimer : NSObject
    {
        public static NSTimer CreateScheduledTimer(TimeSpan interval, Action<NSTimer> action) { var t = new NSTimer(); action(t); return t; }
        public void Invalidate() { }
    }
}
