namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Defines the function used to draw the function line. 
    /// </summary>
    public enum FitType
    {
        /// <summary>
        /// Used to draw the straight regression line function.
        /// </summary>
        Linear,
        /// <summary>
        /// Use this member to generate a polynomial trend line.
        /// This fitting type may be used, for example, to analyze unstable gains and losses over a large data set.
        /// </summary>
        Polynom,
        /// <summary>
        /// Allows creating an exponential regression line fitted on the values. If you have zero or negative values,
        /// then an exception is thrown.
        /// </summary>
        Exponent,
        /// <summary>
        /// Allows creating a logarithmic regression line fitted on the values. If there are no logarithm values or
        /// all y-values are equal then error is thrown.  
        /// </summary>
        Logarithmic,
        /// <summary>
        /// A power regression line can be created on or fitted to the values. For example, areas increase as the
        /// lengths increase.
        /// You can add power regression line only if there are no zero or negative values.
        /// </summary>
        Power,
        /// <summary>
        /// Specify this fitting when you need to draw some smooth line function.
        /// </summary>
        Fourier,
        /// <summary>
        /// Specify this member if values on Y axe have any fluctuations and you need to draw the trend line for only minimal values.
        /// </summary>
        MinX,
        /// <summary>
        /// Specify this member if values on Y axe have any fluctuations and you need to draw the trend line for only minimal values.
        /// </summary>
        MinY,
        /// <summary>
        /// Specify this member if values on Y axe have any fluctuations and you need to draw the trend line for only maximal values.
        /// </summary>
        MaxX,
        /// <summary>
        /// Specify this member if values on X axe have any fluctuations and you need to draw the trend line for only maximal values.
        /// </summary>
        MaxY,
        /// <summary>
        /// Specify this member if values on X axe have any fluctuations and you need to draw the trend line for only average values.
        /// </summary>
        AverageX,
        /// <summary>
        /// Specify this member if values on Y axe have any fluctuations and you need to draw the trend line for only average values.
        /// </summary>
        AverageY
    }
}
