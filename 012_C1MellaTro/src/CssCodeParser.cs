/*
 * Reuses the code parser for CSS with only range comments defined; the line and XML comment
 * markers stay null, so StringAt never matches them.
 */
using C1.Win.LandeRoChecker;

namespace C1.MellaTro
{
    internal class CssCodeParser : BaseCodeCustomParser
    {
        public CssCodeParser(Aborter aborter)
            : base(aborter)
        {

        }

        public override string StartRangeComment
        {
            get
            {
                return "/*";
            }

        }

        public override string EndRangeComment
        {
            get
            {
                return "*/";
            }
        }
    }
}
