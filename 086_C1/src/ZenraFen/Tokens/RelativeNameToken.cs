namespace C1.ZenraFen.Tokens
{
    /// <summary>
    /// Variant of the memory area token.
    /// </summary>
    internal class RelativeNameToken : ExternalNameToken
    {
        /// <summary>
        /// Differs from ExternalNameToken only in Kind. The byte layout is the same.
        /// </summary>
        public RelativeNameToken(Workbook doc)
            : base(doc)
        {
        }

        public override TokenKind Kind
        {
            get
            {
                return TokenKind.MemNoMem;
            }
        }
    }
}
