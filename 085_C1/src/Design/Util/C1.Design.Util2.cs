/*
 * Wraps a new FontComboBox in a ToolStripControlHost so it can sit on a tool strip, and exposes it
 * typed.
 */
namespace C1.Design.Util {
  /// <exclude />
  internal class FontComboHost : System.Windows.Forms.ToolStripControlHost {
    private FontComboBox fontComboBox;
    /// <exclude />
    public FontComboHost() : base (new FontComboBox()) {
      // This cast cannot fail, because the base constructor was given a FontComboBox.
      this.fontComboBox = this.Control as FontComboBox;
      return;
    }
    /// <exclude />
    public FontComboBox FontComboBox {
      get {
        return this.fontComboBox;
      }
    }
  }
}
