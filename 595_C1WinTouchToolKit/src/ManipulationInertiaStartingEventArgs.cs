namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Provides data about the manipulation inertia starting event.
    /// </summary>
    public class ManipulationInertiaStartingEventArgs : TouchRoutedEventArgs
    {
        private ManipulationDelta _cumulative;
        private ManipulationDelta _delta;
        private PointerDeviceType _pointerDeviceType;
        private ManipulationVelocities _velocities;
        private InertiaExpansionBehavior _expansionBehavior;
        private InertiaRotationBehavior _rotationBehavior;
        private InertiaTranslationBehavior _translationBehavior;

        /// <summary>
        /// The three behaviors are handed in by the caller, so a handler that changes their
        /// properties changes the objects the caller holds.
        /// </summary>
        internal ManipulationInertiaStartingEventArgs(ManipulationDelta cumulative, ManipulationDelta delta,
            PointerDeviceType pointerDeviceType, ManipulationVelocities velocities, InertiaExpansionBehavior expansionBehavior,
            InertiaRotationBehavior rotationBehavior, InertiaTranslationBehavior translationBehavior)
        {
            _cumulative = cumulative;
            _delta = delta;
            _pointerDeviceType = pointerDeviceType;
            _velocities = velocities;
            _expansionBehavior = expansionBehavior;
            _rotationBehavior = rotationBehavior;
            _translationBehavior = translationBehavior;
        }

        /// <summary>
        /// Gets the total change of the manipulation since the manipulation began.
        /// </summary>
        public ManipulationDelta Cumulative
        {
            get { return _cumulative; }
        }

        /// <summary>
        /// Gets the progress made by the manipulation since the last delta was reported.
        /// </summary>
        public ManipulationDelta Delta
        {
            get { return _delta; }
        }

        /// <summary>
        /// Gets the type of device that initiated the event.
        /// </summary>
        public PointerDeviceType PointerDeviceType
        {
            get { return _pointerDeviceType; }
        }

        /// <summary>
        /// Gets the velocities of movement, expansion, and rotation.
        /// </summary>
        public ManipulationVelocities Velocities
        {
            get { return _velocities; }
        }

        /// <summary>
        /// Gets the expansion behavior to use for inertia.
        /// </summary>
        public InertiaExpansionBehavior ExpansionBehavior
        {
            // Handlers can tune the returned object's properties but cannot swap the object
            // itself, because the setter is internal.
            get { return _expansionBehavior; }
            internal set { _expansionBehavior = value; }
        }

        /// <summary>
        /// Gets the rotation behavior to use for inertia.
        /// </summary>
        public InertiaRotationBehavior RotationBehavior
        {
            // Same rule as ExpansionBehavior: the object's properties can be changed from outside,
            // but not the reference.
            get { return _rotationBehavior; }
            internal set { _rotationBehavior = value; }
        }

        /// <summary>
        /// Gets the translation behavior to use for inertia.
        /// </summary>
        public InertiaTranslationBehavior TranslationBehavior
        {
            // Same rule as ExpansionBehavior: the object's properties can be changed from outside,
            // but not the reference.
            get { return _translationBehavior; }
            internal set { _translationBehavior = value; }
        }
    }
}
