// One condition of the engine's Filter (Filter.ConditionsAndExec.cs): an operator and the value it compares with.
// No copy of this engine-side class stands in the parts (the pivot layer's FilterCondition needs a
// pivot filter to exist); written from its callers in Filter, with the members they use.
namespace C1.DataEngine
{
    /// <summary>
    /// A filter condition: the operator and its parameter. A condition whose operator is None is
    /// not active and lets every row pass.
    /// </summary>
    internal class FilterCondition
    {
        /// <summary>Whether the condition takes part in filtering.</summary>
        public bool IsActive
        {
            get { return Operator != ConditionOperator.None; }
        }

        /// <summary>The comparison applied to each value.</summary>
        public ConditionOperator Operator { get; set; }

        /// <summary>The value each row is compared with.</summary>
        public object Parameter { get; set; }
    }
}
