using System;
using System.Collections.Generic;
using System.Linq;

internal struct TouchSample
{
    public int Id;

    public float X;

    public float Y;

    public TouchSample(int id, float x, float y)
    {
        Id = id;
        X = x;
        Y = y;
    }
}

/// <summary>
/// Turns successive touch sets into pan, scale and rotation for GestureRecognizer: Press when a
/// gesture starts, Hover after each update, Release when the last contact lifts.
/// </summary>
internal class GestureDetector
{
    #region fields
    /// <summary>
    /// Samples more than this many ticks older than the newest are dropped. GestureHistorySize caps
    /// their number.
    /// </summary>
    private const int HistorySize = 200; // max age of a history sample
    private const int GestureHistorySize = 24;

    private GestureRecognizer _timerInfo;
    private List<TrackedPoint> _contacts;
    private Queue<MotionSample> _history;
    private int _lastTick;
    private int _lastSampleTick;
    private int _stationaryTouchCount;
    private float _centreSpeedX;
    private float _centreSpeedY;
    private float _lastCentreX;
    private float _lastCentreY;
    private float _offsetX;
    private float _offsetY;
    private float _scale;
    private float _expansion;
    private float _rotation;

    private const int TRACKX = 1;
    private const int TRACKY = 2;
    private const int SCALE = 4;
    private const int ROTATE = 8;
    /// <summary>
    /// The low four bits are the lock bits exposed through Get/SetLockBits; higher bits are
    /// internal state.
    /// </summary>
    private const int LOCKMASK = 15;
    private const int DRAGGING = 16;
    private const int AXISDECIDED = 32;
    private const int TRACKING = 256;
    private const int HASPIVOT = 512;
    private const int ROTATEAROUNDPIVOT = 1024;
    private int _gFlag;

    internal int GetLockBits()
    {
        return _gFlag & LOCKMASK;
    }

    /// <summary>
    /// value is ORed in as given, so it must only use bits inside LOCKMASK.
    /// </summary>
    internal void SetLockBits(int value)
    {
        _gFlag = (_gFlag & ~LOCKMASK) | value;
    }

    private bool TrackX
    {
        get { return GetFlag(TRACKX); }
        set { SetFlag(TRACKX, value); }
    }

    private bool TrackY
    {
        get { return GetFlag(TRACKY); }
        set { SetFlag(TRACKY, value); }
    }

    internal bool AxisLocked
    {
        // True while either axis is tracked; Begin sets both when dragging.
        get { return (_gFlag & (TRACKX | TRACKY)) != 0; }
    }

    private bool Scale
    {
        get { return GetFlag(SCALE); }
        set { SetFlag(SCALE, value); }
    }

    internal bool RotationEnabled
    {
        get { return GetFlag(ROTATE); }
        set { SetFlag(ROTATE, value); }
    }

    internal bool Dragging
    {
        get { return GetFlag(DRAGGING); }
        set { SetFlag(DRAGGING, value); }
    }

    private bool AxisDecided
    {
        get { return GetFlag(AXISDECIDED); }
        set { SetFlag(AXISDECIDED, value); }
    }

    internal bool Tracking
    {
        get { return GetFlag(TRACKING); }
        set { SetFlag(TRACKING, value); }
    }

    private bool HasPivot
    {
        get { return GetFlag(HASPIVOT); }
        set { SetFlag(HASPIVOT, value); }
    }

    private bool RotateAroundPivot
    {
        get { return GetFlag(ROTATEAROUNDPIVOT); }
        set { SetFlag(ROTATEAROUNDPIVOT, value); }
    }

    private bool GetFlag(int value)
    {
        // Requires every bit of value, not just one.
        return (_gFlag & value) == value;
    }

    private void SetFlag(int value, bool flag)
    {
        if (flag)
        {
            if ((_gFlag & value) != value)
            {
                _gFlag |= value;
            }
        }
        else
        {
            if ((_gFlag & value) != 0)
            {
                _gFlag &= ~value;
            }
        }
    }

    /// <summary>
    /// NaN means no pivot; both must be numbers for pivot rotation.
    /// </summary>
    internal float secondX = float.NaN;
    internal float secondY = float.NaN;

    #endregion fields

