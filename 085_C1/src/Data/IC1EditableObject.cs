namespace C1.Data {
  /// <exclude/>
  internal interface IC1EditableObject {
    /// <exclude/>
    void EndEdit();
  }
}
