// Written from the callers (the report locations' GetReportAddress: 443's SSRSSessionReportLocation and the written
// SSRSReportLocation, SSRSDrillthroughReportLocation; 580_C1Xaml's C1.Xaml.Ssrs states the same addresses for UWP):
// the address by which the report server's client (C1.Win.C1Ssrs, whose session stands only as 463's fragment) asks
// for a report: by path, by drillthrough, or by an open session. Addresses of one kind compare by their values.
using System.Linq;

namespace C1.Win.C1Ssrs
{
    internal abstract class ReportAddressBase
    {
        readonly string[] _values;

        protected ReportAddressBase(params string[] values)
        {
            _values = values;
        }

        public override bool Equals(object obj)
        {
            var o = obj as ReportAddressBase;
            return o != null && o.GetType() == GetType() && o._values.SequenceEqual(_values);
        }

        public override int GetHashCode()
        {
            return _values.Aggregate(GetType().GetHashCode(), (h, v) => h * 31 + (v == null ? 0 : v.GetHashCode()));
        }
    }

    internal sealed class ReportAddress : ReportAddressBase
    {
        public ReportAddress(string reportPath) : base(reportPath) { ReportPath = reportPath; }

        public string ReportPath { get; private set; }
    }

    internal sealed class DrillthroughReportAddress : ReportAddressBase
    {
        public DrillthroughReportAddress(string executionID, string drillthroughID)
            : base(executionID, drillthroughID)
        {
            ExecutionID = executionID;
            DrillthroughID = drillthroughID;
        }

        public string ExecutionID { get; private set; }
        public string DrillthroughID { get; private set; }
    }

    internal sealed class SessionReportAddress : ReportAddressBase
    {
        public SessionReportAddress(string sessionID) : base(sessionID) { SessionID = sessionID; }

        public string SessionID { get; private set; }
    }
}
