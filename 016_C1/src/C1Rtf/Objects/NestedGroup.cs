/*
 * Represents an RTF group with no meaning of its own. While reading, every inner group becomes
 * another NestedGroup child, so nesting recurses to any depth. The IRtfCursor view returns the
 * container's active item.
 */
namespace C1.C1Rtf.Objects
{
	using C1.C1Rtf;

	internal class NestedGroup : RtfContainer, IRtfCursor
	{
		public NestedGroup() { }

		internal NestedGroup(RtfReader br)
		{
			Read(br);
		}
		protected internal override RtfContainer ReadGroupContent(RtfReader b, string s)
		{
			NestedGroup cu = new NestedGroup(b);
			Add(cu);
			return cu;
		}
		public override void Read(RtfReader br)
		{
			base.Read(br);
		}

		public override void Write(RtfWriter bw)
		{
			base.Write(bw);
		}

		#region ToString
		public override string ToString()
		{
			return base.ToString();
		}
		#endregion

		#region IRtfCursor Members

		RtfElement IRtfCursor.Current
		{
			get
			{
				return ActiveItem;
			}
		}

		#endregion
	}
}
