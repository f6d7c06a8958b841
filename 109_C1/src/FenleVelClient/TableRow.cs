using System.ComponentModel;

namespace C1.FenleVelClient
{
    /// <summary>
    /// Defines a single row in a table.
    /// </summary>
    internal class TableRow : TableVector
    {
        /// <summary>
        /// Value used when a row has no explicit stretch setting.
        /// </summary>
        internal const StretchRowEnum stretchRowDefault = StretchRowEnum.Default;

        [System.Xml.Serialization.XmlAttribute("Stretch")]
        [DefaultValue(StretchRowEnum.Default)]
        private StretchRowEnum m_stretchRow;
        
        /// <summary>
        /// No other public constructors
        /// </summary>
        internal TableRow() { }
        internal TableRow(TableVectorCollection owner, int ordinal) : base(owner, ordinal) { }
	
        /// <summary>
        /// Returns the <see cref="TableRowCollection" /> object that owns this TableRow object. 
        /// </summary>
        /// <returns>A <see cref="TableRowCollection" /> object.</returns>
        public new TableRowCollection Owner { get { return (TableRowCollection)base.Owner; } }

        /// <summary>
        /// Gets the height of a row in a table using a <see cref="Unit" /> object.
        /// </summary>
        /// <returns>A <see cref="Unit" /> object.</returns>		
        public Unit Height
        { 
            // Height is an alias for the shared Size, so setting either changes the other.
            get { return this.Size; }
            set { this.Size = value; }
        }


        /// <summary>Gets or sets the stretching behavior of the row.</summary>
        public StretchRowEnum Stretch
        { 
            get { return m_stretchRow; }
            set { m_stretchRow = value; }
        }
    }
}
