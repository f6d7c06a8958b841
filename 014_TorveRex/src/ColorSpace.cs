/*
 * Turns PDF /Separation and /DeviceN color-space arrays into objects that map component values to
 * opaque RGB colors. FromPdfObject reads the array and builds the matching subclass. It then fills
 * in the alternate name and tint transform, which both subclasses share through NamedColorSpace.
 * Callers pass either packed 8-bit samples to ToColorFromBytes, which scales them from 0..255, or
 * values already in 0..1 to ToColorFromValues. Depending on the alternate name, transform type and
 * colorant names, a value goes through the tint transform, a direct CMYK-to-RGB formula or a gray
 * ramp; unknown inks and transform failures give black.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using C1.Win.Interop;
using C1.Zip;

internal abstract class ColorSpace
{
  /// <summary>
  /// `index` counts pixels; DeviceN multiplies it by ComponentCount to find the pixel's first byte.
  /// </summary>
  public abstract Color ToColorFromBytes(byte[] values, int index);
  public abstract Color ToColorFromValues(double[] values);
  public abstract int ComponentCount { get; }
  /// <summary>
  /// A second-degree polynomial in the four inks (each 0..1). Each channel is 255.5 plus the cross
  /// terms, truncated to int and clamped to 0..255. With all inks at 0, every channel is (int)255.5
  /// = 255, so white stays white. The extra 0.5 makes the truncation round to the nearest value.
  /// </summary>
  public static void CmykToRgb(float cyan, float magenta, float yellow, float black, out int red, out int green, out int blue)
  {
    red = Math.Max(0, Math.Min(255, (int) (255.5 + (double) cyan * (-4.387332384609988 * (double) cyan + 54.48615194189176 * (double) magenta + 18.82290502165302 * (double) yellow + 212.25662451639585 * (double) black + -285.2331026137004) + (double) magenta * (1.7149763477362134 * (double) magenta + -5.6096736904047315 * (double) yellow + -17.873870861415444 * (double) black + -5.497006427196366) + (double) yellow * (-2.5217340131683033 * (double) yellow + -21.248923337353073 * (double) black + 17.5119270841813) + (double) black * (-21.86122147463605 * (double) black + -189.48180835922747))));
    green = Math.Max(0, Math.Min(255, (int) (255.5 + (double) cyan * (8.841041422036149 * (double) cyan + 60.118027045597366 * (double) magenta + 6.871425592049007 * (double) yellow + 31.159100130055922 * (double) black + -79.2970844816548) + (double) magenta * (-15.310361306967817 * (double) magenta + 17.575251261109482 * (double) yellow + 131.35250912493976 * (double) black + -190.9453302588951) + (double) yellow * (4.444339102852739 * (double) yellow + 9.8632861493405 * (double) black + -24.86741582555878) + (double) black * (-20.737325471181034 * (double) black + -187.80453709719578))));
    blue = Math.Max(0, Math.Min(255, (int) (255.5 + (double) cyan * (0.8842522430003296 * (double) cyan + 8.078677503112928 * (double) magenta + 30.89978309703729 * (double) yellow + -0.23883238689178934 * (double) black + -14.183576799673286) + (double) magenta * (10.49593273432072 * (double) magenta + 63.02378494754052 * (double) yellow + 50.606957656360734 * (double) black + -112.23884253719248) + (double) yellow * (0.03296041114873217 * (double) yellow + 115.60384449646641 * (double) black + -193.58209356861505) + (double) black * (-22.33816807309886 * (double) black + -180.12613974708367))));
  }
  /// <summary>
  /// Returns null for a non-array, a missing or empty family name, or any family other than
  /// /Separation and /DeviceN.
  /// </summary>
  public static ColorSpace FromPdfObject(object value)
  {
    List<object> items = PdfObject.AsList(value);
    if (items == null)
    {
      return null;
    }
    string family = items[0] as string;
    if (string.IsNullOrEmpty(family))
    {
      return null;
    }
    NamedColorSpace colorSpace = null;
    if (family == "/Separation")
    {
      colorSpace = SeparationColorSpace.Create(items);
    }
    else if (family == "/DeviceN")
    {
      colorSpace = DeviceNColorSpace.Create(items);
    }
    // Name is set only from a plain name in slot 2, so an array there leaves Name null. Name is
    // what the color methods compare with /DeviceCMYK.
    if (colorSpace != null && items.Count >= 3)
    {
      colorSpace.Name = items[2] as string;
      if (items.Count >= 4)
      {
        // The tint transform is built from slot 3's dictionary. A sampled function also needs its
        // sample table, which is read from the decoded stream bytes and so requires slot 3 to be a
        // PdfObject.
        PdfObject functionObject = items[3] as PdfObject;
        colorSpace.Transform = PdfFunction.Create(PdfObject.AsDictionary(items[3]));
        if (colorSpace.Transform is PdfSampledFunction && functionObject != null)
        {
          ((PdfSampledFunction) colorSpace.Transform).ReadSamples(functionObject.GetDecodedBytes());
        }
      }
    }
    return colorSpace;
  }
}
/// <summary>
/// FromPdfObject fills both fields after construction, so either can still be null when colors are
/// requested.
/// </summary>
internal abstract class NamedColorSpace : ColorSpace
{
  public string Name;
  public PdfFunction Transform;
}
internal class SeparationColorSpace : NamedColorSpace
{
  public string ColorantName;

  private SeparationColorSpace()
  {
  }

  public static SeparationColorSpace Create(List<object> items)
  {
    string name = items[1] as string;
    if (string.IsNullOrEmpty(name))
    {
      return null;
    }
    return new SeparationColorSpace()
    {
      ColorantName = name
    };
  }

  public override int ComponentCount
  {
    get
    {
      return 1;
    }
  }

  /// <summary>
  /// One byte per pixel, so `index` addresses the tint byte directly; a byte of 255 becomes tint
  /// 1.0.
  /// </summary>
  public override Color ToColorFromBytes(byte[] values, int index)
  {
    return this.ToColorFromValues(new double[] { values[index] / 255.0 });
  }

  public override Color ToColorFromValues(double[] values)
  {
    // The tint path is used only when the alternate is /DeviceCMYK and the transform has type 0 or
    // 2. The transform's four outputs are taken as C, M, Y and K in 0..1.
    if (base.Name == "/DeviceCMYK" && this.Transform != null && (this.Transform.FunctionType == 0 || this.Transform.FunctionType == 2))
    {
      try
      {
        double[] input = new double[] {values[0]};
        double[] output = new double[4];
        this.Transform.Evaluate(input, 0, output, 0);
        double black = output[3];
        double yellow = output[2];
        double magenta = output[1];
        // Each channel is (1 − ink)(1 − K)·255, written as ink·(K−1)+1−K. For C = 0.2 and K = 0.5,
        // red is 0.8 × 0.5 × 255 = 102.
        return Color.FromArgb((int) byte.MaxValue, (int) (byte) ((output[0] * (black - 1) + 1 - black) * 255), (int) (byte) ((magenta * (black - 1) + 1 - black) * 255), (int) (byte) ((yellow * (black - 1) + 1 - black) * 255));
      }
      catch
      {
        // Any failure while evaluating or converting returns black instead of propagating.
        return C1Colors.Black;
      }
    }
    // Without a usable transform the tint acts as gray ink: tint 0 gives 255, tint 1 gives 0, and
    // tint 0.5 gives 127.
    byte gray = (byte) ((1 - values[0]) * 255);
    return Color.FromArgb((int) byte.MaxValue, (int) gray, (int) gray, (int) gray);
  }
}
internal class DeviceNColorSpace : NamedColorSpace
{
  public string[] ColorantNames;

  private DeviceNColorSpace()
  {
  }

  /// <summary>
  /// Slot 1 must be a non-empty array. Entries are stored via ToString, and the ink comparisons
  /// below expect the leading slash, as in /Cyan.
  /// </summary>
  public static DeviceNColorSpace Create(List<object> items)
  {
    List<object> names = PdfObject.AsList(items[1]);
    if (names == null || names.Count <= 0)
    {
      return null;
    }
    string[] colorantNames = new string[names.Count];
    for (int i = 0; i < colorantNames.Length; i++)
    {
      colorantNames[i] = names[i].ToString();
    }
    return new DeviceNColorSpace()
    {
      ColorantNames = colorantNames
    };
  }

  public override int ComponentCount
  {
    get
    {
      return this.ColorantNames.Length;
    }
  }

  public override Color ToColorFromBytes(byte[] values, int index)
  {
    // Byte samples are converted only for exactly three colorants; any other count makes every
    // pixel black.
    if (this.ColorantNames.Length != 3)
    {
      return C1Colors.Black;
    }
    else
    {
      int cyanIndex = -1;
      int magentaIndex = -1;
      int yellowIndex = -1;
      int blackIndex = -1;
      // Each colorant must be one of the four process inks, or the whole color is black. An ink
      // that is absent keeps index −1 and counts as 0.
      for (int i = 0; i < 3; i++)
      {
        string name = this.ColorantNames[i];
        if (name == "/Cyan")
        {
          cyanIndex = i;
        }
        else if (name == "/Yellow")
        {
          yellowIndex = i;
        }
        else if (name == "/Black")
        {
          blackIndex = i;
        }
        else if (name == "/Magenta")
        {
          magentaIndex = i;
        }
        else
        {
          return C1Colors.Black;
        }
      }
      // Samples are pixel-interleaved. With colorants /Cyan /Magenta /Black, pixel 2 reads cyan at
      // byte 6, magenta at 7 and black at 8.
      float cyan = (cyanIndex < 0 ? 0.0f : (float) values[index * this.ComponentCount + cyanIndex] / 255.0f);
      float magenta = (magentaIndex < 0 ? 0.0f : (float) values[index * this.ComponentCount + magentaIndex] / 255.0f);
      float yellow = (yellowIndex < 0 ? 0.0f : (float) values[index * this.ComponentCount + yellowIndex] / 255.0f);
      float black = (blackIndex < 0 ? 0.0f : (float) values[index * this.ComponentCount + blackIndex] / 255.0f);
      // Simple complement: channel = (1 − (ink(1−K)+K))·255, plus 0.5 so the byte cast rounds.
      // Full cyan with no black gives red 0, green 255 and blue 255.
      byte red = (byte) ((1.0 - (double) (cyan * (1.0 - (double) black) + black)) * 255.0 + 0.5);
      byte green = (byte) ((1.0 - (double) (magenta * (1.0 - (double) black) + black)) * 255.0 + 0.5);
      byte blue = (byte) ((1.0 - (double) (yellow * (1.0 - (double) black) + black)) * 255.0 + 0.5);
      return Color.FromArgb((int) byte.MaxValue, (int) red, (int) green, (int) blue);
    }
  }

  public override Color ToColorFromValues(double[] values)
  {
    // Two or three process inks use the polynomial CmykToRgb on the values as given; an unknown
    // name again gives black.
    if (this.ColorantNames.Length == 3 || this.ColorantNames.Length == 2)
    {
      int cyanIndex = -1;
      int magentaIndex = -1;
      int yellowIndex = -1;
      int blackIndex = -1;
      for (int i = 0; i < this.ColorantNames.Length; i++)
      {
        string name = this.ColorantNames[i];
        if (name == "/Cyan")
        {
          cyanIndex = i;
        }
        else if (name == "/Yellow")
        {
          yellowIndex = i;
        }
        else if (name == "/Black")
        {
          blackIndex = i;
        }
        else if (name == "/Magenta")
        {
          magentaIndex = i;
        }
        else
        {
          return C1Colors.Black;
        }
      }
      float cyan = (cyanIndex < 0 ? 0.0f : (float) values[cyanIndex]);
      float magenta = (magentaIndex < 0 ? 0.0f : (float) values[magentaIndex]);
      float yellow = (yellowIndex < 0 ? 0.0f : (float) values[yellowIndex]);
      float black = (blackIndex < 0 ? 0.0f : (float) values[blackIndex]);
      int red = 0;
      int green = 0;
      int blue = 0;
      ColorSpace.CmykToRgb(cyan, magenta, yellow, black, out red, out green, out blue);
      return Color.FromArgb((int) byte.MaxValue, (int) ((byte) red), (int) ((byte) green), (int) ((byte) blue));
    }
    // Any other colorant count falls back to the Separation rules and reads only the first
    // component as the tint.
    if (base.Name == "/DeviceCMYK" && this.Transform != null && (this.Transform.FunctionType == 0 || this.Transform.FunctionType == 2))
    {
      try
      {
        double[] input = new double[] {values[0]};
        double[] output = new double[4];
        this.Transform.Evaluate(input, 0, output, 0);
        double outputBlack = output[3];
        double outputYellow = output[2];
        double outputMagenta = output[1];
        return Color.FromArgb((int) byte.MaxValue, (int) (byte) ((output[0] * (outputBlack - 1) + 1 - outputBlack) * 255), (int) (byte) ((outputMagenta * (outputBlack - 1) + 1 - outputBlack) * 255), (int) (byte) ((outputYellow * (outputBlack - 1) + 1 - outputBlack) * 255));
      }
      catch
      {
        return C1Colors.Black;
      }
    }
    byte gray = (byte) ((1 - values[0]) * 255);
    return Color.FromArgb((int) byte.MaxValue, (int) gray, (int) gray, (int) gray);
  }
}
