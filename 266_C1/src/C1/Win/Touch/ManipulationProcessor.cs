using System;
using System.Collections.Generic;
using C1.Win.Touch;

internal class ManipulationProcessor
{
    private const int HistoryWindow = 200;
    private const int HistoryCapacity = 12;
    private const float MaxVelocity = 3f;
    private const float MinVelocity = -3f;
    private const int TranslateXFlag = 1;
    private const int TranslateYFlag = 2;
    private const int ScaleFlag = 4;
    private const int RotateFlag = 8;
    private const int SupportedMask = 15;
    private const int RailsFlag = 16;
    private const int RailsLockedFlag = 32;
    private const int ManipulatingFlag = 256;
    private const int PivotFlag = 512;
    private const int PivotMultiFlag = 1024;

    private TouchSession session;
    private List<ContactState> contacts;
    private Queue<MotionSample> history;
    private int lastTime;
    private int lastSampleTime;
    private bool extrapolated;
    private bool resetHistory;
    private float centerX, centerY;
    private float startX, startY;
    private bool negativeX, negativeY, negativeRotation;
    private float translationX, translationY, scale, expansion, rotation;
    private int flags;

    internal float PivotX = float.NaN;
    internal float PivotY = float.NaN;

    public ManipulationProcessor(TouchSession session)
    {
        this.session = session;
        this.contacts = new List<ContactState>();
        this.history = new Queue<MotionSample>(HistoryCapacity);
    }

    internal int GetSupportedMask()
    {
        return flags & SupportedMask;
    }

    internal void SetSupportedMask(int value)
    {
        // Only the low four bits are cleared. value is ORed in as given, so it must stay within
        // SupportedMask.
        flags = flags & ~SupportedMask | value;
    }

    private bool TranslateXEnabled
    {
        get { return HasFlag(TranslateXFlag); }
        set { SetFlag(TranslateXFlag, value); }
    }

    private bool TranslateYEnabled
    {
        get { return HasFlag(TranslateYFlag); }
        set { SetFlag(TranslateYFlag, value); }
    }

    internal bool HasTranslation
    {
        get { return (flags & (TranslateXFlag | TranslateYFlag)) != 0; }
    }

    private bool ScaleEnabled
    {
        get { return HasFlag(ScaleFlag); }
        set { SetFlag(ScaleFlag, value); }
    }

    internal bool RotationEnabled
    {
        get { return HasFlag(RotateFlag); }
        set { SetFlag(RotateFlag, value); }
    }

    internal bool RailsEnabled
    {
        get { return HasFlag(RailsFlag); }
        set { SetFlag(RailsFlag, value); }
    }

    private bool RailsLocked
    {
        get { return HasFlag(RailsLockedFlag); }
        set { SetFlag(RailsLockedFlag, value); }
    }

    internal bool IsManipulating
    {
        get { return HasFlag(ManipulatingFlag); }
        set { SetFlag(ManipulatingFlag, value); }
    }

    private bool UsePivot
    {
        get { return HasFlag(PivotFlag); }
        set { SetFlag(PivotFlag, value); }
    }

    private bool UsePivotForMulti
    {
        get { return HasFlag(PivotMultiFlag); }
        set { SetFlag(PivotMultiFlag, value); }
    }

    private bool HasFlag(int flag)
    {
        // True only if every bit of flag is set.
        return (flags & flag) == flag;
    }

    private void SetFlag(int flag, bool value)
    {
        if (value)
            flags |= flag;
        else
            flags &= ~flag;
    }

    /// <summary>
    /// Turns one frame of contact samples into manipulation updates. Frames older than the last
    /// processed time are dropped while a manipulation runs, so time never moves backwards within
    /// one.
    /// </summary>
    public void ProcessContacts(int time, IEnumerable<Sample> samples)
    {
        if (IsManipulating && time < lastTime)
            return;

        List<ContactState> added, removed;
        int count, moved;
        CollectChanges(samples, out added, out removed, out count, out moved);
        // Nothing was added, lifted or moved. If fingers are still down, the frame only ages the
        // history and may let Extrapolate keep the motion going.
        if (moved == 0 && added == null && removed == null)
        {
            if (IsManipulating && count > 0 && history.Count > 0)
            {
                TrimHistory(time);
                // Extrapolation needs more than 6 samples of history and must not run right after
                // a direction reset, so a short or fresh history cannot launch a guessed motion.
                if (!resetHistory && time > lastTime && history.Count > 6)
                    Extrapolate(time);
            }
            return;
        }

        // An idle processor reacts only to new contacts; a lift or move with no manipulation
        // running is ignored.
        if (!IsManipulating)
        {
            if (added != null)
            {
                UpdateContacts(added, removed);
                BeginManipulation(time);
            }
            return;
        }

        // A fixed pivot is used only with rotation enabled and both pivot coordinates set. With
        // multiple contacts it is used only when no translation is enabled, because then the pivot
        // rather than the contact center drives the angle.
        if (!RotationEnabled)
        {
            UsePivot = false;
            UsePivotForMulti = false;
        }
        else
        {
            UsePivot = !float.IsNaN(PivotX) && !float.IsNaN(PivotY);
            UsePivotForMulti = UsePivot && !HasTranslation;
        }
        // Motion is measured against the old contact set before added or lifted contacts are
        // applied, so a finger joining or leaving is not read as movement.
        if (moved > 0)
            UpdateMotion(time);
        if (added != null || removed != null)
        {
            UpdateContacts(added, removed);
            if (contacts.Count == 0)
            {
                EndManipulation();
                return;
            }
            // On an add, lastTime is moved forward so the next extrapolation or motion step does
            // not count the time before the new finger arrived.
            if (added != null)
                lastTime = time;
            // The center and per-contact offsets are re-based after the contact set changes.
            // Otherwise the jump of the average point would show up as translation, scale or
            // rotation.
            ResetContactOrigins();
        }
        NotifyDelta();
    }

