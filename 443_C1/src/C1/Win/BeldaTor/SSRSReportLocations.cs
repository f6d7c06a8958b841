// Written from the callers (078's C1LinkTarget registers the report locations' type aliases for encoded link targets;
// 443's SSRSOpenReportAction saves and compares its location; 443's SSRSSessionReportLocation derives from the base,
// its props table and equality; 446_C1XamlDocument's XAML version states the server, path and drillthrough ids):
// where a report stands on a report server, saved through its props table inside an encoded link target.
using System;
using C1.Win.BeldaTor.Serialization;

namespace C1.Win.BeldaTor
{
    /// <summary>A report on a report server; two locations of one server compare equal whatever the case.</summary>
    public abstract class SSRSReportLocationBase : BeldaTorLocation, IC1Serializable
    {
        /// <summary>The props table base of the locations: the server first, then each location's own values.</summary>
        internal abstract class PropsTable<T> : C1PropsTable<T> where T : SSRSReportLocationBase
        {
            const string c_ReportServer = "RS";

            protected PropsTable()
            {
                RegisterProp(c_ReportServer, (w, o) => w.WriteIfNotNullOrEmpty(c_ReportServer, o._reportServer), (r, o) => o._reportServer = r.ReadString());
            }
        }

        string _reportServer;

        internal SSRSReportLocationBase()
        {
        }

        protected SSRSReportLocationBase(string reportServer)
        {
            _reportServer = reportServer;
        }

        /// <summary>The address of the report server.</summary>
        public string ReportServer
        {
            get { return _reportServer; }
        }

        internal abstract IC1PropsTable GetPropsTable();

        /// <summary>The report's address as the report server's client asks for it.</summary>
        internal abstract C1Ssrs.ReportAddressBase GetReportAddress();

        public override bool Equals(object obj)
        {
            var o = obj as SSRSReportLocationBase;
            return o != null && string.Compare(_reportServer, o._reportServer, StringComparison.OrdinalIgnoreCase) == 0;
        }

        public override int GetHashCode()
        {
            return _reportServer == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(_reportServer);
        }

        void IC1Serializable.Serialize(C1WriterBase writer) { GetPropsTable().Serialize(writer, this); }
        void IC1Serializable.Deserialize(C1ReaderBase reader) { GetPropsTable().Deserialize(reader, this); }
        void IC1Serializable.ReadProp(C1ReaderBase reader) { }
    }

    /// <summary>A report by its path on the report server.</summary>
    public class SSRSReportLocation : SSRSReportLocationBase
    {
        sealed class Props : PropsTable<SSRSReportLocation>
        {
            const string c_ReportPath = "RP";

            public Props()
            {
                RegisterProp(c_ReportPath, (w, o) => w.WriteIfNotNullOrEmpty(c_ReportPath, o._reportPath), (r, o) => o._reportPath = r.ReadString());
            }
        }

        static readonly Props s_props = new Props();
        string _reportPath;

        internal SSRSReportLocation()
        {
        }

        public SSRSReportLocation(string reportServer, string reportPath)
            : base(reportServer)
        {
            _reportPath = reportPath;
        }

        /// <summary>The path of the report on the report server.</summary>
        public string ReportPath
        {
            get { return _reportPath; }
        }

        internal override IC1PropsTable GetPropsTable() { return s_props; }

        internal override C1Ssrs.ReportAddressBase GetReportAddress()
        {
            return new C1Ssrs.ReportAddress(_reportPath);
        }

        public override bool Equals(object obj)
        {
            var o = obj as SSRSReportLocation;
            return o != null && base.Equals(o) && string.Compare(_reportPath, o._reportPath, StringComparison.OrdinalIgnoreCase) == 0;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ (_reportPath == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(_reportPath));
        }

        /// <summary>The server and the path joined by one slash.</summary>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(ReportServer))
                return _reportPath ?? string.Empty;
            return ReportServer.TrimEnd('/') + "/" + (_reportPath ?? string.Empty).TrimStart('/');
        }
    }

    /// <summary>A drillthrough report, by the execution it was opened from and its drillthrough id.</summary>
    public class SSRSDrillthroughReportLocation : SSRSReportLocationBase
    {
        sealed class Props : PropsTable<SSRSDrillthroughReportLocation>
        {
            const string c_ExecutionID = "EID";
            const string c_DrillthroughID = "DID";

            public Props()
            {
                RegisterProp(c_ExecutionID, (w, o) => w.WriteIfNotNullOrEmpty(c_ExecutionID, o._executionID), (r, o) => o._executionID = r.ReadString());
                RegisterProp(c_DrillthroughID, (w, o) => w.WriteIfNotNullOrEmpty(c_DrillthroughID, o._drillthroughID), (r, o) => o._drillthroughID = r.ReadString());
            }
        }

        static readonly Props s_props = new Props();
        string _executionID;
        string _drillthroughID;

        internal SSRSDrillthroughReportLocation()
        {
        }

        public SSRSDrillthroughReportLocation(string reportServer, string executionID, string drillthroughID)
            : base(reportServer)
        {
            _executionID = executionID;
            _drillthroughID = drillthroughID;
        }

        public string ExecutionID
        {
            get { return _executionID; }
        }

        public string DrillthroughID
        {
            get { return _drillthroughID; }
        }

        internal override IC1PropsTable GetPropsTable() { return s_props; }

        internal override C1Ssrs.ReportAddressBase GetReportAddress()
        {
            return new C1Ssrs.DrillthroughReportAddress(_executionID, _drillthroughID);
        }

        public override bool Equals(object obj)
        {
            var o = obj as SSRSDrillthroughReportLocation;
            return o != null && base.Equals(o)
                && string.Compare(_executionID, o._executionID, StringComparison.OrdinalIgnoreCase) == 0
                && string.Compare(_drillthroughID, o._drillthroughID, StringComparison.OrdinalIgnoreCase) == 0;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode()
                ^ (_executionID == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(_executionID))
                ^ (_drillthroughID == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(_drillthroughID));
        }
    }
}
