/*
 * Holds optional host-supplied delegates that the XHTML code asks for paths, options and user
 * interface. Each public method calls its handler when one is set, and otherwise returns a
 * built-in default. The defaults are the passed argument for ResolvePath, GetBoolOption,
 * GetHostOptions and ResolveNameList. The application, data and temp directories default to the
 * executable's folder, the custom directory to null, and ShowMessage to Cancel. NotifyValueChanged
 * does nothing without a handler. The handlers are public fields, so a host assigns them after
 * construction and before use.
 */
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;


namespace Presentation.Win.Xhtml
{
	/// <summary>
	/// Callbacks to report events to the NormeRel
	/// </summary>
	internal class ConversionSettings
	{
		internal delegate string GetStringCallback();
		internal delegate ReadMode GetXhtmlTypeCallback();
		internal delegate DialogResult MessageBoxCallback(string message, MessageBoxButtons buttons, MessageBoxIcon icon);
		internal delegate void SetDirtyCallback(bool invalid);
		internal delegate bool GetBoolCallback();
		internal delegate List<string> ParagraphElementsCallback();

		internal GetStringCallback ResolvePathHandler;
		internal GetStringCallback ApplicationDirectoryHandler;
		internal GetStringCallback DataDirectoryHandler;
		internal GetStringCallback TempDirectoryHandler;
		internal GetStringCallback CustomDirectoryHandler;
		internal GetBoolCallback BoolOptionHandler;
		internal GetXhtmlTypeCallback HostOptionsHandler;
		internal MessageBoxCallback ShowMessageHandler;
		internal SetDirtyCallback NotifyChangedHandler;
		internal ParagraphElementsCallback ListResolveHandler;

		/// <summary>
		/// A set handler is not given s; its result replaces the input entirely.
		/// </summary>
		public string ResolvePath(string s)
		{
			if (null == ResolvePathHandler)
				return s;
			return ResolvePathHandler();
		}

		public string GetApplicationDirectory()
		{
			if (null == ApplicationDirectoryHandler)
				return Path.GetDirectoryName(Application.ExecutablePath);
			return ApplicationDirectoryHandler();
		}

		public string GetDataDirectory()
		{
			if (null == DataDirectoryHandler)
				return Path.GetDirectoryName(Application.ExecutablePath);
			return DataDirectoryHandler();
		}

		public string GetTempDirectory()
		{
			// Without a handler the temp directory is the executable's folder, not the system temp
			// path.
			if (null == TempDirectoryHandler)
				return Path.GetDirectoryName(Application.ExecutablePath);
			return TempDirectoryHandler();
		}

		public string GetCustomDirectory()
		{
			if (null == CustomDirectoryHandler)
				return null;
			return CustomDirectoryHandler();
		}

		public bool GetBoolOption(bool compact)
		{
			if (null == BoolOptionHandler)
				return compact;
			return BoolOptionHandler();
		}

		public ReadMode GetHostOptions(ReadMode flags)
		{
			if (null == HostOptionsHandler)
				return flags;
			return HostOptionsHandler();
		}


		public DialogResult ShowMessage(string message, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			// Without a handler, callers get Cancel, as if the prompt had been dismissed.
			if (null == ShowMessageHandler)
				return DialogResult.Cancel;
			return ShowMessageHandler(message, buttons, icon);
		}

		public void NotifyValueChanged(bool invalid)
		{
			if (null != NotifyChangedHandler)
				NotifyChangedHandler(invalid);
		}

		public List<string> ResolveNameList(List<string> names)
		{
			if (this.ListResolveHandler == null)
				return names;
			return ListResolveHandler();
		}
	}
}
