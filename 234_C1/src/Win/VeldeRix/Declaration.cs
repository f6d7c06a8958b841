using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Xml.Serialization;
using C1.Util.Localization;
using C1.Win.DorviRoBase;
using C1.Util.Styles;

namespace C1.Win.VeldeRix
{
  /// <summary>
  /// A point in homogeneous form. The three-value constructors set w to 1. The default struct
  /// constructor leaves w at 0, so Multiply then takes the general branch.
  /// </summary>
  internal struct veldeRixVector
  {
    public double x;
    public double y;
    public double z;
    public double w;

    /// <summary>
    /// w is left out of the text.
    /// </summary>
    public override string ToString()
    {
      return string.Format("{0} {1} {2}", (object) this.x, (object) this.y, (object) this.z);
    }

    public veldeRixVector(float _x, float _y, float _z, float _w)
    {
      this.x = (double) _x;
      this.y = (double) _y;
      this.z = (double) _z;
      this.w = (double) _w;
    }

    public veldeRixVector(float _x, float _y, float _z)
    {
      this.x = (double) _x;
      this.y = (double) _y;
      this.z = (double) _z;
      this.w = 1.0;
    }

    public veldeRixVector(double _x, double _y, double _z)
    {
      this.x = _x;
      this.y = _y;
      this.z = _z;
      this.w = 1.0;
    }

    public veldeRixVector(veldeRixVector v)
    {
      this.x = v.x;
      this.y = v.y;
      this.z = v.z;
      this.w = v.w;
    }

    /// <summary>
    /// Only x, y and z change; w stays as it was.
    /// </summary>
    public void Subtract(veldeRixVector v)
    {
      this.x -= v.x;
      this.y -= v.y;
      this.z -= v.z;
    }

    /// <summary>
    /// Index 0 to 3 maps to x, y, z, w. Any other index throws.
    /// </summary>
    public double this[int i]
    {
      get
      {
        switch (i)
        {
          case 0:
            return this.x;
          case 1:
            return this.y;
          case 2:
            return this.z;
          case 3:
            return this.w;
          default:
            throw new ArgumentOutOfRangeException(LocalizationManager.GetString("veldeRixVector"));
        }
      }
      set
      {
        switch (i)
        {
          case 0:
            this.x = value;
            break;
          case 1:
            this.y = value;
            break;
          case 2:
            this.z = value;
            break;
          case 3:
            this.w = value;
            break;
          default:
            throw new ArgumentOutOfRangeException(LocalizationManager.GetString("veldeRixVector"));
        }
      }
    }

    public void Setup(float _x, float _y, float _z)
    {
      this.x = (double) _x;
      this.y = (double) _y;
      this.z = (double) _z;
      this.w = 1.0;
    }

    public void Setup(double _x, double _y, double _z)
    {
      this.x = _x;
      this.y = _y;
      this.z = _z;
      this.w = 1.0;
    }

    public void Setup(DepthPoint p)
    {
      this.x = p.PosX;
      this.y = p.PosY;
      this.z = p.PosZ;
      this.w = 1.0;
    }

