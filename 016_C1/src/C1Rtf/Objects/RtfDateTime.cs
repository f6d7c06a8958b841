using System;

namespace C1.C1Rtf.Objects
{
	/// <summary>
	/// The date/time argument to the \creatim, \revtim, \printim, and \buptim keywords responds to the binary format of the CTime class.
	/// 
	/// Example
	///     {\info{\creatim\yr1994\mo5\dy18\hr7\min45}{\revttim\yr1994\mo5\dy18\hr7\min46}}
	/// </summary>
	internal class RtfDateTime : RtfContainer
	{
		#region ** public contructor

		public RtfDateTime(string name, DateTime value)
			: base (name, value)
		{
		}

		internal RtfDateTime(RtfReader br)
		{
			this.Read(br);
		}

		#endregion

		#region ** property

		public DateTime DateValue
		{
			get
			{
				return (DateTime)tagValue;
			}
		}

		#region ** IRtfObject

		public override bool IsEmpty
		{
			get
			{
				return tagValue == null;
			}
		}

		/// <summary>
		/// IsUnique makes yr, mo, dy, hr and min indexed by name, so GetValue can find them after
		/// Read.
		/// </summary>
		protected internal override bool IsUnique
		{
			get
			{
				return true;
			}
		}

		#endregion

		#endregion

		#region ** RtfElement

		// Read from input stream
		public override void Read(RtfReader br)
		{
			base.Read(br);

			// A missing year, month or day falls back to today's. A missing hour or minute becomes
			// 0. Out-of-range values throw in the DateTime constructor.
			int yr = (int)GetValue("yr", DateTime.Now.Year);
			int mo = (int)GetValue("mo", DateTime.Now.Month);
			int dy = (int)GetValue("dy", DateTime.Now.Day);
			int hr = (int)GetValue("hr", 0);
			int min = (int)GetValue("min", 0);

			tagValue = new DateTime(yr, mo, dy, hr, min, 0);
		}

		// Write to output stream
		public override void Write(RtfWriter bw)
		{
			// Just build
			Clear();
			Add(new RtfNumericControl("yr", DateValue.Year));
			Add(new RtfNumericControl("mo", DateValue.Month));
			Add(new RtfNumericControl("dy", DateValue.Day));
			Add(new RtfNumericControl("hr", DateValue.Hour));
			Add(new RtfNumericControl("min", DateValue.Minute));

			// Do write
			base.Write(bw);
		}

		public override string ToString()
		{
			return base.ToString();
		}

		#endregion

		#region ** cast operator

		public static implicit operator DateTime(RtfDateTime dt)
		{
			return dt.DateValue;
		}

		#endregion
	}
}
