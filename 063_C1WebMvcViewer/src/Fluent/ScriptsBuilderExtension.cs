using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.Viewer.Fluent
{
	/// <summary>
	/// Extension methods for <see cref="ScriptsBuilder"/>.
	/// </summary>
	public static class ScriptsBuilderExtension
	{
		/// <summary>
		/// Includes C1 Viewer dependencies.
		/// </summary>
		/// <param name="scriptsBuilder">A reference to the object that creates instances of <see cref="ScriptsBuilder"/> class.</param>
		/// <returns>A reference to the <see cref="ScriptsBuilder"/>.</returns>
		/// <remarks>
		/// Call <see cref="ScriptsBuilder.View()"/> method after chaining this method.
		/// </remarks>
		public static ScriptsBuilder FlexViewer(this ScriptsBuilder scriptsBuilder)
		{
			// Appends every type in this assembly that carries AssemblyScriptsAttribute. The list
			// is computed once on first use and reused on every later call.
			scriptsBuilder.OwnerTypes.AddRange(ViewerWebResourcesHelper.AllScriptOwnerTypes.Value);
			return scriptsBuilder;
		}
	}
}
