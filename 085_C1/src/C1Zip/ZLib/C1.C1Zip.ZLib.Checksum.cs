namespace C1.C1Zip.ZLib {
  /// <exclude/>
  internal interface IChecksum {
    /// <exclude/>
    long Update(long checksum, byte[] buffer, int offset, int count);
  }
}
