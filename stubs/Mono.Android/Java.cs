// A plain stand-in for the Java.* types of the device platform (Mono.Android) that the Xamarin.Android parts call.
using System;

namespace Java.Lang
{
    public class Exception : System.Exception
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public partial class Object : IDisposable
    {
        public IntPtr Handle => IntPtr.Zero;
        public void Dispose() { Dispose(true); }
        protected virtual void Dispose(bool disposing) { }
    }
    public static class Math
    {
        public static float Max(float a, float b) => System.Math.Max(a, b);
        public static float Min(float a, float b) => System.Math.Min(a, b);
        public static double Max(double a, double b) => System.Math.Max(a, b);
        public static double Min(double a, double b) => System.Math.Min(a, b);
        public static int Max(int a, int b) => System.Math.Max(a, b);
        public static int Min(int a, int b) => System.Math.Min(a, b);
        public static long Round(double a) => (long)System.Math.Floor(a + 0.5);
        public static int Round(float a) => (int)System.Math.Floor(a + 0.5f);
    }
    public interface IRunnable { void Run(); }
    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
    public interface ICharSequence { }
}

namespace Java.Lang
{
    public abstract class Number : Object
    {
        public abstract long LongValue();
        public abstract double DoubleValue();
    }
}

namespace Java.Util
{
    public class Date : Java.Lang.Object
    {
        public Date() : this(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()) { }
        public Date(long time) { Time = time; }
        public long Time { get; set; }
        public override string ToString() => Time.ToString();
    }
}

namespace Android.OS
{
    /// <summary>A thread's message loop: here only the main one, that of the thread that first asks for it.</summary>
    public sealed class Looper
    {
        readonly int _threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
        public static Looper MainLooper { get; } = new Looper();
        public static Looper MyLooper() => System.Threading.Thread.CurrentThread.ManagedThreadId == MainLooper._threadId ? MainLooper : null;
    }
}

namespace Java.Net
{
    /// <summary>A URL; its stream is opened through .NET's web request (http, https, file).</summary>
    public class URL : Java.Lang.Object
    {
        readonly string _spec;
        public URL(string spec) { _spec = spec; }
        public System.IO.Stream OpenStream() => System.Net.WebRequest.Create(_spec).GetResponse().GetResponseStream();
    }
}
