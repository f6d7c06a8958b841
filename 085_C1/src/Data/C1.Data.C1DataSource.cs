namespace C1.Data {
  /// <exclude/>
  internal interface IC1DataSource {
    /// <exclude/>
    void SetValue(object value, string field);
    /// <exclude/>
    int GetCount();
    /// <exclude/>
    void SetItem(int index, string field);
    /// <exclude/>
    void Refresh();
  }
}
