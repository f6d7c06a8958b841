using System.IO;
using Windows.UI;

namespace C1.Xaml.Imaging
{
	internal class GifInfo
	{
		public int ScreenWidth;
		public int ScreenHeight;
		public byte Flags;
		public byte Background;
		public byte AspectRatio;
		public byte LoopFlag;
		public Color[] ColorTable;
		public Color[] LocalColorTable;

		public int Delay;
		public int Width;
		public int Height;
		public int Left;
		public int Top;
		public int LoopCount;
		public bool Interlaced;
		public bool Transparent;
		public FrameDisposal FrameDisposal;
		public int AlphaIndex = -1;

		public GifInfo(BinaryReader br)
		{
			ScreenWidth = br.ReadUInt16();
			ScreenHeight = br.ReadUInt16();
			Flags = br.ReadByte();
			Background = br.ReadByte();
			AspectRatio = br.ReadByte();

			var colorResolution = Flags & 0x07;
			bool sortFlag = (Flags & 0x80) != 0;

			// Read ColorTable
			var colors = 1 << (colorResolution + 1);
			ColorTable = new Color[colors];

			if (sortFlag)
			{
				for (int i = 0; i < colors; i++)
				{
					var color = br.ReadBytes(3);
					ColorTable[i] = Color.FromArgb(0xff, color[0], color[1], color[2]);
				}
			}
		}

		public void ReadGraphicsControlExtension(BinaryReader br)
		{
			if (br.ReadByte() != 0x04)
				throw new System.BadImageFormatException("Invalid Graphics Control Extension.");

			var flags = br.ReadByte();

			// Read Delay Time
			Delay = br.ReadUInt16() * 10;

			// Read Alpha Index
			AlphaIndex = br.ReadByte();

			// Block Terminator
			if (br.ReadByte() != 0)
				throw new System.BadImageFormatException("Invalid Graphics Control Extension.");

			Transparent = (flags & 0x01) != 0; // Transparent is the least significant bit.
			FrameDisposal = (FrameDisposal)((flags >> 2) & 0x07); // Frame Disposal is bits 4-2.
		}

		public void ReadPlainTextExtension(BinaryReader br)
		{
			if (br.ReadByte() != 12)
				throw new System.BadImageFormatException("Invalid Plain Text Extension.");

			var left = br.ReadUInt16(); // Text Grid Left Position
			var top = br.ReadUInt16(); // Text Grid Top Position
			var width = br.ReadUInt16(); // Text Grid Width
			var height = br.ReadUInt16(); // Text Grid Height
			var cellWidth = br.ReadByte(); // Character Cell Width
			var cellHeight = br.ReadByte(); // Character Cell Height
			var fgIndex = br.ReadByte(); // Text Foreground Color Index
			var bgIndex = br.ReadByte(); // Text Background Color Index

			for (; ; )
			{
				var count = br.ReadByte();
				if (count == 0)
					break;

				var buffer = br.ReadBytes(count); // Sequence of text characters
			}
		}

		public void ReadCommentExtension(BinaryReader br)
		{
			for (; ; )
			{
				var count = br.ReadByte();
				if (count == 0)
					break;

				var comment = br.ReadBytes(count);
			}
		}

		public void ReadApplicationExtension(BinaryReader br)
		{
			if (br.ReadByte() != 0x0B)
				throw new System.BadImageFormatException("Invalid Application Extension.");

			var applicationID = br.ReadBytes(8);
			var authenticationCode = br.ReadBytes(3);

			int i = 0;
			for (; ; )
			{
				var count = br.ReadByte();
				if (count == 0x03 && i == 0)
				{
					LoopFlag = br.ReadByte();
					// Read Loop Count (0 = looped indefinitely otherwise play [Count] times)
					LoopCount = br.ReadUInt16();
				}
				else
				{
					if (count == 0)
						break;

					br.ReadBytes(count);
				}
				i++;
			}
		}

		public void ReadImageData(BinaryReader br, C1Bitmap bmp)
		{
			// Read Image metadata
			Left = br.ReadUInt16();
			Top = br.ReadUInt16();
			Width = br.ReadUInt16();
			Height = br.ReadUInt16();

			var flags = br.ReadByte();
			var localFlag = (flags & 0x80) != 0;
			Interlaced = (flags & 0x40) != 0;
			var colorResolution = flags & 0x07;

			LocalColorTable = null;
			if (localFlag)
			{
				var local_colors = 1 << (colorResolution + 1);
				LocalColorTable = new Color[local_colors];

				for (var i = 0; i < local_colors; i++)
				{
						var color = br.ReadBytes(3);
						LocalColorTable[i] = Color.FromArgb(0xff, color[0], color[1], color[2]);
				}
			}

			InflateImageData(br, bmp);
		}

