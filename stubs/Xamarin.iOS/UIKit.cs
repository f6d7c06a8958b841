// Stand-in for Xamarin.iOS's UIKit: views that keep their tree, frames and properties and lay out when asked;
// drawing goes to a recording CGContext (UIGraphics), gestures are plain objects that code or tests can fire.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreAnimation;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace UIKit
{
    public class UIColor : NSObject
    {
        public UIColor(nfloat red, nfloat green, nfloat blue, nfloat alpha) { R = red; G = green; B = blue; A = alpha; }
        internal nfloat R, G, B, A;
        public static UIColor FromRGBA(nfloat r, nfloat g, nfloat b, nfloat a) => new UIColor(r, g, b, a);
        public static UIColor FromRGBA(int r, int g, int b, int a) => new UIColor(r / 255f, g / 255f, b / 255f, a / 255f);
        public static UIColor FromRGBA(byte r, byte g, byte b, byte a) => new UIColor(r / 255f, g / 255f, b / 255f, a / 255f);
        public static UIColor FromRGB(nfloat r, nfloat g, nfloat b) => new UIColor(r, g, b, 1);
        public static UIColor FromRGB(int r, int g, int b) => new UIColor(r / 255f, g / 255f, b / 255f, 1);
        public static UIColor FromRGB(byte r, byte g, byte b) => new UIColor(r / 255f, g / 255f, b / 255f, 1);
        public static UIColor FromWhiteAlpha(nfloat white, nfloat alpha) => new UIColor(white, white, white, alpha);
        public static UIColor Clear => new UIColor(0, 0, 0, 0);
        public static UIColor Black => new UIColor(0, 0, 0, 1);
        public static UIColor White => new UIColor(1, 1, 1, 1);
        public static UIColor Gray => new UIColor(0.5f, 0.5f, 0.5f, 1);
        public static UIColor LightGray => new UIColor(2 / 3f, 2 / 3f, 2 / 3f, 1);
        public static UIColor DarkGray => new UIColor(1 / 3f, 1 / 3f, 1 / 3f, 1);
        public static UIColor Red => new UIColor(1, 0, 0, 1);
        public static UIColor Green => new UIColor(0, 1, 0, 1);
        public static UIColor Blue => new UIColor(0, 0, 1, 1);
        public static UIColor Yellow => new UIColor(1, 1, 0, 1);
        public static UIColor Orange => new UIColor(1, 0.5f, 0, 1);
        public CGColor CGColor => new CGColor(R, G, B, A);
        public UIColor ColorWithAlpha(nfloat alpha) => new UIColor(R, G, B, alpha);
        public void GetRGBA(out nfloat red, out nfloat green, out nfloat blue, out nfloat alpha) { red = R; green = G; blue = B; alpha = A; }
        public void SetColor() { SetFill(); SetStroke(); }
        public void SetFill() => UIGraphics.GetCurrentContext()?.SetFillColor(CGColor);
        public void SetStroke() => UIGraphics.GetCurrentContext()?.SetStrokeColor(CGColor);
        public override bool Equals(object o) => o is UIColor c && c.R == R && c.G == G && c.B == B && c.A == A;
        public override int GetHashCode() => R.GetHashCode() ^ G.GetHashCode() * 3 ^ B.GetHashCode() * 7 ^ A.GetHashCode() * 11;
        public override string ToString() => "UIColor(" + R + "," + G + "," + B + "," + A + ")";
    }

    [Flags]
    public enum UIFontDescriptorSymbolicTraits : uint { Italic = 1, Bold = 2 }

    public class UIFontDescriptor : NSObject
    {
        public UIFontDescriptor() { }
        /// <summary>Reads the family name and the symbolic traits of the descriptor's attributes.</summary>
        public UIFontDescriptor(NSDictionary attributes)
        {
            Family = attributes[CoreText.CTFontDescriptorAttributeKey.FamilyName]?.ToString();
            if (attributes[CoreText.CTFontDescriptorAttributeKey.Traits] is NSDictionary traits && traits[CoreText.CTFontTraitKey.Symbolic] is NSNumber n)
                Traits = (UIFontDescriptorSymbolicTraits)n.Int32Value;
        }
        public string Family { get; internal set; } internal nfloat Size; internal UIFontDescriptorSymbolicTraits Traits;
        public UIFontDescriptorSymbolicTraits SymbolicTraits => Traits;
        public UIFontDescriptor CreateWithFamily(string family) => new UIFontDescriptor { Family = family, Size = Size, Traits = Traits };
        public UIFontDescriptor CreateWithTraits(UIFontDescriptorSymbolicTraits traits) => new UIFontDescriptor { Family = Family, Size = Size, Traits = traits };
    }

    public class UIFont : NSObject
    {
        public UIFont(string name, nfloat size, UIFontDescriptorSymbolicTraits traits = 0) { Name = name; FamilyName = name; PointSize = size; Traits = traits; }
        internal UIFontDescriptorSymbolicTraits Traits;
        public string Name { get; }
        public string FamilyName { get; }
        public nfloat PointSize { get; }
        public nfloat LineHeight => PointSize * 1.2f;
        public nfloat Ascender => PointSize * 0.8f;
        public nfloat Descender => -PointSize * 0.2f;
        public nfloat CapHeight => PointSize * 0.7f;
        public nfloat Leading => 0;
        public static nfloat LabelFontSize => 17;
        public static nfloat SystemFontSize => 14;
        public static UIFont SystemFontOfSize(nfloat size) => new UIFont(".SFUI-Regular", size);
        public static UIFont BoldSystemFontOfSize(nfloat size) => new UIFont(".SFUI-Regular", size, UIFontDescriptorSymbolicTraits.Bold);
        public static UIFont ItalicSystemFontOfSize(nfloat size) => new UIFont(".SFUI-Regular", size, UIFontDescriptorSymbolicTraits.Italic);
        public static UIFont FromName(string name, nfloat size) => new UIFont(name, size);
        public static UIFont FromDescriptor(UIFontDescriptor descriptor, nfloat size) => new UIFont(descriptor.Family, size == 0 ? descriptor.Size : size, descriptor.Traits);
        public UIFontDescriptor FontDescriptor => new UIFontDescriptor { Family = Name, Size = PointSize, Traits = Traits };
        public UIFont WithSize(nfloat size) => new UIFont(Name, size, Traits);
    }

    public static class UIStringAttributeKey
    {
        public static readonly NSString Font = new NSString("NSFont");
        public static readonly NSString ForegroundColor = new NSString("NSColor");
    }

    public class UIStringAttributes : NSObject
    {
        public UIStringAttributes() { }
        public UIStringAttributes(NSDictionary dictionary)
        {
            Font = dictionary[UIStringAttributeKey.Font] as UIFont;
            ForegroundColor = dictionary[UIStringAttributeKey.ForegroundColor] as UIColor;
        }
        public UIFont Font { get; set; }
        public UIColor ForegroundColor { get; set; }
        public UIColor BackgroundColor { get; set; }
        public NSParagraphStyle ParagraphStyle { get; set; }
    }

    public class NSParagraphStyle : NSObject
    {
        public UITextAlignment Alignment { get; set; }
        public UILineBreakMode LineBreakMode { get; set; }
    }

    public class NSMutableParagraphStyle : NSParagraphStyle { }

    public enum UITextAlignment { Left, Center, Right, Justified, Natural }
    public enum UILineBreakMode { WordWrap, CharacterWrap, Clip, HeadTruncation, TailTruncation, MiddleTruncation }
    public enum UIControlContentHorizontalAlignment { Center, Left, Right, Fill, Leading, Trailing }
    public enum UIControlContentVerticalAlignment { Center, Top, Bottom, Fill }
    [Flags] public enum UIControlState : ulong { Normal = 0, Highlighted = 1, Disabled = 2, Selected = 4, Focused = 8 }
    [Flags] public enum UIControlEvent : ulong { TouchDown = 1, TouchUpInside = 64, ValueChanged = 4096, EditingDidBegin = 65536, EditingChanged = 131072, EditingDidEnd = 262144 }
    public enum UIButtonType { Custom, System, DetailDisclosure, InfoLight, InfoDark, ContactAdd }
    public enum UIViewContentMode { ScaleToFill, ScaleAspectFit, ScaleAspectFill, Redraw, Center, Top, Bottom, Left, Right }
    [Flags] public enum UIViewAutoresizing : ulong { None = 0, FlexibleLeftMargin = 1, FlexibleWidth = 2, FlexibleRightMargin = 4, FlexibleTopMargin = 8, FlexibleHeight = 16, FlexibleBottomMargin = 32, FlexibleDimensions = FlexibleWidth | FlexibleHeight, All = 63 }
    [Flags] public enum UIViewAnimationOptions : ulong { None = 0, AllowUserInteraction = 2, BeginFromCurrentState = 4, CurveEaseInOut = 0, CurveEaseIn = 65536, CurveEaseOut = 131072, CurveLinear = 196608 }
    public enum UIGestureRecognizerState { Possible, Began, Changed, Ended, Cancelled, Failed, Recognized = Ended }
    [Flags] public enum UISwipeGestureRecognizerDirection : ulong { Right = 1, Left = 2, Up = 4, Down = 8 }
    [Flags] public enum UIKeyModifierFlags : long { AlphaShift = 65536, Shift = 131072, Control = 262144, Alternate = 524288, Command = 1048576, NumericPad = 2097152 }
    public enum UIUserInterfaceIdiom { Unspecified = -1, Phone, Pad, TV, CarPlay }
    public enum UIKeyboardType { Default, AsciiCapable, NumbersAndPunctuation, Url, NumberPad, PhonePad, NamePhonePad, EmailAddress, DecimalPad }
    public enum UITextBorderStyle { None, Line, Bezel, RoundedRect }
    public enum UITextFieldViewMode { Never, WhileEditing, UnlessEditing, Always }
    public enum UIReturnKeyType { Default, Go, Google, Join, Next, Route, Search, Send, Yahoo, Done }

    public static class UIContentSizeCategory
    {
        public const string ExtraSmall = "UICTContentSizeCategoryXS", Small = "UICTContentSizeCategoryS", Medium = "UICTContentSizeCategoryM",
            Large = "UICTContentSizeCategoryL", ExtraLarge = "UICTContentSizeCategoryXL", ExtraExtraLarge = "UICTContentSizeCategoryXXL",
            ExtraExtraExtraLarge = "UICTContentSizeCategoryXXXL", AccessibilityMedium = "UICTContentSizeCategoryAccessibilityM",
            AccessibilityLarge = "UICTContentSizeCategoryAccessibilityL", AccessibilityExtraLarge = "UICTContentSizeCategoryAccessibilityXL",
            AccessibilityExtraExtraLarge = "UICTContentSizeCategoryAccessibilityXXL", AccessibilityExtraExtraExtraLarge = "UICTContentSizeCategoryAccessibilityXXXL";
    }

    public struct UIEdgeInsets : IEquatable<UIEdgeInsets>
    {
        public nfloat Top, Left, Bottom, Right;
        public static readonly UIEdgeInsets Zero;
        public UIEdgeInsets(nfloat top, nfloat left, nfloat bottom, nfloat right) { Top = top; Left = left; Bottom = bottom; Right = right; }
        public CGRect InsetRect(CGRect r) => new CGRect(r.X + Left, r.Y + Top, r.Width - Left - Right, r.Height - Top - Bottom);
        public static bool operator ==(UIEdgeInsets a, UIEdgeInsets b) => a.Equals(b);
        public static bool operator !=(UIEdgeInsets a, UIEdgeInsets b) => !a.Equals(b);
        public bool Equals(UIEdgeInsets o) => Top == o.Top && Left == o.Left && Bottom == o.Bottom && Right == o.Right;
        public override bool Equals(object o) => o is UIEdgeInsets i && Equals(i);
        public override int GetHashCode() => Top.GetHashCode() ^ Left.GetHashCode() * 3 ^ Bottom.GetHashCode() * 7 ^ Right.GetHashCode() * 11;
    }

    /// <summary>The graphics context stack: a view's Draw runs with a recording context pushed.</summary>
    public static class UIGraphics
    {
        private static readonly Stack<CGContext> _contexts = new Stack<CGContext>();
        public static CGContext GetCurrentContext() => _contexts.Count == 0 ? null : _contexts.Peek();
        public static void PushContext(CGContext ctx) => _contexts.Push(ctx);
        public static void PopContext() { if (_contexts.Count > 0) _contexts.Pop(); }
        public static void BeginImageContextWithOptions(CGSize size, bool opaque, nfloat scale) => _contexts.Push(new CGContext());
        public static void BeginImageContext(CGSize size) => BeginImageContextWithOptions(size, false, 0);
        public static UIImage GetImageFromCurrentImageContext() => new UIImage { Drawing = GetCurrentContext() };
        public static void EndImageContext() => PopContext();
        public static void RectFill(CGRect r) => GetCurrentContext()?.FillRect(r);
    }

    public class UIImage : NSObject
    {
        public CGSize Size { get; set; }
        public nfloat CurrentScale { get; set; } = 1;
        /// <summary>What was drawn into the image context that made it.</summary>
        public CGContext Drawing { get; set; }
        public static UIImage FromBundle(string name) => new UIImage();
        public static UIImage FromFile(string name) => new UIImage();
        /// <summary>An image from encoded bytes; no data gives null, as UIKit does.</summary>
        public UIImage() { }
        /// <summary>An image decoded from encoded bytes (the bytes are not decoded here).</summary>
        public UIImage(NSData data) { }
        public static UIImage LoadFromData(NSData data) => data == null || data.Length == 0 ? null : new UIImage();
        public void Draw(CGRect rect) => UIGraphics.GetCurrentContext()?.Operations.Add(new CGContextOperation("DrawImage", new object[] { rect }));
        public NSData AsPNG() => new NSData(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' });
        public void Draw(CGPoint point) => UIGraphics.GetCurrentContext()?.Operations.Add(new CGContextOperation("DrawImage", new object[] { point }));
    }

    public class UIDevice : NSObject
    {
        public static UIDevice CurrentDevice { get; } = new UIDevice();
        public UIUserInterfaceIdiom UserInterfaceIdiom { get; set; } = UIUserInterfaceIdiom.Phone;
        public string SystemVersion { get; set; } = "13.0";
        public bool CheckSystemVersion(int major, int minor) => true;
        public static NSString OrientationDidChangeNotification { get; } = new NSString("UIDeviceOrientationDidChangeNotification");
        /// <summary>The device's notifications; nothing rotates here, so observers are kept and never called.</summary>
        public static class Notifications
        {
            public static NSObject ObserveOrientationDidChange(EventHandler<NSNotificationEventArgs> handler) => new NSObject();
        }
    }

    public class UIScreen : NSObject
    {
        public static UIScreen MainScreen { get; } = new UIScreen();
        public nfloat Scale { get; set; } = 2;
        public CGRect Bounds { get; set; } = new CGRect(0, 0, 375, 667);
    }

    public class UIApplication : UIResponder
    {
        public static UIApplication SharedApplication { get; } = new UIApplication();
        public string PreferredContentSizeCategory { get; set; } = UIContentSizeCategory.Large;
        public UIWindow KeyWindow { get; set; }
        public bool IsIgnoringInteractionEvents { get; set; }
        public UIInterfaceOrientation StatusBarOrientation { get; set; } = UIInterfaceOrientation.Portrait;
        public CGRect StatusBarFrame { get; set; } = new CGRect(0, 0, 375, 20);
    }

    public class UIEvent : NSObject { }

    public class UITouch : NSObject
    {
        public UIView View { get; set; }
        public CGPoint Location { get; set; }
        public CGPoint LocationInView(UIView view) => view == null || View == null ? Location : View.ConvertPointToView(Location, view);
        public nint TapCount { get; set; } = 1;
    }

    public class UIResponder : NSObject
    {
        public virtual bool CanBecomeFirstResponder => false;
        public virtual bool IsFirstResponder => _first;
        private bool _first;
        public virtual bool BecomeFirstResponder() { _first = CanBecomeFirstResponder; return _first; }
        public virtual bool ResignFirstResponder() { _first = false; return true; }
        public virtual UIKeyCommand[] KeyCommands => null;
        public virtual void TouchesBegan(NSSet touches, UIEvent evt) { }
        public virtual void TouchesMoved(NSSet touches, UIEvent evt) { }
        public virtual void TouchesEnded(NSSet touches, UIEvent evt) { }
        public virtual void TouchesCancelled(NSSet touches, UIEvent evt) { }
        public virtual UIResponder NextResponder => null;
        public virtual void Cut(NSObject sender) { }
        public virtual void Copy(NSObject sender) { }
        public virtual void Paste(NSObject sender) { }
        public virtual bool CanPerform(ObjCRuntime.Selector action, NSObject withSender) => false;
    }

    public class UIKeyCommand : NSObject
    {
        public static NSString UpArrow { get; } = new NSString("UIKeyInputUpArrow");
        public static NSString DownArrow { get; } = new NSString("UIKeyInputDownArrow");
        public static NSString LeftArrow { get; } = new NSString("UIKeyInputLeftArrow");
        public static NSString RightArrow { get; } = new NSString("UIKeyInputRightArrow");
        public static NSString Escape { get; } = new NSString("UIKeyInputEscape");
        public NSString Input { get; private set; }
        public UIKeyModifierFlags ModifierFlags { get; private set; }
        public Selector Action { get; private set; }
        public NSString DiscoverabilityTitle { get; private set; }
        public static UIKeyCommand Create(NSString input, UIKeyModifierFlags modifierFlags, Selector action) => new UIKeyCommand { Input = input, ModifierFlags = modifierFlags, Action = action };
        public static UIKeyCommand Create(NSString input, UIKeyModifierFlags modifierFlags, Selector action, NSString discoverabilityTitle) => new UIKeyCommand { Input = input, ModifierFlags = modifierFlags, Action = action, DiscoverabilityTitle = discoverabilityTitle };
    }
}
