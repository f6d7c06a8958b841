/*
 * Typed collection of Paragraph items owned by a Textbox; it reports its item type to the base
 * collection and casts the base owner and indexed items to concrete types.
 */
using System;
using C1.FenleVel;
using C1.FenleVel.Serialization;

namespace C1.FendaRio.Rdl2008
{
	[C1ClassSerialization(true)]
	public class Paragraphs : OwnedCollection
	{
		public Paragraphs(ICollectionOwner owner) : base(owner)
		{ 
		}

		protected internal override Type GetItemType()
		{
			return typeof(Paragraph);
		}

		public Textbox Owner
		{
			get
			{
				return (Textbox)base.Owner;
			}
		}

		public Paragraph this[int index]
		{
			get { return (Paragraph)GetByIndex(index); }
			set { SetByIndex(index, value); }
		}
	}
}
