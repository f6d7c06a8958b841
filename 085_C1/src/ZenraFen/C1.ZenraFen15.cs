namespace C1.ZenraFen {
  /// <exclude/>
  internal enum ValueType6 : short {
    /// <exclude/>
    Value0 = 0x0000,
    /// <exclude/>
    Value4 = 0x0004,
    /// <exclude/>
    Value5 = 0x0005,
    /// <exclude/>
    Value6 = 0x0006,
    /// <exclude/>
    Value7 = 0x0007,
    /// <exclude/>
    Value8 = 0x0008,
    /// <exclude/>
    Value9 = 0x0009,
    /// <exclude/>
    Value10 = 0x000A,
    /// <exclude/>
    Value11 = 0x000B,
    /// <exclude/>
    Value12 = 0x000C,
    /// <exclude/>
    Value13 = 0x000D,
    /// <exclude/>
    Value14 = 0x000E,
    /// <exclude/>
    Value15 = 0x000F,
    /// <exclude/>
    Value16 = 0x0010,
    /// <exclude/>
    Value17 = 0x0011,
    /// <exclude/>
    Value18 = 0x0012,
    /// <exclude/>
    Value19 = 0x0013,
    /// <exclude/>
    Value20 = 0x0014,
    /// <exclude/>
    Value21 = 0x0015
  }
}
