namespace C1.Win.BrateTra {
  /// <summary>
  /// Represents the method that handles the <see cref="C1.Win.BrateTra.BrateTra.BeforeMouseDown"/>
  /// event.
  /// </summary>
  public delegate void BeforeMouseDownEventHandler(object sender, BeforeMouseDownEventArgs e);
}