    /// <summary>
    /// Reports the final accumulated transform and returns to idle. The session decides whether
    /// inertia follows. The history is kept because FinishManipulation reads the velocities from
    /// it.
    /// </summary>
    public void EndManipulation()
    {
        session.FinishManipulation(centerX, centerY, new ManipulationTransform(translationX, translationY, scale, expansion, rotation));
        IsManipulating = false;
        contacts.Clear();
        extrapolated = false;
        resetHistory = false;
    }

    private void NotifyDelta()
    {
        session.ContinueManipulation(centerX, centerY, new ManipulationTransform(translationX, translationY, scale, expansion, rotation));
    }

    /// <summary>
    /// Moves the manipulation on by the recent velocity while the fingers are held still. It runs
    /// only for the axes the session keeps inertia for. Velocities below 0.01 (linear) or 0.001
    /// (angular) count as zero, so jitter does not produce drift.
    /// </summary>
    private void Extrapolate(int time)
    {
        float velocityX = 0f;
        float velocityY = 0f;
        float angularVelocity = 0f;
        bool moving = false;
        if (session.IsTranslationActive)
        {
            ComputeVelocity(out velocityX, out velocityY);
            if (Math.Abs(velocityX) < 0.01)
                velocityX = 0f;
            else
                moving = true;
            if (Math.Abs(velocityY) < 0.01)
                velocityY = 0f;
            else
                moving = true;
        }
        if (session.IsAngularActive)
        {
            angularVelocity = ComputeAngularVelocity();
            if (Math.Abs(angularVelocity) < 0.001)
                angularVelocity = 0f;
            else
                moving = true;
        }
        if (moving)
        {
            // The step is velocity times the time since the last update. For example, 0.5 units/ms
            // over 16 ms gives 8 units.
            float elapsed = time - lastTime;
            float dx = velocityX * elapsed;
            float dy = velocityY * elapsed;
            float dr = angularVelocity * elapsed;
            centerX += dx;
            centerY += dy;
            rotation += dr;
            translationX += dx;
            translationY += dy;
            // The flag tells the next real UpdateMotion to reset the history, so guessed samples
            // do not mix with measured ones.
            extrapolated = true;
            AddSample(new MotionSample(dx, dy, dr, time));
            lastTime = time;
            NotifyDelta();
        }
    }

    /// <summary>
    /// Weighted mean of the per-sample speeds, in units per time unit of the timestamps. The i-th
    /// interval is weighted by i, so newer samples count more. The norm 2/(n(n-1)) divides by the
    /// weight sum 1+…+(n-1). For n = 4 the weights are 1, 2 and 3, and the norm is 1/6. With fewer
    /// than two samples the result is 0. The result is always clamped to ±3.
    /// </summary>
    internal void ComputeVelocity(out float velocityX, out float velocityY)
    {
        velocityX = 0f;
        velocityY = 0f;
        if (history.Count > 1)
        {
            int index = 0;
            int previousTime = 0;
            foreach (MotionSample sample in history)
            {
                if (index > 0)
                {
                    // Timestamps are strictly increasing after the first sample (AddSample rejects
                    // the rest), so the divisor is positive.
                    float weight = (float)index / (sample.Timestamp - previousTime);
                    velocityX += sample.DeltaX * weight;
                    velocityY += sample.DeltaY * weight;
                }
                previousTime = sample.Timestamp;
                index++;
            }
            float norm = 2f / (index * (index - 1));
            velocityX *= norm;
            velocityY *= norm;
        }
        velocityY = Math.Max(MinVelocity, Math.Min(MaxVelocity, velocityY));
        velocityX = Math.Max(MinVelocity, Math.Min(MaxVelocity, velocityX));
    }

    /// <summary>
    /// Uses the same weighting as ComputeVelocity. Each rotation delta is first moved to within π
    /// of the oldest sample, so a wrap at ±π does not reverse the sign.
    /// </summary>
    internal float ComputeAngularVelocity()
    {
        if (history.Count > 1)
        {
            float reference = history.Peek().DeltaRotation;
            int index = 0;
            int previousTime = 0;
            float sum = 0f;
            foreach (MotionSample sample in history)
            {
                if (index > 0)
                    sum += NormalizeAngle(sample.DeltaRotation, reference) * index / (sample.Timestamp - previousTime);
                previousTime = sample.Timestamp;
                index++;
            }
            return sum * 2f / (index * (index - 1));
        }
        return 0f;
    }

