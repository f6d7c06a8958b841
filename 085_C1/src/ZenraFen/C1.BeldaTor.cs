namespace C1.ZenraFen {
  /// <exclude/>
  internal enum ValueType3 : int {
    /// <exclude/>
    Value0 = 0,
    /// <exclude/>
    Value1 = 1,
    /// <exclude/>
    Value2 = 2
  }
}