    /// <summary>
    /// Transforms this point by m, then divides x, y and z by the resulting w and resets w to 1.
    /// For example, if m gives (4, 6, 2) with w = 2, the point becomes (2, 3, 1) with w = 1. A
    /// perspective matrix makes w depend on z.
    /// </summary>
    public void Multiply(Matrix2 m)
    {
      double scale = 1.0;
      veldeRixVector veldeRixVector = new veldeRixVector();
      // With w equal to 1, the column-3 terms need no multiply. The result is the same as the
      // general branch below.
      if (this.w == 1.0)
      {
        veldeRixVector.x = m.Cells[0, 0] * this.x + m.Cells[0, 1] * this.y + m.Cells[0, 2] * this.z + m.Cells[0, 3];
        veldeRixVector.y = m.Cells[1, 0] * this.x + m.Cells[1, 1] * this.y + m.Cells[1, 2] * this.z + m.Cells[1, 3];
        veldeRixVector.z = m.Cells[2, 0] * this.x + m.Cells[2, 1] * this.y + m.Cells[2, 2] * this.z + m.Cells[2, 3];
        veldeRixVector.w = m.Cells[3, 0] * this.x + m.Cells[3, 1] * this.y + m.Cells[3, 2] * this.z + m.Cells[3, 3];
      }
      else
      {
        veldeRixVector.x = m.Cells[0, 0] * this.x + m.Cells[0, 1] * this.y + m.Cells[0, 2] * this.z + m.Cells[0, 3] * this.w;
        veldeRixVector.y = m.Cells[1, 0] * this.x + m.Cells[1, 1] * this.y + m.Cells[1, 2] * this.z + m.Cells[1, 3] * this.w;
        veldeRixVector.z = m.Cells[2, 0] * this.x + m.Cells[2, 1] * this.y + m.Cells[2, 2] * this.z + m.Cells[2, 3] * this.w;
        veldeRixVector.w = m.Cells[3, 0] * this.x + m.Cells[3, 1] * this.y + m.Cells[3, 2] * this.z + m.Cells[3, 3] * this.w;
      }
      try
      {
        scale = 1.0 / veldeRixVector.w;
      }
      catch (DivideByZeroException)
      {
      }
      this.x = veldeRixVector.x * scale;
      this.y = veldeRixVector.y * scale;
      this.z = veldeRixVector.z * scale;
      this.w = 1.0;
    }

    public double Distance(veldeRixVector v)
    {
      double dx = this.x - v.x;
      double dy = this.y - v.y;
      double dz = this.z - v.z;
      return Math.Sqrt(dx * dx + dy * dy + dz * dz);
    }

    /// <summary>
    /// The squared distance, with no square root. It ranks distances in the same order as Distance.
    /// </summary>
    public double Distance2(veldeRixVector v)
    {
      double dx = this.x - v.x;
      double dy = this.y - v.y;
      double dz = this.z - v.z;
      return dx * dx + dy * dy + dz * dz;
    }

    public double Distance(DepthPoint p)
    {
      double dx = this.x - p.PosX;
      double dy = this.y - p.PosY;
      double dz = this.z - p.PosZ;
      return Math.Sqrt(dx * dx + dy * dy + dz * dz);
    }

    public void Copy(veldeRixVector v)
    {
      this.x = v.x;
      this.y = v.y;
      this.z = v.z;
      this.w = v.w;
    }

    public double Length()
    {
      return Math.Sqrt(this.x * this.x + this.y * this.y + this.z * this.z);
    }

    /// <summary>
    /// Returns the cosine of the angle between the two vectors, not the angle. A zero-length vector
    /// divides by zero and gives NaN or infinity.
    /// </summary>
    public double angle(veldeRixVector v)
    {
      double dot = this.x * v.x + this.y * v.y + this.z * v.z;
      return dot / (this.Length() * v.Length());
    }
  }

  /// <summary>
  /// A 4×4 transform that starts as identity. Cells is indexed [row, column].
  /// </summary>
  internal class Matrix2
  {
    public double[,] Cells = new double[4, 4];

    public Matrix2()
    {
      this.Cells[0, 0] = 1.0;
      this.Cells[1, 1] = 1.0;
      this.Cells[2, 2] = 1.0;
      this.Cells[3, 3] = 1.0;
    }

    public Matrix2(Matrix2 source)
    {
      // Copies the values, so later changes to source do not affect this matrix.
      Array.Copy((Array) source.Cells, (Array) this.Cells, 16);
    }

    public double GetCell(int row, int column)
    {
      return this.Cells[row, column];
    }

    public void SetCell(int row, int column, double value)
    {
      this.Cells[row, column] = value;
    }

