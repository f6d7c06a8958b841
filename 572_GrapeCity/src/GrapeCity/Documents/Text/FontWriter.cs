using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;

#if DRAWINGCORE
using Err = GrapeCity.Documents.Drawing.Err;
#endif

namespace GrapeCity.Documents.Text
{
  /// <summary>
  /// Font subsetter.
  /// </summary>
  internal partial class FontWriter
  {
    const int s_initialSlotCapacity = 128;
    byte[][] _slots;
    /// <summary>
    /// maximum length of <see cref="_slots"/> array.
    /// </summary>
    int _slotsCapacity;
    /// <summary>
    /// allocated length of <see cref="_slots"/> array. the same or less than <see cref="_slotsCapacity"/>.
    /// </summary>
    int _slotsLength;
    int _streamLength;
    int _nextPosition;

    public FontWriter()
      : this(s_initialSlotCapacity)
    {
    }

    internal FontWriter(int initialSlotCapacity)
    {
      _slots = new byte[initialSlotCapacity][];
      _slotsCapacity = initialSlotCapacity;
    }

    #region Public Methods
    public int WholeFontToStream(Stream stream, Font font)
    {
      if (font.FontData != null)
      {
        int streamLength = font.FontData.Length;
        stream.Write(font.FontData, 0, streamLength);
        return streamLength;
      }
      
      using (FileStream fileStream = new FileStream(
        font.FontPath, FileMode.Open,
        FileAccess.Read, FileShare.Read,
        4096, FileOptions.RandomAccess))
      {
        using (var mmf = MemoryMappedFile.CreateFromFile(
          fileStream, null, 0L, MemoryMappedFileAccess.Read,
          HandleInheritability.None, true))
        {
          using (var accessor = mmf.CreateViewStream(0, fileStream.Length, MemoryMappedFileAccess.Read))
          {
            accessor.CopyTo(stream);
            return (int)accessor.Length;
          }
        }
      }
    }

    public int GlyphsToStream(Stream stream, Font font, HashSet<ushort> glyphIDs, FontSubsetFlags subsetFlags = FontSubsetFlags.PdfRenderer)
    {
      if (!font.CanSubset || subsetFlags == FontSubsetFlags.None)
        return WholeFontToStream(stream, font);

      _streamLength = this._nextPosition = 0;

      FontTables tables = new FontTables(font);
      tables.SerializeGlyphs(this, glyphIDs, subsetFlags);

      int fileLength = _streamLength;
      int slotCount = fileLength >> 14;
      fileLength &= 16383;

      for (int i = 0; i < slotCount; ++i)
      {
        stream.Write(this._slots[i], 0, 16384);
      }

      if (fileLength != 0)
      {
        stream.Write(this._slots[slotCount], 0, fileLength);
      }

      return _streamLength;
    }

    public int CharsToStream(Stream stream, Font font, Utf32CodeSet utf32CodeSet, FontSubsetFlags subsetFlags = FontSubsetFlags.PdfTextField)
    {
      return CharsToStream(stream, font, utf32CodeSet.ToHashSet(), subsetFlags);
    }

    public int CharsToStream(Stream stream, Font font, HashSet<int> utf32Chars, FontSubsetFlags subsetFlags = FontSubsetFlags.PdfTextField)
    {
      if (!font.CanSubset || subsetFlags == FontSubsetFlags.None)
        return WholeFontToStream(stream, font);

      _streamLength = this._nextPosition = 0;

      FontTables tables = new FontTables(font);
      tables.SerializeChars(this, utf32Chars, subsetFlags);

      int fileLength = _streamLength;
      int slotCount = fileLength >> 14;
      fileLength &= 16383;

      for (int i = 0; i < slotCount; ++i)
      {
        stream.Write(this._slots[i], 0, 16384);
      }

      if (fileLength != 0)
      {
        stream.Write(this._slots[slotCount], 0, fileLength);
      }

      return _streamLength;
    }

    public int GlyphsAndCharsToStream(Stream stream, Font font, HashSet<ushort> glyphIDs, Utf32CodeSet utf32CodeSet, FontSubsetFlags subsetFlags = FontSubsetFlags.PdfTextField)
    {
      return GlyphsAndCharsToStream(stream, font, glyphIDs, utf32CodeSet.ToHashSet(), subsetFlags);
    }

    public int GlyphsAndCharsToStream(Stream stream, Font font, HashSet<ushort> glyphIDs, HashSet<int> utf32Chars, FontSubsetFlags subsetFlags = FontSubsetFlags.PdfTextField)
    {
      if (!font.CanSubset || subsetFlags == FontSubsetFlags.None)
        return WholeFontToStream(stream, font);

      if (utf32Chars == null)
        return GlyphsToStream(stream, font, glyphIDs, subsetFlags);

      if (glyphIDs == null)
        return CharsToStream(stream, font, utf32Chars, subsetFlags);

      _streamLength = this._nextPosition = 0;

      FontTables tables = new FontTables(font);
      tables.SerializeGlyphsAndChars(this, glyphIDs, utf32Chars, subsetFlags);

      int fileLength = _streamLength;
      int slotCount = fileLength >> 14;
      fileLength &= 16383;

      for (int i = 0; i < slotCount; ++i)
      {
        stream.Write(this._slots[i], 0, 16384);
      }

      if (fileLength != 0)
      {
        stream.Write(this._slots[slotCount], 0, fileLength);
      }

      return _streamLength;
    }

