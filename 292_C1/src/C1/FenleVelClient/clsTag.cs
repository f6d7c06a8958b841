/*
 * Defines system tags, each returning a fixed name from its GetName override, grouped under
 * page-related (TagPage) and usage-related (TagUsageInfo) abstract bases, plus TagCollection, a
 * typed named collection of Tag objects. The collection forwards add, remove and name lookup to
 * NamedCollection and casts its inner list entries to Tag.
 */
using App.Attributes;
namespace C1.FenleVelClient
{
	/// <summary>
	/// Abstract base with no members of its own; it only groups the page number and page position
	/// tags.
	/// </summary>
	[ClassOnly]
	internal abstract class TagPage : TagSys
	{
		internal TagPage()
		{
		}
	}
	[ClassOnly]
	internal class TagPageNo : TagPage
	{
		internal TagPageNo()
		{
		}
		protected override string GetName()
		{
			return "PageNo";
		}
	}
	[ClassOnly]
	internal class TagPageCount : TagPage
	{
		internal TagPageCount()
		{
		}
		protected override string GetName()
		{
			return "PageCount";
		}
	}
	[ClassOnly]
	internal class TagPageX : TagPage
	{
		internal TagPageX()
		{
		}
		protected override string GetName()
		{
			return "PageX";
		}
	}
	[ClassOnly]
	internal class TagPageXCount : TagPage
	{
		internal TagPageXCount()
		{
		}
		protected override string GetName()
		{
			return "PageXCount";
		}
	}
	[ClassOnly]
	internal class TagPageY : TagPage
	{
		internal TagPageY()
		{
		}
		protected override string GetName()
		{
			return "PageY";
		}
	}
	[ClassOnly]
	internal class TagPageYCount : TagPage
	{
		internal TagPageYCount()
		{
		}
		protected override string GetName()
		{
			return "PageYCount";
		}
	}
	/// <summary>
	/// Derives from TagSys directly, not from TagPage, so it sits outside the page group.
	/// </summary>
	[ClassOnly]
	internal class TagHyperlinkPageNo : TagSys
	{
		internal TagHyperlinkPageNo()
		{
		}
		protected override string GetName()
		{
			return "HyperlinkPageNo";
		}
	}
	/// <summary>
	/// Abstract base that groups the date, file name and printer name tags; it adds no members.
	/// </summary>
	[ClassOnly]
	internal abstract class TagUsageInfo : TagSys
	{
		internal TagUsageInfo()
		{
		}
	}
	[ClassOnly]
	internal class TagGeneratedDateTime : TagUsageInfo
	{
		internal TagGeneratedDateTime()
		{
		}
		protected override string GetName()
		{
			return "GeneratedDateTime";
		}
	}
	[ClassOnly]
	internal class TagPrintedDateTime : TagUsageInfo
	{
		internal TagPrintedDateTime()
		{
		}
		protected override string GetName()
		{
			return "PrintedDateTime";
		}
	}
	[ClassOnly]
	internal class TagLastFileName : TagUsageInfo
	{
		internal TagLastFileName()
		{
		}
		protected override string GetName()
		{
			return "LastFileName";
		}
	}
	[ClassOnly]
	internal class TagLastPrinterName : TagUsageInfo
	{
		internal TagLastPrinterName()
		{
		}
		protected override string GetName()
		{
			return "LastPrinterName";
		}
	}
	[ClassOnly]
	internal class TagCollection : NamedCollection
	{
		public TagCollection(ICollectionOwner owner) : base(owner)
		{
		}
		/// <summary>
		/// These members are marked new, so they are chosen only when the call is made through a
		/// TagCollection reference.
		/// </summary>
		public new int Add(Tag tag)
		{
			return base.AddItem(tag);
		}
		public new void Remove(Tag tag)
		{
			base.RemoveItem(tag);
		}
		public new int IndexByName(string name)
		{
			return base.IndexByName(name);
		}
		/// <summary>
		/// The setter goes through the set notifications, so the owner and the name follow.
		/// </summary>
		public new Tag this[int index]
		{
			get
			{
				return (Tag)base.InnerList[index];
			}
			set
			{
				base.SetItem(index, value);
			}
		}
		public Tag this[string tagName]
		{
			get
			{
				// IndexByName returns -1 for an unknown name, which makes this getter return null
				// instead of throwing.
				int num = this.IndexByName(tagName);
				if (num != -1)
				{
					return this[num];
				}
				return null;
			}
		}
	}
}
