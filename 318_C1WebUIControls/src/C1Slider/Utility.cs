// Utility: stands in no part; written here from its callers (the slider and the splitter lay their containers out for the Visual
// Studio 2008 designer). Only the member the built controls call.
using System.Diagnostics;

namespace C1.Web.UI.Controls.C1Slider
{
	internal static class Utility
	{
		/// <summary>True when the control runs in the Visual Studio 2008 designer (devenv, version 9).</summary>
		internal static bool IsVS2008
		{
			get
			{
				Process process = Process.GetCurrentProcess();
				return process.ProcessName.ToLowerInvariant() == "devenv" && process.MainModule.FileVersionInfo.FileMajorPart == 9;
			}
		}
	}
}