    public byte[] WholeFontToArray(Font font)
    {
      if (font.FontData != null)
        return font.FontData;

      using (FileStream fileStream = new FileStream(
        font.FontPath, FileMode.Open,
        FileAccess.Read, FileShare.Read,
        4096, FileOptions.RandomAccess))
      {
        using (var mmf = MemoryMappedFile.CreateFromFile(
          fileStream, null, 0L, MemoryMappedFileAccess.Read,
          HandleInheritability.None, true))
        {
          using (var accessor = mmf.CreateViewStream(0, 0, MemoryMappedFileAccess.Read))
          {
            int streamLength = (int)accessor.Length;
            return GrapeCity.Documents.Common.Util.ReadBytes(accessor, streamLength);
          }
        }
      }
    }

    public unsafe byte[] GlyphsToArray(Font font, HashSet<ushort> glyphIDs, FontSubsetFlags subsetFlags = FontSubsetFlags.PdfRenderer)
    {
      if (!font.CanSubset || subsetFlags == FontSubsetFlags.None)
        return WholeFontToArray(font);

      _streamLength = this._nextPosition = 0;

      FontTables tables = new FontTables(font);
      tables.SerializeGlyphs(this, glyphIDs, subsetFlags);

      int fileLength = _streamLength;
      var result = new byte[fileLength];

      fixed (byte* dataPtr = result)
      {
        var resultPtr = dataPtr;
        int slotCount = fileLength >> 14;
        fileLength &= 16383;

        for (int i = 0; i < slotCount; ++i)
        {
          System.Runtime.InteropServices.Marshal.Copy(
            this._slots[i], 0, new IntPtr(resultPtr), 16384);
          resultPtr += 16384;
        }

        if (fileLength != 0)
        {
          System.Runtime.InteropServices.Marshal.Copy(
            this._slots[slotCount], 0, new IntPtr(resultPtr), fileLength);
        }
      }

      return result;
    }

    public byte[] CharsToArray(Font font, Utf32CodeSet utf32CodeSet, FontSubsetFlags subsetFlags = FontSubsetFlags.PdfTextField)
    {
      return CharsToArray(font, utf32CodeSet.ToHashSet(), subsetFlags);
    }

    public unsafe byte[] CharsToArray(Font font, HashSet<int> utf32Chars, FontSubsetFlags subsetFlags = FontSubsetFlags.PdfTextField)
    {
      if (!font.CanSubset || subsetFlags == FontSubsetFlags.None)
        return WholeFontToArray(font);

      _streamLength = this._nextPosition = 0;

      FontTables tables = new FontTables(font);
      tables.SerializeChars(this, utf32Chars, subsetFlags);

      int fileLength = _streamLength;
      var result = new byte[fileLength];

      fixed (byte* dataPtr = result)
      {
        var resultPtr = dataPtr;
        int slotCount = fileLength >> 14;
        fileLength &= 16383;

        for (int i = 0; i < slotCount; ++i)
        {
          System.Runtime.InteropServices.Marshal.Copy(
            this._slots[i], 0, new IntPtr(resultPtr), 16384);
          resultPtr += 16384;
        }

        if (fileLength != 0)
        {
          System.Runtime.InteropServices.Marshal.Copy(
            this._slots[slotCount], 0, new IntPtr(resultPtr), fileLength);
        }
      }

      return result;
    }

    public byte[] GlyphsAndCharsToArray(Font font, HashSet<ushort> glyphIDs, Utf32CodeSet utf32CodeSet, FontSubsetFlags subsetFlags = FontSubsetFlags.PdfTextField)
    {
      return GlyphsAndCharsToArray(font, glyphIDs, utf32CodeSet.ToHashSet(), subsetFlags);
    }

    public unsafe byte[] GlyphsAndCharsToArray(Font font, HashSet<ushort> glyphIDs, HashSet<int> utf32Chars, FontSubsetFlags subsetFlags = FontSubsetFlags.PdfTextField)
    {
      if (!font.CanSubset || subsetFlags == FontSubsetFlags.None)
        return WholeFontToArray(font);

      if (utf32Chars == null)
        return GlyphsToArray(font, glyphIDs, subsetFlags);

      if (glyphIDs == null)
        return CharsToArray(font, utf32Chars, subsetFlags);

      _streamLength = this._nextPosition = 0;

      FontTables tables = new FontTables(font);
      tables.SerializeGlyphsAndChars(this, glyphIDs, utf32Chars, subsetFlags);

      int fileLength = _streamLength;
      var result = new byte[fileLength];

      fixed (byte* dataPtr = result)
      {
        var resultPtr = dataPtr;
        int slotCount = fileLength >> 14;
        fileLength &= 16383;

        for (int i = 0; i < slotCount; ++i)
        {
          System.Runtime.InteropServices.Marshal.Copy(
            this._slots[i], 0, new IntPtr(resultPtr), 16384);
          resultPtr += 16384;
        }

        if (fileLength != 0)
        {
          System.Runtime.InteropServices.Marshal.Copy(
            this._slots[slotCount], 0, new IntPtr(resultPtr), fileLength);
        }
      }

      return result;
    }

