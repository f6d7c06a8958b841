/*
 * A container named "stylesheet" that reports itself unique. While reading, a group starting with
 * "*" becomes an RtfDestination child and any other group a NestedGroup child. Reading, writing
 * and item validation defer to RtfContainer.
 */
using C1.C1Rtf;
namespace C1.C1Rtf.Objects
{
	internal class StyleSheet : RtfContainer
	{
		public StyleSheet()
			: base("stylesheet")
		{
		}

		internal StyleSheet(RtfReader br)
		{
			Read(br);
		}

		protected internal override bool IsUnique
		{
			get
			{
				return true;
			}
		}

		protected internal override RtfContainer ReadGroupContent(RtfReader b, string s)
		{
			switch (s)
			{
				case "*":
					{
						RtfDestination idp = new RtfDestination(b);
						Add(idp);
						return idp;
					}
			}
			{
				NestedGroup rcc = new NestedGroup(b);
				Add(rcc);
				return rcc;
			}
		}

		public override void Read(RtfReader br)
		{
			base.Read(br);
		}

		public override void Write(RtfWriter bw)
		{
			base.Write(bw);
		}

		protected override void ValidateItem(RtfElement b)
		{
			base.ValidateItem(b);
		}

		#region ToString
		public override string ToString()
		{
			return base.ToString();
		}
		#endregion
	}
}
