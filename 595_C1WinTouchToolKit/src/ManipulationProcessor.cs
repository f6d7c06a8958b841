/*
 * Turns pointer down, move and up notifications into manipulation events raised through
 * IRoutedEventsProvider. process drives the flow: NotStart until the first PointerDown makes Start
 * accept modes, Starting until a lone finger moves far enough or a second finger lands, Started
 * while fingers move, InertiaStarted while a WinForms timer decays the release velocities, and
 * NotStart again after Complete. PreviewPointerDown must register a pointer before PointerDown and
 * PointerMove use it. Centroid-based deltas accumulate in the cumulative fields and feed
 * deltaHistory, whose velocities seed inertia; Complete resets this shared state.
 */
using System;
using System.Drawing;
using System.Linq;

namespace C1.Win.TouchToolKit
{
    internal class ManipulationProcessor
    {
        /// <summary>
        /// Running totals since the manipulation began, reported by GetManipulationDelta; scale
        /// multiplies per step and starts at 1, the others add up from 0. Complete resets them.
        /// </summary>
        private double cumulativeTranslateX;
        private double cumulativeTranslateY;
        private double cumulativeRotation;
        private double cumulativeExpansion;
        /// <summary>
        /// Centroid of the last sample; during inertia it is moved by each step's translation and
        /// reported as the event position.
        /// </summary>
        private PointF cumulativeOrigin;
        private double cumulativeScale = 1;
        private PointerDeviceType pointerDeviceType;
        /// <summary>
        /// Time of the last raised delta or of the latest pointer press; moves less than 20000
        /// after it are not sampled, so every snap's elapsed time is at least 20000.
        /// </summary>
        private long previousTime;
        private Process process;
        private IRoutedEventsProvider routedEventsProvider;
        /// <summary>
        /// One state per pointer currently down, in press order.
        /// </summary>
        private ManipulatorCollection manipulators = new ManipulatorCollection();

        /// <summary>
        /// Average distance of the fingers from their centroid at the last multi-touch step with
        /// scaling; inertia uses it to turn expansion into a scale factor, and 0 leaves the inertia
        /// scale at 1.
        /// </summary>
        private double cumulativeDistance;
        /// <summary>
        /// Axis locks are computed from a lone finger's first real movement and cleared when a
        /// second finger lands or the manipulation completes.
        /// </summary>
        private bool translateXLocked;

        internal bool TranslateXLocked
        {
            get { return translateXLocked; }
            private set { translateXLocked = value; }
        }

        private bool translateYLocked;

        internal bool TranslateYLocked
        {
            get { return translateYLocked; }
            private set { translateYLocked = value; }
        }

        /// <summary>
        /// Fingers nearer than this to the centroid, or for rotation to the pivot center, are left
        /// out of scale and rotation; close to a center a small move turns the angle a lot.
        /// </summary>
        private double minDistance = 20;
        private ManipulationPivot pivot;
        
        /// <summary>
        /// Mode flags accepted from the ManipulationStarting handler; the default value means
        /// nothing is in progress, and PointerMove ignores input until Start sets it.
        /// </summary>
        private ManipulationModes manipulationModes = default(ManipulationModes);
        private System.Windows.Forms.Timer inertiaTimer;
        /// <summary>
        /// Completed arguments held back until PointerUp, which fires them only when they are
        /// ManipulationCompletedEventArgs and then clears them.
        /// </summary>
        private TouchRoutedEventArgs completedEventArgs;

        /// <summary>
        /// Mode chosen by the last ManipulationStarting handler, kept even when it was empty and
        /// not cleared by Complete.
        /// </summary>
        public ManipulationModes ManipulationMode { get; private set; }

        /// <summary>
        /// Tells the caller whether the system should keep handling the pointer: System before any
        /// manipulation, or while a lone finger is still in Starting and either translation is off
        /// or the finger has not left the AreClose range of its press point; None in every other
        /// case.
        /// </summary>
        public EventMode EventMode
        {
            get
            {

                if (process == Process.NotStart)
                {
                    return EventMode.System;
                }

                if (process == Process.Starting && manipulators.Count == 1)
                {
                    if (!IsModeEnable(ManipulationModes.TranslateX) && !IsModeEnable(ManipulationModes.TranslateY) )
                    {
                        return EventMode.System;
                    }

                    var firstManipulator = manipulators.ItemAt(0);
                    User32.POINTER_INFO pInfo;
                    // Reads the pointer's live pixel position through GetPointerInfo and converts
                    // it with GetPointByDPI before comparing it with InitialPoint.
                    User32.GetPointerInfo(firstManipulator.ID, out pInfo);
                    var toDPI = new Point(pInfo.ptPixelLocation.x, pInfo.ptPixelLocation.y);
                    toDPI = User32.GetPointByDPI(null, toDPI);
                    if (TouchHelper.AreClose(toDPI, firstManipulator.InitialPoint))
                    {
                        return EventMode.System;
                    }
                    else
                    {
                        return EventMode.None;
                    }
                }
                else
                {
                    return EventMode.None;
                }
            }
        }
        /// <summary>
        /// Snaps of the last ten steps at most, the source of every velocity reported or used for
        /// inertia.
        /// </summary>
        private DeltaHistory deltaHistory = new DeltaHistory();