    public int CffGlyphsToStream(Stream stream, Font font, HashSet<ushort> glyphIDs)
    {
      if (!font.CanSubset)
        return WholeCffToStream(stream, font);

      if (!font.HasCFF)
        Err.NoCffTableInFont();

      _streamLength = this._nextPosition = 0;

      FontTables tables = new FontTables(font);
      tables.SerializeCffGlyphs(this, glyphIDs);

      int fileLength = _streamLength;
      int slotCount = fileLength >> 14;
      fileLength &= 16383;

      for (int i = 0; i < slotCount; ++i)
      {
        stream.Write(this._slots[i], 0, 16384);
      }

      if (fileLength != 0)
      {
        stream.Write(this._slots[slotCount], 0, fileLength);
      }

      return _streamLength;
    }

    public int CffCharsToStream(Stream stream, Font font, Utf32CodeSet utf32CodeSet)
    {
      return CffCharsToStream(stream, font, utf32CodeSet.ToHashSet());
    }

    public int CffCharsToStream(Stream stream, Font font, HashSet<int> utf32Chars)
    {
      if (!font.CanSubset)
        return WholeCffToStream(stream, font);

      if (!font.HasCFF)
        Err.NoCffTableInFont();

      _streamLength = this._nextPosition = 0;

      FontTables tables = new FontTables(font);
      tables.SerializeCffChars(this, utf32Chars);

      int fileLength = _streamLength;
      int slotCount = fileLength >> 14;
      fileLength &= 16383;

      for (int i = 0; i < slotCount; ++i)
      {
        stream.Write(this._slots[i], 0, 16384);
      }

      if (fileLength != 0)
      {
        stream.Write(this._slots[slotCount], 0, fileLength);
      }

      return _streamLength;
    }

    public int CffGlyphsAndCharsToStream(Stream stream, Font font, HashSet<ushort> glyphIDs, Utf32CodeSet utf32CodeSet)
    {
      return CffGlyphsAndCharsToStream(stream, font, glyphIDs, utf32CodeSet.ToHashSet());
    }

    public int CffGlyphsAndCharsToStream(Stream stream, Font font, HashSet<ushort> glyphIDs, HashSet<int> utf32Chars)
    {
      if (!font.CanSubset)
        return WholeCffToStream(stream, font);

      if (utf32Chars == null)
        return CffGlyphsToStream(stream, font, glyphIDs);

      if (glyphIDs == null)
        return CffCharsToStream(stream, font, utf32Chars);

      if (!font.HasCFF)
        Err.NoCffTableInFont();

      _streamLength = this._nextPosition = 0;

      FontTables tables = new FontTables(font);
      tables.SerializeCffGlyphsAndChars(this, glyphIDs, utf32Chars);

      int fileLength = _streamLength;
      int slotCount = fileLength >> 14;
      fileLength &= 16383;

      for (int i = 0; i < slotCount; ++i)
      {
        stream.Write(this._slots[i], 0, 16384);
      }

      if (fileLength != 0)
      {
        stream.Write(this._slots[slotCount], 0, fileLength);
      }

      return _streamLength;
    }

    public unsafe byte[] CffGlyphsToArray(Font font, HashSet<ushort> glyphIDs)
    {
      if (!font.CanSubset)
        return WholeCffToArray(font);

      if (!font.HasCFF)
        Err.NoCffTableInFont();

      _streamLength = this._nextPosition = 0;

      FontTables tables = new FontTables(font);
      tables.SerializeCffGlyphs(this, glyphIDs);

      int fileLength = _streamLength;
      var result = new byte[fileLength];

      fixed (byte* dataPtr = result)
      {
        var resultPtr = dataPtr;
        int slotCount = fileLength >> 14;
        fileLength &= 16383;

        for (int i = 0; i < slotCount; ++i)
        {
          System.Runtime.InteropServices.Marshal.Copy(
            this._slots[i], 0, new IntPtr(resultPtr), 16384);
          resultPtr += 16384;
        }

        if (fileLength != 0)
        {
          System.Runtime.InteropServices.Marshal.Copy(
            this._slots[slotCount], 0, new IntPtr(resultPtr), fileLength);
        }
      }

      return result;
    }

    public byte[] CffCharsToArray(Font font, Utf32CodeSet utf32CodeSet)
    {
      return CffCharsToArray(font, utf32CodeSet.ToHashSet());
    }

