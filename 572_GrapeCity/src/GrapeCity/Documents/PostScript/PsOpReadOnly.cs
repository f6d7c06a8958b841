/*
 * Implements readonly as a no-op, so access attributes are not tracked here.
 */
using System.Diagnostics.CodeAnalysis;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpReadOnly : PsOperator
    {
        private PsOpReadOnly() : base(PsOperatorType.ReadOnly, "readonly")
        {
            
        }

        /// <summary>
        /// The operand is left on the stack unchanged, which matches the operator's stack effect.
        /// </summary>
        public override void Execute(PsContext ctx)
        {
        }

        public static readonly PsOpReadOnly Instance =
            new PsOpReadOnly();
    }
}
