namespace C1.TalleRen
{
    /// <summary>
    /// Specifies whether the value of a field should be accumulated.  If so, specifies the 
    /// accumulation method.
    /// </summary>
    public enum RunningSumEnum
    {
        /// <summary>
        /// The field value will not be accumulated.
        /// </summary>
        NoRunningSum,

        /// <summary>
        /// The field value will be accumulated over each group its section (indicated by the Field.Group property)
        /// belongs to.
        /// </summary>
        SumOverGroup,

        /// <summary>
        /// The field value will be accumulated over the entire report.
        /// </summary>
        SumOverAll
    }
}