    public void SetIdentity()
    {
      this.Cells[0, 0] = 1.0;
      this.Cells[1, 0] = 0.0;
      this.Cells[2, 0] = 0.0;
      this.Cells[3, 0] = 0.0;
      this.Cells[0, 1] = 0.0;
      this.Cells[1, 1] = 1.0;
      this.Cells[2, 1] = 0.0;
      this.Cells[3, 1] = 0.0;
      this.Cells[0, 2] = 0.0;
      this.Cells[1, 2] = 0.0;
      this.Cells[2, 2] = 1.0;
      this.Cells[3, 2] = 0.0;
      this.Cells[0, 3] = 0.0;
      this.Cells[1, 3] = 0.0;
      this.Cells[2, 3] = 0.0;
      this.Cells[3, 3] = 1.0;
    }

    /// <summary>
    /// The angle is in radians, because Math.Sin and Math.Cos take radians. The rotation is
    /// right-multiplied like every other helper, so it applies to a point before the transforms
    /// already in the matrix. An axis value not listed leaves m as identity, and the call then
    /// changes nothing.
    /// </summary>
    public void RotateAxis(AxisTypeEnum axis, double angle)
    {
      Matrix2 m = new Matrix2();
      double sin = Math.Sin(angle);
      double cos = Math.Cos(angle);
      switch (axis)
      {
        case AxisTypeEnum.AxisX:
          m.Cells[1, 1] = cos;
          m.Cells[1, 2] = -sin;
          m.Cells[2, 1] = sin;
          m.Cells[2, 2] = cos;
          break;
        case AxisTypeEnum.AxisY:
          m.Cells[0, 0] = cos;
          m.Cells[0, 2] = sin;
          m.Cells[2, 0] = -sin;
          m.Cells[2, 2] = cos;
          break;
        case AxisTypeEnum.AxisZ:
          m.Cells[0, 0] = cos;
          m.Cells[0, 1] = -sin;
          m.Cells[1, 0] = sin;
          m.Cells[1, 1] = cos;
          break;
      }
      this.Multiply(m);
    }

    public void Translate(float x, float y, float z)
    {
      Matrix2 m = new Matrix2();
      m.Cells[0, 3] = (double) x;
      m.Cells[1, 3] = (double) y;
      m.Cells[2, 3] = (double) z;
      this.Multiply(m);
    }

    public void Translate(double x, double y, double z)
    {
      Matrix2 m = new Matrix2();
      m.Cells[0, 3] = x;
      m.Cells[1, 3] = y;
      m.Cells[2, 3] = z;
      this.Multiply(m);
    }

    public void Scale(float x, float y, float z)
    {
      Matrix2 m = new Matrix2();
      m.Cells[0, 0] = (double) x;
      m.Cells[1, 1] = (double) y;
      m.Cells[2, 2] = (double) z;
      this.Multiply(m);
    }

    public void Scale(double x, double y, double z)
    {
      Matrix2 m = new Matrix2();
      m.Cells[0, 0] = x;
      m.Cells[1, 1] = y;
      m.Cells[2, 2] = z;
      this.Multiply(m);
    }

    /// <summary>
    /// Replaces this with this × other, with this on the left. Vectors are multiplied as columns,
    /// so other acts on a point before the transform that was already here. The result goes into a
    /// separate buffer because every product reads the old cells of this.
    /// </summary>
    public void Multiply(Matrix2 other)
    {
      double[,] result = new double[4, 4];
      for (int row = 0; row < 4; ++row)
      {
        for (int column = 0; column < 4; ++column)
          result[row, column] = this.Cells[row, 0] * other.Cells[0, column] + this.Cells[row, 1] * other.Cells[1, column] + this.Cells[row, 2] * other.Cells[2, column] + this.Cells[row, 3] * other.Cells[3, column];
      }
      // Array.Copy walks a 4×4 array in row-major order, so 16 copies every cell.
      Array.Copy((Array) result, (Array) this.Cells, 16);
    }

