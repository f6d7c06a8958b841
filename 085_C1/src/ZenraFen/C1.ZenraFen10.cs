namespace C1.ZenraFen {
  /// <exclude/>
  [System.Flags]
  internal enum FlagsType2 : short {
    /// <exclude/>
    Flag1 = 0x0001,
    /// <exclude/>
    Flag16 = 0x0010,
    /// <exclude/>
    Flag8192 = unchecked((short)0x2000),
    /// <exclude/>
    Flag16384 = unchecked((short)0x4000)
  }
}
