/*
 * Builds a Multiply operation, either from input columns and a result column name passed to the
 * base Operation, or with no arguments; both set _name.
 */
using System.Reflection;

namespace C1.DataEngine
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal partial class Multiply : Operation
    {
        #region Constructors

        public Multiply(ColumnImpl[] columns, string resultColumn)
            : base(columns, resultColumn)
        {
            _name = "Multiply";
        }

        public Multiply()
        {
            _name = "Multiply";
        }
        #endregion
    }
}
