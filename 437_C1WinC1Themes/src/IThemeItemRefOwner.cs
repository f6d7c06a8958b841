/*
 * Contract for objects holding ThemeItem references: add them to a caller-supplied list, test for
 * one, swap one for another, and compare state.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IThemeItemRefOwner
	{
		void GetReferences(List<ThemeItem> references);
		bool ContainsReference(ThemeItem r);
		object ReplaceReference(ThemeItem oldRef, ThemeItem newRef);
		bool IsStateEqual(object obj);
	}
}
