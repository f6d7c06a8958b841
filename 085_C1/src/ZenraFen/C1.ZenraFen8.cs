namespace C1.ZenraFen {
  /// <exclude/>
  internal enum StateCode : int {
    /// <exclude/>
    NegativeOne = -1,
    /// <exclude/>
    Zero = 0,
    /// <exclude/>
    One = 1,
    /// <exclude/>
    Two = 2,
    /// <exclude/>
    Three = 3,
    /// <exclude/>
    Four = 4,
    /// <exclude/>
    Five = 5,
    /// <exclude/>
    Six = 6
  }
}
