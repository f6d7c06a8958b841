namespace C1.ZenraFen {
  /// <exclude/>
  internal enum ValueType5 : int {
    /// <exclude/>
    Value5 = 5,
    /// <exclude/>
    Value6 = 6,
    /// <exclude/>
    Value16 = 16,
    /// <exclude/>
    Value32 = 32,
    /// <exclude/>
    Value64 = 64,
    /// <exclude/>
    Value256 = 256
  }
}