    public GestureDetector(GestureRecognizer timerInfo)
    {
        _timerInfo = timerInfo;
        _contacts = new List<TrackedPoint>();
        _history = new Queue<MotionSample>(GestureHistorySize);
    }

    public void Update(int tick, IEnumerable<TouchSample> points)
    {
        // While a gesture is active, samples older than the last tick are dropped.
        if (Tracking && tick < _lastTick)
        {
            return;
        }

        List<TrackedPoint> begin, end;
        int activeCount, movedCount;
        DiffPoints(points, out begin, out end, out activeCount, out movedCount);

        if (movedCount == 0 && begin == null && end == null)
        {
            if (Tracking)
            {
                // A repeated zero sample keeps time advancing, so the average velocity decays
                // while fingers rest.
                if (activeCount > 0 && _history.Count > 0)
                {
                    AddHistory(new MotionSample(tick), repeatCurrent: true);
                    UpdateSpeedData();
                }
            }
            return;
        }

        // tracking == false when touch finished
        if (!Tracking)
        {
            // Before tracking starts, only new contacts matter; lifts of untracked ids are
            // ignored.
            if (begin != null)
            {
                SetContacts(begin, end);
                Begin(tick);
            }
            return;
        }

        if (!RotationEnabled)
        {
            HasPivot = false;
            RotateAroundPivot = false;
        }
        else
        {
            HasPivot = !float.IsNaN(secondX) && !float.IsNaN(secondY);
            RotateAroundPivot = HasPivot && !AxisLocked;
        }

        // Movement is applied against the old contact set first, then contacts are added or
        // removed and the references rebased. This keeps the centre jump from a contact change out
        // of the motion.
        if (movedCount > 0)
        {
            Update(tick);
        }

        if (begin != null || end != null)
        {
            SetContacts(begin, end);
            if (_contacts.Count == 0)
            {
                // Last contact lifted: release and stop tracking.
                EndGesture();
                return;
            }

            _lastTick = tick;
            Update();
        }

        UpdateSpeedData();
    }

    #region flick
    public void EndGesture()
    {
        // At this point _centreSpeedX/Y hold the last centre position.
        _timerInfo.Release(_centreSpeedX, _centreSpeedY, new Matrix(_offsetX, _offsetY, _scale, _expansion, _rotation));
        Tracking = false;
        _contacts.Clear();
    }

    private void UpdateSpeedData()
    {
        _timerInfo.Hover(_centreSpeedX, _centreSpeedY, new Matrix(_offsetX, _offsetY, _scale, _expansion, _rotation));
    }
    #endregion flick

    /// <summary>
    /// Weighted mean of per-tick speeds where the k-th interval weighs k, so newer movement counts
    /// more. The weights sum to n(n-1)/2: 3 samples give weights 1 and 2, so s = 1/3. Consecutive
    /// queued samples never share a tick, so the divisor is never zero.
    /// </summary>
    internal void GetAverageVelocity(out float speedX, out float speedY)
    {
        speedX = 0;
        speedY = 0;
        if (_history.Count > 1)
        {
            int count = 0;
            int lastTick = 0;
            foreach (var data in _history)
            {
                if (count > 0)
                {
                    var si = (float)count / (float)(data.Time - lastTick);
                    speedX += data.DeltaX * si;
                    speedY += data.DeltaY * si;
                }
                lastTick = data.Time;
                count++;
            }

            var s = 2f / (count * (count - 1));
            speedX = speedX * s;
            speedY = speedY * s;
        }
    }

    /// <summary>
    /// Same weighting as GetAverageVelocity, after each angle is unwrapped to within π of the
    /// oldest sample.
    /// </summary>
    internal float GetAverageRotation()
    {
        if (_history.Count > 1)
        {
            var speedA0 = _history.Peek().DeltaAngle;
            int count = 0;
            int lastTick = 0;
            float sum = 0;
            foreach (var data in _history)
            {
                if (count > 0)
                {
                    sum += GetSpeedA(data.DeltaAngle, speedA0) * count / (data.Time - lastTick);
                }
                lastTick = data.Time;
                count++;
            }

            return sum * 2 / (count * (count - 1));
        }
        return 0;
    }

