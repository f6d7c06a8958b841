// The core's font, interfaces and helpers, written from their callers: they stand in no part in their Android form.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.Graphics;

namespace C1.Android.Core
{
    /// <summary>A font read through getters, so that it follows the properties it stands for.</summary>
    public class C1Font
    {
        private readonly Func<double> _getFontSize;
        private readonly Func<Typeface> _getTypeface;

        public C1Font(Func<double> getFontSize, Func<Typeface> getTypeface)
        {
            _getFontSize = getFontSize;
            _getTypeface = getTypeface;
        }

        public event EventHandler Changed;

        /// <summary>The size a text takes when no font gives one (a label's default, in sp).</summary>
        public const double DefaultFontSize = 14;

        /// <summary>The size the getter gives, or the default size when it gives none.</summary>
        public double FontSize => RawFontSize.IsFinite() ? RawFontSize : DefaultFontSize;

        internal double RawFontSize => _getFontSize?.Invoke() ?? double.NaN;
        public Typeface Typeface => _getTypeface?.Invoke();
        public string FontFamily => Typeface?.Family;
        public bool? IsBold => Typeface?.IsBold;
        public bool? IsItalic => Typeface?.IsItalic;

        protected internal virtual void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public static C1Font Create(double? fontSize = null, string fontFamily = null, bool? isBold = null, bool? isItalic = null)
        {
            var style = (isBold == true ? TypefaceStyle.Bold : TypefaceStyle.Normal) | (isItalic == true ? TypefaceStyle.Italic : TypefaceStyle.Normal);
            var typeface = Typeface.Create(fontFamily, style);
            return new C1Font(() => fontSize ?? double.NaN, () => typeface);
        }

        /// <summary>A font read through the getters on every use (the Xamarin.Forms renderers' fonts).</summary>
        public static C1Font Create(Func<double> getFontSize, Func<string> getFontFamily, Func<bool?> getIsBold, Func<bool?> getIsItalic)
        {
            return new C1Font(getFontSize, () => Typeface.Create(getFontFamily(),
                (getIsBold() == true ? TypefaceStyle.Bold : TypefaceStyle.Normal) | (getIsItalic() == true ? TypefaceStyle.Italic : TypefaceStyle.Normal)));
        }

        /// <summary>Each value comes from the first font that gives one (a finite size, a typeface).</summary>
        public static C1Font Cascade(params C1Font[] fonts)
        {
            var font = new C1Font(
                () => fonts.Select(f => f?.RawFontSize ?? double.NaN).Where(s => s.IsFinite()).DefaultIfEmpty(double.NaN).First(),
                () => fonts.Select(f => f?.Typeface).FirstOrDefault(t => t != null));
            foreach (var f in fonts.Where(f => f != null))
                f.Changed += (s, e) => font.OnChanged();
            return font;
        }
    }

    public interface IDependencyObject
    {
    }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, string language);
        object ConvertBack(object value, Type targetType, object parameter, string language);
    }

    internal interface IC1Licensing
    {
        int VerifyLicense(string licenseString, global::Android.Content.Context ctx);
        bool PreviousLicenseCheck();
        int GetDaysRemaining();
        string GetStatusMessage(int msgNumber, int? daysRemaining);
        string GetStatusMessage();
    }

    public interface IRenderEngine
    {
        void SetStroke(object brush);
        void SetStrokeThickness(double thickness);
        void SetStrokePattern(double[] pattern);
        void SetFill(object brush);
        object SetOpacity(object brush, double opacity);
        void SetFont(C1Font font);
        void DrawLine(double x1, double y1, double x2, double y2);
        void DrawLines(double[] xs, double[] ys);
        void DrawRect(double x, double y, double w, double h);
        void DrawPolygon(double[] xs, double[] ys);
        void DrawEllipse(double cx, double cy, double rx, double ry);
        void DrawImage(object source, double x, double y, double w, double h);
        C1Size MeasureString(string s);
        void DrawString(string s, C1Point pos);
        void DrawStringRotated(string s, C1Point pos, C1Point center, double angle);
        void SetClipRect(C1Rect? rect);
        void DrawPieSegment(double cx, double cy, double radius, double angle, double sweep);
        void DrawDonutSegment(double cx, double cy, double radius, double innerRadius, double angle, double sweep, bool reversedAngle);
    }

    /// <summary>Hands out the deferrals of an AsyncEventArgs and waits until each one is completed.</summary>
    public class AsyncEventArgsDeferralsAwaiter
    {
        private readonly List<Task> _deferrals = new List<Task>();

        public AsyncEventArgsDeferral GetDeferral()
        {
            var deferral = new AsyncEventArgsDeferral();
            var completion = new TaskCompletionSource<bool>();
            deferral.Completed += (s, e) => completion.TrySetResult(true);
            lock (_deferrals)
                _deferrals.Add(completion.Task);
            return deferral;
        }

        public Task WaitDeferralsAsync()
        {
            lock (_deferrals)
                return Task.WhenAll(_deferrals.ToArray());
        }
    }

    internal static class ObjectEx
    {
        /// <summary>Reads a dotted property path from an object; a null on the way gives the default.</summary>
        internal static T GetPropertyValue<T>(this object target, string path)
        {
            object value = target;
            foreach (var name in (path ?? string.Empty).Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (value == null)
                    break;
                value = value.GetType().GetRuntimeProperty(name)?.GetValue(value);
            }
            return value is T t ? t : default(T);
        }

        /// <summary>Reads the path (none: the object itself) and converts what it finds to T with the converter.</summary>
        internal static T GetPropertyValue<T>(this object target, string path, IValueConverter converter)
        {
            var value = target.GetPropertyValue<object>(path);
            if (value is T t)
                return t;
            return value == null ? default(T) : (T)converter.Convert(value, typeof(T), null, null);
        }
    }
}

namespace C1.Android.Core
{
    /// <summary>A frame callback of the choreographer that runs a delegate with the frame time.</summary>
    internal class FrameCallback : Java.Lang.Object, global::Android.Views.Choreographer.IFrameCallback
    {
        private readonly Action<long> _doFrame;

        public FrameCallback(Action<long> doFrame)
        {
            _doFrame = doFrame;
        }

        public void DoFrame(long frameTimeNanos)
        {
            _doFrame(frameTimeNanos);
        }
    }
}