    public unsafe byte[] CffCharsToArray(Font font, HashSet<int> utf32Chars)
    {
      if (!font.CanSubset)
        return WholeCffToArray(font);

      _streamLength = this._nextPosition = 0;

      FontTables tables = new FontTables(font);
      tables.SerializeCffChars(this, utf32Chars);

      int fileLength = _streamLength;
      var result = new byte[fileLength];

      fixed (byte* dataPtr = result)
      {
        var resultPtr = dataPtr;
        int slotCount = fileLength >> 14;
        fileLength &= 16383;

        for (int i = 0; i < slotCount; ++i)
        {
          System.Runtime.InteropServices.Marshal.Copy(
            this._slots[i], 0, new IntPtr(resultPtr), 16384);
          resultPtr += 16384;
        }

        if (fileLength != 0)
        {
          System.Runtime.InteropServices.Marshal.Copy(
            this._slots[slotCount], 0, new IntPtr(resultPtr), fileLength);
        }
      }

      return result;
    }

    public byte[] CffGlyphsAndCharsToArray(Font font, HashSet<ushort> glyphIDs, Utf32CodeSet utf32CodeSet)
    {
      return CffGlyphsAndCharsToArray(font, glyphIDs, utf32CodeSet.ToHashSet());
    }

    public unsafe byte[] CffGlyphsAndCharsToArray(Font font, HashSet<ushort> glyphIDs, HashSet<int> utf32Chars)
    {
      if (!font.CanSubset)
        return WholeCffToArray(font);

      if (utf32Chars == null)
        return CffGlyphsToArray(font, glyphIDs);

      if (glyphIDs == null)
        return CffCharsToArray(font, utf32Chars);

      _streamLength = this._nextPosition = 0;

      FontTables tables = new FontTables(font);
      tables.SerializeCffGlyphsAndChars(this, glyphIDs, utf32Chars);

      int fileLength = _streamLength;
      var result = new byte[fileLength];

      fixed (byte* dataPtr = result)
      {
        var resultPtr = dataPtr;
        int slotCount = fileLength >> 14;
        fileLength &= 16383;

        for (int i = 0; i < slotCount; ++i)
        {
          System.Runtime.InteropServices.Marshal.Copy(
            this._slots[i], 0, new IntPtr(resultPtr), 16384);
          resultPtr += 16384;
        }

        if (fileLength != 0)
        {
          System.Runtime.InteropServices.Marshal.Copy(
            this._slots[slotCount], 0, new IntPtr(resultPtr), fileLength);
        }
      }

      return result;
    }
    #endregion

    #region internal

    internal unsafe byte[] GetSlice(int startPosition, int byteCount)
    {
      var result = new byte[byteCount];
      int slot = startPosition >> 14;
      startPosition &= 16383;

      fixed (byte* dataPtr = result)
      {
        var resultPtr = dataPtr;
        int firstCount = 16384 - startPosition;
        if (firstCount >= byteCount)
        {
          System.Runtime.InteropServices.Marshal.Copy(
            this._slots[slot], startPosition, new IntPtr(resultPtr), byteCount);
        }
        else
        {
          System.Runtime.InteropServices.Marshal.Copy(
            this._slots[slot], startPosition, new IntPtr(resultPtr), firstCount);
          resultPtr += firstCount;
          byteCount -= firstCount;
          ++slot;

          while (byteCount >= 16384)
          {
            System.Runtime.InteropServices.Marshal.Copy(
              this._slots[slot], 0, new IntPtr(resultPtr), 16384);
            resultPtr += 16384;
            byteCount -= 16384;
            ++slot;
          }

          if (byteCount > 0)
          {
            System.Runtime.InteropServices.Marshal.Copy(
              this._slots[slot], 0, new IntPtr(resultPtr), byteCount);
          }
        }
      }

      return result;
    }

    internal int StreamLength
    {
      get => _streamLength;
      set => _streamLength = value;
    }
    internal int NextPosition
    {
      get => _nextPosition;
      set
      {
        if (value > _streamLength)
        {
          var lastSlot = (value - 1) >> 14;
          if (lastSlot >= _slotsLength)
            AddSlots(lastSlot);
          _streamLength = value;
        }
        _nextPosition = value;
      }
    }

    /// <summary>
    /// Ensures buffer capacity beforehand. 
    /// If you are going to use this method, set the actual [start position] + [byte count] to the capacity argument.
    /// </summary>
    /// <param name="capacity">[start position] + [byte count]</param>
    internal void EnsureCapacity(int capacity)
    {
      var lastSlot = (capacity - 1) >> 14;
      if (lastSlot >= _slotsLength)
        AddSlots(lastSlot);
    }

    internal void EnsureExtraSpace(int byteCount)
    {
      var lastSlot = (_nextPosition + byteCount - 1) >> 14;
      if (lastSlot >= _slotsLength)
        AddSlots(lastSlot);
    }