    /// <summary>
    /// Returns angle, angle+2π or angle−2π, whichever lies closest to reference. For reference 3.1
    /// and angle −3.1, this gives about 3.18.
    /// </summary>
    private static float NormalizeAngle(float angle, float reference)
    {
        float up = angle + 6.2831855f;
        float down = angle - 6.2831855f;
        float distance = Math.Abs(reference - angle);
        if (Math.Abs(reference - up) < distance)
            angle = up;
        else if (Math.Abs(reference - down) < distance)
            angle = down;
        return angle;
    }

    /// <summary>
    /// Diffs the incoming samples against the tracked contacts by their Frame id. removed starts as
    /// a copy of every tracked contact, and each id seen is struck off, so what remains was lifted.
    /// moved counts tracked contacts whose Position or Velocity changed. count is the number of
    /// samples. Lists that end up empty come back as null.
    /// </summary>
    private void CollectChanges(IEnumerable<Sample> samples, out List<ContactState> added, out List<ContactState> removed, out int count, out int moved)
    {
        moved = 0;
        count = 0;
        added = null;
        removed = contacts.Count > 0 ? new List<ContactState>(contacts) : null;
        foreach (Sample sample in samples)
        {
            int id = sample.Frame;
            if (removed != null)
            {
                for (int i = removed.Count - 1; i >= 0; i--)
                {
                    if (removed[i].ContactId == id)
                    {
                        removed.RemoveAt(i);
                        break;
                    }
                }
            }
            count++;
            bool found = false;
            foreach (ContactState contact in contacts)
            {
                if (contact.ContactId == id)
                {
                    if (contact.Input.Position != sample.Position || contact.Input.Velocity != sample.Velocity)
                    {
                        contact.Input = sample;
                        moved++;
                    }
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                ContactState contact = new ContactState(id);
                contact.Input = sample;
                if (added == null)
                    added = new List<ContactState>(10);
                added.Add(contact);
            }
        }
        if (removed != null && removed.Count == 0)
            removed = null;
    }

    /// <summary>
    /// Removal is by id, walking backwards so RemoveAt does not skip entries. Added contacts are
    /// appended in order.
    /// </summary>
    private void UpdateContacts(List<ContactState> added, List<ContactState> removed)
    {
        if (removed != null)
        {
            for (int i = contacts.Count - 1; i >= 0; i--)
            {
                int id = contacts[i].ContactId;
                bool found = false;
                for (int j = 0; j < removed.Count; j++)
                {
                    if (removed[j].ContactId == id)
                    {
                        found = true;
                        break;
                    }
                }
                if (found)
                    contacts.RemoveAt(i);
            }
        }
        if (added != null)
        {
            for (int i = 0; i < added.Count; i++)
                contacts.Add(added[i]);
        }
    }

    /// <summary>
    /// Starts a manipulation at the current contact center with an identity transform (scale 1).
    /// With rails on, both axes start enabled and unlocked until UpdateMotion picks one.
    /// </summary>
    private void BeginManipulation(int time)
    {
        float x, y;
        GetCenter(out x, out y);
        startX = centerX = x;
        startY = centerY = y;
        lastTime = time;
        IsManipulating = true;
        // Raised before the history and transform are reset. StartManipulation in the session
        // reads the enable flags to decide on inertia.
        session.StartManipulation(centerX, centerY);
        history.Clear();
        translationX = 0f;
        translationY = 0f;
        scale = 1f;
        expansion = 0f;
        rotation = 0f;
        if (RailsEnabled)
        {
            RailsLocked = false;
            TranslateXEnabled = true;
            TranslateYEnabled = true;
        }
    }

    /// <summary>
    /// Average contact point. Input.Position is summed as X and Input.Velocity as Y, and every
    /// offset computed in this class uses that same pairing.
    /// </summary>
    private void GetCenter(out float x, out float y)
    {
        x = 0f;
        y = 0f;
        foreach (ContactState contact in contacts)
        {
            x += contact.Input.Position;
            y += contact.Input.Velocity;
        }
        int count = contacts.Count;
        x /= count;
        y /= count;
    }

    /// <summary>
    /// Applies one move. It locks rails if needed, computes the translation, rotation and scale
    /// steps, then records the step in the history.
    /// </summary>
    private void UpdateMotion(int time)
    {
        float x, y;
        GetCenter(out x, out y);
        // With rails off, the lock is set at once so this check is skipped later. With rails on,
        // once the center moves past RailsDisplacement on either axis, the dominant axis is kept
        // and the other is zeroed and disabled for the rest of the manipulation. With the default
        // threshold of 8, a move of (10, 3) keeps X.
        if (!RailsLocked)
        {
            if (!RailsEnabled)
            {
                RailsLocked = true;
            }
            else
            {
                float distanceX = Math.Abs(x - startX);
                float distanceY = Math.Abs(y - startY);
                float threshold = session.Configuration.RailsDisplacement;
                if (distanceX > threshold || distanceY > threshold)
                {
                    if (distanceX > distanceY)
                    {
                        TranslateYEnabled = false;
                        y = startY;
                        translationY = 0f;
                    }
                    else
                    {
                        TranslateXEnabled = false;
                        x = startX;
                        translationX = 0f;
                    }
                    RailsLocked = true;
                }
            }
        }

        float dx = x - centerX;
        float dy = y - centerY;
        float dr = 0f;
        // Scale and rotation come from the spread of several contacts. A single contact can only
        // rotate around a fixed pivot.
        if (contacts.Count > 1 && (flags & (ScaleFlag | RotateFlag)) != 0)
            dr = UpdateScaleRotation(x, y);
        else if (contacts.Count == 1 && UsePivot)
            dr = UpdatePivotRotation(x, y, ref dx, ref dy);
        rotation += dr;
        if (!TranslateXEnabled)
            dx = 0f;
        if (!TranslateYEnabled)
            dy = 0f;
        translationX += dx;
        translationY += dy;

        // The first real move after extrapolation is not sampled. It only flags a reset, so the
        // next move clears the history.
        if (extrapolated)
        {
            extrapolated = false;
            resetHistory = true;
        }
        else
        {
            bool negX = dx < 0f;
            bool negY = dy < 0f;
            bool negR = dr < 0f;
            // The history is cleared when a moving axis changes direction, so inertia reflects
            // only the latest stroke and not an average across a reversal.
            if (resetHistory || (negativeX != negX && dx != 0f) || (negativeY != negY && dy != 0f) || (negativeRotation != negR && dr != 0f))
            {
                negativeX = negX;
                negativeY = negY;
                negativeRotation = negR;
                resetHistory = false;
                history.Clear();
            }
            // A zero-delta seed at lastTime gives the first real sample an interval to divide by.
            if (history.Count == 0)
                AddSample(new MotionSample(lastTime));
            AddSample(new MotionSample(dx, dy, dr, time));
        }
        lastTime = time;
        centerX = x;
        centerY = y;
    }

    /// <summary>
    /// Re-bases the start point, center and each contact's offset from the center (and from the
    /// pivot when it is used), so the next UpdateScaleRotation compares against the new contact
    /// set.
    /// </summary>
    private void ResetContactOrigins()
    {
        float x, y;
        GetCenter(out x, out y);
        startX = centerX = x;
        startY = centerY = y;
        foreach (ContactState contact in contacts)
        {
            float dx = contact.Input.Position - x;
            float dy = contact.Input.Velocity - y;
            contact.DeltaX = dx;
            contact.DeltaY = dy;
            contact.DeltaLength = (float)Math.Sqrt(dx * dx + dy * dy);
            if (UsePivotForMulti)
            {
                dx = contact.Input.Position - PivotX;
                dy = contact.Input.Velocity - PivotY;
                contact.PivotDeltaX = dx;
                contact.PivotDeltaY = dy;
                contact.PivotDistance = (float)Math.Sqrt(dx * dx + dy * dy);
            }
            else
            {
                contact.PivotDeltaX = 0f;
                contact.PivotDeltaY = 0f;
                contact.PivotDistance = 0f;
            }
        }
    }

    /// <summary>
    /// Drops samples older than HistoryWindow (200) relative to time. This happens only when time
    /// is past the newest sample.
    /// </summary>
    private void TrimHistory(int time)
    {
        if (time > lastSampleTime)
        {
            while (history.Count > 0 && time - history.Peek().Timestamp > HistoryWindow)
                history.Dequeue();
        }
    }

    /// <summary>
    /// Rejects samples not newer than the last one, unless the history is empty. Then it drops
    /// samples older than the window, and the oldest sample when HistoryCapacity (12) is reached.
    /// </summary>
    private void AddSample(MotionSample sample)
    {
        int time = sample.Timestamp;
        if (time <= lastSampleTime && history.Count != 0)
            return;
        while (history.Count > 0 && time - history.Peek().Timestamp > HistoryWindow)
            history.Dequeue();
        if (history.Count >= HistoryCapacity)
            history.Dequeue();
        history.Enqueue(sample);
        lastSampleTime = time;
    }

    /// <summary>
    /// Returns the mean rotation and updates scale and expansion from contacts far enough from the
    /// center. A contact counts only if both its old and new distance reach
    /// MinimumScaleRotateRadius. Every contact's offsets are stored for the next call, whether it
    /// counted or not.
    /// </summary>
    private float UpdateScaleRotation(float x, float y)
    {
        float angleSum = 0f;
        int angleCount = 0;
        float oldRadius = 0f;
        float newRadius = 0f;
        int radiusCount = 0;
        float minRadius = session.Configuration.MinimumScaleRotateRadius;
        foreach (ContactState contact in contacts)
        {
            float dx = contact.Input.Position - x;
            float dy = contact.Input.Velocity - y;
            float distance = (float)Math.Sqrt(dx * dx + dy * dy);
            float pivotDx, pivotDy, pivotDistance;
            if (UsePivotForMulti)
            {
                pivotDx = contact.Input.Position - PivotX;
                pivotDy = contact.Input.Velocity - PivotY;
                pivotDistance = (float)Math.Sqrt(pivotDx * pivotDx + pivotDy * pivotDy);
            }
            else
            {
                pivotDx = 0f;
                pivotDy = 0f;
                pivotDistance = 0f;
            }
            if (contact.DeltaLength >= minRadius && distance >= minRadius)
            {
                if (!UsePivotForMulti && RotationEnabled)
                {
                    angleSum += AngleBetween(contact.DeltaX, contact.DeltaY, dx, dy);
                    angleCount++;
                }
                if (ScaleEnabled)
                {
                    oldRadius += contact.DeltaLength;
                    newRadius += distance;
                    radiusCount++;
                }
            }
            // With a multi-contact pivot, the angle is measured around the pivot instead of the
            // center. Center angles are then skipped, so the two are never mixed.
            if (UsePivotForMulti && contact.PivotDistance >= minRadius && pivotDistance >= minRadius)
            {
                angleSum += AngleBetween(contact.PivotDeltaX, contact.PivotDeltaY, pivotDx, pivotDy);
                angleCount++;
            }
            contact.DeltaX = dx;
            contact.DeltaY = dy;
            contact.DeltaLength = distance;
            contact.PivotDeltaX = pivotDx;
            contact.PivotDeltaY = pivotDy;
            contact.PivotDistance = pivotDistance;
        }
        if (radiusCount > 0 && oldRadius > 0f)
        {
            // Scale multiplies by the ratio of the summed radii. Expansion adds the mean change.
            // For radii 40+40 becoming 50+50, scale grows by 1.25 and expansion by 10.
            scale *= newRadius / oldRadius;
            expansion += (newRadius - oldRadius) / radiusCount;
        }
        if (angleCount <= 0)
            return 0f;
        return angleSum / angleCount;
    }

    /// <summary>
    /// Single-contact rotation around the pivot. When translation is enabled, the translation is
    /// replaced by the radial part of the move only. The factor 1 − old/new scales the new offset.
    /// For old 50 and new 60, factor is 1/6, so an offset of (60, 0) gives dx = 10.
    /// </summary>
    private float UpdatePivotRotation(float x, float y, ref float dx, ref float dy)
    {
        float oldX = centerX - PivotX;
        float oldY = centerY - PivotY;
        float oldDistance = (float)Math.Sqrt(oldX * oldX + oldY * oldY);
        float newX = x - PivotX;
        float newY = y - PivotY;
        float newDistance = (float)Math.Sqrt(newX * newX + newY * newY);
        float minRadius = session.Configuration.MinimumScaleRotateRadius;
        if (oldDistance >= minRadius && newDistance >= minRadius)
        {
            if (HasTranslation)
            {
                float factor = 1f - oldDistance / newDistance;
                dx = newX * factor;
                dy = newY * factor;
            }
            return AngleBetween(oldX, oldY, newX, newY);
        }
        return 0f;
    }

    /// <summary>
    /// Signed angle from one vector to the other, wrapped into [−π, π], so a small turn across the
    /// ±π line stays small.
    /// </summary>
    private static float AngleBetween(float fromX, float fromY, float toX, float toY)
    {
        float angle = (float)(Math.Atan2(toY, toX) - Math.Atan2(fromY, fromX));
        if (angle > 3.14159274)
            angle -= 6.2831855f;
        if (angle < -3.14159274)
            angle += 6.2831855f;
        return angle;
    }

    private class ContactState
    {
        public readonly int ContactId;
        public Sample Input;
        public float DeltaX;
        public float DeltaY;
        public float DeltaLength;
        public float PivotDeltaX;
        public float PivotDeltaY;
        public float PivotDistance;

        public ContactState(int contactId)
        {
            ContactId = contactId;
        }
    }

    private struct MotionSample
    {
        public float DeltaX;
        public float DeltaY;
        public float DeltaRotation;
        public int Timestamp;

        public MotionSample(int timestamp) : this(0f, 0f, 0f, timestamp)
        {
        }

        public MotionSample(float deltaX, float deltaY, float deltaRotation, int timestamp)
        {
            DeltaX = deltaX;
            DeltaY = deltaY;
            DeltaRotation = deltaRotation;
            Timestamp = timestamp;
        }
    }
}

internal class TouchSession
{
    private long startTimestamp;
    internal TouchProcessor Processor;
    internal ITouchDestination Destination;
    private ManipulationProcessor manipulationProcessor;
    internal TouchConfiguration Configuration;
    private KineticMotion kinetic;
    private ManipulationTransform finalTransform;
    private float finalOriginX;
    private float finalOriginY;
    private bool translationInertia;
    private bool angularInertia;
    private bool panningFeedback;
    internal List<int> activeTouchIds = new List<int>(3);
    internal List<Sample> touches = new List<Sample>(3);