        public ManipulationProcessor(IRoutedEventsProvider events)
        {
            routedEventsProvider = events;
        }
        /// <summary>
        /// Registers a newly pressed pointer; Add throws if the ID is already tracked. previousTime
        /// restarts here so the next move is measured from the press.
        /// </summary>
        public void PreviewPointerDown(uint id, Point position, long timeStamp, PointerDeviceType deviceType)
        {
            var state = new ManipulatorState(id);
            state.PreviousPoint = position;
            state.InitialPoint = position;
            manipulators.Add(state);
            previousTime = timeStamp;
            // A second finger clears the axis locks, and if the lone finger had not yet moved
            // enough, Started is raised right away.
            if (manipulators.Count > 1)
            {
                TranslateXLocked = false;
                TranslateYLocked = false;
                if (process == Process.Starting)
                {
                    RaiseDeltaStarted(deviceType);
                }
            }
        }

        /// <summary>
        /// Only the first pointer of a gesture starts a manipulation, using the point
        /// PreviewPointerDown stored; ItemAt(0) throws if that registration did not happen. Later
        /// presses leave a running manipulation untouched.
        /// </summary>
        public void PointerDown(uint id, Point position, int pointerCount, long timeStamp, PointerDeviceType deviceType)
        {
            if (process == Process.NotStart && pointerCount == 1)
            {
                Start(manipulators.ItemAt(0).InitialPoint, deviceType);
            }
        }

        public void PointerMove(uint id, Point position, long timeStamp, PointerDeviceType deviceType)
        {
            // No accepted modes means no manipulation is running, or Start was rejected.
            if (manipulationModes == default(ManipulationModes))
            {
                return;
            }
            // Moves of pointers that were never registered are ignored.
            if (!manipulators.Contains(id))
            {
                return;
            }
            // A lone finger in Starting must leave the AreClose range of its press point before
            // anything is raised; the first move past it fixes the axis locks from the absolute
            // offsets, e.g. a move of (10, 2) locks X.
            if (process == Process.Starting && manipulators.Count == 1)
            {
                var inertiaPivot = IsInertiaPivotEnable();
                // Without translation and without a usable pivot a lone finger has nothing to
                // drive.
                if (!IsModeEnable(ManipulationModes.TranslateX) && !IsModeEnable(ManipulationModes.TranslateY) && !inertiaPivot)
                {
                    return;
                }

                if (!TouchHelper.AreClose(position, manipulators[id].InitialPoint))
                {
                    var offsetX = System.Math.Abs(position.X - manipulators[id].InitialPoint.X);
                    var offsetY = System.Math.Abs(position.Y - manipulators[id].InitialPoint.Y);
                    ComputeTranslateLocked(offsetX, offsetY);
                }
                else
                {
                    return;
                }
            }

            // A move less than 20000 after the last delta is dropped entirely, without updating
            // CurrentPoint.
            if (timeStamp - previousTime >= 20000)
            {
                manipulators[id].CurrentPoint = position;
                // With several fingers a delta waits until every finger has a fresh CurrentPoint;
                // this return leaves previousTime as is, so the next finger's move passes the time
                // check and can complete the set.
                if (manipulators.Count > 1)
                {
                    foreach (var state in manipulators)
                    {
                        if (!state.CurrentPoint.HasValue)
                        {
                            return;
                        }
                    }
                }
                RaiseDelta(timeStamp, deviceType);
                previousTime = timeStamp;
                // Each fresh point becomes the previous point and CurrentPoint is cleared, so the
                // next delta needs new samples from every finger.
                foreach (var state in manipulators)
                {
                    state.PreviousPoint = state.CurrentPoint.Value;
                    state.CurrentPoint = null;
                }
            }
        }

        /// <summary>
        /// Fires completed arguments left by an earlier step, if any, once the pointer is released.
        /// </summary>
        public void PointerUp(uint id, PointerDeviceType deviceType)
        {
            if (completedEventArgs != null)
            {
                if (completedEventArgs is ManipulationCompletedEventArgs)
                {
                    routedEventsProvider.FireRoutedEvent(ManipulationEventType.ManipulationCompleted, completedEventArgs);
                }
                completedEventArgs = null;
            }
        }



