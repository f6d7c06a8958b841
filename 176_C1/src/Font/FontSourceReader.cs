// Joined from 587_C1TorveRexReaderFont/src/FontSourceReader.cs (the same reader in the PDF library's namespace
// C1.TorveRex.Reader.Font): the big-endian reader of font tables that C1.Font's parsers hold.
using System;
using System.Linq;
using System.Text;

namespace C1.Font
{
    internal class FontSourceReader
    {
        private byte[] _data;
        private long _pos;

        public long Offset
        {
            get => _pos;
            set => _pos = value;
        }

        public byte CurrentData
        {
            get
            {
                if (_data == null)
                {
                    throw new Exception("has no data");
                }

                return _data[Offset];
            }
        }

        public bool IsEnd
        {
            get
            {
                if (_data == null)
                {
                    return true;
                }
                return Offset >= _data.Length;
            }
        }

        public byte[] GetByteArray(int length)
        {
            if (_data == null)
            {
                throw new Exception("has no data");
            }

            if (length < 0 || _pos < 0 || _pos > _data.Length - (long)length)
            {
                throw new ArgumentOutOfRangeException(nameof(length));
            }

            var src = new byte[length];

            Array.Copy(_data, _pos, src, 0, length);

            _pos += length;
            return src;
        }

        public FontSourceReader(byte[] data)
        {
            _data = data;
        }

        byte[] GetData(int len, byte[] data=null)
        {
            byte[] cs = new byte[len];
            if (data != null)
            {
                cs = data;
            }
            for (int i = len - 1; i >= 0; i--)
            {
                if (IsEnd)
                {
                    return cs;
                }
                cs[i] = _data[_pos++];
            }

            return cs;
        }
        public char GetChar()
        {
            return (char)_data[_pos++];
        }

        public byte GetByte()
        {
            return _data[_pos++]; ;
        }

        public ushort GetUShort()
        {
            return BitConverter.ToUInt16(GetData(2), 0);
        }

        public short GetShort()
        {
            return BitConverter.ToInt16(GetData(2), 0);
        }

        public uint GetULong()
        {
            return BitConverter.ToUInt32(GetData(4), 0);
        }

        public int GetLong()
        {
            return BitConverter.ToInt32(GetData(4), 0);
        }
        public long GetDateTime()
        {
            return BitConverter.ToInt64(GetData(8), 0);
        }

        public float GetFixed()
        {
            return (float)GetShort() + (float)GetUShort() / 65536;
        }

        public float GetFloat()
        {
            return (float)GetShort() / 16384L;
        }

        public string GetString()
        {
            byte len = GetByte();
            byte[] data = new byte[len];
            for (int i = 0; i < len; i++)
            {
                data[i] = GetByte();
            }

            return Encoding.UTF8.GetString(data, 0, len);
        }

        public byte GetCard8()
        {
            return GetByte();
        }

        public ushort GetCard16()
        {
            return GetUShort();
        }

        public uint GetOffset(byte offsetSize)
        {
            switch (offsetSize)
            {
                case 1:
                    return GetByte();
                case 2:
                    return GetUShort();
                case 3:
                    var data = new byte[4];
                    return BitConverter.ToUInt32(GetData(3,data), 0);
                case 4:
                    return GetULong();
                default:
                    throw new NotSupportedException();
            }
        }

        public byte GetOffSize()
        {
            return GetByte();
        }

        public ushort GetSID()
        {
            return GetUShort();
        }

        public string GetString(int length)
        {
            byte[] data = GetByteArray(length);
            return Encoding.UTF8.GetString(data, 0, data.Length);
        }

        public object GetOperand(byte b0,bool? IsDic=null )
        {
            if (b0 == 28)
            {
                var b1 = GetByte();
                var b2 = GetByte();
                return BitConverter.ToInt16(new byte[] { b2, b1 }, 0);
            }
            else if (b0 == 29)
            {
                var b1 = GetByte();
                var b2 = GetByte();
                var b3 = GetByte();
                var b4 = GetByte();
                return BitConverter.ToInt32(new byte[] { b4, b3, b2, b1 }, 0);
            }
            else if ((b0 == 30 )&&(IsDic.HasValue && IsDic.Value))
            {
                bool end=false;
                var sb = new StringBuilder();
                do
                {
                    byte b = GetByte();
                    var bits = BitParser.ToBits(b);

                    byte b1 = BitParser.ToByte(bits, 4, 4);
                    if (b1 == 0xf)
                    {
                        end = true;
                        break;
                    }               
                    sb.Append(ConvertBitToString(b1));
                    byte b2 = BitParser.ToByte(bits, 0, 4);
                    if (b2 == 0xf)
                    {
                        end = true;
                        break;
                    }
                    sb.Append(ConvertBitToString(b2));
                } while (!end);
                double real;
                double.TryParse(sb.ToString(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out real);
                return real;
            }
            else if (32 <= b0 && b0 <= 246)
            {
                return (sbyte)(b0 - 139);
            }
            else if (247 <= b0 && b0 <= 250)
            {
                byte b1 = GetByte();
                return (short)((b0 - 247) * 256 + b1 + 108);
            }
            else if (251 <= b0 && b0 <= 254)
            {
                var b1 = GetByte();
                return (short)(-(b0 - 251) * 256 - b1 - 108);
            }
            else if (b0 == 255)
            {
                var b1 = GetByte();
                var b2 = GetByte();
                var b3 = GetByte();
                var b4 = GetByte();
                int a = b1 << 8 | b2;
                int b = b3 << 8 | b4;
                return (short)a + b / 65536.0;
            }
            return null;
        }


        string ConvertBitToString(byte a1)
        {
            if (a1 == 0)
            {
                return "0";
            }
            else if (a1 == 1)
            {
                return "1";
            }
            else if (a1 == 2)
            {
                return "2";
            }
            else if (a1 == 3)
            {
                return "3";
            }
            else if (a1 == 4)
            {
                return "4";
            }
            else if (a1 == 5)
            {
                return "5";
            }
            else if (a1 == 6)
            {
                return "6";
            }
            else if (a1 == 7)
            {
                return "7";
            }
            else if (a1 == 8)
            {
                return "8";
            }
            else if (a1 == 9)
            {
                return "9";
            }
            else if (a1 == 0xa)
            {
                return ".";
            }
            else if (a1 == 0xb)
            {
                return "E";
            }
            else if (a1 == 0xc)
            {
                return "E-";
            }
            else if (a1 == 0xd)
            {
                return "";
            }
            else if (a1 == 0xe)
            {
                return "-";
            }
            return null;
        }

        internal void ReadCFFTable(OpenType.CFF table)
        {
            Offset = table.StartOffset;
            table.Parser(this);
        }
    }
}
