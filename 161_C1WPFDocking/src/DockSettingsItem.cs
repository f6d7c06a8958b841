namespace C1.WPF.Docking
{
    /// <summary>
    /// Represents a setting applied to an <see cref="C1DockControl"/> object;
    /// </summary>
    public struct DockSettingsItem
    {
        /// <summary>
        /// Gets the part of an object that is saved in the settings.
        /// </summary>
        public object Object
        {
            // Only code inside this assembly assigns this value; external callers read it.
            get;
            internal set;
        }

        /// <summary>
        /// Gets the XML element of a setting.
        /// </summary>
        public System.Xml.Linq.XElement Element
        {
            // Pairs with Object so that one saved setting keeps its source part together with its
            // XML form.
            get;
            internal set;
        }
    }
}
