// Stand-in for Xamarin.iOS's CoreAnimation: layers that keep their properties and sublayers, and a display link
// that calls back once when added to the run loop (no display here).
using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;

namespace CoreAnimation
{
    public class CALayer : NSObject
    {
        private readonly List<CALayer> _sublayers = new List<CALayer>();
        public CALayer[] Sublayers => _sublayers.Count == 0 ? null : _sublayers.ToArray();
        public CALayer SuperLayer { get; private set; }
        public CGRect Frame { get; set; }
        public CGRect Bounds { get; set; }
        public CGPoint Position { get; set; }
        public CALayer Mask { get; set; }
        public CGColor BackgroundColor { get; set; }
        public CGColor BorderColor { get; set; }
        public nfloat BorderWidth { get; set; }
        public nfloat CornerRadius { get; set; }
        public bool MasksToBounds { get; set; }
        public float Opacity { get; set; } = 1;
        public bool Hidden { get; set; }
        public nfloat ContentsScale { get; set; } = 1;
        public CGColor ShadowColor { get; set; }
        public CGSize ShadowOffset { get; set; }
        public float ShadowOpacity { get; set; }
        public nfloat ShadowRadius { get; set; }
        public void AddSublayer(CALayer layer) { layer.RemoveFromSuperLayer(); _sublayers.Add(layer); layer.SuperLayer = this; }
        public void InsertSublayer(CALayer layer, int index) { layer.RemoveFromSuperLayer(); _sublayers.Insert(index, layer); layer.SuperLayer = this; }
        public void RemoveFromSuperLayer() { SuperLayer?._sublayers.Remove(this); SuperLayer = null; }
        public void SetNeedsDisplay() { }
        /// <summary>Draws the layer's views (a view renders its own layer here) into the context.</summary>
        public void RenderInContext(CGContext ctx) => Owner?.Render(ctx);
        internal UIKit.UIView Owner;
        public void RemoveAllAnimations() { }
    }

    public class CAShapeLayer : CALayer
    {
        public CGPath Path { get; set; }
        public CGColor FillColor { get; set; }
        public CGColor StrokeColor { get; set; }
        public nfloat LineWidth { get; set; }
    }

    /// <summary>Calls its action each frame (60 a second, on a timer thread here) from AddToRunLoop until Invalidate.</summary>
    public class CADisplayLink : NSObject
    {
        private Action _action;
        private System.Threading.Timer _timer;
        private int _busy;
        public static CADisplayLink Create(Action action) => new CADisplayLink { _action = action };
        public void AddToRunLoop(NSRunLoop runloop, NSRunLoopMode mode) => _timer = _timer ?? new System.Threading.Timer(_ => Tick(), null, 16, 16);
        public void AddToRunLoop(NSRunLoop runloop, NSString mode) => AddToRunLoop(runloop, NSRunLoopMode.Default);
        private void Tick()
        {
            if (Paused || System.Threading.Interlocked.Exchange(ref _busy, 1) == 1) return;
            try { _action?.Invoke(); } catch { } finally { _busy = 0; }
        }
        public void RemoveFromRunLoop(NSRunLoop runloop, NSRunLoopMode mode) => Invalidate();
        public void RemoveFromRunLoop(NSRunLoop runloop, NSString mode) => Invalidate();
        public void Invalidate() { _action = null; _timer?.Dispose(); _timer = null; }
        public bool Paused { get; set; }
    }
}