    /// <summary>
    /// Picks whichever of speedA, speedA+2π or speedA-2π is nearest speedA0.
    /// </summary>
    private static float GetSpeedA(float speedA, float speedA0)
    {
        var speed1 = speedA + 6.2831855f;
        var speed2 = speedA - 6.2831855f;
        var absDelta = Math.Abs(speedA0 - speedA);
        if (Math.Abs(speedA0 - speed1) < absDelta)
        {
            speedA = speed1;
        }
        else if (Math.Abs(speedA0 - speed2) < absDelta)
        {
            speedA = speed2;
        }
        return speedA;
    }

    /// <summary>
    /// begin gets ids not yet tracked, end gets tracked contacts absent from points (null when
    /// none), and movedCount counts contacts whose position changed. Moved contacts are updated in
    /// place.
    /// </summary>
    private void DiffPoints(IEnumerable<TouchSample> points, out List<TrackedPoint> begin, out List<TrackedPoint> end, out int activeCount, out int movedCount)
    {
        end = null;
        movedCount = 0;
        activeCount = 0;
        begin = null;

        // A copy, so removing matched ids leaves _contacts intact.
        var currentContacts = _contacts.Count > 0 ? new List<TrackedPoint>(_contacts) : null;

        // remove changed contacts from current contacts, the rest is finished
        foreach (var point in points)
        {
            var id = point.Id;
            if (currentContacts != null)
            {
                for (int i = currentContacts.Count - 1; i >= 0; i--)
                {
                    if (currentContacts[i].Id == id)
                    {
                        currentContacts.RemoveAt(i);
                        break;
                    }
                }
            }

            activeCount++;
            bool matched = false;
            foreach (var contact in _contacts)
            {
                if (contact.Id == id)
                {
                    if (contact.Sample.X != point.X || contact.Sample.Y != point.Y)
                    {
                        contact.Sample = point;
                        movedCount++;
                    }
                    matched = true;
                    break;
                }
            }

            if (!matched)
            {
                var item = new TrackedPoint(id);
                item.Sample = point;
                if (begin == null)
                {
                    begin = new List<TrackedPoint>(10);
                }
                begin.Add(item);
            }
        }

        if (currentContacts != null && currentContacts.Count == 0)
        {
            currentContacts = null;
        }

        end = currentContacts;
    }

    /// <summary>
    /// Removals happen before additions; surviving contacts keep their order.
    /// </summary>
    private void SetContacts(List<TrackedPoint> begin, List<TrackedPoint> end)
    {
        var contacts = _contacts;

        if (end != null)
        {
            for (int i = contacts.Count - 1; i >= 0; i--)
            {
                var id = contacts[i].Id;
                bool matched = false;
                for (int j = 0; j < end.Count; j++)
                {
                    if (end[j].Id == id)
                    {
                        matched = true;
                        break;
                    }
                }

                if (matched)
                {
                    contacts.RemoveAt(i);
                }
            }
        }

        if (begin != null)
        {
            for (int i = 0; i < begin.Count; i++)
            {
                contacts.Add(begin[i]);
            }
        }
    }

    /// <summary>
    /// Starts a gesture by resetting transform and history. With Dragging, both axes are tracked
    /// until the first decisive move.
    /// </summary>
    private void Begin(int tick)
    {
        float cx, cy;
        GetCenter(out cx, out cy);

        _lastCentreX = _centreSpeedX = cx;
        _lastCentreY = _centreSpeedY = cy;
        _lastTick = tick;
        Tracking = true;
        _timerInfo.Press(_centreSpeedX, _centreSpeedY);

        _history.Clear();
        _offsetX = 0;
        _offsetY = 0;
        _scale = 1;
        _expansion = 0;
        _rotation = 0;
        Update();

        if (Dragging)
        {
            AxisDecided = false;
            TrackX = true;
            TrackY = true;
        }
    }

    /// <summary>
    /// Mean of contact positions. Callers only reach it with at least one contact, since 0/0 would
    /// give NaN.
    /// </summary>
    private void GetCenter(out float cx, out float cy)
    {
        cx = 0;
        cy = 0;
        foreach (var contact in _contacts)
        {
            cx += contact.Sample.X;
            cy += contact.Sample.Y;
        }
        var count = _contacts.Count;
        cx = cx / count;
        cy = cy / count;
    }

