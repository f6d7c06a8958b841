using System.IO;

namespace C1.ZenraFen.Tokens
{
	/// <summary>
	/// Represents the base type for 3-dimensional references.
	/// </summary>
	internal abstract class Operand3dToken : OperandToken
	{
        /// <summary>
        /// Base for tokens that refer to other sheets or external names.
        /// </summary>
        public Operand3dToken(C1XLBook book)
            : base(book)
        {

        }

        public override void Write(BinaryWriter bw)
        {
			// Writes only the identifier byte; subclasses append their own fields after it.
			bw.Write (this.RealIdentifier);
		}
    }
}
