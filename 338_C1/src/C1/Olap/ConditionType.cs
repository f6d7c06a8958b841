using System;

namespace C1.Olap
{
    /// <summary>
    /// Condition type.
    /// </summary>
    /// <remarks>
    /// The enumeration defines the possible values for the <see cref="ValueCondition.Type"/> property.
    /// </remarks>
    public enum ConditionType
    {
        /// <summary>
        /// Type is not set.
        /// </summary>
        NotSet,
        /// <summary>
        /// Absolute type. <see cref="ValueCondition.Operand1"/> and <see cref="ValueCondition.Operand2"/> 
        /// are compared to original (not transformed by any calculation) values of the fact.
        /// </summary>
        Absolute,
        /// <summary>
        /// Percentage type. Values of the fact are compared to percentage of the parent. 
        /// For example, if parent is row total, and <see cref="ValueCondition.Operand1"/> 
        /// is set to 20, then all cells in the row with value greater than 20% of the row 
        /// total value will be found.
        /// </summary>
        Percentage
    }
}
