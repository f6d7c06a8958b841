namespace C1.Android.Input
{
    /// <summary>
    /// Specifies the operator to use to search for matching items.
    /// </summary>
    public enum AutoCompleteOperator
    {
        /// <summary>
        /// The text is contained within the value.
        /// </summary>
        Contains,
    }
}
