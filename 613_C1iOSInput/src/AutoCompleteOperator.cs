namespace C1.iOS.Input
{
    /// <summary>
    /// Filter operator; Contains is the only value.
    /// </summary>
    public enum AutoCompleteOperator
    {
        /// <summary>
        /// Items that beginning or meet with the FilterString will be filtered.
        /// </summary>
        Contains = 0,
    }
}
