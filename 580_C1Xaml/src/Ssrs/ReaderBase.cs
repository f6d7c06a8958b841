using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace C1.Xaml.Ssrs
{
	/// <summary>
	/// Exception thrown when a binary stream cannot be read
	/// </summary>
	public class ReaderException : Exception
	{
		/// <summary>
		/// Constructs the exception for binary reader
		/// </summary>
		public ReaderException()
			: base("Invalid stream")
		{
		}

		/// <summary>
		/// Constructs the exception for binary reader
		/// </summary>
		/// <param name="message">Exception message</param>
		public ReaderException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Constructs the exception for binary reader
		/// </summary>
		/// <param name="message">Exception message</param>
		/// <param name="args">Format arguments</param>
		public ReaderException(string message, params object[] args)
			: base (string.Format(message, args))
		{
		}
	}

	/// <summary>
	/// Base class for RPL parsers
	/// </summary>
	public abstract class ReaderBase : IDisposable
	{
		private IReaderLog _log;
		private Stream _stream;

		/// <summary>
		/// Binary reader over the source stream
		/// </summary>
		protected BinaryReader m_Br;

		/// <summary>
		/// Initializes the reader state
		/// </summary>
		protected abstract void Init();

		/// <summary>
		/// Constructs the reader
		/// </summary>
		/// <param name="stream">Seekable source stream</param>
		/// <param name="log">Reader log</param>
		public ReaderBase(Stream stream, IReaderLog log)
		{
			if (!stream.CanSeek)
				throw new ArgumentException();
			_log = log;
			_stream = stream;
			m_Br = new BinaryReader(stream, Encoding.Unicode);
			Init();
		}

		/// <summary>
		/// Releases resources before the reader is reclaimed by garbage collection.
		/// </summary>
		~ReaderBase()
		{
			Dispose();
		}

		internal string ReadString()
		{
			int length = 0;
			int shift = 0;
			byte b;
			while (Stream.Position < Stream.Length)
			{
				b = m_Br.ReadByte();
				length += (b & 0x7F) << shift;
				if ((b & 0x80) == 0)
					break;
				shift += 7;
			}
			byte[] bytes = m_Br.ReadBytes(length);
			return Encoding.Unicode.GetString(bytes, 0, bytes.Length);
		}

		internal byte ReadByte()
		{
			return m_Br.ReadByte();
		}

		internal int ReadInt32()
		{
			return m_Br.ReadInt32();
		}

		internal long ReadInt64()
		{
			return m_Br.ReadInt64();
		}

		internal ushort ReadUInt16()
		{
			return m_Br.ReadUInt16();
		}

		internal float ReadFloat()
		{
			return m_Br.ReadSingle();
		}

		internal byte[] ReadBytes(int count)
		{
			var buffer = new byte[count];
			m_Br.Read(buffer, 0, count);
			return buffer;
		}

		/// <summary>
		/// Releases all resources used by the reader
		/// </summary>
		public virtual void Dispose()
		{
			if (m_Br != null)
			{
				m_Br.Dispose();
				m_Br = null;
			}
		}

		/// <summary>
		/// Gets whether the end of the stream is reached
		/// </summary>
		public bool Eof
		{
			get { return _stream.Position >= _stream.Length; }
		}

		/// <summary>
		/// Gets the source stream
		/// </summary>
		public Stream Stream
		{
			get { return _stream; }
		}

		/// <summary>
		/// Gets the reader log
		/// </summary>
		public IReaderLog Log
		{
			get { return _log; }
		}

		/// <summary>
		/// Gets the current position in the stream
		/// </summary>
		public long Offset
		{
			get { return _stream.Position; }
		}
	}
}
