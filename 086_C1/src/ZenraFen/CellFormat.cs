/*
 * Holds one cell format record: a 64-byte block carried through unchanged, a parent index, lock
 * and hidden flags, font weight, escapement, family, color and style type. Read and Write each
 * handle a fixed 118-byte layout in the same order. Read skips several slots, and Write fills
 * those same slots with constants. Some values are mapped on the way through, such as a
 * transparent color written as -1, so that a round trip gives back the same state.
 */
using System;
using System.Drawing;

namespace C1.ZenraFen
{
	internal sealed class CellFormat
	{
		/// <summary>
		/// A block copied straight from and back to the stream; RawBytes sets its length to 64
		/// before it is written.
		/// </summary>
		private byte[] rawBytes;
		private string name;
		private int parentIndex;
		private XLEscapementType escapement;
		private FontFamily family;
		private XLEscapementType internalEscapement;
		private FontFamily internalFamily;
		private int weight;
		private int extendedIndex;
		private Color color;
		private XfFlags flags;
		private SellaRexType styleType;

		/// <summary>
		/// The defaults are no parent (-1), normal weight 400 and the Default style type.
		/// </summary>
		public CellFormat()
		{
			this.SetParentIndex(-1);
			this.SetWeight(400);
			this.SetStyleType(SellaRexType.Default);
		}

		internal string Name()
		{
			return this.name;
		}

		internal void SetName(string value)
		{
			this.name = value;
		}

		public int ParentIndex()
		{
			return this.parentIndex;
		}

		public void SetParentIndex(int value)
		{
			this.parentIndex = value;
		}

		public XLEscapementType Escapement()
		{
			return this.escapement;
		}

		public void SetEscapement(XLEscapementType value)
		{
			this.escapement = value;
		}

		public FontFamily Family()
		{
			return this.family;
		}

		public void SetFamily(FontFamily value)
		{
			this.family = value;
		}

		internal XLEscapementType InternalEscapement()
		{
			return this.internalEscapement;
		}

		internal void SetInternalEscapement(XLEscapementType value)
		{
			this.internalEscapement = value;
		}

		internal FontFamily InternalFamily()
		{
			return this.internalFamily;
		}

		internal void SetInternalFamily(FontFamily value)
		{
			this.internalFamily = value;
		}

		public int Weight()
		{
			return this.weight;
		}

		public void SetWeight(int value)
		{
			this.weight = value;
		}

		internal int ExtendedIndex()
		{
			return this.extendedIndex;
		}

		internal void SetExtendedIndex(int value)
		{
			this.extendedIndex = value;
		}

		public Color Color()
		{
			return this.color;
		}

		public void SetColor(Color value)
		{
			this.color = value;
		}

		/// <summary>
		/// Bold means a weight of 700 or more, so a weight of 600 reads as not bold.
		/// </summary>
		public bool IsBold()
		{
			return (this.Weight() >= 700);
		}

		public void SetBold(bool value)
		{
			this.SetWeight(700);
		}

		public bool IsLocked()
		{
			return ((this.Flags() & XfFlags.Locked) != 0);
		}

		public void SetLocked(bool value)
		{
			this.SetFlags(this.Flags() | XfFlags.Locked);
		}

		public bool IsHidden()
		{
			return ((this.Flags() & XfFlags.Hidden) != 0);
		}

		public void SetHidden(bool value)
		{
			this.SetFlags(this.Flags() | XfFlags.Hidden);
		}

		/// <summary>
		/// If the field is null, this returns a fresh zeroed 64-byte array without storing it. A
		/// stored array of any other length is replaced by a 64-byte copy that is cut short or
		/// padded with zeros.
		/// </summary>
		private byte[] RawBytes()
		{
			if (this.rawBytes == null)
			{
				return new byte[0x40];
			}
			if (this.rawBytes.Length != 0x40)
			{
				byte[] previous = this.rawBytes;
				this.rawBytes = new byte[0x40];
				Array.Copy(previous, 0, this.rawBytes, 0, Math.Min(0x40, previous.Length));
			}
			return this.rawBytes;
		}

