/*
 * Styles owned by a Style, which also serves as their ambient parent; the dictionary comes from
 * the owner, or is null when there is no owner.
 */
using System.Collections.Generic;

namespace C1.Xaml.Document
{
	public class StyleCollection : OwnedCollection<Style>, IStyleOwner
	{
		public new Style Owner
		{
			get { return (Style) base.Owner; }
			internal set { base.Owner = value; }
		}

		#region IStyleOwner Members

		Style IStyleOwner.GetAmbientParentStyle()
		{
			return Owner;
		}

		Style IStyleOwner.Style
		{
			get { return Owner; }
		}

		Dictionary IStyleOwner.Dictionary
		{
			get { return Owner == null ? null : ((IStyleOwner)Owner).Dictionary; }
		}

		#endregion
	}
}
