namespace C1.BarCode
{
    /// <summary>
    /// Represents the barcode's module size.
    /// </summary>
    /// <seealso cref="QuietZone"/>
    public class ModuleSize
    {
        /// <summary>
        /// Receives ChangeValue calls when a width changes. It is set only through
        /// SetChangeListener, and a null listener turns notification off.
        /// </summary>
        private INotify _notify;
        private int _barWide = 2;
        private int _barNarrow = 1;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleSize"/> class. 
        /// </summary>
        public ModuleSize() { }

        /// <overloads>
        /// Initializes a new instance of the <see cref="ModuleSize"/> class.
        /// </overloads>
        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleSize"/> class specifying the sizes.
        /// </summary>
        /// <param name="barNarrow">Bar narrow size.</param>
        /// <param name="barWide">Bar wide size.</param>
        public ModuleSize(int barNarrow, int barWide)
        {
            // Setting the fields directly means construction raises no change notification.
            _barWide = barWide;
            _barNarrow = barNarrow;
        }

        /// <summary>
        /// Gets or sets the bar wide size.
        /// </summary>
        public int BarWide
        {
            get { return _barWide; }
            set
            {
                _barWide = value;
                NotifyChangeValue();
            }
        }
        /// <summary>
        /// Gets or sets the bar narrow size.
        /// </summary>
        public int BarNarrow
        {
            get { return _barNarrow; }
            set
            {
                _barNarrow = value;
                NotifyChangeValue();
            }
        }

        /// <summary>
        /// Only one listener is kept; a later call replaces the earlier one.
        /// </summary>
        internal void SetChangeListener(INotify notify)
        {
            _notify = notify;
        }

        /// <summary>
        /// Notifies attached controls of a value change.
        /// </summary>
        protected void NotifyChangeValue()
        {
            if (_notify != null)
            {
                _notify.ChangeValue(this);
            }
        }

        /// <summary>
        /// Converts the value of this object to its equivalent string representation (string
        /// format should return something like "Narrow=1;Wide=2" for this example).
        /// </summary>
        /// <returns>A string representation of this object instance.</returns>
        public override string ToString()
        {
            // Always gives the narrow width first, for example "Narrow=1;Wide=2".
            return string.Format("Narrow={0};Wide={1}", _barNarrow, _barWide);
        }
    }
}
