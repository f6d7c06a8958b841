namespace C1.C1Zip {
  /// <exclude/>
  internal enum CompressionLevel : int {
    /// <exclude/>
    Store = 0,
    /// <exclude/>
    Fastest = 1,
    /// <exclude/>
    Best = 9,
    /// <exclude/>
    Default = -1
  }
}
