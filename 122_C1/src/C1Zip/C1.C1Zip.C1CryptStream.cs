/*
 * Wraps another stream and applies the ZipCrypto-style byte cipher: Write encrypts, and Read
 * decrypts only the bytes actually read. The cipher state is the three-key array, which changes
 * after every byte. Encryption and decryption therefore only stay in step if every byte passes
 * through in order. Before reading entry data, InitKeys must be called once: it seeds the keys
 * from the owner's password and consumes the 12-byte header. When writing, CryptCryptHeader seeds
 * the keys and produces that header before the data is encrypted.
 */
namespace C1.C1Zip
{
    using System.IO;
    using C1.C1Zip.ZLib;

	internal class C1CryptStream : Stream
	{
		Stream _baseStream;
		C1ZipFile _zip;
		C1ZipEntry _ze;
		
		string _password;

		uint[] _keys;	// because it's impossible to pass ref to struct element

		long _checksum;

		IChecksum _crc;

		internal const int ENCR_HEADER_LEN = 12;
		
		internal C1CryptStream(C1ZipEntry ze, Stream baseStream)
		{
			_keys = new uint[3];
			_baseStream = baseStream;
			_ze = ze;
			_zip = ze._owner;
			_password = _zip._password;
			_crc = new CRC32();
		}

		#region Overrides

		public override bool CanRead  { get { return _baseStream.CanRead; } }
		public override bool CanWrite { get { return _baseStream.CanWrite;} }
		public override bool CanSeek  { get { return _baseStream.CanSeek; } }
		public override long Length   { get { return _baseStream.Length;  } }

		public override long Position
		{
			get { return _baseStream.Position; }
			set { _baseStream.Position = value;}
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			return _baseStream.Seek(offset, origin);
		}

		public override void SetLength(long value)
		{
			_baseStream.SetLength(value);
		}

		public override void Flush()
		{
			_baseStream.Flush();
		}

		public override void Close()
		{
			_baseStream.Close();
		}

		/// <summary>
		/// Only the count actually returned by the base stream is decrypted, so a short read does
		/// not advance the key stream past unread bytes.
		/// </summary>
		public override int Read(byte[] buf, int offset, int count)
		{
			count = _baseStream.Read(buf, offset, count);
			
			CryptDecodeBuffer(buf, offset, count);
			return count;
		}

		/// <summary>
		/// The caller's array is encrypted in place, so after the call it holds ciphertext rather
		/// than the original data.
		/// </summary>
		public override void Write(byte[] buf, int offset, int count)
		{
			CryptEncodeBuffer(buf, offset, count);
			_checksum = _crc.checkSum(_checksum, buf, offset, count);
			_baseStream.Write(buf, offset, count);
		}

		#endregion

		#region Encryption

		/// <summary>
		/// Consumes the 12 header bytes from the base stream. It must run before any Read so that
		/// later reads continue the key state from there.
		/// </summary>
		internal bool InitKeys()
		{
			SetupKeys();
			
			return CheckHeader();
		}

		// decrypt buffer in place
		internal void CryptDecodeBuffer(byte[] buf, int count)
		{
			for (int i=0; i < count; ++i)
				buf[i] = DecodeByte(buf[i]);
		}

		// decrypt part of buffer in place
		void CryptDecodeBuffer(byte[] buf, int offset, int count)
		{
			for (int i=0; i < count; ++i)
				buf[offset + i] = DecodeByte(buf[offset + i]);
		}

		// encrypt byte
		internal byte CryptEncode(byte b)
		{
			byte k = DecodeByte();
			CreateKeys((char)b);
			b ^= k;
			return b;
		}

		// encrypt buffer in place
		internal void CryptEncodeBuffer(byte[] buf, int offset, int count)
		{
			for (int i=0; i < count; ++i)
				buf[offset + i] = CryptEncode(buf[offset + i]);
		}

		// encrypt encryption header
		internal void CryptCryptHeader(long crc, byte[] buf)
		{
			SetupKeys();
			
			byte b;

			// load 10 random bytes
			System.Security.Cryptography.RandomNumberGenerator r = System.Security.Cryptography.RandomNumberGenerator.Create();
			byte[] rnd = new byte[4];
			for (int i = 0; i < ENCR_HEADER_LEN - 2; ++i)
			{
				r.GetBytes(rnd);
				int nxt = System.BitConverter.ToInt32(rnd, 0) & int.MaxValue;
				// A random byte that comes out zero falls back to the low byte of the same value.
				b = (byte)(nxt >> 6);
				if (b == 0)
					b = (byte)nxt;
				buf[i] = CryptEncode(b);
			}
			
			// encryption header contains the HIGH-ORDER two bytes of the file crc
			b = (byte)((crc >> 16) & 0xff);
			buf[ENCR_HEADER_LEN - 2] = CryptEncode(b);
			b = (byte)((crc >> 24) & 0xff);
			buf[ENCR_HEADER_LEN - 1] = CryptEncode(b);
		}

		void SetupKeys()
		{
			_keys[0] = 0x12345678;
			_keys[1] = 0x23456789;
			_keys[2] = 0x34567890;
			
			for (int i = 0; i < _password.Length; ++i)
				CreateKeys((char)_password[i]);
		}

		void CreateKeys(char ch)
		{	// based on ZipCrypto
			_keys[0] = UpdateCrc(_keys[0], ch);
			_keys[1] += _keys[0] & 0xff;
			_keys[1] = _keys[1] * 134775813 + 1;
			ch = (char)(_keys[1] >> 24);
			_keys[2] = UpdateCrc(_keys[2], ch);
		}

		static uint UpdateCrc(uint crc, char ch)
		{
			// Performs one table-driven CRC-32 step. Only the low 8 bits of ch affect the table
			// index.
			return CRC32.crc_table[((int)crc ^ ch) & 0xff] ^ (crc >> 8);
		}

		/// <summary>
		/// Every header byte is decoded so the keys advance, but only the final decoded byte is
		/// checked. It is compared with the high byte of the modification time when a data
		/// descriptor is present, otherwise with the top byte of the entry CRC.
		/// </summary>
		bool CheckHeader()
		{
			byte b = 0;
			byte[] headerBuf = new byte[ENCR_HEADER_LEN];
			
			_baseStream.Read(headerBuf, 0, ENCR_HEADER_LEN);
			
			for (int i = 0; i < ENCR_HEADER_LEN; ++i)
				b = DecodeByte(headerBuf[i]);

			if (_ze.HasDataDescriptor)
				return (byte)(_ze._modTime >> 8) == b;
			else
				return (byte)(_ze._crc32 >> 24) == b;
		}

		/// <summary>
		/// Example: if the low 16 bits of key 2 are 0x0100, tmp is 0x0102 and tmp^1 is 0x0103. The
		/// product is 66822 (0x10506), and shifting right by 8 leaves byte 0x05.
		/// </summary>
		byte DecodeByte()
		{
			uint tmp = (_keys[2] & 0xffff) | 2;
			
			return (byte)((tmp * (tmp ^ 1)) >> 8);
		}

		byte DecodeByte(byte b)
		{
			b ^= DecodeByte();
			CreateKeys((char)b);
			return b;
		}

		#endregion
	}
}
