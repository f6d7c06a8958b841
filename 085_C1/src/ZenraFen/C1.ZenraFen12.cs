namespace C1.ZenraFen {
  /// <exclude/>
  [System.Flags]
  internal enum FlagsType4 : byte {
    /// <exclude/>
    Flag4 = 4,
    /// <exclude/>
    Flag8 = 8,
    /// <exclude/>
    Flag16 = 16,
    /// <exclude/>
    Flag32 = 32,
    /// <exclude/>
    Flag64 = 64,
    /// <exclude/>
    Flag128 = 128,
    /// <exclude/>
    None = 0,
    /// <exclude/>
    All = Flag4 | Flag8 | Flag16 | Flag32 | Flag64 | Flag128
  }
}
