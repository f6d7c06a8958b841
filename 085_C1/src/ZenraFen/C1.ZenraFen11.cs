namespace C1.ZenraFen {
  /// <exclude/>
  [System.Flags]
  internal enum FlagsType3 : short {
    /// <exclude/>
    Flag1 = 0x0001,
    /// <exclude/>
    Flag2 = 0x0002,
    /// <exclude/>
    Flag4 = 0x0004,
    /// <exclude/>
    Flag16 = 0x0010,
    /// <exclude/>
    Flag128 = 0x0080,
    /// <exclude/>
    Flag256 = 0x0100,
    /// <exclude/>
    Flag512 = 0x0200,
    /// <exclude/>
    Flag1024 = 0x0400
  }
}
