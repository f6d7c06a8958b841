/*
 * Decodes a GIF stream into a C1Bitmap and its animation frames. After checking the signature and
 * skipping the version, the screen descriptor is read into one GifInfo, then block separators are
 * walked in order: graphics control and application extensions update that shared GifInfo, which
 * the next image block uses, while plain text and comment extensions are only skipped. The first
 * image decodes into the target bitmap itself and later images into new bitmaps.
 */
using System.IO;

namespace C1.Xaml.Imaging
{
	/// <summary>
	/// Provides functionality to decode Gif format.
	/// </summary>
	public static class GifCodec
	{
		internal static byte[] Signature = new byte[] { (byte)'G', (byte)'I', (byte)'F' };

		internal enum Extension
		{
			GraphicsControl = 0xF9,
			PlainText = 0x01,
			Application = 0xFF,
			Comment = 0xFE
		}

		internal enum Separator
		{
			Extension = 0x21,
			Image = 0x2C,
			EndOfFile = 0x3B
		}

		/// <summary>
		/// Decodes an image stream. An empty <see cref="C1Bitmap" /> is returned if the decode fails.
		/// </summary>
		/// <param name="stream">Stream containing raw bitmap data.</param>
		/// <returns>A <see cref="C1Bitmap"/>.</returns>
		public static C1Bitmap Decode(Stream stream)
		{
			var bmp = new C1Bitmap();
			Decode(bmp, stream);
			return bmp;
		}

		/// <summary>
		/// The finally block runs EndUpdate even when a BadImageFormatException escapes, so the
		/// deferred update is always closed.
		/// </summary>
		internal static void Decode(C1Bitmap bmp, Stream stream)
		{
			try
			{
				// Defer updates on C1Bitmap.
				bmp.BeginUpdate();

				DecodeInternal(bmp, stream);
			}
			finally
			{
				// Apply updates on C1Bitmap.
				bmp.EndUpdate();
			}
		}

		static void DecodeInternal(C1Bitmap bmp, Stream stream)
		{
			var reader = new BinaryReader(stream);

			// Check for the signature 'GIF' header
			if (!C1Bitmap.Match(reader.ReadBytes(3), Signature))
				throw new System.BadImageFormatException("GIF signature not found!");

			// Read version
			reader.ReadBytes(3);

			var info = new GifInfo(reader);
			
			bmp.Frames.Clear();
			var doneReading = false;
			// Reaching the end of the stream also stops the loop, so a file without the trailer
			// byte still keeps the frames read so far.
			while (!doneReading && stream.Position < stream.Length)
			{
				var separator = (Separator)reader.ReadByte();
				switch (separator)
				{
					case Separator.Image:
						if (bmp.Frames.Count == 0)
						{
							info.ReadImageData(reader, bmp);
							bmp.Frames.Add(new AnimationFrame(info, bmp));
						}
						else
						{
							var frame = new C1Bitmap();
							info.ReadImageData(reader, frame);
							bmp.Frames.Add(new AnimationFrame(info, frame));
						}

						break;
					case Separator.Extension:
						var extension = (Extension)reader.ReadByte();
						switch (extension)
						{
							case Extension.GraphicsControl:
								info.ReadGraphicsControlExtension(reader);
								break;
							case Extension.PlainText:
								info.ReadPlainTextExtension(reader);
								break;
							case Extension.Application:
								info.ReadApplicationExtension(reader);
								break;
							case Extension.Comment:
								info.ReadCommentExtension(reader);
								break;
							default:
								throw new System.BadImageFormatException("Unknown extension.");
						}
						break;
					case Separator.EndOfFile:
						doneReading = true;
						break;
					default:
						throw new System.BadImageFormatException("Unknown block type.");
				}
			}

			if(bmp != null)
				bmp.Frames.LoopCount = info.LoopFlag == 0 ? 0 : info.LoopCount > 0 ? info.LoopCount : int.MaxValue;
		}
	}
}
