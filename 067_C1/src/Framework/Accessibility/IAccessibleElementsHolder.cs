using System.Collections.Generic;

namespace C1.Framework.Accessibility
{
	/// <summary>
	/// Provides a single method to enable hosting accessible object to get a list of child accessible objects.
	/// </summary>
	public interface IAccessibleElementsHolder
	{
        /// <summary>
        /// Gets a collection of accessible objects that are children of hosting accessible object.
        /// </summary>
        /// <returns>Z-ordered list of child accessible objects.</returns>
		List<IAccessibleElement> GetAccessibleElements();
	}
}
