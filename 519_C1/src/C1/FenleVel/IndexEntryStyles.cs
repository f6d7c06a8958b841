/*
 * Style collection owned by a RenderIndex, whose indexer grows the collection on demand.
 */
namespace C1.FenleVel
{
	public class IndexEntryStyles : OwnedCollection
	{
		#region Constructor
		internal IndexEntryStyles() { }
		internal IndexEntryStyles(ICollectionOwner owner)
			: base(owner)
		{
		}

		#endregion

		internal Style GetStyleAt(int index)
		{
			return (Style)GetByIndex(index);
		}

		public RenderIndex Owner
		{
			get { return (RenderIndex)base.Owner; }
		}

		public Style this[int index]
		{
			get
			{
				// Reading past the end appends new styles until the index exists; with Count 1,
				// index 3 adds three. Each new style takes the owner's Style as its ambient
				// parent.
				while (index >= Count)
				{
					Style s = Style.Create(Owner);
					s.AmbientParent = Owner.Style;
					AddInt(s);
				}
				return (Style)InnerList[index];
			}
		}
	}
}
