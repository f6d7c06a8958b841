namespace C1.Data {
  /// <exclude/>
  internal interface IC1GetDataSource {
    /// <exclude/>
    IC1DataSource GetDataSource();
  }
}
