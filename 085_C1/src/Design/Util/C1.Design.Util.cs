/*
 * Hosts a color picker inside this button's drop-down and passes its color through. The picker is
 * the only place the color is kept: Color reads and writes it directly, and each change the picker
 * reports is raised again as this button's ColorChanged. Dispose detaches that relay before
 * disposing the picker.
 */
namespace C1.Design.Util {
  /// <exclude />
  internal class ColorDropDownButton : System.Windows.Forms.ToolStripDropDownButton {
    /// <summary>
    /// Created in the constructor and owned by this button, so Dispose also disposes it.
    /// </summary>
    private C1.Design.ColorPicker colorPicker;
    /// <exclude />
    public ColorDropDownButton() {
      System.Windows.Forms.ToolStripDropDown dropDown = new System.Windows.Forms.ToolStripDropDown();
      this.DropDown = dropDown;
      this.colorPicker = new C1.Design.ColorPicker();
      dropDown.Items.Add(this.colorPicker);
      this.colorPicker.ColorChanged += new System.EventHandler(this.ColorPicker_ColorChanged);
      return;
    }
    /// <exclude />
    protected override void Dispose(bool disposing) {
      if (disposing) {
        // Removing a newly built delegate works because delegates compare equal by target and
        // method.
        this.colorPicker.ColorChanged -= new System.EventHandler(this.ColorPicker_ColorChanged);
        this.colorPicker.Dispose();
      }
      base.Dispose(disposing);
    }
    /// <exclude />
    public System.Drawing.Color Color {
      get {
        return this.colorPicker.Color;
      }
      set {
        this.colorPicker.Color = value;
      }
    }
    /// <summary>
    /// Raised again with this button as sender, so subscribers never see the picker itself.
    /// </summary>
    private void ColorPicker_ColorChanged(object sender, System.EventArgs e) {
      this.OnColorChanged(System.EventArgs.Empty);
    }
    /// <exclude />
    public event System.EventHandler ColorChanged;
    /// <exclude />
    protected void OnColorChanged(System.EventArgs e) {
      // With no subscribers the event field is null, so invoking it without this check would
      // throw.
      if (this.ColorChanged != null) {
        this.ColorChanged(this, e);
      }
    }
  }
}
