/*
 * Sets the markers used by the shared code-comment state machine for C-style source: two slashes
 * start a line comment, three start an XML comment, and slash-star and star-slash bracket range
 * comments.
 */
using C1.Win.LandeRoChecker;

namespace C1.MellaTro
{
    internal class CsCodeParser : BaseCodeCustomParser
    {
        public CsCodeParser(Aborter aborter)
            : base(aborter)
        {

        }

        public override void Initialize()
        {
            base.Initialize();
            _honorEscapes = true;
        }

        public override string StartLineComment
        {
            get
            {
                return "//";
            }
        }

        public override string StartXmlComment
        {
            get
            {
                // The base AdvanceCursor tests this marker before the two-slash one, so a triple
                // slash enters the XML comment state rather than a line comment.
                return "///";
            }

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