    internal void PadToFourBytePosition()
    {
      switch (_nextPosition & 3)
      {
        case 1:
          WriteUINT24(0);
          break;
        case 2:
          WriteUSHORT(0);
          break;
        case 3:
          WriteBYTE(0);
          break;
      }
    }

    internal void Compact(int dstPos, int srcPos)
    {
      int streamLength = _streamLength;
      var slots = _slots;
      while (srcPos < streamLength)
      {
        slots[dstPos >> 14][dstPos & 16383]
          = slots[srcPos >> 14][srcPos & 16383];
        ++srcPos;
        ++dstPos;
      }

      _streamLength = dstPos;
    }

    internal void WriteBYTE(byte b)
    {
      var nextPosition = _nextPosition;
      var lastSlot = nextPosition >> 14;
      if (lastSlot >= _slotsLength)
        AddSlots(lastSlot);

      _slots[lastSlot][nextPosition & 16383] = b;

      ++nextPosition;
      if (_streamLength < nextPosition)
        _streamLength = nextPosition;
    
      _nextPosition = nextPosition;
    }

    internal void WriteInt_BYTE(int b)
    {
      var nextPosition = _nextPosition;
      var lastSlot = nextPosition >> 14;
      if (lastSlot >= _slotsLength)
        AddSlots(lastSlot);

      _slots[lastSlot][nextPosition & 16383] = (byte)b;

      ++nextPosition;
      if (_streamLength < nextPosition)
        _streamLength = nextPosition;
      
      _nextPosition = nextPosition;
    }

    internal void WriteSBYTE(sbyte b)
    {
      var nextPosition = _nextPosition;
      var lastSlot = nextPosition >> 14;
      if (lastSlot >= _slotsLength)
        AddSlots(lastSlot);

      _slots[lastSlot][nextPosition & 16383] = (byte)b;

      ++nextPosition;
      if (_streamLength < nextPosition)
        _streamLength = nextPosition;

      _nextPosition = nextPosition;
    }

    internal void WriteUSHORT(ushort v)
    {
      var nextPosition = _nextPosition;
      var lastSlot = (nextPosition + 1) >> 14;
      if (lastSlot >= _slotsLength)
        AddSlots(lastSlot);

      _slots[nextPosition >> 14][nextPosition & 16383]
        = (byte)(v >> 8);
      ++nextPosition;
      _slots[lastSlot][nextPosition & 16383]
        = (byte)v;
      ++nextPosition;

      if (_streamLength < nextPosition)
        _streamLength = nextPosition;
      
      _nextPosition = nextPosition;
    }
    internal void WriteInt_USHORT(int v)
    {
      var nextPosition = _nextPosition;
      var lastSlot = (nextPosition + 1) >> 14;
      if (lastSlot >= _slotsLength)
        AddSlots(lastSlot);

      _slots[nextPosition >> 14][nextPosition & 16383]
        = (byte)(v >> 8);
      ++nextPosition;
      _slots[lastSlot][nextPosition & 16383]
        = (byte)(v);
      ++nextPosition;

      if (_streamLength < nextPosition)
        _streamLength = nextPosition;

      _nextPosition = nextPosition;
    }

    internal void WriteSHORT(short v)
    {
      var nextPosition = _nextPosition;
      var lastSlot = (nextPosition + 1) >> 14;
      if (lastSlot >= _slotsLength)
        AddSlots(lastSlot);

      var uv = (ushort)v;
      _slots[nextPosition >> 14][nextPosition & 16383] 
        = (byte)(uv >> 8);
      ++nextPosition;
      _slots[lastSlot][nextPosition & 16383]
        = (byte)uv;
      ++nextPosition;

      if (_streamLength < nextPosition)
        _streamLength = nextPosition;

      _nextPosition = nextPosition;
    }
    internal void WriteInt_SHORT(int v)
    {
      var uv = (uint)v;

      var nextPosition = _nextPosition;
      var lastSlot = (nextPosition + 1) >> 14;
      if (lastSlot >= _slotsLength)
        AddSlots(lastSlot);

      _slots[nextPosition >> 14][nextPosition & 16383]
        = (byte)(uv >> 8);
      ++nextPosition;
      _slots[lastSlot][nextPosition & 16383]
        = (byte)uv;
      ++nextPosition;

      if (_streamLength < nextPosition)
        _streamLength = nextPosition;

      _nextPosition = nextPosition;
    }

    internal void WriteUINT24(int v)
    {
      var nextPosition = _nextPosition;
      var lastSlot = (nextPosition + 2) >> 14;
      if (lastSlot >= _slotsLength)
        AddSlots(lastSlot);

      if (lastSlot == nextPosition >> 14)
      {
        var buf = _slots[lastSlot];
        lastSlot = nextPosition & 16383;
        nextPosition += 3;
        buf[lastSlot++] = (byte)(v >> 16);
        buf[lastSlot++] = (byte)(v >> 8);
        buf[lastSlot] = (byte)v;
      }
      else
      {
        var slots = _slots;
        slots[nextPosition >> 14][nextPosition & 16383]
          = (byte)(v >> 16);
        ++nextPosition;
        slots[nextPosition >> 14][nextPosition & 16383]
          = (byte)(v >> 8);
        ++nextPosition;
        slots[lastSlot][nextPosition & 16383]
          = (byte)v;
        ++nextPosition;
      }

      if (_streamLength < nextPosition)
        _streamLength = nextPosition;

      _nextPosition = nextPosition;
    }

