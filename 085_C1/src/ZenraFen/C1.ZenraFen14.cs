namespace C1.ZenraFen {
  /// <exclude/>
  [System.Flags]
  internal enum FlagsType5 : int {
    /// <exclude/>
    None = 0,
    /// <exclude/>
    Flag1 = 1,
    /// <exclude/>
    Flag2 = 2,
    /// <exclude/>
    Both = Flag1 | Flag2
  }
}
