namespace C1.Xaml.Document
{
    using System;
    using System.ComponentModel;
    using C1.Xaml.Ssrs;

    /// <summary>
    /// Serves as the base class for all location uris.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class BeldaTorLocation
    {
        /// <summary>
        /// This method provides a type-safe way to compare BeldaTorLocations.
        /// </summary>
        public static bool Equals(BeldaTorLocation v1, BeldaTorLocation v2)
        {
            // Two nulls are equal, a single null is not, and otherwise the virtual Equals of v1
            // decides.
            if (v1 == null && v2 == null)
                return true;
            if (v1 == null || v2 == null)
                return false;
            return v1.Equals(v2);
        }
    }

    /// <summary>
    /// Serves as the base class for SSRS report location uris
    /// </summary>
    public abstract class SSRSReportLocationBase : BeldaTorLocation
    {
        private string _reportServer;

        internal abstract ReportAddressBase GetReportAddress();

        /// <summary>
        /// Initializes a new instance of the <see cref="SSRSReportLocationBase"/> class.
        /// </summary>
        /// <param name="reportServer">The address of SSRS report server.</param>
        public SSRSReportLocationBase(string reportServer)
        {
            _reportServer = reportServer;
        }

        /// <summary>
        /// Gets the address of SSRS report server.
        /// </summary>
        public string ReportServer => _reportServer;
    }

    /// <summary>
    /// Defines a uri to identify a report on the report server.
    /// </summary>
    public class SSRSReportLocation : SSRSReportLocationBase
    {
        private string _reportPath;

        /// <summary>
        /// Initializes a new instance of the <see cref="SSRSReportLocation"/> class.
        /// </summary>
        /// <param name="reportServer">The address of SSRS report server.</param>
        /// <param name="reportPath">The path of the report on the report server.</param>
		public SSRSReportLocation(string reportServer, string reportPath)
            : base(reportServer)
        {
            _reportPath = reportPath;
        }

        internal override ReportAddressBase GetReportAddress()
        {
            return new ReportAddress(_reportPath);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return ConnectionBase.Combine(ReportServer, _reportPath);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Uses XOR of the parts' hash codes, with null parts skipped. The parts are hashed
            // ignoring case, the same way Equals compares them.
            int hash = 0;
            if (_reportPath != null)
                hash ^= StringComparer.OrdinalIgnoreCase.GetHashCode(_reportPath);
            if (ReportServer != null)
                hash ^= StringComparer.OrdinalIgnoreCase.GetHashCode(ReportServer);
            return hash;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            SSRSReportLocation v = obj as SSRSReportLocation;
            if (v == null)
                return false;
            // The path and server are compared with ordinal case-insensitive comparison, and two
            // null values compare as equal.
            if (string.Compare(_reportPath, v._reportPath, StringComparison.OrdinalIgnoreCase) == 0
                && string.Compare(ReportServer, v.ReportServer, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the path of the report on the report server.
        /// </summary>
        public string ReportPath => _reportPath;
    }

    /// <summary>
    /// Defines a uri to identify a drillthrough report on the report server.
    /// </summary>
    public class SSRSDrillthroughReportLocation : SSRSReportLocationBase
    {
        private string _executionID;
        private string _drillthroughID;

        /// <summary>
        /// Initializes a new instance of the <see cref="SSRSDrillthroughReportLocation"/> class.
        /// </summary>
        /// <param name="reportServer">The address of SSRS report server.</param>
        /// <param name="executionID">The execution ID.</param>
        /// <param name="drillthroughID">The drillthrough ID.</param>
        public SSRSDrillthroughReportLocation(string reportServer, string executionID, string drillthroughID)
            : base(reportServer)
        {
            _executionID = executionID;
            _drillthroughID = drillthroughID;
        }

        internal override ReportAddressBase GetReportAddress()
        {
            return new DrillthroughReportAddress(_executionID, _drillthroughID);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Same XOR scheme as SSRSReportLocation, over the execution ID, drillthrough ID and
            // server.
            int hash = 0;
            if (_executionID != null)
                hash ^= StringComparer.OrdinalIgnoreCase.GetHashCode(_executionID);
            if (_drillthroughID != null)
                hash ^= StringComparer.OrdinalIgnoreCase.GetHashCode(_drillthroughID);
            if (ReportServer != null)
                hash ^= StringComparer.OrdinalIgnoreCase.GetHashCode(ReportServer);
            return hash;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // A SSRSReportLocation is never equal to this type, even with the same server.
            SSRSDrillthroughReportLocation v = obj as SSRSDrillthroughReportLocation;
            if (v == null)
                return false;
            if (string.Compare(_executionID, v._executionID, StringComparison.OrdinalIgnoreCase) == 0
                && string.Compare(_drillthroughID, v._drillthroughID, StringComparison.OrdinalIgnoreCase) == 0
                && string.Compare(ReportServer, v.ReportServer, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the execution ID.
        /// </summary>
        public string ExecutionID => _executionID;

        /// <summary>
        /// Gets the drillthrough ID.
        /// </summary>
        public string DrillthroughID => _drillthroughID;
    }
}
