using Microsoft.VisualStudio.Shell.Interop;

namespace C1.MellaTro
{
	#region SolutionBuildEventHandler

	/// <summary>
	/// Represents the method that will handle OnBeforeBuildProjectConfigBegin 
	/// event from Solution Events vs object.
	/// </summary>
	/// <param name="isSucceed">The status indicator of the event execution.</param>
	/// <param name="flags">The solution build update flags.</param>
	/// <param name="config">The configuration of build.</param>
	delegate void SolutionBuildEventHandler(VSSOLNBUILDUPDATEFLAGS flags, bool isSucceed, BuildConfigTarget config);

	#endregion SolutionBuildEventHandler
}
