/*
 * Turns pointer input into gesture events for the sink and the host, and keeps motion going after
 * release through a lazily created MotionPredictor. Press, Hover, Release, Drag and Commit each
 * build a GestureEvent around the one shared PointerState. Each hands the event to the sink before
 * Dispatch, which tracks whether a manipulation is underway. Release either ends with a Stop event
 * or records the start point and transform, seeds and starts the predictor, and calls host.t. Drag
 * and Commit then emit events offset from that recorded start.
 */
using System;
using System.Collections.Generic;

internal class GestureRecognizer {
    long startTime;
    internal InputHost host;
    internal EventSink sink;
    GestureDetector detector;
    PointerState pointerState;
    MotionPredictor predictor;
    Matrix startTransform;
    float startX, startY;
    bool inManipulation;

    internal List<int> pointerIds = new List<int>(3);
    internal List<TouchSample> samples = new List<TouchSample>(3);

    internal GestureRecognizer(InputHost a, EventSink b) {
        host = a;
        sink = b;
        detector = new GestureDetector(this);
        pointerState = new PointerState(detector);
        startTime = a.bh;
    }

    internal void Advance(long time) {
        // The elapsed value is measured from host.bh at construction and scaled down by 10000; for
        // example, a difference of 25,000,000 gives 2500.
        long elapsed = (time - startTime) / 10000L;
        if (elapsed < 0) {
            return;
        }
        // A value too large for int triggers a reset instead of an overflowing cast.
        if (elapsed > int.MaxValue) {
            Reset(time);
            return;
        }
        detector.Update((int)elapsed, samples);
    }

    /// <summary>
    /// Clears the pointer ids, ends any tracked gesture and flushes a running predictor with its
    /// final flag set.
    /// </summary>
    internal void Reset(long time) {
        pointerIds.Clear();
        if (detector.Tracking) {
            detector.EndGesture();
        }
        if (predictor != null && predictor.IsRunning) {
            predictor.Update(time, true);
        }
    }

    internal void Press(float x, float y) {
        // A running predictor is finished before the new press is reported.
        if (predictor != null && predictor.IsRunning) {
            predictor.Update(host.bh, true);
        }
        if (sink != null) {
            GestureEvent gesture = new GestureEvent(pointerState, Matrix.Identity, GestureFlags.Start, x, y);
            sink.dp(gesture);
            Dispatch(gesture);
        }
    }

    internal void Hover(float x, float y, Matrix transform) {
        if (sink != null) {
            GestureEvent gesture = new GestureEvent(pointerState, transform, GestureFlags.None, x, y);
            sink.dq(gesture);
            Dispatch(gesture);
        }
    }

    internal void Release(float x, float y, Matrix transform) {
        if (sink == null) {
            return;
        }
        // Motion continues only for an axis that is enabled on the detector and has a non-NaN
        // override. Both overrides start as NaN, so by default a release is a Stop.
        bool noTranslation = !detector.AxisLocked || float.IsNaN(pointerState.OverrideX);
        bool noRotation = !detector.RotationEnabled || float.IsNaN(pointerState.OverrideY);
        GestureEvent gesture = new GestureEvent(pointerState, transform, noTranslation && noRotation ? GestureFlags.Stop : GestureFlags.None, x, y);
        sink.dq(gesture);
        Dispatch(gesture);
        if (noTranslation && noRotation) {
            host.ah(sink);
            return;
        }
        if (sink != null) {
            startX = x;
            startY = y;
            startTransform = transform;
            // The predictor is created on first use and reused afterwards.
            if (predictor == null) {
                predictor = new MotionPredictor(this);
            }
            predictor.Start(host.bh);
            predictor.Deceleration = pointerState.OverrideX;
            predictor.ScrollVelocity = pointerState.OverrideY;
            if (!noTranslation) {
                float vx, vy;
                detector.GetAverageVelocity(out vx, out vy);
                predictor.VelocityX = vx;
                predictor.VelocityY = vy;
            }
            if (!noRotation) {
                predictor.ScrollOffset = detector.GetAverageRotation();
            }
            host.t(this);
        }
    }

    internal void Tick(long time) {
        if (sink != null) {
            predictor.Update(time, false);
            return;
        }
        host.u(this);
    }

    internal void Drag(float dx, float dy, float rotation) {
        if (sink != null) {
            Matrix transform = startTransform;
            // Offsets are added to the recorded start while scale is kept. For example, start
            // offset (10,5) with dx 3 and dy -2 gives (13,3).
            transform = new Matrix(transform.OffsetX + dx, transform.OffsetY + dy, transform.ScaleX, transform.ScaleY, transform.Rotation + rotation);
            GestureEvent gesture = new GestureEvent(pointerState, transform, GestureFlags.Update, startX + dx, startY + dy);
            sink.dq(gesture);
            Dispatch(gesture);
        }
    }

    internal void Commit(float dx, float dy, float rotation) {
        host.u(this);
        if (sink != null) {
            Matrix transform = startTransform;
            transform = new Matrix(transform.OffsetX + dx, transform.OffsetY + dy, transform.ScaleX, transform.ScaleY, transform.Rotation + rotation);
            // Stop|Update makes Dispatch end any manipulation through host.ki.
            GestureEvent gesture = new GestureEvent(pointerState, transform, GestureFlags.Stop | GestureFlags.Update, startX + dx, startY + dy);
            sink.dq(gesture);
            Dispatch(gesture);
            // host.ah runs only when no pointer ids remain.
            if (pointerIds.Count == 0) {
                host.ah(sink);
            }
        }
    }

    /// <summary>
    /// If no manipulation is active, one starts when the event has a delta and host.p accepts it.
    /// Because the sink sees each event first, a delta the sink sets can start one. Once a
    /// manipulation is active, a stop event ends it after host.ki, and any event that host.q
    /// rejects ends it too.
    /// </summary>
    void Dispatch(GestureEvent a) {
        if (inManipulation) {
            if (a.IsStop) {
                host.ki();
                inManipulation = false;
                return;
            }
            if (!host.q(a)) {
                inManipulation = false;
                return;
            }
        } else if (a.HasDelta && host.p(a)) {
            inManipulation = true;
        }
    }

    [Flags]
    internal enum GestureFlags {
        None = 0,
        Start = 1,
        Stop = 2,
        Update = 4,
    }
}
