using System;
using System.IO;

/// <summary>
/// Parse class to process data from flash
/// </summary>
internal class SwfFrameReader
{
	/// <summary>
	/// The frame rectangle starts at byte 8 of an uncompressed SWF header, after the signature,
	/// version and file length.
	/// </summary>
	const int _firstIndex = 8;
	/// <summary>
	/// 17 bytes cover the largest rectangle: 5 length bits plus 4 fields of up to 31 bits is 129
	/// bits, which needs 17 bytes.
	/// </summary>
	const int _dataLength = 17;

	/// <summary>
	/// Collection of coordinates: left, right, top and bottom
	/// </summary>
	int[] _coordinates = new int[] { 0, 0, 0, 0 };

	/// <summary>
	/// Initializes a new instance of the <see cref="SwfFrameReader"/> class.
	/// </summary>
	/// <param name="flashFilePathShb">path to flash</param>
	public SwfFrameReader(string flashFilePathShb)
	{
		byte[] data = new byte[_dataLength];

		try
		{
			using (FileStream fs = File.Open(flashFilePathShb, FileMode.Open, FileAccess.Read))
			{
				int signature = fs.ReadByte();
				fs.Seek(_firstIndex, SeekOrigin.Begin);
				if (signature == 'C')
				{
					// the body is a zlib stream: skip its 2-byte header and inflate
					fs.Seek(2, SeekOrigin.Current);
					using (System.IO.Compression.DeflateStream inflater = new System.IO.Compression.DeflateStream(fs, System.IO.Compression.CompressionMode.Decompress, true))
					{
						int read = 0, count;
						while (read < _dataLength && (count = inflater.Read(data, read, _dataLength - read)) > 0)
							read += count;
					}
				}
				else
					// The bytes read are not checked; a short file leaves trailing zeros, which
					// Process then decodes.
					fs.Read(data, 0, _dataLength);
			}

			this.Process(data);
		}
		catch
		{
			for (int i = 0; i < _coordinates.Length; i++)
			{
				_coordinates[i] = 0;
			}
		}
	}

	/// <summary>
	/// Get bits string from byte
	/// </summary>
	/// <param name="b">byte value to process</param>
	/// <returns>binary string</returns>
	private string GetBits(byte b)
	{
		string result = Convert.ToString(b, 2);
		return new string('0', 8 - result.Length) + result;
	}

	/// <summary>
	/// Get data from flash header
	/// </summary>
	/// <param name="header">flash header</param>
	private void Process(byte[] header)
	{
		string headerBits = string.Empty;

		for (int i = 0; i < header.Length; i++)
		{
			headerBits += this.GetBits(header[i]);
		}

		// The first 5 bits give each field's bit width; for example "01111" means four 15-bit
		// fields.
		int digit = Convert.ToInt32(headerBits.Substring(0, 5), 2);

		for (int i = 0; i < _coordinates.Length; i++)
		{
			string strToConvert = headerBits.Substring(5 + (digit * i), digit);

			// Fields are signed; a leading 1 is sign-extended to 32 bits so Convert.ToInt32 yields
			// a negative value.
			if (strToConvert[0] == '1')
			{
				strToConvert = new string('1', 32 - strToConvert.Length) + strToConvert;
			}

			// Values are twips, 20 per pixel; for example 11000 twips becomes 550 pixels, with
			// integer division truncating toward zero.
			_coordinates[i] = Convert.ToInt32(strToConvert, 2) / 20;
		}
	}

	/// <summary>
	/// Gets the width of the flash object
	/// </summary>
	public int Width
	{
		get
		{
			// A reversed or empty extent gives 0 instead of a negative size.
			if (_coordinates[1] <= _coordinates[0])
			{
				return 0;
			}

			return _coordinates[1] - _coordinates[0];
		}
	}

	/// <summary>
	/// Gets the height of the flash object
	/// </summary>
	public int Height
	{
		get
		{
			if (_coordinates[3] <= _coordinates[2])
			{
				return 0;
			}

			return _coordinates[3] - _coordinates[2];
		}
	}
}
