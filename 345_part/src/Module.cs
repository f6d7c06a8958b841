/*
 * Reads and writes fields of native structures at fixed byte offsets, keeps a wide-character text
 * buffer with a cached length, builds a line table on demand, and keeps attribute ranges in step
 * with their groups. Most K setters store a value only when it differs from the stored one, then
 * call ecz, so each real change reaches one shared step. Readers such as eeg, eeh and edh call edg
 * first. Changes raised on O and N pass through chains of one-line wrappers into J, which adds
 * ranges to the bd at J offset 24 or removes them, and may call ecz on the K held at J offset 4.
 * Each vector is a begin/end pointer pair whose byte difference, divided by the element size (4,
 * or 36 for H entries), gives the count; a null begin counts as empty.
 */
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module {
  [return: MarshalAs(UnmanagedType.U1)]
  public static unsafe bool eat(H.ay* self, uint* y, H* x) {
    return *y < *(uint*)((byte*)x + 4);
  }
  /// <summary>
  /// eau through eba each set one of the consecutive uints at offsets 4 to 28 of an H, with no
  /// check and no follow-up call.
  /// </summary>
  public static unsafe void eau(H* self, uint Value) {
    *(uint*)((byte*)self + 4) = Value;
  }
  public static unsafe void eav(H* self, uint Value) {
    *(uint*)((byte*)self + 8) = Value;
  }
  public static unsafe void eaw(H* self, uint Value) {
    *(uint*)((byte*)self + 12) = Value;
  }
  public static unsafe void eax(H* self, uint Value) {
    *(uint*)((byte*)self + 16) = Value;
  }
  public static unsafe void eay(H* self, uint Value) {
    *(uint*)((byte*)self + 20) = Value;
  }
  public static unsafe void eaz(H* self, uint Value) {
    *(uint*)((byte*)self + 24) = Value;
  }
  public static unsafe void eba(H* self, uint Value) {
    *(uint*)((byte*)self + 28) = Value;
  }
  /// <summary>
  /// Overwrites the whole flag word at offset 32, including the bits that efc, efd, efe and eff set
  /// and clear one at a time.
  /// </summary>
  public static unsafe void ebb(H* self, ushort Value) {
    *(ushort*)((byte*)self + 32) = Value;
  }
  /// <summary>
  /// Returns an address inside the ba, not a pointer loaded from it; ebj, by contrast, dereferences
  /// offset 28.
  /// </summary>
  public static unsafe std.bz* ebe(ba* self) {
    return (std.bz*)((byte*)self + 4);
  }
  public static unsafe std.ca* ebf(ba* self) {
    return (std.ca*)((byte*)self + 16);
  }
  public static unsafe void ebg(ba* self, [MarshalAs(UnmanagedType.U1)] bool Value) {
    *(bool*)((byte*)self + 32) = Value;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  public static unsafe bool ebh(ba* self) {
    return *(int*)((byte*)self + 12) != 0;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  public static unsafe bool ebi(ba* self) {
    return *(int*)((byte*)self + 24) != 0;
  }
  public static unsafe bd* ebj(ba* self) {
    return *(bd**)((byte*)self + 28);
  }
  public static unsafe J* ebk(bd* self) {
    return *(J**)((byte*)self + 16);
  }
  /// <summary>
  /// Copies the int at offset 8 into the caller's buffer and returns that buffer, so the call can
  /// be used as a value.
  /// </summary>
  public static unsafe std.be.bf* ebl(bd* self, std.be.bf* result) {
    *(int*)result = *(int*)((byte*)self + 8);
    return result;
  }
  public static unsafe ar* ebn(bg* self) {
    return (ar*)((byte*)self + 4);
  }
  public static unsafe void ebo(bi* self, uint Value) {
    *(uint*)((byte*)self + 4) = Value;
  }
  public static unsafe int ebp(bi* self, uint Value) {
    *(uint*)((byte*)self + 8) = Value;
    return 0;
  }
  /// <summary>
  /// Counts 4-byte entries in the vector at offsets 12 and 16, e.g. a 12-byte span gives 3; egc,
  /// eia and ekj repeat this arithmetic inline.
  /// </summary>
  public static unsafe uint ebq(J* self) {
    byte* begin = *(byte**)((byte*)self + 12);
    if (begin == null) {
      return 0u;
    }
    return (uint)((*(byte**)((byte*)self + 16) - begin) >> 2);
  }
  public static unsafe K* ebr(J* self) {
    return *(K**)((byte*)self + 4);
  }
  public static unsafe std.ec* ebs(J* self) {
    return (std.ec*)((byte*)self + 8);
  }
  /// <summary>
  /// Returns the same address as ebs.
  /// </summary>
  public static unsafe std.ec* fvh(J* self) {
    return (std.ec*)((byte*)self + 8);
  }
  public static unsafe bd* ebt(J* self) {
    return *(bd**)((byte*)self + 24);
  }
  public static unsafe bh* ebu(J* self) {
    return *(bh**)((byte*)self + 28);
  }
  /// <summary>
  /// Returns 1 for any code page and character.
  /// </summary>
  public static uint ebv(uint CodePage, ushort ch) {
    return 1u;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  public static unsafe bool ebx(K* self) {
    return *((byte*)self + 162) != 0;
  }
  [System.Runtime.CompilerServices.SpecialName]
  public static unsafe K.bk* ebz(K.bk* self) {
    *(int*)self = 0;
    *(int*)((byte*)self + 4) = 0;
    *(sbyte*)((byte*)self + 8) = 0;
    *(double*)((byte*)self + 16) = 0d;
    *(double*)((byte*)self + 24) = 0d;
    return self;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  public static unsafe bool eca(K* self) {
    return *((byte*)self + 132) != 0;
  }
  /// <summary>
  /// MulDiv multiplies into a 64-bit intermediate, then divides with rounding, e.g. LuValue 720,
  /// LuPerIn 1440, DevRes 96 gives 48; ecc is the inverse scaling.
  /// </summary>
  public static unsafe int ecb(K* self, int LuValue, uint LuPerIn, uint DevRes) {
    return MulDiv(LuValue, (int)DevRes, (int)LuPerIn);
  }
  public static unsafe int ecc(K* self, int DevValue, uint DevRes, uint LuPerIn) {
    return MulDiv(DevValue, (int)LuPerIn, (int)DevRes);
  }
  [return: MarshalAs(UnmanagedType.U1)]
  public static unsafe bool ecd(K* self) {
    return *((byte*)self + 168) != 0;
  }
  public static unsafe void ece(K* self, [MarshalAs(UnmanagedType.U1)] bool Value) {
    *(bool*)((byte*)self + 168) = Value;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  public static unsafe bool ecf(K* self) {
    return *((byte*)self + 120) != 0;
  }
  public static unsafe uint ech(N* self) {
    return *(uint*)((byte*)self + 8);
  }
  public static unsafe M* eci(N* self) {
    return *(M**)((byte*)self + 12);
  }
  [return: MarshalAs(UnmanagedType.U1)]
  public static unsafe bool ecj(N* self) {
    return *((byte*)self + 16) != 0;
  }
  public static unsafe J* eck(N* self) {
    return *(J**)((byte*)self + 4);
  }
  public static unsafe uint ecl(N* self) {
    byte* begin = *(byte**)((byte*)self + 24);
    if (begin == null) {
      return 0u;
    }
    return (uint)((*(byte**)((byte*)self + 28) - begin) >> 2);
  }
  public static unsafe N* ecm(O* self) {
    return *(N**)((byte*)self + 4);
  }
  /// <summary>
  /// Returns the same pointer as ecm.
  /// </summary>
  public static unsafe N* fvi(O* self) {
    return *(N**)((byte*)self + 4);
  }
  public static unsafe uint ecn(O* self) {
    return *(uint*)((byte*)self + 8);
  }
  public static unsafe uint eco(O* self) {
    return *(uint*)((byte*)self + 12);
  }
  [return: MarshalAs(UnmanagedType.U1)]
  public static unsafe bool ecp(O* self) {
    return *(int*)((byte*)self + 12) == 0;
  }
  public static unsafe uint ecq(O* self) {
    return *(uint*)((byte*)self + 16);
  }
  public static unsafe uint ecr(O* self) {
    return *(uint*)((byte*)self + 20);
  }
  /// <summary>
  /// Drops the text pointer at offset 8 and frees it only when the ownership byte at 12 is set. It
  /// then resets the length cache at 16 and calls ecz, but does so only when a pointer was present.
  /// </summary>
  public static unsafe void ecv(K* self) {
    ushort* text = *(ushort**)((byte*)self + 8);
    if (text != null) {
      if (*((byte*)self + 12) != 0) {
        fuu(text);
      }
      *(ushort**)((byte*)self + 8) = null;
      *(sbyte*)((byte*)self + 12) = 0;
      *(int*)((byte*)self + 16) = 0;
      ecz(self);
    }
  }
  /// <summary>
  /// The int at 16 caches the length, and a negative value means unknown. On that value wcslen
  /// recomputes it, or 0 for a null pointer, so later calls skip the scan.
  /// </summary>
  public static unsafe uint ecw(K* self) {
    if (*(int*)((byte*)self + 16) < 0) {
      ushort* text = *(ushort**)((byte*)self + 8);
      if (text != null) {
        *(int*)((byte*)self + 16) = (int)wcslen(text);
      } else {
        *(int*)((byte*)self + 16) = 0;
      }
    }
    return (uint)*(int*)((byte*)self + 16);
  }
  /// <summary>
  /// Copies the caller's string. The pointer is stored briefly so ecw can measure it, then replaced
  /// by a buffer of length*2+4 bytes (5 characters gives 14), and the copy is marked owned. ecz and
  /// ekl run even for a null Value.
  /// </summary>
  public static unsafe void ecx(K* self, ushort* Value) {
    ecv(self);
    if (Value != null) {
      *(ushort**)((byte*)self + 8) = Value;
      *(int*)((byte*)self + 16) = -1;
      ecw(self);
      ushort* copy = (ushort*)fuz((uint)(*(int*)((byte*)self + 16) * 2 + 4));
      *(ushort**)((byte*)self + 8) = copy;
      wcscpy(copy, Value);
      *(sbyte*)((byte*)self + 12) = 1;
    }
    ecz(self);
    ekl(self);
  }
  /// <summary>
  /// Keeps the caller's pointer without copying. ecv has already cleared the ownership byte, so a
  /// later ecv never frees this string, and the length stays unknown until ecw is called.
  /// </summary>
  public static unsafe void ecy(K* self, ushort* Value) {
    ecv(self);
    *(ushort**)((byte*)self + 8) = Value;
    *(int*)((byte*)self + 16) = -1;
    ecz(self);
    ekl(self);
  }
  /// <summary>
  /// Most K setters call this shared step after a change: edf with false, then ele.
  /// </summary>
  public static unsafe void ecz(K* self) {
    edf(self, false);
    ele(self);
  }
  public static unsafe void edb(K* self, Q* Font) {
    // Sets the first int of Font to the size at offset 124 times the constant, truncated toward
    // zero, e.g. 144 gives -20.
    eda(Font);
    *(int*)Font = (int)(*(uint*)((byte*)self + 124) * -0.1388888888888889);
  }
  public static unsafe void edc(K* self, uint Value) {
    // Stores and calls ecz only on change, so setting the same value again does nothing; ede, edj,
    // edk and efq follow the same pattern.
    if (*(uint*)((byte*)self + 124) != Value) {
      *(uint*)((byte*)self + 124) = Value;
      ecz(self);
    }
  }
  public static unsafe void ede(K* self, k* Align) {
    uint align = *(uint*)Align;
    if (*(uint*)((byte*)self + 128) != align) {
      *(uint*)((byte*)self + 128) = align;
      ecz(self);
    }
  }
  public static unsafe void edg(K* self) {
    // Calls edf with true only while the byte at 132 is zero; eeg, eeh, edh, edi and eez call this
    // before they read.
    if (*((byte*)self + 132) == 0) {
      edf(self, true);
    }
  }
  [return: MarshalAs(UnmanagedType.U1)]
  public static unsafe bool edh(K* self) {
    edg(self);
    return *((byte*)self + 133) != 0;
  }
  public static unsafe k* edi(K* self, k* result) {
    edg(self);
    // Returns the stored value at 128 as-is only when edh holds and byte 135 is clear. Otherwise
    // it clears bits 16, 32 and 512 and sets bit 8, e.g. 561 becomes 9.
    if (edh(self) && *((byte*)self + 135) == 0) {
      *(int*)result = *(int*)((byte*)self + 128);
      return result;
    }
    *(int*)result = *(int*)((byte*)self + 128) & -561 | 8;
    return result;
  }
  public static unsafe void edj(K* self, [MarshalAs(UnmanagedType.U1)] bool Value) {
    if (*((byte*)self + 134) != (Value ? 1 : 0)) {
      *(bool*)((byte*)self + 134) = Value;
      ecz(self);
    }
  }
  public static unsafe void edk(K* self, [MarshalAs(UnmanagedType.U1)] bool Value) {
    if (*((byte*)self + 135) != (Value ? 1 : 0)) {
      *(bool*)((byte*)self + 135) = Value;
      ecz(self);
    }
  }
  public static unsafe void edl(K* self, double Value) {
    if (*(double*)((byte*)self + 136) != Value) {
      // A negative Value is stored as 0. NaN also fails the test and is stored as 0.
      if (Value >= 0d) {
        *(double*)((byte*)self + 136) = Value;
      } else {
        *(double*)((byte*)self + 136) = 0d;
      }
      ecz(self);
    }
  }
  public static unsafe H* edw(az* self, uint Index) {
    byte* items = (byte*)self + 8;
    byte* begin = *(byte**)(items + 4);
    // Checks Index against the count of 36-byte entries. When the vector is empty or the index is
    // out of range, it calls erb on the vector before computing the address.
    if (begin == null || (uint)((*(byte**)(items + 8) - begin) / 36) <= Index) {
      erb((std.cx*)items);
    }
    return (H*)(*(byte**)(items + 4) + Index * 36u);
  }
  public static unsafe uint edx(az* self) {
    byte* begin = *(byte**)((byte*)self + 12);
    if (begin == null) {
      return 0u;
    }
    return (uint)((*(byte**)((byte*)self + 16) - begin) / 36);
  }
  public static unsafe void edz(az* self) {
    // Runs dzu over every entry from begin to end with a default allocator, frees the buffer, and
    // then zeroes all three pointer words even when the vector was already empty.
    byte* items = (byte*)self + 8;
    H* begin = *(H**)(items + 4);
    if (begin != null) {
      std.af allocator = default(std.af);
      dzu(begin, *(H**)(items + 8), (std.cw*)items, allocator);
      delete(*(H**)(items + 4));
    }
    *(int*)(items + 4) = 0;
    *(int*)(items + 8) = 0;
    *(int*)(items + 12) = 0;
  }
  public static unsafe az* eed(K* self) {
    // Builds the 24-byte object at offset 152 on first use. If eds throws, the finally block frees
    // the memory and the exception propagates with the field unchanged. A null allocation stores
    // null, so the next call tries again.
    if (*(az**)((byte*)self + 152) == null) {
      az* memory = (az*)@new(24u);
      bool constructed = false;
      az* lines;
      try {
        if (memory != null) {
          lines = eds(memory, self);
        } else {
          lines = null;
        }
        constructed = true;
      } finally {
        if (!constructed) {
          delete(memory);
        }
      }
      *(az**)((byte*)self + 152) = lines;
    }
    return *(az**)((byte*)self + 152);
  }
  public static unsafe H* eeg(K* self, uint Index) {
    edg(self);
    return edw(eed(self), Index);
  }
  public static unsafe uint eeh(K* self) {
    edg(self);
    return edx(eed(self));
  }
  /// <summary>
  /// Passes the structure at offset 20 and the size at 124 to een, the same values edb scales.
  /// </summary>
  public static unsafe bm* eeo(K* self, l* DC) {
    uint size = *(uint*)((byte*)self + 124);
    return een(self, DC, (Q*)((byte*)self + 20), size);
  }
  public static unsafe int eer(K* self, ushort ch) {
    // Classifies UTF-16 surrogates: 55296 to 56319 returns 1, 56320 to 57343 returns 2, and
    // anything else returns 0.
    if (ch >= 55296u && ch <= 57343u) {
      if (ch > 56319u) {
        return 2;
      }
      return 1;
    }
    return 0;
  }
  /// <summary>
  /// Picks the range of line indices to show starting at FirstLine. Going down, with 10 lines,
  /// FirstLine 8 and LinesCount 5, it gives 8 to 9. Going up, it gives FirstLine-LinesCount+1
  /// clamped to 0 through min(FirstLine, count-1).
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  public static unsafe bool eez(K* self, uint FirstLine, uint LinesCount, [MarshalAs(UnmanagedType.U1)] bool Downward, uint* TopIndex, uint* BottomIndex) {
    edg(self);
    uint count = eeh(self);
    if (count > 0u && LinesCount > 0u) {
      if (Downward) {
        if (FirstLine < count) {
          *TopIndex = FirstLine;
          uint end = LinesCount + FirstLine < count ? LinesCount + FirstLine : count;
          *BottomIndex = end - 1u;
          return true;
        }
      } else {
        // The subtraction wraps in uint and becomes negative after the cast, e.g. 3-5+1 gives -1,
        // which then clamps to 0; FirstLine 20 with LinesCount 5 gives 16, which is at or past
        // count 10, so the call fails.
        int top = (int)(FirstLine - LinesCount) + 1;
        if (top < (int)count) {
          *TopIndex = (uint)(top <= 0 ? 0 : top);
          *BottomIndex = FirstLine < count - 1u ? FirstLine : count - 1u;
          return true;
        }
      }
    }
    *TopIndex = 1u;
    *BottomIndex = 0u;
    return false;
  }
  /// <summary>
  /// efc, efd, eff and efe each set or clear a single bit of the ushort at 32, namely 1, 2, 4 and
  /// 8, leaving the others alone.
  /// </summary>
  public static unsafe void efc(H* self, [MarshalAs(UnmanagedType.U1)] bool Value) {
    if (Value) {
      *(ushort*)((byte*)self + 32) |= 1;
    } else {
      *(ushort*)((byte*)self + 32) &= 65534;
    }
  }
  public static unsafe void efd(H* self, [MarshalAs(UnmanagedType.U1)] bool Value) {
    if (Value) {
      *(ushort*)((byte*)self + 32) |= 2;
    } else {
      *(ushort*)((byte*)self + 32) &= 65533;
    }
  }
  public static unsafe void efe(H* self, [MarshalAs(UnmanagedType.U1)] bool Value) {
    if (Value) {
      *(ushort*)((byte*)self + 32) |= 8;
    } else {
      *(ushort*)((byte*)self + 32) &= 65527;
    }
  }
  public static unsafe void eff(H* self, [MarshalAs(UnmanagedType.U1)] bool Value) {
    if (Value) {
      *(ushort*)((byte*)self + 32) |= 4;
    } else {
      *(ushort*)((byte*)self + 32) &= 65531;
    }
  }
  public static unsafe void efg(K* self, l* DC) {
    // Puts the DC in mode 1 with no extra character spacing and no justification.
    SetMapMode(DC, 1);
    SetTextCharacterExtra(DC, 0);
    SetTextJustification(DC, 0, 0);
  }
  /// <summary>
  /// Adds the ints at offsets 12 and 4 of the last line and gives 0 when there are no lines; both
  /// eeh calls run edg.
  /// </summary>
  public static unsafe uint efo(K* self) {
    if (eeh(self) > 0u) {
      H* last = eeg(self, eeh(self) - 1u);
      return (uint)(*(int*)((byte*)last + 12) + *(int*)((byte*)last + 4));
    }
    return 0u;
  }
  public static unsafe void efp(K* self, [MarshalAs(UnmanagedType.U1)] bool Value) {
    // Turning on clears bit 1 of the last line without calling ecz, but only when byte 132 is set
    // and lines exist; eed may create the line table here. Turning off calls ecz.
    if (*((byte*)self + 161) != (Value ? 1 : 0)) {
      *(bool*)((byte*)self + 161) = Value;
      if (Value) {
        if (*((byte*)self + 132) != 0 && edx(eed(self)) > 0u) {
          efc(edw(eed(self), edx(eed(self)) - 1u), false);
        }
      } else {
        ecz(self);
      }
    }
  }
  public static unsafe void efq(K* self, [MarshalAs(UnmanagedType.U1)] bool Value) {
    if (*((byte*)self + 162) != (Value ? 1 : 0)) {
      *(bool*)((byte*)self + 162) = Value;
      ecz(self);
    }
  }
  public static unsafe int egc(J* self, uint Cookie) {
    uint index = 0u;
    while (true) {
      byte* begin = *(byte**)((byte*)self + 12);
      // Rereads the bounds on every pass and returns the first group whose uint at offset 8
      // matches Cookie, or -1 when none matches.
      if (begin == null || index >= (uint)((*(byte**)((byte*)self + 16) - begin) >> 2)) {
        return -1;
      }
      if (*(uint*)((byte*)efu(self, index) + 8) == Cookie) {
        return (int)index;
      }
      index++;
    }
  }
  /// <summary>
  /// Zeroes the four uints that ecn, eco, ecq and ecr return.
  /// </summary>
  public static unsafe void egh(O* self) {
    *(int*)((byte*)self + 8) = 0;
    *(int*)((byte*)self + 12) = 0;
    *(int*)((byte*)self + 16) = 0;
    *(int*)((byte*)self + 20) = 0;
  }
  /// <summary>
  /// Reaches ehk through egm, egv, egw, ehp, ehq and ehj, so this O is removed from the bd.
  /// </summary>
  public static unsafe void egl(O* self) {
    egm(self);
  }
  public static unsafe void egm(O* self) {
    egv(*(N**)((byte*)self + 4), self);
  }
  /// <summary>
  /// Reaches ehi through ego, egx, egy, ehr, ehs and ehh, so this O is added to the bd.
  /// </summary>
  public static unsafe void egn(O* self) {
    ego(self);
  }
  public static unsafe void ego(O* self) {
    egx(*(N**)((byte*)self + 4), self);
  }
  /// <summary>
  /// egp adds Sender through ehh; egr below removes it through ehj.
  /// </summary>
  public static unsafe void egp(N* self, O* Sender) {
    egq(self, Sender);
  }
  public static unsafe void egq(N* self, O* Sender) {
    ehh(*(J**)((byte*)self + 4), Sender);
  }
  public static unsafe void egr(N* self, O* Sender) {
    egs(self, Sender);
  }
  public static unsafe void egs(N* self, O* Sender) {
    ehj(*(J**)((byte*)self + 4), Sender);
  }
  public static unsafe void egt(N* self) {
    // Goes through egu and ehn to eho, which adds or removes all of this group's ranges according
    // to byte 16.
    egu(self);
  }
  public static unsafe void egu(N* self) {
    ehn(*(J**)((byte*)self + 4), self);
  }
  public static unsafe void egv(N* self, O* Sender) {
    egw(self, Sender);
  }
  public static unsafe void egw(N* self, O* Sender) {
    ehp(*(J**)((byte*)self + 4), Sender);
  }
  public static unsafe void egx(N* self, O* Sender) {
    egy(self, Sender);
  }
  public static unsafe void egy(N* self, O* Sender) {
    ehr(*(J**)((byte*)self + 4), Sender);
  }
  public static unsafe void egz(N* self) {
    eha(self);
  }
  public static unsafe void eha(N* self) {
  }
  public static unsafe void ehb(N* self) {
    // Reaches ehf through ehc, ehv and ehw, which calls ecz on J's K.
    ehc(self);
  }
  public static unsafe void ehc(N* self) {
    ehv(*(J**)((byte*)self + 4), self);
  }
  public static unsafe void ehd(N* self) {
    // Reaches ehy, which rebuilds the bd with ekj before calling ehf.
    ehe(self);
  }
  public static unsafe void ehe(N* self) {
    ehx(*(J**)((byte*)self + 4), self);
  }
  public static unsafe void ehf(J* self) {
    ehg(self);
  }
  public static unsafe void ehg(J* self) {
    ecz(*(K**)((byte*)self + 4));
  }
  public static unsafe void ehh(J* self, O* Sender) {
    ehi(self, Sender);
  }
  public static unsafe void ehi(J* self, O* Sender) {
    // Adds Sender only when ejy accepts it, and calls ecz on J's K only when byte 124 of Sender's
    // M is set, so other changes skip that step.
    if (ejy(Sender)) {
      ejw(*(bd**)((byte*)self + 24), Sender);
      if (eki(ejz(Sender))) {
        ehf(self);
      }
    }
  }
  public static unsafe void ehj(J* self, O* Sender) {
    ehk(self, Sender);
  }
  public static unsafe void ehk(J* self, O* Sender) {
    // The same tests as ehi, but it removes the range with eka instead of adding it.
    if (ejy(Sender)) {
      eka(*(bd**)((byte*)self + 24), Sender);
      if (eki(ejz(Sender))) {
        ehf(self);
      }
    }
  }
  public static unsafe void ehl(J* self) {
  }
  public static unsafe void ehm(J* self) {
  }
  public static unsafe void ehn(J* self, N* Sender) {
    eho(self, Sender);
  }
  public static unsafe void eho(J* self, N* Sender) {
    // When byte 16 is set, adds each range that ejy accepts. Otherwise removes each range whose
    // uint at offset 12 is nonzero, the value ecp tests.
    byte* begin = *(byte**)((byte*)Sender + 24);
    uint count = begin == null ? 0u : (uint)((*(byte**)((byte*)Sender + 28) - begin) >> 2);
    bool visible = *((byte*)Sender + 16) != 0;
    for (uint index = 0u; index < count; index++) {
      O* range = eiz(Sender, index);
      if (visible) {
        if (ejy(range)) {
          ejw(*(bd**)((byte*)self + 24), range);
        }
      } else if (*(int*)((byte*)range + 12) != 0) {
        eka(*(bd**)((byte*)self + 24), range);
      }
    }
  }
  public static unsafe void ehp(J* self, O* Sender) {
    ehq(self, Sender);
  }
  public static unsafe void ehq(J* self, O* Sender) {
    ehj(self, Sender);
  }
  public static unsafe void ehr(J* self, O* Sender) {
    ehs(self, Sender);
  }
  public static unsafe void ehs(J* self, O* Sender) {
    ehh(self, Sender);
  }
  public static unsafe void eht(J* self, N* Sender) {
  }
  public static unsafe void ehu(J* self, N* Sender) {
  }
  public static unsafe void ehv(J* self, N* Sender) {
    ehw(self, Sender);
  }
  public static unsafe void ehw(J* self, N* Sender) {
    ehf(self);
  }
  public static unsafe void ehx(J* self, N* Sender) {
    ehy(self, Sender);
  }
  public static unsafe void ehy(J* self, N* Sender) {
    ekj(self);
    ehf(self);
  }
  public static unsafe void ehz(J* self) {
    eia(self);
  }
  public static unsafe void eia(J* self) {
    // Calls ejb on every group, which empties each one but keeps the groups themselves.
    uint index = 0u;
    while (true) {
      byte* begin = *(byte**)((byte*)self + 12);
      if (begin == null || index >= (uint)((*(byte**)((byte*)self + 16) - begin) >> 2)) {
        break;
      }
      ejb(efu(self, index));
      index++;
    }
  }
  public static unsafe void eid(N* self) {
    eie(self);
  }
  public static unsafe void eie(N* self) {
    // Removes ranges from the end until at most one is left; the loop ends only because each eja
    // call shrinks the count that is reread on every pass.
    while (true) {
      byte* begin = *(byte**)((byte*)self + 24);
      uint count = begin == null ? 0u : (uint)((*(byte**)((byte*)self + 28) - begin) >> 2);
      if (count <= 1u) {
        break;
      }
      eja(self, count - 1u);
    }
  }
  public static unsafe void eif(M* self) {
    eig(self);
  }
  public static unsafe void eih(M* self) {
    eii(self);
  }
  public static unsafe void eij(M* self) {
    eik(self);
  }
  public static unsafe void eil(M* self) {
    eim(self);
  }
  public static unsafe void ein(M* self, int Value) {
    // The setters for offsets 16, 20, 24 and 28 (ekg) call eif on change; offsets 29, 30 and 124
    // instead call eil, eij and eih.
    if (*(int*)((byte*)self + 16) != Value) {
      *(int*)((byte*)self + 16) = Value;
      eif(self);
    }
  }
  public static unsafe void eio(M* self, uint Value) {
    if (*(uint*)((byte*)self + 20) != Value) {
      *(uint*)((byte*)self + 20) = Value;
      eif(self);
    }
  }
  public static unsafe void eip(M* self, uint Value) {
    if (*(uint*)((byte*)self + 24) != Value) {
      *(uint*)((byte*)self + 24) = Value;
      eif(self);
    }
  }
  public static unsafe void eiq(M* self, [MarshalAs(UnmanagedType.U1)] bool Value) {
    if (*((byte*)self + 29) != (Value ? 1 : 0)) {
      *(bool*)((byte*)self + 29) = Value;
      eil(self);
    }
  }
  public static unsafe void eir(M* self, ushort Value) {
    if (*(ushort*)((byte*)self + 30) != Value) {
      *(ushort*)((byte*)self + 30) = Value;
      eij(self);
    }
  }
  public static unsafe void eit(M* self, [MarshalAs(UnmanagedType.U1)] bool Value) {
    if (*((byte*)self + 124) != (Value ? 1 : 0)) {
      *(bool*)((byte*)self + 124) = Value;
      eih(self);
    }
  }
  public static unsafe void eiw(N* self) {
    eix(self);
  }
  public static unsafe void eix(N* self) {
    ejd(*(J**)((byte*)self + 4), self);
  }
  public static unsafe void eiy(N* self, [MarshalAs(UnmanagedType.U1)] bool Value) {
    // On change, runs egt so the group's ranges are added to or removed from the bd.
    if (*((byte*)self + 16) != (Value ? 1 : 0)) {
      *(bool*)((byte*)self + 16) = Value;
      egt(self);
    }
  }
  public static unsafe void ejb(N* self) {
    // Like eie but goes down to zero, removing from the last index so the remaining indices stay
    // valid.
    while (true) {
      byte* begin = *(byte**)((byte*)self + 24);
      uint count = begin == null ? 0u : (uint)((*(byte**)((byte*)self + 28) - begin) >> 2);
      if (count == 0u) {
        break;
      }
      eja(self, count - 1u);
    }
  }
  public static unsafe void ejd(J* self, N* Sender) {
    eje(self, Sender);
  }
  public static unsafe void eje(J* self, N* Sender) {
    ekj(self);
    ehf(self);
  }
  public static unsafe void ejg(J* self) {
    // Removes every group from the last one back, rereading the count each time.
    while (true) {
      byte* begin = *(byte**)((byte*)self + 12);
      uint count = begin == null ? 0u : (uint)((*(byte**)((byte*)self + 16) - begin) >> 2);
      if (count == 0u) {
        break;
      }
      ejf(self, count - 1u);
    }
  }
  public static unsafe void ejh(J* self, uint Cookie) {
    // Cookie 0 removes all groups; an unknown cookie changes nothing.
    if (Cookie == 0u) {
      ejg(self);
    } else {
      int index = egc(self, Cookie);
      if (index >= 0) {
        ejf(self, (uint)index);
      }
    }
  }
  public static unsafe O* eji(J* self, uint Cookie, M* GroupAttributes, uint FromChar, uint ToChar) {
    // Passes the group that ege returns for Cookie and GroupAttributes to ejc, along with the
    // character bounds.
    return ejc(ege(self, Cookie, GroupAttributes), FromChar, ToChar);
  }
  public static unsafe void ekg(M* self, [MarshalAs(UnmanagedType.U1)] bool Value) {
    if (*((byte*)self + 28) != (Value ? 1 : 0)) {
      *(bool*)((byte*)self + 28) = Value;
      eif(self);
    }
  }
  public static uint ekh(uint Color) {
    // Inverts the low 24 bits and clears the top byte, e.g. 16711680 becomes 65535.
    return ~Color & 16777215u;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  public static unsafe bool eki(M* self) {
    return *((byte*)self + 124) != 0;
  }
  public static unsafe void ekj(J* self) {
    // Clears the bd first, then adds back every range in every group that ejy accepts, so ranges
    // that fail ejy drop out.
    ekk(self);
    uint groupIndex = 0u;
    while (true) {
      byte* groupsBegin = *(byte**)((byte*)self + 12);
      if (groupsBegin == null || groupIndex >= (uint)((*(byte**)((byte*)self + 16) - groupsBegin) >> 2)) {
        break;
      }
      N* group = efu(self, groupIndex);
      uint rangeIndex = 0u;
      while (true) {
        byte* rangesBegin = *(byte**)((byte*)group + 24);
        if (rangesBegin == null || rangeIndex >= (uint)((*(byte**)((byte*)group + 28) - rangesBegin) >> 2)) {
          break;
        }
        O* range = eiz(group, rangeIndex);
        if (ejy(range)) {
          ejw(*(bd**)((byte*)self + 24), range);
        }
        rangeIndex++;
      }
      groupIndex++;
    }
  }
  public static unsafe void ekk(J* self) {
    eju(*(bd**)((byte*)self + 24));
  }
  public static unsafe void ekl(K* self) {
    // Empties every group in the J at offset 164; ecx and ecy call this after the text is
    // replaced.
    ehz(*(J**)((byte*)self + 164));
  }
  public static unsafe void ekm(aw* self, K* TextBox, [MarshalAs(UnmanagedType.U1)] bool OutOfText) {
    uint length;
    // The length comes from ecw only when OutOfText is set, and 0 otherwise.
    if (OutOfText) {
      length = ecw(TextBox);
    } else {
      length = 0u;
    }
    *(uint*)((byte*)self + 4) = length;
    *(Q**)((byte*)self + 8) = (Q*)((byte*)TextBox + 20);
    *(int*)((byte*)self + 12) = *(int*)((byte*)TextBox + 112);
    *(int*)((byte*)self + 16) = *(int*)((byte*)TextBox + 116);
    *((byte*)self + 20) = *((byte*)TextBox + 120);
    *(sbyte*)((byte*)self + 21) = 0;
    *(sbyte*)((byte*)self + 24) = 0;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  public static unsafe bool ekz(ba* self) {
    return *((byte*)self + 32) != 0 && *(int*)((byte*)self + 12) != 0;
  }
}
