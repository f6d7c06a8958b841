namespace C1.ZenraFen {
  /// <exclude/>
  [System.Flags]
  internal enum FlagsType6 : byte {
    /// <exclude/>
    None = 0,
    /// <exclude/>
    Flag1 = 1,
    /// <exclude/>
    Flag2 = 2
  }
}
