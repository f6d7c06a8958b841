// What the file attachment and sound annotations (Annotations/FileAttachmentAnnotation.cs,
// SoundAnnotation.cs) use and no part holds, written from those callers:
// - PdfIcon.Draw: an icon annotation without an appearance stream is drawn as the icon's box, filled with the
//   annotation's colour at its opacity and outlined in the stroke colour. The pictures inside the standard icons
//   (paperclip, push pin, tag, graph, speaker, microphone, ear) are the library's artwork, which no part ships: they
//   are not drawn.
// - SoundObject: a sound stream (ISO 32000-1, 13.3): its samples with their rate, channels, bits per sample and
//   encoding.
using System;
using System.Drawing;
using System.IO;
using C1.Xaml.Document.Util;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf.Annotations
{
    internal static class PdfIconDrawing
    {
        /// <summary>The icon's box in <paramref name="bounds"/>: filled, then outlined one unit wide.</summary>
        public static void Draw(this PdfIcon icon, C1Graphics g, RectangleF bounds, Color stroke, Color fill, float opacity)
        {
            var f = Util.PdfUtil.GetColor(opacity, fill);
            if (f.IsVisible())
                g.FillRectangle(bounds, f);
            var s = Util.PdfUtil.GetColor(opacity, stroke);
            if (s.IsVisible())
                g.DrawRectangle(bounds, s, 1f);
        }
    }

    /// <summary>The encodings of a sound's samples (the E entry).</summary>
    internal enum SoundEncoding
    {
        Raw,
        Signed,
        muLaw,
        ALaw,
    }

    /// <summary>
    /// A sound: the samples of its stream, with the sampling rate (R, required), the channels (C, 1 by default), the
    /// bits per sample (B, 8 by default), the encoding (E, Raw by default) and the compression (CO), if any.
    /// </summary>
    internal class SoundObject : PdfIndirectSerializableObject
    {
        private IPdfStreamProvider _data;

        public float SamplingRate { get; set; }

        public int Channels { get; set; } = 1;

        public int BitsPerSample { get; set; } = 8;

        public SoundEncoding Encoding { get; set; } = SoundEncoding.Raw;

        /// <summary>The sound compression format (CO), when the samples are compressed.</summary>
        public string Compression { get; set; }

        /// <summary>The samples (the stream's data, its filters decoded).</summary>
        public Stream GetStream() => _data?.GetStream();

        private bool Read(PdfStreamObject pso)
        {
            if (!pso.Value.TryGetFloat("R", out float rate))
                return false;
            SamplingRate = rate;
            Channels = pso.Value.GetInt("C", 1);
            BitsPerSample = pso.Value.GetInt("B", 8);
            Encoding = Enum.TryParse<SoundEncoding>(pso.Value.GetName("E", null), out var e) ? e : SoundEncoding.Raw;
            Compression = pso.Value.GetName("CO", null);
            _data = pso;
            return true;
        }

        /// <summary>Reads a sound stream; one without its sampling rate is no sound.</summary>
        internal class Parser : PdfObjParser<SoundObject, PdfStreamObject>
        {
            public static readonly Parser Instance = new Parser();

            protected override bool TryParse(PdfParser parser, PdfStreamObject value, out SoundObject obj)
            {
                obj = new SoundObject();
                return obj.Read(value);
            }
        }
    }
}