    /// <summary>
    /// Sets only row 3, column 2, so the w of a transformed point picks up -0.5/distance × z. Take
    /// distance = 10, z = -4 and the rest of row 3 as identity: w = 1 + 0.2 = 1.2. Vector.Multiply
    /// then divides x and y by 1.2.
    /// </summary>
    public void SetPerspective(double distance)
    {
      this.Cells[3, 2] = -0.5 / distance;
    }
  }

#if REPEATED_TYPE // built from 072_C1Win's copy (Chart3DPropBag.cs)
  internal class NamedStyle
  {
    private C1.Util.Styles.Style style;
    private string name;
    private string styleData;
    private string parentName;

    public NamedStyle()
    {
      this.name = string.Empty;
      this.styleData = string.Empty;
      this.parentName = string.Empty;
    }

    public NamedStyle(string name, C1.Util.Styles.Style style)
      : this()
    {
      this.name = name;
      this.style = style;
    }

    /// <summary>
    /// When a live style is attached, its name wins over the stored one.
    /// </summary>
    [XmlAttribute]
    public string Name
    {
      get
      {
        if (this.style != null)
          return this.style.h();
        return this.name;
      }
      set
      {
        this.name = value;
      }
    }

    [XmlAttribute]
    public string ParentName
    {
      get
      {
        if (this.style != null)
        {
          C1.Util.Styles.Style styleParent = this.style.d();
          if (styleParent != null)
            return styleParent.h();
        }
        return this.parentName;
      }
      set
      {
        this.parentName = value;
      }
    }

    [DefaultValue("")]
    [XmlAttribute]
    public string StyleData
    {
      // With a live style the text is built fresh. Otherwise it is the text set by
      // deserialization.
      get
      {
        return this.style == null ? this.styleData : this.SerializeStyle(this.style);
      }
      set
      {
        this.styleData = value;
      }
    }

    /// <summary>
    /// Formats a border as "style,color,thickness". A null border gives empty text.
    /// </summary>
    internal string FormatBorder(object value)
    {
      C1.Util.Styles.Borders.Border border = (C1.Util.Styles.Borders.Border) value;
      System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
      if (border != null)
      {
        stringBuilder.Append(this.ConvertToString((object) border.BorderStyle));
        stringBuilder.Append(',');
        stringBuilder.Append(this.ConvertToString((object) border.Color));
        stringBuilder.Append(',');
        stringBuilder.Append(border.Thickness);
      }
      return stringBuilder.ToString();
    }

    /// <summary>
    /// Writes every attribute as "Name=value;". A SortedList orders the keys, so the same style
    /// always gives the same text. Enum.Parse throws if a key is not a StyleAttributesEnum name.
    /// </summary>
    internal string SerializeStyle(C1.Util.Styles.Style style)
    {
      string result = "";
      string rounding = string.Empty;
      foreach (System.Collections.DictionaryEntry dictionaryEntry in new System.Collections.SortedList((System.Collections.IDictionary) style.m_Atts))
      {
        string attributeName = this.ConvertToString(dictionaryEntry.Key);
        object obj = dictionaryEntry.Value;
        if (((StyleAttributesEnum) Enum.Parse(typeof (StyleAttributesEnum), attributeName)) == StyleAttributesEnum.Border)
        {
          if (obj is C1.Util.Styles.Borders.Border)
          {
            C1.Util.Styles.Borders.Border border = (C1.Util.Styles.Borders.Border) obj;
            if (border.IsRounded)
              rounding = string.Format("{0} {1} {2} {3}", (object) border.Rad0, (object) border.Rad1, (object) border.Rad2, (object) border.Rad3);
          }
          obj = this.FormatBorder(obj);
          // A null border formats as empty text and is left out, not written as "Border=;".
          if (((string) obj).Length == 0)
            continue;
        }
        else if (obj.GetType().Equals(typeof(SolidBrush)))
          obj = (object) ((SolidBrush) obj).Color;
        string attributeValue = this.ConvertToString(obj);
        result = result + attributeName + "=" + attributeValue + ";";
      }
      // The four corner radii go last, separated by spaces, and only when the border is rounded.
      if (rounding.Length > 0)
        result = result + "Rounding=" + rounding + ";";
      return result;
    }

