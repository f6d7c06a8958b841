using System;

namespace C1.C1Rtf.Objects 
{
	internal class RtfShapePict : RtfDestination
	{
		public RtfShapePict() : base("shppict") 
		{
		}

		internal RtfShapePict(RtfReader reader) 
		{
			Read(reader);
		}

		protected internal override RtfContainer ReadGroupContent(RtfReader reader, string name)
		{
			// we always want read a whole object and avoid read outside of the group
			// if name is "pict" create a new RtfPicture
			switch (name)
			{
				case "pict":
					RtfPicture rtfPicture = new RtfPicture(reader);
					this.Add(rtfPicture);
					return rtfPicture;

				case "*":
					RtfDestination rtfDestination = new RtfDestination(reader);
					this.Add(rtfDestination);
					return rtfDestination;
			}

			// otherwise create an unknow group
			NestedGroup nestedGroup = new NestedGroup(reader);
			this.Add(nestedGroup);
			return nestedGroup;
		}

		public override void Read(RtfReader reader)
		{
			base.Read (reader);
		}

		public override void Write(RtfWriter writer)
		{
			base.Write (writer);
		}

		/// <summary>
		/// Only pictures and the groups made by CreateDestination may be added.
		/// Any other child fails this check.
		/// </summary>
		protected override void ValidateItem(RtfElement item)
		{
			if(!(item is RtfPicture || item is RtfDestination || item is NestedGroup))
			{
				throw new ArgumentException("Collection for only RtfPicture objects.");
			}

			base.ValidateItem (item);
		}

		// Object Override
		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// '\' + name
			sb.Append('\\').Append("shppict");

			return sb.ToString ();
		}
	}
}
