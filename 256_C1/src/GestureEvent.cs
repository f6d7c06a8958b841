internal class GestureEvent {
    PointerState state;
    Matrix transform;
    GestureRecognizer.GestureFlags flags;
    float x;
    float y;
    float deltaX;
    float deltaY;
    bool hasDelta;
    /// <summary>
    /// Deltas start at zero and HasDelta stays false until a delta setter stores a nonzero value.
    /// </summary>
    internal GestureEvent(PointerState a, Matrix b, GestureRecognizer.GestureFlags c, float d, float e) {
        state = a;
        transform = b;
        flags = c;
        x = d;
        y = e;
    }

    public PointerState State {
        get {
            return state;
        }
    }
    public Matrix Transform {
        get {
            return transform;
        }
    }
    public float X {
        get {
            return x;
        }
    }
    public float Y {
        get {
            return y;
        }
    }
    /// <summary>
    /// Flags can be combined: Commit passes Stop|Update, so IsStop and IsMove are both true for
    /// that event.
    /// </summary>
    public bool IsStart {
        get {
            return (flags & GestureRecognizer.GestureFlags.Start) != 0;
        }
    }
    public bool IsMove {
        get {
            return (flags & GestureRecognizer.GestureFlags.Update) != 0;
        }
    }
    public bool IsStop {
        get {
            return (flags & GestureRecognizer.GestureFlags.Stop) != 0;
        }
    }
    public bool HasDelta {
        get {
            return hasDelta;
        }
    }
    public float DeltaX {
        get {
            return deltaX;
        }
        // Writes are ignored on a stop event. Once a nonzero delta sets hasDelta, it stays true
        // even if a delta is later set back to zero. HasDelta is what lets Dispatch start a
        // manipulation.
        set {
            if (!IsStop) {
                deltaX = value;
                if (value != 0) {
                    hasDelta = true;
                }
            }
        }
    }
    public float DeltaY {
        get {
            return deltaY;
        }
        set {
            if (!IsStop) {
                deltaY = value;
                if (value != 0) {
                    hasDelta = true;
                }
            }
        }
    }
}
