/*
 * Wraps an entry's stream and applies the traditional PKZIP byte-wise stream cipher: Read decrypts
 * bytes as they arrive from the base stream, and Write encrypts them before passing them on. All
 * work shares one three-word key state. InitKeys seeds it from the owner file's password, and
 * every byte processed advances it, so bytes must pass through in stream order. VerifyPassword or
 * WriteEncryptionHeader must run first to seed the keys and handle the 12-byte header in front of
 * the data.
 */
using System.IO;
using System.Security.Cryptography;
using C1.Zip;

internal class ZipDecryptionStream : Stream
{
	private Stream baseStream;

	private C1ZipFile zipFile;

	private C1ZipEntry entry;

	private string password;

	/// <summary>
	/// Cipher state; every byte encrypted or decrypted feeds its plaintext back into these three
	/// words.
	/// </summary>
	private uint[] keys;

	private long crc;

	private ICrc32Tracker crcTracker;

	/// <summary>
	/// Length of the encrypted header before the entry data; the check value sits in its last
	/// bytes.
	/// </summary>
	internal const int HeaderSize = 12;

	internal ZipDecryptionStream(C1ZipEntry zipEntry, Stream stream)
	{
		keys = new uint[3];
		baseStream = stream;
		entry = zipEntry;
		zipFile = zipEntry.Owner;
		password = zipFile.p;
		crcTracker = new Crc32Tracker();
	}

	public override bool CanRead => baseStream.CanRead;

	public override bool CanWrite => baseStream.CanWrite;

	public override bool CanSeek => baseStream.CanSeek;

	public override long Length => baseStream.Length;

	public override long Position
	{
		get
		{
			return baseStream.Position;
		}
		set
		{
			baseStream.Position = value;
		}
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
		return baseStream.Seek(offset, origin);
	}

	public override void SetLength(long value)
	{
		baseStream.SetLength(value);
	}

	public override void Flush()
	{
		baseStream.Flush();
	}

	public override void Close()
	{
		baseStream.Close();
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		count = baseStream.Read(buffer, offset, count);
		DecryptBuffer(buffer, offset, count);
		return count;
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		EncryptBuffer(buffer, offset, count);
		// Running CRC carried in the field across successive Write calls.
		crc = crcTracker.m_d(crc, buffer, offset, count);
		baseStream.Write(buffer, offset, count);
	}

	internal bool VerifyPassword()
	{
		InitKeys();
		return CheckHeader();
	}

	internal void DecryptBuffer(byte[] buffer, int offset, int count)
	{
		for (int i = 0; i < count; i++)
		{
			buffer[offset + i] = DecryptByte(buffer[offset + i]);
		}
	}

	internal byte EncryptByte(byte value)
	{
		byte keyByte = NextKeyByte();
		// Keys advance on the plaintext byte, as in DecryptByte, so both directions stay in step.
		UpdateKeys((char)value);
		return (byte)(value ^ keyByte);
	}

	internal void EncryptBuffer(byte[] buffer, int offset, int count)
	{
		for (int i = 0; i < count; i++)
		{
			buffer[offset + i] = EncryptByte(buffer[offset + i]);
		}
	}

	internal void WriteEncryptionHeader(long checkValue, byte[] header)
	{
		InitKeys();
		byte value = 0;
		byte[] randomBytes = new byte[10];
		using (RandomNumberGenerator random = RandomNumberGenerator.Create())
		{
			random.GetBytes(randomBytes);
		}
		for (int i = 0; i < 10; i++)
		{
			header[i] = EncryptByte(randomBytes[i]);
		}
		// The last two header bytes carry bits 16 to 31 of checkValue; CheckHeader compares only
		// the final byte.
		value = (byte)((checkValue >> 16) & 0xFF);
		header[10] = EncryptByte(value);
		value = (byte)((checkValue >> 24) & 0xFF);
		header[11] = EncryptByte(value);
	}

	private void InitKeys()
	{
		keys[0] = 305419896u;
		keys[1] = 591751049u;
		keys[2] = 878082192u;
		for (int i = 0; i < password.Length; i++)
		{
			UpdateKeys(password[i]);
		}
	}

	private void UpdateKeys(char value)
	{
		keys[0] = Crc32Update(keys[0], value);
		keys[1] += keys[0] & 0xFFu;
		keys[1] = keys[1] * 134775813 + 1;
		// The top byte of keys[1] is what gets mixed into keys[2].
		value = (char)(keys[1] >> 24);
		keys[2] = Crc32Update(keys[2], value);
	}

	private static uint Crc32Update(uint crcValue, char value)
	{
		return Crc32Tracker.b[(crcValue ^ value) & 0xFF] ^ (crcValue >> 8);
	}

	private bool CheckHeader()
	{
		byte lastByte = 0;
		byte[] buffer = new byte[262144];
		StreamHelper.m_a(baseStream, buffer, 0, HeaderSize);
		for (int i = 0; i < HeaderSize; i++)
		{
			lastByte = DecryptByte(buffer[i]);
		}
		// Without a data descriptor the check byte is the CRC's top byte; with one, it is bits 8
		// to 15 of the last-modified time.
		if (!entry.UsesDataDescriptor)
		{
			return (byte)(entry.Crc32Value >> 24) == lastByte;
		}
		return (byte)(entry.LastModifiedTime >> 8) == lastByte;
	}

	private byte NextKeyByte()
	{
		// Takes the low 16 bits of keys[2] with bit 1 forced on; the key byte is bits 8 to 15 of
		// temp times (temp XOR 1).
		uint temp = (keys[2] & 0xFFFFu) | 2u;
		return (byte)((temp * (temp ^ 1)) >> 8);
	}

	private byte DecryptByte(byte value)
	{
		value ^= NextKeyByte();
		UpdateKeys((char)value);
		return value;
	}
}
