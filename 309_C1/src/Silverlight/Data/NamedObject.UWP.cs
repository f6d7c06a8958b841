/*
 * Base for named data objects: stores a name, empty by default, and a property dictionary that is
 * created on the first read of ExtendedProperties.
 */
namespace C1.Silverlight.Data
{
    internal class NamedObject
    {
        string _name = string.Empty;
        PropertyCollection _xp;
        public NamedObject()
        {
        }

        /// <summary>
        /// Gets or sets the name of the object.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public PropertyCollection ExtendedProperties
        {
            get
            {
                if (_xp == null)
                {
                    _xp = new PropertyCollection();
                }
                return _xp;
            }
        }
        /// <summary>
        /// Returns the dictionary without creating it, so callers get null when ExtendedProperties
        /// was never read.
        /// </summary>
        internal PropertyCollection GetExtendedProperties()
        {
            return _xp;
        }
    }
}
