using System;
using System.ComponentModel;
using C1.Framework;

namespace C1.Win.GaldaZo.GrapeCity.Editors.Fields
{
    /// <summary>
    /// Defines base class for named mask parts.
    /// </summary>
    public abstract class Field
    {
        /// <summary>
        /// Never null: the setter rejects null, and the field starts as an empty string to match
        /// the DefaultValue attribute.
        /// </summary>
        private string _name = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="Field"/> class.
        /// </summary>
        public Field()
        {
        }

        /// <summary>
        /// Gets or sets the unique name of the field in whole format.
        /// </summary>
        [DefaultValue("")]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                _name = value;
            }
        }
    }
}
