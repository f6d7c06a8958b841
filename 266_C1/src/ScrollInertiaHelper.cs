#nullable enable

using System;

/// <summary>
/// Enables inertia for scrolling and scaling.
/// </summary>
/// <remarks>
/// The helper implements rapid initial motion processing with gradual stop.
/// </remarks>
internal class KineticMotion
{
    private const long TicksPerMillisecond = 10000L;
    private const float eps = 1e-8f;
    private const float eps2 = 1e-15f;
    private const float eps3 = 1e8f;

    private readonly TouchSession session;
    private long t0;
    /// <summary>
    /// Deceleration of the translation. Use float.NaN to disable translation inertia.
    /// </summary>
    public float friction;
    /// <summary>
    /// Horizontal velocity.
    /// </summary>
    public float velocityX;
    /// <summary>
    /// Vertical velocity.
    /// </summary>
    public float velocityY;
    /// <summary>
    /// Deceleration of the scaling. Use float.NaN to disable scaling inertia.
    /// </summary>
    public float scaleVelocity;
    /// <summary>
    /// Initial scaling speed.
    /// </summary>
    public float scaleOffset;
    private DecelerationCurve? axisX;
    private DecelerationCurve? axisY;
    private DecelerationCurve? axisZ;
    private bool _doneInit;
    private bool _stop = true;

    public KineticMotion(TouchSession session)
    {
        this.session = session;
    }

    /// <summary>
    /// Gets whether the motion is in progress.
    /// </summary>
    public bool IsActive => !_stop;

    /// <summary>
    /// Starts inertial processing at the specified tick.
    /// </summary>
    public void Start(long tick)
    {
        t0 = tick;
        axisX = null;
        axisY = null;
        axisZ = null;
        _doneInit = false;
        _stop = false;
    }

    /// <summary>
    /// Processes a frame at the specified tick.
    /// </summary>
    public void Update(long tick, bool ts)
    {
        if (!_doneInit)
        {
            InitC1ScrollProcessing();
            _doneInit = true;
        }
        if (!_stop)
        {
            // Ticks are 100 ns units, so dt is measured in whole milliseconds since Start.
            var dt = (tick - t0) / TicksPerMillisecond;
            // A zero elapsed time is processed only when finalising, so the final position is
            // still applied.
            if (dt > 0 || (dt == 0 && ts))
            {
                // A longer elapsed time is clamped to the int range and forces finalisation.
                if (dt > int.MaxValue)
                {
                    dt = int.MaxValue;
                    ts = true;
                }
                Process((int)dt, ts);
            }
        }
    }

    private void InitC1ScrollProcessing()
    {
        if (!float.IsNaN(friction))
        {
            var vx = velocityX;
            var vy = velocityY;
            var speed = (float)Math.Sqrt(vx * vx + vy * vy);
            if (speed > eps)
            {
                // Friction is split between the axes in proportion to velocity, so the motion
                // slows along a straight line. For example, vx=3, vy=4 and friction 10 give
                // decelerations of 6 and 8.
                axisX = new DecelerationCurve(vx, Math.Abs(friction * vx / speed));
                axisY = new DecelerationCurve(vy, Math.Abs(friction * vy / speed));
            }
        }
        if (!float.IsNaN(scaleVelocity))
        {
            axisZ = new DecelerationCurve(scaleOffset, scaleVelocity);
        }
    }

    private void Process(int t, bool finalize)
    {
        float resX = 0, resY = 0;// new positions by X and Y components

        var isDone = true; // all speeds done

        if (axisX != null)
        {
            resX = axisX.Evaluate(t);
            // axisY is created together with axisX, so it is non-null whenever axisX is.
            resY = axisY!.Evaluate(t);
            isDone &= axisX.isComplete & axisY.isComplete;
        }
        float valZ = 0;
        if (axisZ != null)
        {
            valZ = axisZ.Evaluate(t);
            isDone &= axisZ.isComplete;
        }
        // Reaching the end, or an explicit finalise, applies the final offsets once and stops
        // later updates.
        if (isDone || finalize)
        {
            _stop = true;
            session.ApplyAndRelease(resX, resY, valZ);
            return;
        }
        session.ApplyDelta(resX, resY, valZ);
    }

    private class DecelerationCurve
    {
        public float startVelocity; // initial speed
        public float acceleration; // half of the deceleration, signed against the speed
        public int duration; // number of steps until stop
        public float lastValue; // last computed delta
        public float endValue; // total delta
        public bool isComplete; // motion finished or disabled

        public DecelerationCurve(float speed, float deceleration)
        {
            if (Math.Abs(speed) < eps || deceleration < eps2)
            {
                isComplete = true;
                return; // inertia disabled
            }
            // Steps is the stop time; for example, speed 2 with deceleration 0.5 gives 4.
            var steps = Math.Abs(speed / deceleration);
            // An implausibly long stop time disables inertia.
            if (steps > eps3)
            {
                isComplete = true;
                return;
            }
            startVelocity = speed;
            acceleration = (speed > 0 ? -deceleration : deceleration) * 0.5f;
            duration = (int)steps;
            // The total distance equals the area under the linear speed ramp: speed × steps / 2,
            // which is 4 in the example above.
            endValue = speed * steps * 0.5f;
        }

        public float Evaluate(int t)
        {
            if (isComplete)
                return lastValue;
            float res;
            if (t < duration)
                res = (acceleration * t + startVelocity) * t;
            else
            {
                res = endValue;
                isComplete = true;
            }
            lastValue = res;
            return res;
        }
    }
}

internal struct Sample
{
    public int Frame;
    public float Position;
    public float Velocity;

    public Sample(int frame, float position, float velocity)
    {
        Frame = frame;
        Position = position;
        Velocity = velocity;
    }
}
