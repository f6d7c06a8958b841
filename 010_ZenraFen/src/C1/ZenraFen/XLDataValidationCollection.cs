using System.Collections.ObjectModel;

namespace C1.ZenraFen
{
	/// <summary>
	/// The data validation rules of one sheet, together with the settings of the DVAL header
	/// record.
	/// </summary>
	public class XLDataValidationCollection : Collection<XLDataValidation>
	{
		int wNotUsed;

		internal XLDataValidationCollection(XLSheet sh)
		{
			// -1 stands for no drop-down object.
			ObjectId = -1;
			Sheet = sh;
		}

		/// <summary>
		/// The worksheet containing the data validations.
		/// </summary>
		public XLSheet Sheet { get; private set; }

		/// <summary>
		/// Specifies if the user is not prompted to enter valid data when data validation is on at this worksheet. Does not affect programmatic entries.
		/// </summary>
		public bool DisablePrompts { get; set; }

		/// <summary>
		/// Horizontal coordinate of upper left position of drop-down.
		/// </summary>
		public int XWindow { get; set; }

		/// <summary>
		/// Vertical coordinate of upper left position of drop-down.
		/// </summary>
		public int YWindow { get; set; }

		/// <summary>
		/// Id of the drop-down that is currently used to provide drop-down lists.
		/// </summary>
		public int ObjectId { get; set; }

		#region ** internal
		internal XLDataValidationCollection CloneFor(XLSheet sheet)
		{
			XLDataValidationCollection newCol = new XLDataValidationCollection(sheet);
			foreach (XLDataValidation dv in this)
			{
				newCol.Add(dv.Clone());
			}
			return newCol;
		}

		internal void ReadRecord(RecordReader rd)
		{
			switch (rd.RecordType)
			{
				case BiffFormat.DVAL:
					// Skips 10 header bytes, where Write emits the prompt flag and window position.
					rd.ReadBytes(10);
					ObjectId = rd.ReadInt32();
					// This value is not used afterwards; Write emits Count in this position
					// instead.
					wNotUsed = rd.ReadInt32();
					break;
				case BiffFormat.DV:
					XLDataValidation dv = new XLDataValidation(Sheet.Book);
					dv.Read(rd);
					Add(dv);
					break;
			}
		}

		internal void WriteRecord(RecordWriter wr)
		{
			// A sheet without rules writes neither a DVAL record nor any DV records.
			if (Count <= 0)
			{
				return;
			}
			// The DVAL header must come before the DV records it counts.
			wr.StartRecord(BiffFormat.DVAL);
			wr.Write((byte)(DisablePrompts ? 1 : 0));
			wr.Write((byte)0);
			wr.Write(XWindow);
			wr.Write(YWindow);
			wr.Write(ObjectId);
			wr.Write(Count);
			wr.CloseRecord();
			for (int i = 0; i < Count; i++)
			{
				this[i].Write(wr);
			}
		}
		#endregion
	}
}
