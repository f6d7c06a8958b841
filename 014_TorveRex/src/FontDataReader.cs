/// <summary>
/// Reads big-endian font data from a byte array through one Position that every read advances and
/// that callers may set directly to seek. Multi-byte integers go through ReadBigEndian, and the
/// fixed-point and offset readers build on those. ReadDictNumber decodes CFF DICT operands, and
/// ParseAt lets an OffsetEntry seek to its own offset and read itself.
/// </summary>
internal class FontDataReader
{
    private byte[] data = default(byte[]);

    /// <summary>
    /// Index of the next byte to read. Only ReadBytes checks it against the array length, so
    /// single-byte reads past the end throw IndexOutOfRangeException.
    /// </summary>
    private long position = default(long);

    public long Position
    {
        get
        {
            return position;
        }
        set
        {
            position = value;
        }
    }

    /// <summary>
    /// Returns the byte at Position without advancing, and throws when there is no array.
    /// </summary>
    public byte PeekByte
    {
        get
        {
            if (data == null)
            {
                throw new System.Exception("has no data");
            }
            return data[Position];
        }
    }

    public bool IsAtEnd
    {
        get
        {
            if (data == null)
            {
                return true;
            }
            return Position >= data.Length;
        }
    }

    public byte[] ReadBytes(int count)
    {
        // The range check runs only when data is set. It rejects a negative count or position and
        // any count that reaches past the end.
        if (data != null && (count < 0 || position < 0 || position > data.Length || count > data.Length - position))
        {
            throw new System.ArgumentOutOfRangeException("count");
        }
        byte[] result = new byte[count];
        System.Array.Copy(data, (int)position, result, 0, count);
        position += count;
        return result;
    }

    public FontDataReader(byte[] data)
    {
        this.data = data;
    }

    /// <summary>
    /// Fills the array from its last slot to its first, so bytes 0x12 0x34 become {0x34, 0x12},
    /// which BitConverter reads as 0x1234 on a little-endian host. If the end is reached early, the
    /// array comes back with its unfilled slots unchanged. A supplied buffer replaces the new array
    /// and may be longer than count.
    /// </summary>
    private byte[] ReadBigEndian(int count, byte[] buffer = null)
    {
        byte[] result = new byte[count];
        if (buffer != null)
        {
            result = buffer;
        }
        for (int index = count - 1; index >= 0; index--)
        {
            if (IsAtEnd)
            {
                return result;
            }
            result[index] = data[position++];
        }
        return result;
    }

    public char ReadChar()
    {
        return (char)data[position++];
    }

    public byte ReadByte()
    {
        return data[position++];
    }

    public ushort ReadUInt16()
    {
        return System.BitConverter.ToUInt16(this.ReadBigEndian(2, null), 0);
    }

    public short ReadInt16()
    {
        return System.BitConverter.ToInt16(this.ReadBigEndian(2, null), 0);
    }

    public uint ReadUInt32()
    {
        return System.BitConverter.ToUInt32(this.ReadBigEndian(4, null), 0);
    }

    public int ReadInt32()
    {
        return System.BitConverter.ToInt32(this.ReadBigEndian(4, null), 0);
    }

    public long ReadInt64()
    {
        return System.BitConverter.ToInt64(this.ReadBigEndian(8, null), 0);
    }

    /// <summary>
    /// The whole part is read first, then the fraction: 0x0001 0x8000 gives 1 + 32768/65536 = 1.5.
    /// </summary>
    public float ReadFixed()
    {
        return (float)this.ReadInt16() + (float)this.ReadUInt16() / 65536f;
    }

    public float ReadF2Dot14()
    {
        // 0x4000 is 16384 and gives 1.0; 0xC000 is -16384 and gives -1.0.
        return (float)this.ReadInt16() / 16384f;
    }

    /// <summary>
    /// Reads a length byte, then that many bytes decoded as UTF-8, so the string is at most 255
    /// bytes.
    /// </summary>
    public string ReadPrefixedString()
    {
        byte length = this.ReadByte();
        byte[] bytes = new byte[(int)length];
        for (int index = 0; index < (int)length; index++)
        {
            bytes[index] = this.ReadByte();
        }
        return System.Text.Encoding.UTF8.GetString(bytes, 0, (int)length);
    }

    public byte ReadCard8()
    {
        return this.ReadByte();
    }

    public ushort ReadOffset16()
    {
        return this.ReadUInt16();
    }

    public uint ReadOffsetSized(byte offsetSize)
    {
        switch (offsetSize)
        {
            case 1:
                return (uint)this.ReadByte();
            case 2:
                return (uint)this.ReadUInt16();
            case 3:
                // Three bytes land in slots 2, 1 and 0 of a four-byte buffer whose slot 3 stays
                // zero, so 0x01 0x02 0x03 reads as 0x010203.
                byte[] buffer = new byte[4];
                return System.BitConverter.ToUInt32(this.ReadBigEndian(3, buffer), 0);
            case 4:
                return this.ReadUInt32();
            default:
                throw new System.NotSupportedException();
        }
    }

