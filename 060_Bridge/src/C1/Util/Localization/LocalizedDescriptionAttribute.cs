/*
 * Description attribute that replaces its text with the result of H.ei for the stored key the
 * first time Description is read.
 */
using System;
using System.ComponentModel;

namespace C1.Util.Localization
{
	[AttributeUsage( AttributeTargets.All )]
	internal class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		private string resourceKey = null;
		public LocalizedDescriptionAttribute( string key )
			: base( key )
		{
			resourceKey = key;
		}

		public LocalizedDescriptionAttribute( string key, string description )
			: base( description )
		{
			resourceKey = key;
		}

		public override string Description
		{
			get
			{
				// The key is cleared after the first lookup. After a null result, the base text
				// stays for good: the key itself, or the description from the two-argument
				// constructor.
				if ( resourceKey != null )
				{
					string description = H.ei( resourceKey );
					if ( description != null )
						base.DescriptionValue = description;

					resourceKey = null;
				}

				return base.Description;
			}
		}
	}
}
