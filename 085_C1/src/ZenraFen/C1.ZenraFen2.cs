namespace C1.ZenraFen {
  /// <exclude/>
  internal enum AnchorType : ushort {
    /// <exclude/>
    Default = 0,
    /// <exclude/>
    Picture = 0x02,
    /// <exclude/>
    Comment = 0x03
  }
}
