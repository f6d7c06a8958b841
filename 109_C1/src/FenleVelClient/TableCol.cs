using System.ComponentModel;
using System.Drawing;

namespace C1.FenleVelClient
{
    /// <summary>
    /// Defines a single column in a table.
    /// </summary>
    internal class TableCol : TableVector
    {
        /// <summary>
        /// This shares the value 0x0004 with TableVector.f_isSplittable in the same m_flags word,
        /// so the two cannot both be used independently.
        /// </summary>
        internal const int f_stretchWhole          = 0x0004;
        internal const StretchColumnEnum StretchColumnDefault = StretchColumnEnum.Default;

        [System.Xml.Serialization.XmlAttribute("Stretch")]
        [DefaultValue(StretchColumnEnum.Default)]
        private StretchColumnEnum m_stretchColumn;
        
        internal TableCol() { }
        internal TableCol(TableVectorCollection owner, int ordinal) : base(owner, ordinal) { }
	
        /// <summary>
        /// Synchronize the options from another tablecol
        /// </summary>
        /// <param name="source"></param>
        public override void Synchronize(TableVector source)
        {
            // The base copies the common settings; stretch is copied only when the source is also
            // a column, otherwise the current value is kept.
            base.Synchronize(source);
            TableCol sourceTableCol = source as TableCol;
            if (sourceTableCol != null)
            {
                this.m_stretchColumn = sourceTableCol.m_stretchColumn;
            }
        }

        /// <summary>
        /// Gets the TableColCollection object that owns this TableCol object. 
        /// </summary>
        /// <returns>A <see cref="TableColCollection" /> object.</returns>	
        public new TableColCollection Owner
        {
            get { return (TableColCollection)base.Owner; }
        }

        /// <summary>
        /// Gets the width of a column in a table using a <see cref="Unit" /> object.
        /// </summary>
        /// <returns>A <see cref="Unit" /> object.</returns>		
        public Unit Width
        {
            // Width is an alias for the shared Size.
            get { return this.Size; }
            set { this.Size = value; }
        }
		
        /// <summary>
        /// Gets or sets the stretching behavior of the column.
        /// </summary>
        public StretchColumnEnum Stretch
        { 
            get { return m_stretchColumn; }
            set { m_stretchColumn = value; }
        }
    }
}