        /// <summary>
        /// Unregistered pointers are ignored; after removal, the outcome depends on process.
        /// </summary>
        public void PreviewPointerUp(uint id, PointerDeviceType deviceType)
        {
            if (!manipulators.Contains(id))
            {
                return;
            }

            manipulators.Remove(id);
            if (process == Process.Started)
            {

                // Only the last finger leaving a started manipulation ends it: with any inertia
                // mode the release velocities go to inertia, otherwise it completes. Lifting one
                // of several fingers just drops it from the centroid.
                if (manipulators.Count == 0)
                {
                    if (IsModeEnable(ManipulationModes.TranslateInertia) || IsModeEnable(ManipulationModes.ScaleInertia) || IsModeEnable(ManipulationModes.RotateInertia))
                    {
                        StartInertiaLater();
                    }
                    else
                    {
                        Complete();
                    }
                }
            }
            else if (process == Process.Started || process == Process.InertiaStarted)
            {
                // A pointer released while inertia runs ends the inertia and raises Completed.
                Complete();
            }
            else if (process == Process.Starting)
            {
                // A finger lifted before the manipulation started ends it without a Completed
                // event.
                Complete(false);
            }
        }

        /// <summary>
        /// Computes one step from the centroid change and finger spread, adds it to the running
        /// totals and history, then raises Started on the first step and Delta.
        /// </summary>
        private void RaiseDelta(long timeStamp, PointerDeviceType d)
        {
            int offsetX, offsetY;
            Point currentOrigin;
            double rotation, scale, expansion;
            ComputeDeltaOffset(out offsetX, out offsetY, out currentOrigin);

            ComputeDeltaZoom(out rotation, out scale, out expansion);

            this.cumulativeTranslateX += offsetX;
            this.cumulativeTranslateY += offsetY;
            this.cumulativeScale *= scale;
            this.cumulativeExpansion += expansion;
            this.cumulativeRotation += rotation;

            // The snap stores the time since the previous delta, not an absolute time, and
            // DeltaHistory divides by it.
            deltaHistory.Enqueue(new DeltaSnap()
            {
                timeStamp = timeStamp - previousTime,
                translateX = offsetX,
                translateY = offsetY,
                expansion = expansion,
                rotation = rotation
            });

            this.pointerDeviceType = d;
            this.cumulativeOrigin = currentOrigin;

            // In any other state, such as during inertia, the step only updates the totals and
            // history.
            if (process == Process.Starting || process == Process.Started)
            {
                if (process == Process.Starting)
                {
                    // If the Started handler completes the manipulation, Complete has already
                    // reset everything, so no Delta follows.
                    if (RaiseDeltaStarted(d))
                    {
                        return;
                    }
                }

                // This step's values, sent alongside the running totals from GetManipulationDelta.
                var cumulative = new ManipulationDelta()
                {
                    Expansion = (float)expansion,
                    Rotation = (float)rotation,
                    Scale = (float)scale,
                    Translation = new Point(offsetX, offsetY)
                };

                var velocities = new ManipulationVelocities(deltaHistory);

                var deltaEventArgs = new ManipulationDeltaEventArgs(GetManipulationDelta(), cumulative, false,
                    currentOrigin, d, velocities);

                routedEventsProvider.FireRoutedEvent(ManipulationEventType.ManipulationDelta, deltaEventArgs);
                // A handler can end the manipulation by setting IsComplete.
                if (deltaEventArgs.IsComplete)
                {
                    Complete();
                    return;
                }
            }
        }

        private bool RaiseDeltaStarted(PointerDeviceType d)
        {
            // Switched first so Started is raised only once per manipulation.
            process = Process.Started;
            var args = new ManipulationStartedEventArgs(manipulators.Count, GetManipulationDelta(), manipulators.ItemAt(0).InitialPoint, d);
            routedEventsProvider.FireRoutedEvent(ManipulationEventType.ManipulationStarted, args);
            if (args.IsComplete)
            {
                Complete();
                return true;
            }

            return false;
        }

        private void ComputeTranslateLocked(int offsetX, int offsetY)
        {
            bool xLocked, yLocked;
            ManipulationHelper.GetTranslateLocked(offsetX, offsetY, out xLocked, out yLocked);
            TranslateXLocked = xLocked;
            TranslateYLocked = yLocked;
        }

