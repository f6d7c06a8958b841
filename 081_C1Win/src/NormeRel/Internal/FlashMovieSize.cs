using System;
using System.IO;

namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// This class reads size of Flash movie.
    /// </summary>
    internal class FlashMovieSize
    {
        /// <summary>
        /// Holds the four rectangle values in pixels: xmin, xmax, ymin, ymax.
        /// </summary>
        private int[] _sizes = new int[4];

        public FlashMovieSize(string fileName)
        {
            byte[] buffer = new byte[17];
            try
            {
                using (FileStream file = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    int signature = file.ReadByte();
                    // Flash version 6 stores RECT details at 9th byte, so seek to there from the beginning.                    
                    file.Seek(8, SeekOrigin.Begin);
                    if (signature == 'C')
                    {
                        // the body is a zlib stream: skip its 2-byte header and inflate
                        file.Seek(2, SeekOrigin.Current);
                        using (System.IO.Compression.DeflateStream inflater = new System.IO.Compression.DeflateStream(file, System.IO.Compression.CompressionMode.Decompress, true))
                        {
                            int read = 0, count;
                            while (read < 17 && (count = inflater.Read(buffer, read, 17 - read)) > 0)
                                read += count;
                        }
                    }
                    else
                        // 17 bytes should be enough to get what we need, perhaps we should read more in the future.
                        file.Read(buffer, 0, 17);
                }
                Parse(buffer);
            }
            catch
            {
                int counter = 0;
                while (counter < _sizes.Length)
                    _sizes[counter++] = 0;
            }
        }

        private string BinaryFormat(byte value)
        {
            string binary = Convert.ToString(value, 2);
            return new string('0', 8 - binary.Length) + binary;
        }

        private void Parse(byte[] buffer)
        {
            string bits = string.Empty;
            for (int counter = 0; counter < buffer.Length; counter++)
                bits += BinaryFormat(buffer[counter]);
            // The first 5 bits give the bit width of each of the four fields. Bits 5, 5+n, 5+2n
            // and 5+3n start the fields in turn.
            int bitSize = Convert.ToInt32(bits.Substring(0, 5), 2);
            for (int counter = 0; counter < _sizes.Length; counter++)
            {
                string xrange = bits.Substring(5 + (bitSize * counter), bitSize);
                if (xrange[0] == '1')
                {// make the number signed 
                    // Fills the left side with ones so a negative field keeps its sign.
                    // Convert.ToInt32 treats a full 32-bit pattern as two's complement.
                    xrange = new string('1', 32 - xrange.Length) + xrange;
                }
                // The values are stored in twips, 20 per pixel. For example, 11000 becomes 550 px,
                // and the integer division drops any remainder.
                _sizes[counter] = Convert.ToInt32(xrange, 2) / 20;
            }
        }


        /// <summary>
        /// Returns Flash movie width. Returns 0 if error happened.
        /// </summary>
        public int Width
        {
            get
            {
                // An inverted or empty range, or the zeroed sizes left after an error, makes this
                // return 0.
                if (_sizes[1] <= _sizes[0])
                    return 0;
                return _sizes[1] - _sizes[0];
            }
        }

        /// <summary>
        /// Returns Flash movie height. Returns 0 if error happened.
        /// </summary>
        public int Height
        {
            get
            {
                if (_sizes[3] <= _sizes[2])
                    return 0;
                return _sizes[3] - _sizes[2];
            }
        }
    }
}
