using System;

namespace C1.C1Rtf.Objects
{
	/// <summary>
	///  Represents an RTF field with a integer or floating value.
	///  </summary>
	internal class RtfNumericControl : RtfToken
	{
		// instance constructors
		public RtfNumericControl(string name, int value) : base(name, value)
		{
		}

		public RtfNumericControl(string name, double value) : base(name, value)
		{
		}

		public override void Read(RtfReader reader)
		{
		}

		public override void Write(RtfWriter writer)
		{
			// write "\" + "name" + "value"
			writer.Write('\\'); 
			writer.Write(this.Name);
			// use 1/20th of a point unit
			int val;
			// Floating values are treated as points and written in twips. For example, 12.5
			// becomes 250. The cast truncates any fraction of a twip.
			if (this.Value is float || this.Value is double)
			{
				val = (int) (20 * (double) this.Value);
			}
			else
			{
				// Integer values are written unscaled, so callers choose the unit by choosing the
				// overload.
				val = (int) this.Value;
			}
			writer.Write(val.ToString());
		}

		// Object override
		public override string ToString()
		{
			return base.ToString ();
		}

		public static implicit operator long(RtfNumericControl number)
		{
			return Convert.ToInt64(number.Value);
		}
	}
}
