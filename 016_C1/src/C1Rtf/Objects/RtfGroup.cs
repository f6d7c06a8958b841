/*
 * Generic RTF group that reads every nested group as another RtfGroup, so a parsed tree keeps its
 * nesting without interpreting names. It exposes its ActiveItem through RtfContainer2.Current.
 * RtfHyperlink also uses it as a plain wrapper when building field contents.
 */
namespace C1.C1Rtf.Objects
{
    /// <summary>
    /// Represents rtf specifier.
    /// 
    /// Example
    ///     {\rtf1\ansi ... text ...}
    ///     
    /// </summary>
    internal class RtfGroup : RtfContainer, RtfContainer2
    {
		#region ** public contructor

		public RtfGroup()
		{
		}

		public RtfGroup(string name)
			: base(name)
		{
		}

		internal RtfGroup(RtfReader br)
		{
			this.Read(br);
		}

		#endregion

		/// <summary>
		/// Every nested group, whatever its name, is parsed recursively as an RtfGroup and
		/// appended.
		/// </summary>
		protected internal override RtfContainer ReadGroupContent(RtfReader reader, string name)
		{
			RtfGroup newrtf = new RtfGroup(reader);
			Add(newrtf);
			return newrtf;
		}

		#region ** RtfElement

		// Read from input stream
		public override void Read(RtfReader br)
		{
			base.Read(br);
		}

		// Write to output stream
		public override void Write(RtfWriter bw)
		{
			base.Write(bw);
		}

		public override string ToString()
		{
			return base.ToString();
		}

		#endregion

		#region ** Implements IRtfMovableObject interface
		RtfElement RtfContainer2.Current
		{
			get
			{
				return ActiveItem;
			}
		}
		#endregion
	}
}
