/*
 * Low-level helpers over PostScript strings stored as one-byte character codes: conversion to and
 * from .NET strings, a hash, equality and ordering tests, and block copies. Several work through
 * pinned pointers, so index and length arguments must stay within the arrays passed in. Each
 * method handles a zero length before any pointer work.
 */
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Text;
using System;
using System.Runtime.CompilerServices;

namespace GrapeCity.Documents.PostScript
{
  unsafe static partial class PsUtil
  {
    /// <summary>
    /// Multiplying degrees by DegToRadians gives radians, so 90 * DegToRadians is about 1.5708;
    /// RadiansToDeg converts back.
    /// </summary>
    internal const double DegToRadians = System.Math.PI / 180.0;
    internal const double RadiansToDeg = 180.0 / System.Math.PI;

    /// <summary>
    /// Fixed hash returned for zero-length input, because the loop in CalcHashCodeCore always reads
    /// at least one byte.
    /// </summary>
    private const int ZeroLengthHashCode = 972031;

    // Creates a string from an array of one-byte character codes
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    static internal string BytesToStr(byte[] bytes, int index, int length)
    {
      if (length == 0)
        return string.Empty;
      fixed (byte* p = bytes)
      {
        return BytesToStr(p + index, length);
      }
    }

    // Makes an array of one-byte character codes from a string
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    static internal byte[] StrToBytes(string s, int length)
    {
      // Returns null rather than an empty array for length 0. Each char is cut to its low byte
      // while all chars are ORed together, so one check after the loop reports CharAbove255 if any
      // char exceeded 255; for example, U+0100 sets bit 8.
      if (length == 0)
        return null;
      var bytes = new byte[length];
      int or = 0;
      for (int i = 0; i < length; i++)
      {
        int c = s[i];
        bytes[i] = (byte)c;
        or |= c;
      }
      if ((or & 0xff00) != 0)
      {
        Err.PostScriptError(PsError.CharAbove255);
      }
      return bytes;
    }

    // Copies char entries in the string into the byte array
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    static internal void StrToBytes(string s, byte[] bytes, int index, int length)
    {
      // Writes length chars of s into bytes starting at index, with the same truncation and the
      // same single CharAbove255 check; s must hold at least length chars.
      if (length > 0)
      {
        int or = 0;
        for (int i = 0; i < length; i++)
        {
          int c = s[i];
          bytes[index + i] = (byte)c;
          or |= c;
        }
        if ((or & 0xff00) != 0)
        {
          Err.PostScriptError(PsError.CharAbove255);
        }
      }
    }

