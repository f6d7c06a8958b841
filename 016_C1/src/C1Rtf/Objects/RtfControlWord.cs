using System;

namespace C1.C1Rtf.Objects
{
	/// <summary>
	/// Represents an RTF field with no value.
	/// </summary>
	internal class RtfControlWord : RtfToken
	{
		// constructors
		public RtfControlWord(string name) : this(name, null)
		{ }

		protected RtfControlWord(string name, object value) : base(name, value)
		{
			// Control word names must be non-empty and must not start with a digit, because the
			// reader would take a leading digit as the numeric parameter.
			if (name == null || name.Length == 0 || char.IsDigit(name, 0))
			{
				throw new ArgumentException("RTF name not empty and alpha begin.");
			}
		}

		public override void Read(RtfReader reader) 
		{}

		public override void Write(RtfWriter writer)
		{
			// write "\" + "name"
			writer.Write('\\');	writer.Write(this.Name);
		}

		// Object override
		public override string ToString()
		{
			return base.ToString ();
		}
	}
}
