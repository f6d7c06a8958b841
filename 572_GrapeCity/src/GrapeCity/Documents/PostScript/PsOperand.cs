/*
 * Holds one operand-stack entry: a token plus links to the entries directly above and below it,
 * forming a doubly linked chain.
 */
namespace GrapeCity.Documents.PostScript
{
    class PsOperand
    {
        internal PsOperand(PsToken token)
        {
            Token = token;
        }

        public PsToken Token { get; set; }
        public PsOperand AboveMe { get; set; }
        public PsOperand BelowMe { get; set; }
    }
}
