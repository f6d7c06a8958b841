/*
 * Provides the stream, text, array and integer helpers the JPEG 2000 code calls. Extension methods
 * on Stream read and write big-endian integers and raw bytes, and PrintWriter wraps a TextWriter.
 * JU holds bit-shift, conversion, array and dictionary copy helpers, and MathUtil gives log2, lcm
 * and gcd. MsgPrinter word-wraps a message to its line width through a PrintWriter; its width
 * field is the only state kept between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using Windows.Foundation;
using Windows.Storage;

namespace GrapeCity.Documents.Imaging.jpeg.jj2000.j2k.util
{
	static class DataInputStreamExt
	{
		/// <summary>
		/// Returns -1 at end of stream instead of throwing, unlike readByte.
		/// </summary>
		public static int readUnsignedByte(this Stream stream)
		{
			return stream.ReadByte();
		}

		public static byte readByte(this Stream stream)
		{
			var v = stream.ReadByte();
			if (v < 0)
				throw new EndOfStreamException();
			return (byte)v;
		}

		/// <summary>
		/// Seeks rather than reads, so the stream must support seeking, and the result is always
		/// count, even past the end.
		/// </summary>
		public static int skipBytes(this Stream stream, int count)
		{
			stream.Seek(count, SeekOrigin.Current);
			return count;
		}

		public static void seek(this Stream stream, int offset)
		{
			stream.Seek(offset, SeekOrigin.Begin);
		}

		public static int read(this Stream stream, byte[] buf, int offset, int count)
		{
			return stream.Read(buf, offset, count);
		}

		/// <summary>
		/// Stream.Read may return fewer bytes than asked, so this loops; with count 10, reads of 6
		/// and then 4 finish it, and an early end of stream throws.
		/// </summary>
		public static int readFully(this Stream stream, byte[] buf, int offset, int count)
		{
			int total = 0;
			while (total < count)
			{
				int n = stream.Read(buf, offset + total, count - total);
				if (n <= 0)
					throw new EndOfStreamException();
				total += n;
			}
			return total;
		}

		public static int read(this Stream stream, byte[] buf)
		{
			return stream.Read(buf, 0, buf.Length);
		}


		/// <summary>
		/// The long position is cast to int, so this is meaningful only while the position fits in
		/// an int.
		/// </summary>
		public static int getPos(this Stream stream)
		{
			return (int)stream.Position;
		}

		public static int read(this Stream stream)
		{
			return stream.ReadByte();
		}

		public static void write(this Stream stream, byte[] buf)
		{
			stream.Write(buf, 0, buf.Length);
		}

		public static void write(this Stream stream, byte[] buf, int offset, int count)
		{
			stream.Write(buf, offset, count);
		}

		/// <summary>
		/// Big-endian: bytes 0x12 then 0x34 give 0x1234. The OR of the two is negative only if one
		/// ReadByte returned -1 at end of stream.
		/// </summary>
		public static int readUnsignedShort(this Stream stream)
		{
			int b1 = stream.ReadByte();
			int b2 = stream.ReadByte();
			if ((b1 | b2) < 0)
				throw new EndOfStreamException();
			return (b1 << 8) | b2;
		}

		/// <summary>
		/// Same byte order as readUnsignedShort, but the cast to short makes 0xFF, 0xFE come out as
		/// -2.
		/// </summary>
		public static short readShort(this Stream stream)
		{
			int b1 = stream.ReadByte();
			int b2 = stream.ReadByte();
			if ((b1 | b2) < 0)
				throw new EndOfStreamException();
			return (short)((b1 << 8) | b2);
		}

		/// <summary>
		/// A first byte of 0x80 or more lands in the sign bit, so the result can be negative.
		/// </summary>
		public static int readInt(this Stream stream)
		{
			int b1 = stream.ReadByte();
			int b2 = stream.ReadByte();
			int b3 = stream.ReadByte();
			int b4 = stream.ReadByte();
			if ((b1 | b2 | b3 | b4) < 0)
				throw new EndOfStreamException();
			return (b1 << 24) | (b2 << 16) | (b3 << 8) | b4;

		}

		/// <summary>
		/// The bytes are held as long because C# masks an int shift count to five bits, so shifts
		/// of 32 to 56 would wrap on int.
		/// </summary>
		public static long readLong(this Stream stream)
		{
			long b1 = stream.ReadByte();
			long b2 = stream.ReadByte();
			long b3 = stream.ReadByte();
			long b4 = stream.ReadByte();
			long b5 = stream.ReadByte();
			long b6 = stream.ReadByte();
			long b7 = stream.ReadByte();
			long b8 = stream.ReadByte();
			if ((b1 | b2 | b3 | b4 | b5 | b6 | b7 | b8) < 0)
				throw new EndOfStreamException();
			return (b1 << 56) | (b2 << 48) | (b3 << 40) | (b4 << 32) | (b5 << 24) | (b6 << 16) | (b7 << 8) | b8;
		}

		public static int length(this Stream stream)
		{
			return (int)(stream.Length);
		}

		/// <summary>
		/// The count of bytes from the current position to the end; it needs a stream that reports
		/// Length.
		/// </summary>
		public static int available(this Stream stream)
		{
			return (int)(stream.Length - stream.Position);
		}

		/// <summary>
		/// Writes the low 16 bits, high byte first; URS keeps the shift free of sign fill.
		/// </summary>
		public static void writeShort(this Stream stream, int v)
		{
			stream.WriteByte((byte)((JU.URS(v, 8)) & 0xFF));
			stream.WriteByte((byte)((v) & 0xFF));
		}

		public static void writeInt(this Stream stream, int v)
		{
			stream.WriteByte((byte)((JU.URS (v, 24))	  & 0xFF));
			stream.WriteByte((byte)((JU.URS(v, 16)) & 0xFF));
			stream.WriteByte((byte)((JU.URS(v, 8)) & 0xFF));
			stream.WriteByte((byte)((v) & 0xFF));
		}

		/// <summary>
		/// Only the low 8 bits are written, so 0x1FF writes 0xFF.
		/// </summary>
		public static void write(this Stream stream, int v)
		{
			stream.WriteByte((byte)v);
		}
	}

	class PrintWriter
	{
		public readonly TextWriter StreamWriter;

		public PrintWriter(Stream stream, bool autoFlush)
		{
			// leaveOpen keeps the stream open after the writer is disposed; text sits in the
			// writer's buffer until flush is called.
			StreamWriter = new StreamWriter(stream, Encoding.UTF8, 1024, leaveOpen: true);
		}

		public PrintWriter(TextWriter writer, bool autoFlush)
		{
			StreamWriter = writer;
		}

		public void flush()
		{
			StreamWriter.Flush();
		}

		public void print(string s)
		{
			StreamWriter.Write(s);
		}

		public void println(string s)
		{
			StreamWriter.WriteLine(s);
		}
	}

	static class StringExt
	{
		/// <summary>
		/// ASCII encoding: each character outside ASCII becomes '?'.
		/// </summary>
		public static byte[] getBytes(this string s)
		{
			return Encoding.ASCII.GetBytes(s);
		}

	}

	class FacilityManager
	{

	}

	static class JU
	{

		/// <summary>
		/// Values above the limit clamp to it, so 3e8f gives 268435455. Other values truncate
		/// toward zero, so 2.9f gives 2, and negatives are not clamped.
		/// </summary>
		public static int toInt(float v)
		{
			if (v > (float)268435455.0f) return 268435455;
			return (int)v;
		}

		public static bool isJavaIdentifierStart(char c)
		{
			return char.IsLetterOrDigit(c) || c == '_';
		}


		/// <summary>
		/// Uppercase hex with no prefix: 255 gives "FF", and -1 gives "FFFFFFFF".
		/// </summary>
		public static string toHexString(int v)
		{
			return v.ToString("X");
		}

		public static string NewString(byte[] buf)
		{
			return Encoding.ASCII.GetString(buf);
		}

		public static void arraycopy(object src, int srcIndex, object dst, int dstIndex, int len)
		{
			Array.Copy((Array)src, srcIndex, (Array)dst, dstIndex, len);
		}

		/// <summary>
		/// Unsigned right shift: through uint, zeros fill from the left, so URS(-16, 28) is 15,
		/// where -16 &gt;&gt; 28 is -1.
		/// </summary>
		public static int URS(int v, int shift)
		{
			return (int)(unchecked((uint)v) >> shift);
		}

		/// <summary>
		/// Shallow copy: elements of reference type are shared with src.
		/// </summary>
		public static T[] CloneArray<T>(T[] src)
		{
			if (src == null)
				return null;
			var res = new T[src.Length];
			Array.Copy(src, res, src.Length);
			return res;
		}

		/// <summary>
		/// Each inner array is copied through the lower-rank overload, so no array level is shared
		/// with src. Null inner arrays stay null.
		/// </summary>
		public static T[][] CloneArray<T>(T[][] src)
		{
			if (src == null)
				return null;
			var res = new T[src.Length][];
			for (var i = 0; i < src.Length; i++)
			{
				res[i] = CloneArray<T>(src[i]);
			}
			return res;
		}

		public static T[][][] CloneArray<T>(T[][][] src)
		{
			if (src == null)
				return null;
			var res = new T[src.Length][][];
			for (var i = 0; i < src.Length; i++)
			{
				res[i] = CloneArray<T>(src[i]);
			}
			return res;
		}

		public static T[][][][] CloneArray<T>(T[][][][] src)
		{
			if (src == null)
				return null;
			var res = new T[src.Length][][][];
			for (var i = 0; i < src.Length; i++)
			{
				res[i] = CloneArray<T>(src[i]);
			}
			return res;
		}

		/// <summary>
		/// Keys already in dst are overwritten, and keys found only in dst stay.
		/// </summary>
		public static void CopyDictionary<TKey, TValue>(Dictionary<TKey, TValue> src, Dictionary<TKey, TValue> dst)
		{
			foreach (var kvp in src)
			{
				dst[kvp.Key] = kvp.Value;
			}
		}

		public static Dictionary<TKey, TValue> CloneDictionary<TKey, TValue>(Dictionary<TKey, TValue> src)
		{
			if (src == null)
				return null;
			var res = new Dictionary<TKey, TValue>();
			CopyDictionary(src, res);
			return res;
		}

		/// <summary>
		/// Every row is allocated with length d2, where new T[d1][] alone would leave the rows
		/// null.
		/// </summary>
		public static T[][] CreateArray<T>(int d1, int d2)
		{
			var res = new T[d1][];
			for (var i = 0; i < d1; i++)
				res[i] = new T[d2];
			return res;
		}
	}

	public static class MathUtil
	{
		/// <summary>
		/// Counts right shifts until zero, which gives floor(log2): 1 gives 0, 8 gives 3 and 9
		/// gives 3.
		/// </summary>
		public static int log2(int x)
		{
			if (x <= 0)
				throw new ArgumentException(nameof(x));
			int log;
			int tx;
			tx = x;
			log = -1;
			while (tx > 0)
			{
				tx >>= 1;
				log++;
			}
			return log;
		}

		/// <summary>
		/// Tries multiples of the larger value until one divides by the smaller. For 4 and 6, big
		/// is 6: 6 % 4 is 2, then 12 % 4 is 0, so the result is 12. k never needs to pass small,
		/// because big*small always divides, so the throw is reached only if big*k overflows.
		/// </summary>
		public static int lcm(int x1, int x2)
		{
			int big;
			int small;

			if (x1 <= 0 || x2 <= 0)
			{
				throw new ArgumentException("x1, x1");
			}

			if (x1 > x2)
			{
				big = x1;
				small = x2;
			}
			else
			{
				big = x2;
				small = x1;
			}

			for (int k = 1; k <= small; k++)
				if ((big * k) % small == 0)
					return k * big;

			throw new Exception(string.Format(Localization.StringsJpeg2000.MathUtil_LCMFailed, x1, x2));
		}

		/// <summary>
		/// Folds from the last pair toward index 0; for {2,3,4}, lcm(4,3) is 12 and lcm(12,2) is
		/// 12. The two-argument lcm checks the last two elements, and the loop checks the rest.
		/// </summary>
		public static int lcm(int[] x)
		{
			if (x.Length < 2)
				throw new ArgumentException(nameof(x));
			int result = lcm(x[x.Length - 1], x[x.Length - 2]);
			for (int i = x.Length - 3; i >= 0; i--)
			{
				if (x[i] <= 0)
					throw new ArgumentException(nameof(x));
				result = lcm(result, x[i]);
			}
			return result;
		}

		/// <summary>
		/// Euclid's method, with zero allowed. If the smaller value is 0 the result is 0. For 12
		/// and 18: a=18, b=12, then r=6 gives a=12, b=6, then r=0 gives a=6, so the result is 6.
		/// </summary>
		public static int gcd(int x1, int x2)
		{
			int b;
			int a;

			if (x1 < 0 || x2 < 0)
			{
				throw new ArgumentException("x1, x2");
			}

			if (x1 > x2)
			{
				a = x1;
				b = x2;
			}
			else
			{
				a = x2;
				b = x1;
			}

			if (b == 0)
				return 0;

			var r = b;
			while (r != 0)
			{
				r = a % b;
				a = b;
				b = r;
			}
			return a;
		}

		/// <summary>
		/// Same fold as the array lcm, but a zero element is accepted.
		/// </summary>
		public static int gcd(int[] x)
		{
			if (x.Length < 2)
				throw new ArgumentException(nameof(x));
			int result = gcd(x[x.Length - 1], x[x.Length - 2]);
			for (int i = x.Length - 3; i >= 0; i--)
			{
				if (x[i] < 0)
					throw new ArgumentException(nameof(x));
				result = gcd(result, x[i]);
			}
			return result;
		}
	}

	class MsgPrinter
	{
		/// <summary>
		/// Returned by nextLineEnd when a newline comes before the next word. The two sentinels are
		/// negative so they can't clash with a string index.
		/// </summary>
		private const int IS_NEWLINE = -2;

		private const int IS_EOS = -1;

		/// <summary>
		/// Public, so setting it directly skips the positive check in setLineWidth.
		/// </summary>
		public int lw;

		public MsgPrinter(int linewidth)
		{
			lw = linewidth;
		}

		public int getLineWidth()
		{
			return lw;
		}

		public void setLineWidth(int linewidth)
		{
			if (linewidth < 1)
			{
				throw (new System.ArgumentException());
			}
			lw = linewidth;
		}

		/// <summary>
		/// Greedy wrap: the first line is indented by flind and later lines by ind, and cll counts
		/// the columns left. While the next word plus its leading spaces fits, from moves past it.
		/// Otherwise start..from is printed, and a lone word longer than the line is printed whole.
		/// For lw=10 and flind=2, cll starts at 8.
		/// </summary>
		public void print(PrintWriter out_Renamed, int flind, int ind, string msg)
		{
			int start = 0;
			int next = 0;
			int from = 0;
			int cll;
			int ind2;
			cll = lw - flind;
			ind2 = flind;
			while ((next = nextLineEnd(msg, from)) != IS_EOS)
			{
				// An explicit newline ends the current line at once, even if space remains.
				if (next == IS_NEWLINE)
				{
					for (int i = 0; i < ind2; i++)
					{
						out_Renamed.print(" ");
					}
					out_Renamed.println(msg.Substring(start, (from) - (start)));
					// A newline that ends the message prints an extra empty line.
					if (nextWord(msg, from) == msg.Length)
					{
						out_Renamed.println("");
						start = from;
						break;
					}

					ind2 = ind;
					cll = lw - ind;
					start = nextWord(msg, from);
					from = start;
					if (start == IS_EOS)
						break;
				}

				else if (cll > next - from)
				{
					cll -= (next - from);
					from = next;
				}

				else
				{
					for (int i = 0; i < ind2; i++)
					{
						out_Renamed.print(" ");
					}
					if (start == from)
					{
						out_Renamed.println(msg.Substring(start, (next) - (start)));
						from = next;
					}
					else
					{
						out_Renamed.println(msg.Substring(start, (from) - (start)));
					}
					ind2 = ind;
					cll = lw - ind;
					start = nextWord(msg, from);
					from = start;
					if (start == IS_EOS)
						break;
				}
			}
			// Prints the words still pending after the loop ends.
			if (from != start)
			{
				for (int i = 0; i < ind2; i++)
				{
					out_Renamed.print(" ");
				}
				out_Renamed.println(msg.Substring(start, (from) - (start)));
			}
		}

		/// <summary>
		/// Skips whitespace other than '\n'. It returns IS_NEWLINE on a newline, IS_EOS if only
		/// whitespace is left, and otherwise the index just past the next word.
		/// </summary>
		private int nextLineEnd(string str, int from)
		{
			int len = str.Length;
			char c = '\0';
			while (from < len && char.IsWhiteSpace((c = str[from])) && c != '\n')
				from++;
			if (c == '\n')
				return IS_NEWLINE;
			if (from >= len)
				return IS_EOS;
			while (from < len && !char.IsWhiteSpace(str[from]))
				from++;
			return from;
		}

		/// <summary>
		/// Returns the start of the next word. After a newline it returns the index just past it,
		/// so the next line begins after the break.
		/// </summary>
		private int nextWord(string str, int from)
		{
			int len = str.Length;
			char c = '\0';
			while (from < len && char.IsWhiteSpace((c = str[from])) && c != '\n')
				from++;
			if (from >= len)
				return IS_EOS;
			if (c == '\n')
				return from + 1;
			return from;
		}
	}
}