    internal void WriteULONG(uint v)
    {
      var nextPosition = _nextPosition;
      var lastSlot = (nextPosition + 3) >> 14;
      if (lastSlot >= _slotsLength)
        AddSlots(lastSlot);

      if (lastSlot == nextPosition >> 14)
      {
        var buf = _slots[lastSlot];
        lastSlot = nextPosition & 16383;
        nextPosition += 4;
        buf[lastSlot++] = (byte)(v >> 24);
        buf[lastSlot++] = (byte)(v >> 16);
        buf[lastSlot++] = (byte)(v >> 8);
        buf[lastSlot] = (byte)v;
      }
      else
      {
        var slots = _slots;
        slots[nextPosition >> 14][nextPosition & 16383]
          = (byte)(v >> 24);
        ++nextPosition;
        slots[nextPosition >> 14][nextPosition & 16383]
          = (byte)(v >> 16);
        ++nextPosition;
        slots[nextPosition >> 14][nextPosition & 16383]
          = (byte)(v >> 8);
        ++nextPosition;
        slots[lastSlot][nextPosition & 16383]
          = (byte)v;
        ++nextPosition;
      }

      if (_streamLength < nextPosition)
        _streamLength = nextPosition;

      _nextPosition = nextPosition;
    }

    internal void WriteLONG(int v)
    {
      var nextPosition = _nextPosition;
      var lastSlot = (nextPosition + 3) >> 14;
      if (lastSlot >= _slotsLength)
        AddSlots(lastSlot);

      var uv = (uint)v;
      if (lastSlot == nextPosition >> 14)
      {
        var buf = _slots[lastSlot];
        lastSlot = nextPosition & 16383;
        nextPosition += 4;
        buf[lastSlot++] = (byte)(uv >> 24);
        buf[lastSlot++] = (byte)(uv >> 16);
        buf[lastSlot++] = (byte)(uv >> 8);
        buf[lastSlot] = (byte)uv;
      }
      else
      {
        var slots = _slots;
        slots[nextPosition >> 14][nextPosition & 16383]
          = (byte)(uv >> 24);
        ++nextPosition;
        slots[nextPosition >> 14][nextPosition & 16383]
          = (byte)(uv >> 16);
        ++nextPosition;
        slots[nextPosition >> 14][nextPosition & 16383]
          = (byte)(uv >> 8);
        ++nextPosition;
        slots[lastSlot][nextPosition & 16383]
          = (byte)uv;
        ++nextPosition;
      }

      if (_streamLength < nextPosition)
        _streamLength = nextPosition;

      _nextPosition = nextPosition;
    }

    internal unsafe void WriteDATA(byte[] bytes)
    {
      var nextPosition = _nextPosition;
      var byteCount = bytes.Length;
      var lastSlot = (nextPosition + byteCount - 1) >> 14;
      if (lastSlot >= _slotsLength)
        AddSlots(lastSlot);

      fixed (byte* srcPtr = bytes)
      {
        var sptr = srcPtr;
        var dlen1 = 16384 - (nextPosition & 16383);
        while (byteCount > 0)
        {
          int cnt = (byteCount < dlen1) ? byteCount : dlen1;
          System.Runtime.InteropServices.Marshal.Copy(
            new IntPtr(sptr),
            _slots[nextPosition >> 14], nextPosition & 16383,
            cnt);
          byteCount -= cnt;
          sptr += cnt;
          nextPosition += cnt;
          dlen1 = 16384;
        }
      }

      if (_streamLength < nextPosition)
        _streamLength = nextPosition;

      _nextPosition = nextPosition;
    }

    internal unsafe void WriteDATA(short[] values)
    {
      var nextPosition = _nextPosition;
      var byteCount = values.Length << 1;
      var lastSlot = (nextPosition + byteCount - 1) >> 14;
      if (lastSlot >= _slotsLength)
        AddSlots(lastSlot);

      fixed (short* s = values)
      {
        var ptr = (byte*)s;
        var slots = _slots;

        while (byteCount >= 4)
        {
          // big endian
          slots[nextPosition >> 14][nextPosition & 16383] = ptr[1];
          ++nextPosition;
          slots[nextPosition >> 14][nextPosition & 16383] = ptr[0];
          ++nextPosition;
          slots[nextPosition >> 14][nextPosition & 16383] = ptr[3];
          ++nextPosition;
          slots[nextPosition >> 14][nextPosition & 16383] = ptr[2];
          ++nextPosition;
          ptr += 4;
          byteCount -= 4;
        }
        if (byteCount == 2)
        {
          slots[nextPosition >> 14][nextPosition & 16383] = ptr[1];
          ++nextPosition;
          slots[nextPosition >> 14][nextPosition & 16383] = ptr[0];
          ++nextPosition;
        }
      }

      if (_streamLength < nextPosition)
        _streamLength = nextPosition;

      _nextPosition = nextPosition;
    }

