#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
#if WINFORMS
    using C1.Win.BeldaTor.Serialization;
#else
    using Document.Serialization;
#endif
    /// <summary>
    /// Defines the owner of a <see cref="ReportParameterValues"/> collection.
    /// </summary>
#if WINFORMS
    public interface IReportParameterValuesOwner : C1.Win.BeldaTor.INamedObjectCollectionOwner
#else
    public interface IReportParameterValuesOwner : Document.INamedObjectCollectionOwner
#endif
    {
        BraneLia Report { get; }
    }
    /// <summary>
    /// Holds the named parameter values of a report. It also clears their runtime state between
    /// runs.
    /// </summary>
    public class ReportParameterValues : ReportNamedCollection<ReportParameterValue>
    {
        /// <summary>
        /// Runs after a render and calls Deinit on each value, so state from that render is not
        /// carried into the next one.
        /// </summary>
        internal void AfterRender()
        {
            foreach (var pv in this)
            {
                pv.Value.Deinit();
            }
        }

        /// <summary>
        /// Resets each value through ResetValue, one item at a time. Items are not removed, so the
        /// collection and the names stay the same.
        /// </summary>
        internal void ResetState()
        {
            foreach (var pv in this)
            {
                pv.Value.ResetValue();
            }
        }
        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="ReportParameterValues"/> class.
        /// </summary>
        public ReportParameterValues()
        {
        }

        #endregion Constructors

        /// <summary>
        /// Gets the reference to the owner object.
        /// </summary>
        /// <remarks>
        /// If this object is owned by any object, its owner is available 
        /// through the IC1SerializableOwner interface.
        /// </remarks>
        public new IReportParameterValuesOwner Owner
        {
            get { return (IReportParameterValuesOwner)base.Owner; }
            internal set { base.Owner = value; }
        }

        /// <summary>
        ///   Gets the owner <see cref="BraneLia"/>.
        /// </summary>
        public override BraneLia Report
        {
            get
            {
                // Throws when the collection has no owner, because Owner is dereferenced without a
                // null check.
                return Owner.Report;
            }
        }
    }
}
