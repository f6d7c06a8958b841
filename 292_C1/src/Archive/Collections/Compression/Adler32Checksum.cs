/*
 * Computes an Adler-32 checksum and keeps the running value in the checksum field between calls.
 * Update restarts that field when asked, folds the given bytes in through UpdateBlock and returns
 * the field. Successive calls therefore extend one checksum until the next reset.
 */
using System;
namespace Archive.Collections.Compression
{
    class Adler32Checksum : IChecksum
    {
        /// <summary>
        /// The sum restarts only when adler is exactly 1 or buffer is null. Any other adler value
        /// is not read, and the stored running value is continued instead.
        /// </summary>
        public long Update(long adler, byte[] buffer, int offset, int length)
        {
            if (adler == 1L || buffer == null)
            {
                Reset();
            }
            if (buffer != null)
            {
                UpdateBlock(buffer, offset, length);
            }
            return GetValue();
        }
        /// <summary>
        /// Low 16 bits hold the sum of the bytes and high 16 bits hold the sum of those sums, both
        /// modulo 65521. It starts at 1.
        /// </summary>
        long checksum = 1L;
        private void Reset()
        {
            checksum = 1L;
        }

        private const int AdlerBase = 65521;
        /// <summary>
        /// 5552 is the largest run of bytes whose sums cannot overflow 32 bits before the modulo is
        /// taken.
        /// </summary>
        private const int MaxBlockLength = 5552;


        private long GetValue()
        {
            return checksum;
        }

        private void UpdateBlock(byte[] buffer, int offset, int length)
        {
            if (buffer == null || offset < 0 || length < 0 || offset + length > buffer.Length)
            {
                throw new ArgumentException(Localizer.GetString("Bad parameters in call to Adler.update."));
            }
            // For example, starting from 1 and adding the single byte 97 gives low 98 and high 98,
            // so the result is 98 << 16 | 98. A zero length leaves the value unchanged.
            long low = checksum & 65535L;
            long high = (checksum >> 16 & 65535L);
            while (length > 0)
            {
                int blockLength = (length < MaxBlockLength) ? length : MaxBlockLength;
                length -= blockLength;
                while (blockLength >= 16)
                {
                    high += (low += (long)(buffer[offset++] & 255));
                    high += (low += (long)(buffer[offset++] & 255));
                    high += (low += (long)(buffer[offset++] & 255));
                    high += (low += (long)(buffer[offset++] & 255));
                    high += (low += (long)(buffer[offset++] & 255));
                    high += (low += (long)(buffer[offset++] & 255));
                    high += (low += (long)(buffer[offset++] & 255));
                    high += (low += (long)(buffer[offset++] & 255));
                    high += (low += (long)(buffer[offset++] & 255));
                    high += (low += (long)(buffer[offset++] & 255));
                    high += (low += (long)(buffer[offset++] & 255));
                    high += (low += (long)(buffer[offset++] & 255));
                    high += (low += (long)(buffer[offset++] & 255));
                    high += (low += (long)(buffer[offset++] & 255));
                    high += (low += (long)(buffer[offset++] & 255));
                    high += (low += (long)(buffer[offset++] & 255));
                    blockLength -= 16;
                }
                while (blockLength != 0)
                {
                    high += (low += (long)(buffer[offset++] & 255));
                    blockLength--;
                }
                low %= 65521L;
                high %= 65521L;
            }
            checksum = (high << 16 | low);
        }
    }
}