        /// <summary>
        /// Translation is the centroid movement truncated toward zero, e.g. centroid (10, 10) to
        /// (13.7, 9.2) gives offsets 3 and 0; currentOrigin is the truncated new centroid.
        /// </summary>
        private void ComputeDeltaOffset(out int offsetX, out int offsetY, out Point currentOrigin)
        {
            offsetX = 0;
            offsetY = 0;

            PointF currentPoint;
            PointF previousPoint;
            GetCentroid(out currentPoint, out previousPoint);
            currentOrigin = new Point((int)currentPoint.X, (int)currentPoint.Y);
            offsetX = (int)(currentPoint.X - previousPoint.X);
            offsetY = (int)(currentPoint.Y - previousPoint.Y);
        }

        /// <summary>
        /// Single-finger rotation comes only from a valid pivot with Rotate on, and scale stays 1;
        /// with several fingers the multi-touch result replaces all three values. Angles are
        /// computed in radians and returned in degrees.
        /// </summary>
        private void ComputeDeltaZoom(out double rotation, out double scale, out double expansion)
        {
            rotation = 0;
            scale = 1;
            expansion = 0;
            if (IsModeEnable(ManipulationModes.Rotate) && manipulators.Count == 1 && IsInertiaPivotEnable())
            {
                rotation = AngleBetween(manipulators.ItemAt(0).CurrentPoint.Value, manipulators.ItemAt(0).PreviousPoint, pivot);
            }

            if (manipulators.Count > 1)
            {
                ComputeMultiTouchDeltaZoom(out rotation, out scale, out expansion);
            }

            rotation = (rotation / System.Math.PI) * 180;
        }

        /// <summary>
        /// Uses only fingers at least minDistance from the centroid in both samples. Scale is total
        /// current over total previous distance and expansion the average change per finger, e.g.
        /// two fingers each moving from 50 to 60 away give 120 / 100 = 1.2 and expansion 10.
        /// Rotation averages each finger's angle change around the centroid, or around the pivot
        /// center when one is set.
        /// </summary>
        private void ComputeMultiTouchDeltaZoom(out double rotation, out double scale, out double expansion)
        {
            PointF currentPoint, previousPoint;
            GetCentroid(out currentPoint, out previousPoint);
            bool desiredRotationPivot = IsInertiaPivotEnable();
            Point desiredRotationCenter = desiredRotationPivot ? pivot.Center : Point.Empty;

            var angleSum = 0.0;
            rotation = 0.0;
            scale = 1.0;
            expansion = 0.0;
            var contributionsSum = 0;
            var contibutionsCount = 0;
            double sumOlds = 0;
            double sumNews = 0;

            for (int n = 0; n < manipulators.Count; ++n)
            {
                Point newLocation = manipulators.ItemAt(n).CurrentPoint.Value;
                Point oldLocation = manipulators.ItemAt(n).PreviousPoint;

                // Despite the names, oldDistance is the current distance to the current centroid
                // and newDistance the previous distance to the previous centroid.
                double oldDistance = LineLength(newLocation, currentPoint);
                double newDistance = LineLength(oldLocation, previousPoint);

                var vector1 = desiredRotationPivot
                    ? new PointF(oldLocation.X - desiredRotationCenter.X, oldLocation.Y - desiredRotationCenter.Y)
                    : new PointF(oldLocation.X - previousPoint.X, oldLocation.Y - previousPoint.Y);

                var vector2 = desiredRotationPivot
                    ? new PointF(newLocation.X - desiredRotationCenter.X, newLocation.Y - desiredRotationCenter.Y)
                    : new PointF(newLocation.X - currentPoint.X, newLocation.Y - currentPoint.Y);

                // Without a pivot desiredRotationCenter is Point.Empty, so these distances are
                // measured from (0, 0).
                double distanceFromOrigin = LineLength(oldLocation, desiredRotationCenter);
                double distanceFromOrigin2 = LineLength(newLocation, desiredRotationCenter);
                // Both distances are at least minDistance here, which keeps sumNews above zero for
                // the scale ratio.
                if (newDistance >= minDistance && oldDistance >= minDistance)
                {
                    ++contibutionsCount;
                    sumOlds += oldDistance;
                    sumNews += newDistance;

                    // A finger near the rotation center still counts for scale but not for
                    // rotation.
                    if (desiredRotationPivot)
                    {
                        if (distanceFromOrigin < minDistance)
                        {
                            continue;
                        }
                    }

                    if (distanceFromOrigin2 < minDistance)
                    {
                        continue;
                    }

                    var angle = AngleBetween(vector1, vector2);
                    angleSum += angle;
                    ++contributionsSum;
                }
            }

            // Rotation and scale are reported only when their modes are on; otherwise the step
            // carries rotation 0 and scale 1.
            if (contributionsSum > 0 && IsModeEnable(ManipulationModes.Rotate))
            {
                rotation = angleSum / contributionsSum;
            }
            else
            {
                rotation = 0;
            }

            if (contibutionsCount > 0 && IsModeEnable(ManipulationModes.Scale))
            {
                scale = sumOlds / sumNews;
                expansion = (sumOlds - sumNews) / contibutionsCount;
                // Becomes the current average spread, e.g. 60 in the example above, for inertia
                // scaling.
                cumulativeDistance = sumOlds / contibutionsCount;
            }
            else
            {
                cumulativeDistance = 0;
            }
        }

