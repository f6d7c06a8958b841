/*
 * Declares native entry points in crpe32.dll for opening the print engine and print jobs, finding
 * subreports, reading graph and picture object information, and reading error codes.
 * PEOpenPrintJob returns a short job number, which the other calls take as their first argument.
 * GetPictureAsBitmap copies a picture object's image data out of native memory and puts a 14-byte
 * BMP file header in front of it. This produces a byte array that can be read as a complete BMP
 * file.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;

internal class PrintEngine
{
    [DllImport("crpe32.dll")]
    public static extern bool PEOpenEngine();

    [DllImport("crpe32.dll")]
    public static extern short PEOpenPrintJob(string reportName);

    [DllImport("crpe32.dll")]
    public static extern short PEClosePrintJob(short printJobNumber);

    [DllImport("crpe32.dll")]
    public static extern short PEGetErrorCode(short printJobNumber);

    #region Subreports

    [DllImport("crpe32.dll", CharSet = CharSet.Unicode)]
    public static extern short PEGetNthSubreportInSection(short printJobNumber, short sectionCode, short index);

    public struct SubreportInfo
    {
        public short Version;
        /// <summary>
        /// Inlined as a fixed buffer of 128 characters, matching the native struct layout.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string Name;
        public short Left;
        public short Top;
        public short Width;
        public short Height;
    }

    [DllImport("crpe32.dll")]
    public static extern bool PEGetSubreportInfo(short printJobNumber, short sectionCode, ref SubreportInfo info);

    [DllImport("crpe32.dll", CharSet = CharSet.Unicode)]
    public static extern short PEOpenSubreport(short printJobNumber, string subreportName);

    #endregion


    #region Graphic

    [StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct GraphDataInfo
    {
        public short Version;
        public short GraphType;
        public short ColumnCount;
        public short RowCount;
        public short Flags;
    }


    [DllImport("crpe32.dll", CharSet = CharSet.Unicode)]
    public static extern bool PEGetGraphDataInfo(short printJobNumber, short sectionCode, short index, ref GraphDataInfo info);


    [DllImport("crpe32.dll")]
    public static extern short PEGetNthObjectInSection(short printJobNumber, short sectionCode, short index);

    [DllImport("crpe32.dll", CharSet = CharSet.Unicode)]
    public static extern bool PEGetPictureObjectInfo(short printJobNumber, int objectIndex, ref PictureObjectInfo info);

    [StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct PictureObjectInfo
    {
        public short StructSize;
        public short ImageType;
        public IntPtr DataHandle;
        public Int32 DataLength;
    }
    /// <summary>
    /// Resolves the index of the object within the section, then asks for its picture information.
    /// StructSize must be set first so the native side knows the size of the struct it is filling.
    /// A zero data handle returns null. Otherwise the data is copied into the array after a 14-byte
    /// gap, and that gap is then filled in as the file header.
    /// </summary>
    public static byte[] GetPictureAsBitmap(short printJob, short section, short index)
    {
        short objectIndex = PEGetNthObjectInSection(printJob, section, index);
        PictureObjectInfo info = default(PictureObjectInfo);
        info.StructSize = (short)Marshal.SizeOf(info);
        PEGetPictureObjectInfo(printJob, objectIndex, ref info);

        if (info.DataHandle.ToInt32() == 0)
        {
            return null;
        }
        byte[] image = new byte[info.DataLength + 14];

        //first copy!!
        Marshal.Copy(info.DataHandle, image, 14, info.DataLength);

        //Convert to 'BitMap'!
        MakeMemoryBitMap(image);

        return image;
    }
    /// <summary>
    /// Treats the bytes from offset 14 onward as a DIB, whose first int is the size of its own
    /// header. From that size it computes where the pixel bits start, after the file header, the
    /// DIB header and any color table.
    /// </summary>
    static void MakeMemoryBitMap(byte[] Buffer)
    {
        //set BMP header!
        Buffer[0] = (byte)0x42;
        Buffer[1] = (byte)0x4D;

        //Buffer[2~5] 파일크기
        var fileSize = Buffer.Length;
        SetInt32(Buffer, 2, fileSize);

        //Buffer[6~9] is reserved
        Buffer[6] = 0;
        Buffer[7] = 0;
        Buffer[8] = 0;
        Buffer[9] = 0;

        //Buffer[10~13] 오프셋 위치
        int offsetSize = GetInt32(Buffer, 14);
        var off = 14 + offsetSize;
        // A 12-byte core header stores its bit count at offset 24 and uses 3-byte palette entries.
        // For example, a 4-bit image gives an offset of 14 + 12 + 3 * 16 = 74.
        if (offsetSize == 12)
        {
            int coreBits = Buffer[24] | Buffer[25] << 8;
            if (coreBits <= 8) off += 3 * (1 << coreBits);
        }
        else
        {
            int bitCount = Buffer[28] | Buffer[29] << 8;
            int compression = GetInt32(Buffer, 30);
            int colorsUsed = GetInt32(Buffer, 46);
            // A colors-used value of 0 at 8 bits or fewer means a full palette. For example, an
            // 8-bit image with a 40-byte header gives 14 + 40 + 4 * 256 = 1078. Deeper images with
            // no colors used get no palette.
            if (colorsUsed == 0 && bitCount > 0 && bitCount <= 8) colorsUsed = 1 << bitCount;
            off += 4 * colorsUsed;
            // For a 40-byte header with compression 3, three 4-byte color masks follow the header
            // and are counted before the pixel bits.
            if (offsetSize == 40 && compression == 3) off += 12;
        }
        SetInt32(Buffer, 10, off);
    }

    /// <summary>
    /// Writes the value in little-endian byte order, as BMP headers require. GetInt32 reads the
    /// same layout back.
    /// </summary>
    static void SetInt32(byte[] Buffer, int loc, int value)
    {
        Buffer[loc + 0] = (byte)(value);
        Buffer[loc + 1] = (byte)(value >> 8);
        Buffer[loc + 2] = (byte)(value >> 16);
        Buffer[loc + 3] = (byte)(value >> 24);
    }

    static int GetInt32(byte[] Buffer, int loc)
    {
        return Buffer[loc] | Buffer[loc + 1] << 8 | Buffer[loc + 2] << 16 | Buffer[loc + 3] << 24;
    }
    #endregion
}