    /// <summary>
    /// Expects the "style,color,thickness" text from FormatBorder with at least three parts. The
    /// color text may itself hold commas, for example "Solid,10, 20, 30,2". So every part between
    /// the first and the last is joined back, which gives the color "10, 20, 30".
    /// </summary>
    internal object ParseBorder(string text)
    {
      string[] parts = text.Split(',');
      BorderStyleEnum borderStyle = (BorderStyleEnum) this.ConvertFromString(parts[0], typeof (BorderStyleEnum));
      string colorText = parts[1];
      if (parts.Length > 3)
      {
        for (int index = 2; index < parts.Length - 1; ++index)
          colorText = colorText + "," + parts[index];
      }
      Color color = (Color) this.ConvertFromString(colorText, typeof (Color));
      int thickness = (int) this.ConvertFromString(parts[parts.Length - 1], typeof (int));
      return C1.Util.Styles.Borders.AnyBorder.Create((C1.Util.Styles.Borders.BorderStyleEnum) borderStyle, color, thickness);
    }

    internal void ParseRounding(C1.Util.Styles.Borders.Border border, string text)
    {
      // Split() with no arguments splits on white space. Any count other than four leaves the
      // radii unchanged.
      string[] parts = text.Split();
      if (parts.Length != 4)
        return;
      border.Rad0 = int.Parse(parts[0]);
      border.Rad1 = int.Parse(parts[1]);
      border.Rad2 = int.Parse(parts[2]);
      border.Rad3 = int.Parse(parts[3]);
    }

    /// <summary>
    /// Reads the "Key=value;" pairs written by SerializeStyle. Each pair must end with ';' and a
    /// value must not contain ';'. The key runs up to the first '=' in the text that remains.
    /// </summary>
    internal void ApplyStyleData(C1.Util.Styles.Style style)
    {
      string remaining = this.StyleData;
      C1.Util.Styles.Borders.Border border = (C1.Util.Styles.Borders.Border) null;
      string rounding = string.Empty;
      while (remaining.Length > 0)
      {
        int equalsIndex = remaining.IndexOf('=');
        string key = remaining.Substring(0, equalsIndex);
        int separatorIndex = remaining.IndexOf(';');
        string valueText = remaining.Substring(equalsIndex + 1, separatorIndex - equalsIndex - 1);
        remaining = remaining.Substring(separatorIndex + 1);
        if (key == "Rounding")
        {
          rounding = valueText;
        }
        else
        {
          StyleAttributesEnum attribute = (StyleAttributesEnum) this.ConvertFromString(key, typeof (StyleAttributesEnum));
          object value = (object) null;
          switch (attribute)
          {
            case StyleAttributesEnum.BackColor:
            case StyleAttributesEnum.ForeColor:
              // SerializeStyle writes a SolidBrush as its Color, so both colors are wrapped in a
              // brush again here.
              value = (object) new SolidBrush((Color) this.ConvertFromString(valueText, typeof (Color)));
              break;
            case StyleAttributesEnum.Opaque:
              value = this.ConvertFromString(valueText, typeof (bool));
              break;
            case StyleAttributesEnum.Font:
              value = this.ConvertFromString(valueText, typeof (Font));
              break;
            case StyleAttributesEnum.Trimming:
              value = this.ConvertFromString(valueText, typeof (StringTrimming));
              break;
            case StyleAttributesEnum.Wrap:
              value = this.ConvertFromString(valueText, typeof (bool));
              break;
            case StyleAttributesEnum.VerticalText:
              value = this.ConvertFromString(valueText, typeof (bool));
              break;
            case StyleAttributesEnum.Margins:
              value = this.ConvertFromString(valueText, typeof (Margins));
              break;
            case StyleAttributesEnum.Padding:
              value = this.ConvertFromString(valueText, typeof (Margins));
              break;
            case StyleAttributesEnum.Border:
              border = (C1.Util.Styles.Borders.Border) this.ParseBorder(valueText);
              value = (object) border;
              break;
            case StyleAttributesEnum.AlignHorz:
              value = this.ConvertFromString(valueText, typeof (AlignHorzEnum));
              break;
            case StyleAttributesEnum.AlignVert:
              value = this.ConvertFromString(valueText, typeof (AlignVertEnum));
              break;
            case StyleAttributesEnum.AlignImage:
              value = this.ConvertFromString(valueText, typeof (AlignImageEnum));
              break;
            case StyleAttributesEnum.Spacing:
              value = this.ConvertFromString(valueText, typeof (int));
              break;
            case StyleAttributesEnum.BackColor2:
              value = this.ConvertFromString(valueText, typeof (Color));
              break;
            case StyleAttributesEnum.GradientStyle:
              value = this.ConvertFromString(valueText, typeof (GradientStyleEnum));
              break;
            case StyleAttributesEnum.HatchStyle:
              value = this.ConvertFromString(valueText, typeof (HatchStyleEnum));
              break;
            case StyleAttributesEnum.Rotation:
              value = this.ConvertFromString(valueText, typeof (RotationEnum));
              break;
          }
          // Attributes not in the switch, and text that no converter can read, leave value null,
          // and the attribute is skipped.
          if (value != null)
            style.a(attribute, value);
        }
      }
      // Rounding is applied after the loop, so its place among the pairs does not matter. It is
      // ignored when no Border pair was read.
      if (border == null || rounding.Length <= 0)
        return;
      this.ParseRounding(border, rounding);
    }

