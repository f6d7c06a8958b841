/*
 * Extension methods that keep reading from a stream until a requested byte range is filled, in
 * synchronous and asynchronous forms. Stream.Read may return fewer bytes than requested, so each
 * method loops, advancing offset and shrinking count. A zero-byte read before the range is full
 * raises EndOfStreamException. The whole-buffer variants delegate with offset 0 and the buffer's
 * length.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

internal static class StreamExtensions
{
    public static void ReadFully(this Stream stream, byte[] buffer, int offset, int count)
    {
        if (stream == null)
        {
            throw new ArgumentNullException("stream");
        }
        if (buffer == null)
        {
            throw new ArgumentNullException("buffer");
        }
        // Casting to uint turns a negative offset into a huge value, so one comparison rejects
        // both negative and oversized offsets. An offset equal to the buffer length is allowed,
        // and then only a count of 0 passes.
        if ((uint)offset > (uint)buffer.Length)
        {
            throw new ArgumentOutOfRangeException("offset");
        }
        // The same cast checks count; with a 10-byte buffer and offset 4, count must be between 0
        // and 6.
        if ((uint)count > (uint)(buffer.Length - offset))
        {
            throw new ArgumentOutOfRangeException("count");
        }
        while (count > 0)
        {
            int num = stream.Read(buffer, offset, count);
            // A read of 0 bytes means end of stream, while requested bytes are still missing.
            if (num == 0)
            {
                throw new EndOfStreamException("Unexpected end of stream.");
            }
            offset += num;
            count -= num;
        }
    }

    public static void ReadFullBuffer(this Stream stream, byte[] buffer)
    {
        ReadFully(stream, buffer, 0, buffer.Length);
    }

    public static async Task ReadFullyAsync(this Stream stream, byte[] buffer, int offset, int count, CancellationToken ct = default(CancellationToken))
    {
        if (stream == null)
        {
            throw new ArgumentNullException("stream");
        }
        if (buffer == null)
        {
            throw new ArgumentNullException("buffer");
        }
        if ((uint)offset > (uint)buffer.Length)
        {
            throw new ArgumentOutOfRangeException("offset");
        }
        if ((uint)count > (uint)(buffer.Length - offset))
        {
            throw new ArgumentOutOfRangeException("count");
        }
        while (count > 0)
        {
            // The token is passed to every read. ConfigureAwait(false) lets the loop resume
            // without returning to the caller's context.
            int num = await stream.ReadAsync(buffer, offset, count, ct).ConfigureAwait(false);
            if (num == 0)
            {
                throw new EndOfStreamException("Unexpected end of stream.");
            }
            offset += num;
            count -= num;
        }
    }

    public static Task ReadFullBufferAsync(this Stream stream, byte[] buffer, CancellationToken ct = default(CancellationToken))
    {
        // Returns the inner task directly instead of awaiting it.
        return ReadFullyAsync(stream, buffer, 0, buffer.Length, ct);
    }
}
