using System;

namespace C1.C1PrintDocument
{
	/// <summary>
	/// Provides customization methods used by InputControl Actions.
	/// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1012")]
    public abstract class ActionHandlerBase
	{
		/// <summary>
		/// Executes the handler for the specified container.
		/// </summary>
		/// <param name="container">The container that is passed by the Action's Execute method.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public abstract void Execute(IRenderInputControlParent container);
	}
}
