/*
 * Typed collection of table rows owned by a Table2; ValidateItem rejects any item that is not an
 * RtfTableRow, and the indexer casts to that type.
 */
using System;
using System.Runtime.CompilerServices;

namespace C1.C1Rtf.Objects
{
	internal class RtfTable : RtfCollection
	{
		internal RtfTable(Table2 owner) : base(owner)
		{
		}

		[IndexerName("RtfTableRow")]
		public RtfTableRow this[int index]
		{
			get { return (RtfTableRow) base[index]; }
			set { base[index] = value; }
		}

		public override void Read(RtfReader reader)
		{
			currentItem = this;
			while (reader.Position < reader.MaxPosition)
			{
				RtfElement rtfObject = ReadItem(reader);
				// A token named * stops reading; otherwise the loop runs until the reader reaches
				// MaxPosition.
				if (rtfObject is RtfToken && rtfObject.Name == "*")
				{
					return;
				}
			}
		}

		public override void Write(RtfWriter writer)
		{
			base.Write (writer);
		}

		public override string ToString()
		{
			return base.ToString ();
		}

		protected internal override void ValidateItem(RtfElement item)
		{
			if (!(item is RtfTableRow))
			{
				throw new ArgumentException("Need real RTF row object.");
			}

			base.ValidateItem (item);
		}
	}
}
