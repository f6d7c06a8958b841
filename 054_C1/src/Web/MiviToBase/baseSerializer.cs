using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;

namespace C1.Web.MiviToBase
{
	/// <summary>
	/// Holds a serialized property value and whether it has been assigned.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
    public abstract class baseSerializer
    {
        private string m_value = String.Empty;

        /// <summary>
        /// Gets or sets the serialized value of the property.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DefaultValue("")]
        public string Value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
                isModified = true;
            }
        }

        internal bool isModified = false;

        public baseSerializer()
        {
        }
    }
}
