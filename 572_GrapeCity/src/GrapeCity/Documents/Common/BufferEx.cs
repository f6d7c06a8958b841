namespace GrapeCity.Documents.Common
{
  // Written from its callers (the PostScript parser and utilities, the byte-order helpers): copies
  // a block of unmanaged memory.
  internal static class BufferEx
  {
    public static unsafe void MemoryCopy(void* source, void* destination, ulong destinationSizeInBytes, ulong sourceBytesToCopy)
    {
      System.Buffer.MemoryCopy(source, destination, destinationSizeInBytes, sourceBytesToCopy);
    }
  }
}
