#define OPERATIONALLOG

using System;
using System.Diagnostics;
using System.Reflection;
namespace C1.Win
{
	internal class C1EventLog
	{
		private const string _logName		= "VelteNor";
		
		private static string getAssmInfo()
		{
			Assembly asm = Assembly.GetExecutingAssembly();
			string fn = asm.FullName;
			int idx2 = fn.IndexOf(',', fn.IndexOf(',') + 1);
			return fn.Substring(0, idx2) + "\r\nCodebase: " + asm.CodeBase + "\r\n";
		}

		public static bool LogInfo(string source, string msg)
		{
			return Log(source, msg, EventLogEntryType.Information, false);
		}

		public static bool LogError(string source, string msg)
		{
			return Log(source, msg, EventLogEntryType.Error, false);
		}
		
		public static bool LogWarning(string source, string msg)
		{
			return Log(source, msg, EventLogEntryType.Warning, false);
		}

		public static bool Log(string source, string msg, EventLogEntryType elt)
		{
			return Log(source, msg, elt, false);
		}

		public static bool Log(string source, string msg, EventLogEntryType elt, bool verbose)
		{
			bool success = true;
#if OPERATIONALLOG
			try
			{
				if ( EventLog.Exists(_logName) && EventLog.SourceExists(source) )
				{	
					EventLog el = new EventLog(_logName, ".", source);
					string aInfo = getAssmInfo();
					try
					{
						el.WriteEntry(aInfo + msg, elt);
					}
					catch
					{
						success = false;
					}
				try
					{
						el.Dispose();
					}
					catch
					{
					}
				}
			}
			catch
			{
				success = false;
			}
#endif
			return success;
		}
	} // end class
	
} // end namespace