    internal TouchSession(TouchProcessor processor, ITouchDestination destination)
    {
        Processor = processor;
        Destination = destination;
        manipulationProcessor = new ManipulationProcessor(this);
        Configuration = new TouchConfiguration(manipulationProcessor);
        startTimestamp = processor.LastEventTimestamp;
    }

    /// <summary>
    /// Converts the timestamp into elapsed time since the session started, dividing by 10000.
    /// Earlier timestamps are ignored. A span that would not fit the int cast resets the session
    /// instead.
    /// </summary>
    internal void ProcessFrame(long timestamp)
    {
        long elapsed = (timestamp - startTimestamp) / 10000L;
        if (elapsed < 0L)
            return;
        if (elapsed > int.MaxValue)
        {
            Reset(timestamp);
            return;
        }
        manipulationProcessor.ProcessContacts((int)elapsed, touches);
    }

    /// <summary>
    /// Forgets the active ids, ends any running manipulation and stops any inertia in progress.
    /// </summary>
    internal void Reset(long timestamp)
    {
        activeTouchIds.Clear();
        if (manipulationProcessor.IsManipulating)
            manipulationProcessor.EndManipulation();
        if (kinetic != null && kinetic.IsActive)
            kinetic.Update(timestamp, true);
    }

    internal bool IsTranslationActive
    {
        get { return translationInertia; }
    }

