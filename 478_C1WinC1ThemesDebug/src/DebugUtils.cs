/*
 * Appends timestamped log lines to a fixed file under the user's Documents folder, optionally
 * followed by the caller's stack trace. The static constructor sets the folder and file paths.
 * Each write first runs a folder check whose result is cached for the process, so a failed check
 * silences every later write. The formatting overloads build the message and pass it to the single
 * writer.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using C1.C1Zip;

namespace C1.Win.C1Themes.Debug
{
	public class DebugUtils
	{
		public DebugUtils()
		{
		}

		static DebugUtils()
		{
			DebugRoot = Environment.GetFolderPath(Environment.SpecialFolder.Personal)
				+ @"\VelteNor Samples\Temp";

			DebugFileName = DebugRoot + @"\C1Themes.log";
		}

		public static string DebugRoot { get; private set; }
		public static string DebugFileName { get; private set; }

		/// <summary>
		/// Null means the folder has not been checked yet; once set, the value is never recomputed.
		/// </summary>
		static bool? _hasPermission = default(bool?);
		private static bool CheckDirectory()
		{
			if(_hasPermission.HasValue)
				return _hasPermission.Value;

			try
			{
				var dir = Directory.Exists(DebugRoot) ? new DirectoryInfo(DebugRoot)
					: Directory.CreateDirectory(DebugRoot);

				DirectorySecurity ds = dir.GetAccessControl();
				var rules = ds.GetAccessRules(true, true, typeof(SecurityIdentifier));
				foreach(FileSystemAccessRule rule in rules)
				{
					// Any single rule containing WriteData counts, whatever its identity or
					// allow/deny type.
					if((rule.FileSystemRights & FileSystemRights.WriteData) == FileSystemRights.WriteData)
					{
						_hasPermission = true;
						return true;
					}
				}
			}
			catch
			{
				// Failing to create the folder or read its rules ends here and caches false.
				System.Console.WriteLine(string.Format("Can't get access rights of a directory at the specified path: {0}", DebugRoot));
			}
			_hasPermission = false;
			return false;
		}

		public static void WriteLine(LogFlags flags, string s)
		{
			if(CheckDirectory())
			{
				using(var fs = new FileStream(DebugFileName, FileMode.OpenOrCreate))
				using(var sw = new StreamWriter(fs, Encoding.ASCII))
				{
					// OpenOrCreate starts at position 0, so seeking to the end makes the write
					// append instead of overwrite.
					fs.Seek(0, SeekOrigin.End);
					sw.Write(string.Format("{0:yyyy/MM/dd hh:mm:ss.fff}\t", DateTime.Now));
					sw.WriteLine(s);

					if((flags & LogFlags.StackTrace) != LogFlags.None)
					{
						sw.WriteLine("Stack trace:");
						var st = new StackTrace(true);
						for(int i = 0; i < st.FrameCount; i++)
						{
							var stackFrame = st.GetFrame(i);
							var method = stackFrame.GetMethod();
							var stackFrameString = string.Format("{0}.{1}()",
								method.DeclaringType.FullName, method.Name);

							// Frame i is indented by 2*i spaces; frame 0 is this method itself.
							sw.Write(new string(' ', i * 2));
							sw.WriteLine(stackFrameString);
						}
					}
				}
			}
		}

		public static void WriteLine(LogFlags flags, string formatMask,
			params object[] args)
		{
			WriteLine(flags, string.Format(formatMask, args));
		}

		public static void WriteLine(string s)
		{
			WriteLine(LogFlags.None, s);
		}

		public static void WriteLine(string formatMask, params object[] args)
		{
			WriteLine(string.Format(formatMask, args));
		}
	}
	
	[Flags]
	public enum LogFlags
	{
		None				= 0x00,
		StackTrace			= 0x01,
	}
}
