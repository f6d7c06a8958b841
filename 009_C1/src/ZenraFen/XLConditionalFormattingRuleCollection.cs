using System.Collections.ObjectModel;

namespace C1.ZenraFen
{
	/// <summary>
	/// The collection of rules in a <see cref="XLConditionalFormatting"/>.
	/// </summary>
	public class XLConditionalFormattingRuleCollection : Collection<XLConditionalFormattingRule>
	{
		#region Fields (1)

        private XLConditionalFormatting _parent;
		#endregion
		#region Constructors (1)

		/// <summary>
        /// Initializes a new instance of the <see cref="XLConditionalFormattingRuleCollection"/> class.
        /// </summary>
        internal XLConditionalFormattingRuleCollection(XLConditionalFormatting cf)
		{
            ConditionalFormatting = cf;
        }

		#endregion
		#region Properties (1)

        /// <summary>
        /// Gets the <see cref="XLConditionalFormatting"/> this collection belongs to.
        /// </summary>
        public XLConditionalFormatting ConditionalFormatting
        {
            get { return _parent; }
            private set { _parent = value; }
        }
        
        #endregion

        #region Methods (1)
        
        /// <summary>
        /// Gives the copy a new parent. Each rule is cloned shallowly, so its Font, Border and
        /// Pattern objects stay shared with the source.
        /// </summary>
        internal XLConditionalFormattingRuleCollection Clone(XLConditionalFormatting cf)
        {
            XLConditionalFormattingRuleCollection cln = new XLConditionalFormattingRuleCollection(cf);
            foreach (XLConditionalFormattingRule rule in this)
            {
                cln.Add(rule.Clone());
            }
            return cln;
        }

		#endregion
	}
}
