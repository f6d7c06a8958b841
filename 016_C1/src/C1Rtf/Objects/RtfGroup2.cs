/*
 * Holds a named group that keeps only its own control words and text. Nested groups produce no
 * child, IsUnique is true, and a single TextRun read inside becomes the group's Value.
 */
namespace C1.C1Rtf.Objects
{
	internal class RtfGroup2 : RtfContainer
	{
		public RtfGroup2(string name) : this(name, null)
		{
		}

		internal RtfGroup2(string name, object value) : base(name, value)
		{
		}

		internal RtfGroup2(RtfReader reader)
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

		protected internal override bool IsUnique 
		{
			get	{ return true; }
		}

		/// <summary>
		/// Returning null means nested groups found while reading are not added as children.
		/// </summary>
		protected internal override RtfContainer ReadGroupContent(RtfReader reader, string name)
		{
			return null;
		}

		public override void Read(RtfReader reader)
		{
			base.Read (reader);
			// The text of a group such as {\title Sales} is its value, as Write writes it.
			if (this.Value == null && this.Count == 1 && this[0] is TextRun)
			{
				this.Value = this[0].Value;
				RemoveItemAt(0);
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
	}
}
