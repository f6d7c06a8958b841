namespace C1.FenleVel
{
	/// <summary>
	/// One style per index level; level N uses the style at position N.
	/// </summary>
	public class IndexEntryStyles : OwnedCollection
	{
		#region Constructors
		private IndexEntryStyles()
		{
		}

		internal IndexEntryStyles(ICollectionOwner owner)
			: base(owner)
		{
		}
		#endregion

		#region Internal
		internal Style GetByIndex(int index)
		{
			return (Style)base.GetByIndex(index);
		}
		#endregion

		#region Public Properties

		public RenderIndex Owner
		{
			get
			{
				return (RenderIndex)base.Owner;
			}
		}

		/// <summary>
		/// Returns the style for the index at level index. If there are no style defined for the index, a new one is created.
		/// So this function always returns something valid
		/// </summary>
		public Style this[int index]
		{
			get
			{
				// Reading any level fills in every missing level up to it. Reading index 3 on an
				// empty collection creates four styles, each inheriting ambient values from the
				// owning RenderIndex style.
				while(index >= Count)
				{
					Style style = Style.CreateInlineStyle(Owner);
					style.AmbientParent = Owner.Style;
					AddInt(style);
				}
				return (Style)InnerList[index];
			}
		}
		#endregion
	}
}
