/*
 * A named RTF container that reports IsUnique and HasSemicolon as true; the HasSemicolon setter is
 * ignored. FontSize reads the fs value, defaulting to 12, and a set replaces the fs item. While
 * reading, "*" groups become destinations and other groups become NestedGroup children.
 */
using C1.C1Rtf;
namespace C1.C1Rtf.Objects
{
	internal class StyleGroup : RtfContainer
	{
		public StyleGroup(string name)
			: base(name)
		{
		}

		internal StyleGroup(RtfReader br)
		{
			Read(br);
		}
		public int FontSize
		{
			get
			{
				return (int)GetValue("fs", 12);
			}
			set
			{
				SetItem(new RtfNumericControl("fs", value));
			}
		}
		protected internal override bool IsUnique
		{
			get
			{
				return true;
			}
		}

		protected internal override bool HasSemicolon
		{
			get
			{
				return true;
			}
			set
			{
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

		#region ToString
		public override string ToString()
		{
			return base.ToString();
		}
		#endregion
	}
}
