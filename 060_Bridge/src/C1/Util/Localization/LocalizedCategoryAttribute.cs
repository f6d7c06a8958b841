/*
 * Category attribute that shows the result of H.ej for its name, falling back to the plain name.
 */
using System;
using System.ComponentModel;

namespace C1.Util.Localization
{
	[AttributeUsage( AttributeTargets.All )]
	internal class LocalizedCategoryAttribute : CategoryAttribute
	{
		private string localizedName = null;

		public LocalizedCategoryAttribute( string name )
			: base(name)
		{
		}

		protected override string GetLocalizedString( string value )
		{
			// H.ej is consulted once per attribute instance, and a null result is replaced by the
			// name itself, so the cache is never null after the first call.
			if ( localizedName != null )
				return localizedName;

			localizedName = H.ej( value );

			if ( localizedName == null )
				localizedName = value;

			return localizedName;
		}

	}
}
