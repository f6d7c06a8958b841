// Written from its callers: no Android part holds it. How C1AutoComplete matches its items to the typed text (the Forms
// renderer in 206 binds the Forms auto-complete's AutoCompleteMode onto it, value for value, as it does DropDownMode).
using System;

namespace C1.Android.Input
{
    /// <summary>How the items are matched: where the text stands in an item, and how it is compared.</summary>
    [Flags]
    public enum AutoCompleteMode
    {
        /// <summary>The item starts with the text.</summary>
        StartsWith = 1,
        /// <summary>The item contains the text.</summary>
        Contains = 2,
        /// <summary>The item ends with the text.</summary>
        EndsWith = 4,
        /// <summary>Letters are compared with their case.</summary>
        MatchCase = 8,
        /// <summary>The text matches whole words only.</summary>
        MatchWholeWord = 16
    }
}
