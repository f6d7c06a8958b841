using System;
using System.Text;

namespace C1.C1Zip {
    /// <summary>
    /// Follows the zlib convention: 0 stores, 1 to 9 trade speed for size, -1 asks for the default.
    /// </summary>
    internal enum CompressionLevelEnum : int {
        NoCompression = 0,
        BestSpeed = 1,
        BestCompression = 9,
        DefaultCompression = -1,
    }
}

namespace C1.C1Zip.ZLib {
    ///
    /// The IChecksum is the interface for calculating checksum value.
    ///

    internal interface IChecksum {
        ///
        /// Calculates the checksum.
        ///
        /// the checksum of the uncompressed data in the beginning of the compression
        /// the data in which the checksum is calculated upon
        /// the begining index of the data,
        /// the expected length of the data to calculate the checksum upon
        /// the calculated checksum
        long checkSum(long value, byte[] buf, int index, int len);
    }
}

namespace C1.Font {
    /// <summary>
    /// Values are distinct bits, translation 1 and scaling 2, so they can be combined.
    /// </summary>
    internal enum C1MatrixTypes : int {
        TRANSFORM_IS_IDENTITY = 0,
        TRANSFORM_IS_SCALING = 2,
        TRANSFORM_IS_TRANSLATION = 1,
        TRANSFORM_IS_UNKNOWN = 4,
    }
}

namespace C1.Font.OpenType {

    /// <summary>
    /// Unkonwn and Version share the value 0, so converting 0 to a name gives either one.
    /// </summary>
    enum OperatorType : int {
        Unkonwn = 0
		,Version = 0
		,Notice = 1
		,Copyright = 120
		,FullName = 2
		,FamilyName = 3
		,Weight = 4
		,IsFixedPitch = 121
		,ItalicAngle = 122
		,UnderlinePosition = 123
		,UnderlineThickness = 124
		,PaintType = 125
		,CharstringType = 126
		,FontMatrix = 127
		,UniqueID = 13
		,FontBBox = 5
		,StrokeWidth = 128
		,XUID = 14
		,Charset = 15
		,Encoding = 16
		,CharStrings = 17
		,Private = 18
		,DefaultWidthX = 20
		,NominalWidthX = 21
		,SyntheticBase = 1220
		,PostScript = 1221
		,BaseFontName = 1222
		,BaseFontBlend = 1223
		,ROS = 1230
		,CIDFontVersion = 1231
		,CIDFontRevision = 1232
		,CIDFontType = 1233
		,CIDCount = 1234
		,UIDBase = 1235
		,FDArray = 1236
		,FDSelect = 1237
		,FontName = 1238
		,Subrs = 19
    }

    internal enum PlatformID : int {

        Unicode = 0,
        Macintosh = 1,
        ISO = 2,
        Windows = 3,
        Custom = 4
    }
}

namespace C1.Font.Shape {

    internal enum C1FillRule : int {

        EvenOdd,
        Nonzero
    }
}

namespace C1.WPF.PdfViewer {
    /// <summary>
    /// Specifies the PDF color space.
    /// </summary>
    internal enum ColorSpace : int {

        /// <summary>
        /// Values under 10 name JPEG component layouts; device spaces step by 10, and values from
        /// 100 up are special or unsupported.
        /// </summary>
        Unknown = 0,
        YCbCr = 1,
        YCbCrK = 2,

        Gray = 10,
        RGB = 20,
        CMYK = 30,
        Undefined = 100,
        Separation = 101,
        Pattern = 102,
        DeviceN = 103,
        Unsupported = 104
    }
    public enum RenderMode {
        Default,
        Extended,
    }
    ///<summary>
    /// PdfViewer.ViewMode enumeration
    ///</summary>
    public enum ViewMode {
        Normal,// continous
        OnePage,
        FitWidth
    }
}

namespace CSJ2K.j2k {
    public interface ICloneable {
        object Clone();
    }
}

namespace CSJ2K.j2k.entropy.decoder {
    public interface CodedCBlkDataSrcDec : CSJ2K.j2k.wavelet.synthesis.InvWTData, CSJ2K.j2k.wavelet.synthesis.MultiResImgData {
        DecLyrdCBlk getCodeBlock(int c, int m, int n, CSJ2K.j2k.wavelet.synthesis.SubbandSyn sb, int fl, int nl, DecLyrdCBlk ccb);
    }
}

public interface IThreadRunnable {

    void Run();
}
