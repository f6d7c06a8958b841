/*
 * Reverses the TIFF and PNG predictors that Flate and LZW stream data may carry, driven by the
 * /Predictor, /Colors, /BitsPerComponent and /Columns entries of the decode parameters.
 * ApplyPredictor picks the scheme. The TIFF path edits the buffer in place. The PNG path reads
 * tagged rows, undoes each row's filter against the previously decoded row, and returns a new
 * buffer without the tag bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal static class PredictorDecoder
{
  internal static byte[] ApplyPredictor(byte[] data, Dictionary<string, object> parameters)
  {
    object value;
    int predictor = 1;
    if (parameters.TryGetValue("/Predictor", out value))
    {
      // Missing entries take defaults of 1 color, 8 bits and 1 column. A present value that is not
      // an integer makes int.Parse throw.
      predictor = int.Parse(value.ToString());
    }
    int colors = 1;
    if (parameters.TryGetValue("/Colors", out value))
    {
      colors = int.Parse(value.ToString());
    }
    int bitsPerComponent = 8;
    if (parameters.TryGetValue("/BitsPerComponent", out value))
    {
      bitsPerComponent = int.Parse(value.ToString());
    }
    int columns = 1;
    if (parameters.TryGetValue("/Columns", out value))
    {
      columns = int.Parse(value.ToString());
    }
    // Predictor 1 and unknown values return the data unchanged. Values 10 to 15 are all handled
    // alike because each PNG row carries its own filter byte.
    switch (predictor)
    {
      case 1:
      {
        return data;
      }
      case 2:
      {
        return PredictorDecoder.ApplyTiffPredictor(data, colors, columns);
      }
      case 10:
      case 11:
      case 12:
      case 13:
      case 14:
      case 15:
      {
        return PredictorDecoder.ApplyPngPredictor(data, columns, colors, bitsPerComponent);
      }
      default:
      {
        return data;
      }
    }
  }

  private static byte[] ApplyTiffPredictor(byte[] data, int colors, int columns)
  {
    // Works on whole bytes in place: from each row's second pixel on, every byte adds the byte one
    // pixel earlier. With 3 colors and 4 columns a row is 12 bytes, and row 1 starts at 3 × (1 × 4
    // + 1) = 15. Bytes after the last full row stay as they are.
    int rowCount = data.Length / (columns * colors);
    for (int row = 0; row < rowCount; row++)
    {
      int position = colors * ((row * columns) + 1);
      for (int j = colors; j < columns * colors; j++)
      {
        data[position] = (byte) ((int) data[position] + data[position - colors]);
        position++;
      }
    }
    return data;
  }

  private static byte[] ApplyPngPredictor(byte[] data, int columns, int colors, int bitsPerComponent)
  {
    List<byte[]> rows = new List<byte[]>();
    // Row length excludes the tag byte. For 5 columns × 3 colors × 8 bits it is 15, so each
    // encoded row takes 16 bytes, and a shorter piece at the end is dropped.
    int rowLength = (int) Math.Ceiling(columns * colors * bitsPerComponent / 8d);
    byte[] previousRow = null;
    MemoryStream memoryStream = new MemoryStream(data);
    while (memoryStream.Length - memoryStream.Position >= (long) rowLength + 1)
    {
      int filterType = memoryStream.ReadByte() & 255;
      byte[] row = new byte[rowLength];
      for (int i = 0; i < row.Length; i++)
      {
        row[i] = (byte) memoryStream.ReadByte();
      }
      // Filter 0 and unknown tags leave the row as read. The row still becomes previousRow,
      // because Up, Average and Paeth need the decoded bytes above.
      switch (filterType)
      {
        case 1:
        {
          PredictorDecoder.ApplySubFilter(row, bitsPerComponent, colors);
          break;
        }
        case 2:
        {
          PredictorDecoder.ApplyUpFilter(row, previousRow);
          break;
        }
        case 3:
        {
          PredictorDecoder.ApplyAverageFilter(row, previousRow, bitsPerComponent, colors);
          break;
        }
        case 4:
        {
          PredictorDecoder.ApplyPaethFilter(row, previousRow, bitsPerComponent, colors, rowLength);
          break;
        }
      }
      rows.Add(row);
      previousRow = row;
    }
    List<byte> result = new List<byte>();
    foreach (byte[] decodedRow in rows)
    {
      result.AddRange(decodedRow);
    }
    return result.ToArray();
  }

  internal static void ApplySubFilter(byte[] row, int bitsPerComponent, int colors)
  {
    // Runs left to right so that the left neighbour is already decoded. Bytes of the first pixel
    // have no left neighbour and stay as read. Sub-byte samples round up to one byte per pixel.
    int bytesPerPixel = (int) Math.Ceiling(bitsPerComponent * colors / 8d);
    for (int i = 0; i < row.Length; i++)
    {
      int left = i - bytesPerPixel;
      if (left >= 0)
      {
        row[i] = (byte) ((int) row[i] + row[left]);
      }
    }
  }

  internal static void ApplyUpFilter(byte[] row, byte[] previousRow)
  {
    // On the first row the row above counts as all zeros, so nothing changes.
    if (previousRow == null)
    {
      return;
    }
    else
    {
      for (int i = 0; i < row.Length; i++)
      {
        row[i] = (byte) ((int) row[i] + previousRow[i]);
      }
      return;
    }
  }

  internal static void ApplyAverageFilter(byte[] row, byte[] previousRow, int bitsPerComponent, int colors)
  {
    int bytesPerPixel = (int) Math.Ceiling(bitsPerComponent * colors / 8d);
    for (int i = 0; i < row.Length; i++)
    {
      int left = 0;
      int up = 0;
      int leftIndex = i - bytesPerPixel;
      if (leftIndex >= 0)
      {
        left = row[leftIndex] & 255;
      }
      if (previousRow != null)
      {
        up = previousRow[i] & 255;
      }
      // Adds floor((left + up) / 2), treating missing neighbours as 0; the byte cast keeps the sum
      // modulo 256.
      row[i] = (byte) ((int) row[i] + (byte) Math.Floor((double) (left + up) / 2));
    }
  }

  internal static void ApplyPaethFilter(byte[] row, byte[] previousRow, int bitsPerComponent, int colors, int rowLength)
  {
    int up;
    int upperLeft;
    int predicted;
    int bytesPerPixel = (int) Math.Ceiling(colors * bitsPerComponent / 8d);
    // In the first pixel, left and upper-left are 0, so Paeth reduces to the byte above, which is
    // added directly here.
    if (previousRow != null)
    {
      for (int i = 0; i < bytesPerPixel; i++)
      {
        row[i] = (byte) ((int) row[i] + previousRow[i]);
      }
    }
    for (int j = bytesPerPixel; j < rowLength; j++)
    {
      int left = row[j - bytesPerPixel] & 255;
      if (previousRow == null)
      {
        up = 0;
        upperLeft = 0;
      }
      else
      {
        up = previousRow[j] & 255;
        upperLeft = previousRow[j - bytesPerPixel] & 255;
      }
      int estimate = ((left + up) - upperLeft);
      int leftDistance = Math.Abs(estimate - left);
      int upDistance = Math.Abs(estimate - up);
      int upperLeftDistance = Math.Abs(estimate - upperLeft);
      // Ties prefer left, then up. With left 10, up 20 and upper-left 15, the estimate is 15 and
      // the distances are 5, 5 and 0, so 15 is added.
      if (leftDistance <= upDistance && leftDistance <= upperLeftDistance)
      {
        predicted = left;
      }
      else if (upDistance <= upperLeftDistance)
      {
        predicted = up;
      }
      else
      {
        predicted = upperLeft;
      }
      row[j] = (byte) ((int) row[j] + (byte) predicted);
    }
  }

  /// <summary>
  /// Applies the same selection as ApplyPaethFilter but returns the choice instead of adding it.
  /// </summary>
  internal static int PaethPredictor(int left, int up, int upperLeft)
  {
    int estimate = ((left + up) - upperLeft);
    int leftDistance = Math.Abs(estimate - left);
    int upDistance = Math.Abs(estimate - up);
    int upperLeftDistance = Math.Abs(estimate - upperLeft);
    if (leftDistance <= upDistance && leftDistance <= upperLeftDistance)
    {
      return left;
    }
    else if (upDistance <= upperLeftDistance)
    {
      return up;
    }
    else
    {
      return upperLeft;
    }
  }
}