    /// <summary>
    /// Maps a 4-bit value from 0 to 15 to its uppercase hexadecimal digit, so 11 gives 'B'.
    /// </summary>
    static internal readonly char[] BitsToHex = new char[] {
        '0', '1', '2', '3', '4', '5', '6', '7',
        '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    static internal int CalcHashCode(byte* ptr, int length)
    {
      if (length == 0)
        return ZeroLengthHashCode;
      return CalcHashCodeCore(ptr, length);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    static internal int CalcHashCode(byte[] bytes, int index, int length)
    {
      if (length == 0)
        return ZeroLengthHashCode;
      fixed (byte* p = bytes)
      {
        return CalcHashCodeCore(p + index, length);
      }
    }

    [MethodImpl(MethodImplOptions.NoOptimization)] // bypass a .NET JIT problem
    static private int CalcHashCodeCore(byte* p, int length)
    {
      // Runs two hashes side by side: bytes at even offsets feed hash1 and bytes at odd offsets
      // feed hash2. Each update multiplies by 33 (a shift by 5 plus the value itself) and XORs in
      // the byte. For a single byte the loop breaks after updating hash1 and leaves hash2 at its
      // seed; the two are combined at the end.
      int hash1 = 5381;
      int hash2 = hash1;
      do
      {
        length--;
        hash1 = ((hash1 << 5) + hash1) ^ *p;
        if (length == 0)
          break;
        length--;
        hash2 = ((hash2 << 5) + hash2) ^ p[1];
        p += 2;
      } while (length != 0);
      return hash2 * 1566083941 + hash1;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    static internal bool EqualBytes(byte[] b1, byte[] b2, int length)
    {
      // Short lengths are compared byte by byte; a length of 0 or less matches no case and returns
      // true.
      if (length < 8)
      {
        switch (length)
        {
          case 1:
            return b1[0] == b2[0];
          case 2:
            return b1[0] == b2[0] && b1[1] == b2[1];
          case 3:
            return b1[0] == b2[0] && b1[2] == b2[2] && b1[1] == b2[1];
          case 4:
            return b1[0] == b2[0] && b1[3] == b2[3] && b1[1] == b2[1] && b1[2] == b2[2];
          case 5:
            return b1[0] == b2[0] && b1[4] == b2[4] && b1[1] == b2[1] && b1[2] == b2[2] && b1[3] == b2[3];
          case 6:
            return b1[0] == b2[0] && b1[5] == b2[5] && b1[1] == b2[1] && b1[2] == b2[2] && b1[3] == b2[3] && b1[4] == b2[4];
          case 7:
            return b1[0] == b2[0] && b1[6] == b2[6] && b1[1] == b2[1] && b1[2] == b2[2] && b1[3] == b2[3] && b1[4] == b2[4] && b1[5] == b2[5];
        }
        return true;
      }
      // Testing the first and last bytes up front lets many mismatches return early and also
      // covers the tail. After the 24-, 8- and 4-byte steps at most 3 bytes remain, and the last
      // of them has already been checked, so only the first one or two are compared at the end.
      if (b1[0] != b2[0] || b1[length - 1] != b2[length - 1])
        return false;
      fixed (
          byte*
          ptr1 = b1, ptr2 = b2)
      {
        byte* p1 = ptr1, p2 = ptr2;

        for (; length >= 24; length -= 24)
        {
          if (*(long*)(p1) != *(long*)(p2)
            || *(long*)(p1 + 8) != *(long*)(p2 + 8)
            || *(long*)(p1 + 16) != *(long*)(p2 + 16))
            return false;
          p1 += 24;
          p2 += 24;
        }
        if (length >= 8)
        {
          if (*(long*)(p1) != *(long*)(p2))
            return false;
          p1 += 8; p2 += 8;
          length -= 8;
        }
        while (length >= 4)
        {
          if (*(int*)p1 != *(int*)p2)
            return false;
          p1 += 4; p2 += 4;
          length -= 4;
        }
        if (length >= 2)
        {
          if (*p1 != *p2
            || length == 3 && p1[1] != p2[1]
            )
            return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Orders two byte ranges lexicographically and returns -1, 0 or 1. If the common part matches,
    /// the shorter range sorts first, so "ab" comes before "abc".
    /// </summary>
    [MethodImpl(MethodImplOptions.NoOptimization)]
    static internal int CompareBytes(
      byte[] b1, int index1, int length1,
      byte[] b2, int index2, int length2)
    {
      // The same array and start index mean the common prefix is identical, so only the lengths
      // decide.
      if (ReferenceEquals(b1, b2) && index1 == index2)
        return Math.Sign(length1 - length2);

      int minLength = Math.Min(length1, length2);
      if (minLength != 0)
      {
        int diff = b1[index1] - b2[index2];
        if (diff != 0)
          return Math.Sign(diff);
        // The first byte has already been compared, and the do-while runs minLength + 1 more
        // times, so a common length of 3 checks bytes 1 and 2 and a length of 1 skips the loop.
        minLength -= 2;
        if (minLength >= 0)
        {
          fixed (byte
              * ptr1 = b1, ptr2 = b2)
          {
            byte
                * p1 = ptr1 + index1 + 1,
                p2 = ptr2 + index2 + 1;
            do
            {
              if ((diff = (*p1 - *p2)) != 0)
                return Math.Sign(diff);
              p1++;
              p2++;
            } while (--minLength >= 0);
          }
        }
      }

      if (length1 < length2) return -1;
      if (length2 < length1) return 1;
      return 0;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    static internal void CopyBytes(byte[] src, int srcIndex, byte[] dst, int dstIndex, int length)
    {
      // Non-positive lengths copy nothing. The length is passed to BufferEx.MemoryCopy as both
      // destination size and byte count, so both ranges must fit inside their arrays.
      if (length > 0)
      {
        var l = (uint)length;
        fixed (byte* pSrc = src)
        fixed (byte* pDst = dst)
          BufferEx.MemoryCopy(pSrc + srcIndex, pDst + dstIndex, l, l);
      }
    }
  }
}
