/*
 * Keeps the last ten manipulation steps and derives a velocity for one channel (translation X or
 * Y, expansion or rotation); each snap holds the step's values and the time elapsed since the
 * previous step.
 */
namespace C1.Win.TouchToolKit
{
    internal class DeltaHistory : HistoryCollection<DeltaSnap>
    {
        internal double GetVelocity(DeltaMode mode)
        {
            if (Count == 0)
            {
                return 0;
            }

            double sum = 0;

            // Newer entries sit at higher indexes and weigh more: weights 1..Count sum to n, e.g.
            // Count 3 gives weights 1, 2, 3 and n = 6; the weighted mean of value/time is then
            // scaled by 10000.
            int n = (1 + Count) * Count/2;

            for (int i = Count - 1; i >= 0; i--)
            {
                double delta = 0;

                if (mode == DeltaMode.TranslateX)
                {
                    delta = this[i].translateX;
                }
                else if (mode == DeltaMode.TranslateY)
                {
                    delta = this[i].translateY;
                }
                else if (mode == DeltaMode.Expansion)
                {
                    delta = this[i].expansion;
                }
                else if (mode == DeltaMode.Rotation)
                {
                    delta = this[i].rotation;
                }

                var velocity = ToVelocity(delta, this[i].timeStamp);
                velocity *= (i + 1);
                sum += velocity;
            }
            return sum / n * 10000;
        }

        private double ToVelocity(double value, long time)
        {
            return value / time;
        }

        public override void Enqueue(DeltaSnap snap)
        {
            base.Enqueue(snap);

            for (int i = 0; i < Count; ++i)
            {
                // Each match drops the oldest entry and steps i back so the shifted entries are
                // rescanned.
                if (snap.timeStamp - this[i].timeStamp > 200 * 1000)
                {
                    Dequeue();
                    --i;
                }
            }
        }
    }

    internal class DeltaSnap
    {
        internal long timeStamp;
        internal int translateX;
        internal int translateY;
        internal double rotation;
        internal double expansion;
    }
}
