namespace C1.Win.C1Ssrs
{
    /// <summary>
    /// Represents a report session (a single connection to a report service).
    /// </summary>
    public partial class ReportSession : ConnectionBase
    {
        /// <summary>
        /// Presenter whose only override is the file extension; rendering comes from
        /// OutputPresenterBase.
        /// </summary>
        internal class MetafilePresenter : ReportSession.OutputPresenterBase
        {
            /// <summary>
            /// Extension without a leading dot.
            /// </summary>
            internal override string FileExtension { get { return "emf"; } }
        }
    }
}
