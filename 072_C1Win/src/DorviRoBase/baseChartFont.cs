/*
 * Keeps a font as separate style flags, size, unit and family so each can be edited on its own,
 * and builds a System.Drawing.Font from them only when one is asked for. Every setter clears the
 * cached font, and the Font getter rebuilds it lazily through BuildFont. Assigning Font copies
 * that font's parts back into the fields and keeps the given object as the cache. The
 * parameterless constructor starts from the Windows Forms default control font.
 */
namespace C1.Win.DorviRoBase {

  [System.ComponentModel.TypeConverter(typeof(dorviRoTypeConverter))] public class baseChartFont{
    private System.Drawing.Font font;
    private System.Drawing.FontFamily fontFamily;
    private bool bold;
    private bool italic;
    private bool underline;
    private bool strikeout;
    private float size;
    private System.Drawing.GraphicsUnit unit;

    public System.Drawing.Font Font {
      get {
        if ((object)font == null) {
          BuildFont();
        }
        return font;
      }
      set {
        SetFromFont(value);
      }
    }

    public string Name {
      get {
        return fontFamily.Name;
      }
      set {
        // A new family is created only when the name differs by an exact, case-sensitive
        // comparison; the cached font is cleared either way.
        if (Microsoft.VisualBasic.CompilerServices.StringType.StrCmp(fontFamily.Name, value, false) != 0) {
          fontFamily = new System.Drawing.FontFamily(value);
        }
        font = null;
      }
    }

    public bool Bold {
      get {
        return bold;
      }
      set {
        bold = value;
        font = null;
      }
    }

    public bool Italic {
      get {
        return italic;
      }
      set {
        italic = value;
        font = null;
      }
    }

    public bool Underline {
      get {
        return underline;
      }
      set {
        underline = value;
        font = null;
      }
    }

    public bool Strikeout {
      get {
        return strikeout;
      }
      set {
        strikeout = value;
        font = null;
      }
    }

    public float Size {
      get {
        return size;
      }
      set {
        size = value;
        font = null;
      }
    }

    private void SetFromFont (System.Drawing.Font b) {
      bold = b.Bold;
      italic = b.Italic;
      underline = b.Underline;
      strikeout = b.Strikeout;
      size = b.Size;
      // Unit is only ever taken from a font, since no property sets it, so it survives later edits
      // and is reused by BuildFont.
      unit = b.Unit;
      fontFamily = b.FontFamily;
      font = b;
    }

    private void SetDefault () {
      SetFromFont(System.Windows.Forms.Control.DefaultFont);
    }

    public baseChartFont (System.Drawing.Font font) {
      this.font = null;
      fontFamily = null;
      SetFromFont(font);
    }

    public baseChartFont () {
      font = null;
      fontFamily = null;
      SetDefault();
    }

    private void BuildFont () {
      System.Drawing.FontStyle b = System.Drawing.FontStyle.Regular;
      if (bold) {
        b |= System.Drawing.FontStyle.Bold;
      }
      if (italic) {
        b |= System.Drawing.FontStyle.Italic;
      }
      if (underline) {
        b |= System.Drawing.FontStyle.Underline;
      }
      if (strikeout) {
        b |= System.Drawing.FontStyle.Strikeout;
      }
      // Example: with Bold and Italic set, the style is Regular|Bold|Italic, which equals
      // Bold|Italic because Regular is zero.
      font = new System.Drawing.Font(fontFamily, size, b, unit);
    }
  }

}
