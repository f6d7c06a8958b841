namespace C1.C1Rtf.Objects
{
	/// <summary>
	/// Represents an RTF group.
	/// </summary>
	internal class RtfDestination : RtfContainer
	{
		// instance constructors
		public RtfDestination()
		{
		}

		public RtfDestination(string name) : base(name)
		{
		}

		public RtfDestination(string name, object value) : base(name, value)
		{
		}

		internal RtfDestination(RtfReader reader)
		{
			Read(reader);
		}

		public override bool IsEmpty
		{
			get
			{
				return (this.Value == null && base.IsEmpty);
			}
		}

		/// <summary>
		/// Every nested group is consumed here, so reading never runs past the end of this
		/// destination.
		/// </summary>
		protected internal override RtfContainer ReadGroupContent(RtfReader reader, string name)
		{
			// we always want read a whole object and avoid read outside of the group
			// if name is "*" create a new RtfDestination
			switch (name)
			{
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

		public override string ToString()
		{
			return base.ToString ();
		}
	}
}
