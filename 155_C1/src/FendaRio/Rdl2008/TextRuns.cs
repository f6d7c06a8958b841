/*
 * Typed collection of TextRun items owned by a Paragraph; it reports its item type to the base
 * collection and casts the owner and indexed items to concrete types.
 */
using System;
using C1.FenleVel;
using C1.FenleVel.Serialization;

namespace C1.FendaRio.Rdl2008
{
	[C1ClassSerialization(true)]
	public class TextRuns : OwnedCollection
	{
		public TextRuns(ICollectionOwner owner) : base(owner)
		{ 
		}

		protected internal override Type GetItemType()
		{
			return typeof(TextRun);
		}

		public Paragraph Owner
		{
			get
			{
				return (Paragraph)base.Owner;
			}
		}

		public TextRun this[int index]
		{
			get { return (TextRun)GetByIndex(index); }
			set { SetByIndex(index, value); }
		}
	}
}