		private void SetRawBytes(byte[] value)
		{
			this.rawBytes = value;
		}

		private XfFlags Flags()
		{
			return this.flags;
		}

		private void SetFlags(XfFlags value)
		{
			this.flags = value;
		}

		private SellaRexType StyleType()
		{
			return this.styleType;
		}

		private void SetStyleType(SellaRexType value)
		{
			this.styleType = value;
		}

		/// <summary>
		/// The order is: 64 raw bytes, parent index, flags (only the low byte of an int is kept),
		/// weight, escapement (ushort), family, color index, one skipped int, style type, internal
		/// escapement, internal family, extended index, then three ints and a ushort that are
		/// skipped. That is 118 bytes in all, the same as Write.
		/// </summary>
		internal void Read(BiffReader reader)
		{
			this.SetRawBytes(reader.ReadBytes(0x40));
			this.SetParentIndex(reader.ReadInt32());
			this.SetFlags((XfFlags) (byte) reader.ReadInt32());
			this.SetWeight((int) reader.ReadUInt16());
			int escapementValue = reader.ReadUInt16();
			int familyValue = reader.ReadInt32();
			// Values outside 0-9 fall back to 0. This includes the 0xff that Write emits for a
			// zero escapement or family, so zero survives a round trip.
			int escapementByte = (escapementValue >= 0 && escapementValue <= 9) ? ((byte) escapementValue) : ((byte) 0);
			this.SetEscapement((XLEscapementType) escapementByte);
			int familyByte = (familyValue >= 0 && familyValue <= 9) ? ((byte) familyValue) : ((byte) 0);
			this.SetFamily((FontFamily) familyByte);
			int colorIndex = reader.ReadInt32();
			reader.ReadInt32();
			this.SetStyleType((SellaRexType) (byte) reader.ReadInt32());
			// A negative index is how Write stores a transparent color, so it becomes transparent
			// white again.
			if (colorIndex >= 0)
			{
				this.SetColor(SellaRex2.IndexToColor(colorIndex));
			}
			else
			{
				this.SetColor(System.Drawing.Color.FromArgb(0, 0xff, 0xff, 0xff));
			}
			this.SetInternalEscapement((XLEscapementType) (byte) reader.ReadUInt32());
			this.SetInternalFamily((FontFamily) (byte) reader.ReadInt32());
			this.SetExtendedIndex(reader.ReadInt32());
			reader.ReadInt32();
			reader.ReadInt32();
			reader.ReadInt32();
			reader.ReadUInt16();
		}

		/// <summary>
		/// Zero escapement and family are written as 0xff, and a transparent color as -1; Read
		/// reverses each of these.
		/// </summary>
		internal void Write(BiffWriter writer)
		{
			writer.WriteBytes(this.RawBytes());
			writer.WriteInt32(this.ParentIndex());
			writer.WriteInt32((int) (byte) this.Flags());
			writer.WriteUInt16((ushort) this.Weight());
			int escapementValue = ((byte) this.Escapement() == 0) ? 0xff : ((int) (byte) this.Escapement());
			writer.WriteUInt16((ushort) escapementValue);
			int familyValue = ((byte) this.Family() == 0) ? 0xff : ((int) (byte) this.Family());
			writer.WriteInt32(familyValue);
			int colorIndex = !SellaRex2.IsTransparent(this.Color()) ? SellaRex2.ColorToIndex(this.Color()) : -1;
			writer.WriteInt32(colorIndex);
			writer.WriteInt32(0);
			// The sbyte cast sign-extends values of 128 or more: a style type of 255 is written as
			// -1, and Read's byte cast turns -1 back into 255.
			writer.WriteInt32((int) (sbyte) (byte) this.StyleType());
			writer.WriteInt32((int) ((byte) this.InternalEscapement()));
			writer.WriteInt32((int) ((byte) this.InternalFamily()));
			writer.WriteInt32(this.ExtendedIndex());
			// These constants fill the slots that Read skips.
			writer.WriteInt32(1);
			writer.WriteInt32(0);
			writer.WriteInt32(0);
			writer.WriteInt16((short) 1);
		}
	}
}