    private void Update(int tick)
    {
        float oldCX, oldCY;
        GetCenter(out oldCX, out oldCY);
        float dx, dy, da;

        if (!AxisDecided)
        {
            if (!Dragging)
            {
                AxisDecided = true;
            }
            else
            {
                // Measured from the centre at gesture start. Once either axis passes the
                // threshold, the axis with less movement is dropped and its offset zeroed for the
                // rest of the gesture.
                var ax = Math.Abs(oldCX - _lastCentreX);
                var ay = Math.Abs(oldCY - _lastCentreY);
                var threshold = _timerInfo.host.ba;
                if (ax > threshold || ay > threshold)
                {
                    if (ax > ay)
                    {
                        TrackY = false;
                        oldCY = _lastCentreY;
                        _offsetY = 0;
                    }
                    else
                    {
                        TrackX = false;
                        oldCX = _lastCentreX;
                        _offsetX = 0;
                    }
                    AxisDecided = true;
                }
            }
        }

        // Deltas are relative to the previous centre.
        dx = oldCX - _centreSpeedX;
        dy = oldCY - _centreSpeedY;

        da = 0;
        if (_contacts.Count > 1 && (_gFlag & (SCALE | ROTATE)) != 0)
        {
            da = CalculateMulti(oldCX, oldCY);
        }
        else if (_contacts.Count == 1 && HasPivot)
        {
            da = CalculateSingle(oldCX, oldCY, ref dx, ref dy);
        }

        _rotation += da;

        if (!TrackX)
        {
            dx = 0;
        }

        if (!TrackY)
        {
            dy = 0;
        }

        _offsetX += dx;
        _offsetY += dy;

        if (_history.Count == 0)
        {
            // A zero sample at the previous tick gives the first real delta a time base.
            AddHistory(new MotionSample(_lastTick), repeatCurrent: false);
        }
        AddHistory(new MotionSample(dx, dy, da, tick), repeatCurrent: false);

        _lastTick = tick;
        _centreSpeedX = oldCX;
        _centreSpeedY = oldCY;
    }

    /// <summary>
    /// Rebases the centre and every contact's offsets after the contact set changes, so the next
    /// delta starts from here.
    /// </summary>
    private void Update()
    {
        float cx, cy;
        GetCenter(out cx, out cy);
        _lastCentreX = _centreSpeedX = cx;
        _lastCentreY = _centreSpeedY = cy;

        foreach (var contact in _contacts)
        {
            var dx = contact.Sample.X - cx;
            var dy = contact.Sample.Y - cy;
            contact.DeltaX = dx;
            contact.DeltaY = dy;
            contact.Distance = (float)Math.Sqrt(dx * dx + dy * dy);

            if (RotateAroundPivot)
            {
                dx = contact.Sample.X - secondX;
                dy = contact.Sample.Y - secondY;
                contact.SecondDeltaX = dx;
                contact.SecondDeltaY = dy;
                contact.SecondDistance = (float)Math.Sqrt(dx * dx + dy * dy);
            }
            else
            {
                contact.SecondDeltaX = 0;
                contact.SecondDeltaY = 0;
                contact.SecondDistance = 0;
            }
        }
    }

    private void AddHistory(MotionSample data, bool repeatCurrent)
    {
        var tick = data.Time;
        var history = _history;
        if (tick == _lastSampleTick && history.Count > 0)
        {
            return;
        }

        if (repeatCurrent)
        {
            _stationaryTouchCount++;
            // More than GestureHistorySize stationary repeats in a row clears history, so velocity
            // reads zero on release.
            if (_stationaryTouchCount > GestureHistorySize)
            {
                history.Clear();
                return;
            }
        }
        else
        {
            _stationaryTouchCount = 0;
        }

        // Count limit first, then samples too old relative to this one are pruned from the front.
        if (history.Count >= GestureHistorySize)
        {
            history.Dequeue();
        }

        while (history.Count > 0)
        {
            if (tick - history.Peek().Time > HistorySize)
            {
                history.Dequeue();
                continue;
            }
            break;
        }

        history.Enqueue(data);
        _lastSampleTick = tick;
    }

