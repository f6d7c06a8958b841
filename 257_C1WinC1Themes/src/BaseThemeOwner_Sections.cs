/*
 * Declares two property-bag sections with no members of their own; the product bag differs only in
 * reporting the FixedTree attribute, and the base-properties bag inherits everything.
 */
using System.ComponentModel.Design.Serialization;
using System.CodeDom;
using C1.Win.C1Themes.Serialization;
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	//<BasePropBag Sec="BaseThemeProperties" Name="BaseThmeProperties" DDesc="">
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class BaseThemePropertiesPropBag : ThemeSectionPropBag
	{
	}
	//</BasePropBag>
	//<ThemePropBag Sec="Product" Name="ProductProps" DDesc="">
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ProductPropBag : ThemeSectionPropBag
	{
		public override ThemeItemAttrs Attrs
		{
			get { return ThemeItemAttrs.FixedTree; }
		}
	}

	//</ThemePropBag>
}
