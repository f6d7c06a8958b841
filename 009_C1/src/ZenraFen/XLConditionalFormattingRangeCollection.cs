using System;
using System.Collections.ObjectModel;
using System.Text;

namespace C1.ZenraFen
{
	/// <summary>
	/// Collection of ranges associated with a <see cref="XLConditionalFormatting"/>.
	/// </summary>
	public class XLConditionalFormattingRangeCollection : Collection<XLRange>
	{
		#region Fields (2)

        private XLConditionalFormatting _parent;
		/// <summary>
		/// Read from and written to bit 0 of the CONDFMT flags word.
		/// </summary>
		private bool _toughRecalc = false;

		#endregion

		#region Constructors (1)

        internal XLConditionalFormattingRangeCollection(XLConditionalFormatting cf)
		{
            ConditionalFormatting = cf;
        }
		#endregion
		#region Properties (2)

        /// <summary>
        /// Gets the <see cref="XLConditionalFormatting"/> this collection belongs to.
        /// </summary>
        public XLConditionalFormatting ConditionalFormatting
        {
            get { return _parent; }
            private set { _parent = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to optimize worksheet calculation.
        /// </summary>
        public bool ToughRecalc
        {
            get { return _toughRecalc; }
            set { _toughRecalc = value; }
        }

        #endregion

        #region Overrides (1)
        
        /// <summary>
        /// Returns a <see cref="String"/> that represents the current 
        /// <see cref="XLConditionalFormattingRangeCollection"/>.
        /// </summary>
        public override string ToString()
        {
            // Ranges are joined with single spaces, and an empty collection gives an empty string.
            StringBuilder sb = new StringBuilder();
            foreach (XLRange rng in this)
            {
                if (sb.Length > 0) sb.Append(' ');
                sb.Append(rng);
            }
            return sb.ToString();
        }


        #endregion
    }
}
