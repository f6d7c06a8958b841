// A plain stand-in for Android.App, Android.Content, Android.Content.PM, Android.Content.Res, Android.Util and
// Android.Runtime, with Android.Net's Uri and Android.Provider's MediaStore, of the device platform (Mono.Android): a
// context with a light theme and a screen of fixed density (Resources.System.DisplayMetrics, which tests may change),
// and an alert dialog that keeps what it was told.
using System;
using System.Collections.Generic;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android
{
    public static partial class Resource
    {
        public static class Style
        {
            public const int Animation = 16973824;
            public const int AnimationDialog = 16973825;
        }
        public static class Attribute
        {
            public const int ColorForeground = 16842800;
            public const int ColorBackground = 16842801;
            public const int ColorAccent = 16843664;
            public const int TextColorPrimary = 16842806;
            public const int TextColorSecondary = 16842808;
            public const int TextColorTertiary = 16843282;
            public const int TextColorPrimaryInverse = 16842809;
            public const int TextColorPrimaryDisableOnly = 16843210;
            public const int ColorActivatedHighlight = 16843663;
            public const int ColorPressedHighlight = 16843661;
            public const int ColorFocusedHighlight = 16843662;
            public const int TextColor = 16842904;
            public const int TextSize = 16842901;
            public const int TextStyle = 16842903;
            public const int Typeface = 16842902;
            public const int TextAppearanceLarge = 16842816;
            public const int TextAppearanceMedium = 16842817;
            public const int TextAppearanceSmall = 16842818;
        }
    }
}

namespace Android.Util
{
    public interface IAttributeSet { }

    public class DisplayMetrics
    {
        public float Density = 2f;
        public float ScaledDensity = 2f;
        public DisplayMetricsDensity DensityDpi = (DisplayMetricsDensity)320;
        public int WidthPixels = 1080;
        public int HeightPixels = 1920;
        public float Xdpi = 320;
        public float Ydpi = 320;
    }
    public enum DisplayMetricsDensity { Default = 160 }

    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3 }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip: return value * metrics.Density;
                case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
                case ComplexUnitType.Pt: return value * metrics.Xdpi / 72;
                default: return value;
            }
        }
    }
}

namespace Android.Runtime
{
    public static class Extensions
    {
        public static T JavaCast<T>(this object instance) where T : class => instance as T;
    }

    /// <summary>The resource ids of a library are final as generated here: there is nothing to update.</summary>
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android.Content.Res
{
    public class Configuration
    {
        public float FontScale = 1f;
        public Android.Views.LayoutDirection LayoutDirection { get; set; }
    }

    /// <summary>The resources: the screen, and the colours of the theme by resource id.</summary>
    public class Resources
    {
        public static Resources System { get; } = new Resources();
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();
        public Configuration Configuration { get; } = new Configuration();
        public readonly Dictionary<int, Color> Colors = new Dictionary<int, Color>
        {
            { Resource.Attribute.ColorBackground, Color.White },
            { Resource.Attribute.ColorForeground, Color.Black },
            { Resource.Attribute.ColorAccent, new Color(0x3F, 0x51, 0xB5) },
        };
        public Drawable GetDrawable(int id) => Colors.TryGetValue(id, out var c) ? new ColorDrawable(c) : null;
        public Color GetColor(int id) => Colors.TryGetValue(id, out var c) ? c : Color.Black;

        public class Theme
        {
            public TypedArray ObtainStyledAttributes(int[] attrs) => new TypedArray(attrs);
            public TypedArray ObtainStyledAttributes(int resId, int[] attrs) => new TypedArray(attrs);
            public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => new TypedArray(new int[0]);
        }
    }

    /// <summary>The attributes asked of a theme; each one's resource id is the attribute itself.</summary>
    public class TypedArray : Java.Lang.Object
    {
        readonly int[] _attrs;
        public TypedArray(int[] attrs) { _attrs = attrs ?? new int[0]; }
        public int GetResourceId(int index, int defValue) => index < _attrs.Length ? _attrs[index] : defValue;
        public bool HasValue(int index) => false;
        public int GetInt(int index, int defValue) => defValue;
        public int GetInteger(int index, int defValue) => defValue;
        public int GetDimensionPixelSize(int index, int defValue) => defValue;
        public float GetFloat(int index, float defValue) => defValue;
        public bool GetBoolean(int index, bool defValue) => defValue;
        public string GetString(int index) => null;
        public string[] GetTextArray(int index) => null;
        public Color GetColor(int index, int defValue) => new Color(defValue);
        public float GetDimension(int index, float defValue) => defValue;
        public void Recycle() { }
    }
}

namespace Android.Content.PM
{
    public class ApplicationInfo
    {
        public string PackageName = "stand.in.app";
        public int Theme;
    }
    public enum PackageInfoFlags { None = 0 }
    public class PackageManager
    {
        public ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags) => new ApplicationInfo { PackageName = packageName };
        public string GetApplicationLabel(ApplicationInfo info) => info.PackageName;
    }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string WindowService = "window";
        public const string InputMethodService = "input_method";
        public virtual Resources Resources { get; } = new Resources();
        public virtual ApplicationInfo ApplicationInfo { get; } = new ApplicationInfo();
        public virtual PackageManager PackageManager { get; } = new PackageManager();
        public virtual Resources.Theme Theme { get; } = new Resources.Theme();
        public virtual Context ApplicationContext => this;
        public ContentResolver ContentResolver { get; } = new ContentResolver();
        Android.Views.InputMethods.InputMethodManager _inputMethods;
        public virtual object GetSystemService(string name) => name == WindowService ? new Android.Views.WindowManager(this)
            : name == InputMethodService ? (_inputMethods ?? (_inputMethods = new Android.Views.InputMethods.InputMethodManager())) : (object)null;
    }
    public class ContentResolver : Java.Lang.Object { }
    public interface IDialogInterface { }
    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }
}