    internal bool IsAngularActive
    {
        get { return angularInertia; }
    }

    /// <summary>
    /// Any inertia still running from an earlier gesture is stopped first. Inertia for this gesture
    /// is decided now. It needs an enabled axis (or rails) and a deceleration that is not NaN.
    /// </summary>
    internal void StartManipulation(float x, float y)
    {
        if (kinetic != null && kinetic.IsActive)
            kinetic.Update(Processor.LastEventTimestamp, true);
        if (Destination != null)
        {
            TouchManipulation manipulation = new TouchManipulation(Configuration, ManipulationTransform.Identity, ManipulationPhase.Start, x, y);
            Destination.StartManipulation(manipulation);
            UpdatePanningFeedback(manipulation);
            translationInertia = (manipulationProcessor.HasTranslation || manipulationProcessor.RailsEnabled) && !float.IsNaN(Configuration.TranslationDeceleration);
            angularInertia = manipulationProcessor.RotationEnabled && !float.IsNaN(Configuration.AngularDeceleration);
        }
    }

    internal void ContinueManipulation(float x, float y, ManipulationTransform transform)
    {
        if (Destination != null)
        {
            TouchManipulation manipulation = new TouchManipulation(Configuration, transform, ManipulationPhase.None2, x, y);
            Destination.ProcessManipulation(manipulation);
            UpdatePanningFeedback(manipulation);
        }
    }