        /// <summary>
        /// Rotation of one finger about the pivot, damped by min(1, (distance / radius)^4) at the
        /// previous point: a finger at half the radius gets weight 1/16, one beyond it full weight.
        /// A NaN angle counts as no rotation.
        /// </summary>
        private static double AngleBetween(PointF currentPoint, PointF previousPoint, ManipulationPivot pivot)
        {
            var center = new PointF(pivot.Center.X, pivot.Center.Y);
            var previousVector = new PointF(previousPoint.X - center.X, previousPoint.Y - center.Y);
            var currentVector = new PointF(currentPoint.X - center.X, currentPoint.Y - center.Y);
            double weight = (float)System.Math.Min(1.0, System.Math.Pow(LineLength(previousPoint, center) / pivot.Radius, 4.0));
            double angle = AngleBetween(previousVector, currentVector);
            if (double.IsNaN(angle))
            {
                return 0;
            }
            return angle * weight;
        }

        /// <summary>
        /// Signed angle from vector1 to vector2 in radians, wrapped into -π..π, e.g. from 170° to
        /// -170° the raw difference -340° becomes +20°.
        /// </summary>
        public static double AngleBetween(PointF vector1, PointF vector2)
        {
            double value = System.Math.Atan2(vector2.Y, vector2.X) - System.Math.Atan2(vector1.Y, vector1.X);
            if (value > System.Math.PI)
            {
                value -= 2 * System.Math.PI;
            }
            else if (value < -System.Math.PI)
            {
                value += 2 * System.Math.PI;
            }
            return (float)value;
        }

        /// <summary>
        /// True when any of the given flags is set.
        /// </summary>
        private bool IsModeEnable(ManipulationModes mode)
        {
            return (manipulationModes & mode) != 0;
        }

        private static double LineLength(PointF p1, PointF p2)
        {
            return System.Math.Sqrt((p2.X - p1.X) * (p2.X - p1.X) + (p2.Y - p1.Y) * (p2.Y - p1.Y));
        }

        /// <summary>
        /// Averages the previous and current points of all fingers; every finger needs a
        /// CurrentPoint, which PointerMove ensures before calling RaiseDelta, and there is at least
        /// one finger then.
        /// </summary>
        private void GetCentroid(out PointF currentPoint, out PointF previousPoint)
        {
            float previousX = 0;
            float previousY = 0;

            float currentX = 0;
            float currentY = 0;

            float count = manipulators.Count;
            foreach (var touch in manipulators)
            {
                previousX += touch.PreviousPoint.X;
                previousY += touch.PreviousPoint.Y;
                currentX += touch.CurrentPoint.Value.X;
                currentY += touch.CurrentPoint.Value.Y;
            }

            previousPoint = new PointF(previousX / count, previousY / count);
            currentPoint = new PointF(currentX / count, currentY / count);
        }

        /// <summary>
        /// A pivot counts only when it exists and its Radius is a number.
        /// </summary>
        private bool IsInertiaPivotEnable()
        {
            return pivot != null && !double.IsNaN(pivot.Radius);
        }

        /// <summary>
        /// Lets the ManipulationStarting handler pick modes and a pivot. An empty choice ends the
        /// gesture at once without a Completed event; otherwise the choice is stored and process
        /// becomes Starting.
        /// </summary>
        private bool Start(Point point, PointerDeviceType pointerDeviceType)
        {
            var args = new ManipulationStartingEventArgs(manipulationModes, null, point, pointerDeviceType);
            routedEventsProvider.FireRoutedEvent(ManipulationEventType.ManipulationStarting, args);
            ManipulationMode = args.Mode;
            if (args.Mode == default(ManipulationModes))
            {
                Complete(false);
                return false;
            }
            else
            {
                manipulationModes = args.Mode;
                pivot = args.Pivot;
            }

            process = Process.Starting;
            return true;
        }

