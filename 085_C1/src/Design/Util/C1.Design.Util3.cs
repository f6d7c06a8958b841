/*
 * Fills an owner-drawn drop-down list with the names of the installed font families that support
 * the regular style, and draws each name in its own typeface after a small icon. OnMeasureItem
 * sizes each item and records the widest one in maxItemWidth. OnDropDown later turns that width
 * into the drop-down width. OnDrawItem uses iconWidth, computed once in the constructor, to leave
 * room for the icon.
 */
using System.IO;
using System.Drawing.Text;

using System.Drawing;
using System.Windows.Forms;


namespace C1.Design.Util {
  /// <exclude />
  internal class FontComboBox : System.Windows.Forms.ComboBox {
    /// <summary>
    /// Decoded from the embedded PNG; blue pixels are made transparent so the list background shows
    /// through.
    /// </summary>
    private System.Drawing.Bitmap fontIcon;
    /// <summary>
    /// The icon width plus a quarter of it as a gap, so a 16-pixel icon would give 16 + 4 = 20.
    /// </summary>
    private int iconWidth;
    /// <summary>
    /// Only ever grows; no code here lowers it again.
    /// </summary>
    private int maxItemWidth;

    /// <exclude />
    public FontComboBox() {
      this.MaxDropDownItems = 20;
      this.IntegralHeight = false;
      this.Sorted = false;
      this.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      // OwnerDrawVariable makes the control raise MeasureItem for each item, which lets each font
      // get its own height.
      this.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
      if ( !this.DesignMode ) {
        this.Items.Clear();
        foreach ( System.Drawing.FontFamily family in System.Drawing.FontFamily.Families ) {
          // Families without a regular style are skipped, since the measure and draw code build
          // Font(name, 10) in regular style, and that would throw for them.
          if ( family.IsStyleAvailable(System.Drawing.FontStyle.Regular) )
            this.Items.Add(family.Name);
        }
      } 
      if ( this.Items.Count > 0 ) 
        this.SelectedIndex = 0;
      this.fontIcon = this.CreateFontIcon();
      this.fontIcon.MakeTransparent(System.Drawing.Color.Blue);
      this.iconWidth = this.fontIcon.Width + this.fontIcon.Width/4;
    }

    /// <exclude />
    private System.Drawing.Bitmap CreateFontIcon() {
      string data = "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQBAMAAADt3eJSAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAADBQTFRFAAAAgAAAAIAAgIAAAACAgACAAICAwMDAgICA/wAAAP8A//8AAAD//wD/AP//////TxMmSQAAAEFJREFUGNNjOAMFDAjG8fLy8howo6b8OIRxpvwMlFHAwMDAA1JcwMNwAMIAiqMyykGmARHQHAaYyRgMoDnIlkIBACSnUhNGh1mXAAAAAElFTkSuQmCC";

      System.IO.MemoryStream stream = new System.IO.MemoryStream(System.Convert.FromBase64String(data));
      System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap((System.IO.Stream)stream);
      return bitmap;
    }

    /// <exclude />
    protected override void OnMeasureItem(System.Windows.Forms.MeasureItemEventArgs e) {
      // An index of -1 means there is no item, so nothing is measured.
      if ( e.Index > -1 ) {
        int width = 0;
        string fontName = this.Items[e.Index].ToString();
        using ( System.Drawing.Graphics graphics = this.CreateGraphics() )
        using ( System.Drawing.Font measureFont = new System.Drawing.Font(fontName, 10) ) {
          e.ItemHeight = (int)graphics.MeasureString(fontName, measureFont).Height;
          width = (int)graphics.MeasureString(fontName, measureFont).Width;
        }
        // The icon width is added here so that the drop-down also fits the icon, not just the
        // text.
        width = width + this.iconWidth;
        if ( width > this.maxItemWidth ) 
          this.maxItemWidth = width;
        // Tall fonts are clamped; for example, a measured height of 27 becomes 20.
        if ( e.ItemHeight > 20 ) 
          e.ItemHeight = 20;
      }
      base.OnMeasureItem(e);
    }
    /// <exclude />
    protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e) {
      if ( e.Index > -1 ) {
        int offset = this.iconWidth;
        // The edit portion shows the selected name in the control's own Font with no icon; offset
        // 0 serves as the flag for that case.
        if ( (e.State & System.Windows.Forms.DrawItemState.ComboBoxEdit) != (System.Windows.Forms.DrawItemState.None) ) 
          offset = 0;
        string fontName = this.Items[e.Index].ToString();
        // Only a font created here is disposed at the end, because this.Font belongs to the
        // control.
        System.Drawing.Font font = (offset)!=(0) ? new System.Drawing.Font(fontName, 10) : this.Font;
        System.Drawing.SolidBrush backBrush;
        System.Drawing.SolidBrush foreBrush;
        if ( (e.State & System.Windows.Forms.DrawItemState.Focus) == (System.Windows.Forms.DrawItemState.None) ) {
          backBrush = new System.Drawing.SolidBrush(System.Drawing.SystemColors.Window);
          foreBrush = new System.Drawing.SolidBrush(System.Drawing.SystemColors.WindowText);
        } else {
          backBrush = new System.Drawing.SolidBrush((System.Drawing.SystemColors.Highlight));
          foreBrush = new System.Drawing.SolidBrush((System.Drawing.SystemColors.HighlightText));
        }
        e.Graphics.FillRectangle((System.Drawing.Brush)backBrush, e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
        e.Graphics.DrawString(fontName, font, (System.Drawing.Brush)foreBrush, (float)e.Bounds.X + offset, (float)e.Bounds.Y);
        if ( offset != 0 ) 
          e.Graphics.DrawImage((System.Drawing.Image)this.fontIcon, new System.Drawing.Point(e.Bounds.X, e.Bounds.Y));
        backBrush.Dispose();
        foreBrush.Dispose();
        if ( offset != 0 ) 
          font.Dispose();
      }
      base.OnDrawItem(e);
    }
    /// <exclude />
    protected override void OnDropDown(System.EventArgs e) {
      // The width of the widest measured item plus a 5-pixel margin.
      this.DropDownWidth = this.maxItemWidth + 5;
      return;
    }
  }
}
