/*
 * Value-like keys that identify a report in one of three ways: by catalog path, by execution plus
 * drillthrough ID, or by session ID. Each kind compares, hashes and prints only its own strings,
 * so addresses of different kinds never compare equal.
 */
#pragma warning disable 1591

namespace C1.Xaml.Ssrs
{
	/// <summary>
	/// Base class of report address
	/// </summary>
	public abstract class ReportAddressBase
	{
    /// <summary>
    /// Protected constructor
    /// </summary>
    protected ReportAddressBase()
    {
    }
	}

	public class ReportAddress : ReportAddressBase
	{
		private string _reportPath;

		public ReportAddress(string reportPath)
		{
			_reportPath = reportPath;
		}

		public override bool Equals(object obj)
		{
			var ra = obj as ReportAddress;
			if (ra == null) return false;
			// Ordinal and case-sensitive, so "/Sales/Q1" and "/sales/q1" are different addresses;
			// two null paths are equal.
			return _reportPath == ra._reportPath;
		}

		public override int GetHashCode()
		{
			// A null path hashes to 0, consistent with two null paths being equal.
			if (_reportPath != null) return _reportPath.GetHashCode();
			return 0;
		}

		public override string ToString()
		{
			return _reportPath;
		}

		public string ReportPath
		{
			get { return _reportPath; }
		}
	}

	public class DrillthroughReportAddress : ReportAddressBase
	{
		private string _executionID;
		private string _drillthroughID;

		public DrillthroughReportAddress(string executionID, string drillthroughID)
		{
			_executionID = executionID;
			_drillthroughID = drillthroughID;
		}

		public override bool Equals(object obj)
		{
			var ra = obj as DrillthroughReportAddress;
			if (ra == null) return false;
			return _executionID == ra._executionID && _drillthroughID == ra._drillthroughID;
		}

		public override int GetHashCode()
		{
			// XOR of the two hashes: swapped IDs give the same hash, but Equals still tells them
			// apart.
			return (_executionID == null ? 0 : _executionID.GetHashCode()) ^ (_drillthroughID == null ? 0 : _drillthroughID.GetHashCode());
		}

		public override string ToString()
		{
			// Execution "e1" and drillthrough "d2" print as "e1:d2"; a null ID prints as empty.
			return string.Format("{0}:{1}", _executionID, _drillthroughID);
		}

		public string ExecutionID
		{
			get { return _executionID; }
		}

		public string DrillthroughID
		{
			get { return _drillthroughID; }
		}
	}

	public class SessionReportAddress : ReportAddressBase
	{
		private string _sessionID;

		public SessionReportAddress(string sessionID)
		{
			_sessionID = sessionID;
		}

		public override bool Equals(object obj)
		{
			var ra = obj as SessionReportAddress;
			if (ra == null) return false;
			return _sessionID == ra._sessionID;
		}

		public override int GetHashCode()
		{
			if (_sessionID != null) return _sessionID.GetHashCode();
			return 0;
		}

		public override string ToString()
		{
			// A null session ID prints as an empty string, whereas ReportAddress.ToString returns
			// null for a null path.
			return string.Format("{0}", _sessionID);
		}

		public string SessionID
		{
			get { return _sessionID; }
		}
	}
}