    /// <summary>
    /// Uses the invariant culture, so the saved text reads back the same under any locale. Without
    /// a string converter it falls back to ToString.
    /// </summary>
    internal string ConvertToString(object value)
    {
      TypeConverter converter = TypeDescriptor.GetConverter(value);
      if (converter != null && converter.CanConvertTo((ITypeDescriptorContext) null, typeof (string)))
        return converter.ConvertToString((ITypeDescriptorContext) null, System.Globalization.CultureInfo.InvariantCulture, value);
      return value.ToString();
    }

    /// <summary>
    /// Returns null when the type has no converter from string. ApplyStyleData treats null as "do
    /// not set".
    /// </summary>
    internal object ConvertFromString(string text, Type type)
    {
      TypeConverter converter = TypeDescriptor.GetConverter(type);
      if (converter != null && converter.CanConvertFrom((ITypeDescriptorContext) null, typeof (string)))
        return converter.ConvertFromString((ITypeDescriptorContext) null, System.Globalization.CultureInfo.InvariantCulture, text);
      return (object) null;
    }
  }
#endif

#if REPEATED_TYPE // built from 072_C1Win's copy (Chart3DPropBag.cs)
  internal class NamedStyleCollection : System.Collections.CollectionBase
  {
    private VeldeRix chart;
    private C1.Win.DorviRoBase.f styleContext;

    private C1.Win.DorviRoBase.f CurrentStyleContext
    {
      get
      {
        if (this.chart == null)
          return this.styleContext;
        return this.chart.StyleContext;
      }
    }

    /// <summary>
    /// Without a chart the collection keeps its own context. The default style of that context is
    /// centered on all three alignments.
    /// </summary>
    public NamedStyleCollection()
    {
      this.styleContext = new C1.Win.DorviRoBase.f();
      C1.Util.Styles.Style defaultStyle = this.styleContext.c();
      defaultStyle.a(StyleAttributesEnum.AlignVert, (object) AlignVertEnum.Center);
      defaultStyle.a(StyleAttributesEnum.AlignHorz, (object) AlignHorzEnum.Center);
      defaultStyle.a(StyleAttributesEnum.AlignImage, (object) AlignImageEnum.Center);
    }

