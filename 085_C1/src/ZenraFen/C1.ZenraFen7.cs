namespace C1.ZenraFen {
  /// <exclude/>
  [System.Flags]
  internal enum FlagsType1 : ushort {
    /// <exclude/>
    Flag1 = 0x0001,
    /// <exclude/>
    Flag2 = 0x0002,
    /// <exclude/>
    Flag8 = 0x0008
  }
}