    /// <summary>
    /// If a velocity survives, the end is deferred: the final transform and origin are stored and
    /// inertia takes over, and the End phase is sent later by ApplyAndRelease. Otherwise End is
    /// sent now and the destination is removed.
    /// </summary>
    internal void FinishManipulation(float x, float y, ManipulationTransform transform)
    {
        if (Destination == null)
            return;

        float velocityX = 0f;
        float velocityY = 0f;
        float angularVelocity = 0f;
        if (translationInertia)
        {
            manipulationProcessor.ComputeVelocity(out velocityX, out velocityY);
            if (velocityX == 0f && velocityY == 0f)
                translationInertia = false;
        }
        if (angularInertia)
        {
            angularVelocity = manipulationProcessor.ComputeAngularVelocity();
            if (angularVelocity == 0f)
                angularInertia = false;
        }
        if (translationInertia || angularInertia)
        {
            finalOriginX = x;
            finalOriginY = y;
            finalTransform = transform;
            if (kinetic == null)
                kinetic = new KineticMotion(this);
            kinetic.Start(Processor.LastEventTimestamp);
            kinetic.friction = Configuration.TranslationDeceleration;
            kinetic.scaleVelocity = Configuration.AngularDeceleration;
            if (translationInertia)
            {
                kinetic.velocityX = velocityX;
                kinetic.velocityY = velocityY;
            }
            if (angularInertia)
                kinetic.scaleOffset = angularVelocity;
            Processor.AddInertiaTarget(this);
            return;
        }

        TouchManipulation manipulation = new TouchManipulation(Configuration, transform, ManipulationPhase.End, x, y);
        Destination.ProcessManipulation(manipulation);
        Processor.RemoveDestination(Destination);
        UpdatePanningFeedback(manipulation);
    }

    /// <summary>
    /// Ticks reach only sessions added as inertia targets, which happens after kinetic is created
    /// in FinishManipulation.
    /// </summary>
    internal void Tick(long timestamp)
    {
        if (Destination != null)
        {
            kinetic.Update(timestamp, false);
            return;
        }
        Processor.RemoveInertiaTarget(this);
    }

    /// <summary>
    /// Inertia steps are added to the transform stored at lift-off. Scale and expansion stay as
    /// they were.
    /// </summary>
    internal void ApplyDelta(float dx, float dy, float dr)
    {
        if (Destination != null)
        {
            ManipulationTransform transform = finalTransform;
            transform = new ManipulationTransform(transform.TranslationX + dx, transform.TranslationY + dy, transform.Scale, transform.Expansion, transform.Rotation + dr);
            TouchManipulation manipulation = new TouchManipulation(Configuration, transform, ManipulationPhase.Inertia, finalOriginX + dx, finalOriginY + dy);
            Destination.ProcessManipulation(manipulation);
            UpdatePanningFeedback(manipulation);
        }
    }

    internal void ApplyAndRelease(float dx, float dy, float dr)
    {
        Processor.RemoveInertiaTarget(this);
        if (Destination != null)
        {
            ManipulationTransform transform = finalTransform;
            transform = new ManipulationTransform(transform.TranslationX + dx, transform.TranslationY + dy, transform.Scale, transform.Expansion, transform.Rotation + dr);
            TouchManipulation manipulation = new TouchManipulation(Configuration, transform, ManipulationPhase.End | ManipulationPhase.Inertia, finalOriginX + dx, finalOriginY + dy);
            Destination.ProcessManipulation(manipulation);
            UpdatePanningFeedback(manipulation);
            // The destination is kept while new touches are active on it.
            if (activeTouchIds.Count == 0)
                Processor.RemoveDestination(Destination);
        }
    }