    public NamedStyleCollection(VeldeRix chart)
    {
      this.chart = chart;
    }

    /// <summary>
    /// Clears first, so reloading never duplicates entries.
    /// </summary>
    public void Reload()
    {
      this.Clear();
      foreach (C1.Util.Styles.Style style in this.CurrentStyleContext.g())
        this.List.Add((object) new NamedStyle(style.h(), style));
    }

    /// <summary>
    /// Returns the first match, or null when no style has that name.
    /// </summary>
    public NamedStyle FindByName(string name)
    {
      foreach (NamedStyle namedStyle in this.List)
      {
        if (namedStyle.Name == name)
          return namedStyle;
      }
      return (NamedStyle) null;
    }

    /// <summary>
    /// Works in two passes. Every named style gets its data before any parent link is made, so a
    /// parent may come later in the list than its child.
    /// </summary>
    public C1.Win.DorviRoBase.f ResolveStyles()
    {
      foreach (NamedStyle namedStyle in this)
      {
        if (namedStyle != null && namedStyle.Name != null && namedStyle.Name.Length > 0)
        {
          C1.Util.Styles.Style style = this.CurrentStyleContext.a(namedStyle.Name);
          namedStyle.ApplyStyleData(style);
        }
      }
      foreach (NamedStyle namedStyle in this)
      {
        if (namedStyle != null && namedStyle.ParentName != null && namedStyle.ParentName.Length > 0)
        {
          C1.Util.Styles.Style childStyle = this.CurrentStyleContext.g(namedStyle.Name);
          C1.Util.Styles.Style parentStyle = this.CurrentStyleContext.g(namedStyle.ParentName);
          childStyle.a(parentStyle, false);
        }
      }
      return this.styleContext;
    }
  }
#endif

#if REPEATED_TYPE // built from 072_C1Win's copy (Chart3DPropBag.cs)
  /// <summary>
  /// The value -1,-1 marks a location or size that is not set. It matches the DefaultValue
  /// attributes, so XmlSerializer leaves such values out.
  /// </summary>
  internal class ChartRectData
  {
    protected string text = "";
    protected Point location = new Point(-1, -1);
    protected Point locationDefault = new Point(-1, -1);
    protected Size size = new Size(-1, -1);
    protected Size sizeDefault = new Size(-1, -1);
    internal bool isVisible;
    protected CompassEnum compass;

    /// <summary>
    /// Only the default location and size are copied, not the current ones.
    /// </summary>
    public void LoadFrom(C1.Win.DorviRoBase.baseChartRect rect)
    {
      this.text = rect.Text;
      this.isVisible = rect.Visible;
      this.compass = rect.Compass;
      this.locationDefault = rect.LocationDefault;
      this.sizeDefault = rect.SizeDefault;
    }

    public void SaveTo(C1.Win.DorviRoBase.baseChartRect rect)
    {
      rect.Text = this.text;
      rect.Visible = this.isVisible;
      rect.Compass = this.compass;
      rect.LocationDefault = this.locationDefault;
      rect.SizeDefault = this.sizeDefault;
    }

    [XmlAttribute]
    [DefaultValue("")]
    public string Text
    {
      get
      {
        return this.text;
      }
      set
      {
        this.text = value;
      }
    }

    [DefaultValue(false)]
    [XmlAttribute]
    public bool Visible
    {
      get
      {
        return this.isVisible;
      }
      set
      {
        this.isVisible = value;
      }
    }

    [XmlAttribute]
    public CompassEnum Compass
    {
      get
      {
        return this.compass;
      }
      set
      {
        this.compass = value;
      }
    }

    [XmlAttribute]
    [DefaultValue(typeof (Point), "-1,-1")]
    public Point LocationDefault
    {
      get
      {
        return this.locationDefault;
      }
      set
      {
        this.locationDefault = value;
      }
    }

