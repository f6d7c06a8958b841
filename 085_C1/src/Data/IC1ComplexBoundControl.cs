namespace C1.Data {
  /// <exclude/>
  internal interface IC1ComplexBoundControl {
    /// <exclude/>
    int GetCount();
    /// <exclude/>
    int GetIndex();
    /// <exclude/>
    void SetRange(int start, int end);
  }
}
