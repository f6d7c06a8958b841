/*
 * Reads the frame size stored in a Flash movie file header. The constructor reads the bit-packed
 * rectangle that follows the 8-byte header, and FillListValues unpacks it into four signed values,
 * each divided by 20. GetFirstSpan and GetSecondSpan return the differences within the first and
 * second pairs, or zero when the difference is not positive.
 */
using System;
using System.IO;

namespace C1.Win.NormeRel.Internal
{
    internal class SizeDecoder
    {
        /// <summary>
        /// The four unpacked values in stored order; the span getters subtract element 0 from 1 and
        /// element 2 from 3.
        /// </summary>
        int[] listValues = new int[4] { 0,0,0,0 };

        /// <summary>
        /// Reads the 17 rectangle bytes after the 8-byte header, inflating the body first for a
        /// compressed (CWS) file; any failure leaves all four values at zero.
        /// </summary>
        public SizeDecoder(string fileName)
        {
            byte[] bytes = new byte[17];

            try
            {
                using (FileStream fileStream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    // The first byte is read before seeking past the header; a C there marks the
                    // compressed form.
                    int signature = fileStream.ReadByte();
                    fileStream.Seek(8, SeekOrigin.Begin);
                    if (signature == 'C')
                    {
                        // the body is a zlib stream: skip its 2-byte header and inflate
                        fileStream.Seek(2, SeekOrigin.Current);
                        using (System.IO.Compression.DeflateStream inflater = new System.IO.Compression.DeflateStream(fileStream, System.IO.Compression.CompressionMode.Decompress, true))
                        {
                            int read = 0, count;
                            // DeflateStream may return fewer bytes than asked for, so reading
                            // repeats until 17 bytes arrive or the stream ends.
                            while (read < 17 && (count = inflater.Read(bytes, read, 17 - read)) > 0)
                                read += count;
                        }
                    }
                    else
                        fileStream.Read(bytes, 0, 17);
                }
                this.FillListValues(bytes);
            }
            catch
            {
                // Any exception, such as a missing file or a zero field width, resets all four
                // values, so both spans report 0.
                int i = 0;
                while (i < this.listValues.Length)
                {
                    this.listValues[i++] = 0;
                }
            }
        }

        private string ByteToBinStr(byte b)
        {
            // Pads to 8 digits so each byte contributes exactly 8 bits; for example, 5 becomes
            // 00000101.
            string s = Convert.ToString(b, 2);
            return new String('0', 8 - s.Length) + s;
        }

        private void FillListValues(byte[] bytes)
        {
            string twoByteStr = String.Empty;
            for (int i = 0; i < bytes.Length; ++i)
                twoByteStr += ByteToBinStr(bytes[i]);
            // The first 5 bits give the field width n, from 0 to 31. The fields start at bits 5,
            // 5+n, 5+2n and 5+3n, and with n at most 31 they end by bit 129, inside the 136 bits
            // read.
            int tempValue = Convert.ToInt32(twoByteStr.Substring(0, 5), 2);
            for (int i = 0; i < this.listValues.Length; ++i)
            {
                string partOfBin = twoByteStr.Substring(5 + tempValue * i, tempValue);
                // A leading 1 marks a negative two's-complement field, so it is padded with ones
                // to 32 bits; with n=15, 111111111101100 becomes -20.
                if (partOfBin[0] == '1')
                    partOfBin = new String('1', 32 - partOfBin.Length) + partOfBin;
                // Integer division truncates toward zero, so 30 gives 1 and -30 gives -1.
                this.listValues[i] = Convert.ToInt32(partOfBin, 2) / 20;
            }
        }

        public int GetFirstSpan()
        {
            if (this.listValues[1] > this.listValues[0])
                return this.listValues[1] - this.listValues[0];
            return 0;
        }

        public int GetSecondSpan()
        {
            if (this.listValues[3] > this.listValues[2])
                return this.listValues[3] - this.listValues[2];
            return 0;
        }
    }
}