    [XmlAttribute]
    [DefaultValue(typeof (Size), "-1,-1")]
    public Size SizeDefault
    {
      get
      {
        return this.sizeDefault;
      }
      set
      {
        this.sizeDefault = value;
      }
    }
  }
#endif

#if REPEATED_TYPE // built from 072_C1Win's copy (Chart3DPropBag.cs)
  /// <summary>
  /// Type starts as Continuous to match its DefaultValue, so XmlSerializer leaves it out when
  /// unchanged.
  /// </summary>
  internal class LegendData : ChartRectData
  {
    private LegendTypeEnum type = LegendTypeEnum.Continuous;
    private LegendOrientationEnum orientation;
    private string formatString = string.Empty;
    private LegendSeparatorEnum separator;

    public void LoadFrom(Chart3DLegend legend)
    {
      base.LoadFrom(legend);
      this.type = legend.Type;
      this.orientation = legend.Orientation;
      this.isVisible = legend.Visible;
      this.formatString = legend.FormatString;
      this.separator = legend.Separator;
    }

    public void SaveTo(Chart3DLegend legend)
    {
      base.SaveTo(legend);
      legend.Type = this.type;
      legend.Orientation = this.orientation;
      legend.Visible = this.isVisible;
      legend.FormatString = this.formatString;
      legend.Separator = this.separator;
    }

    [XmlAttribute]
    [DefaultValue(LegendTypeEnum.Continuous)]
    public LegendTypeEnum Type
    {
      get
      {
        return this.type;
      }
      set
      {
        this.type = value;
      }
    }

    [DefaultValue(LegendOrientationEnum.Auto)]
    [XmlAttribute]
    public LegendOrientationEnum Orientation
    {
      get
      {
        return this.orientation;
      }
      set
      {
        this.orientation = value;
      }
    }

    [XmlAttribute]
    [DefaultValue("")]
    public string FormatString
    {
      get
      {
        return this.formatString;
      }
      set
      {
        this.formatString = value;
      }
    }

    [XmlAttribute]
    [DefaultValue(LegendSeparatorEnum.Ellipsis)]
    public LegendSeparatorEnum Separator
    {
      get
      {
        return this.separator;
      }
      set
      {
        this.separator = value;
      }
    }
  }
#endif

#if REPEATED_TYPE // built from 072_C1Win's copy (Chart3DPropBag.cs)
  /// <summary>
  /// The plot area is visible unless it was hidden. This Visible hides the base property so that
  /// its serializer default is true.
  /// </summary>
  internal class AreaData : ChartRectData
  {
    public AreaData()
    {
      this.isVisible = true;
    }

    [XmlAttribute]
    [DefaultValue(true)]
    public bool Visible
    {
      get
      {
        return this.isVisible;
      }
      set
      {
        this.isVisible = value;
      }
    }

    /// <summary>
    /// Not written by the designer. LoadFrom and SaveTo do not copy it either.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CompassEnum Compass
    {
      get
      {
        return this.compass;
      }
      set
      {
        this.compass = value;
      }
    }

    public void LoadFrom(Chart3DArea area)
    {
      this.text = area.Text;
      this.isVisible = area.Visible;
      this.locationDefault = area.LocationDefault;
      this.sizeDefault = area.SizeDefault;
    }

    public void SaveTo(Chart3DArea area)
    {
      area.Text = this.text;
      area.Visible = this.isVisible;
      area.LocationDefault = this.locationDefault;
      area.SizeDefault = this.sizeDefault;
    }

    /// <summary>
    /// True only when every value is still at its initial state: visible, no text, and both -1
    /// pairs.
    /// </summary>
    internal bool IsDefault()
    {
      return this.isVisible && this.text.Length == 0 && (this.locationDefault.X == -1 && this.locationDefault.Y == -1) && (this.sizeDefault.Width == -1 && this.sizeDefault.Height == -1);
    }
  }
#endif
}
