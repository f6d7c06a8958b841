namespace C1.ZenraFen {
  /// <exclude/>
  internal enum ValueType9 : int {
    /// <exclude/>
    Value0 = 0,
    /// <exclude/>
    Value1 = 1
  }
}