    /// <summary>
    /// Overpan feedback starts only when an offset is suggested and the processor accepts it. It
    /// stays on until the End phase or until an update is refused.
    /// </summary>
    private void UpdatePanningFeedback(TouchManipulation manipulation)
    {
        if (panningFeedback)
        {
            if (manipulation.End)
            {
                Processor.EndPanning(manipulation);
                panningFeedback = false;
                return;
            }
            if (!Processor.UpdatePanning(manipulation))
                panningFeedback = false;
        }
        else if (manipulation.HasOverpan && Processor.StartPanning(manipulation))
        {
            panningFeedback = true;
        }
    }

    [Flags]
    internal enum ManipulationPhase
    {
        /// <summary>
        /// Zero marks an ordinary continuing update.
        /// </summary>
        None2 = 0,
        Start = 1,
        End = 2,
        Inertia = 4,
    }
}

namespace C1.Win.Touch
{
    /// <summary>
    /// A class that represents a manipulation having started, continuing or ended.
    /// The point of a manipulation is what touch gesture type is currently being done (move, scale or rotate).
    /// This class is simple data passed with an event.
    /// </summary>
    public class TouchManipulation
    {
        private TouchConfiguration cfg;
        private ManipulationTransform tr;
        private TouchSession.ManipulationPhase atype;
        private float ox, oy;
        private int pox, poy;

        internal TouchManipulation(TouchConfiguration cfg, ManipulationTransform tr, TouchSession.ManipulationPhase atype, float ox, float oy)
        {
            this.cfg = cfg;
            this.tr = tr;
            this.atype = atype;
            this.ox = ox;
            this.oy = oy;
        }

        /// <summary>
        /// The configured settings used to suggest the manipulation.
        /// </summary>
        public TouchConfiguration Configuration
        {
            get { return cfg; }
        }
        /// <summary>
        /// The accumulated touch transformation of the manipulation.
        /// </summary>
        public ManipulationTransform Transform
        {
            get { return tr; }
        }
        /// <summary>
        /// The origin X coordinate.
        /// </summary>
        public float OriginX
        {
            get { return ox; }
        }
        /// <summary>
        /// The origin Y coordinate.
        /// </summary>
        public float OriginY
        {
            get { return oy; }
        }
        /// <summary>
        /// Specify whether this is the starting transformation of a manipulation, that is first manipulation for a
        /// gesture.
        /// </summary>
        public bool Start
        {
            get { return (atype & TouchSession.ManipulationPhase.Start) != 0; }
        }
        /// <summary>
        /// Whether this is a transformation due to inertia after user has physically done it.
        /// </summary>
        public bool Inertia
        {
            get { return (atype & TouchSession.ManipulationPhase.Inertia) != 0; }
        }
        /// <summary>
        /// Whether this is the final transformation of a manipulation, that is last manipulation for a gesture.
        /// </summary>
        public bool End
        {
            get { return (atype & TouchSession.ManipulationPhase.End) != 0; }
        }

        /// <summary>
        /// Whether a overpan offset is suggested.
        /// </summary>
        public bool HasOverpan
        {
            get { return pox != 0 || poy != 0; }
        }
        
        /// <summary>
        /// Gets or sets a value suggesting an X offset to be added on overpan.
        /// </summary>
        /// <remarks>The value cannot be changed on the final transformation of a manipulation.</remarks>
        public int OverpanOffsetX
		{
			get { return pox; }
            // On the End phase the offset stays fixed.
            set { if (!End) pox = value; }
		}
        /// <summary>
        /// Gets or sets a value suggesting a Y offset to be added on overpan.
        /// </summary>
        /// <remarks>The value cannot be changed on the final transformation of a manipulation.</remarks>
        public int OverpanOffsetY
		{
			get { return poy; }
            set { if (!End) poy = value; }
		}
    }

    /// <summary>
    /// This contains settings for manipulation suggestions and additional callback items to help with transformations.
    /// </summary>
    public class TouchConfiguration
    {
        private ManipulationProcessor tgc;
        private bool apb, pa;
        /// <summary>
        /// Defaults: rails threshold 8, both decelerations NaN (no inertia), minimum scale/rotate
        /// radius 20.
        /// </summary>
        private float ri = 8, ad = Single.NaN, rd = Single.NaN, mr = 20;

        internal TouchConfiguration(ManipulationProcessor tgc)
        {
            this.tgc = tgc;
        }

        /// <summary>
        /// Gets or sets the manipulations to be included for suggestion on the current touch sequence.
        /// By default no manipulation is suggested.
        /// </summary>
        public Manipulations SupportedManipulations
        {
            get { return (Manipulations)tgc.GetSupportedMask(); }
            set { tgc.SetSupportedMask((int)value); }
        }
        /// <summary>
        /// A boolean value indicating whether or not rails should be used.
        /// <para>
        /// The setting defaults to false.
        /// </para>
        /// </summary>
        public bool UseRails
		{
            get { return tgc.RailsEnabled; }
            set { tgc.RailsEnabled = value; }
		}
        /// <summary>
        /// This is the amount of displacement from origin travelled before the rails lock direction is chosen
        /// (in host-space units). The default value is 8.
        /// </summary>
        public float RailsDisplacement
        {
            get { return ri; }
            set { ri = value; }
        }

