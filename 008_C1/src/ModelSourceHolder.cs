/// <summary>
/// Stores a non-null ViewController, rejecting null at construction, and exposes it only through a
/// private getter.
/// </summary>
internal class ModelSourceHolder {
  private readonly ViewController controller;
  public ModelSourceHolder(ViewController controller) {
    if (controller == null) {
      throw new System.ArgumentNullException();
    }
    this.controller = controller;
  }
  private ViewController Controller {
    get {
      return this.controller;
    }
  }
}
