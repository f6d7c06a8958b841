namespace C1.ZenraFen.Tokens
{
    /// <summary>
    /// Base class of the operand tokens.
    /// </summary>
    internal abstract class RecordTokenBase : FormulaToken
    {
        /// <summary>
        /// Shared base for operand tokens. Subclasses define Kind, TokenSize and the byte layout.
        /// </summary>
        public RecordTokenBase(Workbook doc)
            : base(doc)
		{
		}
    }
}
