/*
 * Models the ICC profile stream behind an ICCBased colour space. It holds the component count N,
 * an optional alternate colour space, an optional Range array and the profile bytes as a stream
 * provider. Profiles come either from a parsed PDF stream, through Parser and Read, or from raw
 * profile data through Create. Create checks the 128-byte ICC header and derives N from its
 * colour-space signature. IsSame compares all four parts, and the static overload also accepts
 * nulls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf.Graphics.ColorSpaces
{
    // 8.6.5.5 ICCBased Color Spaces
    // Table 67 - Additional entries specific to an ICC profile stream dictionary
    internal class ICCProfile: PdfIndirectSerializableObject
    {
        #region Parser

        internal class Parser: PdfObjParser<ICCProfile, PdfStreamObject>
        {
            public static readonly Parser Instance = new Parser();

            protected override bool TryParse(PdfParser parser, PdfStreamObject value, out ICCProfile obj)
            {
                obj = new ICCProfile();
                // Parsing fails only when Read fails, which happens when the stream dictionary has
                // no integer N.
                return obj.Read(value);
            }
        }
        #endregion

        private int _n = 1;
        private ColorSpace _alternate;
        private float[] _range;

        internal IPdfStreamProvider mi_Metadata;

        internal bool Read(PdfStreamObject pso)
        {
            // N is required and goes straight into the field, so the 1, 3 or 4 check of the N
            // setter does not apply to parsed values.
            if (!pso.Value.TryGetInt("N", out _n))
                return false;

            // Alternate and Range are optional; a missing Range leaves _range null.
            _alternate = pso.Value.GetObject(pso.Doc, "Alternate", ColorSpace.Parser.Instance);

            pso.Value.TryGetFloatArray("Range", out _range, false);

            // The stream object itself becomes the metadata provider, and GetMetadata later reads
            // from it.
            mi_Metadata = pso;
            return true;
        }

        /// <summary>
        /// Maps the space-padded four-character ICC colour-space signature to its component count;
        /// any signature not listed here makes TryParseICCMetadata fail.
        /// </summary>
        private static readonly Dictionary<string, int> s_ICCColorSpaces = new Dictionary<string, int>
        {
            {"XYZ ", 3},
            {"Lab ", 3},
            {"Luv ", 3},
            {"YCbr", 3},
            {"Yxy ", 3},
            {"RGB ", 3},
            {"GRAY", 1},
            {"HSV ", 3},
            {"HLS ", 3},
            {"CMYK", 4},
            {"CMY ", 3}
        };

        internal static bool TryParseICCMetadata(byte[] data, out int colorComponentCount)
        {
            #region local function

            string GetSignature(int offset)
            {
                return new string(new[]
                {
                    (char) data[offset],
                    (char) data[offset + 1],
                    (char) data[offset + 2],
                    (char) data[offset + 3]
                });
            }

            #endregion

            colorComponentCount = 0;

            // An ICC header is 128 bytes long, so shorter data can't hold the fields read below.
            if(data.Length < 128)
                return false;

            // Bytes 36..39 of an ICC header hold the profile file signature acsp.
            var s = GetSignature(36);
            if(s != "acsp")
                return false;

            // Bytes 16..19 hold the colour space of the profile's data; for example CMYK yields 4
            // components and GRAY yields 1.
            var deviceClass = GetSignature(16);
            if(s_ICCColorSpaces.TryGetValue(deviceClass, out colorComponentCount))
                return true;

            return false;
        }

        /// <summary>
        /// Checks if two <see cref="ICCProfile"/> instances describe the same color space.
        /// </summary>
        public bool IsSame(ICCProfile other)
        {
            return
                _n == other._n &&
                ColorSpace.IsSame(_alternate, other._alternate) &&
                GrapeCity.Documents.Common.Util.AreListsEqual(_range, other._range) &&
                mi_Metadata.IsSame(other.mi_Metadata);
        }

        public Stream GetMetadata()
        {
            return mi_Metadata.GetStream();
        }

        public void SetMetadata(byte[] metadata)
        {
            mi_Metadata = new PdfMemoryStreamProvider(metadata);
        }

        /// <summary>Specifies the number of color components in the color space described by the ICC profile data.</summary>
        /// <value>Must be 1, 3, or 4.</value>
        public int N
        {
            get { return _n; }
            set
            {
                if (value == 1 || value == 3 || value== 4)
                {
                    _n = value;
                }
                else
                {
                    throw new ArgumentException();
                }
            }
        }

        /// <summary>
        /// ColorSpace that should be used in place of this
        /// ICCBased color space if the conforming reader is unable to use the ICC profile.
        /// </summary>
        internal ColorSpace Alternate 
        { 
            get { return _alternate; }
            set { _alternate = value; }
        }
        // PDF 1.4
        public float[] Range
        {
            get { return _range; }

            set
            {
                // an array of 2 x N numbers, [min(0) max(0) min(1) max(1) ...],

                if (value != null)
                {
                    // The length is checked against the current N, so N has to be set before
                    // Range; for N = 3 a Range needs 6 numbers. Null is accepted and clears the
                    // range.
                    if (value.Length != _n*2)
                    {
                        throw new ArgumentException();
                    }
                }

                _range = value;
            }
        }

        public static ICCProfile Create(Stream metadata)
        {
            using (var ms = new MemoryStream())
            {
                // The whole input is buffered so the header can be checked and the same bytes kept
                // as profile data.
                GrapeCity.Documents.Common.Util.CopyStream(metadata, ms, false);
                var data = ms.ToArray();
                // Returns null instead of throwing when the data isn't a recognisable ICC profile.
                if (!TryParseICCMetadata(data, out var n))
                    return null;
                // Every count in s_ICCColorSpaces is 1, 3 or 4, so the N setter accepts it;
                // Alternate and Range stay null.
                return new ICCProfile
                {
                    N = n,
                    mi_Metadata = new PdfMemoryStreamProvider(data)
                };
            }
        }

        public static ICCProfile Create(string fileName)
        {
            using (var imageStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return Create(imageStream);
            }
        }

        public static bool IsSame(ICCProfile v1, ICCProfile v2)
        {
            // Two nulls count as the same; a null and a non-null don't.
            if (v1 == null)
                return v2 == null;

            return v2 != null && v1.IsSame(v2);
        }
    }
}
