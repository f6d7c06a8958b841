namespace DorviRo
{
    /// <summary>
    /// Defines the type of stacking values where multiple series are presented in the same <b>FlexChart</b>. 
    /// </summary>
    public enum Stacking
    {
        /// <summary>
        /// No stacking, i.e. no chart types are stacked.
        /// </summary>
        None,

        /// <summary>
        /// Series are stacked using absolute values.
        /// </summary>
        Stacked,

        /// <summary>
        /// Series are compared as percentage, i.e. each point represents its fraction over the sum of all non NaN values.
        /// </summary>
        Stacked100pc
    }
}