		void InflateImageData(BinaryReader br, C1Bitmap bmp)
		{
			bmp.SetSize(Width, Height);

			int clear_code;
			int eoi_code;
			int avail, old_code, code;
			int indexBits;
			int codesize;
			int code_mask;

			var prefix = new short[4096];
			var suffix = new byte[4096];
			var pixelStack = new byte[4097];

			// Read Code Size as 8bit unsigned int
			indexBits = br.ReadByte();
			if (indexBits > 11)
				throw new System.BadImageFormatException("Invalid LZW code size.");

			// (1 << codesize) to the power of 2
			clear_code = (1 << indexBits);
			eoi_code = clear_code + 1;
			avail = clear_code + 2; // available code

			old_code = -1;
			codesize = indexBits + 1; // current number of bits to include in the index calculation.
			code_mask = (1 << codesize) - 1; // Number of possible indices with [codesize] number of bits.

			for (code = 0; code < suffix.Length; code++)
				suffix[code] = (byte)code;

			var iteratedRows = GetInterlacedRows();

			var colorTable = LocalColorTable != null ? LocalColorTable : ColorTable;
			var image = bmp.GetImageData();

			byte[] readingBuffer = null;
			int datum = 0, datumBitCounter = 0, cnt = 0, X = 0, top = 0, first = 0, row = 0, pixelIndex = 0;

			while (true)
			{
				if (top == 0)
				{
					if (datumBitCounter < codesize)
					{
						if (cnt == 0)
						{
							readingBuffer = ReadBlock(br);
							cnt = readingBuffer.Length;
							if (cnt == 0)
								break;

							first = 0;
						}

						datum += (readingBuffer[first] & 255) << datumBitCounter;
						datumBitCounter += 8;

						first++;
						cnt--;

						continue;
					}

					code = (datum & code_mask);
					datum >>= codesize;
					datumBitCounter -= codesize;

					if (code > avail || code == eoi_code)
						break;

					if (code == clear_code)
					{
						codesize = indexBits + 1;
						code_mask = (1 << codesize) - 1;
						avail = clear_code + 2;
						old_code = -1;

						continue;
					}

					if (old_code == -1)
					{
						pixelStack[top++] = suffix[code];
						old_code = code;
						X = code;

						continue;
					}

					var in_code = code;

					if (code == avail)
					{
						pixelStack[top++] = (byte)X;
						code = old_code;
					}

					while (code > clear_code)
					{
						pixelStack[top++] = suffix[code];
						code = prefix[code];
					}

					X = suffix[code] & 255;

					// Fail if the code is above 4096. Anything above that cannot be handled by this codec.
					if (avail >= 4096)
					{
						break;
					}
					pixelStack[top++] = (byte)X;

					prefix[avail] = (short)old_code;
					suffix[avail] = (byte)X;
					avail++;

					if (((avail & code_mask) == 0) && avail < 4096)
					{
						codesize++;
						code_mask += avail;
					}

					old_code = in_code;
				}
				// Pop a pixel off the pixel stack.
				top--;
				var index = pixelStack[top];
				var color = (Transparent && index == AlphaIndex) ? Colors.Transparent
					: index < colorTable.Length ? colorTable[index] : default(Color);

				var p = bmp.GetPixelIndex(pixelIndex, iteratedRows[row]);

				image[p] = color.R; // R
				image[p + 1] = color.G; // G
				image[p + 2] = color.B; // B
				image[p + 3] = color.A; // A

				pixelIndex++;

				if (pixelIndex >= Width)
				{
					pixelIndex = 0;
					row++;
					if (row >= Height)
					{
						break;
					}
				}
			}

			// Skip the remaining data sub-blocks of the image.
			while (readingBuffer.Length != 0)
				readingBuffer = ReadBlock(br);
		}



		// Returns the rows of the image in according to whether or not the image is interlaced.
		// Thanks --> http://www.w3.org/Graphics/GIF/spec-gif89a.txt [Appendix E]
		int[] GetInterlacedRows()
		{
			var rows = Height;
			var iteratedRows = new int[rows];
			if (!Interlaced)
			{
				for (var i = 0; i < rows; i++)
					iteratedRows[i] = i;
				return iteratedRows;
			}

			// position of the next row in the decoding order
			int rowIndex = 0;

			// Pass 1: every 8th row, starting with row 0.
			int firstPassRow = 0;
			while (firstPassRow < rows)
			{
				iteratedRows[rowIndex] = firstPassRow;
				firstPassRow += 8;
				rowIndex++;
			}

			// Pass 2: every 8th row, starting with row 4.
			int secondPassRow = 4;
			while (secondPassRow < rows)
			{
				iteratedRows[rowIndex] = secondPassRow;
				secondPassRow += 8;
				rowIndex++;
			}

			// Pass 3: every 4th row, starting with row 2.
			int thirdPassRow = 2;
			while (thirdPassRow < rows)
			{
				iteratedRows[rowIndex] = thirdPassRow;
				thirdPassRow += 4;
				rowIndex++;
			}

			// Pass 4: every 2nd row, starting with row 1.
			int fourthPassRow = 1;
			while (fourthPassRow < rows)
			{
				iteratedRows[rowIndex] = fourthPassRow;
				fourthPassRow += 2;
				rowIndex++;
			}
			return iteratedRows;
		}

		byte[] ReadBlock(BinaryReader br)
		{
			var n = br.ReadByte();
			return br.ReadBytes(n);
		}
	}
}