namespace Android.App
{
    using Android.Content;

    /// <summary>The application: its context is the one that the example or test sets.</summary>
    public class Application : Context
    {
        public static Context Context { get; set; }
    }

    /// <summary>An activity: its content view is attached to the window when it is set, and detached when replaced.</summary>
    public class Activity : Context
    {
        public Android.Views.View ContentView { get; private set; }
        public void SetContentView(Android.Views.View view)
        {
            ContentView?.DispatchDetachedFromWindow();
            ContentView = view;
            view.DispatchAttachedToWindow();
        }
    }

    /// <summary>An alert dialog; Show() keeps the shown dialog in AlertDialog.Shown, whose buttons a test may press.</summary>
    public class AlertDialog
    {
        public static readonly List<AlertDialog> Shown = new List<AlertDialog>();
        public string Title { get; private set; }
        public string Message { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public string NeutralButtonText { get; private set; }
        EventHandler<DialogClickEventArgs> _neutral;

        public void PressNeutralButton() => _neutral?.Invoke(this, new DialogClickEventArgs(-3));

        public class Builder
        {
            readonly AlertDialog _dialog = new AlertDialog();
            public Builder(Context context) { }
            public Builder SetTitle(string title) { _dialog.Title = title; return this; }
            public Builder SetMessage(string message) { _dialog.Message = message; return this; }
            public Builder SetCancelable(bool cancelable) { _dialog.Cancelable = cancelable; return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { _dialog.NeutralButtonText = text; _dialog._neutral = handler; return this; }
            public AlertDialog Show() { lock (Shown) Shown.Add(_dialog); return _dialog; }
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public virtual Drawable Current => this;
        public Rect Bounds { get; } = new Rect();
        public void SetBounds(int left, int top, int right, int bottom) { Bounds.Left = left; Bounds.Top = top; Bounds.Right = right; Bounds.Bottom = bottom; }
        public void InvalidateSelf() { }
        public virtual void Draw(Canvas canvas) { }
        /// <summary>Draws the drawable over a view's bounds.</summary>
        public virtual void Draw(Canvas canvas, int width, int height) { }
    }
    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { Color = color; }
        public Color Color { get; set; }
        public override void Draw(Canvas canvas, int width, int height) => canvas.DrawColor(Color);
    }
    /// <summary>A filled shape with a stroke: keeps its colour, stroke and corner radius.</summary>
    public enum ShapeType { Rectangle = 0, Oval = 1, Line = 2, Ring = 3 }
    public class GradientDrawable : Drawable
    {
        public Color? FillColor { get; private set; }
        public int StrokeWidth { get; private set; }
        public Color? StrokeColor { get; private set; }
        public float CornerRadius { get; set; }
        public void SetColor(Color color) => FillColor = color;
        public void SetColor(int argb) => FillColor = new Color(argb);
        public float[] CornerRadii { get; private set; }
        public void SetCornerRadii(float[] radii) => CornerRadii = radii;
        public void SetStroke(int width, Color color) { StrokeWidth = width; StrokeColor = color; }
        public void SetCornerRadius(float radius) => CornerRadius = radius;
        public ShapeType Shape { get; private set; }
        public void SetShape(ShapeType shape) => Shape = shape;
        public override void Draw(Canvas canvas, int width, int height)
        {
            if (FillColor.HasValue)
                canvas.DrawRect(0, 0, width, height, new Paint { Color = FillColor.Value });
            if (StrokeColor.HasValue && StrokeWidth > 0)
            {
                var paint = new Paint { Color = StrokeColor.Value, StrokeWidth = StrokeWidth };
                paint.SetStyle(Paint.Style.Stroke);
                canvas.DrawRect(0, 0, width, height, paint);
            }
        }
    }
}

namespace Android.Graphics.Drawables
{
    /// <summary>A drawable inset within its bounds: draws the drawable it wraps.</summary>
    public class InsetDrawable : Drawable
    {
        public InsetDrawable(Drawable drawable, int inset) { Drawable = drawable; Inset = inset; }
        public Drawable Drawable { get; }
        public int Inset { get; }
        public override void Draw(Canvas canvas, int width, int height) { Drawable.Draw(canvas, width, height); Drawable.Draw(canvas); }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string _uri;
        Uri(string uri) { _uri = uri; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public override string ToString() => _uri;
    }
}

namespace Android.Provider
{
    public static class MediaStore
    {
        public static class Images
        {
            public static class Media
            {
                /// <summary>The stand-in reads a file: URI's file; it throws, as the device does, where it can't be opened.</summary>
                public static Android.Graphics.Bitmap GetBitmap(Android.Content.ContentResolver cr, Android.Net.Uri url)
                {
                    var bytes = System.IO.File.ReadAllBytes(new System.Uri(url.ToString()).LocalPath);
                    return Android.Graphics.BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
                }
            }
        }
    }
}
