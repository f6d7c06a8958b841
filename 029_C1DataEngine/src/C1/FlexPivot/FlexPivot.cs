using System;
using System.ComponentModel;
using C1.FlexPivot.Internal;
using System.ComponentModel.Design;

namespace C1.FlexPivot
{
    /// <summary>
    /// Represents conditions when applying conditional formatting to the field.
    /// </summary>
    public enum ConditionType
    {
        /// <summary>
        /// Should not be set.
        /// </summary>
        NotSet = 0,
        /// <summary>
        /// Represents the value should match the condition exactly.
        /// </summary>
        Absolute,
        /// <summary>
        /// Represents the value should be at least the percentage given.
        /// </summary>
        Percentage
    }

    /// <summary>
    /// Represents an operator used in the specification of a value condition.
    /// </summary>
    public enum ConditionOperator
    {
        /// <summary>
        /// Does not perform any operation.
        /// </summary>
        None = 0,
        /// <summary>
        /// Represents the value equals the condition's value.
        /// </summary>
        Equals = 1,
        /// <summary>
        /// Represents the value is not equal to the condition's value.
        /// </summary>
        NotEquals = 2,
        /// <summary>
        /// Represents the value is greater than the condition's value.
        /// </summary>
        GreaterThan = 3,
        /// <summary>
        /// Represents the value is less than the condition's value.
        /// </summary>
        LessThan = 4,
        /// <summary>
        /// Represents the value is greater than or equal to the condition's value.
        /// </summary>
        GreaterThanOrEqualTo = 5,
        /// <summary>
        /// Represents the value is less than or equal to the condition's value.
        /// </summary>
        LessThanOrEqualTo = 6,
        /// <summary>
        /// Checks whether the value contains a string..
        /// </summary>
        Contains = 7,
        /// <summary>
        /// Checks whether the value does not contain a string.
        /// </summary>
        DoesNotContain = 8,
        /// <summary>
        /// Checks whether the value begins with a string.
        /// </summary>
        BeginsWith = 9,
        /// <summary>
        /// Checks whether the value ends with a string.
        /// </summary>
        EndsWith = 10,
    }
}
namespace C1.FlexPivot.Internal
{
    /// <summary>
    /// Kinds of items in a cube or pivot field tree; hidden from the editor.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum DimensionType
    {
        Dimension,
        Measure,
        Kpi,
        NameSet,
        Attribute,
        Folder,
        Hierarchy,
        Date,
        Currency
    }
}
