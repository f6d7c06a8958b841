/*
 * Typed named collection of TagListInputParamsItem values, reachable by position or by name.
 */
using App.Attributes;
namespace C1.FenleVelClient
{
	[Singleton]
	internal class TagListInputParamsItemCollection : NamedCollection
	{
		internal TagListInputParamsItemCollection()
		{
		}
		public TagListInputParamsItemCollection(ICollectionOwner A_0) : base(A_0)
		{
		}
		public int AddItem(TagListInputParamsItem A_0)
		{
			return base.AddItem(A_0);
		}
		public void RemoveItem(TagListInputParamsItem A_0)
		{
			base.RemoveItem(A_0);
		}
		public new TagListInputParamsItem this[int A_0]
		{
			get
			{
				return (TagListInputParamsItem)base.InnerList[A_0];
			}
			set
			{
				// Writes the inner list directly instead of going through SetItem as
				// TagCollection's indexer does.
				base.InnerList[A_0] = value;
			}
		}
		public TagListInputParamsItem this[string A_0]
		{
			get
			{
				// IndexByName gives -1 for no match, so the getter returns null rather than
				// throwing.
				int num = this.IndexByName(A_0);
				if (num != -1)
				{
					return this[num];
				}
				return null;
			}
		}
	}
}