    public byte ReadOffset8()
    {
        return this.ReadByte();
    }

    public ushort ReadCard16()
    {
        return this.ReadUInt16();
    }

    public string ReadString(int length)
    {
        byte[] bytes = this.ReadBytes(length);
        return System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
    }

    /// <summary>
    /// Decodes one CFF DICT operand whose first byte b0 the caller has already read. The result is
    /// boxed as short, int, double, sbyte or float depending on the encoding, or null when b0
    /// starts no number. Reals are decoded only when allowReal is true; otherwise b0 30 also
    /// returns null.
    /// </summary>
    public object ReadDictNumber(byte b0, System.Nullable<bool> allowReal = default(System.Nullable<bool>))
    {
        // Two bytes follow, high byte first, and are rebuilt as a signed 16-bit value.
        if (b0 == 28)
        {
            byte high = this.ReadByte();
            byte low = this.ReadByte();
            return System.BitConverter.ToInt16(new byte[2]
            {
                low,
                high
            }, 0);
        }
        if (b0 == 29)
        {
            byte b1 = this.ReadByte();
            byte b2 = this.ReadByte();
            byte b3 = this.ReadByte();
            byte b4 = this.ReadByte();
            return System.BitConverter.ToInt32(new byte[4]
            {
                b4,
                b3,
                b2,
                b1
            }, 0);
        }
        if (b0 == 30 && allowReal.HasValue && allowReal.Value)
        {
            bool done = false;
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            // Each byte holds two nibbles, and the one at bit offset 4 is taken first; a nibble of
            // 15 ends the number. Bytes E2 A2 5F give '-', '2', '.', '2', '5' and then the end, so
            // "-2.25".
            do
            {
                byte[] bits = BitHelper.ToBits(this.ReadByte());
                byte highNibble = BitHelper.ReadBits(bits, 4, 4);
                if (highNibble == 15)
                {
                    done = true;
                    break;
                }
                text.Append(this.NibbleToString(highNibble));
                byte lowNibble = BitHelper.ReadBits(bits, 0, 4);
                if (lowNibble == 15)
                {
                    done = true;
                    break;
                }
                text.Append(this.NibbleToString(lowNibble));
            }
            while (!done);
            return FontValueConverter.ParseNumber(text.ToString());
        }
        if (32 <= (int)b0 && (int)b0 <= 246)
        {
            // Single-byte form: 32 gives -107, 139 gives 0 and 246 gives 107, all of which fit an
            // sbyte.
            return (sbyte)((int)b0 - 139);
        }
        if (247 <= (int)b0 && (int)b0 <= 250)
        {
            byte b1 = this.ReadByte();
            // Positive two-byte form covering 108 to 1131: b0 247 with b1 0 gives 108, and b0 250
            // with b1 255 gives 3*256+255+108 = 1131.
            return (short)((int)(b0 - 247) * 256 + (int)b1 + 108);
        }
        if (251 <= (int)b0 && (int)b0 <= 254)
        {
            byte b1 = this.ReadByte();
            // Mirror of the positive form, covering -108 to -1131.
            return (short)(-(int)(b0 - 251) * 256 - (int)b1 - 108);
        }
        if (b0 == 255)
        {
            byte b1 = this.ReadByte();
            byte b2 = this.ReadByte();
            byte b3 = this.ReadByte();
            byte b4 = this.ReadByte();
            // A 16.16 fixed value: the first two bytes are the signed whole part, and the last two
            // are the fraction over 65536.
            int integerPart = (int)b1 << 8 | (int)b2;
            int fractionPart = (int)b3 << 8 | (int)b4;
            return (float)(short)integerPart + (float)fractionPart / 65536f;
        }
        return null;
    }

    /// <summary>
    /// Maps a real-number nibble to its text: 0 to 9 become digits, then '.', 'E', 'E-', nothing
    /// for 13 and '-' for 14. ReadDictNumber catches 15 before it calls this.
    /// </summary>
    private string NibbleToString(byte nibble)
    {
        if (nibble == 0)
        {
            return "0";
        }
        if (nibble == 1)
        {
            return "1";
        }
        if (nibble == 2)
        {
            return "2";
        }
        if (nibble == 3)
        {
            return "3";
        }
        if (nibble == 4)
        {
            return "4";
        }
        if (nibble == 5)
        {
            return "5";
        }
        if (nibble == 6)
        {
            return "6";
        }
        if (nibble == 7)
        {
            return "7";
        }
        if (nibble == 8)
        {
            return "8";
        }
        if (nibble == 9)
        {
            return "9";
        }
        if (nibble == 10)
        {
            return ".";
        }
        if (nibble == 11)
        {
            return "E";
        }
        if (nibble == 12)
        {
            return "E-";
        }
        if (nibble == 13)
        {
            return "";
        }
        if (nibble == 14)
        {
            return "-";
        }
        return null;
    }

    internal void ParseAt(OffsetEntry entry)
    {
        // Seeks to the entry's stored offset and lets the entry read from there; the reader is
        // left wherever the entry's Read stops.
        Position = entry.Offset;
        entry.Read(this);
    }
}
