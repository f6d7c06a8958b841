/*
 * Adapts the code parser to VB: an apostrophe starts a line comment, three start an XML comment,
 * and range comments are not defined.
 */
using C1.Win.LandeRoChecker;

namespace C1.MellaTro
{
    internal class VbCodeParser : BaseCodeCustomParser
    {
        public VbCodeParser(Aborter aborter )
            : base(aborter)
        {
        }

        public override int AdvanceCursor(int i)
        {
            // The base re-derives this flag at every opening quote, so it is cleared before each
            // step to keep backslashes literal.
            _honorEscapes = false;
            return base.AdvanceCursor(i);
        }

        public override string StartLineComment
        {
            get
            {
                return "'";
            }
        }

        public override string StartXmlComment
        {
            get
            {
                return "'''";
            }

        }
    }
}