        /// <summary>
        /// Ends the manipulation from any state: stops the inertia timer, optionally raises
        /// Completed with the final totals and velocities, then clears history, pointers, pivot,
        /// totals, locks and modes.
        /// </summary>
        public void Complete(bool raisEvent = true)
        {
            // Read before process is reset, since afterwards it would always be NotStart.
            var isInertia = process == Process.InertiaStarted;
            process = Process.NotStart;
            // Stopped and disposed so no further tick runs InertiaProcess after the reset.
            if (this.inertiaTimer != null)
            {
                this.inertiaTimer.Stop();
                this.inertiaTimer.Dispose();
                this.inertiaTimer = null;
            }

            if (raisEvent)
            {
                var complteArgs = new ManipulationCompletedEventArgs(GetManipulationDelta(), isInertia, Point.Round(cumulativeOrigin), pointerDeviceType, new ManipulationVelocities(deltaHistory));
                if (IsInertia)
                {
                    completedEventArgs = complteArgs;
                }
                else
                {
                    routedEventsProvider.FireRoutedEvent(ManipulationEventType.ManipulationCompleted, complteArgs);
                }
            }

            deltaHistory.Clear();
            manipulators.Clear();
            pivot = null;
            cumulativeTranslateX = 0;
            cumulativeTranslateY = 0;
            cumulativeScale = 1;
            cumulativeRotation = 0;
            cumulativeExpansion = 0;
            TranslateXLocked = false;
            TranslateYLocked = false;
            manipulationModes = default(ManipulationModes);
        }

        /// <summary>
        /// Starts inertia after the last finger lifts. Release velocities from deltaHistory are
        /// kept only for the enabled inertia kinds; if all are zero the manipulation simply
        /// completes. Otherwise the InertiaStarting handler may replace the behaviours,
        /// non-positive decelerations get defaults, and a 1 ms WinForms timer runs InertiaProcess
        /// on the captured data until it completes.
        /// </summary>
        private void StartInertiaLater()
        {
            var data = new InertiaData();
            var velocities = new ManipulationVelocities(deltaHistory);
            data.CurrentTranslateXVelocity = IsModeEnable(ManipulationModes.TranslateInertia) ? velocities.Linear.X : 0;
            data.CurrentTranslateYVelocity = IsModeEnable(ManipulationModes.TranslateInertia) ? velocities.Linear.Y : 0;
            data.CurrentExpansionVelocity = IsModeEnable(ManipulationModes.ScaleInertia) ? velocities.Expansion : 0;
            data.CurrentRotationVelocity = IsModeEnable(ManipulationModes.RotateInertia) ? velocities.Angular : 0;

            if (data.CurrentTranslateXVelocity == 0 && data.CurrentTranslateYVelocity == 0 && data.CurrentExpansionVelocity == 0 && data.CurrentRotationVelocity == 0)
            {
                Complete();
                return;
            }

            data.TranslateBehavior = new InertiaTranslationBehavior(data.CurrentTranslateXVelocity, data.CurrentTranslateYVelocity);
            data.ExpansionBehavior = new InertiaExpansionBehavior(data.CurrentExpansionVelocity);
            data.RotationBehavior = new InertiaRotationBehavior(data.CurrentRotationVelocity);

            // The event reports the velocities actually used, zero for disabled kinds.
            velocities = new ManipulationVelocities(data.CurrentTranslateXVelocity, data.CurrentTranslateYVelocity, data.CurrentRotationVelocity, data.CurrentExpansionVelocity);
            var initialArgs = new ManipulationInertiaStartingEventArgs(GetManipulationDelta(), new ManipulationDelta(),
                pointerDeviceType, velocities, data.ExpansionBehavior, data.RotationBehavior, data.TranslateBehavior);

            // The handler may swap the behaviours, so they are read back from the arguments
            // afterwards.
            routedEventsProvider.FireRoutedEvent(ManipulationEventType.ManipulationInertiaStarting, initialArgs);
            data.TranslateBehavior = initialArgs.TranslationBehavior;
            data.ExpansionBehavior = initialArgs.ExpansionBehavior;
            data.RotationBehavior = initialArgs.RotationBehavior;
            // Translation gets a default only when neither axis decelerates.
            if (data.TranslateBehavior.XDeceleration <= 0 && data.TranslateBehavior.YDeceleration <= 0)
            {
                data.TranslateBehavior.DecelerationInternal = 0.0096;
            }

            if (data.ExpansionBehavior.DecelerationInternal <= 0)
            {
                data.ExpansionBehavior.DecelerationInternal = 0.002;
            }

            if (data.RotationBehavior.DecelerationInternal <= 0)
            {
                data.RotationBehavior.DecelerationInternal = 0.003;
            }

            // DateTime ticks of 100 ns time the inertia, apart from the pointer timestamps.
            var time = DateTime.UtcNow.Ticks;
            data.StartTime = time;
            data.LastTime = time;

            process = Process.InertiaStarted;
            this.inertiaTimer = new System.Windows.Forms.Timer { Interval = 1 };
            this.inertiaTimer.Start();
            // Tick is raised through the UI message loop, so attaching the handler just after
            // Start still catches the first tick.
            this.inertiaTimer.Tick += (s, e) => { InertiaProcess(data); };
        }

