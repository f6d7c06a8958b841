using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.Finance.Fluent
{
	/// <summary>
	/// Provides the <see cref="ScriptsBuilder"/> for referencing the control's
	/// client-side framework and script file.
	/// </summary>
	public static class ScriptsBuilderExtension
	{
		/// <summary>
		/// Configures script references to client-side framework and script files.
		/// </summary>
		/// <param name="scriptsBuilder">
		/// The <see cref="ScriptsBuilder"/> configure.
		/// </param>
		public static ScriptsBuilder Finance(this ScriptsBuilder scriptsBuilder)
		{
			// Adds every finance script owner type so the page loads the client scripts these
			// series need; calling it twice adds the same types again.
			scriptsBuilder.OwnerTypes.AddRange(FinanceWebResourcesHelper.AllScriptOwnerTypes.Value);
			return scriptsBuilder;
		}
	}
}
