using System;
using System.Collections.ObjectModel;

namespace C1.ZenraFen
{
	/// <summary>
    /// The collection of conditional formattings in an <see cref="XLSheet"/> worksheet.
	/// </summary>
	public class XLConditionalFormattingCollection : Collection<XLConditionalFormatting>
	{
		#region Fields (1)

        private XLSheet _sheet;
		#endregion
		#region Constructors (1)

		/// <summary>
        /// Initializes a new instance of the <see cref="XLConditionalFormattingCollection"/> class.
        /// </summary>
        internal XLConditionalFormattingCollection(XLSheet sheet)
		{
            Sheet = sheet;
        }

		#endregion
		#region Properties (1)

        /// <summary>
        /// Gets the <see cref="XLSheet"/> this collection belongs to.
        /// </summary>
        public XLSheet Sheet
        {
            get { return _sheet; }
            private set { _sheet = value; }
        }

        #endregion

        #region Methods (1)
        
        internal XLConditionalFormattingCollection Clone(XLSheet sheet)
        {
            XLConditionalFormattingCollection cln = new XLConditionalFormattingCollection(sheet);
            foreach (XLConditionalFormatting cfmt in this)
            {
                cln.Add(cfmt.Clone());
            }
            return cln;
        }

		internal void Load(BiffReader br)
		{
            switch ((BiffCode)br.Code)
            {
                case BiffCode.CONDFMT:
                    XLConditionalFormatting cf = new XLConditionalFormatting();
                    cf.Load(br);
                    Add(cf);
                    break;
                // A CF record belongs to the most recent CONDFMT and fills its first rule that is
                // still empty. When there is no CONDFMT, or every rule is already filled, the
                // record is ignored.
                case BiffCode.CF: // based on last conditional formatting
                    if (Count > 0)
                    {
                        foreach (XLConditionalFormattingRule rule in this[Count - 1].Rules)
                        {
                            if (rule.IsEmpty)
                            {
                                rule.Load(br, Sheet);
                                break;
                            }
                        }
                    }
                    break;
            }
		}

        internal void Save(BiffWriter bw)
        {
            int index = 0;
            foreach (XLConditionalFormatting cf in this)
            {
                // Conditional Formatting Range List
                if (cf.Rules.Count == 0 || (byte)cf.Rules[0].Type > 4 || cf.Ranges.Count == 0)
                    continue;

                cf.Save(bw, index++);
                // The CF records must come right after their CONDFMT, matching the order Load
                // relies on. Formattings with no ranges are skipped above, so these rules always
                // follow their own CONDFMT.
                foreach (XLConditionalFormattingRule rule in cf.Rules)
                {
                    rule.Save(bw, Sheet);                    
                }
            }
        }

		#endregion
	}
}