        /// <summary>
        /// One inertia step: each velocity drops linearly toward zero for the elapsed time, the
        /// mean of old and new velocity times that time gives the movement, and the step is raised
        /// as an inertial Delta. E.g. 1.0 per millisecond with deceleration 0.0096 over 10 ms
        /// (100000 ticks) becomes 0.904, averages 0.952 and moves 9.52.
        /// </summary>
        private void InertiaProcess(InertiaData data)
        {
            var currentTime = DateTime.UtcNow.Ticks;
            var lastTime = data.LastTime;
            var ticksSinceLastUpdateCall = currentTime - lastTime;

            double initialTranslateXVelocity, initialTranslateYVelocity, initialExpansionVelocity, initialRotationVelocity;
            bool stopManipulation;
            double deltaX, deltaY, deltaZoom,deltaExpansion,deltaRotation;

            initialTranslateXVelocity = data.CurrentTranslateXVelocity;
            initialTranslateYVelocity = data.CurrentTranslateYVelocity;
            initialExpansionVelocity = data.CurrentExpansionVelocity;
            initialRotationVelocity = data.CurrentRotationVelocity;

            data.CurrentTranslateXVelocity = GetDecelerationVelocity(ticksSinceLastUpdateCall,
                data.TranslateBehavior.XDeceleration, data.CurrentTranslateXVelocity);
            data.CurrentTranslateYVelocity = GetDecelerationVelocity(ticksSinceLastUpdateCall,
                data.TranslateBehavior.YDeceleration, data.CurrentTranslateYVelocity);
            data.CurrentExpansionVelocity = GetDecelerationVelocity(ticksSinceLastUpdateCall,
                data.ExpansionBehavior.DecelerationInternal, data.CurrentExpansionVelocity);
            data.CurrentRotationVelocity = GetDecelerationVelocity(ticksSinceLastUpdateCall,
                data.RotationBehavior.DecelerationInternal, data.CurrentRotationVelocity);

            initialTranslateXVelocity = (initialTranslateXVelocity + data.CurrentTranslateXVelocity) / 2.0;
            initialTranslateYVelocity = (initialTranslateYVelocity + data.CurrentTranslateYVelocity) / 2.0;
            initialExpansionVelocity = (initialExpansionVelocity + data.CurrentExpansionVelocity) / 2.0;
            initialRotationVelocity = (initialRotationVelocity + data.CurrentRotationVelocity) / 2.0;

            data.LastTime = currentTime;
            stopManipulation = false;
            // Stopping needs both the previous and the new velocity at zero, so the tick that
            // reaches zero still moves and the following one ends.
            if (IsZero(initialTranslateXVelocity) && IsZero(initialTranslateYVelocity) && IsZero(initialExpansionVelocity) && IsZero(initialRotationVelocity))
            {
                stopManipulation = true;
            }

            // Dividing ticks by 10000 gives milliseconds, the unit the velocities are per.
            deltaX = (ticksSinceLastUpdateCall * initialTranslateXVelocity) / 10000.0;
            deltaY = (ticksSinceLastUpdateCall * initialTranslateYVelocity) / 10000.0;
            deltaExpansion= ticksSinceLastUpdateCall * initialExpansionVelocity / 10000.0; 
            deltaRotation  = ticksSinceLastUpdateCall * initialRotationVelocity / 10000.0;
            deltaZoom = 1;

            // Expansion becomes scale relative to the finger spread, as if both ends moved by
            // deltaExpansion: spread 60 and expansion 3 give (60 + 6) / 60 = 1.1. If the spread
            // would go negative, expansion is cut so the new spread is 2.
            if (cumulativeDistance > 0)
            {
                if (cumulativeDistance + deltaExpansion * 2 < 0)
                {
                    deltaExpansion = -cumulativeDistance / 2.0 + 1;
                }

                if (cumulativeDistance != 0)
                {
                    deltaZoom = (cumulativeDistance + deltaExpansion * 2) / cumulativeDistance;
                }
            }

            cumulativeExpansion += deltaExpansion;
            cumulativeRotation += deltaRotation; 

            cumulativeTranslateX += deltaX;
            cumulativeTranslateY += deltaY;
            cumulativeScale *= deltaZoom;
            cumulativeDistance += deltaExpansion;

            cumulativeOrigin = new PointF((float)(cumulativeOrigin.X + deltaX), (float)(cumulativeOrigin.Y + deltaY));

            // Translation is emitted in whole units with fractions carried in the remainders, e.g.
            // 9.52 sends 9 and keeps 0.52, while a step whose remainder is still below 1 sends 0.
            data.DeltaXRemainder += deltaX;
            data.DeltaYRemainder += deltaY;


            // On the last step the rounded remainders are flushed; if they round to zero, no
            // further Delta is raised.
            if (stopManipulation)
            {
                deltaX = System.Math.Round(data.DeltaXRemainder);
                deltaY = System.Math.Round(data.DeltaYRemainder);
                if (IsZero(deltaX) && IsZero(deltaY))
                {
                    Complete();
                    return;
                }
            }
            else
            {
                if (System.Math.Abs(data.DeltaXRemainder) >= 1.0)
                {
                    deltaX = (int)data.DeltaXRemainder;
                    data.DeltaXRemainder -= deltaX;
                }

                if (System.Math.Abs(data.DeltaYRemainder) >= 1.0)
                {
                    deltaY = (int)data.DeltaYRemainder;
                    data.DeltaYRemainder -= deltaY;
                }
            }

            var delta = new ManipulationDelta()
            {
                Translation = new Point((int)deltaX, (int)deltaY),
                Scale = (float)deltaZoom,
                Expansion = (float)deltaExpansion,
                Rotation = (float)deltaRotation
            };
            // Velocities in the event are the decayed ones after this step.
            var velocities = new ManipulationVelocities(data.CurrentTranslateXVelocity,data.CurrentTranslateYVelocity, data.CurrentRotationVelocity, data.CurrentExpansionVelocity);
            var args = new ManipulationDeltaEventArgs(GetManipulationDelta(), delta, true, Point.Round(cumulativeOrigin), pointerDeviceType, velocities);
            routedEventsProvider.FireRoutedEvent(ManipulationEventType.ManipulationDelta, args);
            if (args.IsComplete)
            {
                Complete();
                return;
            }

            if (stopManipulation)
            {
                Complete();
            }
        }

