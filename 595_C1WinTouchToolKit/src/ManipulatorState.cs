/*
 * Tracks one pointer by ID: where it went down, the position used for the last delta, and a
 * pending current position that stays null until a new move sample arrives.
 */
using System.Drawing;

namespace C1.Win.TouchToolKit
{
    internal class ManipulatorState
    {
        private uint id;
        private Point initialPoint;
        private Point previousPoint;
        private Point? currentPoint;

        public ManipulatorState(uint id)
        {
            this.ID = id;
        }

        public uint ID { get => id; private set => id = value; }
        public Point InitialPoint { get => initialPoint; set => initialPoint = value; }
        public Point PreviousPoint { get => previousPoint; set => previousPoint = value; }
        public Point? CurrentPoint { get => currentPoint; set => currentPoint = value; }
    }
}
