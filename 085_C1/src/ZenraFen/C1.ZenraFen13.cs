namespace C1.ZenraFen {
  /// <exclude/>
  internal enum StateCode2 : int {
    /// <exclude/>
    NegativeOne = -1,
    /// <exclude/>
    Zero = 0,
    /// <exclude/>
    One = 1,
    /// <exclude/>
    Two = 2,
    /// <exclude/>
    Three = 3
  }
}
