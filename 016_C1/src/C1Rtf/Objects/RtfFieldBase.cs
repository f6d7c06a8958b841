namespace C1.C1Rtf.Objects
{
	/// <summary>
	/// Represents a field.
	/// 
	/// A document can contain one or more fields.
	/// Each field can contain optional instructions and optional results.
	/// 
	/// Example
	///     {\field{instruction}{result}}
	///     
	///     You can use \fldinst for {instruction}, {\fldrslt for {result}.
	///     
	///     {\field{\*\fldinst { QUOTE "Hello" }}{\fldrslt \'cf\'ee}}
	///     {\field{\fldinst { QUOTE "Hello” }}{\fldrslt \'cf\'ee}}
	/// 
	/// Field Switches:
	///     Many fields can take one or more switches. 
	///     A switch is a code that tells a word processor to modify 
	///     the results produced by a field.  
	///     A switch consists of 1 or 2 backslashes (\) 
	///     followed by a single character. 
	///     Some switches have arguments following the third space that will help determine how to carry out the switch.
	///     Each prefix (#, @, * and so on) of the switch represents a different type of switch. For example, # represents a numerical picture switch.
	/// </summary>
	internal abstract class RtfFieldBase : RtfContainer
	{
        /// <summary>
        /// A shared counter that gives each new field an increasing id, used as its \insrsid. For
        /// example, the first field gets 16128161. The increment is not synchronized.
        /// </summary>
        internal static int FieldSeed = 16128160;
		internal int FieldId = -1;

		internal RtfFieldBase()
			: base("field")
		{
			FieldId = ++FieldSeed;
		}

		/// <summary>
		/// A field read from a stream keeps FieldId as -1.
		/// </summary>
		internal RtfFieldBase(RtfReader br)
		{
			this.Read(br);
		}
		
		protected internal override RtfContainer ReadGroupContent(RtfReader reader, string name)
		{
			switch (name)
			{
				case "*":
					RtfDestination foot = new RtfDestination(reader);
					Add(foot);
					return foot;

				default:
					NestedGroup element = new NestedGroup(reader);
					Add(element);
					return element;
			}
		}

		#region ** RtfElement

		// Read from input stream
		public override void Read(RtfReader br)
		{
			base.Read (br);
		}

		// Write to output stream
		public override void Write(RtfWriter bw)
		{
			base.Write(bw);
		}

        public override void BeforeWrite(C1.C1Rtf.RtfDocument document)
        {
            base.BeforeWrite(document);
        }

		public override string ToString()
		{
			return base.ToString();
		}
		#endregion
	}
}
