namespace C1.Win.C1List
{
    using System;

    /// <summary>Represents an exception that occurs when a print is canceled.</summary>
    public class PrintCancelException : System.Exception
    {
        /// <summary>Creates a PrintCancelException object.</summary>
        public PrintCancelException() : base("Cancelled by user")
        {
        }

    }
}
