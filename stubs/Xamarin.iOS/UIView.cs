// Stand-in for Xamarin.iOS's UIKit views and gestures: a view keeps its frame, subviews, properties and
// recognisers; LayoutIfNeeded runs LayoutSubviews, Render(ctx) runs Draw over a recording context for the view
// and its subviews; recognisers run their targets when code or a test calls Fire.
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
    public class UIView : UIResponder
    {
        private readonly List<UIView> _subviews = new List<UIView>();
        private readonly List<UIGestureRecognizer> _recognizers = new List<UIGestureRecognizer>();
        private CGRect _frame;
        private bool _needsLayout = true;

        public UIView() { }
        public UIView(CGRect frame) { _frame = frame; }
        public UIView(IntPtr handle) { }
        public UIView(NSCoder coder) { }

        private CALayer _layer;
        public CALayer Layer => _layer ?? (_layer = new CALayer { Owner = this });
        public virtual CGRect Frame
        {
            get => _frame;
            set { var sizeChanged = value.Size != _frame.Size; _frame = value; Layer.Frame = value; if (sizeChanged) SetNeedsLayout(); }
        }
        public virtual CGRect Bounds
        {
            get => new CGRect(BoundsOrigin, _frame.Size);
            set { BoundsOrigin = value.Location; Frame = new CGRect(_frame.Location, value.Size); }
        }
        internal CGPoint BoundsOrigin;
        public CGPoint Center
        {
            get => new CGPoint(_frame.X + _frame.Width / 2, _frame.Y + _frame.Height / 2);
            set => Frame = new CGRect(value.X - _frame.Width / 2, value.Y - _frame.Height / 2, _frame.Width, _frame.Height);
        }
        public CGAffineTransform Transform { get; set; } = CGAffineTransform.MakeIdentity();
        public virtual UIColor BackgroundColor { get; set; }
        public virtual UIColor TintColor { get; set; }
        public virtual bool Hidden { get; set; }
        public virtual nfloat Alpha { get; set; } = 1;
        public virtual bool Opaque { get; set; }
        public virtual bool UserInteractionEnabled { get; set; } = true;
        public virtual bool MultipleTouchEnabled { get; set; }
        public virtual bool ClipsToBounds { get; set; }
        public virtual nfloat ContentScaleFactor { get; set; } = 1;
        public virtual UIViewContentMode ContentMode { get; set; }
        public virtual UIViewAutoresizing AutoresizingMask { get; set; }
        public virtual bool TranslatesAutoresizingMaskIntoConstraints { get; set; } = true;
        public virtual bool AutosizesSubviews { get; set; } = true;
        public virtual nint Tag { get; set; }
        public virtual bool IsAccessibilityElement { get; set; }
        public virtual string AccessibilityLabel { get; set; }
        public virtual string AccessibilityIdentifier { get; set; }
        public virtual UIEdgeInsets LayoutMargins { get; set; }
        public virtual bool ExclusiveTouch { get; set; }
        public UIView Superview { get; private set; }
        public UIView[] Subviews => _subviews.ToArray();
        public UIWindow Window => this as UIWindow ?? Superview?.Window;
        public UIGestureRecognizer[] GestureRecognizers
        {
            get => _recognizers.ToArray();
            set { _recognizers.Clear(); if (value != null) foreach (var r in value) AddGestureRecognizer(r); }
        }
        public override UIResponder NextResponder => Superview;

        /// <summary>How many times the view was asked to redraw.</summary>
        public int DisplayRequests { get; private set; }
        public virtual void SetNeedsDisplay() => DisplayRequests++;
        public virtual void SetNeedsDisplayInRect(CGRect rect) => DisplayRequests++;
        public virtual void SetNeedsLayout() { _needsLayout = true; Superview?.SetNeedsLayout(); }
        public virtual void LayoutIfNeeded()
        {
            if (_needsLayout) { _needsLayout = false; LayoutSubviews(); }
            foreach (var v in _subviews.ToArray()) v.LayoutIfNeeded();
        }
        public virtual void LayoutSubviews() { }
        public virtual void Draw(CGRect rect) { }
        public virtual void DrawRect(CGRect area, UIViewPrintFormatter formatter) { }

        /// <summary>Lays out, then draws the view and its visible subviews into <paramref name="ctx"/>, each moved to its frame.</summary>
        public void Render(CGContext ctx)
        {
            LayoutIfNeeded();
            UIGraphics.PushContext(ctx);
            try { Draw(Bounds); }
            finally { UIGraphics.PopContext(); }
            foreach (var v in _subviews.Where(s => !s.Hidden))
            {
                ctx.SaveState();
                ctx.TranslateCTM(v.Frame.X - BoundsOrigin.X, v.Frame.Y - BoundsOrigin.Y);
                v.Render(ctx);
                ctx.RestoreState();
            }
        }

        public virtual CGSize IntrinsicContentSize => new CGSize(-1, -1);
        public virtual void InvalidateIntrinsicContentSize() { }
        public virtual CGSize SizeThatFits(CGSize size) => Bounds.Size;
        public virtual void SizeToFit() { var s = SizeThatFits(new CGSize(nfloat.MaxValue, nfloat.MaxValue)); Frame = new CGRect(Frame.Location, s); }
        public virtual CGSize SystemLayoutSizeFittingSize(CGSize size) => SizeThatFits(size);

        public virtual void AddSubview(UIView view)
        {
            view.RemoveFromSuperview();
            _subviews.Add(view);
            view.Superview = this;
            Layer.AddSublayer(view.Layer);
            view.MovedToSuperview();
            SetNeedsLayout();
        }
        public void AddSubviews(params UIView[] views) { foreach (var v in views) AddSubview(v); }
        public void Add(UIView view) => AddSubview(view);
        public System.Collections.Generic.IEnumerator<UIView> GetEnumerator() => ((System.Collections.Generic.IEnumerable<UIView>)Subviews).GetEnumerator();
        public virtual void InsertSubview(UIView view, nint index)
        {
            view.RemoveFromSuperview();
            _subviews.Insert((int)Math.Min((long)index, _subviews.Count), view);
            view.Superview = this;
            view.MovedToSuperview();
            SetNeedsLayout();
        }
        public virtual void InsertSubviewBelow(UIView view, UIView sibling) => InsertSubview(view, Math.Max(0, _subviews.IndexOf(sibling)));
        public virtual void InsertSubviewAbove(UIView view, UIView sibling) => InsertSubview(view, _subviews.IndexOf(sibling) + 1);
        public virtual void BringSubviewToFront(UIView view) { if (_subviews.Remove(view)) _subviews.Add(view); }
        public virtual void SendSubviewToBack(UIView view) { if (_subviews.Remove(view)) _subviews.Insert(0, view); }
        public virtual void RemoveFromSuperview()
        {
            if (Superview == null) return;
            Superview._subviews.Remove(this);
            Superview.SetNeedsLayout();
            Superview = null;
            Layer.RemoveFromSuperLayer();
            MovedToSuperview();
        }
        public virtual void MovedToSuperview() { }
        public virtual void MovedToWindow() { }
        public virtual void WillMoveToWindow(UIWindow window) { }
        public virtual bool CanBecomeFocused => false;
        public virtual bool RespondsToSelector(Selector sel) => false;
        public virtual void WillMoveToSuperview(UIView newsuper) { }
        public bool IsDescendantOfView(UIView view) { for (var v = this; v != null; v = v.Superview) if (v == view) return true; return false; }
        public UIView ViewWithTag(nint tag) => (long)Tag == (long)tag ? this : _subviews.Select(s => s.ViewWithTag(tag)).FirstOrDefault(v => v != null);

        public virtual void AddGestureRecognizer(UIGestureRecognizer r) { _recognizers.Add(r); r.View = this; }
        public virtual void RemoveGestureRecognizer(UIGestureRecognizer r) { _recognizers.Remove(r); r.View = null; }
        public virtual bool GestureRecognizerShouldBegin(UIGestureRecognizer r) => true;

        private CGPoint OriginInRoot()
        {
            nfloat x = 0, y = 0;
            for (var v = this; v != null; v = v.Superview)
            {
                x += v.Frame.X; y += v.Frame.Y;
                if (v.Superview != null) { x -= v.Superview.BoundsOrigin.X; y -= v.Superview.BoundsOrigin.Y; }
            }
            return new CGPoint(x, y);
        }
        public CGPoint ConvertPointToView(CGPoint point, UIView to)
        {
            var a = OriginInRoot(); var b = to?.OriginInRoot() ?? CGPoint.Empty;
            return new CGPoint(point.X - BoundsOrigin.X + a.X - b.X + (to?.BoundsOrigin.X ?? 0), point.Y - BoundsOrigin.Y + a.Y - b.Y + (to?.BoundsOrigin.Y ?? 0));
        }
        public CGPoint ConvertPointFromView(CGPoint point, UIView from) => from == null ? ConvertPointToView(point, null) : from.ConvertPointToView(point, this);
        public CGRect ConvertRectToView(CGRect rect, UIView to) => new CGRect(ConvertPointToView(rect.Location, to), rect.Size);
        public CGRect ConvertRectFromView(CGRect rect, UIView from) => new CGRect(ConvertPointFromView(rect.Location, from), rect.Size);
        public virtual bool PointInside(CGPoint point, UIEvent uievent) => Bounds.Contains(point);
        public virtual UIView HitTest(CGPoint point, UIEvent uievent)
        {
            if (Hidden || !UserInteractionEnabled || !PointInside(point, uievent)) return null;
            for (int i = _subviews.Count - 1; i >= 0; i--)
            {
                var s = _subviews[i];
                var hit = s.HitTest(ConvertPointToView(point, s), uievent);
                if (hit != null) return hit;
            }
            return this;
        }
        public virtual bool EndEditing(bool force) { foreach (var v in _subviews) v.EndEditing(force); return ResignFirstResponder(); }

        public static bool AnimationsEnabled { get; set; } = true;
        public static void Animate(double duration, Action animation) => animation();
        public static void Animate(double duration, Action animation, Action completion) { animation(); completion?.Invoke(); }
        public static void Animate(double duration, double delay, UIViewAnimationOptions options, Action animation, Action completion) { animation(); completion?.Invoke(); }
        public static void AnimateNotify(double duration, double delay, UIViewAnimationOptions options, Action animation, Action<bool> completion) { animation(); completion?.Invoke(true); }
        public static Task<bool> AnimateNotifyAsync(double duration, double delay, UIViewAnimationOptions options, Action animation) { animation(); return Task.FromResult(true); }
        public static Task<bool> AnimateNotifyAsync(double duration, Action animation) { animation(); return Task.FromResult(true); }
        public static Task AnimateAsync(double duration, Action animation) { animation(); return Task.CompletedTask; }
        protected override void Dispose(bool disposing) { }
    }

    public class NSCoder : NSObject { }
    public class UIViewPrintFormatter : NSObject { }

    public class UIWindow : UIView
    {
        public UIScreen Screen { get; set; } = UIScreen.MainScreen;
        public UIWindow() { }
        public UIWindow(CGRect frame) : base(frame) { }
        public UIViewController RootViewController { get; set; }
        public void MakeKeyAndVisible() { UIApplication.SharedApplication.KeyWindow = this; }
    }

    public class UIViewController : UIResponder
    {
        private UIView _view;
        public UIView View { get => _view ?? (_view = new UIView()); set => _view = value; }
        public virtual void ViewDidLoad() { }
        public void PresentViewController(UIViewController controller, bool animated, Action completion) { PresentedViewController = controller; completion?.Invoke(); }
        public void DismissViewController(bool animated, Action completion) { PresentedViewController = null; completion?.Invoke(); }
        public UIViewController PresentedViewController { get; private set; }
        public UINavigationController NavigationController { get; set; }
    }

    public enum UIAlertControllerStyle { ActionSheet, Alert }
    public enum UIAlertActionStyle { Default, Cancel, Destructive }

    public class UIAlertAction : NSObject
    {
        public string Title { get; private set; }
        public Action<UIAlertAction> Handler { get; private set; }
        public static UIAlertAction Create(string title, UIAlertActionStyle style, Action<UIAlertAction> handler) => new UIAlertAction { Title = title, Handler = handler };
    }

    /// <summary>An alert: presenting it records it on the presenter; a test presses a button by running its Handler.</summary>
    public class UIAlertController : UIViewController
    {
        public string Title { get; private set; }
        public string Message { get; private set; }
        public System.Collections.Generic.List<UIAlertAction> Actions { get; } = new System.Collections.Generic.List<UIAlertAction>();
        public static UIAlertController Create(string title, string message, UIAlertControllerStyle style) => new UIAlertController { Title = title, Message = message };
        public void AddAction(UIAlertAction action) => Actions.Add(action);
    }

    public class UIControl : UIView
    {
        private readonly List<(UIControlEvent Events, EventHandler Handler)> _handlers = new List<(UIControlEvent, EventHandler)>();
        public UIControl() { }
        public UIControl(CGRect frame) : base(frame) { }
        public virtual bool Enabled { get; set; } = true;
        public virtual bool Selected { get; set; }
        public virtual bool Highlighted { get; set; }
        public virtual UIControlContentHorizontalAlignment HorizontalAlignment { get; set; }
        public virtual UIControlContentVerticalAlignment VerticalAlignment { get; set; }
        public event EventHandler TouchUpInside { add => AddTarget(value, UIControlEvent.TouchUpInside); remove => RemoveTarget(value, UIControlEvent.TouchUpInside); }
        public event EventHandler TouchDown { add => AddTarget(value, UIControlEvent.TouchDown); remove => RemoveTarget(value, UIControlEvent.TouchDown); }
        public event EventHandler ValueChanged { add => AddTarget(value, UIControlEvent.ValueChanged); remove => RemoveTarget(value, UIControlEvent.ValueChanged); }
        public event EventHandler EditingChanged { add => AddTarget(value, UIControlEvent.EditingChanged); remove => RemoveTarget(value, UIControlEvent.EditingChanged); }
        public event EventHandler EditingDidBegin { add => AddTarget(value, UIControlEvent.EditingDidBegin); remove => RemoveTarget(value, UIControlEvent.EditingDidBegin); }
        public event EventHandler EditingDidEnd { add => AddTarget(value, UIControlEvent.EditingDidEnd); remove => RemoveTarget(value, UIControlEvent.EditingDidEnd); }
        public void AddTarget(EventHandler handler, UIControlEvent events) => _handlers.Add((events, handler));
        public void RemoveTarget(EventHandler handler, UIControlEvent events) => _handlers.RemoveAll(h => h.Handler == handler && h.Events == events);
        /// <summary>Runs the handlers registered for <paramref name="events"/> (what a touch or an edit does on a device).</summary>
        public void SendActionForControlEvents(UIControlEvent events) { foreach (var h in _handlers.Where(h => (h.Events & events) != 0).ToArray()) h.Handler(this, EventArgs.Empty); }
    }

    public class UILabel : UIView
    {
        public UILabel() { }
        public UILabel(CGRect frame) : base(frame) { }
        public virtual string Text { get; set; }
        public virtual NSAttributedString AttributedText { get; set; }
        public virtual UIFont Font { get; set; } = UIFont.SystemFontOfSize(17);
        public virtual UIColor TextColor { get; set; } = UIColor.Black;
        public virtual UITextAlignment TextAlignment { get; set; }
        public virtual UILineBreakMode LineBreakMode { get; set; } = UILineBreakMode.TailTruncation;
        public virtual nint Lines { get; set; } = 1;
        public virtual bool AdjustsFontSizeToFitWidth { get; set; }
        public virtual nfloat MinimumScaleFactor { get; set; }
        public override CGSize IntrinsicContentSize => AttributedText?.Size ?? NSString.Measure(Text, Font);
        public override CGSize SizeThatFits(CGSize size) => IntrinsicContentSize;
        public virtual CGRect TextRectForBounds(CGRect bounds, nint numberOfLines) => new CGRect(bounds.Location, IntrinsicContentSize);
        public override void Draw(CGRect rect) => DrawText(rect);
        public virtual void DrawText(CGRect rect) => UIGraphics.GetCurrentContext()?.Operations.Add(new CGContextOperation("DrawText", new object[] { AttributedText?.Value ?? Text, rect }));
    }

    public class UIButton : UIControl
    {
        private readonly Dictionary<UIControlState, string> _titles = new Dictionary<UIControlState, string>();
        private readonly Dictionary<UIControlState, UIColor> _colors = new Dictionary<UIControlState, UIColor>();
        private readonly Dictionary<UIControlState, UIImage> _images = new Dictionary<UIControlState, UIImage>();
        public UIButton() { }
        public UIButton(UIButtonType type) { ButtonType = type; }
        public UIButton(IntPtr handle) { }
        public UIButton(CGRect frame) : base(frame) { }
        public UIButtonType ButtonType { get; }
        public static UIButton FromType(UIButtonType type) => new UIButton(type);
        public UILabel TitleLabel { get; } = new UILabel();
        public UIImageView ImageView { get; } = new UIImageView();
        public virtual UIEdgeInsets ContentEdgeInsets { get; set; }
        public virtual UIEdgeInsets TitleEdgeInsets { get; set; }
        public virtual UIEdgeInsets ImageEdgeInsets { get; set; }
        public void SetTitle(string title, UIControlState state) { _titles[state] = title; if (state == UIControlState.Normal) TitleLabel.Text = title; }
        public string Title(UIControlState state) => _titles.TryGetValue(state, out var t) ? t : null;
        public string CurrentTitle => Title(UIControlState.Normal);
        public void SetTitleColor(UIColor color, UIControlState state) { _colors[state] = color; if (state == UIControlState.Normal) TitleLabel.TextColor = color; }
        public UIColor TitleColor(UIControlState state) => _colors.TryGetValue(state, out var c) ? c : null;
        public void SetImage(UIImage image, UIControlState state) { _images[state] = image; if (state == UIControlState.Normal) ImageView.Image = image; }
        public UIImage ImageForState(UIControlState state) => _images.TryGetValue(state, out var i) ? i : null;
        public override CGSize IntrinsicContentSize => TitleLabel.IntrinsicContentSize;
    }

    public class UIImageView : UIView
    {
        public UIImageView() { }
        public UIImageView(UIImage image) { Image = image; }
        public UIImageView(CGRect frame) : base(frame) { }
        public virtual UIImage Image { get; set; }
        public override CGSize IntrinsicContentSize => Image?.Size ?? CGSize.Empty;
        public override void Draw(CGRect rect) => Image?.Draw(rect);
    }

    public class UITextField : UIControl
    {
        private string _text = "";
        public UITextField() { }
        public UITextField(CGRect frame) : base(frame) { }
        public virtual string Text { get => _text; set { _text = value ?? ""; } }
        public virtual NSAttributedString AttributedText { get; set; }
        public virtual string Placeholder { get; set; }
        public virtual UIFont Font { get; set; } = UIFont.SystemFontOfSize(17);
        public virtual UIColor TextColor { get; set; } = UIColor.Black;
        public virtual UITextAlignment TextAlignment { get; set; }
        public virtual UITextBorderStyle BorderStyle { get; set; }
        public virtual UIKeyboardType KeyboardType { get; set; }
        public virtual UIReturnKeyType ReturnKeyType { get; set; }
        public virtual bool SecureTextEntry { get; set; }
        public virtual UITextFieldViewMode ClearButtonMode { get; set; }
        public virtual UIView LeftView { get; set; }
        public virtual UIView RightView { get; set; }
        public virtual UITextFieldViewMode LeftViewMode { get; set; }
        public virtual UITextFieldViewMode RightViewMode { get; set; }
        public virtual UIView InputView { get; set; }
        public virtual UIView InputAccessoryView { get; set; }
        public virtual bool Editing => IsFirstResponder;
        public UITextField(IntPtr handle) { }
        public virtual CGRect TextRect(CGRect forBounds) => forBounds;
        public virtual void DrawPlaceholder(CGRect rect) { }
        public UITextFieldDelegate Delegate { get; set; }
        /// <summary>The selection as offsets in the text (collapsed at the end by default).</summary>
        public UITextRange SelectedTextRange { get; set; }
        public UITextPosition BeginningOfDocument => new UITextPosition(0);
        public UITextPosition EndOfDocument => new UITextPosition(Text.Length);
        public nint GetOffsetFromPosition(UITextPosition from, UITextPosition toPosition) => toPosition.Offset - from.Offset;
        public UITextPosition GetPosition(UITextPosition from, nint offset) => new UITextPosition((int)Math.Max(0, Math.Min(Text.Length, from.Offset + (long)offset)));
        public UITextRange GetTextRange(UITextPosition from, UITextPosition to) => new UITextRange(from, to);
        public static NSString TextDidBeginEditingNotification { get; } = new NSString("UITextFieldTextDidBeginEditingNotification");
        public void SelectAll(NSObject sender) => SelectedTextRange = new UITextRange(BeginningOfDocument, EndOfDocument);
        public virtual CGRect EditingRect(CGRect forBounds) => forBounds;
        public virtual CGRect PlaceholderRect(CGRect forBounds) => forBounds;
        public override bool CanBecomeFirstResponder => Enabled;
        public Func<UITextField, bool> ShouldReturn { get; set; }
        public Func<UITextField, bool> ShouldBeginEditing { get; set; }
        public Func<UITextField, bool> ShouldEndEditing { get; set; }
        public UITextFieldChange ShouldChangeCharacters { get; set; }
        public event EventHandler Started { add => EditingDidBegin += value; remove => EditingDidBegin -= value; }
        public event EventHandler Ended { add => EditingDidEnd += value; remove => EditingDidEnd -= value; }
        public override CGSize IntrinsicContentSize => NSString.Measure(string.IsNullOrEmpty(Text) ? Placeholder : Text, Font);
        public override CGSize SizeThatFits(CGSize size) => IntrinsicContentSize;
        public override void Draw(CGRect rect) => UIGraphics.GetCurrentContext()?.Operations.Add(new CGContextOperation("DrawText", new object[] { Text, rect }));
    }

    /// <summary>Drawing of plain strings into the current context (recorded).</summary>
    public static class UIStringDrawing
    {
        public static CGSize DrawString(this string s, CGRect rect, UIFont font) { UIGraphics.GetCurrentContext()?.Operations.Add(new CGContextOperation("DrawString", new object[] { s, rect })); return NSString.Measure(s, font); }
        public static CGSize DrawString(this string s, CGPoint point, UIFont font) { UIGraphics.GetCurrentContext()?.Operations.Add(new CGContextOperation("DrawString", new object[] { s, point })); return NSString.Measure(s, font); }
        public static CGSize StringSize(this string s, UIFont font) => NSString.Measure(s, font);
    }

    /// <summary>The general pasteboard, kept in memory.</summary>
    public class UIPasteboard : NSObject
    {
        public static UIPasteboard General { get; } = new UIPasteboard();
        public string String { get; set; }
    }

    public enum UIInterfaceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeRight = 3, LandscapeLeft = 4 }
    public enum UITableViewScrollPosition { None, Top, Middle, Bottom }

    public class UINavigationController : UIViewController
    {
        public UINavigationBar NavigationBar { get; } = new UINavigationBar();
    }

    public class UINavigationBar : UIView { }

    public class UITextView : UIScrollView
    {
        public UITextView() { }
        public UITextView(CGRect frame) : base(frame) { }
        public string Text { get; set; } = "";
        public UIFont Font { get; set; } = UIFont.SystemFontOfSize(17);
        public UIColor TextColor { get; set; } = UIColor.Black;
        public bool Editable { get; set; } = true;
        public static NSString TextDidBeginEditingNotification { get; } = new NSString("UITextViewTextDidBeginEditingNotification");
    }

    public class UITextPosition : NSObject
    {
        public UITextPosition(int offset) { Offset = offset; }
        public int Offset { get; }
    }

    public class UITextRange : NSObject
    {
        public UITextRange(UITextPosition start, UITextPosition end) { Start = start; End = end; }
        public UITextPosition Start { get; }
        public UITextPosition End { get; }
        public bool IsEmpty => Start.Offset == End.Offset;
    }

    public delegate bool UITextFieldChange(UITextField textField, NSRange range, string replacementString);

    public class UITextFieldDelegate : NSObject
    {
        public virtual bool ShouldBeginEditing(UITextField textField) => true;
        public virtual bool ShouldChangeCharacters(UITextField textField, NSRange range, string replacementString) => true;
        public virtual bool ShouldReturn(UITextField textField) => true;
        public virtual void EditingStarted(UITextField textField) { }
        public virtual void EditingEnded(UITextField textField) { }
    }

    public class UIGestureRecognizerDelegate : NSObject
    {
        public virtual bool ShouldReceiveTouch(UIGestureRecognizer recognizer, UITouch touch) => true;
    }

    public class UIKeyboardEventArgs : NSNotificationEventArgs
    {
        public UIKeyboardEventArgs(NSNotification notification) : base(notification) { }
    }

    /// <summary>The on-screen keyboard: nothing shows it here, so observers are kept and never called.</summary>
    public static class UIKeyboard
    {
        public static CGRect FrameBeginFromNotification(NSNotification notification) => CGRect.Empty;
        public static CGRect FrameEndFromNotification(NSNotification notification) => CGRect.Empty;
        public static class Notifications
        {
            public static NSObject ObserveWillShow(EventHandler<UIKeyboardEventArgs> handler) => new NSObject();
            public static NSObject ObserveDidShow(EventHandler<UIKeyboardEventArgs> handler) => new NSObject();
            public static NSObject ObserveWillHide(EventHandler<UIKeyboardEventArgs> handler) => new NSObject();
            public static NSObject ObserveDidHide(EventHandler<UIKeyboardEventArgs> handler) => new NSObject();
        }
    }


    public class UIScrollView : UIView
    {
        public UIScrollView() { }
        public UIScrollView(CGRect frame) : base(frame) { }
        public virtual CGSize ContentSize { get; set; }
        public virtual CGPoint ContentOffset { get => BoundsOrigin; set { BoundsOrigin = value; Scrolled?.Invoke(this, EventArgs.Empty); } }
        public virtual UIEdgeInsets ContentInset { get; set; }
        public virtual bool ScrollEnabled { get; set; } = true;
        public virtual bool Bounces { get; set; } = true;
        public virtual bool ShowsHorizontalScrollIndicator { get; set; } = true;
        public virtual bool ShowsVerticalScrollIndicator { get; set; } = true;
        public virtual bool AlwaysBounceVertical { get; set; }
        public virtual bool AlwaysBounceHorizontal { get; set; }
        public virtual bool PagingEnabled { get; set; }
        public virtual bool DelaysContentTouches { get; set; } = true;
        public virtual nfloat ZoomScale { get; set; } = 1;
        public virtual nfloat MinimumZoomScale { get; set; } = 1;
        public virtual nfloat MaximumZoomScale { get; set; } = 1;
        public virtual UIRefreshControl RefreshControl { get; set; }
        public virtual bool Zooming => false;
        public virtual bool Dragging => false;
        public virtual bool Decelerating => false;
        public event EventHandler Scrolled;
        public virtual void SetContentOffset(CGPoint offset, bool animated) => ContentOffset = offset;
        public virtual void ScrollRectToVisible(CGRect rect, bool animated)
        {
            var o = ContentOffset;
            nfloat x = o.X, y = o.Y;
            if (rect.Right > x + Bounds.Width) x = rect.Right - Bounds.Width;
            if (rect.X < x) x = rect.X;
            if (rect.Bottom > y + Bounds.Height) y = rect.Bottom - Bounds.Height;
            if (rect.Y < y) y = rect.Y;
            ContentOffset = new CGPoint(x, y);
        }
        public virtual void FlashScrollIndicators() { }
    }

    public class UIRefreshControl : UIControl
    {
        public virtual bool Refreshing { get; private set; }
        public virtual NSAttributedString AttributedTitle { get; set; }
        public virtual void BeginRefreshing() { Refreshing = true; }
        public virtual void EndRefreshing() { Refreshing = false; }
    }

    public class UIPickerView : UIView
    {
        private readonly Dictionary<nint, nint> _selected = new Dictionary<nint, nint>();
        public UIPickerView() { }
        public UIPickerView(CGRect frame) : base(frame) { }
        public virtual UIPickerViewModel Model { get; set; }
        public virtual bool ShowSelectionIndicator { get; set; }
        public virtual void Select(nint row, nint component, bool animated) { _selected[component] = row; }
        public virtual nint SelectedRowInComponent(nint component) => _selected.TryGetValue(component, out var r) ? r : 0;
        public virtual void ReloadAllComponents() { }
        public virtual void ReloadComponent(nint component) { }
    }

    public class UIPickerViewModel : NSObject
    {
        public virtual nint GetComponentCount(UIPickerView pickerView) => 1;
        public virtual nint GetRowsInComponent(UIPickerView pickerView, nint component) => 0;
        public virtual string GetTitle(UIPickerView pickerView, nint row, nint component) => null;
        public virtual void Selected(UIPickerView pickerView, nint row, nint component) { }
        public virtual nfloat GetRowHeight(UIPickerView pickerView, nint component) => 44;
        public virtual nfloat GetComponentWidth(UIPickerView pickerView, nint component) => pickerView.Bounds.Width;
    }

    public class UIGestureRecognizer : NSObject
    {
        private readonly List<Action> _targets = new List<Action>();
        public UIGestureRecognizer() { }
        public UIGestureRecognizer(Action action) { if (action != null) _targets.Add(action); }
        public UIGestureRecognizer(NSObject target, Selector action) { }
        public UIGestureRecognizerDelegate Delegate { get; set; }
        public UIView View { get; internal set; }
        public virtual UIGestureRecognizerState State { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public virtual bool CancelsTouchesInView { get; set; } = true;
        public virtual bool DelaysTouchesBegan { get; set; }
        public virtual bool DelaysTouchesEnded { get; set; } = true;
        public Func<UIGestureRecognizer, UIGestureRecognizer, bool> ShouldRecognizeSimultaneously { get; set; }
        public Func<UIGestureRecognizer, bool> ShouldBegin { get; set; }
        public Func<UIGestureRecognizer, UITouch, bool> ShouldReceiveTouch { get; set; }
        public virtual nint NumberOfTouches => Touches.Length;
        /// <summary>The touch points, in the recognising view (set by code or a test before <see cref="Fire"/>).</summary>
        public CGPoint[] Touches { get; set; } = new CGPoint[0];
        public virtual CGPoint LocationInView(UIView view) => Touches.Length == 0 ? CGPoint.Empty : ConvertFromOwn(Touches.Aggregate(CGPoint.Empty, (a, p) => new CGPoint(a.X + p.X / Touches.Length, a.Y + p.Y / Touches.Length)), view);
        public virtual CGPoint LocationOfTouch(nint index, UIView view) => ConvertFromOwn(Touches[(int)index], view);
        protected CGPoint ConvertFromOwn(CGPoint p, UIView view) => View == null || view == null || view == View ? p : View.ConvertPointToView(p, view);
        public void AddTarget(Action action) => _targets.Add(action);
        public void AddTarget(NSObject target, Selector action) { }
        public void RemoveTarget(NSObject target, Selector action) { }
        public void RequireGestureRecognizerToFail(UIGestureRecognizer other) { }
        public virtual void Reset() { }
        public virtual void TouchesBegan(NSSet touches, UIEvent evt) { }
        public virtual void TouchesMoved(NSSet touches, UIEvent evt) { }
        public virtual void TouchesEnded(NSSet touches, UIEvent evt) { }
        public virtual void TouchesCancelled(NSSet touches, UIEvent evt) { }
        /// <summary>Sets the state and runs the targets, as the device does when the gesture is recognised.</summary>
        public void Fire(UIGestureRecognizerState state, params CGPoint[] touches)
        {
            if (touches.Length > 0) Touches = touches;
            State = state;
            foreach (var t in _targets.ToArray()) t();
        }
        protected void AddTargetFor<T>(Action<T> action) where T : UIGestureRecognizer { if (action != null) _targets.Add(() => action((T)this)); }
    }

    public class UITapGestureRecognizer : UIGestureRecognizer
    {
        public UITapGestureRecognizer() { }
        public UITapGestureRecognizer(Action action) : base(action) { }
        public UITapGestureRecognizer(NSObject target, Selector action) : base(target, action) { }
        public UITapGestureRecognizer(Action<UITapGestureRecognizer> action) { AddTargetFor(action); }
        public virtual nuint NumberOfTapsRequired { get; set; } = 1;
        public virtual nuint NumberOfTouchesRequired { get; set; } = 1;
    }

    public class UILongPressGestureRecognizer : UIGestureRecognizer
    {
        public UILongPressGestureRecognizer() { }
        public UILongPressGestureRecognizer(Action action) : base(action) { }
        public UILongPressGestureRecognizer(Action<UILongPressGestureRecognizer> action) { AddTargetFor(action); }
        public virtual double MinimumPressDuration { get; set; } = 0.5;
        public virtual nfloat AllowableMovement { get; set; } = 10;
    }

    public class UISwipeGestureRecognizer : UIGestureRecognizer
    {
        public UISwipeGestureRecognizer() { }
        public UISwipeGestureRecognizer(Action action) : base(action) { }
        public UISwipeGestureRecognizer(Action<UISwipeGestureRecognizer> action) { AddTargetFor(action); }
        public virtual UISwipeGestureRecognizerDirection Direction { get; set; } = UISwipeGestureRecognizerDirection.Right;
        public virtual nuint NumberOfTouchesRequired { get; set; } = 1;
    }

    public class UIPanGestureRecognizer : UIGestureRecognizer
    {
        public UIPanGestureRecognizer() { }
        public UIPanGestureRecognizer(Action action) : base(action) { }
        public UIPanGestureRecognizer(Action<UIPanGestureRecognizer> action) { AddTargetFor(action); }
        public virtual nuint MinimumNumberOfTouches { get; set; } = 1;
        public virtual nuint MaximumNumberOfTouches { get; set; } = new nuint(ulong.MaxValue);
        /// <summary>The movement since the gesture began, in the recognising view.</summary>
        public CGPoint Translation { get; set; }
        public CGPoint Velocity { get; set; }
        public virtual CGPoint TranslationInView(UIView view) => Translation;
        public virtual void SetTranslation(CGPoint translation, UIView view) => Translation = translation;
        public virtual CGPoint VelocityInView(UIView view) => Velocity;
    }

    public class UIPinchGestureRecognizer : UIGestureRecognizer
    {
        public UIPinchGestureRecognizer() { }
        public UIPinchGestureRecognizer(Action action) : base(action) { }
        public UIPinchGestureRecognizer(Action<UIPinchGestureRecognizer> action) { AddTargetFor(action); }
        public virtual nfloat Scale { get; set; } = 1;
        public virtual nfloat Velocity { get; set; }
    }
}