        /// <summary>
        /// The simulated center point of rotations. Together with <see cref="PivotY"/> the default value is
        /// <see cref="Single.NaN"/>, telling that no fixed pivot point is used.
        /// </summary>
        public float PivotX
        {
            get { return tgc.PivotX; }
            set { tgc.PivotX = value; }
        }
        /// <summary>
        /// The simulated center point of rotations. Together with <see cref="PivotX"/> the default value is
        /// <see cref="Single.NaN"/>, telling that no fixed pivot point is used.
        /// </summary>
        public float PivotY
        {
            get { return tgc.PivotY; }
            set { tgc.PivotY = value; }
        }
        
        /// <summary>
        /// Suggestion for the deceleration of the translation transformation in inertia mode (in host-space
        /// units). If not specified, the setting will be NaN and no translation inertia will be calculated.
        /// </summary>
        public float TranslationDeceleration
		{
			get { return ad; }
            set { ad = value; }
		}
        /// <summary>
        /// Suggestion for the deceleration of the angular/rotational transformation in inertia mode. If not
        /// specified, the setting will be NaN and no rotational inertia will be calculated.
        /// </summary>
        public float AngularDeceleration
		{
			get { return rd; }
            set { rd = value; }
		}
        /// <summary>
        /// The rotate and scale radius to avoid noisy contribution across many pointers. Only pointers with
        /// enough distance away from the manipulation origin are used to determine rotation and scale.
        /// The default value is 20.
        /// </summary>
        public float MinimumScaleRotateRadius
        {
            get { return mr; }
            set { mr = value; }
        }
        /// <summary>
        /// Whether to provide panning feedback (overpan). The default value is false.
        /// </summary>
        public bool AllowPanningFeedback
		{
			get { return apb; }
            set { apb = value; }
		}
        /// <summary>
        /// Whether to animate panning feedback (overpan) back into the scroll extents, if set to true in
        /// addition to <see cref="AllowPanningFeedback"/>. The default value is false.
        /// </summary>
        public bool PanningAnimateBack
		{
			get { return pa; }
            set { pa = value; }
		}
    }

    /// <summary>
    /// Specifices a decoupled transformation (in addition to the translation), from object-space to host-space.
    /// The transformation is split into separate operations (translation, scale, and rotation), so the values
    /// are all separately specified. Applying a manipulation transform is an increment to the host values.
    /// </summary>
    public class ManipulationTransform
    {
		/// <summary>
		/// The X translation value describing translation of objects along the X-axis of the host coordinate
        /// system in host-space coordinate units.
		/// </summary>
        public float TranslationX;
		/// <summary>
        /// The Y translation value describing translation of objects along the Y-axis of the host coordinate
        /// system in host-space coordinate units.
		/// </summary>
        public float TranslationY;
        /// <summary>
        /// The scale value describing scaling of objects along the both of the axes of the host-space coordinate
        /// system as a scale factor. E.g. 2.0f for doubling.
        /// </summary>
        public float Scale;
        /// <summary>
        /// The extra expansion added to the scale, as the average change of the contacts' distance from the
        /// manipulation center in host-space units.
        /// </summary>
        public float Expansion;
        /// <summary>
        /// The rotation value describing rotation of the object around the z-axis (or perpendicular to the 2D
        /// plane of the host-space).
        /// </summary>
        public float Rotation;

        internal ManipulationTransform(float tx, float ty, float s, float e, float r) { TranslationX = tx; TranslationY = ty; Scale = s; Expansion = e; Rotation = r; }
        internal static readonly ManipulationTransform Identity = new ManipulationTransform(0, 0, 1, 0, 0);
    }

    /// <summary>
    /// A class that represents a touch input event. The class is a simple data carry with the event.
    /// </summary>
    public class TouchEventArgs : EventArgs
    {
        private int x;
        private int y;

        /// <summary>
        /// Initializes a new instance of the TouchEventArgs class.
        /// </summary>
        /// <param name="x">X coordinate in host space.</param>
        /// <param name="y">Y coordinate in host space.</param>
        public TouchEventArgs(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// X coordinate.
        /// </summary>
        public int X
        {
            get { return x; }
        }

        /// <summary>
        /// Y coordinate.
        /// </summary>
        public int Y
        {
            get { return y; }
        }
    }

    /// <summary>
    /// A class that represents a static status query event. The class is a simple data carry with the event.
    /// </summary>
    public class QueryStatusEventArgs : TouchEventArgs
    {
        private bool isPen, allowPress;

        /// <summary>
        /// Initializes a new instance of the QueryStatusEventArgs class.
        /// </summary>
        /// <param name="x">X coordinate in host space.</param>
        /// <param name="y">Y coordinate in host space.</param>
        /// <param name="fromPen">Gets a value indicating whether the touch is generated from pen device.</param>
        public QueryStatusEventArgs(int x, int y, bool fromPen) : base(x, y) { this.isPen = fromPen; }
        /// <summary>
        /// Gets a value indicating whether the touch is generated from pen device.
        /// </summary>
        public bool FromPen { get { return this.isPen; } }
        /// <summary>
        /// Gets or sets a value indicating whether the press and hold gesture should be recognized.
        /// </summary>
        public bool AllowPressAndHold { get { return this.allowPress; } set { this.allowPress = value; } }
    }
}
