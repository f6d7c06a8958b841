/*
 * Decodes a GIF stream into a C1Bitmap with one AnimationFrame per image block. DecodeInternal
 * checks the signature, reads the version and then builds a GifInfo from the reader. It then walks
 * the blocks: extensions update that shared GifInfo, and each image block is decoded with the
 * current state into a frame. The first image is decoded into the target bitmap itself and later
 * ones into separate bitmaps. The loop count is set from the parsed loop data once the blocks end.
 */
using System;
using System.IO;

namespace C1.Xaml.Imaging
{
    public static class GifCodec
	{
        public static C1Bitmap Decode(Stream stream)
        {
            var bmp = new C1Bitmap();
            Decode(bmp, stream);
            return bmp;
        }

        internal static void Decode(C1Bitmap bmp, Stream stream)
        {
            try
            {
                bmp.BeginUpdate();
                DecodeInternal(bmp, stream);
            }
            finally
            {
                // Placing EndUpdate in finally keeps BeginUpdate and EndUpdate paired even when
                // decoding throws.
                bmp.EndUpdate();
            }
        }

        private static void DecodeInternal(C1Bitmap bmp, Stream stream)
        {
            var br = new BinaryReader(stream);

            var header = br.ReadBytes(3);

            if (!C1Bitmap.Match(header, Signature))
            {
                throw new System.BadImageFormatException("GIF signature not found!");
            }

            // The version bytes are read only to advance the stream and are not checked.
            var version = br.ReadBytes(3);

            var info = new GifInfo(br);

            // Any frames the target already held are dropped before decoding.
            bmp.Frames.Clear();

            bool isEnd = false;
            // Stops at the end-of-file block or when the stream runs out, whichever comes first.
            while (!isEnd && stream.Position < stream.Length)
            {
                var b = (Separator)br.ReadByte();
                switch (b)
                {
                    case Separator.Image:
                        // The first image's pixels go into bmp itself, so the returned bitmap
                        // shows the first frame.
                        if (bmp.Frames.Count == 0)
                        {
                            info.ReadImageData(br, bmp);
                            bmp.Frames.Add(new AnimationFrame(info, bmp));
                        }
                        else
                        {
                            var temp = new C1Bitmap();
                            info.ReadImageData(br, temp);
                            // Each frame is built from info as it stands at this point, so
                            // graphics control data read before this block applies to it.
                            bmp.Frames.Add(new AnimationFrame(info, temp));
                        }
                        break;
                    case Separator.Extension:
                        {
                            var label = (Extension)br.ReadByte();
                            switch (label)
                            {
                                case Extension.GraphicsControl:
                                    info.ReadGraphicsControlExtension(br);
                                    break;
                                case Extension.PlainText:
                                    info.ReadPlainTextExtension(br);
                                    break;
                                case Extension.Application:
                                    info.ReadApplicationExtension(br);
                                    break;
                                case Extension.Comment:
                                    info.ReadCommentExtension(br);
                                    break;
                                default:
                                    // An extension label outside the four known ones aborts
                                    // decoding.
                                    throw new System.BadImageFormatException("Unknown extension.");
                            }
                        }
                        break;
                    case Separator.EndOfFile:
                        isEnd = true;
                        break;
                    default:
                        throw new System.BadImageFormatException("Unknown block type.");
                }
            }

            if (bmp != null)
            {
                // Examples: no loop flag gives 0. A flag with count 5 gives 5. A flag with count 0
                // gives int.MaxValue.
                bmp.Frames.LoopCount = info.LoopFlag == LoopFlag.None ? 0 : (info.LoopCount > 0 ? info.LoopCount : int.MaxValue);
            }

        }

        #region Static Fields
        internal static byte[] Signature = new byte[] { 0x47, 0x49, 0x46 };
	    internal enum Separator
	    {
            Extension = 0x21,
            Image = 0x2C,
            EndOfFile = 0x3B
	    }
	    internal enum Extension
	    {
            GraphicsControl = 0xF9,
            PlainText = 0x01,
            Application = 0xFF,
            Comment = 0xFE
	    }
        #endregion
	}
}
