/*
 * Manages raw native memory at fixed byte offsets, pointers stored as 32-bit ints, for three kinds
 * of object: growable record arrays (data pointer at 0, count at 4, capacity at 8),
 * string-conversion holders with a small inline buffer, and zlib-style deflate, gzip file and
 * compression-buffer state. The array helpers share one layout, so a record's address is always
 * the data pointer plus index times a fixed stride. The gz functions share one stream block:
 * gzwrite, DoFlush and gzsetparams push output through a 16384-byte buffer into a FILE, and
 * gzclose flushes, appends two 4-byte trailer values, then releases everything through
 * DestroyGzStream. The deflate helpers work on one deflate state: deflateReset re-initialises it
 * before compression, and InitBlock and ScanTree fill frequency tables that later tree building
 * reads.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module
{
    /// <summary>
    /// The count sits at offset 4; offset 0 holds the data pointer and offset 8 the allocated
    /// capacity.
    /// </summary>
    public static unsafe int GetDocInfoCount(CDocInfoList* list)
    {
        return *(int*)((IntPtr)list + 4);
    }

    /// <summary>
    /// Frees the whole element buffer with one free call and zeroes count and capacity, leaving the
    /// list empty and reusable; a list whose buffer is already null only has its counters zeroed.
    /// </summary>
    public static unsafe void RemoveAllDocInfos(CDocInfoList* list)
    {
        uint buffer = *(uint*)list;
        if (buffer != 0u)
        {
            Module.free((void*)buffer);
            *(int*)list = 0;
        }
        *(int*)((IntPtr)list + 4) = 0;
        *(int*)((IntPtr)list + 8) = 0;
    }

    /// <summary>
    /// Each record is 1056 bytes, so index 3 lands 3168 bytes past the data pointer; the caller
    /// must pass an index below GetDocInfoCount, since the index is not compared with it.
    /// </summary>
    public static unsafe CDocInfo* GetDocInfoAt(CDocInfoList* list, int nIndex)
    {
        return (CDocInfo*)(nIndex * 1056 + *(int*)list);
    }

    /// <summary>
    /// Zeroes the data pointer, count and capacity so that the first AddPageInfo allocates and a
    /// later free sees a null buffer.
    /// </summary>
    [SpecialName]
    public static unsafe CPageInfoArray* ConstructPageInfoArray(CPageInfoArray* array)
    {
        *(int*)array = 0;
        *(int*)((IntPtr)array + 8) = 0;
        *(int*)((IntPtr)array + 4) = 0;
        return array;
    }

    /// <summary>
    /// Releases the array's storage by delegating to RemoveAllPageInfos.
    /// </summary>
    public static unsafe void DestructPageInfoArray(CPageInfoArray* array)
    {
        RemoveAllPageInfos(array);
    }

    public static unsafe int GetPageInfoCount(CPageInfoArray* array)
    {
        return *(int*)((IntPtr)array + 4);
    }

    /// <summary>
    /// Appends a copy of t, growing the buffer by realloc when count equals capacity; returns 1 on
    /// success and 0 when the allocation fails.
    /// </summary>
    public static unsafe int AddPageInfo(CPageInfoArray* array, CPageInfo* t)
    {
        int capacity;

        int size = *(int*)((IntPtr)array + 4);
        int allocated = *(int*)((IntPtr)array + 8);
        if (size == allocated)
        {
            // Capacity starts at 1 and then doubles, so successive growths give 1, 2, 4, 8 slots,
            // each slot 1088 bytes.
            if (allocated == 0)
            {
                capacity = 1;
            }
            else
            {
                capacity = size << 1;
            }
            CPageInfo* data = (CPageInfo*)Module.realloc((void*)(*(int*)array), (uint)(capacity * 1088));
            // On failure the old buffer, count and capacity are left untouched, so the array stays
            // valid and the caller only sees 0.
            if (data == null)
            {
                return 0;
            }
            *(int*)((IntPtr)array + 8) = capacity;
            *(int*)array = (int)data;
        }
        *(int*)((IntPtr)array + 4) = *(int*)((IntPtr)array + 4) + 1;
        // The count is raised first, so the new slot is the last one: with count 3 after the
        // increment the slot starts 2176 bytes into the buffer.
        int count = *(int*)((IntPtr)array + 4);
        int item = *(int*)array + count * 1088 - 1088;
        // The copy is built in place through the wrapper, which runs CopyPageInfo into the raw
        // slot.
        if (item != 0)
        {
            Module.ConstructPageInfoWrapper((CPageInfoArray.Wrapper*)item, t);
        }
        return 1;
    }

    /// <summary>
    /// Same addressing as the other getters with a 1088-byte stride; the index must be below
    /// GetPageInfoCount.
    /// </summary>
    public static unsafe CPageInfo* GetPageInfoAt(CPageInfoArray* array, int nIndex)
    {
        return (CPageInfo*)(nIndex * 1088 + *(int*)array);
    }

    [SpecialName]
    public static unsafe CstrInfoArray* ConstructStrInfoArray(CstrInfoArray* array)
    {
        *(int*)array = 0;
        *(int*)((IntPtr)array + 8) = 0;
        *(int*)((IntPtr)array + 4) = 0;
        return array;
    }

    /// <summary>
    /// Frees the element buffer and zeroes pointer, count and capacity, exactly as
    /// RemoveAllStrInfos does.
    /// </summary>
    public static unsafe void DestructStrInfoArray(CstrInfoArray* array)
    {
        uint buffer = *(uint*)array;
        if (buffer != 0u)
        {
            Module.free((void*)buffer);
            *(int*)array = 0;
        }
        *(int*)((IntPtr)array + 4) = 0;
        *(int*)((IntPtr)array + 8) = 0;
    }

    public static unsafe int GetStrInfoCount(CstrInfoArray* array)
    {
        return *(int*)((IntPtr)array + 4);
    }

    /// <summary>
    /// Empties the array while keeping it usable; a later add starts again from a null buffer.
    /// </summary>
    public static unsafe void RemoveAllStrInfos(CstrInfoArray* array)
    {
        uint buffer = *(uint*)array;
        if (buffer != 0u)
        {
            Module.free((void*)buffer);
            *(int*)array = 0;
        }
        *(int*)((IntPtr)array + 4) = 0;
        *(int*)((IntPtr)array + 8) = 0;
    }

    /// <summary>
    /// Records are 1072 bytes apart; no check against the stored count is made.
    /// </summary>
    public static unsafe CstrInfo* GetStrInfoAt(CstrInfoArray* array, int nIndex)
    {
        return (CstrInfo*)(nIndex * 1072 + *(int*)array);
    }

    /// <summary>
    /// The holder points either at its own inline buffer at offset 4 or at a heap block; only a
    /// heap block is handed to free.
    /// </summary>
    public static unsafe void DestructAnsiToWideStr(ATL.tCAnsiToWideStr* str)
    {
        uint buffer = *(uint*)str;
        if (!(buffer == (uint)((byte*)str + 4)))
        {
            Module.free((void*)buffer);
        }
    }

    /// <summary>
    /// Returns the current pointer, which after InitAnsiToWideStr is the inline buffer, a heap
    /// block, or null for a null input.
    /// </summary>
    public static unsafe ushort* GetAnsiToWideString(ATL.tCAnsiToWideStr* str)
    {
        return *(ushort**)str;
    }

    public static unsafe void DestructMultiByteStr(ATL.tCMultiByteStr* str)
    {
        uint buffer = *(uint*)str;
        if (!(buffer == (uint)((byte*)str + 4)))
        {
            Module.free((void*)buffer);
        }
    }

    public static unsafe sbyte* GetMultiByteString(ATL.tCMultiByteStr* str)
    {
        return *(sbyte**)str;
    }

    /// <summary>
    /// Builds a copy of t in place at slot nIndex, 460 bytes per slot; the slot must already lie
    /// inside allocated storage because the array is not grown here.
    /// </summary>
    public static unsafe void SetDocTaskAt(CDocTaskArray* array, int nIndex, CDocTask* t)
    {
        int item = nIndex * 460 + *(int*)array;
        if (item != 0)
        {
            Module.ConstructDocTaskWrapper((CDocTaskArray.Wrapper*)item, t);
        }
    }

    /// <summary>
    /// Same in-place copy pattern with 12-byte slots, handed to ConstructDetectInfoWrapper.
    /// </summary>
    public static unsafe void SetDetectInfoAt(CDetectInfoArray* array, int nIndex, CDetectInfo* t)
    {
        int item = nIndex * 12 + *(int*)array;
        if (item != 0)
        {
            Module.ConstructDetectInfoWrapper((CDetectInfoArray.Wrapper*)item, t);
        }
    }

    /// <summary>
    /// Same in-place copy pattern with 20-byte slots, handed to ConstructDisplayInfoWrapper.
    /// </summary>
    public static unsafe void SetDisplayInfoAt(CDispsInfoArray* array, int nIndex, CPageDisplayInfo* t)
    {
        int item = nIndex * 20 + *(int*)array;
        if (item != 0)
        {
            Module.ConstructDisplayInfoWrapper((CDispsInfoArray.Wrapper*)item, t);
        }
    }

    /// <summary>
    /// Overwrites slot nIndex with a copy of t without changing the count, unlike AddPageInfo which
    /// appends.
    /// </summary>
    public static unsafe void SetPageInfoAt(CPageInfoArray* array, int nIndex, CPageInfo* t)
    {
        int item = nIndex * 1088 + *(int*)array;
        if (item != 0)
        {
            Module.ConstructPageInfoWrapper((CPageInfoArray.Wrapper*)item, t);
        }
    }

    /// <summary>
    /// Converts an 8-bit string in code page nCodePage to UTF-16, writing into the buffer the
    /// pointer at offset 0 already names unless the string needs a heap block.
    /// </summary>
    public static unsafe void InitAnsiToWideStr(ATL.tCAnsiToWideStr* str, sbyte* psz, uint nCodePage)
    {
        // A null source leaves a null pointer, so GetAnsiToWideString then returns null.
        if (psz == null)
        {
            *(int*)str = 0;
            return;
        }
        // The length includes the terminator, so the converted output is terminated too.
        int length = Module.lstrlenA(psz) + 1;
        // Up to 128 characters stay in the preset inline buffer; longer input gets 2 bytes per
        // character, e.g. a 200-byte string gives 201 characters and a 402-byte block.
        if (length > 128)
        {
            int buffer = (int)Module.malloc((uint)(length << 1));
            *(int*)str = buffer;
            // The pointer is stored before the check, and an allocation failure throws through
            // ThrowHResult rather than converting into null.
            if (buffer == 0)
            {
                Module.ThrowHResult(-2147024882);
            }
        }
        Module.MultiByteToWideChar(nCodePage, 0u, psz, length, *(ushort**)str, length);
    }

    /// <summary>
    /// Converts a UTF-16 string to an 8-bit code page, sizing the output at two bytes per source
    /// character including the terminator.
    /// </summary>
    public static unsafe void InitMultiByteStr(ATL.tCMultiByteStr* str, ushort* psz, uint nCodePage)
    {
        if (psz == null)
        {
            *(int*)str = 0;
            return;
        }
        int length = Module.lstrlenW(psz) + 1;
        int byteCount = length << 1;
        // The threshold counts bytes, not characters: 100 characters plus terminator need 202
        // bytes and go to the heap, while 64 characters plus terminator need exactly 128 and stay
        // inline.
        if (byteCount > 128)
        {
            int buffer = (int)Module.malloc((uint)byteCount);
            *(int*)str = buffer;
            if (buffer == 0)
            {
                Module.ThrowHResult(-2147024882);
            }
        }
        // The output size passed is byteCount, matching whichever buffer was chosen above.
        Module.WideCharToMultiByte(nCodePage, 0u, psz, length, *(sbyte**)str, byteCount, null, null);
    }

    /// <summary>
    /// Placement-style constructor: the wrapper memory is filled by CopyDocTask and returned, with
    /// no allocation.
    /// </summary>
    [SpecialName]
    public static unsafe CDocTaskArray.Wrapper* ConstructDocTaskWrapper(CDocTaskArray.Wrapper* wrapper, CDocTask* _t)
    {
        Module.CopyDocTask((CDocTask*)wrapper, _t);
        return wrapper;
    }

    /// <summary>
    /// Placement-style constructor used by AddPageInfo and SetPageInfoAt; the copy comes from
    /// CopyPageInfo.
    /// </summary>
    [SpecialName]
    public static unsafe CPageInfoArray.Wrapper* ConstructPageInfoWrapper(CPageInfoArray.Wrapper* wrapper, CPageInfo* _t)
    {
        Module.CopyPageInfo((CPageInfo*)wrapper, _t);
        return wrapper;
    }

    /// <summary>
    /// Placement helpers ignore size and return the address they were given, so the caller owns the
    /// memory.
    /// </summary>
    public static unsafe void* PlaceDocTask(uint size, CDocTask* p)
    {
        return p;
    }

    public static unsafe void* PlaceDetectInfo(uint size, CDetectInfo* p)
    {
        return p;
    }

    public static unsafe void* PlaceDisplayInfo(uint size, CPageDisplayInfo* p)
    {
        return p;
    }

    public static unsafe void* PlaceDocInfo(uint size, CDocInfo* p)
    {
        return p;
    }

    public static unsafe void* PlacePageInfo(uint size, CPageInfo* p)
    {
        return p;
    }

    public static unsafe void* PlaceStrInfo(uint size, CstrInfo* p)
    {
        return p;
    }

    /// <summary>
    /// The flags are stored as a 16-bit value at offset 8, so only the low 16 bits of flags
    /// survive.
    /// </summary>
    public static unsafe void SetGzipFlags(CGzipCompress* compressor, int flags)
    {
        *(short*)((IntPtr)compressor + 8) = (short)flags;
    }

    /// <summary>
    /// The compressor embeds a compression buffer at offset 3460, and the level goes through
    /// SetBufferLevel, which caps it at 9.
    /// </summary>
    public static unsafe void SetGzipLevel(CGzipCompress* compressor, int level)
    {
        Module.SetBufferLevel((CCompressBuffer*)((IntPtr)compressor + 3460), (uint)level);
    }

    /// <summary>
    /// Each option is one byte, 1 or 0; the three options sit at offsets 10, 11 and 12.
    /// </summary>
    public static unsafe void SetGzipOptionA(CGzipCompress* compressor, [MarshalAs(UnmanagedType.U1)] bool on)
    {
        *(sbyte*)((IntPtr)compressor + 10) = (sbyte)(on ? 1 : 0);
    }

    public static unsafe void SetGzipOptionB(CGzipCompress* compressor, [MarshalAs(UnmanagedType.U1)] bool on)
    {
        *(sbyte*)((IntPtr)compressor + 11) = (sbyte)(on ? 1 : 0);
    }

    public static unsafe void SetGzipOptionC(CGzipCompress* compressor, [MarshalAs(UnmanagedType.U1)] bool on)
    {
        *(sbyte*)((IntPtr)compressor + 12) = (sbyte)(on ? 1 : 0);
    }

    /// <summary>
    /// Returns a pointer into the compressor itself at offset 2364, so the buffer lives exactly as
    /// long as the compressor.
    /// </summary>
    public static unsafe ushort* GetGzipNameBuffer(CGzipCompress* compressor)
    {
        return (ushort*)((IntPtr)compressor + 2364);
    }

    /// <summary>
    /// Points the holder at its inline buffer before InitWideCharStr runs, so that call can keep
    /// short strings inline and the destructor can tell inline from heap storage.
    /// </summary>
    [SpecialName]
    public static unsafe ATL.tCWideCharStr* ConstructWideCharStr(ATL.tCWideCharStr* str, ushort* psz)
    {
        *(int*)str = (int)((IntPtr)str + 4);
        Module.InitWideCharStr(str, psz);
        return str;
    }

    /// <summary>
    /// Frees only when the pointer has moved off the inline buffer at offset 4.
    /// </summary>
    public static unsafe void DestructWideCharStr(ATL.tCWideCharStr* str)
    {
        uint buffer = *(uint*)str;
        if (!(buffer == (uint)((byte*)str + 4)))
        {
            Module.free((void*)buffer);
        }
    }

    public static unsafe ushort* GetWideCharString(ATL.tCWideCharStr* str)
    {
        return *(ushort**)str;
    }

    /// <summary>
    /// Same order as ConstructWideCharStr: the inline pointer must be set first because
    /// InitMultiByteStr writes through it for short strings.
    /// </summary>
    [SpecialName]
    public static unsafe ATL.tCMultiByteStr* ConstructMultiByteStr(ATL.tCMultiByteStr* str, ushort* psz, uint nCodePage)
    {
        *(int*)str = (int)((IntPtr)str + 4);
        Module.InitMultiByteStr(str, psz, nCodePage);
        return str;
    }

    /// <summary>
    /// Computes an Adler-32 checksum continuing from adler: low is one plus the sum of bytes and
    /// high the sum of the running low values, both mod 65521, packed as high&lt;&lt;16|low.
    /// </summary>
    public static unsafe uint adler32(uint adler, byte* buffer, uint length)
    {
        uint low = adler & 65535u;
        uint high = adler >> 16;
        // A null buffer returns 1, the starting checksum value, whatever adler was passed.
        if (buffer == null)
        {
            return 1u;
        }
        // Zero length returns the incoming checksum unchanged.
        if (length <= 0u)
        {
            return high << 16 | low;
        }
        do
        {
            int chunk;
            // At most 5552 bytes are summed before reducing, which keeps high from overflowing 32
            // bits between the modulo steps.
            if (length < 5552u)
            {
                chunk = (int)length;
            }
            else
            {
                chunk = 5552;
            }
            length -= (uint)chunk;
            if (chunk >= 16)
            {
                // Whole 16-byte blocks are unrolled first and the remainder below 16 is handled
                // one byte at a time after them.
                uint blocks = (uint)(chunk >> 4);
                chunk = (int)blocks * -16 + chunk;
                do
                {
                    low += (uint)(*buffer);
                    high += low;
                    low += (uint)buffer[1];
                    high += low;
                    low += (uint)buffer[2];
                    high += low;
                    low += (uint)buffer[3];
                    high += low;
                    low += (uint)buffer[4];
                    high += low;
                    low += (uint)buffer[5];
                    high += low;
                    low += (uint)buffer[6];
                    high += low;
                    low += (uint)buffer[7];
                    high += low;
                    low += (uint)buffer[8];
                    high += low;
                    low += (uint)buffer[9];
                    high += low;
                    low += (uint)buffer[10];
                    high += low;
                    low += (uint)buffer[11];
                    high += low;
                    low += (uint)buffer[12];
                    high += low;
                    low += (uint)buffer[13];
                    high += low;
                    low += (uint)buffer[14];
                    high += low;
                    low += (uint)buffer[15];
                    high += low;
                    buffer += 16;
                    blocks -= 1u;
                }
                while (blocks > 0u);
            }
            if (chunk != 0)
            {
                do
                {
                    low += (uint)(*buffer);
                    buffer++;
                    high += low;
                    chunk--;
                }
                while (chunk != 0);
            }
            // Reducing once per chunk is enough; for example adler 1 and the single byte 97 give
            // low 98 and high 98, returned as 0x00620062.
            low %= 65521u;
            high %= 65521u;
        }
        while (length > 0u);
        return high << 16 | low;
    }

    /// <summary>
    /// Forwards to compress2 with level -1.
    /// </summary>
    public static unsafe int compress(byte* dest, uint* destLength, byte* source, uint sourceLength)
    {
        return Module.compress2(dest, destLength, source, sourceLength, -1);
    }

    /// <summary>
    /// Forwards to deflateInit2_ with the fixed arguments 8, 15, 8 and 0 and the caller's level.
    /// </summary>
    public static unsafe int deflateInit_(z_stream* stream, int level, sbyte* version, int streamSize)
    {
        return Module.deflateInit2_(stream, level, 8, 15, 8, 0, version, streamSize);
    }

    /// <summary>
    /// Puts an initialised deflate stream back to its start state without freeing memory; returns
    /// 0, or -2 when the stream, its state or either callback word at offsets 32 and 36 is missing.
    /// </summary>
    public static unsafe int deflateReset(z_stream* stream)
    {
        if (stream != null)
        {
            deflate_state* state = *(deflate_state**)((IntPtr)stream + 28);
            if (state != null)
            {
                if (*(int*)((IntPtr)stream + 32) != 0)
                {
                    if (*(int*)((IntPtr)stream + 36) != 0)
                    {
                        *(int*)((IntPtr)stream + 20) = 0;
                        *(int*)((IntPtr)stream + 8) = 0;
                        *(int*)((IntPtr)stream + 24) = 0;
                        *(int*)((IntPtr)stream + 44) = 2;
                        *(int*)((IntPtr)state + 20) = 0;
                        *(int*)((IntPtr)state + 16) = *(int*)((IntPtr)state + 8);
                        // A negative value at state offset 24 is cleared to 0 before it chooses
                        // the starting status.
                        if (*(int*)((IntPtr)state + 24) < 0)
                        {
                            *(int*)((IntPtr)state + 24) = 0;
                        }
                        IntPtr status = (IntPtr)state + 4;
                        int initialStatus;
                        // The status word becomes 42 when that value is zero and 113 otherwise.
                        if (*(int*)((IntPtr)state + 24) == 0)
                        {
                            initialStatus = 42;
                        }
                        else
                        {
                            initialStatus = 113;
                        }
                        *(int*)status = initialStatus;
                        *(int*)((IntPtr)stream + 48) = 1;
                        *(int*)((IntPtr)state + 32) = 0;
                        // The stream checksum at offset 48 is set to 1 above; then the tree layer
                        // and the match finder are re-initialised, in that order.
                        Module._tr_init(state);
                        Module.InitLongestMatch(state);
                        return 0;
                    }
                }
            }
        }
        return -2;
    }

    /// <summary>
    /// Walks the hash chain from curMatch and returns the longest match length found for the string
    /// at strStart, storing the start of the best match at state offset 104; the result never
    /// exceeds the lookahead.
    /// </summary>
    public static unsafe uint LongestMatch(deflate_state* state, uint curMatch)
    {
        uint chainLength = (uint)(*(int*)((IntPtr)state + 116));
        int strStart = *(int*)((IntPtr)state + 100);
        int window = *(int*)((IntPtr)state + 48);
        byte* scan = (byte*)(strStart + window);
        int bestLength = *(int*)((IntPtr)state + 112);
        int niceMatch = *(int*)((IntPtr)state + 136);
        uint windowSize = (uint)(*(int*)((IntPtr)state + 36));
        uint limit;
        // Candidates must lie more than windowSize-262 bytes behind strStart; when strStart is
        // smaller the limit is 0, so only position 0 and the end of the chain stop the walk.
        if ((uint)strStart > windowSize - 262u)
        {
            limit = (uint)strStart - windowSize + 262u;
        }
        else
        {
            limit = 0u;
        }
        ushort* prev = *(ushort**)((IntPtr)state + 56);
        uint windowMask = (uint)(*(int*)((IntPtr)state + 44));
        byte* strEnd = (byte*)(strStart + window + 258);
        // The bytes at bestLength-1 and bestLength are cached because a candidate that differs
        // there cannot beat the current best, letting most candidates be rejected in one compare.
        byte scanEnd1 = scan[bestLength - 1];
        byte scanEnd = scan[bestLength];
        // Once the best length reaches the threshold at offset 132, only a quarter of the chain is
        // searched.
        if ((uint)bestLength >= (uint)(*(int*)((IntPtr)state + 132)))
        {
            chainLength >>= 2;
        }
        uint lookahead = (uint)(*(int*)((IntPtr)state + 108));
        // No match may run past the available lookahead, so the early-exit target is capped by it.
        if ((uint)niceMatch > lookahead)
        {
            niceMatch = (int)lookahead;
        }
        do
        {
            byte* match = (byte*)(window + (int)curMatch);
            // Cheap checks first: end bytes of the current best, then the first byte, then the
            // second.
            if (match[bestLength] == scanEnd && match[bestLength - 1] == scanEnd1 && *match == *scan)
            {
                match++;
                if (*match == scan[1])
                {
                    scan += 2;
                    match++;
                    do
                    {
                        scan++;
                        match++;
                        if (*scan != *match)
                        {
                            break;
                        }
                        scan++;
                        match++;
                        if (*scan != *match)
                        {
                            break;
                        }
                        scan++;
                        match++;
                        if (*scan != *match)
                        {
                            break;
                        }
                        scan++;
                        match++;
                        if (*scan != *match)
                        {
                            break;
                        }
                        scan++;
                        match++;
                        if (*scan != *match)
                        {
                            break;
                        }
                        scan++;
                        match++;
                        if (*scan != *match)
                        {
                            break;
                        }
                        scan++;
                        match++;
                        if (*scan != *match)
                        {
                            break;
                        }
                        scan++;
                        match++;
                    }
                    while (*scan == *match && scan < strEnd);
                    // The compare loop can overshoot, so the length is measured from strEnd:
                    // stopping 10 bytes before strEnd gives 258-10 = 248; scan is then moved back
                    // to the string start.
                    int length = (int)(scan - strEnd) + 258;
                    scan = strEnd - 258;
                    if (length > bestLength)
                    {
                        *(int*)((IntPtr)state + 104) = (int)curMatch;
                        bestLength = length;
                        // Reaching niceMatch ends the search; otherwise the cached end bytes move
                        // to the new best length.
                        if (length >= niceMatch)
                        {
                            break;
                        }
                        scanEnd1 = scan[length - 1];
                        scanEnd = scan[length];
                    }
                }
            }
            // prev links each window position to the previous one with the same hash, indexed by
            // the window mask.
            curMatch = prev[windowMask & curMatch];
            if (curMatch <= limit)
            {
                break;
            }
            chainLength -= 1u;
        }
        while (chainLength != 0u);
        // A match found in stale bytes beyond the lookahead is cut down to the lookahead length.
        if ((uint)bestLength <= lookahead)
        {
            return (uint)bestLength;
        }
        return lookahead;
    }

    /// <summary>
    /// Opens by path through OpenGzStream, passing -1 as its third argument.
    /// </summary>
    public static unsafe void* gzopen(sbyte* path, sbyte* mode)
    {
        return Module.OpenGzStream(path, mode, -1);
    }

    /// <summary>
    /// Changes compression level and strategy mid-stream; only streams whose mode byte at offset 92
    /// is 119 are accepted, others return -2.
    /// </summary>
    public static unsafe int gzsetparams(void* file, int level, int strategy)
    {
        if (file != null)
        {
            if (*(sbyte*)((IntPtr)file + 92) == 119)
            {
                // With no output space left, the full 16384-byte buffer is written to the file
                // first so the call below has room; a short write records -1 as the stream error
                // but does not stop the call.
                if (*(int*)((IntPtr)file + 16) == 0)
                {
                    int buffer = *(int*)((IntPtr)file + 72);
                    *(int*)((IntPtr)file + 12) = buffer;
                    if (Module.fwrite((void*)buffer, 1u, 16384u, *(FILE**)((IntPtr)file + 64)) != 16384u)
                    {
                        *(int*)((IntPtr)file + 56) = -1;
                    }
                    *(int*)((IntPtr)file + 16) = 16384;
                }
                return Module.deflateParams((z_stream*)file, level, strategy);
            }
        }
        return -2;
    }

    /// <summary>
    /// Releases everything a gz stream owns and the stream block itself, returning 0, the first
    /// failure found, or -2 for null.
    /// </summary>
    public static unsafe int DestroyGzStream(gz_stream* stream)
    {
        int result = 0;
        if (stream == null)
        {
            return -2;
        }
        uint message = *(uint*)((IntPtr)stream + 80);
        if (message != 0u)
        {
            Module.free((void*)message);
        }
        // The compressor or decompressor is ended only when the state pointer is set, choosing
        // deflateEnd for mode byte 119 and inflateEnd for 114.
        if (*(int*)((IntPtr)stream + 28) != 0)
        {
            sbyte mode = *(sbyte*)((IntPtr)stream + 92);
            if (mode != 119)
            {
                if (mode == 114)
                {
                    result = Module.inflateEnd((z_stream*)stream);
                }
            }
            else
            {
                result = Module.deflateEnd((z_stream*)stream);
            }
        }
        uint file = *(uint*)((IntPtr)stream + 64);
        if (file != 0u)
        {
            // A failing fclose gives -1 unless errno is 29.
            if (Module.fclose((FILE*)file) != 0 && *Module._errno() != 29)
            {
                result = -1;
            }
        }
        // A negative stored stream error takes priority over the results above.
        int error = *(int*)((IntPtr)stream + 56);
        if (error < 0)
        {
            result = error;
        }
        // The input buffer, output buffer and path copy are freed last; the stream must not be
        // used after this call.
        uint inputBuffer = *(uint*)((IntPtr)stream + 68);
        if (inputBuffer != 0u)
        {
            Module.free((void*)inputBuffer);
        }
        uint outputBuffer = *(uint*)((IntPtr)stream + 72);
        if (outputBuffer != 0u)
        {
            Module.free((void*)outputBuffer);
        }
        uint path = *(uint*)((IntPtr)stream + 84);
        if (path != 0u)
        {
            Module.free((void*)path);
        }
        Module.free(stream);
        return result;
    }

    /// <summary>
    /// Reads one byte at a time until a newline, end of data or a full buffer; the newline is kept
    /// and the result is always terminated.
    /// </summary>
    public static unsafe sbyte* gzgets(void* file, sbyte* buffer, int length)
    {
        sbyte* start = buffer;
        if (buffer != null && length > 0)
        {
            sbyte ch;
            do
            {
                // length is counted down before each read, so one byte is always left for the
                // terminator: a buffer of size 1 yields an empty string and returns buffer.
                length--;
                if (length <= 0 || Module.gzread(file, buffer, 1u) != 1)
                {
                    break;
                }
                ch = *buffer;
                buffer++;
            }
            while (ch != 10);
            *buffer = 0;
            // Null is returned only when nothing was read and the stop came from gzread rather
            // than from a full buffer.
            if (start == buffer && length > 0)
            {
                return null;
            }
            return start;
        }
        return null;
    }

    /// <summary>
    /// Compresses length bytes from buffer into the file and returns how many were consumed, or -2
    /// for null or a non-119 mode.
    /// </summary>
    public static unsafe int gzwrite(void* file, void* buffer, uint length)
    {
        if (file != null)
        {
            if (*(sbyte*)((IntPtr)file + 92) == 119)
            {
                *(int*)file = (int)buffer;
                *(int*)((IntPtr)file + 4) = (int)length;
                if (length != 0u)
                {
                    do
                    {
                        // When the output space at offset 16 is used up, all 16384 bytes are
                        // written out and the output pointer and space are reset before deflating
                        // more.
                        if (*(int*)((IntPtr)file + 16) == 0)
                        {
                            int output = *(int*)((IntPtr)file + 72);
                            *(int*)((IntPtr)file + 12) = output;
                            if (Module.fwrite((void*)output, 1u, 16384u, *(FILE**)((IntPtr)file + 64)) != 16384u)
                            {
                                *(int*)((IntPtr)file + 56) = -1;
                                break;
                            }
                            *(int*)((IntPtr)file + 16) = 16384;
                        }
                        // Each pass runs deflate with flush value 0 and stores its result as the
                        // stream error; any non-zero result stops the loop with input left over.
                        int status = Module.deflate((z_stream*)file, 0);
                        *(int*)((IntPtr)file + 56) = status;
                        if (status != 0)
                        {
                            break;
                        }
                    }
                    while (*(int*)((IntPtr)file + 4) != 0);
                }
                *(int*)((IntPtr)file + 76) = (int)Module.crc32((uint)(*(int*)((IntPtr)file + 76)), (byte*)buffer, length);
                // The checksum covers all length bytes even when the loop stopped early; the
                // return value is length minus the unconsumed count at offset 4.
                return (int)length - *(int*)((IntPtr)file + 4);
            }
        }
        return -2;
    }

    /// <summary>
    /// Writes the terminated string without its terminator, returning gzwrite's result.
    /// </summary>
    public static unsafe int gzputs(void* file, sbyte* text)
    {
        uint length = Module.strlen(text);
        return Module.gzwrite(file, text, length);
    }

    /// <summary>
    /// Drives deflate with the given flush value until it neither fills the output buffer nor
    /// reports anything but 0 or 1, writing output to the file after every pass.
    /// </summary>
    public static unsafe int DoFlush(void* file, int flush)
    {
        uint length;
        int done = 0;
        if (file != null)
        {
            if (*(sbyte*)((IntPtr)file + 92) == 119)
            {
                *(int*)((IntPtr)file + 4) = 0;
                while (true)
                {
                    // Pending output is 16384 minus the free space, e.g. 16384-4000 = 12384 bytes
                    // are written when 4000 bytes are still free.
                    length = (uint)(16384 - *(int*)((IntPtr)file + 16));
                    if (length != 0u)
                    {
                        if (Module.fwrite((void*)(*(int*)((IntPtr)file + 72)), 1u, length, *(FILE**)((IntPtr)file + 64)) != length)
                        {
                            *(int*)((IntPtr)file + 56) = -1;
                            return -1;
                        }
                        *(int*)((IntPtr)file + 12) = *(int*)((IntPtr)file + 72);
                        *(int*)((IntPtr)file + 16) = 16384;
                    }
                    if (done != 0)
                    {
                        break;
                    }
                    // The loop body writes before deflating, so once done is set one more pass
                    // writes the final output and then exits.
                    int status = Module.deflate((z_stream*)file, flush);
                    *(int*)((IntPtr)file + 56) = status;
                    // If there was nothing pending and deflate returns -5, that result is treated
                    // as 0.
                    if (length == 0u)
                    {
                        if (status == -5)
                        {
                            *(int*)((IntPtr)file + 56) = 0;
                        }
                    }
                    // Finished when deflate left free space in the buffer or returned 1.
                    done = ((*(int*)((IntPtr)file + 16) != 0 || *(int*)((IntPtr)file + 56) == 1) ? 1 : 0);
                    int current = *(int*)((IntPtr)file + 56);
                    if (current != 0 && current != 1)
                    {
                        break;
                    }
                }
                // A final result of 1 is reported as 0; any other stored value is returned as is.
                int result = *(int*)((IntPtr)file + 56);
                if (result != 1)
                {
                    return result;
                }
                return 0;
            }
        }
        return -2;
    }

    /// <summary>
    /// After a successful DoFlush the C runtime buffer of the file is flushed as well; a DoFlush
    /// error returns before that.
    /// </summary>
    public static unsafe int gzflush(void* file, int flush)
    {
        int error = Module.DoFlush(file, flush);
        if (error != 0)
        {
            return error;
        }
        // No null check is made here, so a null file must already have been rejected by DoFlush,
        // which returns -2 for it.
        Module.fflush(*(FILE**)((IntPtr)file + 64));
        int status = *(int*)((IntPtr)file + 56);
        if (status == 1)
        {
            return 0;
        }
        return status;
    }

    /// <summary>
    /// Only streams with mode byte 114 can be rewound; error, end flag and input count are cleared,
    /// the input pointer returns to the input buffer and the checksum is restarted.
    /// </summary>
    public static unsafe int gzrewind(void* file)
    {
        if (file != null)
        {
            if (*(sbyte*)((IntPtr)file + 92) == 114)
            {
                *(int*)((IntPtr)file + 56) = 0;
                *(int*)((IntPtr)file + 60) = 0;
                *(int*)((IntPtr)file + 4) = 0;
                *(int*)file = *(int*)((IntPtr)file + 68);
                *(int*)((IntPtr)file + 76) = (int)Module.crc32(0u, null, 0u);
                // When the start offset at 96 is zero the file is rewound with no inflateReset;
                // otherwise the decompressor is reset and the file is seeked to that offset.
                if (*(int*)((IntPtr)file + 96) == 0)
                {
                    Module.rewind(*(FILE**)((IntPtr)file + 64));
                    return 0;
                }
                Module.inflateReset((z_stream*)file);
                return Module.fseek(*(FILE**)((IntPtr)file + 64), *(int*)((IntPtr)file + 96), 0);
            }
        }
        return -1;
    }

    /// <summary>
    /// Reports the position via gzseek with offset 0 and origin 1, the current position.
    /// </summary>
    public static unsafe int gztell(void* file)
    {
        return Module.gzseek(file, 0, 1);
    }

    /// <summary>
    /// Returns the end flag at offset 60 for mode byte 114 and 0 otherwise.
    /// </summary>
    public static unsafe int gzeof(void* file)
    {
        if (file != null)
        {
            if (*(sbyte*)((IntPtr)file + 92) == 114)
            {
                return *(int*)((IntPtr)file + 60);
            }
        }
        return 0;
    }

    /// <summary>
    /// Writes value as four bytes, least significant first: 0x12345678 goes out as 78 56 34 12.
    /// </summary>
    public static unsafe void PutLong(FILE* file, uint value)
    {
        uint remaining = 4u;
        do
        {
            Module.fputc((int)value & 255, file);
            value >>= 8;
            remaining -= 1u;
        }
        while (remaining > 0u);
    }

    /// <summary>
    /// Reads four bytes from the stream and assembles them least significant first, the inverse of
    /// PutLong.
    /// </summary>
    public static unsafe uint GetLong(gz_stream* stream)
    {
        uint value = (uint)Module.GetByte(stream);
        value = (uint)(Module.GetByte(stream) * 256) + value;
        value = (uint)(Module.GetByte(stream) * 65536) + value;
        // Only the fourth byte is checked for end of data, which sets the stored error to -3.
        int last = Module.GetByte(stream);
        if (last == -1)
        {
            *(int*)((IntPtr)stream + 56) = -3;
        }
        return (uint)(last * 16777216) + value;
    }

    /// <summary>
    /// For mode byte 119 the remaining data is flushed with flush value 4, then the checksum at 76
    /// and the total at offset 8 are appended; the stream is destroyed in every case.
    /// </summary>
    public static unsafe int gzclose(void* file)
    {
        if (file == null)
        {
            return -2;
        }
        if (*(sbyte*)((IntPtr)file + 92) == 119)
        {
            // If the final flush fails, the trailer is skipped and the stream is destroyed at
            // once.
            if (Module.DoFlush(file, 4) != 0)
            {
                return Module.DestroyGzStream((gz_stream*)file);
            }
            Module.PutLong(*(FILE**)((IntPtr)file + 64), (uint)(*(int*)((IntPtr)file + 76)));
            Module.PutLong(*(FILE**)((IntPtr)file + 64), (uint)(*(int*)((IntPtr)file + 8)));
        }
        return Module.DestroyGzStream((gz_stream*)file);
    }

    /// <summary>
    /// Returns 1 when the first word of the block state equals 1, otherwise 0.
    /// </summary>
    public static unsafe int inflate_blocks_sync_point(inflate_blocks_state* blocks)
    {
        if (*(int*)blocks != 1)
        {
            return 0;
        }
        return 1;
    }

    /// <summary>
    /// Forwards to inflateInit2_ with a fixed second argument of 15.
    /// </summary>
    public static unsafe int inflateInit_(z_stream* stream, sbyte* version, int streamSize)
    {
        return Module.inflateInit2_(stream, 15, version, streamSize);
    }

    /// <summary>
    /// Does nothing and returns; available wherever a no-op callback is needed.
    /// </summary>
    public static void EmptyCallback()
    {
    }

    /// <summary>
    /// Starts a new block: zeroes the frequency field of 286, 30 and 19 entries in three tables
    /// (4-byte stride), sets entry 256 of the first table, at offset 140+256*4 = 1164, to 1, and
    /// zeroes the four counters at 5784 to 5800.
    /// </summary>
    public static unsafe void InitBlock(deflate_state* state)
    {
        short* literalTree = (short*)((IntPtr)state + 140);
        uint literalCount = 286u;
        do
        {
            *literalTree = 0;
            literalTree = (short*)((IntPtr)literalTree + 4);
            literalCount -= 1u;
        }
        while (literalCount > 0u);
        short* distanceTree = (short*)((IntPtr)state + 2432);
        uint distanceCount = 30u;
        do
        {
            *distanceTree = 0;
            distanceTree = (short*)((IntPtr)distanceTree + 4);
            distanceCount -= 1u;
        }
        while (distanceCount > 0u);
        short* bitLengthTree = (short*)((IntPtr)state + 2676);
        uint bitLengthCount = 19u;
        do
        {
            *bitLengthTree = 0;
            bitLengthTree = (short*)((IntPtr)bitLengthTree + 4);
            bitLengthCount -= 1u;
        }
        while (bitLengthCount > 0u);
        *(short*)((IntPtr)state + 1164) = 1;
        *(int*)((IntPtr)state + 5796) = 0;
        *(int*)((IntPtr)state + 5792) = 0;
        *(int*)((IntPtr)state + 5800) = 0;
        *(int*)((IntPtr)state + 5784) = 0;
    }

    /// <summary>
    /// Tallies how the code lengths of tree entries 0 to maxCode would be run-length coded, adding
    /// to the frequency table at offset 2676; entries 16, 17 and 18 of that table, at 2740, 2744
    /// and 2748, count the three repeat codes.
    /// </summary>
    public static unsafe void ScanTree(deflate_state* state, ct_data* tree, int maxCode)
    {
        int previousLength = -1;
        int currentLength;
        int nextLength = (int)(*(ushort*)((IntPtr)tree + 2));
        int count = 0;
        int maxCount = 7;
        int minCount = 4;
        // The limits depend on what follows: zero runs may reach 138 with at least 3, runs of the
        // same nonzero length 6 after a first copy, otherwise 7 with at least 4.
        if (nextLength == 0)
        {
            maxCount = 138;
            minCount = 3;
        }
        *(short*)((IntPtr)tree + maxCode * 4 + 6) = unchecked((short)65535);
        // The length slot after the last entry was just set to 65535, a value no real length has,
        // so the last run always ends at maxCode.
        if (0 <= maxCode)
        {
            byte* entry = (byte*)tree + 6;
            uint remaining = (uint)(maxCode + 1);
            do
            {
                currentLength = nextLength;
                nextLength = (int)(*(ushort*)entry);
                count++;
                // A run closes when it hits the maximum or the next length differs; e.g. five
                // entries of length 5 add one to entry 5 for the first copy and one to entry 16
                // for the four repeats.
                if (count >= maxCount || currentLength != nextLength)
                {
                    // Runs too short for a repeat code are counted as that many plain lengths.
                    if (count < minCount)
                    {
                        short* frequency = (short*)((IntPtr)state + currentLength * 4 + 2676);
                        *frequency = (short)(*(ushort*)frequency + count);
                    }
                    else if (currentLength != 0)
                    {
                        // A nonzero run that repeats the previous run's length needs no leading
                        // copy, only the repeat code.
                        if (currentLength != previousLength)
                        {
                            short* frequency = (short*)((IntPtr)state + currentLength * 4 + 2676);
                            *frequency = (short)(*(ushort*)frequency + 1);
                        }
                        *(short*)((IntPtr)state + 2740) = (short)(*(ushort*)((IntPtr)state + 2740) + 1);
                    }
                    else if (count <= 10)
                    {
                        *(short*)((IntPtr)state + 2744) = (short)(*(ushort*)((IntPtr)state + 2744) + 1);
                    }
                    else
                    {
                        *(short*)((IntPtr)state + 2748) = (short)(*(ushort*)((IntPtr)state + 2748) + 1);
                    }
                    count = 0;
                    previousLength = currentLength;
                    // The limits for the next run are chosen from the length that follows.
                    if (nextLength == 0)
                    {
                        maxCount = 138;
                        minCount = 3;
                    }
                    else if (currentLength == nextLength)
                    {
                        maxCount = 6;
                        minCount = 3;
                    }
                    else
                    {
                        maxCount = 7;
                        minCount = 4;
                    }
                }
                entry += 4;
                remaining -= 1u;
            }
            while (remaining > 0u);
        }
    }

    /// <summary>
    /// Reverses the low length bits of code, e.g. code 6 (110) with length 3 gives 3 (011); length
    /// must be at least 1 because the loop body runs before the test.
    /// </summary>
    public static uint ReverseBits(uint code, int length)
    {
        uint result = 0u;
        do
        {
            result |= (code & 1u);
            code >>= 1;
            result *= 2u;
            length--;
        }
        while (length > 0);
        return result >> 1;
    }

    /// <summary>
    /// Allocation callback that ignores opaque and forwards to calloc, so memory comes back zeroed.
    /// </summary>
    public static unsafe void* zcalloc(void* opaque, uint items, uint size)
    {
        return Module.calloc(items, size);
    }

    /// <summary>
    /// Matching release callback; opaque is ignored.
    /// </summary>
    public static unsafe void zcfree(void* opaque, void* address)
    {
        Module.free(address);
    }

    /// <summary>
    /// Returns the stored level at offset 76, which SetBufferLevel keeps between 0 and 9.
    /// </summary>
    public static unsafe uint GetBufferLevel(CCompressBuffer* buffer)
    {
        return (uint)(*(int*)((IntPtr)buffer + 76));
    }

    /// <summary>
    /// Flushes pending data first so the size at offset 68 includes everything written so far.
    /// </summary>
    public static unsafe uint GetBufferSize(CCompressBuffer* buffer)
    {
        Module.FlushBuffer(buffer, false);
        return (uint)(*(int*)((IntPtr)buffer + 68));
    }

    public static unsafe void* GetBufferData(CCompressBuffer* buffer)
    {
        Module.FlushBuffer(buffer, false);
        return (void*)(*(int*)((IntPtr)buffer + 60));
    }

    /// <summary>
    /// Frees the data block at 60 and zeroes the data pointer and the words at 68 and 64, so size
    /// queries then report zero.
    /// </summary>
    public static unsafe void FreeBuffer(CCompressBuffer* buffer)
    {
        uint data = *(uint*)((IntPtr)buffer + 60);
        if (data != 0u)
        {
            Module.free((void*)data);
        }
        *(int*)((IntPtr)buffer + 60) = 0;
        *(int*)((IntPtr)buffer + 68) = 0;
        *(int*)((IntPtr)buffer + 64) = 0;
    }

    /// <summary>
    /// Levels above 9 are stored as 9; e.g. 12 becomes 9 while 6 is kept.
    /// </summary>
    public static unsafe void SetBufferLevel(CCompressBuffer* buffer, uint Value)
    {
        if (Value <= 9u)
        {
            *(int*)((IntPtr)buffer + 76) = (int)Value;
            return;
        }
        *(int*)((IntPtr)buffer + 76) = 9;
    }

    /// <summary>
    /// Pending data is flushed under the old option before the option byte at offset 80 changes.
    /// </summary>
    public static unsafe void SetBufferOption(CCompressBuffer* buffer, [MarshalAs(UnmanagedType.U1)] bool Value)
    {
        Module.FlushBuffer(buffer, false);
        *(sbyte*)((IntPtr)buffer + 80) = (sbyte)(Value ? 1 : 0);
    }
}
