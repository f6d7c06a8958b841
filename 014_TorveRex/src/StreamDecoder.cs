/*
 * Decodes the bytes of a PDF stream for one filter name at a time and holds a helper for each
 * encoding. DecodeStream dispatches on the filter. Flate and LZW output may then go through
 * PredictorDecoder, while ASCII85, run-length, CCITT fax and JBIG2 data go to the helpers below.
 * JPEG data is turned into raw pixels only for a few color-space cases. Filter names the dispatch
 * does not handle return the input unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using C1.Zip;
using JBig2Decoder.NETStandard;

internal static class StreamDecoder
{
  internal static byte[] DecodeStream(PdfObject streamObject, string filter, Dictionary<string, object> decodeParms, byte[] data, Dictionary<string, object> imageParms = null)
  {
    if (filter == "/FlateDecode")
    {
      // Flate data starts with a 2-byte zlib header that DeflateStream does not read, so decoding
      // starts at offset 2.
      using (MemoryStream compressedStream = new MemoryStream(data, 2, data.Length - 2))
      {
        using (DeflateStream zipReader = new DeflateStream(compressedStream, CompressionMode.Decompress))
        {
          using (MemoryStream outputStream = new MemoryStream())
          {
            zipReader.CopyTo(outputStream);
            data = outputStream.ToArray();
          }
        }
      }
      // Predictors are undone after decompression, since they apply to the uncompressed rows.
      if (decodeParms != null)
      {
        data = PredictorDecoder.ApplyPredictor(data, decodeParms);
      }
    }
    if (filter == "/LZWDecode")
    {
      // LzwDecoder writes into lzwOutput, whose bytes replace the data; predictor handling matches
      // the Flate case.
      using (MemoryStream lzwOutput = new MemoryStream())
      {
        (new LzwDecoder()).a(data, lzwOutput);
        data = lzwOutput.ToArray();
      }
      if (decodeParms != null)
      {
        data = PredictorDecoder.ApplyPredictor(data, decodeParms);
      }
    }
    else if (filter == "/A85" || filter == "/ASCII85Decode")
    {
      using (MemoryStream asciiStream = new MemoryStream(data))
      {
        data = StreamDecoder.DecodeAscii85(asciiStream);
      }
    }
    else if (filter == "/CCITTFaxDecode" || filter == "/CCF")
    {
      // CCITT parameters come from the stream dictionary unless imageParms is supplied.
      // DecodeCcitt reads /Width, /Height and /DecodeParms from whichever dictionary it gets.
      if (imageParms == null)
      {
        data = StreamDecoder.DecodeCcitt(streamObject.Value as Dictionary<string, object>, data);
      }
      else
      {
        data = StreamDecoder.DecodeCcitt(imageParms, data);
      }
    }
    else if (filter == "/DCTDecode")
    {
      // The color space may sit under /ColorSpace or /CS. A name is looked up in the resource
      // /ColorSpace dictionary so that a named Separation array can be recognized. If the name is
      // absent, TryGetValue sets the value to null and no array is found.
      object colorSpaceValue = streamObject.GetObject("/ColorSpace") ?? streamObject.GetObject("/CS");
      Dictionary<string, object> colorSpaces = streamObject.FindResource("/ColorSpace");
      if (colorSpaceValue is string && colorSpaces != null)
      {
        colorSpaces.TryGetValue(colorSpaceValue as string, out colorSpaceValue);
      }
      List<object> colorSpaceArray = PdfObject.AsList(colorSpaceValue);
      // JPEG bytes are replaced by raw pixels only for an RGB image with a soft mask, or for a
      // CMYK or Separation image. All other JPEG data is returned still compressed.
      if (streamObject.GetObject("/SMask") != null && streamObject.GetName("/ColorSpace") == "/DeviceRGB")
      {
        JpegDecoder decoder = new JpegDecoder(new MemoryStream(data));
        AdobeColorSpace adobeColorSpace = AdobeColorSpace.g;
        // The decoder passes a byte to the callback, which casts it into the enum. If the callback
        // never runs, the value stays g.
        DecodedImage2 image = decoder.b((byte colorSpace) => adobeColorSpace = (AdobeColorSpace) colorSpace);
        data = StreamDecoder.ToPixelBytes(adobeColorSpace, image);
      }
      if ((colorSpaceArray != null && colorSpaceArray.Count >= 4 && colorSpaceArray[0].ToString() == "/Separation" || streamObject.GetName("/ColorSpace") == "/DeviceCMYK"))
      {
        JpegDecoder cmykDecoder = new JpegDecoder(new MemoryStream(data));
        AdobeColorSpace cmykColorSpace = AdobeColorSpace.g;
        DecodedImage2 cmykImage = cmykDecoder.b((byte colorSpace) => cmykColorSpace = (AdobeColorSpace) colorSpace);
        // A DeviceCMYK JPEG whose value is still g and whose /Intent is /RelativeColorimetric is
        // forced to a, which copies the four planes without conversion.
        if (streamObject.GetName("/ColorSpace") == "/DeviceCMYK" && cmykColorSpace == AdobeColorSpace.g && streamObject.GetName("/Intent") == "/RelativeColorimetric")
        {
          cmykColorSpace = AdobeColorSpace.a;
        }
        data = StreamDecoder.ToPixelBytes(cmykColorSpace, cmykImage);
      }
    }
    else if (filter == "/JBIG2Decode")
    {
      data = StreamDecoder.DecodeJbig2(decodeParms, data);
    }
    else if (filter == "/RunLengthDecode" || filter == "/RL")
    {
      data = StreamDecoder.DecodeRunLength(data);
    }
    return data;
  }

  /// <summary>
  /// Global segments from /JBIG2Globals are loaded first, either from a stream object's decoded
  /// bytes or from a raw byte array. Any exception returns the input bytes unchanged, and the
  /// decoded width and height are discarded.
  /// </summary>
  internal static byte[] DecodeJbig2(Dictionary<string, object> decodeParms, byte[] data)
  {
    byte[] array;
    try
    {
      JBIG2StreamDecoder jBIG2Decoder = new JBIG2StreamDecoder();
      if (decodeParms != null)
      {
        object globals = null;
        decodeParms.TryGetValue("/JBIG2Globals", out globals);
        if (globals != null)
        {
          if (globals is PdfObject)
          {
            jBIG2Decoder.SetGlobalData((globals as PdfObject).GetDecodedBytes());
          }
          else if (globals is byte[])
          {
            jBIG2Decoder.SetGlobalData(globals as byte[]);
          }
        }
      }
      int width, height;
      array = jBIG2Decoder.DecodeJBIG2(data, out width, out height);
    }
    catch (Exception)
    {
      array = data;
    }
    return array;
  }

  /// <summary>
  /// Enum member b goes to ConvertYCbCrToRgb, c to ConvertYcckToCmyk, and a to a plain copy. g
  /// chooses by plane count: 1, 3 or 4. Anything else throws AppException.
  /// </summary>
  internal static byte[] ToPixelBytes(AdobeColorSpace colorSpace, DecodedImage2 image)
  {
    byte[][,] planes = image.n.e;
    switch (colorSpace)
    {
      case AdobeColorSpace.b:
      {
        return StreamDecoder.ConvertYCbCrToRgb(planes, image.n.j, image.n.k);
      }
      case AdobeColorSpace.c:
      {
        return StreamDecoder.ConvertYcckToCmyk(planes, image.n.j, image.n.k);
      }
      case AdobeColorSpace.a:
      {
        return StreamDecoder.CopyComponents(planes, image.n.j, image.n.k);
      }
      case AdobeColorSpace.g:
      {
        switch (planes.Length)
        {
          case 1:
          {
            return StreamDecoder.CopyComponents(planes, image.n.j, image.n.k);
          }
          case 3:
          {
            return StreamDecoder.ConvertYCbCrToRgb(planes, image.n.j, image.n.k);
          }
          case 4:
          {
            return StreamDecoder.ConvertYcckToCmyk(planes, image.n.j, image.n.k);
          }
          default:
          {
            throw new AppException("Color space is not supported.");
          }
        }
      }
      default:
      {
        throw new AppException("Color space is not supported.");
      }
    }
  }

  /// <summary>
  /// Interleaves the planes pixel by pixel in row order. Planes are indexed [x, y], so a 2 × 1 gray
  /// image yields planes[0][0,0] and then planes[0][1,0].
  /// </summary>
  private static byte[] CopyComponents(byte[][,] planes, int width, int height)
  {
    byte[] result = new byte[(planes.Length * height * width)];
    int position = 0;
    for (int y = 0; y < height; y++)
    {
      for (int x = 0; x < width; x++)
      {
        for (int component = 0; component < planes.Length; component++)
        {
          result[position++] = planes[component][x, y];
        }
      }
    }
    return result;
  }

  private static byte[] ConvertYcckToCmyk(byte[][,] planes, int width, int height)
  {
    byte[] result = new byte[width * height * 4];
    int position = 0;
    for (int y = 0; y < height; y++)
    {
      for (int x = 0; x < width; x++)
      {
        byte first = planes[0][x, y];
        byte second = planes[1][x, y];
        byte third = planes[2][x, y];
        byte black = planes[3][x, y];
        // The first three samples go through ColorConverter.a and are then inverted to 255 − v.
        // The fourth plane is written unchanged, giving four bytes per pixel.
        ColorConverter.a(ref first, ref second, ref third);
        byte cyan = (byte) ((int) byte.MaxValue - first);
        byte magenta = (byte) ((int) byte.MaxValue - second);
        byte yellow = (byte) ((int) byte.MaxValue - third);
        result[position++] = cyan;
        result[position++] = magenta;
        result[position++] = yellow;
        result[position++] = black;
      }
    }
    return result;
  }

  /// <summary>
  /// Writes three bytes per pixel, produced by ColorConverter.a from the three plane samples in
  /// place.
  /// </summary>
  private static byte[] ConvertYCbCrToRgb(byte[][,] planes, int width, int height)
  {
    byte[] result = new byte[width * height * 3];
    int position = 0;
    for (int y = 0; y < height; y++)
    {
      for (int x = 0; x < width; x++)
      {
        byte first = planes[0][x, y];
        byte second = planes[1][x, y];
        byte third = planes[2][x, y];
        ColorConverter.a(ref first, ref second, ref third);
        result[position++] = first;
        result[position++] = second;
        result[position++] = third;
      }
    }
    return result;
  }

  /// <summary>
  /// Reads five-digit groups of '!' to 'u' into 32-bit words, stopping at '~' (126) or end of
  /// input. Whitespace and NUL are skipped, and 'z' (122) between groups writes four zero bytes.
  /// Any other character throws ArgumentException.
  /// </summary>
  public static byte[] DecodeAscii85(Stream input)
  {
    byte[] array;
    using (MemoryStream memoryStream = new MemoryStream())
    {
      int count = 0;
      int[] digits = new int[5];
      while (true)
      {
        int current = input.ReadByte();
        if (current != -1 && current != 126)
        {
          if (current == 0 || char.IsWhiteSpace((char) current))
          {
            continue;
          }
          if (current == 122 && count == 0)
          {
            memoryStream.WriteByte(0);
            memoryStream.WriteByte(0);
            memoryStream.WriteByte(0);
            memoryStream.WriteByte(0);
          }
          else
          {
            if (current < 33 || current > 117)
            {
              throw new ArgumentException("Illegal character in ASCII85decode");
            }
            else
            {
              digits[count++] = current - 33;
              if (count != 5)
              {
                continue;
              }
              count = 0;
              // A large group can exceed int.MaxValue. In the default unchecked context the
              // wraparound keeps the low 32 bits, which are all the four shifts write.
              int value = 0;
              for (int i = 0; i < 5; i++)
              {
                value = value * 85 + digits[i];
              }
              memoryStream.WriteByte((byte) (value >> 24));
              memoryStream.WriteByte((byte) (value >> 16));
              memoryStream.WriteByte((byte) (value >> 8));
              memoryStream.WriteByte((byte) value);
              continue;
            }
          }
        }
        else
        {
          break;
        }
      }
      // A final partial group of n digits yields n − 1 bytes. Each missing digit counts as 85: for
      // 2 digits, 614125 + 7225 + 85 is 85 × 85², 85 × 85 and 85 × 1. Only the high bytes are
      // kept, and a single leftover digit writes nothing.
      int tail = 0;
      if (count == 2)
      {
        tail = digits[0] * 85 * 85 * 85 * 85 + digits[1] * 85 * 85 * 85 + 614125 + 7225 + 85;
        memoryStream.WriteByte((byte) (tail >> 24));
      }
      else if (count == 3)
      {
        tail = digits[0] * 85 * 85 * 85 * 85 + digits[1] * 85 * 85 * 85 + digits[2] * 85 * 85 + 7225 + 85;
        memoryStream.WriteByte((byte) (tail >> 24));
        memoryStream.WriteByte((byte) (tail >> 16));
      }
      else if (count == 4)
      {
        tail = digits[0] * 85 * 85 * 85 * 85 + digits[1] * 85 * 85 * 85 + digits[2] * 85 * 85 + digits[3] * 85 + 85;
        memoryStream.WriteByte((byte) (tail >> 24));
        memoryStream.WriteByte((byte) (tail >> 16));
        memoryStream.WriteByte((byte) (tail >> 8));
      }
      array = memoryStream.ToArray();
    }
    return array;
  }

  /// <summary>
  /// Pairs hex digits into bytes, high nibble first, skipping whitespace and stopping at '&gt;'
  /// (62). An odd final digit is padded with a zero nibble, so "A&gt;" gives 0xA0. Non-hex
  /// characters throw.
  /// </summary>
  public static byte[] DecodeAsciiHex(byte[] data)
  {
    MemoryStream memoryStream = new MemoryStream();
    bool highNibble = true;
    int high = 0;
    for (int i = 0; i < data.Length; i++)
    {
      int current = data[i] & 255;
      if (current == 62)
      {
        break;
      }
      if (!StreamDecoder.IsHexWhitespace(current))
      {
        int digit = StreamDecoder.HexDigitValue(current);
        if (digit == -1)
        {
          throw new Exception("Illegal character in ASCIIHexDecode.");
        }
        if (!highNibble)
        {
          memoryStream.WriteByte((byte) ((high << 4) + digit));
        }
        else
        {
          high = digit;
        }
        highNibble = !highNibble;
      }
    }
    if (!highNibble)
    {
      memoryStream.WriteByte((byte) (high << 4));
    }
    return memoryStream.ToArray();
  }

  /// <summary>
  /// True for NUL, tab, line feed, form feed, carriage return and space.
  /// </summary>
  public static bool IsHexWhitespace(int value)
  {
    if (value == 0 || value == 9 || value == 10 || value == 12 || value == 13)
    {
      return true;
    }
    else
    {
      return value == 32;
    }
  }

  /// <summary>
  /// Returns the value of a hex digit in either case, or −1; for example, 'c' (99) gives 12.
  /// </summary>
  public static int HexDigitValue(int value)
  {
    if (value >= 48 && value <= 57)
    {
      return value - 48;
    }
    else if (value >= 65 && value <= 70)
    {
      return value - 65 + 10;
    }
    else if (value < 97 || value > 102)
    {
      return -1;
    }
    else
    {
      return value - 97 + 10;
    }
  }

  /// <summary>
  /// Each length byte L controls what follows. L from 0 to 127 copies the next L + 1 bytes, and L
  /// from 129 to 255 repeats the next byte 257 − L times, so 254 gives 3 copies. L = 128 ends the
  /// data, and truncated input stops without error.
  /// </summary>
  public static byte[] DecodeRunLength(byte[] data)
  {
    MemoryStream memoryStream = new MemoryStream();
    int length = -1;
    for (int i = 0; i < data.Length; i++)
    {
      byte current = data[i];
      length = current;
      if (length == 128)
      {
        break;
      }
      if (length <= 127)
      {
        int literalCount = length + 1;
        for (int j = 0; j < literalCount; j++)
        {
          if ((i = i + 1) >= data.Length)
          {
            break;
          }
          memoryStream.WriteByte(data[i]);
        }
      }
      else if ((i = i + 1) < data.Length)
      {
        byte repeated = data[i];
        for (int k = 0; k < 257 - (length & 255); k++)
        {
          memoryStream.WriteByte(repeated);
        }
      }
    }
    return memoryStream.ToArray();
  }

  /// <summary>
  /// Width and height come from the full or abbreviated keys, defaulting to 1728 and 0. /Columns
  /// and /Rows in the decode parameters override them, and /K chooses the decoding call.
  /// </summary>
  public static byte[] DecodeCcitt(Dictionary<string, object> parameters, byte[] data)
  {
    int width = 1728;
    int height = 0;
    int k = 0;
    bool blackIs1 = false;
    bool encodedByteAlign = false;
    object value = null;
    if (parameters.TryGetValue("/Width", out value))
    {
      if (value is PdfObject)
      {
        value = (value as PdfObject).Value.ToString();
      }
      width = int.Parse(value.ToString());
    }
    else if (parameters.TryGetValue("/W", out value))
    {
      if (value is PdfObject)
      {
        value = (value as PdfObject).Value.ToString();
      }
      width = int.Parse(value.ToString());
    }
    value = null;
    if (parameters.TryGetValue("/Height", out value))
    {
      if (value is PdfObject)
      {
        value = (value as PdfObject).Value.ToString();
      }
      height = int.Parse(value.ToString());
    }
    else if (parameters.TryGetValue("/H", out value))
    {
      if (value is PdfObject)
      {
        value = (value as PdfObject).Value.ToString();
      }
      height = int.Parse(value.ToString());
    }
    value = null;
    int columns = -1;
    int rows = -1;
    Dictionary<string, object> decodeParms = null;
    if (parameters.TryGetValue("/DecodeParms", out value))
    {
      decodeParms = PdfObject.Unwrap(value) as Dictionary<string, object>;
    }
    else if (parameters.TryGetValue("/DP", out value))
    {
      decodeParms = PdfObject.Unwrap(value) as Dictionary<string, object>;
    }
    // When /DecodeParms is an array that does not unwrap to a dictionary, its first element is
    // used.
    if (decodeParms == null && value is List<object>)
    {
      decodeParms = (value as List<object>)[0] as Dictionary<string, object>;
    }
    if (decodeParms != null)
    {
      if (decodeParms.TryGetValue("/K", out value))
      {
        int.TryParse(value.ToString(), out k);
      }
      if (decodeParms.TryGetValue("/BlackIs1", out value))
      {
        // bool.TryParse accepts only "true" or "false" in any case, so other text leaves the flag
        // false.
        bool.TryParse(value.ToString(), out blackIs1);
      }
      if (decodeParms.TryGetValue("/EncodedByteAlign", out value))
      {
        bool.TryParse(value.ToString(), out encodedByteAlign);
      }
      if (decodeParms.TryGetValue("/Columns", out value))
      {
        if (value is PdfObject)
        {
          int.TryParse((value as PdfObject).Value.ToString(), out columns);
        }
        else
        {
          int.TryParse(value.ToString(), out columns);
        }
      }
      if (decodeParms.TryGetValue("/Rows", out value))
      {
        if (value is PdfObject)
        {
          int.TryParse((value as PdfObject).Value.ToString(), out rows);
        }
        else
        {
          int.TryParse(value.ToString(), out rows);
        }
      }
    }
    if (columns == -1)
    {
      columns = width;
    }
    if (rows == -1)
    {
      rows = height;
    }
    if (columns < 0 || rows < 0)
    {
      throw new ArgumentException("Illegal image size in CCITTFaxDecode");
    }
    // The output holds one bit per pixel, with each row padded to whole bytes; 1728 columns need
    // 216 bytes per row. Sizes above int.MaxValue are refused.
    long requiredSize = (long) rows * ((columns + 7L) >> 3);
    if (requiredSize > int.MaxValue)
    {
      throw new ArgumentException("Illegal image size in CCITTFaxDecode");
    }
    int size = (int) requiredSize;
    byte[] result = new byte[size];
    CcittDecoder decoder = new CcittDecoder(1, columns, rows);
    decoder.p(encodedByteAlign);
    try
    {
      // K = 0, K > 0 and K < 0 select decoder methods e, f and g respectively.
      if (k == 0)
      {
        decoder.e(result, data, 0, rows);
      }
      else if (k > 0)
      {
        decoder.f(result, data, 0, rows);
      }
      else if (k < 0)
      {
        decoder.g(result, data, 0, rows);
      }
    }
    catch (Exception)
    {
      // After any failure the buffer is replaced by a zeroed one and decoding is retried once with
      // g. If that also fails, the buffer keeps whatever g wrote and no exception is passed on.
      result = new byte[size];
      try
      {
        decoder.g(result, data, 0, rows);
      }
      catch (Exception)
      {
      }
    }
    // Unless /BlackIs1 parsed as true, every bit of the output is inverted before returning.
    if (!blackIs1)
    {
      for (int i = 0; i < result.Length; i++)
      {
        result[i] = (byte) ~result[i];
      }
    }
    return result;
  }
}
