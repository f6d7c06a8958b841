using System;


namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// The event args of the number argument change.
    /// </summary>
    internal class SpinEventArgs : EventArgs
    {
        private readonly SpinDirection _type;

        /// <summary>
        /// Carries only which spin button was pressed. The value is fixed once the object is
        /// created.
        /// </summary>
        public SpinEventArgs(SpinDirection type)
        {
            _type = type;
        }

        public SpinDirection Direction
        {
            get { return _type; }
        }
    }
}
