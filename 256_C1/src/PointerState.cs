/// <summary>
/// Passes lock bits, the dragging flag and the second point straight through to the shared
/// GestureDetector, so reads and writes act on the detector itself. CurrentPhase casts the integer
/// lock bits to and from PhaseKind. OverrideX and OverrideY are stored here and start as NaN, which
/// GestureRecognizer.Release treats as not continuing motion after release.
/// </summary>
internal class PointerState {
    GestureDetector detector;
    float overrideX = float.NaN;
    float overrideY = float.NaN;
    internal PointerState(GestureDetector a) {
        detector = a;
    }
    public PhaseKind CurrentPhase {
        get {
            return (PhaseKind)detector.GetLockBits();
        }
        set {
            detector.SetLockBits((int)value);
        }
    }
    public bool IsFixed {
        get {
            return detector.Dragging;
        }
        set {
            detector.Dragging = value;
        }
    }
    public float OffsetX {
        get {
            return detector.secondX;
        }
        set {
            detector.secondX = value;
        }
    }
    public float OffsetY {
        get {
            return detector.secondY;
        }
        set {
            detector.secondY = value;
        }
    }
    public float OverrideX {
        get {
            return overrideX;
        }
        set {
            overrideX = value;
        }
    }
    public float OverrideY {
        get {
            return overrideY;
        }
        set {
            overrideY = value;
        }
    }
}
