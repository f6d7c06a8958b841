namespace C1.ZenraFen {
  /// <exclude/>
  internal enum ValueType8 : int {
    /// <exclude/>
    Value0 = 0,
    /// <exclude/>
    Value1 = 1,
    /// <exclude/>
    Value2 = 2,
    /// <exclude/>
    Value3 = 3
  }
}
