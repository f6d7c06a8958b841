// Written from their callers (GestureRecognizer, GestureDetector, PointerState of this part):
// the types of the newer tile control's gesture layer that stand in no part.
using System;

/// <summary>
/// The window that feeds a GestureRecognizer: it gives the time of the last input (ticks), is told when the
/// recognizer's inertia timer must run (t) or stop (u), when a sink is handed back (ah), and whether it
/// accepts a manipulation that starts (p) or goes on (q); ki ends an accepted one.
/// </summary>
internal abstract class InputHost {
    internal abstract long bh { get; }
    /// <summary>The movement (pixels) past which the detector locks a gesture to one axis.</summary>
    internal abstract float ba { get; }
    /// <summary>The distance from the centre under which a contact takes no part in rotation and scale.</summary>
    internal abstract float bd { get; }
    internal abstract void ah(EventSink sink);
    internal abstract void t(GestureRecognizer recognizer);
    internal abstract void u(GestureRecognizer recognizer);
    internal abstract void ki();
    internal abstract bool p(GestureEvent gesture);
    internal abstract bool q(GestureEvent gesture);
}

/// <summary>The listener that gets a recognizer's gestures: dp at a press, dq for each later event.</summary>
internal abstract class EventSink {
    internal abstract void dp(GestureEvent gesture);
    internal abstract void dq(GestureEvent gesture);
}

/// <summary>The detector's lock bits (GestureDetector's TRACKX, TRACKY, SCALE and ROTATE).</summary>
[Flags]
internal enum PhaseKind {
    None = 0,
    TrackX = 1,
    TrackY = 2,
    Scale = 4,
    Rotate = 8,
}