    internal unsafe void WriteDATA(ushort[] values)
    {
      var nextPosition = _nextPosition;
      var byteCount = values.Length << 1;
      var lastSlot = (nextPosition + byteCount - 1) >> 14;
      if (lastSlot >= _slotsLength)
        AddSlots(lastSlot);

      fixed (ushort* s = values)
      {
        var ptr = (byte*)s;
        var slots = _slots;

        while (byteCount >= 4)
        {
          // big endian
          slots[nextPosition >> 14][nextPosition & 16383] = ptr[1];
          ++nextPosition;
          slots[nextPosition >> 14][nextPosition & 16383] = ptr[0];
          ++nextPosition;
          slots[nextPosition >> 14][nextPosition & 16383] = ptr[3];
          ++nextPosition;
          slots[nextPosition >> 14][nextPosition & 16383] = ptr[2];
          ++nextPosition;
          ptr += 4;
          byteCount -= 4;
        }
        if (byteCount == 2)
        {
          slots[nextPosition >> 14][nextPosition & 16383] = ptr[1];
          ++nextPosition;
          slots[nextPosition >> 14][nextPosition & 16383] = ptr[0];
          ++nextPosition;
        }
      }

      if (_streamLength < nextPosition)
        _streamLength = nextPosition;

      _nextPosition = nextPosition;
    }

    internal void WriteDATA(FontWriter fw)
    {
      var nextPosition = _nextPosition;
      var byteCount = fw._streamLength;
      var lastSlot = (nextPosition + byteCount - 1) >> 14;
      if (lastSlot >= _slotsLength)
        AddSlots(lastSlot);

      int s = 0;
      var wslots = fw._slots;
      var slots = _slots;
      while (s < byteCount)
      {
        slots[nextPosition >> 14][nextPosition & 16383]
          = wslots[s >> 14][s & 16383];
        ++s;
        ++nextPosition;
      }

      if (_streamLength < nextPosition)
        _streamLength = nextPosition;

      _nextPosition = nextPosition;
    }

    internal void WriteFIXED(double v)
    {
      var nextPosition = _nextPosition;
      var lastSlot = (nextPosition + 3) >> 14;
      if (lastSlot >= _slotsLength)
        AddSlots(lastSlot);

      v *= 65536;
      var uv = (uint)(v >= 0
        ? (int)(v + 0.5)
        : (int)(v - 0.5));

      if (lastSlot == nextPosition >> 14)
      {
        var buf = _slots[lastSlot];
        lastSlot = nextPosition & 16383;
        nextPosition += 4;
        buf[lastSlot++] = (byte)(uv >> 24);
        buf[lastSlot++] = (byte)(uv >> 16);
        buf[lastSlot++] = (byte)(uv >> 8);
        buf[lastSlot] = (byte)uv;
      }
      else
      {
        var slots = _slots;
        slots[nextPosition >> 14][nextPosition & 16383]
          = (byte)(uv >> 24);
        ++nextPosition;
        slots[nextPosition >> 14][nextPosition & 16383]
          = (byte)(uv >> 16);
        ++nextPosition;
        slots[nextPosition >> 14][nextPosition & 16383]
          = (byte)(uv >> 8);
        ++nextPosition;
        slots[lastSlot][nextPosition & 16383]
          = (byte)uv;
        ++nextPosition;
      }

      if (_streamLength < nextPosition)
        _streamLength = nextPosition;

      _nextPosition = nextPosition;
    }

    internal void WriteF2DOT14(float v)
    {
      var nextPosition = _nextPosition;
      var lastSlot = (nextPosition + 1) >> 14;
      if (lastSlot >= _slotsLength)
        AddSlots(lastSlot);

      var uv = (uint)((v >= 0)
        ? (int)((v * 16384d) + 0.5)
        : (int)((v * 16384d) - 0.5));

      var slots = _slots;
      slots[nextPosition >> 14][nextPosition & 16383]
        = (byte)(uv >> 8);
      ++nextPosition;
      slots[lastSlot][nextPosition & 16383]
        = (byte)uv;
      ++nextPosition;
      
      if (_streamLength < nextPosition)
        _streamLength = nextPosition;

      _nextPosition = nextPosition;
    }

