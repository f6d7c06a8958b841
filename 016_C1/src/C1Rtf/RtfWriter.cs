using System;
using System.Text;
using System.IO;
using C1.C1Rtf.Objects;
namespace C1.C1Rtf
{
	/// <summary>
	/// Summary description for RtfWriter.
	/// </summary>
	internal class RtfWriter : BinaryWriter
	{
		public RtfWriter(Stream stream)
			: base(stream, Encoding.ASCII)
		{
		}

		public RtfWriter(Stream stream, Encoding encoding)
			: base(stream, encoding)
		{
			m_encoding = encoding;
		}

		#region Properties
		public long Position
		{
			get
			{
				return BaseStream.Position;
			}
			set
			{
				// The target position itself must lie within the window.
				CheckBeforeWrite(value - BaseStream.Position);
				BaseStream.Position = value;
			}
		}

		public long MinPosition
		{
			get
			{
				return m_startPos;
			}
			set
			{
				if (value >= 0)
					m_startPos = value;
				else
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Defaults to long.MaxValue, so writes are unbounded until it is set; unlike the reader,
		/// the setter enforces no range.
		/// </summary>
		public long MaxPosition
		{
			get
			{
				return m_endPos;
			}
			set
			{
				m_endPos = value;
			}
		}

		public Encoding Encoding
		{
			get
			{
				return m_encoding;
			}
			set
			{
				m_encoding = value;
			}
		}
		internal RtfDocument Document
		{
			get
			{
				return m_document;
			}
			set
			{
				m_document = value;
			}
		}
		#endregion

		#region Method override BinaryWriter
		public override void Write(bool value)
		{
			CheckBeforeWrite(1);
			base.Write(value);
		}

		public override void Write(byte value)
		{
			CheckBeforeWrite(1);
			base.Write(value);
		}

		public override void Write(byte[] value)
		{
			CheckBeforeWrite(value.Length);
			base.Write(value);
		}

		public override void Write(char value)
		{
			CheckBeforeWrite(2);
			base.Write(value);
		}

		public override void Write(char[] value)
		{
			CheckBeforeWrite(2 * value.Length);
			base.Write(value);
		}

		public override void Write(Decimal value)
		{
			CheckBeforeWrite(16);
			base.Write(value);
		}

		public override void Write(Double value)
		{
			CheckBeforeWrite(8);
			base.Write(value);
		}

		public override void Write(Int16 value)
		{
			CheckBeforeWrite(2);
			base.Write(value);
		}

		public override void Write(Int32 value)
		{
			CheckBeforeWrite(4);
			base.Write(value);
		}

		public override void Write(Int64 value)
		{
			CheckBeforeWrite(8);
			base.Write(value);
		}

		public override void Write(Single value)
		{
			CheckBeforeWrite(4);
			base.Write(value);
		}

		public override void Write(byte[] buffer, int index, int count)
		{
			CheckBeforeWrite(count);
			base.Write(buffer, index, count);
		}

		public override void Write(char[] buffer, int index, int count)
		{
			CheckBeforeWrite(count);
			base.Write(buffer, index, count);
		}

		public override void Write(string value)
		{
			foreach (char character in value.ToCharArray())
			{
				if (character == '\\' || character == '{' || character == '}')
					Write('\\');
				if (character > 0x7F)
				{
					if (character <= 255)
					{
						// Needs Document to be set. GetBytes may return several bytes, and each is
						// written as its own two-digit lowercase hex escape.
						byte[] b = System.Text.Encoding.GetEncoding(m_document.AnsiCodePage).GetBytes(new char[] { character });
						for (int i = 0; i < b.Length; i++)
						{
							Write('\\');
							Write('\'');
							Write(new char[] { b[i].ToString("x2")[0], b[i].ToString("x2")[1] });
						}
					}
					else
					{
						Write('\\');
						Write('u');
						Write(((Int16)character).ToString().ToCharArray());
						Write(' ');
						Write('?');
					}
				}
				else
				{
					Write(character);
				}
			}
		}
		#endregion
		/// <summary>
		/// The position after a write may equal MaxPosition but not exceed it, with no +1 as in the
		/// reader.
		/// </summary>
		private void CheckBeforeWrite(long count)
		{
			long pos = BaseStream.Position + count;
			if (pos < m_startPos || pos > m_endPos)
			{
				throw new ArgumentOutOfRangeException();
			}
		}

		private long m_startPos = 0;
		private long m_endPos = long.MaxValue;
		private RtfDocument m_document = null;
		private Encoding m_encoding = Encoding.ASCII;
	}
}
