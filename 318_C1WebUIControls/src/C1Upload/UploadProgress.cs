/*
 * Presents an UploadSession's progress as an object that JsonHelper serializes. Each value reads
 * through to the live session, and a null session reports Active as false with all values zero.
 * The timing values depend on _totalSeconds, which GetJSONString refreshes before serializing.
 */
using System;
using System.Linq;
using C1.Web.UI.Utils.Json;
using System.Web.UI;

namespace C1.Web.UI.Controls.C1Upload
{
	public class UploadProgress
	{
		private UploadSession _session;
		private double _totalSeconds;

		
		internal UploadProgress(UploadSession session)
		{
			_session = session;
		}

		[Json(true, true, true)]
		public bool Active
		{
			get {
				return _session != null;
			}
		}
		[Json(true, true, 0)]
		public int RecievedBytes
		{
			get
			{
				return _session == null ? 0 : _session.ReceivedBytes;
			}
		}
		[Json(true, true, 0)]
		public int TotalBytes
		{
			get
			{
				return _session == null ? 0 : _session.TotalBytes;
			}
		}
		[Json(true, true, "")]
		public string CurrentFile
		{
			get
			{
				return _session == null ? "" : _session.CurrentFile;
			}
		}
		[Json(true, true, 0d)]
		public double Progress
		{
			get
			{
				return _session == null ? 0 : _session.Progress;
			}
		}
		[Json(true, true, 0)]
		public double EllapsedTime
		{
			get {
				return _session == null ? 0 : _totalSeconds;
			}
		}
		[Json(true, true, 0)]
		public double RemainingTime
		{
			get {
				if (_session == null) return 0;

				if (_session.Progress != 0)
				{
					// Scales elapsed time by the fraction still left. For example, 20 s at
					// progress 0.25 gives 20 × 0.75 / 0.25 = 60 s.
					return _totalSeconds * (1 - _session.Progress) / _session.Progress;
				}
				return 0;
			}
		}
		[Json(true, true, 0d)]
		public double Speed
		{
			get
			{
				// Gives kilobytes per second. The byte count is integer-divided by 1024 first, so
				// 2,048,000 bytes over 10 s gives 2000 / 10 = 200.
				return _session == null? 0 : _session.ReceivedBytes / 1024L / _totalSeconds;
			}
		}

		private void CalcTotalSeconds()
		{
			if (_session == null) return;
			_totalSeconds = Math.Max(0.1/* To avoid calculation error*/, DateTime.Now.Subtract(_session.StartTime).TotalSeconds);
		}

		#region Low Level Methods
		
		internal string GetJSONString()
		{
			CalcTotalSeconds();
			string str = JsonHelper.ObjectToString(this, null);
			return str;
		}
		#endregion
	}

}
