using System;

/// <summary>
/// Replays coasting after release. Each tick reports the total displacement since Start through
/// Drag, then gives one Commit when every curve has settled or the run is forced.
/// </summary>
internal class MotionPredictor
{
    private GestureRecognizer _timerInfo;
    private long _startTime;

    public float ScrollOffset;

    public float VelocityX;

    public float VelocityY;

    public float Deceleration;

    public float ScrollVelocity;

    private PredictionCurve _decelerationDataX;
    private PredictionCurve _decelerationDataY;
    private PredictionCurve _decelerationDataAngle;
    private bool _initialized = false;
    private bool _endInertiaAfterTick = true;

    public MotionPredictor(GestureRecognizer timerInfo)
    {
        _timerInfo = timerInfo;
    }

    public bool IsRunning { get { return !_endInertiaAfterTick; } }

    /// <summary>
    /// Curves are built on the first Update, so velocities and Deceleration set after Start still
    /// apply.
    /// </summary>
    public void Start(long startTime)
    {
        _startTime = startTime;
        _decelerationDataX = null;
        _decelerationDataY = null;
        _decelerationDataAngle = null;
        _initialized = false;
        _endInertiaAfterTick = false;
    }

    public void Update(long currentTime, bool force)
    {
        if (!_initialized)
        {
            InitializeDecelerationData();
            _initialized = true;
        }

        if (!_endInertiaAfterTick)
        {
            // Elapsed time is divided by 10000; with 100 ns ticks one unit is one millisecond.
            // Negative elapsed time is ignored, and zero runs only when forced.
            var tick = (currentTime - _startTime) / 10000;
            if (tick > 0 || (tick == 0 && force))
            {
                // Beyond int range the run is clamped and committed at once.
                if (tick > int.MaxValue)
                {
                    tick = int.MaxValue;
                    force = true;
                }
                InertiaTick((int)tick, force);
            }
        }
    }

    private void InitializeDecelerationData()
    {
        if (!float.IsNaN(Deceleration))
        {
            var vx = VelocityX;
            var vy = VelocityY;
            // Deceleration is split along the velocity direction so both axes stop on the same
            // frame. For example, vx=3, vy=4, D=0.5 give 0.3 and 0.4, and both settle after 10
            // units.
            var v = (float)Math.Sqrt(vx * vx + vy * vy);
            if (v > 1e-08f)
            {
                _decelerationDataX = new PredictionCurve(vx, Math.Abs(Deceleration * vx / v));
                _decelerationDataY = new PredictionCurve(vy, Math.Abs(Deceleration * vy / v));
            }
        }
        if (!float.IsNaN(ScrollVelocity))
        {
            // A ScrollVelocity of zero or below makes this curve settle at once at 0.
            _decelerationDataAngle = new PredictionCurve(ScrollOffset, ScrollVelocity);
        }
    }

    private void InertiaTick(int tick, bool force)
    {
        float dx = 0;
        float dy = 0;
        // With no curves at all, the first tick commits zeros.
        bool expired = true;

        if (_decelerationDataX != null)
        {
            dx = _decelerationDataX.Evaluate(tick);
            dy = _decelerationDataY.Evaluate(tick);
            expired &= _decelerationDataX.IsSettled && _decelerationDataY.IsSettled;
        }

        float angle = 0;
        if (_decelerationDataAngle != null)
        {
            angle = _decelerationDataAngle.Evaluate(tick);
            expired &= _decelerationDataAngle.IsSettled;
        }

        if (expired || force)
        {
            _endInertiaAfterTick = true;
            _timerInfo.Commit(dx, dy, angle);
        }
        else
        {
            _timerInfo.Drag(dx, dy, angle);
        }
    }

    private class PredictionCurve
    {
        public float InitialPosition;
        public float Slope;
        public int SettleFrame;
        public float Endpoint;
        public float LastValue;
        public bool IsSettled;

        /// <summary>
        /// Position is v0*t - a*t*t/2 until t = |v0/a|, then the fixed endpoint v0*d/2. Example:
        /// v0=2, a=0.5 give d=4, value 3 at tick 2, and 4 from tick 4 on. Near-zero v0, a below
        /// 1e-15, or d over 1e8 settle at once at 0.
        /// </summary>
        public PredictionCurve(float v0, float a)
        {
            if (Math.Abs(v0) < 1e-08f || a < 1e-15f)
            {
                IsSettled = true;
                return;
            }
            var d = Math.Abs(v0 / a);
            if (d > 100000000f) // too long deceleration period
            {
                IsSettled = true;
                return;
            }
            InitialPosition = v0;
            Slope = (v0 > 0 ? -a : a) * 0.5f;
            SettleFrame = (int)d;
            Endpoint = v0 * d * 0.5f;
        }

        public float Evaluate(int tick)
        {
            if (IsSettled)
            {
                return LastValue;
            }

            float value;
            if (tick < SettleFrame)
            {
                value = (Slope * tick + InitialPosition) * tick;
            }
            else
            {
                value = Endpoint;
                IsSettled = true;
            }

            LastValue = value;
            return value;
        }
    }
}