    internal void WriteLONGDATETIME(DateTime v)
    {
      var nextPosition = _nextPosition;
      var lastSlot = (nextPosition + 7) >> 14;
      if (lastSlot >= _slotsLength)
        AddSlots(lastSlot);

      var uv = (ulong)(v.Subtract(Const.DateTimeBase).Ticks / 10000000);

      if (lastSlot == nextPosition >> 14)
      {
        var buf = _slots[lastSlot];
        lastSlot = nextPosition & 16383;
        nextPosition += 8;
        buf[lastSlot++] = (byte)(uv >> 56);
        buf[lastSlot++] = (byte)(uv >> 48);
        buf[lastSlot++] = (byte)(uv >> 40);
        buf[lastSlot++] = (byte)(uv >> 32);
        buf[lastSlot++] = (byte)(uv >> 24);
        buf[lastSlot++] = (byte)(uv >> 16);
        buf[lastSlot++] = (byte)(uv >> 8);
        buf[lastSlot] = (byte)uv;
      }
      else
      {
        var slots = _slots;
        slots[nextPosition >> 14][nextPosition & 16383]
          = (byte)(uv >> 56);
        ++nextPosition;
        slots[nextPosition >> 14][nextPosition & 16383]
          = (byte)(uv >> 48);
        ++nextPosition;
        slots[nextPosition >> 14][nextPosition & 16383]
          = (byte)(uv >> 40);
        ++nextPosition;
        slots[nextPosition >> 14][nextPosition & 16383]
          = (byte)(uv >> 32);
        ++nextPosition;
        slots[nextPosition >> 14][nextPosition & 16383]
          = (byte)(uv >> 24);
        ++nextPosition;
        slots[nextPosition >> 14][nextPosition & 16383]
          = (byte)(uv >> 16);
        ++nextPosition;
        slots[nextPosition >> 14][nextPosition & 16383]
          = (byte)(uv >> 8);
        ++nextPosition;
        slots[lastSlot][nextPosition & 16383]
          = (byte)uv;
        ++nextPosition;
      }

      if (_streamLength < nextPosition)
        _streamLength = nextPosition;

      _nextPosition = nextPosition;
    }
    #endregion

    void AddSlots(int lastSlot)
    {
      int slotsLength = _slotsLength;

      if (lastSlot >= _slotsCapacity)
      {
        int capacity = _slotsCapacity << 1;
        if (capacity <= lastSlot)
          capacity = lastSlot + 1;
        var nslots = new byte[capacity][];
        Array.Copy(this._slots, 0, nslots, 0, slotsLength);
        this._slotsCapacity = capacity;
        this._slots = nslots;
      }

      while (slotsLength <= lastSlot)
      {
        this._slots[slotsLength++] = new byte[16384];
      }

      this._slotsLength = slotsLength;
    }

    internal unsafe uint CalcChecksum(int p, int length)
    {
      unsafe uint CalcChecksum()
      {
        // Each byte lane is summed separately, then the lanes are
        // combined as big-endian 32-bit words.

        uint a = 0, b = 0, c = 0, d = 0;
        var slots = _slots;

        while (length > 11)
        {
          length -= 12;
          var lastSlot = (p + 11) >> 14;
          if (lastSlot == p >> 14)
          {
            fixed (byte* buf = slots[lastSlot])
            {
              var bufSlot = buf + (p & 16383);
              a += bufSlot[0];
              b += bufSlot[1];
              c += bufSlot[2];
              d += bufSlot[3];
              a += bufSlot[4];
              b += bufSlot[5];
              c += bufSlot[6];
              d += bufSlot[7];
              a += bufSlot[8];
              b += bufSlot[9];
              c += bufSlot[10];
              d += bufSlot[11];
            }
            p += 12;
          }
          else
          {
            a += slots[p >> 14][p & 16383];
            ++p;
            b += slots[p >> 14][p & 16383];
            ++p;
            c += slots[p >> 14][p & 16383];
            ++p;
            d += slots[p >> 14][p & 16383];
            ++p;
            a += slots[p >> 14][p & 16383];
            ++p;
            b += slots[p >> 14][p & 16383];
            ++p;
            c += slots[p >> 14][p & 16383];
            ++p;
            d += slots[p >> 14][p & 16383];
            ++p;
            a += slots[p >> 14][p & 16383];
            ++p;
            b += slots[p >> 14][p & 16383];
            ++p;
            c += slots[p >> 14][p & 16383];
            ++p;
            d += slots[lastSlot][p & 16383];
            ++p;
          }
        }
        while (length > 3)
        {
          length -= 4;
          a += slots[p >> 14][p & 16383];
          ++p;
          b += slots[p >> 14][p & 16383];
          ++p;
          c += slots[p >> 14][p & 16383];
          ++p;
          d += slots[p >> 14][p & 16383];
          ++p;
        }
        if (length > 0)
        {
          a += slots[p >> 14][p & 16383];
          ++p;
          if (length > 1)
          {
            b += slots[p >> 14][p & 16383];
            ++p;
            if (length == 3)
            {
              c += slots[p >> 14][p & 16383];
            }
          }
        }

        d += (((((a << 8) + b) << 8) + c) << 8);
        return d;
      }

      return CalcChecksum();
    }
  }
}
