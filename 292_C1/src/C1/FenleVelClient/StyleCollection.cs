/*
 * Holds a typed list of Style objects owned by a Style. Add builds each new Style from the owner's
 * own owner, so it throws unless both links are set.
 */
using System;
using App.Attributes;
namespace C1.FenleVelClient
{
	[ClassOnly]
	internal class StyleCollection : OwnedCollectionBase
	{
		internal StyleCollection()
		{
		}
		internal StyleCollection(Style owner) : base(owner)
		{
		}
		public Style Add()
		{
			if (this.Owner == null || this.Owner.Owner == null)
			{
				throw new Exception("StyleCollection object has no owner.");
			}
			Style style = new Style(this.Owner.Owner);
			this.AddItem(style);
			return style;
		}
		public new Style Owner
		{
			get
			{
				return (Style)base.Owner;
			}
		}
		public Style this[int index]
		{
			get
			{
				return (Style)base.InnerList[index];
			}
		}
	}
}
