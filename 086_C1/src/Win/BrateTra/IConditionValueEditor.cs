// Written from its callers (087's DateTimeValueEditor, 086's ConditionFilterEditor): a control that edits a
// condition's operand itself, in place of the condition filter editor's text box.
namespace C1.Win.BrateTra
{
    /// <summary>
    /// A control that reads and writes a condition filter's operand as a typed value.
    /// </summary>
    internal interface IConditionValueEditor
    {
        /// <summary>Shows the given operand (null for none).</summary>
        void SetValue(object value);

        /// <summary>The operand as the editor holds it.</summary>
        object GetValue();

        /// <summary>True while the editor's own drop-down is open (the filter form then stays open).</summary>
        bool IsDroppedDown { get; }
    }
}
