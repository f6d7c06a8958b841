using System.IO;

namespace C1.ZenraFen.Tokens
{
    /// <summary>
    /// Base class of the tokens whose header is written as a single byte.
    /// </summary>
    internal abstract class HeaderTokenBase : RecordTokenBase
    {
        /// <summary>
        /// Base for tokens whose base Write emits only the ArrayType header byte.
        /// </summary>
        public HeaderTokenBase(Workbook doc)
            : base(doc)
        {
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
            // Only the header byte is written here. Subclasses append their payload after calling
            // this.
            writer.Write(ArrayType);
        }
    }
}