        /// <summary>
        /// Moves a velocity toward zero by deceleration per millisecond of elapsed ticks and stops
        /// at zero instead of reversing, e.g. -0.05 with deceleration 0.003 over 20 ms would reach
        /// +0.01 and returns 0.
        /// </summary>
        private double GetDecelerationVelocity(long elapsedTime, double deceleration, double cumulative)
        {
            if (IsZero(cumulative))
            {
                return 0;
            }

            double resultingVelocity;

            if (cumulative < 0)
            {
                resultingVelocity = cumulative + (deceleration * elapsedTime / 10000);
            }
            else
            {
                resultingVelocity = cumulative - (deceleration * elapsedTime / 10000);
            }

            if ((resultingVelocity < 0 && cumulative > 0) || (resultingVelocity > 0 && cumulative < 0))
            {
                resultingVelocity = 0.0;
            }

            return resultingVelocity;
        }

        /// <summary>
        /// Running totals as a ManipulationDelta; translation is truncated to whole units.
        /// </summary>
        private ManipulationDelta GetManipulationDelta()
        {
            return new ManipulationDelta()
            {
                Expansion = (float)cumulativeExpansion,
                Rotation = (float)cumulativeRotation,
                Scale = (float)cumulativeScale,
                Translation = new Point((int)cumulativeTranslateX, (int)cumulativeTranslateY)
            };
        }

        /// <summary>
        /// Per-inertia state owned by the timer's handler; LastTime advances each tick so every
        /// step uses the time since the previous tick.
        /// </summary>
        private class InertiaData
        {
            public double CurrentTranslateXVelocity;
            public double CurrentTranslateYVelocity;
            public double CurrentExpansionVelocity;
            public double CurrentRotationVelocity;
            public InertiaTranslationBehavior TranslateBehavior;
            public InertiaExpansionBehavior ExpansionBehavior;
            public InertiaRotationBehavior RotationBehavior;
            public long StartTime;
            public long LastTime;
            public double DeltaXRemainder;
            public double DeltaYRemainder;
        }

        /// <summary>
        /// True only while the inertia timer drives the manipulation.
        /// </summary>
        public bool IsInertia => process == Process.InertiaStarted;

        /// <summary>
        /// The tolerance is the double machine epsilon, so only values practically zero count.
        /// </summary>
        private static bool IsZero(double num)
        {
            return System.Math.Abs(num) <= 2.220446049250313e-16;
        }
    }
}