    private float CalculateMulti(float oldCX, float oldCY)
    {
        var sumDA = 0f;
        int count = 0;

        float sumDistance = 0;
        float sumRDistance = 0;
        int sumCount = 0;

        // Contacts nearer than minDistance to the centre, before or after the move, are left out
        // of rotation and scale.
        var minDistance = _timerInfo.host.bd;

        foreach (var contact in _contacts)
        {
            var dx = contact.Sample.X - oldCX;
            var dy = contact.Sample.Y - oldCY;
            var d = (float)Math.Sqrt(dx * dx + dy * dy);
            float rDx, rDy, rD;
            if (RotateAroundPivot)
            {
                rDx = contact.Sample.X - secondX;
                rDy = contact.Sample.Y - secondY;
                rD = (float)Math.Sqrt(rDx * rDx + rDy * rDy);
            }
            else
            {
                rDx = 0;
                rDy = 0;
                rD = 0;
            }

            if (contact.Distance >= minDistance && d >= minDistance)
            {
                if (!RotateAroundPivot && RotationEnabled)
                {
                    sumDA += CalculateAngle(contact.DeltaX, contact.DeltaY,
                         dx, dy);
                    count++;
                }
                if (Scale)
                {
                    sumDistance += contact.Distance;
                    sumRDistance += d;
                    sumCount++;
                }
            }

            if (RotateAroundPivot && contact.SecondDistance >= minDistance && rD >= minDistance)
            {
                sumDA += CalculateAngle(contact.SecondDeltaX, contact.SecondDeltaY,
                    rDx, rDy);
                count++;
            }

            // The current vectors become the reference for the next call.
            contact.DeltaX = dx;
            contact.DeltaY = dy;
            contact.Distance = d;
            contact.SecondDeltaX = rDx;
            contact.SecondDeltaY = rDy;
            contact.SecondDistance = rD;
        }

        // Example: two contacts each 10 from the centre moving to 15 give _scale *= 30/20 = 1.5
        // and _expansion += 10/2 = 5.
        if (sumCount > 0 && sumDistance > 0)
        {
            _scale *= sumRDistance / sumDistance;
            _expansion += (sumRDistance - sumDistance) / sumCount;
        }

        return count > 0 ? sumDA / count : 0;
    }

    /// <summary>
    /// With one contact and a pivot, rotation is the centre's turn around the pivot. Under an axis
    /// lock, the move becomes only the change in distance from the pivot: od=10, nd=20 at (20,0)
    /// gives dx=10, dy=0.
    /// </summary>
    private float CalculateSingle(float oldCX, float oldCY, ref float dx, ref float dy)
    {
        var ox = _centreSpeedX - secondX;
        var oy = _centreSpeedY - secondY;
        var od = (float)Math.Sqrt(ox * ox + oy * oy);

        var nx = oldCX - secondX;
        var ny = oldCY - secondY;
        var nd = (float)Math.Sqrt(nx * nx + ny * ny);

        var minDistance = _timerInfo.host.bd;
        if (od >= minDistance && nd >= minDistance)
        {
            if (AxisLocked)
            {
                var scale = 1 - od / nd;
                dx = nx * scale;
                dy = ny * scale;
            }

            return CalculateAngle(ox, oy, nx, ny);
        }

        return 0;
    }

    private static float CalculateAngle(float oldX, float oldY, float newX, float newY)
    {
        // The result is kept within [-π, π]: going from 170° to -170° gives -340°, corrected to
        // +20°.
        var a = (float)(Math.Atan2(newY, newX) - Math.Atan2(oldY, oldX));
        if (a > 3.14159274)
        {
            a -= 6.2831855f;
        }

        if (a < -3.14159274)
        {
            a += 6.2831855f;
        }
        return a;
    }

    private class TrackedPoint
    {
        public readonly int Id;

        public TouchSample Sample;

        public float DeltaX;

        public float DeltaY;

        public float Distance;

        public float SecondDeltaX;

        public float SecondDeltaY;

        public float SecondDistance;

        public TrackedPoint(int id)
        {
            Id = id;
        }
    }

    /// <summary>
    /// Time is in the same tick units that Update receives.
    /// </summary>
    private struct MotionSample
    {
        public float DeltaX;
        public float DeltaY;
        public float DeltaAngle;
        public int Time;

        public MotionSample(int time)
            : this(0, 0, 0, time)
        {
        }

        public MotionSample(float deltaX, float deltaY, float deltaAngle, int time)
        {
            DeltaX = deltaX;
            DeltaY = deltaY;
            DeltaAngle = deltaAngle;
            Time = time;
        }
    }
}
